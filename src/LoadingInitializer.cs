/// <summary>
/// A component that LoadingController waits for after a scene loads.
/// </summary>
public interface LoadingInitializer
{
	bool Initialized();
}
