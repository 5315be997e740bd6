/*
 * Holds one payment package: platform, payment and package type IDs, coins, video bonus, USD
 * price, product IDs, display text and URLs.
 */
using UnityEngine;

using SQLite4Unity3d;

public class PaymentTypeEntity
{
	public int platformTypeID { get; set; }
	public int paymentTypeID { get; set; }
	public int packageTypeID { get; set; }
	public long coins { get; set; }
	public int videoBonus { get; set; }
	public float USD { get; set; }
	public string productID { get; set; }
	public string productFacebookID { get; set; }
	public string title { get; set; }
	public string description { get; set; }
	public string imageURL { get; set; }
	public string itemURL { get; set; }
	public string facebookScrapeID { get; set; }
	/// <summary>
	/// A plain field rather than a property, so SQLite4Unity3d does not map it as a column; it
	/// starts empty, not null.
	/// </summary>
	public string oneShotPayType = string.Empty;

	/// <summary>
	/// Leaves out platformTypeID, the title, the description, the URLs and the Facebook fields.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("[PaymentTypeEntity: paymentTypeID={0}, packageTypeID={1}, coins={2}, videoBonus={3}, USD={4}, productID={5}, oneShotPayType={6}]", 
			paymentTypeID, packageTypeID, coins, videoBonus, USD, productID, oneShotPayType);
	}
}
