/*
 * Drives a 2D character through its Rigidbody2D. It applies horizontal acceleration capped at a
 * maximum speed, picks a run or stand animation from the current speed, flips the sprite by
 * direction, and tracks a floor index and a pause flag that other scripts set. It also has a
 * coroutine that fades the sprite colour. Awake caches the components after the base class has
 * looked up the audio source.
 */
using System.Collections;
using UnityEngine;

public class CharacterC : EntityC
{
	[SerializeField]
	private int startingFloor = 0;
	[SerializeField]
	private float acceleration = 100f;
	[SerializeField]
	private float maximumSpeed = 3f;
	[SerializeField]
	private SpriteRenderer spriteRenderer = null;

	private Transform spriteTransform;

	public float MaximumSpeed
	{
		get
		{
			return maximumSpeed;
		}
	}

	public Transform Transform { get; private set; }
	public Rigidbody2D Rigidbody { get; private set; }
	public Animator Animator { get; private set; }

	public SpriteRenderer SpriteRenderer
	{
		get
		{
			return spriteRenderer;
		}
	}

	public int Floor { get; private set; }

	public bool Paused { get; private set; }

	/// <summary>
	/// This hides the base Awake, so it has to call base.Awake explicitly or AudioSource is never
	/// set.
	/// </summary>
	protected new void Awake()
	{
		base.Awake();

		Transform = GetComponent<Transform>();
		Rigidbody = GetComponent<Rigidbody2D>();
		Animator = GetComponent<Animator>();
		spriteTransform = GetComponentInChildren<SpriteRenderer>().GetComponent<Transform>();

		// Faster characters animate faster: a maximum speed of 3 gives an animator speed of 0.75.
		Animator.speed = maximumSpeed / 4f;
		Floor = startingFloor;
	}

	public void PlayStandAnimation()
	{
		Animator.Play("Stand");
	}

	public void PlayRunAnimation()
	{
		Animator.Play("Run");
	}

	public void SetFloor(int floor)
	{
		Floor = floor;
	}

	public void Accelerate(float direction, float multiplier)
	{
		// The animation is chosen from the velocity before this step's force is added.
		if (Rigidbody.velocity.magnitude > 0.1f)
		{
			PlayRunAnimation();
		}
		else
		{
			PlayStandAnimation();
		}

		spriteTransform.localScale = direction < 0f ? new Vector3(-1f, 1f, 1f) : new Vector3(1f, 1f, 1f);

		Vector2 force = new Vector2(direction * acceleration, 0f);

		Vector2 velocity = Rigidbody.velocity;
		// A change of direction drops the existing velocity instead of braking through it.
		// Mathf.Sign returns 1 for 0, so a character standing still that is pushed left also
		// starts from zero.
		if (Mathf.Sign(velocity.x) != Mathf.Sign(direction))
		{
			velocity = Vector2.zero;
		}

		// With acceleration 100, multiplier 1 and a fixed step of 0.02, each call adds 2 units/s
		// before the cap.
		velocity += force * multiplier * Time.fixedDeltaTime;

		float speed = velocity.magnitude;
		float max = maximumSpeed * multiplier;
		// The whole vector is rescaled, so the speed ends at exactly maximumSpeed times
		// multiplier.
		if (speed > max)
		{
			velocity = velocity.normalized * max;
		}

		Rigidbody.velocity = velocity;
	}

	public void Pause()
	{
		Paused = true;
	}

	public void Unpause()
	{
		Paused = false;
	}

	public void Decelerate()
	{
		Animator.Play("Stand");
		Rigidbody.velocity = Vector2.zero;
	}

	public IEnumerator FadeTask(Color source, Color target, float duration)
	{
		spriteRenderer.color = source;

		// This uses scaled time, so the fade stalls while Time.timeScale is 0. The final
		// assignment sets the exact target colour, because the loop can end before t reaches
		// duration.
		for (float t = 0f; t <= duration; t += Time.deltaTime)
		{
			spriteRenderer.color = Color.Lerp(source, target, t / duration);
			yield return 0;
		}
		
		spriteRenderer.color = target;
	}
}
