/*
 * A toilet that toggles between hiding the character and releasing it. Used on an unpaused
 * character, it hides and pauses it, disables input, swaps its own sprite and prompt, plays a
 * voice only on the first ticket step, and advances the ticket state. The third advance triggers
 * victory. Used while the character is paused, it shows and unpauses the character and disables
 * further interaction.
 */
using System.Collections;
using UnityEngine;

public class ToiletC : InteractableC
{
	[SerializeField]
	private string exitDescription = null;
	[SerializeField]
	private Sprite disabledSprite = null;
	[SerializeField]
	private SpriteRenderer spriteRenderer = null;
	[SerializeField]
	private AudioClipC ticketPunchClip = null;
	[SerializeField]
	private AudioClipC fixTicketVoice = null;

	protected override IEnumerator Interaction(CharacterC character)
	{
		// The pause flag decides whether this use enters the toilet or leaves it.
		if (!character.Paused)
		{
			Main.ControlsEnabled = false;

			character.Pause();
			character.Decelerate();
			character.gameObject.SetActive(false);
			spriteRenderer.sprite = disabledSprite;
			description = exitDescription;
			yield return new WaitForSeconds(0.5f);

			if (Main.Game.TicketState == 0)
			{
				yield return AudioSource.PlayTask(fixTicketVoice);
				yield return new WaitForSeconds(0.25f);	
			}

			// The punch sound plays on its own while the ticket state advances.
			StartCoroutine(AudioSource.PlayTask(ticketPunchClip));

			Main.Game.FixTicket();
			yield return new WaitForSeconds(1f);

			if (Main.Game.TicketState == 3)
			{
				Main.Game.Victory();
				yield break;
			}

			Main.ControlsEnabled = true;
			// Re-registers this interactable so the prompt shows the exit description.
			Main.Game.EnterInteractable(this);
		}
		else
		{
			character.gameObject.SetActive(true);
			character.Unpause();

			DisableInteraction();
		}

		yield return 0;
	}
}
