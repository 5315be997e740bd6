using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageButtonView : ZFSingletonMonoBehaviour<StageButtonView>{

    [Space(5)]
    [Header("Spin, Stop, Push Buttons")]
    [Tooltip("스핀 버튼 : 1 베팅으로 스핀할 수 있는 버튼, 스핀중에는 비활성화 되어 불가능 : 베팅 팝업 버튼을 스핀 상태에서도 사용 가능 여부는 TopAreaView에서 처리")]
    public GameObject spinButtonGameObject;
    [Tooltip("정지 버튼 : 스핀이 돌아가지 릴이 모두 멈췄을 때, 사용자가 직접 스핀을 멈추기 위해 클릭하는 버튼")]
    public GameObject stopButtonGameObject;
    [Tooltip("푸쉬 버튼 : 미니게임 구간에서만 사용하는 버튼")]
    public GameObject pushButtonGameObject;
    [Tooltip("푸쉬 버튼 : 미니게임 구간에서만 사용하는 버튼이 클릭할 수 있는 상태에 있다는 표시해주는 오브젝트")]
    public GameObject pushActiveEffectGameObject;

    [Space(5)]
    [Header("AutoSpin Toggles")]
    [Tooltip("오토스핀 토글 : 무료게임 비허수 구간에서는 활성화할 수 있으나 사용하지는 않음, 무료게임 허수 구간에서는 활성화 불가능")]
    public GameObject autoSpinGameObject;

    [Space(5)]
    [Header("Bet Buttons & Bet Setting Popup")]
    [Tooltip("베팅 버튼 : 스핀, 미니게임 등의 구간에 따라 활성화 여부가 달라짐")]
    public GameObject betButtonGameObject;
    [Tooltip("베팅 버튼 이펙트")]
    public GameObject betButtonEffectGameObject;
    [Tooltip("베팅 세팅 팝업")]
    public GameObject betSettingPopupGameObject;

    [Space(5)]
    [Header("Free Spin Items")]
    public GameObject freeSpinCountGameObject;
    public Image freeSpinCountNumberImage;
    public Image freeSpinCountNumberImage10;
    public Sprite[] freeSpinCountNumbersSprite;

    [Space(5)]
    [Header("Paytable & Paytable Popup")]
    public Button payTableButton;
    public GameObject payTableGameObject;

    static UnityAction<bool> onAwake;
    public override IEnumerator Initialize(){
        yield break;
    }
    // 버튼들의 클릭이벤트를 초기화
    public void OnEnable() {
        _initializeButtons();
        SlotController.OnChangeSlotState += HandleOnChangeSlotState;

        // Both static events are removed in OnDisable. Keeping this pairing stops a disabled or
        // destroyed view from getting callbacks.
        LevelUpController.OnIncrementBetCoins += HandleOnIncrementBetCoins;
    }

    /// <summary>
    /// Called when [disable].
    /// </summary>
    public void OnDisable() {
        // 씬 내부에서 버튼 클릭 이벤트 제거
        _destroyButtons();

        // 슬롯 상태 변경 이벤트 제거
        SlotController.OnChangeSlotState -= HandleOnChangeSlotState;

        // 베팅 변경 이벤트 제거 (레벨업에 의해서)
        LevelUpController.OnIncrementBetCoins -= HandleOnIncrementBetCoins;
    }

    /// <summary>
    /// 슬롯 상태가 변경되었을 때의 핸들러
    /// </summary>
    /// <param name="slotState"></param>
    private void HandleOnChangeSlotState(SlotState slotState) {
        // 스핀 상태로 진입하면 무조건 베팅 버튼 스케일 원상복구 함 
        if (slotState == SlotState.SPINNING) {
            // Any entry into SPINNING locks the bet button and its effect, whichever phase started
            // the spin.
            DisableBetButton();
        }
    }


    /// <summary>
    /// <para>다음 구간에 따라 버튼 상태를 업데이트</para>
    /// </summary>
    /// <param name="stripType">다음 구간의 스트립 타입</param>
    public void InitializeButtons(EnumStripType stripType) {
        // 일반
        if (StripTypeHelper.IsNormalStrip(stripType)) {
            // 오토 스핀이 아니라면 다시 스핀할 수 있는 버튼과 베팅할 수 있는 버튼 활성화
            if (!SlotController.instance.CurrentOnAutoSpin) { 
                // While auto-spin is running in a normal phase nothing changes, so the spin and
                // bet buttons keep the state they had during the spin.
                ShowSpinButton();
                EnableBetButton();
            }
            // 오토 스핀 상태라면 별다른 동작 없음
            else {
            }
        }
        // 찬스
        else if (StripTypeHelper.IsChanceStrip(stripType)) {
            // 허수 찬스 스트립 다음 구간이라면
            if (!SlotController.instance.CurrentOnAutoSpin) {
                ShowSpinButton();
                EnableBetButton();
            }
            // 비허수 찬스 스트립 다음 구간이라면 (반드시 오토 스핀이 켜진 상태이어야 함)
            else {
            }
        }
        // 보스 게임
        else if (StripTypeHelper.IsBossStrip(stripType)) {
            // 보스 게임의 마지막 차례라면 (스핀 버튼과 베팅 버튼 활성화)
            if(BossSpinSystemController.instance.CheckLastBossGame()) {
                ShowSpinButton();
                EnableAutoSpinButton(false);
                EnableBetButton();
            }
            // 보스 게임의 첫 번째 차례라면
            else if (BossSpinSystemController.instance.CheckFirstBossGame()) {
                // 푸쉬 버튼이 메인으로 보이고 베팅 버튼은 비활성화
                ShowPushButton();
                DisableBetButton();

                // 오토 스핀 관련 UI와 컨트롤러 기능 비활성화
                SlotController.instance.SetAutoSpin(false);
                SlotController.instance.CurrentOnAutoSpin = false;
                DisableAutoSpinButton(false);
            }
            // 보스 게임의 중간 차례라면
            else {
                // 푸쉬 버튼 활성화 (클릭은 불가)
                ShowPushButton();
                DisableBetButton();
            }
        }
        // 무료 게임
        else if (StripTypeHelper.IsFreeSpinStrip(stripType)) {
            // 무료게임의 마지막 차례라면
            if (FreeSpinSystemController.instance.CheckLastFreeSpin()) {
                // 스핀 버튼으로 바꾸고
                ShowSpinButton();
                ShowAutoSpinButton();
                HideFreeSpinCountButton();

                // Auto-spin is switched off in the controller before the toggle is reset.
                // EnableAutoSpinButton(false) then fires the listener, which sets the same off
                // state again.
                SlotController.instance.SetAutoSpin(false);
                SlotController.instance.CurrentOnAutoSpin = false;
                EnableAutoSpinButton(false);

                // 베팅 버튼은 활성화 시키도록 함
                EnableBetButton();
            }
            // 무료게임의 첫 번째 차례라면
            else if (FreeSpinSystemController.instance.CheckFirstFreeSpin()) {
                // 현재 몇 번째 남았는 지 보여놔야 하니까 무료 게임 남은 회차 정보를 보여주는 버튼이 메인으로 보이고
                // 베팅 관련 UI 비활성화
                FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
                // The remaining count comes from the user's free spin data for the current stage.
                // A null entity here throws.
                ShowFreeSpinCountButton();
                SetFreeSpinCount(freeSpinEntity.RemainFreeSpinCount);

                // 오토 스핀 UI는 반드시 활성화 상태로
                HideAutoSpinButton();
                // The auto-spin toggle is hidden but still set to on and locked, so free spins run
                // without input. Setting isOn through DisableAutoSpinButton also fires the toggle
                // listener, which repeats the SetAutoSpin call.
                SlotController.instance.SetAutoSpin(true);
                SlotController.instance.CurrentOnAutoSpin = true;
                DisableAutoSpinButton(true);
                DisableBetButton();
            }
            // 무료게임의 중간 차례라면
            else {
                // 현재 몇 번째 남았는지 보여줘야 하니까 정보 업데이트 해줌
                FreeSpinEntity freeSpinEntity = UserController.instance.GetFreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber);
                ShowFreeSpinCountButton();
                SetFreeSpinCount(freeSpinEntity.RemainFreeSpinCount);
            }
        }
        // 보너스 게임 
        else if (StripTypeHelper.IsBonusGameStrip(stripType)) {
            // 보너스 게임이 끝났다면
            if (BonusGameSpinSystemController.instance.IsEndedBonusGame) {
                // 스핀 버튼 및 기타 UI를 활성화 상태로
                ShowSpinButton();
                EnableBetButton();
                EnableAutoSpinButton(false);
            }
            // 보너스 게임 중일 때
            else {
                // 푸쉬 버튼을 눌러서 게임을 진행할 수 있도록 
                // 푸쉬 버튼 클릭 UI를 활성화 시키되 상호작용은 없도록 상태를 변경해줌
                ShowPushButton();
                // ShowPushButton enables the push button, so it must be disabled after it.
                // Swapping the two calls would leave the button clickable.
                DisablePushButton();

                // 오토 스핀 UI 및 상태를 비활성화
                SlotController.instance.SetAutoSpin(false);
                SlotController.instance.CurrentOnAutoSpin = false;
                DisableAutoSpinButton(false);

                DisableBetButton();
            }
        }
        // 멀티플라이 와일드
        else if (StripTypeHelper.IsMultiplyWildStrip(stripType)) {
            // 보너스 게임이 끝났다면
            if (MultiplyWildBonusGameSpinSystemController.instance.IsEndedBonusGame) {
                // 스핀 버튼을 보여주고
                ShowSpinButton();

                // 베팅 버튼 기능은 그래도 사용할 수 있도록함
                EnableBetButton();

                // 자동 스핀은 꺼진 상태로
                EnableAutoSpinButton(false);
            }
            // 보너스 게임 중일 때
            else {
                ShowSpinButton();
                // The same rule applies here: ShowSpinButton enables the button, so
                // DisableSpinButton must follow it.
                DisableSpinButton();

                // 오토 스핀 UI 및 상태를 비활성화
                SlotController.instance.SetAutoSpin(false);
                SlotController.instance.CurrentOnAutoSpin = false;
                DisableAutoSpinButton(false);

                DisableBetButton();
            }
        }
    }
    #region 버튼 노출 요청 인터페이스
    /// <summary>
    /// Exactly one of spin, stop and push is active after any Show call. Each Show also enables its
    /// own button.
    /// </summary>
    public void ShowSpinButton() {
        EnableSpinButton();
        _SetActive(spinButtonGameObject, true);
        _SetActive(stopButtonGameObject, false);
        _SetActive(pushButtonGameObject, false);
    }

    public void ShowStopButton() {
        EnableStopButton();
        _SetActive(spinButtonGameObject, false);
        _SetActive(stopButtonGameObject, true);
        _SetActive(pushButtonGameObject, false);

        // The stop button and the free spin counter share the screen, so the counter is hidden
        // whenever a spin starts.
        HideFreeSpinCountButton();
    }

    public void ShowPushButton() {
        EnablePushButton();
        _SetActive(spinButtonGameObject, false);
        _SetActive(stopButtonGameObject, false);
        _SetActive(pushButtonGameObject, true);
    }

    public void ShowAutoSpinButton() {
        _SetActive(autoSpinGameObject, true);
    }

    public void HideAutoSpinButton() {
        _SetActive(autoSpinGameObject, false);
    }

    public void ShowFreeSpinCountButton() {
        _SetActive(freeSpinCountGameObject, true);
    }

    public void SetFreeSpinCount(int count) {
        if (freeSpinCountNumberImage != null) {
            // Each digit is drawn from the sprite table, so the table must hold at least ten
            // entries (0-9). A negative count gives a negative index and throws. Example: 13
            // gives 3.
            int reminder = count % 10;
            freeSpinCountNumberImage.sprite = freeSpinCountNumbersSprite[reminder];

            // The ones digit is first centred at x = 0 and the tens image hidden, so a count of 9
            // or less shows one centred digit.
            Vector3 pos = freeSpinCountNumberImage.transform.localPosition;
            pos.x = 0;
            freeSpinCountNumberImage.transform.localPosition = pos;

            if(freeSpinCountNumberImage10 != null) {
                _SetActive(freeSpinCountNumberImage10.gameObject, false);
            }
        }

        // A second pass for two-digit counts shifts the ones digit right to x = 27.5 and shows the
        // tens image with the tens digit from the same table. Example: 25 gives 2 and 5.
        if (count > 9) {
            if (freeSpinCountNumberImage != null) {
                Vector3 pos = freeSpinCountNumberImage.transform.localPosition;
                pos.x = 27.5f;
                freeSpinCountNumberImage.transform.localPosition = pos;
            }

            if (freeSpinCountNumberImage10 != null) {
                freeSpinCountNumberImage10.sprite = freeSpinCountNumbersSprite[count / 10];
                _SetActive(freeSpinCountNumberImage10.gameObject, true);
            }
        }
    }

    public void HideFreeSpinCountButton() {
        _SetActive(freeSpinCountGameObject, false);
    }
    #endregion

    #region 버튼 활성화 변경 인터페이스
    public void EnableBetButton() {
        if (betButtonGameObject != null) {
            Button button = betButtonGameObject.GetComponent<Button>();
            // Only turns the button on when it is off. Calling it twice is harmless.
            if (button != null && !button.interactable) {
                button.interactable = true;
            }

        }

        EnableBetButtonEffect();
    }

    public void DisableBetButton() {
        if (betButtonGameObject != null) {
            Button button = betButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = false;
            }

        }

        DisableBetButtonEffect();
    }

    /// <summary>
    /// Sets the toggle value first, which fires its listener, then makes it clickable.
    /// </summary>
    public void EnableAutoSpinButton(bool isOn) {
        if (autoSpinGameObject != null) {
            Toggle toggle = autoSpinGameObject.GetComponent<Toggle>();
            if (toggle != null) {
                toggle.isOn = isOn;
                if (!toggle.interactable) {
                    toggle.interactable = true;
                }
            }
        }
    }

    public void DisableAutoSpinButton(bool isOn) {
        if (autoSpinGameObject != null) {
            Toggle toggle = autoSpinGameObject.GetComponent<Toggle>();
            if (toggle != null) {
                toggle.isOn = isOn;
                toggle.interactable = false;
            }
        }
    }

    public void EnablePushButton() {
        if (pushButtonGameObject != null) {
            Button button = pushButtonGameObject.GetComponent<Button>();
            if (button != null && !button.interactable) {
                button.interactable = true;
            }
        }

        _SetActive(pushActiveEffectGameObject, true);
    }

    public void DisablePushButton() {
        if (pushButtonGameObject != null) {
            Button button = pushButtonGameObject.GetComponent<Button>();
            if (button != null && button.interactable) {
                button.interactable = false;
            }
        }

        _SetActive(pushActiveEffectGameObject, false);
    }

    public void EnableSpinButton() {
        if (spinButtonGameObject != null) {
            Button button = spinButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = true;
            }
        }
    }

    public void DisableSpinButton() {
        if (spinButtonGameObject != null) {
            Button button = spinButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = false;
            }
        }
    }

    public void EnableStopButton() {
        if (stopButtonGameObject != null) {
            Button button = stopButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = true;
            }
        }
    }

    public void DisableStopButton() {
        if (stopButtonGameObject != null) {
            Button button = stopButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = false;
            }
        }
    }

    public void EnableBetButtonEffect() {

        if (betButtonEffectGameObject != null) {
            Button button = betButtonEffectGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = true;
            }
        }
    }

    public void DisableBetButtonEffect() {
        if (betButtonEffectGameObject != null) {
            Button button = betButtonEffectGameObject.GetComponent<Button>();
            if (button != null) {
                button.interactable = false;
            }
        }
    }

    /// <summary>
    /// Returns to the idle state: spin shown, bet enabled, auto-spin off but clickable.
    /// </summary>
    public void EnableAllButtons() {
        ShowSpinButton();
        EnableBetButton();
        EnableAutoSpinButton(false);
    }
    #endregion

    #region 버튼 클릭 이벤트 초기화
    private void _initializeButtons() {
        // 스핀 버튼 클릭 이벤트 초기화
        if (spinButtonGameObject != null) {
            Button button = spinButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.AddListener(() => {
                    // 클릭 시 스핀
                    DisableSpinButton();
                    SlotController.instance.Spin();
                });

            }
        }

        // 정지 버튼 초기화
        if (stopButtonGameObject != null) {
            Button button = stopButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.AddListener(() => {
                    DisableStopButton();

                    // The stop button also calls Spin. The controller's Spin is expected to stop
                    // the reels when they are already spinning.
                    SlotController.instance.Spin();
                });
            }
        }

        // 미니게임 중일 때 사용하는 푸쉬 버튼 초기화
        if (pushButtonGameObject != null) {
            Button button = pushButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.AddListener(() => {
                    // The push button is locked at once. Strips other than boss or bonus do
                    // nothing after that.
                    DisablePushButton();

                    // 보스게임일 경우
                    if (StripTypeHelper.IsBossStrip(SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType)) {
                        SlotController.instance.Spin();
                    }
                    // 보너스게임(튤립) 일 경우
                    else if (StripTypeHelper.IsBonusGameStrip(SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType)) {
                        // The bonus push is a coroutine started on this object, so disabling this
                        // view stops it.
                        StartCoroutine(BonusGameSpinSystemController.instance.OnClickPushButton(true));
                    }
                });
            }
        }
        // This runs on every enable; the push effect starts hidden, and EnablePushButton shows it.
        _SetActive(pushActiveEffectGameObject, false);
        // 무료 게임시 자동으로 스핀하는 버튼 초기화 (최초에는 꺼진 상태)
        if (autoSpinGameObject != null) {
            Toggle toggle = autoSpinGameObject.GetComponent<Toggle>();
            if (toggle != null) {
                // isOn is set before the listener is added so this reset does not call
                // SetAutoSpin. Setting isOn later in Enable/DisableAutoSpinButton fires
                // onValueChanged, which drives SlotController too.
                toggle.isOn = false;
                toggle.onValueChanged.AddListener((isOn) => {
                    if (isOn) {
                        SlotController.instance.SetAutoSpin(true);
                        SlotController.instance.CurrentOnAutoSpin = true;
                    }
                    else {
                        SlotController.instance.SetAutoSpin(false);
                        SlotController.instance.CurrentOnAutoSpin = false;
                    }
                });
            }
        }

        // 베팅 버튼 초기화 (베팅 세팅 팝업을 불러오거나 혹은 다시 닫아주는 기능)
        if (betButtonGameObject != null) {
            Button button = betButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.AddListener(() => {
                    // The effect is switched off before the popup opens. The popup only opens when
                    // it is not already active, so repeated clicks never close it.
                    try {
                        // 팝업 비활성화 베팅 버튼 이팩트 비활성화 (베팅 이팩트 비활성화 여부 필요함)
                        if (betButtonEffectGameObject != null && betButtonEffectGameObject.activeSelf) {
                            Animator animator = betButtonEffectGameObject.GetComponent<Animator>();
                            // GetComponent<Animator> is not null-checked here. Without an Animator
                            // this throws, and the try/catch logs it.
                            animator.enabled = false;
                            betButtonEffectGameObject.SetActive(false);
                        }

                        if (betSettingPopupGameObject != null && !betSettingPopupGameObject.activeSelf) {
                            betSettingPopupGameObject.SetActive(true);
                        }

                    }
                    catch (System.Exception e) {
                        LogManager.E(e.ToString());
                    }
                });
            }
        }

        if (betButtonEffectGameObject != null) {
            Button button = betButtonEffectGameObject.GetComponent<Button>();
            // Unlike the other handlers, this Button and its Animator are not null-checked. A
            // missing component throws during OnEnable.
            button.onClick.AddListener(() => {
                if (betButtonEffectGameObject != null && betButtonEffectGameObject.activeSelf) {
                    Animator animator = betButtonEffectGameObject.GetComponent<Animator>();
                    animator.enabled = false;
                    betButtonEffectGameObject.SetActive(false);
                }

                if (betSettingPopupGameObject != null && !betSettingPopupGameObject.activeSelf) {
                    betSettingPopupGameObject.SetActive(true);
                }
            });
        }

        // 페이테이블 팝업 불러오기 초기화
        if (payTableButton != null) {
            payTableButton.onClick.AddListener(() => {
                _SetActive(payTableGameObject, true);
            });
        }
    }

    /// <summary>
    /// Every listener is removed on disable, so each OnEnable adds exactly one set. Without this,
    /// handlers would pile up on each re-enable. Listeners added elsewhere are also removed.
    /// </summary>
    private void _destroyButtons() {
        if (spinButtonGameObject != null) {
            Button button = spinButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
        }

        if (stopButtonGameObject != null) {
            Button button = stopButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
        }

        if (pushButtonGameObject != null) {
            Button button = pushButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
        }

        if (autoSpinGameObject != null) {
            Toggle toggle = autoSpinGameObject.GetComponent<Toggle>();
            if (toggle != null) {
                // isOn is reset while the listener is still attached, so disabling the view also
                // turns auto-spin off in SlotController.
                toggle.isOn = false;
                toggle.onValueChanged.RemoveAllListeners();
            }
        }

        if (betButtonGameObject != null) {
            Button button = betButtonGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
        }

        if (betButtonEffectGameObject != null) {
            Button button = betButtonEffectGameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
        }

        if (payTableButton != null) {
            payTableButton.onClick.RemoveAllListeners();
        }
    }
    #endregion

    #region 레벨업에 의해서 베팅 코인 금액이 변경된 경우
    /// <summary>
    /// levelup에 의해서 변경 중일 때 베팅 버튼 이펙 활성화
    /// </summary>
    /// <param name="currentBetCoins"></param>
    /// <param name="nextBetCoins"></param>
    private void HandleOnIncrementBetCoins(long currentBetCoins, long nextBetCoins) {
        // Turns the bet effect back on after a level-up raises the bet. The bet click had disabled
        // its Animator, so the Animator is re-enabled before the object is shown. The Animator is
        // not null-checked.
        if (betButtonEffectGameObject != null) {
            Animator animator = betButtonEffectGameObject.GetComponent<Animator>();
            // 애니메이터가 꺼진 상태로 오작동이 발생하면 수정
            animator.enabled = true;
            if (!betButtonEffectGameObject.activeSelf) {
                betButtonEffectGameObject.SetActive(true);
            }
        }
    }
    #endregion
}
