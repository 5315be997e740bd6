/*
 * Holds the text labels and buy button for one shop product entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentProductView : MonoBehaviour
{
	public Text txtDefaultCoin;

	public Text txtPercent;

	public Text txtTotalCoins;

	public Text txtUSD;

	public Button btnShopBuy;
}
