/*
 * Static holder for character and price sprite arrays that survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;

public class CharacterView : MonoBehaviour
{
    public Sprite[] imgCharacterArr_Friend;
    public Sprite[] imgCharacterArr_Option;
    public Sprite[] priceSpriteArr;

    public static CharacterView instance;

    public void Awake()
    {
        // A later copy never replaces the first; it is neither registered nor destroyed here.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
