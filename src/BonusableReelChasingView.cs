/*
 * Shows a colour-coded chasing effect for a reel while it may still produce a bonus. Show first
 * clears every effect and then activates the one matching the strip type, so only that effect
 * stays on. Hide and Initialize both call Reset, which turns every assigned effect off. The static
 * instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusableReelChasingView : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake only; later instances still run but cannot be reached through this
	/// field.
	/// </summary>
	public static BonusableReelChasingView instance;

	public GameObject defaultBonusChasingEffectGameObject;
    public GameObject greenBonusChasingEffectGameObject;
    public GameObject blueBonusChasingEffectGameObject;
    public GameObject orangeBonusChasingEffectGameObject;

    public void Awake() {
		if(instance == null) {
			instance = this;
		}

		Initialize();
	}

	public void Initialize() {
		Reset();
	}

    public void Show(int reelIndex, EnumStripType stripType) {

        // Clearing first means switching from, say, blue to green leaves only green on.
        Reset();

        switch(stripType) {

            case EnumStripType.CHANCE_BLUE: {

                    if (blueBonusChasingEffectGameObject != null) {
                        blueBonusChasingEffectGameObject.SetActive(true);
                    }
                }
                break;

            case EnumStripType.CHANCE_GREEN: {

                    if (greenBonusChasingEffectGameObject != null) {
                        greenBonusChasingEffectGameObject.SetActive(true);
                    }
                }
                break;

            case EnumStripType.CHANCE_ORANGE: {

                    if (orangeBonusChasingEffectGameObject != null) {
                        orangeBonusChasingEffectGameObject.SetActive(true);
                    }
                }
                break;

            // Any strip type other than the three chance colours, such as BOSS, uses the default
            // effect.
            default: {

                    if (defaultBonusChasingEffectGameObject != null) {
                        defaultBonusChasingEffectGameObject.SetActive(true);
                    }
                }
                break;
        }
    }

	public void Hide()
    {
        Reset();
	}

	public void Reset() {

		// Each effect is deactivated only when assigned and currently active.
		if(defaultBonusChasingEffectGameObject != null && defaultBonusChasingEffectGameObject.activeSelf) {
			defaultBonusChasingEffectGameObject.SetActive(false);
		}

        if(blueBonusChasingEffectGameObject != null && blueBonusChasingEffectGameObject.activeSelf)
        {
            blueBonusChasingEffectGameObject.SetActive(false);
        }

        if (greenBonusChasingEffectGameObject != null && greenBonusChasingEffectGameObject.activeSelf)
        {
            greenBonusChasingEffectGameObject.SetActive(false);
        }

        if (orangeBonusChasingEffectGameObject != null && orangeBonusChasingEffectGameObject.activeSelf)
        {
            orangeBonusChasingEffectGameObject.SetActive(false);
        }
	}
}
