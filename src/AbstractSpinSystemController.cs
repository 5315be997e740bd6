/*
 * Generic base for the per-mode spin controllers. Each subclass registers itself as the static
 * instance of its own type and, while enabled, listens to the spin-begin, reel-stop and
 * calculation-complete events. It also keeps per-spin state that the begin handler resets.
 * Subclasses supply how a spin starts, how each stopped reel is handled and how the result is
 * shown. The base keeps a calculation result only when its strip type maps to the subclass's
 * spinSystemType, and it provides the bonus-symbol reaction check that subclasses call per stopped
 * reel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public abstract class AbstractSpinSystemController<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// A static field belongs to each closed generic type, so every subclass T has its own slot,
	/// and Awake fills it only for the first instance of that type.
	/// </summary>
	public static T instance;
	/// <summary>
	/// Each subclass sets this in Awake, and HandleCompletedCalculate compares incoming results
	/// against it.
	/// </summary>
	protected EnumSpinSystemType spinSystemType;
	protected SlotSpinEntity slotSpinEntity;
	protected SlotSpinResultEntity slotSpinResultEntity;
	/// <summary>
	/// Stays true while the bonus-symbol reaction chain that began on reel index 2 keeps finding
	/// bonus symbols on the reels that stop after it.
	/// </summary>
	protected bool keepGoingBonusSymbolEffect = false;
	/// <key>ReelIndex<value>ActiveSymbols
	protected Dictionary<int, List<GameObject>> dictReelSpinningDone = new Dictionary<int, List<GameObject>>();
	
	/// <summary>
	/// 보너스 심볼이 나온 릴 Index를 저장
	/// </summary>
	protected List<int> hasBonusSymbolReelIndexList = new List<int> ();

	public virtual void Awake()
	{
		if(instance == null) {
			instance = GetComponent<T>();
		}
	}

	public virtual void OnEnable()
	{
		// Every controller subscribes to the same static events, so the OnDisable removals must
		// mirror these additions exactly.
		SlotController.OnSpinBegin += HandleOnSpinBegin;
		ReelController.OnSpinningDone += HandleOnSpinningDone;
		SlotSpinCalculator.CompletedCalculate += HandleCompletedCalculate;
	}

	public virtual void OnDisable()
	{
		SlotController.OnSpinBegin -= HandleOnSpinBegin;
		ReelController.OnSpinningDone -= HandleOnSpinningDone;
		SlotSpinCalculator.CompletedCalculate -= HandleCompletedCalculate;
	}
	
	/// <summary>
	/// StartSpin 이벤트 실행
	/// StartSpin -> HandleOnSpinBegin -> HandleOnSpinningDone -> StopSpin -> HandleCompletedCalculate -> ShowSpinResult
	/// </summary>
	protected virtual void HandleOnSpinBegin (EnumStripType enumStripType)
	{
		// Every controller resets on every spin begin, whatever the strip type, because all of
		// them receive the same event.
		slotSpinEntity = null;
		keepGoingBonusSymbolEffect = false;
		dictReelSpinningDone.Clear ();
		hasBonusSymbolReelIndexList.Clear ();
	}

	public abstract IEnumerator StartSpinProcess(SlotSpinEntity slotSpinEntity);
	protected abstract void HandleOnSpinningDone(int reelIndex, List<GameObject> activeSymbols);
	protected abstract IEnumerator ShowResult();

	protected virtual void HandleCompletedCalculate(SlotSpinResultEntity slotSpinResultEntity)
	{	
		/// 계산 서버에서 결과를 받으면 slotSpinResultEntity에 담겨옴
		/// SlotSpinResultEntity - StripType, lineEntity(winLine정보), TotalWinLineCount, TotalWinCoun, TotalBetCoins
		if(StripTypeHelper.ConvertEnumStripType(slotSpinResultEntity.ReelStripRateModel.StripType) == this.spinSystemType){
			if(LogManager.EnableDebugLog) LogManager.D(this, "Received Completed calculate : " + slotSpinResultEntity.ReelStripRateModel.StripType.ToString());
			// Results for other modes are ignored, so each controller only ever holds the result
			// of its own mode.
			this.slotSpinResultEntity = slotSpinResultEntity;
		}
	}

	/// <summary>
	/// 보너스 심볼 리엑션 체크
	/// reelIndex별로 ReelController의 ReelRules.StopReel함수에서 Coroutine으로 실행됨. 심볼은 오른쪽에서 왼쪽으로 돌아가기 때문에, 끝난 순서대로 심볼에 리엑션 입힘.
	/// </summary>
	protected void CheckOnBonusSymbolAndShowAnimation(int reelIndex, List<GameObject> activeSymbols)
	{
		BonusGameSymbolEffectView bonusGameSymbolEffectView = null;

		// 2번릴이 보너스 심볼 리액션 중이면, keepGoingBonusSymblOlEffect가 true 임.
		if(reelIndex == 2 || keepGoingBonusSymbolEffect) {
			// Only reel index 2 can start the chain, and later reels are checked only while the
			// flag is set. For example, reel 2 has a bonus symbol, so the flag becomes true and it
			// animates. Reel 3 has none, so the view is null and the flag is cleared. Reel 4 is
			// then not checked at all.
			bonusGameSymbolEffectView = CheckOnBonusSymbolPerReel(activeSymbols);
			if(bonusGameSymbolEffectView != null && reelIndex == 2) keepGoingBonusSymbolEffect = true;
		}

		// When the slot is interrupted, the animation is skipped and the chain is broken.
		if(bonusGameSymbolEffectView != null && keepGoingBonusSymbolEffect && !SlotController.instance.Interrupted) {
			bonusGameSymbolEffectView.ShowBonusSymbolAnimation();
		} else {
			keepGoingBonusSymbolEffect = false;
		}
	}

	/// <summary>
	/// 심볼에 리엑션 입히는 함수
	/// </summary>
	protected BonusGameSymbolEffectView CheckOnBonusSymbolPerReel(List<GameObject> activeSymbols)
	{
		BonusGameSymbolEffectView bonusGameSymbolEffectView = null;
		// Returns the effect view of the first bonus symbol in list order, or null when the list
		// is empty or holds no bonus symbol.
		for(int i = 0; i < activeSymbols.Count; i++) {
			if (SymbolInformation.instance.IsBonusSymbol (activeSymbols [i].GetComponent<SymbolEntity> ().symbolIndex)) {
				bonusGameSymbolEffectView = activeSymbols [i].GetComponent<BonusGameSymbolEffectView> ();
				break;
			}
		}
		return bonusGameSymbolEffectView;
	}
}
