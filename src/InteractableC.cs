using UnityEngine;
using System.Collections;

public class InteractableC:EntityC {
	// INTERACTABLEC CLASS
	// Parent class for every interactable object in the game.
	// Such objects are invoked by walking into colliders.
	// Mostly only ticks appear in the top right of the screen when colliders
	// are activated. Certain collide3rs will pop up storyline dialogues, etc.
	// Conductors sometimes interfere with paths to other entities
	// Invisible entities (ex: keys hanging off the side that don't appear until
	// all the ticks are earned) are disabled with this boolean

	[SerializeField] private bool interactable = true;
	[SerializeField] private bool disableControls = true;
	[SerializeField] private float conductorChanceFromLeft = 0.0f;
	[SerializeField] private float conductorChanceFromRight = 0.0f;

	[SerializeField] protected string description = "";
	public string Description { get { return description; } }

	/// <summary>
	/// Every instance starts interactable whatever the serialized value is; DisableInteraction is
	/// what turns it off.
	/// </summary>
	protected void Awake () {
		// Base Awake command
		base.Awake();
		
		// Arrange parameters that must be set for every entity
		interactable = true;
	}

	/// <summary>
	/// Also exits the interactable so the game stops treating the player as standing inside it.
	/// </summary>
	protected void DisableInteraction() {
		interactable = false;
		Main.Game.ExitInteractable(this);
	}

	// Initiates the interaction task coroutine
	public IEnumerator InteractionTask(CharacterC character) {
		// If this entity can't be activated no reason to continue
		if(!interactable) {
			yield break;
		}
		// Disable controls ****************************************************
		if(disableControls && character==Main.Game.PlayerCharacter) {
			Main.ControlsEnabled = false;
		}
		// *********************************************************************

		// Do the entities interaction
		yield return Interaction(character);

		// Enable controls *****************************************************
		if(disableControls && character==Main.Game.PlayerCharacter) {
			// If the interaction left time stopped, controls stay disabled.
			if(Time.timeScale>0.0f) {
				Main.ControlsEnabled = true;
			}
		}
		// *********************************************************************
	}

	/// <summary> Show off the entity's functionality! Yeah! </summary>
	protected virtual IEnumerator Interaction(CharacterC character) { yield return 0; }

	void OnTriggerEnter2D(Collider2D collider) {
		// A disabled interactable ignores triggers entirely.
		if(!interactable) { return; }
		// Gets the character component from the game object that collided
		CharacterC character = collider.GetComponent<CharacterC>();
		// Other characters may set off the interaction by chance
		if(character!=Main.Game.PlayerCharacter) {
			// A 0.1 unit dead zone around the centre counts as neither side, so a character there
			// never sets this off.
			bool leftSide = character.Transform.position.x<transform.position.x-0.1f;
			bool rightSide = character.Transform.position.x>transform.position.x+0.1f;
			// The chances act as probabilities from 0 to 1; a chance of 1 always fires from that
			// side.
			if(leftSide && Random.Range(0.0f,1.0f)<=conductorChanceFromLeft
			|| rightSide && Random.Range(0.0f,1.0f)<=conductorChanceFromRight) {
				// Begin the interactable task
				StartCoroutine(InteractionTask(character));
			}
		}else {
			// Entering only registers the player with the game; the player's interaction starts
			// elsewhere.
			Main.Game.EnterInteractable(this);
		}
	}

	void OnTriggerExit2D(Collider2D collider) {
		if(!interactable) { return; }
		// Gets the character component from the game object that collided
		CharacterC character = collider.GetComponent<CharacterC>();
		// Only the player can enter interactables
		if(character!=Main.Game.PlayerCharacter) { return; }
		Main.Game.ExitInteractable(this);
	}

}
