/*
 * A persistent singleton that owns the black overlay and the music source across scenes. The first
 * instance survives scene loads and later copies destroy themselves. A scene change fades music
 * and screen out, loads the scene by build index, re-enables controls and fades back in. Screen
 * and music fades use unscaled time, so they keep running while the game is frozen. A music switch
 * fades the current track out before swapping clips and fading back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainC : MonoBehaviour
{
	private const float SceneTransitionDuration = 0.5f;

	[SerializeField]
	private CanvasGroup blackOverlayCanvasGroup = null;
	[SerializeField]
	private AudioSource musicAudioSource = null;

	private void Awake()
	{
		// A copy arriving with a reloaded scene removes itself, so only one overlay and music
		// source exist.
		if (Main.Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Main.Instance = this;
			StartCoroutine(StartupTask());
		}
	}

	private IEnumerator StartupTask()
	{
		// A zero-second wait still defers to a later frame, so controls are not enabled during
		// Awake.
		yield return new WaitForSeconds(0f);
		Main.ControlsEnabled = true;
		yield return FadeFromBlackTask(SceneTransitionDuration);
	}

	public void LoadScene(SceneType scene)
	{
		// The music fades out over half the screen fade, 0.25 s.
		StopMusic(SceneTransitionDuration * 0.5f);
		// Disabled during the transition, so scene scripts ignore input and cannot start a second
		// load.
		Main.ControlsEnabled = false;
		StartCoroutine(LoadSceneTask(scene));
	}

	private IEnumerator LoadSceneTask(SceneType scene)
	{
		yield return FadeToBlackTask(SceneTransitionDuration);

		// Drops the reference to the scene being replaced; the new scene's GameC sets it again in
		// its Awake.
		Main.Game = null;
		// Undoes the freeze left by Defeat or Victory.
		Time.timeScale = 1f;
		// The enum is cast to a build index, so SceneType values must match the scene order in the
		// build settings.
		SceneManager.LoadScene((int)scene);

		yield return new WaitForSeconds(0f);
		Main.ControlsEnabled = true;

		yield return FadeFromBlackTask(SceneTransitionDuration);
	}

	public IEnumerator FadeToBlackTask(float duration)
	{
		// Starts from the current alpha, so a fade that follows an unfinished one continues
		// without a jump.
		yield return FadeTask(blackOverlayCanvasGroup.alpha, 1f, duration);
	}

	public IEnumerator FadeFromBlackTask(float duration)
	{
		yield return FadeTask(blackOverlayCanvasGroup.alpha, 0f, duration);
	}

	private IEnumerator FadeTask(float source, float target, float duration)
	{
		blackOverlayCanvasGroup.alpha = source;

		for (float t = 0f; t <= duration; t += Time.unscaledDeltaTime)
		{
			blackOverlayCanvasGroup.alpha = Mathf.Lerp(source, target, t / duration);
			yield return 0;
		}

		blackOverlayCanvasGroup.alpha = target;
	}

	public void PlayMusic(AudioClip clip, float fadeDuration)
	{
		StartCoroutine(SwitchMusicTask(clip, fadeDuration));
	}

	public void StopMusic(float fadeDuration)
	{
		StartCoroutine(SwitchMusicTask(null, fadeDuration));
	}

	private IEnumerator SwitchMusicTask(AudioClip clip, float fadeDuration)
	{
		// The fade-out starts from full volume whatever the current level, so a switch takes two
		// fade durations: PlayMusic(clip, 0.1f) takes about 0.2 s.
		yield return FadeMusicTask(1f, 0f, fadeDuration);
		musicAudioSource.clip = clip;

		if (clip != null)
		{
			musicAudioSource.Play();
		}
		else
		{
			musicAudioSource.Stop();
		}

		// After a stop the clip is null and nothing plays, but the volume is still brought back up
		// for the next track.
		yield return FadeMusicTask(0f, 1f, fadeDuration);
	}

	private IEnumerator FadeMusicTask(float source, float target, float duration)
	{
		// Source and target are fractions of this cap: a fraction of 1 means volume 0.25.
		const float maximumVolume = 0.25f;
		musicAudioSource.volume = maximumVolume * source;

		// Uses a strict comparison, so a duration of 0 skips the loop and sets the target
		// directly.
		for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
		{
			musicAudioSource.volume = maximumVolume * Mathf.Lerp(source, target, t / duration);
			yield return 0;
		}

		musicAudioSource.volume = maximumVolume * target;
	}
}
