// Stand-in for Unity: objects, components, messages and coroutines. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		public virtual string name { get; set; }

		// Only whole objects are destroyed here, at the end of the frame.
		public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

		// Copies plain assets such as materials.
		public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();

		public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, destroyed;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value)
			{
				return;
			}

			activeSelf = value;
			Engine.Tell((value ? "show " : "hide ") + name);

			if (value)
			{
				Engine.Awaken();
			}
			else
			{
				Physics2D.EndOverlaps();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : class =>
			GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

		// What `look` tells of this component, or null.
		internal virtual string Shows() => null;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		// World position; children don't follow their parent.
		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public void StopCoroutine(Coroutine routine) => routine.stack.Clear();
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> ready;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// Runs until the next yield that waits, going into nested routines.
		internal void Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();

				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}

				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}

				frame = Engine.frame;
				double time = Engine.time, unscaled = Engine.unscaledTime;
				ready = top.Current switch
				{
					WaitForSeconds wait => () => Engine.time + 1e-5 >= time + wait.seconds,
					WaitForSecondsRealtime wait => () => Engine.unscaledTime + 1e-5 >= unscaled + wait.seconds,
					WaitUntil wait => wait.predicate,
					_ => () => true,
				};
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time) => seconds = time;
	}

	public sealed class WaitUntil
	{
		internal readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
	}
}
