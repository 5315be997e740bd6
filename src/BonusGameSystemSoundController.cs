/// <summary>
/// The sounds of the bonus game.
/// </summary>
public class BonusGameSystemSoundController : BaseSoundController
{
	public static BonusGameSystemSoundController instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
}
