/*
 * An interaction that disables itself and then plays a voice clip on the entity's audio source.
 */
using System.Collections;
using UnityEngine;

public class LockedToiletC : InteractableC
{
	[SerializeField]
	private AudioClipC lockedVoice = null;

	protected override IEnumerator Interaction(CharacterC character)
	{
		DisableInteraction();
		yield return AudioSource.PlayTask(lockedVoice);
	}
}
