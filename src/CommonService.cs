using UnityEngine;

using System.Collections;

using Parse;

/// <summary>
/// The code tables and app-wide lookups of the Parse backend.
/// </summary>
public class CommonService : ZFSingletonMonoBehaviour<CommonService>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator CheckAppVersion(CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodeBonusList(CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodeLevelList(CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodeBetCoinList(CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodePaymentTypeList(EnumPlatformType platformType, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodePaymentType(EnumPlatformType platformType, EnumPaymentType paymentType, float amount, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	public IEnumerator GetCodePaymentTypeStage(EnumPlatformType platformType, EnumPaymentType paymentType, float amount, CompleteCallback callback)
	{
		// pending #5
		yield break;
	}

	/// <summary>
	/// Yields a Dictionary&lt;EnumRandomGameType, GiftFreeCoinsModel&gt;.
	/// </summary>
	public IEnumerator GetFreeCoinsList()
	{
		// pending #5
		yield break;
	}

	/// <summary>
	/// Yields a Dictionary&lt;EnumRandomGameType, LevelUpBonusGameModel&gt;.
	/// </summary>
	public IEnumerator GetLevelUpBonusGameList()
	{
		// pending #5
		yield break;
	}
}
