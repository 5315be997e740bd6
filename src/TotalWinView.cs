using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel that counts the coins won over a round of special spins.
/// </summary>
public class TotalWinView : MonoBehaviour
{
	public static TotalWinView instance;

	public GameObject totalWinGameObject;
	public Text totalWinCoinsText;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// A round starts counting from nothing.
	/// </summary>
	public void Show()
	{
		SetCoins(0);
		totalWinGameObject.SetActive(true);
	}

	public void Hide()
	{
		totalWinGameObject.SetActive(false);
	}

	public void SetCoins(long coins)
	{
		totalWinCoinsText.text = "$ " + FormatUtils.GetNumberMK(coins);
	}
}
