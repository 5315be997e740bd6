/*
 * Holds one strip of symbols from the pool in a fixed vertical column. ReelController creates
 * these through its container pool, calls Initialize for position and settings, then CreateSymbols
 * to fill them. symbols keeps top-to-bottom order, and a fixed window of it is the symbols shown
 * on screen. ReplaceSymbol swaps one shown symbol in place, and RemoveSymbols returns all of them
 * to SlotController's pool before the container is reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReelSymbolsContainerController : MonoBehaviour
{
    Quaternion defaultQuaternion = new Quaternion(0, 0, 0, 1);

    // Reel의 Index
    public int reelContainerIndex;

    float symbolHeight;
    int reelSymbolsContainerSymbolCount;
    int activeSymbolsContainerSymbolCount;
    //생성된 심볼 객체의 Hash
    List<GameObject> symbols = new List<GameObject>();

    bool initialized = false;

    public void Initialize(int reelContainerIndex, ReelController reelController)
    {
        // Settings are read from configuration and the reel only on the first call; a pooled
        // container reused later keeps them, and only its index and position change.
        if (initialized == false)
        {
            reelSymbolsContainerSymbolCount = SlotController.instance.commonConfiguration.reelSymbolsContainerSymbolCount;
            activeSymbolsContainerSymbolCount = SlotController.instance.commonConfiguration.numberOfActiveSymbolsPerReel;

            symbolHeight = reelController.SymbolHeight;
            initialized = true;

        }

        this.reelContainerIndex = reelContainerIndex;
        // Only forgets references; ReelController's recall path calls RemoveSymbols first, which
        // returns the objects to the pool.
        symbols.Clear();

        ResetPosition();
    }

    /// <summary>
    /// LoadingInitializer member delegate
    /// </summary>
    /// <returns></returns>
    public bool Initialized()
    {
        return initialized;
    }

    public void ResetPosition()
    {
        // With symbolHeight 200 and 25 symbols, position is 5000: container index 0 sits at y 5000
        // and index 1 at y 0, one full container above the next.
        float position = symbolHeight * reelSymbolsContainerSymbolCount;
        this.transform.localPosition = new Vector3(0, position - reelContainerIndex * position, 0);
        this.transform.localRotation = defaultQuaternion;
    }

    public void AddSymbols(GameObject symbol)
    {
        symbols.Add(symbol);
    }

    public void SetSymbols(List<GameObject> symbols)
    {
        // Keeps the caller's list itself, so later changes through either side affect both.
        this.symbols = symbols;
    }

    public void RemoveSymbols()
    {
        // Walks backwards so removing entries does not shift the ones not yet visited.
        for (int i = symbols.Count - 1; i >= 0; i--)
        {
            SlotController.instance.RecallSymbolObjectToPool(symbols[i].GetComponent<SymbolEntity>().symbolIndex, symbols[i]);
            symbols.Remove(symbols[i]);
        }

    }

    public void CreateSymbols(int[] reelStrip, int startReelStripIndex)
    {
        //25개는 심볼갯수만큼 음수쪽으로 잡혔기 때문에 중앙 위치를 잡아주기 위해 2로 나누었다.
        int middle = reelSymbolsContainerSymbolCount / 2;
        //릴 스트립을 전달받지 못하면 랜덤으로 초기화한다.
        if (reelStrip == null)
        {
            reelStrip = SlotController.instance.RandomIndices;
            startReelStripIndex = RNGController.GetRandomRange(0, reelStrip.Length - 1, RNGController.RANDOM_TYPE.UNITY_RANDOM);
        }
        //심볼을 25개 생성해 하나의 컨테이너에 넣는다.
        for (int i = 0; reelSymbolsContainerSymbolCount > i; i++)
        {
            int stripIndex = startReelStripIndex + i;
            if (stripIndex >= reelStrip.Length)
            {
                // Wraps once past the strip's end: start 18 on a 20-symbol strip gives index 3 at
                // i = 5.
                stripIndex = stripIndex - reelStrip.Length;
            }

            int currentIndex = reelStrip[stripIndex];
            GameObject symbolObject = SlotController.instance.SpawnSymbolObjectFromPool(currentIndex, setActive : true);

            symbolObject.transform.SetParent(transform, false);
            symbolObject.transform.localPosition = new Vector3(0, (symbolHeight * middle) - i * symbolHeight, 0);
            symbolObject.transform.rotation = defaultQuaternion;

            symbols.Add(symbolObject);
        }
    }

    public GameObject ReplaceSymbol(int yPosition, EnumSymbolType replaceSymbolType)
    {
        // 기존의 심볼 리스트 (2~4)번째 심볼중 도착할 심볼
        List<GameObject> activeSymbolList = GetActiveSymbols();
        GameObject findObj = activeSymbolList[yPosition];

        GameObject newObj = null;
        if (replaceSymbolType == EnumSymbolType.WILD)
        {
            newObj = SlotController.instance.SpawnSymbolObjectFromPool(SymbolInformation.instance.WildSymbolID, false);
        }

        newObj.transform.SetParent(transform, false);
        newObj.transform.localPosition = findObj.transform.localPosition;
        newObj.transform.rotation = defaultQuaternion;

        // With 25 symbols and 3 shown, the first shown index is 21, so yPosition 1 replaces
        // symbols[22].
        int firstActiveIndex = reelSymbolsContainerSymbolCount - activeSymbolsContainerSymbolCount - 1;
        int replaceIndex = yPosition + firstActiveIndex;

        // The new object takes the old one's list slot and local position, and the old one goes
        // back to the pool.
        symbols.RemoveAt(replaceIndex);
        symbols.Insert(replaceIndex, newObj);

        if (LogManager.EnableDebugLog)
        {
            LogManager.D(this, string.Format("Change Symbol. From {0} to {1}", findObj.GetComponent<SymbolEntity>().symbolIndex, replaceSymbolType.ToString()));
        }

        SlotController.instance.RecallSymbolObjectToPool(findObj.GetComponent<SymbolEntity>().symbolIndex, findObj);

        return newObj;
    }


    public List<GameObject> GetSymbols()
    {
        // The live list, not a copy, so callers change this container's contents.
        return symbols;
    }

    public GameObject GetSymbol(int symbolIndex)
    {
        // Returns null for an index past the end of the list.
        if (symbols.Count > symbolIndex)
        {
            return symbols[symbolIndex];
        }
        return null;
    }

    /// <summary>
    /// 실제 화면에 보이는 심볼 리스트만 반환
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetActiveSymbols()
    {
        // The shown window starts at count − shown − 1; with 25 and 3 it is indices 21, 22 and 23,
        // returned in top-to-bottom order.
        int firstActiveIndex = reelSymbolsContainerSymbolCount - activeSymbolsContainerSymbolCount - 1;
        List<GameObject> activeSymbols = new List<GameObject>(activeSymbolsContainerSymbolCount);

        for (int i = 0; i < activeSymbolsContainerSymbolCount; i++)
        {
            int index = firstActiveIndex + i;
            activeSymbols.Add(symbols[index]);
        }
        return activeSymbols;
    }

    public int ReelContainerIndex
    {
        get
        {
            return reelContainerIndex;
        }
        set
        {
            reelContainerIndex = value;
        }
    }

}
