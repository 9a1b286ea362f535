/*
 * An interaction that disables itself, switches to a test track, plays a test clip, and then
 * restores the game's default music once the clip ends.
 */
using System.Collections;
using UnityEngine;

public class InteractableTestC : InteractableC
{
	[SerializeField]
	private AudioClipC testClip = null;
	[SerializeField]
	private AudioClip testMusic = null;

	protected override IEnumerator Interaction(CharacterC character)
	{
		DisableInteraction();

		Main.Instance.PlayMusic(testMusic, 0.1f);
		yield return AudioSource.PlayTask(testClip);
		Main.Game.PlayDefaultMusic();
	}
}
