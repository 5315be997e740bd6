/// <summary>
/// A symbol's effect view that EffectOff switches off.
/// </summary>
public interface ISymbolEffectView
{
	void EffectOff();
}
