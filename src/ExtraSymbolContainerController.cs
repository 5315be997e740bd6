/*
 * Keeps a column of pooled symbol objects, one per visible row, that is shown only to play bonus
 * game result effects. Initialize stores the row spacing and count and resets the transform.
 * InitializeSymbols fills every row with the same symbol, hidden and centred on the container.
 * LaunchBonusGameSymbolEffect shows one row and starts its effects. Clear turns effects off and
 * gives every object back to SlotController's pool, so each row object is owned here only between
 * InitializeSymbols and the next Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraSymbolContainerController : MonoBehaviour, LoadingInitializer
{
    // 생성 후 , 심볼의 간격
    float symbolHeight;
    // 생성된 심볼 갯수
    int symbolCount = 3;

    Dictionary<int, GameObject> dictSymbols = new Dictionary<int, GameObject>();

    bool initialized = false;

    public void Initialize(float symbolHeight, int symbolCount)
    {
        // Initialized() reports false while the values below are reset.
        initialized = false;

        this.symbolHeight = symbolHeight;
        this.symbolCount = symbolCount;

        // Only drops references here; objects still held are not returned to the pool, which only
        // Clear does.
        dictSymbols.Clear();

        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = new Quaternion(0, 0, 0, 1);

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

    public void Clear()
    {
        // An empty container makes Clear a no-op.
        if (dictSymbols != null && dictSymbols.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> pair in dictSymbols)
            {
                // Effects are switched off before the object goes back to the pool, so it is not
                // reused with an effect still running.
                ISymbolEffectView[] effects = pair.Value.GetComponents<ISymbolEffectView>();
                if (effects != null)
                {
                    for (int i = 0; i < effects.Length; i++)
                    {
                        effects[i].EffectOff();
                    }
                }
                SlotController.instance.RecallSymbolObjectToPool(pair.Value.GetComponent<SymbolEntity>().symbolIndex, pair.Value);
            }
            dictSymbols.Clear();
        }
    }

    public void InitializeSymbols(int symbolIndex)
    {
        Clear();

        // 가운데를 기준으로 위아래로 심볼을 배치한다
        int middle = symbolCount / 2;

        for (int i = 0; i < symbolCount; i++)
        {

            GameObject symbolObject = SlotController.instance.SpawnSymbolObjectFromPool(symbolIndex, setActive : true);

            symbolObject.transform.SetParent(transform);
            // The pool spawns it active, but rows stay hidden until LaunchBonusGameSymbolEffect
            // activates one.
            symbolObject.SetActive(false);
            // z is -1 while reel symbols use z 0, so these sit at a different depth from the
            // reel's symbols.
            symbolObject.transform.localPosition = new Vector3(0, (symbolHeight * middle) - i * symbolHeight, -1);
            symbolObject.transform.rotation = new Quaternion(0, 0, 0, 1);

            // Clear has just emptied the dictionary, so keys 0 to symbolCount-1 are always new
            // here.
            if (!dictSymbols.ContainsKey(i))
            {
                dictSymbols.Add(i, symbolObject);
            }

        }

    }


    public void LaunchBonusGameSymbolEffect(int yPosition, BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE effectType, int number)
    {
        // yPosition is the row key from InitializeSymbols, 0 being the top row; a row that does
        // not exist is ignored.
        if (dictSymbols.ContainsKey(yPosition))
        {
            if (LogManager.EnableDebugLog)
            {
                LogManager.D(this, "Bonus Game Result Symbol - yPosition : " + yPosition + " , amount : " + number);
            }

            GameObject symbol = dictSymbols[yPosition];
            if (symbol.activeSelf == false)
            {
                symbol.SetActive(true);
            }

            BonusGameResultSymbolEffectView bonusView = symbol.GetComponent<BonusGameResultSymbolEffectView>();

            bonusView.OnEffectBonusGameTarget(effectType, number);

            // Symbol Effect -> AutoOff

            SymbolEffectView symbolView = symbol.GetComponent<SymbolEffectView>();
            symbolView.SetActiveDisableEffect(true);
        }
    }

}
