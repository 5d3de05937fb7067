using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music on one AudioSource and the sound effects on another; it outlives scene loads, so
/// music started in one scene goes on in the next.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public AudioClip sfxHover, sfxConfirm, sfxBack, sfxReady, sfxVersus;
	public AudioClip bgmMenu, bgmCharSelect, bgmStoryPrologue, bgmStoryEpilogue;
	// At least 13: [0] tie, [1] stage select, [2] character select, [4] continue, [5] game over,
	// [8..12] the main menu entries ARCADE..CREDITS.
	public AudioClip[] sfxVoice;

	public bool isBattle;

	AudioSource bgm;
	AudioSource sfx;
	float volBgm = 1;
	IEnumerator fading;

	void Awake()
	{
		instance = this;
		bgm = gameObject.AddComponent<AudioSource>();
		bgm.loop = true;
		sfx = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySfx(AudioClip clip)
	{
		sfx.PlayOneShot(clip);
	}

	public void PlayDelayedSfx(AudioClip clip, float delay)
	{
		StartCoroutine(DelayedSfx(clip, delay));
	}

	IEnumerator DelayedSfx(AudioClip clip, float delay)
	{
		// Real time, as sound plays on while the game is paused or slowed.
		yield return new WaitForSecondsRealtime(delay);
		PlaySfx(clip);
	}

	// The clip already playing goes on where it is, unless restart is set.
	public void PlayBgm(AudioClip clip, bool restart = false)
	{
		StopFade();
		if (bgm.clip == clip && bgm.isPlaying && !restart)
			return;

		bgm.clip = clip;
		bgm.Play();
	}

	public void StopBgm()
	{
		StopFade();
		bgm.Stop();
	}

	public void FadeOutBgm(float time)
	{
		StopFade();
		fading = FadeOut(time);
		StartCoroutine(fading);
	}

	IEnumerator FadeOut(float time)
	{
		for (float t = 0; t < time; t += Time.unscaledDeltaTime)
		{
			bgm.volume = volBgm * (1 - t / time);
			yield return null;
		}
		bgm.Stop();
		bgm.volume = volBgm;
		fading = null;
	}

	void StopFade()
	{
		if (fading != null)
			StopCoroutine(fading);
		fading = null;
		bgm.volume = volBgm;
	}

	public void SetVolumeSfx(float vol)
	{
		sfx.volume = vol;
	}

	public void SetVolumeBgm(float vol)
	{
		volBgm = vol;
		if (fading == null)
			bgm.volume = vol;
	}
}
