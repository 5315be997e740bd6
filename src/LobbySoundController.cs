/*
 * Plays the lobby background music from a clip list, either in order or at random, and moves on to
 * another clip whenever the AudioSource stops. Start plays the first clip and Update polls every
 * frame; both go through play or PlayRandom, which assign the clip, apply the 2D/3D setting, and
 * skip Play while the user's sound option is off. Pause and ReStart toggle isPause so that polling
 * leaves a paused clip alone.
 */
using UnityEngine;

public class LobbySoundController : MonoBehaviour
{
	public static LobbySoundController instance;

	public AudioSource audioSource;
	public AudioClip[] backgroundAudioClipList;
	public bool shuffle;
	public bool is2DSound = true;
	
	/// <summary>
	/// Next index for sequential play; it is post-incremented on each call and wrapped in play, so
	/// with 3 clips index 3 plays clip 0.
	/// </summary>
	private int currentPlayIndex;
	private bool isPause;

	private void Awake()
	{
		LogManager.D ("LobbySoundController, Awake");
		
		if (instance == null)
		{
			instance = this;
		}
	}

	// Use this for initialization
	public void Start ()
	{
		if (shuffle)
		{
			PlayRandom();
		}
		else
		{
			play(currentPlayIndex++);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(UserController.instance != null && UserController.instance.UserModel != null && !UserController.instance.UserModel.isSound)
		{
			return;
		}

		// A paused AudioSource reports isPlaying as false, so without this check Update would
		// replace the paused clip with the next one.
		if(isPause)
			return;

		if (audioSource != null && !audioSource.isPlaying)
		{
			if (shuffle)
			{
				PlayRandom();
			}
			else
			{
				play(currentPlayIndex++);
			}
		}
	}
	
	private void PlayRandom()
	{
		if (audioSource != null && backgroundAudioClipList != null && backgroundAudioClipList.Length > 0)
		{
			audioSource.clip = backgroundAudioClipList[RNGController.GetRandomRange(0, backgroundAudioClipList.Length-1, RNGController.RANDOM_TYPE.UNITY_RANDOM)];
			LogManager.D(this, audioSource.clip.ToString());

			Set2DSound ();

			if(UserController.instance != null && UserController.instance.UserModel != null && !UserController.instance.UserModel.isSound)
			{
				return;
			}

			audioSource.Play();
		}
	}
	
	private void play(int playIndex)
	{
		if (backgroundAudioClipList.Length > 0 && playIndex >= backgroundAudioClipList.Length)
		{
			playIndex %= backgroundAudioClipList.Length;
		}

		if (audioSource != null && backgroundAudioClipList != null && backgroundAudioClipList.Length > 0)
		{
			audioSource.clip = backgroundAudioClipList[playIndex];
			
			Set2DSound ();
			
			if(UserController.instance != null && UserController.instance.UserModel != null && !UserController.instance.UserModel.isSound)
			{
				return;
			}

			audioSource.Play();
		}
	}

	public void Pause()
	{
		LogManager.D ("LobbySoundController, Pause");

		this.audioSource.Pause ();
		isPause = true;
	}

	public void ReStart()
	{
		LogManager.D ("LobbySoundController, ReStart");

		this.audioSource.UnPause();
		isPause = false;
	}

	void Set2DSound()
	{
		// A spatialBlend of 0 is fully 2D and 1 is fully 3D positional sound.
		if (this.is2DSound)
		{
			this.audioSource.spatialBlend = 0f;
		}
		else
		{
			this.audioSource.spatialBlend = 1f;
		}
	}

	public void SetVolume(float volume)
	{
		LogManager.D ("this.audioSource.volume[1] : " + this.audioSource.volume);

		this.audioSource.volume = volume;

		LogManager.D ("this.audioSource.volume[2] : " + this.audioSource.volume);
	}
}
