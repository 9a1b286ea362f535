/*
 * Plays a paired clip once on the serialized source, shows its non-empty text as timed subtitles,
 * and lets callers yield until the clip's length has passed.
 */
using System.Collections;
using UnityEngine;

public class AudioSourceC : MonoBehaviour
{
	[SerializeField]
	private AudioSource audioSource = null;

	public AudioSource AudioSource
	{
		get
		{
			return audioSource;
		}
	}

	public IEnumerator PlayTask(AudioClipC clip)
	{
		float duration = clip.Clip.length;

		audioSource.PlayOneShot(clip.Clip);

		if (clip.Text != null && clip.Text.Length > 0)
		{
			Main.Game.DisplaySubtitles(clip.Text, duration);
		}

		// A real-time wait, so callers still wait out the clip while Time.timeScale is 0, as in
		// the defeat and victory sequences.
		yield return new WaitForSecondsRealtime(duration);
	}
}
