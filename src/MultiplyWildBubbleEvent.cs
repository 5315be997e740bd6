/*
 * Ending a bubble reveals its symbol index through MultiplyWildView, while starting one does
 * nothing.
 */
using UnityEngine;

public class MultiplyWildBubbleEvent : MonoBehaviour
{
    public void StartBubble(int symbolIndex)
    {
    }

    public void EndBubble(int symbolIndex)
    {
        MultiplyWildView.instance.ShowSymbol(symbolIndex);
    }
}
