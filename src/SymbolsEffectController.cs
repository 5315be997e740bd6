/*
 * Plays the reel symbol effects after a spin: bonus symbol booms, bonus-game target pushes,
 * all-match and per-line win highlights, boss and multiply wild swaps, the win flash, and the
 * random box reveal. Most routines are coroutines that start effects through each symbol's effect
 * view, then poll the view's IsPlayingAnimation and call EffectOff once it clears. The caller's
 * coroutine therefore resumes only after those animations end. Symbols arrive as a dictionary
 * keyed by a reel number counted from 1, each entry listing that reel's visible symbol objects by
 * row. SymbolPosition.X counts reels from 0, hence the +1 and -1 conversions. Static events let
 * other objects react at fixed points in the sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SymbolsEffectController : ZFSingletonMonoBehaviour<SymbolsEffectController>
{
    /// <summary>
    /// Effect durations in seconds. bonusSymbolEffectPlayTime is read by BonusGameSymbolEffectView
    /// and BonusGameResultSymbolEffectView as their animation length.
    /// </summary>
    public float allMatchSymbolEffectPlayTime = 1.0f;
    public float eachLineSymbolEffectPlayTime = 2.0f;
    public float bonusSymbolEffectPlayTime = 3.0f;
    public float bossSymbolEffectPlayTime = 2.0f;

    /// <summary>
    /// The events are static, so handlers stay attached regardless of this instance's lifetime.
    /// Each one is raised only when at least one handler is attached.
    /// </summary>
    public static event Action<BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE> OnStartSymbolEffect;
    public static event Action OnShowBossSymbolSuccessEffect;
    public static event Action OnChangeBossWildSymbol;
    public static event Action OnShowRandomBoxSymbol;
    public static event Action OnShowSymbolBoomEffect;

    public float allMatchSymbolEffectPlayTimeAtAutoSpin = 0.5f;

    /// <summary>
    /// There is nothing to set up; the coroutine ends on its first step.
    /// </summary>
    public override IEnumerator Initialize()
    {
        yield break;
    }

    /// <summary>
    /// Starts the boom animation on every bonus symbol position and raises the slot controller's
    /// bonus match callback. It then waits for each view's animation in list order before turning
    /// that view off. Positions whose object has no BonusGameSymbolEffectView are skipped. Because
    /// all booms start together and run for the same time, waiting in order adds little beyond the
    /// first wait. A null result does nothing.
    /// </summary>
    public IEnumerator ShowBonusSymbolEffect(BonusMatchResult bonusMatchResult, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (bonusMatchResult != null)
        {
            var symbolEffectList = new List<BonusGameSymbolEffectView>();
            for (int i = 0; i < bonusMatchResult.BonusSymbolPositionList.Count; i++)
            {
                var position = bonusMatchResult.BonusSymbolPositionList[i];

                if (LogManager.EnableDebugLog)
                {
                    LogManager.D(this, "Bonus symbol match position is " + position.ToString());
                }

                // X counts from 0 but reel keys count from 1; for example, position (0, 2) reads
                // the third symbol of reel key 1. A missing key throws.
                var bonusSymbolObject = dictActiveSymbols[(position.X + 1)][position.Y];
                var symbolEffectView = bonusSymbolObject.GetComponent<BonusGameSymbolEffectView>();
                if (symbolEffectView != null)
                {
                    symbolEffectList.Add(symbolEffectView);
                    symbolEffectView.ShowBonusSymbolBoomAnimation();
                }
            }

            SlotController.instance.CallOnStartBonusMatchEffect(bonusMatchResult);

            foreach (var view in symbolEffectList)
            {
                while (view.IsPlayingAnimation)
                {
                    yield return null;
                }

                view.EffectOff();
            }
        }
       
    }

    /// <summary>
    /// Runs the bonus-game pushes. After the character attack ends, it pushes one target per
    /// visible row, in shuffled order. The first selectedCount pushes score and the rest are
    /// misses, with half a second between pushes. The reel spin is interrupted at the end only when
    /// asked.
    /// </summary>
    public IEnumerator StartBonusGameSymbolEffect(int selectedCount, BonusGameScoreModel bonusGameScoreModel, ReelController reelController, bool needReelSpinInterrupt)
    {

        int numberOfActiveSymbols = SlotController.instance.commonConfiguration.numberOfActiveSymbolsPerReel;
        bool[] bonusGameSymbolMatchResult = new bool[numberOfActiveSymbols];
        float[] bonusGameSymbolIndices = new float[numberOfActiveSymbols];

        // Builds row indices 0..n-1 and a hit mask whose first selectedCount entries are true. For
        // example, n = 3 and selectedCount = 1 give indices {0,1,2} and mask {true,false,false}. A
        // selectedCount of n or more makes every push a hit, and 0 or less makes every push a
        // miss.
        for (int i = 0; i < numberOfActiveSymbols; i++)
        {
            bonusGameSymbolIndices[i] = i;
            if (i < selectedCount)
            {
                bonusGameSymbolMatchResult[i] = true;
            }
            else
            {
                bonusGameSymbolMatchResult[i] = false;
            }
        }

        // Row indices are drawn from a shuffle bag, so the row order is random. The hit mask is
        // read by loop step i, not by the drawn index, so hits fall on whichever rows are drawn
        // first.
        URandom.ShuffleBagCollection<float> shuffleBag = new UnityRandom().ShuffleBag(bonusGameSymbolIndices);

        // The attack runs as its own coroutine on this object, and the loop below polls
        // CharacterAttacking. Pushes therefore begin only once the flag is false.
        StartCoroutine(OwnCharacterView.instance.ShowCharacterAttack(EnumStripType.BONUS_GAME));

        //wait until OnCharacterAttacking is false
        while (OwnCharacterView.instance.CharacterAttacking)
        {
            yield return null;
        }

        for (int i = 0; i < shuffleBag.Size; i++)
        {
            var effectType = BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.NUMBER;
            // get the next resultIndex from shuffled bags
            int resultIndex = (int)shuffleBag.Next();

            if (LogManager.EnableDebugLog)
            {
                LogManager.D(this, "BONUS RESULT INDEX : " + resultIndex);
            }

            if (bonusGameSymbolMatchResult[i])
            {
                // ADD scores show as a coin number; any other score type shows as a multiplier.
                // Both pass the model's Score to the reel.
                if (bonusGameScoreModel.ScoreType == BonusGameScoreModel.SCORE_TYPE.ADD)
                {
                    reelController.OnClickPushButton(resultIndex, effectType, bonusGameScoreModel.Score);
                }
                else
                {
                    effectType = BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.MULTIPLY;
                    reelController.OnClickPushButton(resultIndex, effectType, bonusGameScoreModel.Score);
                }
            }
            else
            {
                // Misses pass -1 in place of a score.
                effectType = BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.MISS;

                reelController.OnClickPushButton(resultIndex, effectType, -1);
            }



            //fire event
            if (OnStartSymbolEffect != null)
            {
                // Listeners receive the effect type of every push, misses included.
                OnStartSymbolEffect(effectType);
            }

            // 0.5 seconds between pushes, so three rows take about 1.5 seconds.
            yield return new WaitForSeconds(0.5f);
        }

        // Runs only after the last push and its wait.
        if (needReelSpinInterrupt)
        {
            reelController.SpinInterrupt();
        }
    }


    /// <summary>
    /// Starts the select animation on each bonus symbol that has a FreeSpinSymbolEffectView and
    /// raises the bonus match callback. It then waits for a click before turning every view off.
    /// </summary>
    public IEnumerator ShowBonusSymbolEffectForFreeSpin(BonusMatchResult bonusMatchResult, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (bonusMatchResult != null)
        {
            var symbolEffectList = new List<FreeSpinSymbolEffectView>();
            for (int i = 0; i < bonusMatchResult.BonusSymbolPositionList.Count; i++)
            {
                var position = bonusMatchResult.BonusSymbolPositionList[i];

                if (LogManager.EnableDebugLog)
                {
                    LogManager.D(this, "Bonus symbol match position is " + position.ToString());
                }

                var bonusSymbolObject = dictActiveSymbols[(position.X + 1)][position.Y];
                var symbolEffectView = bonusSymbolObject.GetComponent<FreeSpinSymbolEffectView>();
                if (symbolEffectView != null)
                {
                    symbolEffectList.Add(symbolEffectView);
                    StartCoroutine(symbolEffectView.ShowSelectSymbol());
                }
            }

            SlotController.instance.CallOnStartBonusMatchEffect(bonusMatchResult);

            // Only the first view is polled: the loop waits until its OnclickedButton returns
            // true, then break leaves the loop. With no views, the loop is skipped and the views
            // are switched off at once.
            foreach (var controller in symbolEffectList)
            {
                while (!controller.OnclickedButton())
                {
                    yield return null;
                }
                break;
            }

            foreach (FreeSpinSymbolEffectView view in symbolEffectList)
            {
                view.EffectOff();
            }
        }

    }


    /// <summary>
    /// Highlights every visible symbol found in the position list and dims all the others. It then
    /// waits for each highlighted view's animation before turning it off. A null or empty list does
    /// nothing. Every visible symbol must carry a SymbolEffectView.
    /// </summary>
    public IEnumerator ShowAllMatchSymbolEffect(List<SymbolPosition> allNormalMatchSymbolPositionList, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (allNormalMatchSymbolPositionList != null && allNormalMatchSymbolPositionList.Count > 0)
        {
            var symbolEffectList = new List<SymbolEffectView>();

            foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
            {
                var key = pair.Key - 1;
                List<GameObject> activeSymbols = pair.Value;

                for (int i = 0; i < activeSymbols.Count; i++)
                {
                    var symbolObj = activeSymbols[i];
                    var symbolEffectView = symbolObj.GetComponent<SymbolEffectView>();

                    //find match symbols
                    var hasMatchSymbol = false;
                    // Linear search of the match list for each symbol, so the cost is symbols ×
                    // matches. Duplicate positions in the list do not change the result.
                    for (int j = 0; j < allNormalMatchSymbolPositionList.Count; j++)
                    {
                        SymbolPosition symbolPosition = allNormalMatchSymbolPositionList[j];
                        if (symbolPosition.X == key && symbolPosition.Y == i)
                        {
                            hasMatchSymbol = true;
                            break;
                        }
                    }

                    if (hasMatchSymbol)
                    {
                        //add matched animation
                        symbolEffectList.Add(symbolEffectView);
                        symbolEffectView.OnEffectAllMatchSymbols();
                    }
                    else
                    {
                        symbolEffectView.OnEffectDisableSymbol(SymbolEffectView.EFFECT_TYPE.ALL);
                    }
                }
            }

            foreach (SymbolEffectView view in symbolEffectList)
            {
                while (view.IsPlayingAnimation)
                {
                    yield return null;
                }

                view.EffectOff();
            }
        }
    }

    /// <summary>
    /// Shows one pay line at a time: that line's matched symbols animate, all others dim, and the
    /// slot controller is told which line is showing. The next line starts only after these
    /// animations finish. After the last line, every symbol with an ISymbolEffectView is switched
    /// off. A null or empty list does nothing.
    /// </summary>
    public IEnumerator ShowMatchLineSymbolEffect(List<NormalMatchLineResult> normalMatchList, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {

        if (normalMatchList != null && normalMatchList.Count > 0)
        {
            //let match symbols play animation
            for (int ii = 0; ii < normalMatchList.Count; ii++)
            {
                var normalMatchLine = normalMatchList[ii];

                if (LogManager.EnableDebugLog)
                {
                    LogManager.D(this, "normalMatch match line is " + normalMatchLine.MatchPayLine.LineNumber);
                }

                var symbolEffectList = new List<SymbolEffectView>();

                foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
                {
                    var key = pair.Key - 1;
                    List<GameObject> activeSymbols = pair.Value;

                    for (int j = 0; j < activeSymbols.Count; j++)
                    {
                        var symbolObj = activeSymbols[j];
                        var symbolEffectView = symbolObj.GetComponent<SymbolEffectView>();

                        // Only the first MatchCount reels belong to the win. For example,
                        // MatchCount 3 covers keys 0–2, and every symbol on later reels is dimmed.
                        if (key <= (normalMatchLine.MatchCount - 1))
                        {
                            // ReelPositions holds row numbers counted from 1, one per reel; a
                            // value of 2 matches row index 1 on that reel.
                            var findValue = normalMatchLine.MatchPayLine.ReelPositions[key] - 1;

                            if (j == findValue)
                            {
                                symbolEffectList.Add(symbolEffectView);
                                symbolEffectView.OnEffectEachLines();
                            }
                            else
                            {
                                symbolEffectView.OnEffectDisableSymbol(SymbolEffectView.EFFECT_TYPE.EACH);
                            }
                        }
                        else
                        {
                            symbolEffectView.OnEffectDisableSymbol(SymbolEffectView.EFFECT_TYPE.EACH);
                        }
                    }
                }
                // Raised after the highlights start, so listeners run alongside this line's
                // animations.
                SlotController.instance.CallOnStartMatchLineEffect(normalMatchLine);

                foreach (SymbolEffectView view in symbolEffectList)
                {
                    while (view.IsPlayingAnimation)
                    {
                        yield return null;
                    }

                    view.EffectOff();
                }
            }

            // Clears the dimming and highlights left on every symbol. This includes objects whose
            // effect view is some other ISymbolEffectView.
            foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
            {
                for (int ii = 0; ii < pair.Value.Count; ii++)
                {
                    var obj = pair.Value[ii];
                    if (obj.GetComponent<ISymbolEffectView>() != null)
                    {
                        obj.GetComponent<ISymbolEffectView>().EffectOff();
                    }
                }
            }
        }
    }


    /// <summary>
    /// For each boss reel, replaces a symbol with a wild wherever the computed strip holds a wild
    /// and the visible symbol is a boss symbol. It plays the success effect on each new wild and
    /// raises OnShowBossSymbolSuccessEffect. It then waits for those animations, raises
    /// OnChangeBossWildSymbol and pauses one second.
    /// </summary>
    public IEnumerator ShowBossWildEffect(SlotSpinEntity slotSpinEntity, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, "Start Show Boss Wild Effect");
        }
        var symbolEffectViewList = new List<BossSymbolEffectView>();

        // ReelEntities is read by loop position i, but the symbol list is read by ReelIndex. The
        // code relies on both naming the same reel.
        for (int i = 0; i < slotSpinEntity.ReelSpinEntities.Count; i++)
        {
            var reelSpinEntity = slotSpinEntity.ReelSpinEntities[i];

            if (BossSpinSystemController.instance.BossReelIndices.Contains(reelSpinEntity.ReelIndex))
            {
                var reelController = SlotController.instance.ReelEntities[i];
                var activeSymbols = dictActiveSymbols[reelSpinEntity.ReelIndex];

                if (reelController != null)
                {
                    // Row j of CalculateReelStrip is paired with row j of the visible symbols, so
                    // the strip cannot be longer than the visible list.
                    for (int j = 0; j < reelSpinEntity.CalculateReelStrip.Length; j++)
                    {
                        if (SymbolInformation.instance.IsWildSymbol(reelSpinEntity.CalculateReelStrip[j]) &&
                            SymbolInformation.instance.IsBossSymbol(activeSymbols[j].GetComponent<SymbolEntity>().symbolIndex))
                        {
                            var newSymbol = reelController.ReplaceSymbols(j, EnumSymbolType.WILD);
                            if (newSymbol != null)
                            {
                                newSymbol.SetActive(true);
                                var symbolEffectView = newSymbol.GetComponent<BossSymbolEffectView>();
                                symbolEffectView.OnEffectBossSymbol(BossSymbolEffectView.BOSS_EFFECT_TYPE.SUCCESS, 0);
                                symbolEffectViewList.Add(symbolEffectView);
                            }
                        }
                    }
                }
            }
        }

        // Raised after the swaps and before the wait, so listeners run while the success
        // animations play.
        if (OnShowBossSymbolSuccessEffect != null)
        {
            OnShowBossSymbolSuccessEffect();
        }

        foreach (var view in symbolEffectViewList)
        {
            while (view.IsPlayingAnimation)
            {
                yield return null;
            }

            view.EffectOff();
        }

        // Raised only after every success animation has been switched off.
        if (OnChangeBossWildSymbol != null)
        {
            OnChangeBossWildSymbol();
        }

        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// On one reel, replaces every symbol whose index equals ChooseSymbolIndex with a wild. Each
    /// new object is written back into activeSymbolList, so the caller's list holds the wilds. On
    /// the reel equal to MultiplyWildIndex, the wilds show the multiplier and are not waited on. On
    /// other reels they play the success effect and are awaited before EffectOff. The routine ends
    /// with a one-second pause.
    /// </summary>
    public IEnumerator ShowMultiplyWildEffect(int reelIndex, List<GameObject> activeSymbolList)
    {
        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, "Start Show Multiply Wild Effect");
        }
        var symbolEffectViewList = new List<BossSymbolEffectView>();
        // reelIndex counts from 1, like the dictionary keys; reel 1 uses ReelEntities[0].
        var reelController = SlotController.instance.ReelEntities[reelIndex - 1];
        if (reelController != null)
        {
            for (var j = 0; j < activeSymbolList.Count; j++)
            {
                if (activeSymbolList[j].GetComponent<SymbolEntity>().symbolIndex == MultiplyWildBonusGameSpinSystemController.instance.ChooseSymbolIndex)
                {
                    var newSymbol = reelController.ReplaceSymbols(j, EnumSymbolType.WILD);
                    if (newSymbol != null)
                    {
                        activeSymbolList[j] = newSymbol;
                        newSymbol.SetActive(true);
                        var symbolEffectView = newSymbol.GetComponent<BossSymbolEffectView>();
                        if (reelIndex == MultiplyWildBonusGameSpinSystemController.instance.MultiplyWildIndex)
                        {
                            int multiple = MultiplyWildBonusGameSpinSystemController.instance.SlotSpinGenerateConfiguration.MultiplyWildBonusEntity.MultiplyWildValue;
                            symbolEffectView.OnEffectBossSymbol(BossSymbolEffectView.BOSS_EFFECT_TYPE.MULTIPLY, multiple);
                        }
                        else
                        {
                            symbolEffectView.OnEffectBossSymbol(BossSymbolEffectView.BOSS_EFFECT_TYPE.SUCCESS, 0);
                            symbolEffectViewList.Add(symbolEffectView);
                        }
                    }
                }
            }
        }

        foreach (var view in symbolEffectViewList)
        {
            while (view.IsPlayingAnimation)
            {
                yield return null;
            }

            view.EffectOff();
        }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Clears the win flash on every symbol, then starts it again only on symbols in the position
    /// list. No yield comes before the final yield break, so the whole pass runs on the first step.
    /// The list must not be null, and a matched symbol must carry a SymbolEffectView.
    /// </summary>
    public IEnumerator ShowAlternateMatchEffect(List<SymbolPosition> allNormalMatchSymbolPositionList, Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, "Start Show Boss Wild Effect");
        }

        foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
        {
            for (int j = 0; j < pair.Value.Count; j++)
            {
                var key = pair.Key - 1;
                var obj = pair.Value[j];

                //flash
                SymbolEffectView view = obj.GetComponent<SymbolEffectView>();

                if (view != null)
                {
                    view.OffEffectBonusWin();
                }
                
                //find match symbols
                var hasMatchSymbol = false;
                for (int i = 0; i < allNormalMatchSymbolPositionList.Count; i++)
                {
                    SymbolPosition symbolPosition = allNormalMatchSymbolPositionList[i];
                    if (symbolPosition.X == key && symbolPosition.Y == j)
                    {
                        hasMatchSymbol = true;
                        break;
                    }
                }

                if (hasMatchSymbol)
                {
                    view.OnEffectBonusWin();
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Turns the flash off on every symbol that has a SymbolEffectView, undoing
    /// ShowAlternateMatchEffect.
    /// </summary>
    public void OffAlternateMatchEffect(Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, "Start Show Boss Wild Effect");
        }

        foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                var obj = pair.Value[i];

                SymbolEffectView view = obj.GetComponent<SymbolEffectView>();

                if (view != null)
                {
                    view.OffEffectBonusWin();
                }
            }
        }
    }

    /// <summary>
    /// Shows the character ready, waits one second, then waits for the attack to end. It finds a
    /// symbol whose index is the random box id and plays the wild target burst on it, raising
    /// OnShowSymbolBoomEffect. After one second, it plays that symbol's line highlight and raises
    /// OnShowRandomBoxSymbol. After two more seconds, it resets the view.
    /// </summary>
    public IEnumerator ShowRandomBoxEffect(Dictionary<int, List<GameObject>> dictActiveSymbols)
    {
        OwnCharacterView.instance.ShowCharacterReady(EnumStripType.BONUS_GAME);
        yield return new WaitForSeconds(1f);


        StartCoroutine(OwnCharacterView.instance.ShowCharacterAttack(EnumStripType.BONUS_GAME));

        //wait until OnCharacterAttacking is false
        while (OwnCharacterView.instance.CharacterAttacking)
        {
            yield return null;
        }

        GameObject randomBoxGameObject = null;
        // Reels are scanned in dictionary enumeration order and rows in list order; every visible
        // symbol must carry a SymbolEntity.
        foreach (KeyValuePair<int, List<GameObject>> pair in dictActiveSymbols)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                var obj = pair.Value[i];

                var symbolIndex = obj.GetComponent<SymbolEntity>().symbolIndex;

                if (symbolIndex == SlotController.instance.symbolConfiguration.randomBoxSymbolsID)
                {
                    randomBoxGameObject = obj;
                    break;
                }
            }

            // The first reel that holds a random box wins.
            if (randomBoxGameObject != null)
            {
                break;
            }
        }

        if (randomBoxGameObject != null)
        {
            //change symbols
            BonusGameResultSymbolEffectView bonusSymbolView = randomBoxGameObject.GetComponent<BonusGameResultSymbolEffectView>();
            if (bonusSymbolView != null)
            {
                bonusSymbolView.OnEffectBonusGameTarget(BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.WILD, 0);
            }

            //fire event
            if (OnShowSymbolBoomEffect != null)
            {
                OnShowSymbolBoomEffect();
            }
            
            // One second for the wild burst before the highlight starts; the burst's own timer,
            // set by bonusSymbolEffectPlayTime, is not waited on here.
            yield return new WaitForSeconds(1f);

            // The SymbolEffectView is taken from the same object as the bonus view.
            SymbolEffectView view = bonusSymbolView.GetComponent<SymbolEffectView>();
            if (view != null)
            {
                view.OnEffectEachLines();
            }

            if (OnShowRandomBoxSymbol != null)
            {
                OnShowRandomBoxSymbol();
            }

            // Two seconds of line highlight. Reset then clears the view directly, without going
            // through EffectOff.
            yield return new WaitForSeconds(2f);

            view.Reset();
        }

        // Returns the character to rest whether or not a box was found.
        OwnCharacterView.instance.Reset();
    }
}
