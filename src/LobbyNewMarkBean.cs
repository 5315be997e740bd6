/*
 * Carries request and collect counts, a character ID and a gift model for the lobby, with a
 * ToString for logging.
 */
using UnityEngine;

public class LobbyNewMarkBean
{
	public int countOfRequest;
	public int countOfCollect;

	public int characterID;

	public GiftModel giftModel;

	public override string ToString()
	{
		return string.Format("[LobbyNewMarkBean] countOfRequest : {0}, countOfCollect : {1}, characterID : {2}, giftModel : {3}",
			countOfRequest, countOfCollect, characterID, giftModel);
	}
}
