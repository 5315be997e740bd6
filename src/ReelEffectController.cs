/*
 * Empty component; Unity calls Awake, which does nothing.
 */
using UnityEngine;

public class ReelEffectController : MonoBehaviour
{
    public void Awake()
    {
    }
}
