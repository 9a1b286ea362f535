// Stand-in for Unity's 2D physics: bodies without gravity and boxes centred on their object. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal float Min(int axis) => Centre(axis) - Half(axis);
		internal float Max(int axis) => Centre(axis) + Half(axis);
		private float Centre(int axis) => axis == 0 ? transform.position.x : transform.position.y;
		private float Half(int axis) => (axis == 0 ? size.x : size.y) / 2f;
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D collider) => this.collider = collider;

		public Collider2D collider { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		private const float Contact = 0.001f;
		// Each pair of boxes that overlap (a trigger) or touch (two solid boxes), the body's box first.
		private static HashSet<(BoxCollider2D a, BoxCollider2D b)> pairs = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		// The nearest active box on the mask's layers that the segment crosses.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = default;
			float nearest = float.MaxValue;

			foreach (BoxCollider2D box in Engine.Live<BoxCollider2D>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				float enter = 0f, exit = distance;

				if (Slab(origin.x, direction.x, box, 0, ref enter, ref exit) && Slab(origin.y, direction.y, box, 1, ref enter, ref exit) && enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
				}
			}

			return hit;
		}

		// One fixed step: bodies move by their velocity, stopped by solid boxes, then the messages.
		internal static void Step()
		{
			List<BoxCollider2D> boxes = Engine.Live<BoxCollider2D>();
			List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>();

			foreach (Rigidbody2D body in bodies)
			{
				BoxCollider2D own = body.GetComponent<BoxCollider2D>();

				for (int axis = 0; axis < 2; axis++)
				{
					float move = (axis == 0 ? body.velocity.x : body.velocity.y) * Time.fixedDeltaTime;

					foreach (BoxCollider2D other in boxes.Where(b => own != null && b != own && !b.isTrigger && Overlap(own, b, 1 - axis, 0f)))
					{
						if (move > 0f && own.Max(axis) <= other.Min(axis) + Contact)
						{
							move = Math.Min(move, other.Min(axis) - own.Max(axis));
						}
						else if (move < 0f && own.Min(axis) >= other.Max(axis) - Contact)
						{
							move = Math.Max(move, other.Max(axis) - own.Min(axis));
						}
					}

					body.position += axis == 0 ? new Vector2(move, 0f) : new Vector2(0f, move);
				}
			}

			List<BoxCollider2D> bodyBoxes = bodies.Select(body => body.GetComponent<BoxCollider2D>()).Where(box => box != null).ToList();
			HashSet<(BoxCollider2D a, BoxCollider2D b)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();

			for (int i = 0; i < bodyBoxes.Count; i++)
			{
				foreach (BoxCollider2D other in boxes.Where(b => b != bodyBoxes[i] && bodyBoxes.IndexOf(b) < i))
				{
					bool trigger = bodyBoxes[i].isTrigger || other.isTrigger;

					if (Overlap(bodyBoxes[i], other, 0, trigger ? 0f : -Contact) && Overlap(bodyBoxes[i], other, 1, trigger ? 0f : -Contact))
					{
						now.Add((bodyBoxes[i], other));
					}
				}
			}

			HashSet<(BoxCollider2D a, BoxCollider2D b)> before = pairs;
			pairs = now;
			Tell(before.Except(now), "OnTriggerExit2D", null);
			Tell(now.Except(before), "OnTriggerEnter2D", "OnCollisionEnter2D");
			Tell(now.Intersect(before), null, "OnCollisionStay2D");
		}

		// Ends the overlaps of boxes whose object went inactive; the other side hears the exit.
		internal static void EndOverlaps()
		{
			List<(BoxCollider2D a, BoxCollider2D b)> ended = pairs.Where(p => !p.a.gameObject.activeInHierarchy || !p.b.gameObject.activeInHierarchy).ToList();
			pairs.ExceptWith(ended);
			Tell(ended, "OnTriggerExit2D", null);
		}

		// Drops the pairs of destroyed objects.
		internal static void Forget() => pairs.RemoveWhere(p => p.a.gameObject.destroyed || p.b.gameObject.destroyed);

		private static void Tell(IEnumerable<(BoxCollider2D a, BoxCollider2D b)> changed, string triggerMessage, string collisionMessage)
		{
			foreach ((BoxCollider2D a, BoxCollider2D b) in changed.ToList())
			{
				bool trigger = a.isTrigger || b.isTrigger;
				string message = trigger ? triggerMessage : collisionMessage;

				if (message != null)
				{
					Engine.Send(a.gameObject, message, trigger ? b : new Collision2D(b));
					Engine.Send(b.gameObject, message, trigger ? a : new Collision2D(a));
				}
			}
		}

		// Whether the boxes overlap along the axis by more than the margin (a negative margin counts touching).
		private static bool Overlap(BoxCollider2D a, BoxCollider2D b, int axis, float margin) =>
			a.Max(axis) - b.Min(axis) > margin && b.Max(axis) - a.Min(axis) > margin;

		private static bool Slab(float origin, float direction, BoxCollider2D box, int axis, ref float enter, ref float exit)
		{
			if (Math.Abs(direction) < 1e-6f)
			{
				return origin >= box.Min(axis) && origin <= box.Max(axis);
			}

			float t0 = (box.Min(axis) - origin) / direction, t1 = (box.Max(axis) - origin) / direction;
			enter = Math.Max(enter, Math.Min(t0, t1));
			exit = Math.Min(exit, Math.Max(t0, t1));
			return enter <= exit;
		}
	}
}
