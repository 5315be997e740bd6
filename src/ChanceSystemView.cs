/*
 * Drives the colored chance banner and light bulbs of a Unity view. ShowTitle, run as a coroutine,
 * reveals the title matching the strip color, swaps every bulb and bulb-shader texture to that
 * color, raises the show event, waits showTitleTime seconds, raises the hide event and hides the
 * titles through Reset. Bulb textures stay colored after the title hides and return to their
 * default names only when the component is disabled.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ChanceSystemView : MonoBehaviour {

	/// <summary>
	/// Set by Awake only while still null, so a later view never replaces the first.
	/// </summary>
	public static ChanceSystemView instance;

	public static event Action OnShowChanceTitle;
	public static event Action OnHideChanceTitle;

	/// <summary>
	/// Each title object may be left unassigned; a null one is skipped when showing and resetting.
	/// </summary>
	public GameObject greenChanceTitileGameObject;
	public GameObject blueChanceTitileGameObject;
	public GameObject orangeChanceTitileGameObject;

	public TPHelper[] lightBulbTPHelpers;
	/// <summary>
	/// Receives the shader texture names, in step with the bulb texture names sent to
	/// lightBulbTPHelpers.
	/// </summary>
	public TPHelper[] lightBulbShaderTPHelpers;

	public string defaultChanceLightBulbTextureName = "LightBulb.png";
	public string blueChanceLightBulbTextureName = "LightBulbB.png";
	public string greenChanceLightBulbTextureName = "LightBulbG.png";
	public string orangeChanceLightBulbTextureName = "LightBulbOr.png";

	public string defaultChanceLightBulbShaderTextureName = "LightBulbShader.png";
	public string blueChanceLightBulbShaderTextureName = "LightBulbShaderB.png";
	public string greenChanceLightBulbShaderTextureName = "LightBulbShaderG.png";
	public string orangeChanceLightBulbShaderTextureName = "LightBulbShaderOr.png";

	/// <summary>
	/// Seconds between the show and hide events; 2.5 keeps the title up for 2.5 s.
	/// </summary>
	public float showTitleTime = 2.5f;

	public GameObject reelTotalGameObject;

	public void Awake () {

		if (instance == null) {
			instance = this;
		}
		Reset();
	}

	/// <summary>
	/// Restoring default names here means colors set by ShowTitle last until the view is disabled.
	/// </summary>
	public void OnDisable() {
		ResetLightBulb();
    }

	public void SetActive(bool active) {
		gameObject.SetActive (active);
	}

	/// <summary>
	/// Runs only when started with StartCoroutine; calling it directly executes none of its body.
	/// </summary>
	public IEnumerator ShowTitle(EnumStripType stripType) {

		LogManager.D ("Show Chance TITLE : " + stripType.ToString ());

		string lightTextureName = defaultChanceLightBulbTextureName;
		string lightShaderTextrueName = defaultChanceLightBulbShaderTextureName;

		// Any other strip type shows no title and sends the default texture names to the bulbs.
		switch (stripType) {
		case EnumStripType.CHANCE_BLUE:
				if (blueChanceTitileGameObject != null) {
					blueChanceTitileGameObject.SetActive (true);
				}

			lightTextureName = blueChanceLightBulbTextureName;
			lightShaderTextrueName = blueChanceLightBulbShaderTextureName;

				break;
		case EnumStripType.CHANCE_GREEN:
				if (greenChanceTitileGameObject != null) {
					greenChanceTitileGameObject.SetActive (true);
				}

			lightTextureName = greenChanceLightBulbTextureName;
			lightShaderTextrueName = greenChanceLightBulbShaderTextureName;
				break;

		case EnumStripType.CHANCE_ORANGE:
			if (orangeChanceTitileGameObject != null) {
				orangeChanceTitileGameObject.SetActive (true);
			}

			lightTextureName = orangeChanceLightBulbTextureName;
			lightShaderTextrueName = orangeChanceLightBulbShaderTextureName;
				break;

		}

		for (int index = 0; index < lightBulbTPHelpers.Length; index++) {
			TPHelper tpHelper = lightBulbTPHelpers [index];
			tpHelper.OnTextureChange (lightTextureName);
		}

		for (int index = 0; index < lightBulbShaderTPHelpers.Length; index++) {
			TPHelper tpHelper = lightBulbShaderTPHelpers [index];
			tpHelper.OnTextureChange (lightShaderTextrueName);
		}

		if (OnShowChanceTitle != null) {
			OnShowChanceTitle ();
		}

		yield return new WaitForSeconds (showTitleTime);

		if (OnHideChanceTitle != null) {
			OnHideChanceTitle ();
		}

		// Hides the titles but leaves the bulb textures colored.
		Reset ();

	}

	public void ShakeReelTotalGameObject() {

		// Shakes for 2 seconds with strength 10, vibrato 90 and randomness 90.
		reelTotalGameObject.transform.DOShakePosition (2.0f, 10f, 90, 90);
	}

	private void Reset() {

		// Because Reset also runs at the end of ShowTitle, any earlier SetActive(false) on the
		// view is undone there.
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}

		if (greenChanceTitileGameObject != null && greenChanceTitileGameObject.activeSelf) {
			greenChanceTitileGameObject.SetActive (false);
		}

		if (blueChanceTitileGameObject != null && blueChanceTitileGameObject.activeSelf) {
			blueChanceTitileGameObject.SetActive (false);
		}

		if (orangeChanceTitileGameObject != null && orangeChanceTitileGameObject.activeSelf) {
			orangeChanceTitileGameObject.SetActive (false);
		}


	}

	private void ResetLightBulb() {

		for (int index = 0; index < lightBulbTPHelpers.Length; index++) {
			TPHelper tpHelper = lightBulbTPHelpers [index];
			tpHelper.OnTextureChange (defaultChanceLightBulbTextureName);
		}

		for (int index = 0; index < lightBulbShaderTPHelpers.Length; index++) {
			TPHelper tpHelper = lightBulbShaderTPHelpers [index];
			tpHelper.OnTextureChange (defaultChanceLightBulbShaderTextureName);
		}
	}


}
