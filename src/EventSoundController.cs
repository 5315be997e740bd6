/// <summary>
/// The sounds of the buttons.
/// </summary>
public class EventSoundController : BaseSoundController
{
	public enum AUDIO_TYPE
	{
		CLICK
	}

	public static EventSoundController instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Play(AUDIO_TYPE audioType)
	{
		// pending #6
	}
}
