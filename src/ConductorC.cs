using UnityEngine;

/// <summary>
/// Drives the ghost along its floor, turning it around at obstacles and speeding it up while it can
/// see the player ahead.
/// </summary>
public class ConductorC:MonoBehaviour {
	// CONDUCTORC CLASS
	// Controls movement of armless ghost in clock tower
	// Does no public facing except for some private members that are
	// should be modified in private event handlers from other scripts

	[SerializeField] private float aggroDistance = 10.0f;
	public bool HasAggroed {get; private set; }
	[SerializeField] private float direction = 1.0f;
	private CharacterC character;

	void Awake() {
		character = GetComponent<CharacterC>();
	}

	void FixedUpdate() {
		// While paused the ghost neither moves nor updates HasAggroed.
		if(character.Paused) { return; }
		HasAggroed = AggroCheck();
		// Seeing the player raises acceleration by half, e.g. 1.0 becomes 1.5.
		float accelerationMult = HasAggroed ? 1.5f : 1.0f;
		character.Accelerate(direction, accelerationMult);
	}

	private bool AggroCheck() {
		CharacterC player = Main.Game.PlayerCharacter;
		if(player.Paused) { return false; }
		if(character.Floor != player.Floor) { return false; }

		// Check that player is within aggro distance
		float conductorXPos = character.Transform.position.x;
		float playerXPos = player.Transform.position.x;
		float xDistance = Mathf.Abs(conductorXPos - playerXPos);
		if(xDistance>aggroDistance) { return false; }
		// The ghost only sees forward, so a player behind it never triggers aggro.
		if(direction<0 && playerXPos>conductorXPos) { return false; }
		if(direction>0 && playerXPos<conductorXPos) { return false; }

		// Cast a ray from the conductor to the player and confirm there
		// are no colliders in between them.
		Vector2 conductorToPlayerVector =
			(player.Transform.position - character.Transform.position).normalized ;
		int layerMask = LayerMask.GetMask("Default");
		// Start the ray off the ground (by one unit) to avoid
		// intersecting with the ground or ceiling
		Vector2 rayOrigin = character.Transform.position;
		rayOrigin.y +=1.0f;
		// Cast the ray and see if it intersects with any colliders
		RaycastHit2D hit = Physics2D.Raycast(
			rayOrigin, conductorToPlayerVector, xDistance, layerMask
		);
		if(hit.collider != null) {
			Debug.Log("Collided");
			return false;
		}

		return true;
	}

	public void OnCollisionEnter2D(Collision2D collision) {
		HandleCollision(collision);
	}
	/// <summary>
	/// Handled on every contact frame as well as on entry, so a lasting contact keeps slowing the
	/// ghost.
	/// </summary>
	public void OnCollisionStay2D(Collision2D collision) {
		HandleCollision(collision);
	}

	private void HandleCollision(Collision2D collision) {
		CharacterC collisionChar = collision.collider.GetComponent<CharacterC>();
		if(collisionChar==Main.Game.PlayerCharacter) {
			Main.Game.Defeat();
		}else {
			character.Decelerate();
			float conductorXPos = character.Transform.position.x;
			float collisionXPos = collision.collider.transform.position.x;
			// The ghost turns away from whatever it hit; an obstacle at exactly the same x leaves
			// direction unchanged.
			if(collisionXPos<conductorXPos) {
				direction = 1.0f;
			}else if(conductorXPos<collisionXPos) {
				direction = -1.0f;
			}
		}
	}
}
