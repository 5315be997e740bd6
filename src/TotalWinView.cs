using UnityEngine;

/// <summary>
/// The panel that counts the coins won over a round of special spins.
/// </summary>
public class TotalWinView : MonoBehaviour
{
	public static TotalWinView instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Show()
	{
		// pending #6
	}

	public void Hide()
	{
		// pending #6
	}

	public void SetCoins(long coins)
	{
		// pending #6
	}
}
