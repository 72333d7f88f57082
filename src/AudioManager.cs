/*
 * Plays the game's sounds by name: a Bgm value replaces the looping background clip, an Se value
 * plays once. Clips are loaded from Resources by the member's name.
 */
using UnityEngine;

/// <summary>
/// 音の種類
/// </summary>
public enum Audio {
	SeStar,
	SeHitChick,
	SeHitCat,
	SeGimmickBumper,
	SeFallChick,
	SeFallCat,
	SeMissCount,
	SeShoot,
	SeScoreModeFinish,
	BgmGame,
	BgmScoreMode,
	BgmFever,
	BgmResultClear,
	BgmResultGameOver,
}

/// <summary>
/// 音の再生
/// </summary>
public class AudioManager : Cross.SingletonDontDestroy<AudioManager> {

	[SerializeField] private AudioSource bgmSource;
	[SerializeField] private AudioSource seSource;

	public static void Play(Audio audio) {
		AudioManager manager = Instance;
		AudioClip clip = Resources.Load<AudioClip>(audio.ToString());
		if (audio.ToString().StartsWith("Bgm")) {
			manager.bgmSource.Stop();
			manager.bgmSource.clip = clip;
			manager.bgmSource.loop = true;
			manager.bgmSource.Play();
		} else {
			manager.seSource.PlayOneShot(clip);
		}
	}
}
