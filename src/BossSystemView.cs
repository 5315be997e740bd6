/*
 * Stages the boss round visuals. ShowBossTitle shows the title with the boss reel background, and
 * ShowBossAnimation plays the animation. Each waits its configured time, then hides its object and
 * raises a show event before the wait and a hide event after it. The boss frame is toggled
 * separately, and the reel group can be shaken with DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class BossSystemView : ZFSingletonMonoBehaviour<BossSystemView> {

	public static event Action OnShowBossTitle;
	public static event Action OnHideBossTitle;
	public static event Action OnShowBossAnimation;
	public static event Action OnHideBossAnimation;

	public GameObject bossTitleGameObject;
	public GameObject bossAnimationGameObject;
    public GameObject bossFrameGameObject;
    public GameObject reelTotalGameObject;

	public float showTitleTime = 2.5f;
	public float showBossAnimationTime = 6f;

	public override IEnumerator Initialize() {
		yield break;
	}

	public IEnumerator ShowBossTitle() {

		if(bossTitleGameObject != null) {
			bossTitleGameObject.SetActive(true);
		}

		if(OnShowBossTitle != null) {
			OnShowBossTitle();
		}

        if (ReelBGView.instance != null) {
            ReelBGView.instance.ShowBG(EnumStripType.BOSS);
        }

		// The hide event after this wait fires even when no title object is assigned.
		yield return new WaitForSeconds(showTitleTime);

		if(bossTitleGameObject != null && bossTitleGameObject.activeSelf) {
			bossTitleGameObject.SetActive(false);
		}

		if(OnHideBossTitle != null) {
			OnHideBossTitle();
		}
	}

	public IEnumerator ShowBossAnimation() {

		if(bossAnimationGameObject != null) {
			bossAnimationGameObject.SetActive(true);
		}

		if(OnShowBossAnimation != null) {
			OnShowBossAnimation();
		}

		yield return new WaitForSeconds(showBossAnimationTime);

		if(bossAnimationGameObject != null && bossAnimationGameObject.activeSelf) {
			bossAnimationGameObject.SetActive(false);
		}

		if(OnHideBossAnimation != null) {
			OnHideBossAnimation();
		}
	}

	public void ShowBossFrame() {

		if(bossFrameGameObject != null) {
			bossFrameGameObject.SetActive(true);
		}
	}

    public void HideBossFrame() {

		if(bossFrameGameObject != null && bossFrameGameObject.activeSelf) {
			bossFrameGameObject.SetActive(false);
		}
    }

    public void ShakeReelTotalGameObject() {

        // DOTween shake lasting 2 seconds with strength 10, vibrato 90, randomness 90 and no
        // snapping; reelTotalGameObject must be assigned, since it is used without a null check.
        reelTotalGameObject.transform.DOShakePosition(2f, 10f, 90, 90f, false);
    }
}
