/*
 * Drives a stage and the lobby through Play and checks which AudioSource components of the sound
 * objects are playing. The spin test counts playing sources by clip name after the reels stop; the
 * lobby test flips the user's isSound flag and reads the listener volume and the lobby music
 * source.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The sounds: the stage's sources follow the spin events, the lobby music follows the sound setting.
public class SoundTests
{
	static AudioSource[] Playing(GameObject sound, params string[] clipNames)
	{
		// A source counts only if its clip name matches and it is playing at that moment, so a
		// matching clip that has already finished is left out.
		return sound.GetComponents<AudioSource>().Where(source => clipNames.Contains(source.clip.name) && source.isPlaying).ToArray();
	}

	[Fact]
	public void ASpinPlaysTheReelStartAndStopSoundsOfEveryReel()
	{
		Play play = SpinTests.Stage();
		GameObject sound = StageSoundController.instance.gameObject;
		Assert.Equal("StageSound", sound.name);
		Assert.Empty(Playing(sound, "reelStart", "reelStop", "reelEffectStop", "reelEffectFailStop"));

		play.Do("click SpinButton");
		// Gives the spin at most 40 half-second steps, about 20 seconds, to leave SPINNING.
		for (int i = 0; i < 40 && SlotController.instance.CurrentSlotState == SlotState.SPINNING; i++)
			play.Do("wait 0.5");

		Assert.Equal(5, Playing(sound, "reelStart").Length);
		Assert.Equal(5, Playing(sound, "reelStop", "reelEffectStop", "reelEffectFailStop").Length);
		Assert.Single(Playing(sound, "normalSound"));
	}

	[Fact]
	public void TheLobbyMusicFollowsTheSoundSetting()
	{
		var play = new Play(EnumPlatformType.Facebook);
		Assert.True(LobbySoundController.instance.audioSource.isPlaying);

		UserController.instance.UserModel.isSound = false;
		Assert.Equal(0f, AudioListener.volume);
		play.Do("click Stage01Button", "key escape", "click AlertYes");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.False(LobbySoundController.instance.audioSource.isPlaying);

		UserController.instance.UserModel.isSound = true;
		play.Do("wait 1");
		Assert.True(LobbySoundController.instance.audioSource.isPlaying);
		Assert.Equal(0.9f, AudioListener.volume);
	}
}
