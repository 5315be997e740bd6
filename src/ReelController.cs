/*
 * Runs one slot reel: it owns a queue of reusable symbol containers, a list of the containers in
 * use, and an extra symbol container for bonus results. Initialize has to run first, since it
 * builds the list, the pool and the extra container, and spawns the first active containers.
 * Spinning, stopping and the queries about active symbols go to an ISpinProcess picked per spin by
 * SpinProcessController and kept in currentSpinProcess. Reels talk to each other through static
 * events keyed by reelIndex; each enabled reel also listens to OnSpinningDone. Equality and
 * hashing go by reelIndex alone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ReelController : MonoBehaviour, LoadingInitializer
{
	/// <summary>
	/// These events are static, so every reel shares them and the int argument tells listeners
	/// which reel raised them.
	/// </summary>
	public static event Action<int> OnReelSpinBegin;
	public static event Action<int, List<GameObject> > OnSpinningDone;
	public static event Action<int, List<GameObject> > OnReelStopEffect;

    public int reelIndex;
    public BonusableReelChasingView bonusableReelChasingView;
    public BonusableReelChasingView highReelChasingView;
    public ReelStopView reelStopView;

    /// <summary>
    /// Base Value Symbol Height.
    /// </summary>
    public float symbolHeight = 200;
    // pool box stack
    public int reelSymbolsContainerPoolSize = 5;
    // Active 상태인 Reel Container 갯수
    public int activeReelSymbolsContainerCount = 2;

    bool initialized = false;

    // activateReelSymbol Holder
    List<GameObject> activeReelSymbolsContainerList;
    // PoolBox Holder
    Queue<GameObject> reelSymbolsContainerPoolQueue;
    // PoolBox's Parent
    GameObject reelSymbolsContainerPoolGameObject;


    // Under Reel Symbol Container
    GameObject reelExtraSymbolContainer;
    // Under Reel Symbol Container Controller
    ExtraSymbolContainerController extraSymbolContainerController;

    // 현재 스핀 상태를 체크하고 상태에 따라 회전을 시작하거나 중지시키는 역할
    // 지속성 관리가 필요없으므로 캐시처리하지 않음
    ISpinProcess currentSpinProcess;
    SpinProcessController spinProcessController;


    public List<GameObject> ActiveReelSymbolsContainerList
    {
        get
        {
            return activeReelSymbolsContainerList;
        }
        set
        {
            activeReelSymbolsContainerList = value;
        }
    }

    void RemoveReelSymbolsContainer(int containerIndex)
    {
        GameObject symbolContainerObject = activeReelSymbolsContainerList[containerIndex];
        Destroy(symbolContainerObject);
    }

    void InitializeReelSymbolsContainerPool()
    {
        // Idle containers are inactive children of this object, itself a child of the reel.
        reelSymbolsContainerPoolGameObject = new GameObject("_ReelSymbolsContainerPool");
        reelSymbolsContainerPoolGameObject.transform.SetParent(this.transform);
        for (int i = 0; i < this.reelSymbolsContainerPoolSize; i++)
        {
            GameObject reelSymbolsContainer = new GameObject();
            reelSymbolsContainer.transform.SetParent(reelSymbolsContainerPoolGameObject.transform);
            reelSymbolsContainer.name = "ReelSymbolsContainer" + i;
            reelSymbolsContainer.AddComponent<ReelSymbolsContainerController>();
			reelSymbolsContainer.SetActive(false);
            if (reelSymbolsContainer != null)
            {
                reelSymbolsContainerPoolQueue.Enqueue(reelSymbolsContainer);
            }
        }
    }

    /// <summary>
    /// Takes an idle container, sets its index and position, fills it from reelStrip starting at
    /// startReelStripIndex, or randomly when reelStrip is null, then records it and shows it.
    /// </summary>
    public GameObject SpawnReelSymbolsContainer(int containerIndex, int[] reelStrip, int startReelStripIndex, bool addReelSymbolsContainerList)
    {
        GameObject reelSymbolsContainer = reelSymbolsContainerPoolQueue.Dequeue();
        reelSymbolsContainer.transform.SetParent(transform);
        ReelSymbolsContainerController containerController = reelSymbolsContainer.GetComponent<ReelSymbolsContainerController>();
        // Initialize must come before CreateSymbols: it loads the symbol height and counts that
        // CreateSymbols uses to lay symbols out.
        containerController.Initialize(containerIndex, this);
        containerController.CreateSymbols(reelStrip, startReelStripIndex);

        // True appends to the active list; false inserts at containerIndex, which must not be past
        // the end of the list.
        if (addReelSymbolsContainerList)
        {
            activeReelSymbolsContainerList.Add(reelSymbolsContainer);
        }
        else
        {
            activeReelSymbolsContainerList.Insert(containerIndex, reelSymbolsContainer);
        }
        reelSymbolsContainer.SetActive(true);
        return reelSymbolsContainer;
    }

    //This Function use at Slot Initialize
    public void ResetPositionSymbolsContainer(GameObject resetSymbolContainerObject)
    {
        // Index 0 puts the container at y = symbolHeight times the container symbol count, e.g.
        // 200 × 25 = 5000.
        if (resetSymbolContainerObject.GetComponent<ReelSymbolsContainerController>())
        {
            var resetSymbolContainerController = resetSymbolContainerObject.GetComponent<ReelSymbolsContainerController>();
            resetSymbolContainerController.ReelContainerIndex = 0;
            resetSymbolContainerController.ResetPosition();
        }
    }

    public void RecallSymbolContainerObject(GameObject symbolContainerObject)
    {
        // A null entry is left untouched, including in the active list.
        if (symbolContainerObject == null)
        {
            // 이미 SpinProcessController 에서 비워진 SymbolContainer 정리시 체크로직 필요
            return;
        }

        if (symbolContainerObject.GetComponent<ReelSymbolsContainerController>())
        {
            var symbolContainerController = symbolContainerObject.GetComponent<ReelSymbolsContainerController>();
            // Symbols go back to the symbol pool before the container is parked, so a reused
            // container starts empty.
            symbolContainerController.RemoveSymbols();
        }
        activeReelSymbolsContainerList.Remove(symbolContainerObject);
        symbolContainerObject.transform.SetParent(reelSymbolsContainerPoolGameObject.transform);
        symbolContainerObject.SetActive(false);
        if (symbolContainerObject != null)
        {
            reelSymbolsContainerPoolQueue.Enqueue(symbolContainerObject);
        }
    }

    void InitializeExtraSymbolContainer()
    {
        reelExtraSymbolContainer = new GameObject();
        reelExtraSymbolContainer.transform.SetParent(transform);
        reelExtraSymbolContainer.name = "ExtraSymbolContainer";

        extraSymbolContainerController = reelExtraSymbolContainer.GetComponent<ExtraSymbolContainerController>();

        if (extraSymbolContainerController == null)
        {
            extraSymbolContainerController = reelExtraSymbolContainer.AddComponent<ExtraSymbolContainerController>();
        }

        // The extra container gets one row per visible symbol of a reel.
        extraSymbolContainerController.Initialize(symbolHeight, SlotController.instance.commonConfiguration.numberOfActiveSymbolsPerReel);
        reelExtraSymbolContainer.SetActive(true);
    }

    public void ClearExtraSymbolContainer()
    {
        if (extraSymbolContainerController != null)
        {
            extraSymbolContainerController.Clear();
        }
    }

    // Reset Extra Symbol Containers - All Recall
    // and delete object
    void DestroyExtraSymbolContainer()
    {
        // Null on the first Initialize, so nothing happens then; on a later call, the old extra
        // container's symbols go back to the pool before it is destroyed.
        if (reelExtraSymbolContainer != null)
        {
            extraSymbolContainerController.Clear();
            Destroy(reelExtraSymbolContainer);
        }
    }

    public float SymbolHeight
    {
        get
        {
            return symbolHeight;
        }
    }

    #region << Call Back Group >>

    public void CallOnReelStopEffect(List<GameObject> activeSymbols)
    {
        if (OnReelStopEffect != null)
        {
            if (LogManager.EnableDebugLog)
                LogManager.D(this, "CallOnReelStopEffect Reel Index :: " + this.reelIndex);
            OnReelStopEffect(this.reelIndex, activeSymbols);
        }
    }

    public void CallOnReelSpinBegin()
    {
        if (OnReelSpinBegin != null)
        {
            OnReelSpinBegin(this.reelIndex);
        }
    }


    public void CallOnSpinningDone(List<GameObject> activeSymbols)
    {
        if (OnSpinningDone != null)
        {
            if (LogManager.EnableDebugLog)
                LogManager.D(this, "CallOnSpinningDone Reel Index :: " + this.reelIndex);
            OnSpinningDone(this.reelIndex, activeSymbols);
        }
    }

    #endregion

    public void Initialize()
    {
        initialized = false;
        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, "Initialize ReelController Reel Index : " + this.reelIndex);
        }
        // Capacity only; the list starts empty and is filled by the spawn loop below.
        activeReelSymbolsContainerList = new List<GameObject>(activeReelSymbolsContainerCount);
        reelSymbolsContainerPoolQueue = new Queue<GameObject>();
        // The pool must exist before the spawn loop, which dequeues from it.
        InitializeReelSymbolsContainerPool();

        // Initialize Under Reel Symbol Container
        DestroyExtraSymbolContainer();
        InitializeExtraSymbolContainer();

        // Counting down with append gives list order [count-1 … 0]; with a count of 2, element 0
        // has container index 1 at y 0 and element 1 has index 0 at y = symbolHeight × container
        // symbol count.
        for (int i = activeReelSymbolsContainerCount - 1; i >= 0; i--)
        {
            this.SpawnReelSymbolsContainer(i, null, -1, true);
        }

        if (bonusableReelChasingView != null)
        {
            bonusableReelChasingView.Initialize();
        }

        if (reelStopView != null)
        {
            reelStopView.Initialize();
        }

        // Reuses a SpinProcessController already on the object, or adds one.
        spinProcessController = GetComponent<SpinProcessController>();
        if (spinProcessController == null)
        {
            spinProcessController = gameObject.AddComponent<SpinProcessController>();
        }

        initialized = true;
    }
    /// <summary>
    /// LoadingInitializer member delegate
    /// </summary>
    /// <returns></returns>
    public bool Initialized()
    {
        return initialized;
    }

    // 해당 메소드는 미사용중. 혹시 필요한 경우를 대비해 구현만 진행
    public void Destroy()
    {

    }

    /// <summary>
    /// Subscriptions are paired with OnDisable, so the static events stop calling a reel once it is
    /// disabled.
    /// </summary>
    public void OnEnable()
    {
        SlotController.OnBonusableEffect += this.BonusableReelEffect;
        // Every enabled reel hears when any reel finishes spinning, through CheckStopBeforeReel.
        OnSpinningDone += this.CheckStopBeforeReel;
    }

    public void OnDisable()
    {
        SlotController.OnBonusableEffect -= this.BonusableReelEffect;
        OnSpinningDone -= this.CheckStopBeforeReel;
    }

    public void SpinReel(SlotSpinEntity slotSpinEntity, ReelSpinEntity reelSpinEntity)
    {
        // 기존 코드에서는 ReelController 에 Monobehaviour 상속을 하였고,
        // code flow 를 푸는게 더 쉽다는 판단되어 따로 분리하여 구현
        currentSpinProcess = spinProcessController.GetSpinProcess(slotSpinEntity, reelSpinEntity);
        // The chosen process is kept so that SpinInterrupt, StopSpinReel and the queries below act
        // on the same spin.
        currentSpinProcess.SpinReel(this, slotSpinEntity, reelSpinEntity);
    }

    public void SpinInterrupt()
    {
        if (currentSpinProcess != null)
        {
            currentSpinProcess.SpinInterrupt();
        }
    }

    ////////////////////////////////////////
    //              public  method              //
    ////////////////////////////////////////

    // when after stop process call
    public List<GameObject> GetActiveSymbols()
    {
        // Before the first spin there is no process, so this returns null and IsStopped reports
        // true.
        if (currentSpinProcess != null)
        {
            return currentSpinProcess.GetActiveSymbols();
        }
        return null;
    }

    public bool IsStopped()
    {
        if (currentSpinProcess != null)
        {
            return currentSpinProcess.IsStopped();
        }
        return true;
    }

    /// <summary>
    /// Bonus Game 시 Reel Symbol Set 을 초기화해야한다.
    /// 모든 심볼을 초기화하고 BonusGameStrip의 첫번째 심볼로 채운다
    /// </summary>
    public void HideReelSymbolsContainerForBonusGame(ReelSpinEntity reelSpinEntity, int stripIndex)
    {
        // Each pass parks the container at position i and inserts a fresh one at index 0, filled
        // from TotalReelStrip at stripIndex; the list length stays the same.
        for (int i = 0; i < activeReelSymbolsContainerList.Count; i++)
        {
            RecallSymbolContainerObject(activeReelSymbolsContainerList[i]);
            SpawnReelSymbolsContainer(0, reelSpinEntity.TotalReelStrip, stripIndex, false);
        }

        // Every row of the extra container gets the strip's first symbol.
        extraSymbolContainerController.InitializeSymbols(reelSpinEntity.TotalReelStrip[0]);
    }

    public void ShowReelSymbolsContainerForBonusGame(float moveTime)
    {
        // With symbolHeight 200 and 25 symbols per container, the first active container moves
        // down by 5000 from where it is now, bouncing at the end.
        float targetPosition = -(symbolHeight * SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount);
        activeReelSymbolsContainerList[0].transform.DOLocalMoveY(targetPosition, moveTime).SetRelative().SetEase(Ease.OutBounce);
    }
    #region << ParticleEffectSystem >>

    // BonusGame & HighReelEffect
    void BonusableReelEffect(int effectableReelIndex)
    {
        if (currentSpinProcess != null)
        {
            currentSpinProcess.BonusableReelEffect(effectableReelIndex);
        }
    }

    #endregion

    /////////////////////////////////////
    //         BossSystem 전용 함수    //
    /////////////////////////////////////
    public void ChangeSymbolsContainerForBossSystem(ReelSpinEntity reelSpinEntity, int startStripIndex)
    {
        if (LogManager.EnableDebugLog)
            LogManager.D(this, "Active Symbols Container Count : " + this.activeReelSymbolsContainerList.Count);

        // Counts down because RecallSymbolContainerObject removes the entry from the list.
        for (int i = activeReelSymbolsContainerList.Count - 1; i >= 0; i--)
        {
            RecallSymbolContainerObject(activeReelSymbolsContainerList[i]);
        }

        // Drops any null entries that RecallSymbolContainerObject skipped, so the respawn below
        // starts from an empty list.
        activeReelSymbolsContainerList.Clear();

        for (int i = activeReelSymbolsContainerCount - 1; i >= 0; i--)
        {
            // Same order and layout as Initialize, but filled from the boss strip at
            // startStripIndex instead of at random.
            this.SpawnReelSymbolsContainer(i, reelSpinEntity.TotalReelStrip, startStripIndex, true);
        }
    }
    /////////////////////////////////////
    // BonusGameResultSymbolEffectView //
    /////////////////////////////////////

    /// <summary>
    /// Bonus Game 결과 심볼 Effect 출력
    /// </summary>
    /// <param name="yPosition"> 릴이 정지한 기준 위치 </param>
    /// <param name="effectType">  effectType 우선 데이터에서 확인</param>
    /// <param name="number"> Bonus Game 결과 Text 출력할 결과 값</param>
    public void OnClickPushButton(int yPosition, BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE effectType, int number)
    {
        // yPosition is the row key of the extra container, 0 being the top row.
        extraSymbolContainerController.LaunchBonusGameSymbolEffect(yPosition, effectType, number);
    }

    /////////////////////////////////////
    // BonusGameResultSymbolEffectView //
    /////////////////////////////////////

    public GameObject ReplaceSymbols(int yPosition, EnumSymbolType replaceSymbolType)
    {
        // Only the first container in the active list is changed; yPosition is taken against its
        // visible rows.
        ReelSymbolsContainerController containerController = activeReelSymbolsContainerList[0].GetComponent<ReelSymbolsContainerController>();
        if (containerController != null)
        {
            return containerController.ReplaceSymbol(yPosition, replaceSymbolType);
        }

        return null;
    }


    void CheckStopBeforeReel(int reelIndex, List<GameObject> activeSymbols)
    {

        // Runs on every enabled reel when any reel finishes spinning; reelIndex is the reel that
        // finished, not this one.
        if (currentSpinProcess != null)
        {
            currentSpinProcess.CheckStopBeforeReel(reelIndex);
        }
    }

    public void StopSpinReel()
    {
        if (currentSpinProcess != null)
        {
            currentSpinProcess.StopSpinReel();
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (!(obj is ReelController))
            return false;
        ReelController reelController = obj as ReelController;

        // Two controllers with the same reelIndex are equal even if they are different objects.
        if (reelController.reelIndex == reelIndex)
        {
            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Equal controllers share reelIndex and so share a hash; reel 3 gives 96.
        return 32 * reelIndex;
    }


}
