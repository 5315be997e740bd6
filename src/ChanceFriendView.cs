/*
 * Holds Inspector references for one friend slot: its base button and image, character images,
 * level, user name and timer texts, and invite button. It has no behaviour of its own.
 */
using UnityEngine;

using UnityEngine.UI;

public class ChanceFriendView : MonoBehaviour
{
    public Button BtnStageFriendBase;
    public Image StageFriendBase;
    public Image character;
    public Image characterEff;
    public Text txtLevel;
                                    
    public Text txtUserName;
    public Text txtTimer;

    public Button btnInviteFriend;
}
