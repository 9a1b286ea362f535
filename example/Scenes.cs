using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The scenes as Unity's scene files would hold them: objects, components and their field values,
// set before Awake. Art and sound are blank placeholders with a name (and a length).
public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes.Clear();
		Engine.Scenes.Add((nameof(SceneType.Menu), Menu));
		Engine.Scenes.Add((nameof(SceneType.Game), Game));
		Engine.Scenes.Add((nameof(SceneType.Credits), Credits));
	}

	private static void Menu()
	{
		MainObject();
		Object<MenuC>("Menu");
		Background(0.2f);
	}

	private static void Credits()
	{
		MainObject();
		Object<CreditsC>("Credits");
		Object<TextMeshProUGUI>("CreditsText").text = "Thanks for playing!";
		Background(0.2f);
	}

	private static void Game()
	{
		MainObject();
	}

	// Every scene has one; the first stays across scenes and later copies destroy themselves.
	private static void MainObject()
	{
		GameObject main = new GameObject("Main");
		Add<MainC>(main, ("blackOverlayCanvasGroup", main.AddComponent<CanvasGroup>()), ("musicAudioSource", main.AddComponent<AudioSource>()));
	}

	private static void Background(float speed)
	{
		GameObject background = new GameObject("Background");
		background.AddComponent<RawImage>();
		Add<BackgroundHelper>(background, ("speed", speed));
	}

	private static T Object<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component, new()
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.position = new Vector3(x, y, 0f);
		return o.AddComponent<T>();
	}

	// A component with its [SerializeField] values.
	private static T Add<T>(GameObject o, params (string field, object value)[] fields) where T : Component, new()
	{
		T component = o.AddComponent<T>();

		foreach ((string field, object value) in fields)
		{
			FieldInfo info = null;

			for (Type type = typeof(T); info == null; type = type.BaseType)
			{
				info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			}

			info.SetValue(component, value);
		}

		return component;
	}
}
