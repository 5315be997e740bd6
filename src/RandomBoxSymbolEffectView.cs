/// <summary>
/// Effect view whose Initialize calls EffectOff and whose Reset does nothing.
/// </summary>
public class RandomBoxSymbolEffectView : AbstractSymbolEffectView
{
    public override void Initialize()
    {
        EffectOff();
    }

    public override void Reset()
    {        
    }
}
