/*
 * Picks the stage product popup that belongs to the current stage, once the slot controller
 * exists, and hands it out on request. Initialize polls each frame until SlotController.instance
 * is set, then maps stageNumber onto arrStageProduct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageProductPopupController : ZFSingletonMonoBehaviour<StageProductPopupController>
{
    #region Public member variable
    public StageProductPopupView[] arrStageProduct;

    /// <summary>
    /// 현재 선택 스테이지의 프로덕 팝업 뷰.
    /// </summary>
    private StageProductPopupView currentStageProductPopup;
    #endregion

    #region Unity/System event function
    /// <summary>
    /// 팝업 초기화.
    /// </summary>
    public override IEnumerator Initialize()
    {
        while (SlotController.instance == null)
        {
            yield return null;
        }

        this.currentStageProductPopup = null;

        // Stage numbers count from 1. Stage 3 with five entries gives index 2, while stage 6 with
        // five entries leaves the popup null.
        if (SlotController.instance.commonConfiguration.stageNumber <= this.arrStageProduct.Length)
        {
            this.currentStageProductPopup = this.arrStageProduct[SlotController.instance.commonConfiguration.stageNumber - 1];
        }
    }

    /// <summary>
    /// 현재 스테이지의 상품 팝업 뷰를 돌려준다.
    /// </summary>
    public StageProductPopupView GetProductPopupView()
    {
        // Returns null until Initialize has picked a popup, and also when the current stage has no
        // entry in the array.
        return this.currentStageProductPopup;
    }
    #endregion
}
