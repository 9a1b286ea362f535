// Stand-in for Unity's rendering, audio, UGUI, Video, TextMeshPro and scene loading: nothing is drawn
// or played, each change is told as one printed line, and `look` tells what is shown. Not Unity's code.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) => this.name = name;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class Material : Object
	{
		internal Vector2 offset;

		public Material(string name) => this.name = name;

		// The one texture, _MainTex.
		public void SetTextureOffset(string name, Vector2 value) => offset = value;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main => Engine.Live<Camera>().FirstOrDefault();

		internal override string Shows() => FormattableString.Invariant($"camera size {orthographicSize}");
	}

	public class Renderer : Component
	{
		public Material material { get; set; }

		internal override string Shows() => material == null ? null : FormattableString.Invariant($"scroll {material.offset.x:0.###}");
	}

	public class SpriteRenderer : Renderer
	{
		private Sprite shown;

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public Sprite sprite
		{
			get => shown;
			set => shown = Engine.SpriteShown(this, shown, value);
		}

		internal override string Shows() => $"sprite {shown?.name} {color}" + (transform.localScale.x < 0f ? " facing left" : "");
	}

	public class Animator : Behaviour
	{
		private string state = "";

		public float speed { get; set; } = 1f;

		public void Play(string stateName) => state = stateName;

		internal override string Shows() => "animation " + state;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip) => Engine.Tell("sound: " + clip.name);

		private bool playing;

		public void Play()
		{
			playing = true;
			Engine.Tell("music: " + clip.name);
		}

		public void Stop()
		{
			if (playing)
			{
				Engine.Tell("music stopped");
			}

			playing = false;
		}
	}

	public class CanvasGroup : Behaviour
	{
		private float shown = 1f;

		public float alpha
		{
			get => shown;
			set
			{
				if (value != shown && (value == 0f || value == 1f))
				{
					Engine.Tell(value == 1f ? "fade: black" : "fade: clear");
				}

				shown = value;
			}
		}

		internal override string Shows() => FormattableString.Invariant($"overlay alpha {shown:0.##}");
	}
}

namespace UnityEngine.UI
{
	public class RawImage : Behaviour
	{
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		internal override string Shows() => FormattableString.Invariant($"scroll {uvRect.x:0.###}");
	}

	public class Image : Behaviour
	{
		private Sprite shown;

		public Sprite sprite
		{
			get => shown;
			set => shown = Engine.SpriteShown(this, shown, value);
		}

		internal override string Shows() => enabled ? $"image {shown?.name}" : null;
	}
}

namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		public VideoClip(string name, double length)
		{
			this.name = name;
			this.length = length;
		}

		public double length { get; }
	}

	public class VideoPlayer : Behaviour
	{
		public VideoClip clip { get; set; }
		public bool isPrepared { get; private set; }

		public void Prepare() => isPrepared = true;

		public void Play() => Engine.Tell("video: " + clip.name);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Happens at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		private string shown = "";

		public string text
		{
			get => shown;
			set
			{
				if (value != shown)
				{
					Engine.Tell("text: " + value);
				}

				shown = value;
			}
		}

		internal override string Shows() => $"text \"{shown}\"";
	}
}
