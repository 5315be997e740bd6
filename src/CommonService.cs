using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Parse;

/// <summary>
/// The code tables and app-wide lookups of the Parse backend.
/// </summary>
public class CommonService : ZFSingletonMonoBehaviour<CommonService>
{
	public const string PARSE_TABLE_APP_VERSION = "TblAppVersion";
	public const string PARSE_TABLE_CODE_BONUS = "TblCodeBonus";

	private const string PROGRESS_NAME = "COMMON_SERVICE";

	public override IEnumerator Initialize()
	{
		yield break;
	}

	/// <summary>
	/// Completes with the platform's AppVersionBean when the data names a newer version than this
	/// app's, and with null when the app is up to date or the platform has no row.
	/// </summary>
	public IEnumerator CheckAppVersion(CompleteCallback callback)
	{
		Task<IEnumerable<ParseObject>> t = ParseObject.GetQuery(PARSE_TABLE_APP_VERSION)
			.WhereEqualTo("platformTypeID", (int)BuildSettings.platformTypeID).FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		AppVersionBean bean = null;
		foreach (ParseObject o in t.Result)
		{
			string appVersion = o.Get<string>("appVersion");
			if (new Version(appVersion) > new Version(Application.version))
			{
				bean = new AppVersionBean();
				bean.appVersion = appVersion;
				bean.appVersionInteger = o.Get<int>("appVersionInteger");
				bean.requiredUpdate = o.Get<int>("requiredUpdate");
			}
		}
		callback.Complete(CompleteCallback.OK, bean);
	}

	/// <summary>
	/// Completes with the List&lt;BonusEntity&gt; of the bonus code table, or null when it has no
	/// rows, for which LocalDataService puts in its defaults.
	/// </summary>
	public IEnumerator GetCodeBonusList(CompleteCallback callback)
	{
		Task<IEnumerable<ParseObject>> t = ParseObject.GetQuery(PARSE_TABLE_CODE_BONUS).OrderBy("ID").FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		List<BonusEntity> list = t.Result.Select(o => new BonusEntity {
			bonusType = o.Get<string>("bonusType"),
			ID = o.Get<int>("ID"),
			BonusCoins = o.Get<int>("BonusCoins"),
			VideoBonus = o.Get<int>("VideoBonus")
		}).ToList();
		callback.Complete(CompleteCallback.OK, list.Count > 0 ? list : null);
	}

	public IEnumerator GetCodeLevelList(CompleteCallback callback)
	{
		Task<IEnumerable<CodeLevelModel>> t = new ParseQuery<CodeLevelModel>().OrderBy("ID").FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.ToList());
		}
	}

	/// <summary>
	/// In ascending coins: the order is the ID the local cache gives each bet.
	/// </summary>
	public IEnumerator GetCodeBetCoinList(CompleteCallback callback)
	{
		Task<IEnumerable<CodeBetCoinModel>> t = new ParseQuery<CodeBetCoinModel>().OrderBy("coins").FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.ToList());
		}
	}

	public IEnumerator GetCodePaymentTypeList(EnumPlatformType platformType, CompleteCallback callback)
	{
		Task<IEnumerable<CodePaymentTypeModel>> t = QueryPaymentType(platformType).FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (!t.IsFaulted && !t.IsCanceled)
		{
			callback.Complete(CompleteCallback.OK, t.Result.Select(ToEntity).ToList());
		}
	}

	/// <summary>
	/// Completes with the PaymentTypeEntity of that payment type and price on the platform, or
	/// FAILED with null when there is none.
	/// </summary>
	public IEnumerator GetCodePaymentType(EnumPlatformType platformType, EnumPaymentType paymentType, float amount, CompleteCallback callback)
	{
		Task<IEnumerable<CodePaymentTypeModel>> t = QueryPaymentType(platformType)
			.WhereEqualTo("paymentTypeID", (int)paymentType).OrderBy("packageTypeID").FindAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		// Prices are compared to the cent; a float never equals the stored number exactly.
		CodePaymentTypeModel model = t.Result.FirstOrDefault(o => Math.Abs(o.USD - amount) < 0.005f);
		if (model == null)
		{
			LogManager.E("GetCodePaymentType, no " + paymentType + " " + amount + " for " + platformType);
			callback.Complete(CompleteCallback.FAILED, null);
		}
		else
		{
			callback.Complete(CompleteCallback.OK, ToEntity(model));
		}
	}

	public IEnumerator GetCodePaymentTypeStage(EnumPlatformType platformType, EnumPaymentType paymentType, float amount, CompleteCallback callback)
	{
		yield return GetCodePaymentType(platformType, paymentType, amount, callback);
	}

	/// <summary>
	/// Yields a Dictionary&lt;EnumRandomGameType, GiftFreeCoinsModel&gt;.
	/// </summary>
	public IEnumerator GetFreeCoinsList()
	{
		return GetByRandomGameType(GiftFreeCoinsModel.PARSE_TABLE_NAME, o => new GiftFreeCoinsModel(o), model => model.RandomGameType);
	}

	/// <summary>
	/// Yields a Dictionary&lt;EnumRandomGameType, LevelUpBonusGameModel&gt;.
	/// </summary>
	public IEnumerator GetLevelUpBonusGameList()
	{
		return GetByRandomGameType(LevelUpBonusGameModel.PARSE_TABLE_NAME, o => new LevelUpBonusGameModel(o), model => model.RandomGameType);
	}

	/// <summary>
	/// Yields the table's rows by their random game type, a Dictionary&lt;EnumRandomGameType, T&gt;;
	/// empty when the query fails.
	/// </summary>
	private IEnumerator GetByRandomGameType<T>(string tableName, Func<ParseObject, T> create, Func<T, EnumRandomGameType> randomGameType)
	{
		Dictionary<EnumRandomGameType, T> dict = new Dictionary<EnumRandomGameType, T>();
		Task<IEnumerable<ParseObject>> t = ParseObject.GetQuery(tableName).FindAsync();
		while (!t.IsCompleted)
		{
			yield return null;
		}
		if (!t.IsFaulted && !t.IsCanceled)
		{
			foreach (ParseObject o in t.Result)
			{
				T model = create(o);
				dict[randomGameType(model)] = model;
			}
		}
		yield return dict;
	}

	private ParseQuery<CodePaymentTypeModel> QueryPaymentType(EnumPlatformType platformType)
	{
		return new ParseQuery<CodePaymentTypeModel>().WhereEqualTo("platformTypeID", (int)platformType);
	}

	private PaymentTypeEntity ToEntity(CodePaymentTypeModel model)
	{
		return new PaymentTypeEntity {
			platformTypeID = model.platformTypeID,
			paymentTypeID = model.paymentTypeID,
			packageTypeID = model.packageTypeID,
			coins = model.coins,
			videoBonus = model.videoBonus,
			USD = model.USD,
			productID = model.productID,
			productFacebookID = model.productFacebookID,
			title = model.title,
			description = model.description,
			imageURL = model.imageURL,
			itemURL = model.itemURL
		};
	}
}
