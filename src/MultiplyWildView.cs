/*
 * Runs the pick step of a multiply-wild bonus round over several frames. ShowSelectWildSymbol
 * shows the overlay and callouts, raises OnStartShowBubble, then polls until ShowSymbol(14) sets
 * showedAllSymbols; only after that does it enable clicks on the four symbol objects and show the
 * character and title. It then polls until selectedSymbolIndex leaves -1, which ShowFireEffect
 * does once a click's effect has played, passes the index to the spin controller and calls Reset.
 * The selected, showedAllSymbols and selectedSymbolIndex flags are shared between these
 * coroutines, and Reset puts all three back to their start values.
 */
using System.Collections;
using UnityEngine;

public class MultiplyWildView : ZFSingletonMonoBehaviour<MultiplyWildView>
{
    #region Public property
    /// <summary>
    /// 일부 버튼 숨김
    /// </summary>
    public GameObject blackBase;

    /// <summary>
    /// Callout 묶음 게임 오브젝트
    /// </summary>
    public GameObject bubbleParentGameObject;

    /// <summary>
    /// 일곱마리 다 나온다
    /// </summary>
    public GameObject Symbol11;

    /// <summary>
    /// 네마리 다 나온다
    /// </summary>
    public GameObject Symbol12;

    /// <summary>
    /// 막대사탕 다 나온다
    /// </summary>
    public GameObject Symbol13;

    /// <summary>
    /// 와일드 다 나온다
    /// </summary>
    public GameObject Symbol14;

    public GameObject bonusGameTitle;
    #endregion

    #region Private member variable
    /// <summary>
    /// 이미 한번 눌렀냐?
    /// </summary>
    private bool selected = false;

    /// <summary>
    /// 다 보여줬냐?
    /// </summary>
    private bool showedAllSymbols = false;

    /// <summary>
    /// 선택한 심볼 인덱스
    /// </summary>
    private int selectedSymbolIndex = -1;
    #endregion


    #region Event
    //말풍선 표시가 시작되었다
    public static event System.Action OnStartShowBubble;
    //말풍선 표시가 끝났다
    public static event System.Action OnEndShowBubble;
    #endregion

    #region Public Function
    /// <summary>
    /// Puts the view in its hidden, unselected state before any round starts; the coroutine
    /// finishes without waiting a frame.
    /// </summary>
    public override IEnumerator Initialize()
    {
        Reset();
        yield break;
    }

    public IEnumerator ShowSelectWildSymbol()
    {
        _SetActive(blackBase, true);
        _SetActive(bubbleParentGameObject, true);

        if(MultiplyWildView.OnStartShowBubble != null)
        {
            MultiplyWildView.OnStartShowBubble();
        }

        // ShowSymbol(14) is the only call that sets this flag. Until it runs, this loop yields
        // once per frame and no symbol accepts clicks.
        while(!this.showedAllSymbols)
        {
            yield return null;
        }

        Symbol11.GetComponent<MultiplyWildSymbolSelectView>().SetEnableButtonClick();
        Symbol12.GetComponent<MultiplyWildSymbolSelectView>().SetEnableButtonClick();
        Symbol13.GetComponent<MultiplyWildSymbolSelectView>().SetEnableButtonClick();
        Symbol14.GetComponent<MultiplyWildSymbolSelectView>().SetEnableButtonClick();

		OwnCharacterView.instance.ShowCharacterReady ( EnumStripType.MULTIPLY_WILD );
        _SetActive(bonusGameTitle, true);

        // -1 means no pick yet. ShowFireEffect sets the real index only after its two-second
        // pause, and a write through the public SelectedSymbolIndex setter would also end this
        // wait.
        while(this.selectedSymbolIndex == -1)
        {
            yield return null;
        }

        MultiplyWildBonusGameSpinSystemController.instance.ChooseSymbolIndex = selectedSymbolIndex;


        // Runs only after the spin controller has its copy of the index. It returns the index to
        // -1 and clears selected, so the next round accepts a click again.
        Reset();
    }
    #endregion

    #region Event function
    /// <summary>
    /// Symbol indexes 11 to 14 map to Symbol11 to Symbol14. The selected flag is set before the
    /// effect starts, so any further click during the attack animation or the two-second pause
    /// returns at once.
    /// </summary>
    public void OnClickedSymbol(int symbolIndex)
    {
        if(this.selected)	{ return; }

        this.selected = true;

        GameObject selectedGameObject = null;

        if(symbolIndex == 11)       { selectedGameObject = Symbol11; }
        else if(symbolIndex == 12)  { selectedGameObject = Symbol12; }
        else if(symbolIndex == 13)  { selectedGameObject = Symbol13; }
        else if(symbolIndex == 14)  { selectedGameObject = Symbol14; }

        StartCoroutine(this.ShowFireEffect(selectedGameObject, symbolIndex));
    }
    #endregion

    #region Private Function
    /// <summary>
    /// Polls CharacterAttacking each frame until the attack finishes. It then marks the chosen
    /// symbol with the wild effect and swaps its Symbol child's texture to Icon_40.png, keeping the
    /// old texture name so it can be restored.
    /// </summary>
    private IEnumerator ShowFireEffect(GameObject selectedGameObject, int symbolIndex)
    {
        StartCoroutine ( OwnCharacterView.instance.ShowCharacterAttack (EnumStripType.MULTIPLY_WILD) );

        while ( OwnCharacterView.instance.CharacterAttacking )
        {
            yield return null;
        }

        BonusGameResultSymbolEffectView bonusView = selectedGameObject.GetComponent<BonusGameResultSymbolEffectView>();

        bonusView.OnEffectBonusGameTarget(BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.WILD, 0);

        TPHelper meshHelper = selectedGameObject.transform.FindChild("Symbol").GetComponent<TPHelper>();
        string originalTextureName = meshHelper.meshTexture.texture;
        meshHelper.OnTextureChange("Icon_40.png");

        // -> 조금 쉬다가 알려달라는 말씀
        yield return new WaitForSeconds(2f);

        // Setting the index releases the wait in ShowSelectWildSymbol. The restore steps below run
        // in this same step, with no yield, so they are done before that coroutine resumes on its
        // next poll.
        this.selectedSymbolIndex = symbolIndex;

        bonusView.Reset();
		OwnCharacterView.instance.Reset ();
        // Puts back the texture name saved before the swap, so the symbol looks normal when it is
        // shown in a later round.
        meshHelper.OnTextureChange(originalTextureName);
    }

    /// <summary>
    /// symbol 보여줘라.
    /// </summary>
    /// <param name="symbolIndex"></param>
    public void ShowSymbol(int symbolIndex)
    {
        // Symbols 11 to 13 are only switched on. Index 14 also completes the sequence, so it has
        // to come last; otherwise the pick step opens while earlier symbols are still hidden.
        if(symbolIndex == 11)       { _SetActive(Symbol11, true); }
        else if(symbolIndex == 12)  { _SetActive(Symbol12, true); }
        else if(symbolIndex == 13)  { _SetActive(Symbol13, true); }
        else if(symbolIndex == 14)
        {
            _SetActive(Symbol14, true);

            this.showedAllSymbols = true;

            if(MultiplyWildView.OnEndShowBubble != null)
            {
                MultiplyWildView.OnEndShowBubble();
            }
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Reset()
    {
        _SetActive(blackBase, false);
        _SetActive(bubbleParentGameObject, false);

        _SetActive(Symbol11, false);
        _SetActive(Symbol12, false);
        _SetActive(Symbol13, false);
        _SetActive(Symbol14, false);
        _SetActive(bonusGameTitle, false);

        this.selectedSymbolIndex = -1;
        this.selected = false;
        this.showedAllSymbols = false;
    }
    #endregion

    #region Getter Setter
    /// <summary>
    /// 선택한 심볼 인덱스
    /// </summary>
    public int SelectedSymbolIndex
    {
        // Reads or writes the same field that the pick loop polls. Writing any value other than -1
        // during a round ends that wait.
        get    	{ return this.selectedSymbolIndex; }
        set   	{ this.selectedSymbolIndex = value; }
    }
    #endregion
}
