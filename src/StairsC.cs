/*
 * Moves a character to another floor. The player is hidden behind a screen fade and moved to the
 * target floor's height. A conductor is paused, slid to the stairs' x, faded out, placed at the
 * target height and faded back in. A conductor that has aggroed is refused.
 */
using System.Collections;
using UnityEngine;

public class StairsC : InteractableC
{
	[SerializeField]
	private float horizontalOffset = 0f;
	[SerializeField]
	private int targetFloor = 0;

	protected override IEnumerator Interaction(CharacterC character)
	{
		float delay = 0.3f;

		bool playerCharacter = character == Main.Game.PlayerCharacter;
		ConductorC conductor = character.GetComponent<ConductorC>();

		if (conductor != null && conductor.HasAggroed)
		{
			yield break;
		}

		if (playerCharacter)
		{
			yield return Main.Instance.FadeToBlackTask(delay);
		}
		else if (conductor != null)
		{
			character.Pause();
			character.PlayRunAnimation();
			// The conductor is slid to the stairs' centre so it visibly disappears at the stairs.
			yield return SlideTask(character, transform.position.x);
			character.PlayStandAnimation();
			yield return new WaitForSeconds(0.1f);
			yield return character.FadeTask(new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0f), delay);
		}

		// Skipped if defeat or victory froze time during the fade, so the character stays on its
		// current floor.
		if (Time.timeScale > 0f)
		{
			Vector3 position = character.Transform.position;
			float y = Main.Game.FloorHeight(targetFloor);

			if (playerCharacter)
			{
				// Translate moves by a delta: y changes by the floor height minus the current y,
				// and x shifts by the offset.
				character.Transform.Translate(horizontalOffset, y - position.y, 0f);
			}
			else if (conductor != null)
			{
				// The conductor is placed through its rigidbody rather than its transform.
				character.Rigidbody.position = new Vector3(position.x + horizontalOffset, y, 0f);
			}

			character.SetFloor(targetFloor);
		}

		if (playerCharacter)
		{
			yield return Main.Instance.FadeFromBlackTask(delay);
		}
		else if (conductor != null)
		{
			// The fade-in runs alongside a wait of the same length; the conductor is unpaused only
			// after both.
			StartCoroutine(character.FadeTask(new Color(0f, 0f, 0f, 0f), new Color(1f, 1f, 1f, 1f), delay));
			yield return new WaitForSeconds(delay);
			character.Unpause();
		}
	}

	private IEnumerator SlideTask(CharacterC character, float targetX)
	{
		// Velocity is zeroed so physics does not push the character while the position is set
		// directly.
		character.Rigidbody.velocity = Vector3.zero;
		float distance;

		do
		{
			Vector3 position = character.Rigidbody.position;
			Vector3 target = position;
			target.x = targetX;
			// Each frame moves at most maximum speed times the frame time; at speed 3 and 0.02 s
			// that is 0.06 units, until within 0.01 of targetX.
			position = Vector3.MoveTowards(position, target, character.MaximumSpeed * Time.deltaTime);
			distance = Vector3.Distance(position, target);
			character.Rigidbody.position = position;
			yield return 0;
		}
		while (distance > 0.01f);
	}
}
