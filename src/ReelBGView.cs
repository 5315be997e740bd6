/*
 * Switches the reel background and frame to match the strip type. ShowBG checks boss, then free
 * spin, then multiply wild strips; it shows the matching pair and hides the default pair. Any
 * other type shows the default pair. ShowBG never hides a special pair, so Reset, which restores
 * the default pair and hides all three special pairs, must run before switching from one special
 * type to another.
 */
using UnityEngine;
using System.Collections;

public class ReelBGView : ZFSingletonMonoBehaviour<ReelBGView>
{
    public GameObject defaultBGGameObject;
    public GameObject freeSpinBGGameObject;
    public GameObject bossBGGameObject;
    public GameObject bonusBGGameObject;

    public GameObject defaultBGFrameGameObject;
    public GameObject freeSpinFrameBGGameObject;
    public GameObject bossBGFrameGameObject;
    public GameObject bonusBGFrameGameObject;

    /// <summary>
    /// Nothing needs preparing, so the coroutine ends on its first step.
    /// </summary>
    public override IEnumerator Initialize()
    {   
        yield break;
    }

    public void ShowBG(EnumStripType stripType)
    {
        // Order matters: a strip type that more than one helper accepts gets the boss background
        // first, then the free spin one.
        if (StripTypeHelper.IsBossStrip(stripType) == true)
        {   
            _SetActive(bossBGGameObject, true);         
            _SetActive(bossBGFrameGameObject, true);

            _SetActive(defaultBGGameObject, false);        
            _SetActive(defaultBGFrameGameObject, false);
        }
        else if (StripTypeHelper.IsFreeSpinStrip(stripType) == true)
        {            
            _SetActive(freeSpinBGGameObject, true);                
            _SetActive(freeSpinFrameBGGameObject, true);

            _SetActive(defaultBGGameObject, false);
            _SetActive(defaultBGFrameGameObject, false);
        }
        else if (StripTypeHelper.IsMultiplyWildStrip(stripType) == true)
        {
            _SetActive(bonusBGGameObject, true);
            _SetActive(bonusBGFrameGameObject, true);

            _SetActive(defaultBGGameObject, false);
            _SetActive(defaultBGFrameGameObject, false);
        }
        else
        {
            _SetActive(defaultBGGameObject, true);
            _SetActive(defaultBGFrameGameObject, true);
        }        
    }

    public void Reset()
    {        
        _SetActive(defaultBGGameObject, true);
        _SetActive(defaultBGFrameGameObject, true);

        _SetActive(freeSpinBGGameObject, false);
        _SetActive(freeSpinFrameBGGameObject, false);
        _SetActive(bossBGGameObject, false);
        _SetActive(bossBGFrameGameObject, false);
        _SetActive(bonusBGGameObject, false);
        _SetActive(bonusBGFrameGameObject, false);
    }
}
