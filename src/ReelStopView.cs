/// <summary>
/// The mark over a reel that has stopped: the chasing view's effects, in the colour of the chance
/// strip that stopped it.
/// </summary>
public class ReelStopView : BonusableReelChasingView
{
}
