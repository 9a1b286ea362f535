using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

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
		GameObject anchor = new GameObject("CameraAnchor");
		Object<Camera>("Camera", anchor.transform);
		VideoPlayer video = Object<VideoPlayer>("Video");
		video.clip = new VideoClip("TicketRipping", 6.0);
		video.enabled = false;
		Image ticket = Object<Image>("TicketImage");
		ticket.enabled = false;
		Renderer landscape = Object<Renderer>("Landscape");
		landscape.material = new Material("Landscape");
		Add<ParallaxScrollC>(landscape.gameObject, ("speed", 0.1f));

		GameObject phase1 = new GameObject("Phase1"), phase2 = new GameObject("Phase2");
		Object<SpriteRenderer>("IntroConductor", phase1.transform, 14f).sprite = new Sprite("Conductor");
		SpriteRenderer[] people = { Figure("Passenger0", null, 6f), Figure("Passenger1", null, 9f), Figure("Jaska", null, 12f) };
		CharacterC player = Character("Player", phase2.transform, 0f, 0f, ("startingFloor", 0), ("acceleration", 100f), ("maximumSpeed", 3f));
		Floors(phase2.transform);
		Add<ConductorC>(Character("Conductor", phase2.transform, 20f, 4f, ("startingFloor", 1), ("acceleration", 100f), ("maximumSpeed", 2f)).gameObject,
			("aggroDistance", 10f), ("direction", -1f));

		Add<GameC>(new GameObject("Game"),
			("cameraAnchorTransform", anchor.transform), ("player", player), ("subtitlesText", Object<TextMeshProUGUI>("Subtitles")),
			("defaultMusic", new AudioClip("DefaultMusic", 60f)), ("floorHeights", new List<float> { 0f, 4f }),
			("videoPlayer", video), ("audioSource", Voice("GameAudio")), ("conductorAudioSource", Voice("ConductorVoice")),
			("ticketRipSound", Sound("TicketRip", 0.5f)), ("conductorTicketsSound", Sound("ConductorTickets", 2f, "Tickets, please!")),
			("ticketRippingVoice", Sound("TicketRippingVoice", 2f, "This ticket won't do.")),
			("phase1Objects", phase1), ("phase2Objects", phase2),
			("passenger0renderer", people[0]), ("passenger0normal", people[0].sprite), ("passenger0ticket", new Sprite("Passenger0Ticket")),
			("passenger1renderer", people[1]), ("passenger1normal", people[1].sprite), ("passenger1ticket", new Sprite("Passenger1Ticket")),
			("jaskaRenderer", people[2]), ("jaskaNormal", people[2].sprite), ("jaskaTicket", new Sprite("JaskaTicket")),
			("ticketImage", ticket), ("ticketSprites", new List<Sprite> { new Sprite("Ticket1"), new Sprite("Ticket2"), new Sprite("Ticket3") }),
			("victoryScreenEntity", Screen("VictoryScreen")), ("presentTicketVoice", Sound("PresentTicket", 2f, "Here is my ticket.")),
			("inspectTicketVoice", Sound("InspectTicket", 2f, "All in order. Have a nice trip.")),
			("defeatScreenEntity", Screen("DefeatScreen")), ("playerDefeatVoice", Sound("PlayerDefeat", 1.5f, "Oh no...")),
			("conductorPlayerDefeatVoice", Sound("ConductorPlayerDefeat", 2f, "No valid ticket? Off the train!")));
	}

	// Floor 0 at height 0 and floor 1 at 4, each between two walls, joined by stairs at x 24.
	private static void Floors(Transform parent)
	{
		for (float y = 0f; y <= 4f; y += 4f)
		{
			Object<BoxCollider2D>("Wall", parent, -3f, y + 1f).size = new Vector2(1f, 3f);
			Object<BoxCollider2D>("Wall", parent, 28f, y + 1f).size = new Vector2(1f, 3f);
		}

		AudioClipC punch = Sound("TicketPunch", 0.5f), fix = Sound("FixTicketVoice", 2f, "I can fix my ticket in here.");
		Sprite occupied = new Sprite("ToiletOccupied");

		for (int i = 1; i <= 3; i++)
		{
			ToiletC toilet = Interactable<ToiletC>("Toilet" + i, parent, 4f * i, 0f, "Hide in the toilet", ("exitDescription", "Leave the toilet"),
				("disabledSprite", occupied), ("ticketPunchClip", punch), ("fixTicketVoice", fix));
			Set(toilet, ("spriteRenderer", toilet.GetComponent<SpriteRenderer>()));
		}

		Interactable<LockedToiletC>("LockedToilet", parent, 16f, 0f, "Open the toilet", ("lockedVoice", Sound("LockedVoice", 1.5f, "It's locked.")));
		Interactable<InteractableTestC>("TestInteractable", parent, 20f, 0f, "Test",
			("testClip", Sound("TestClip", 2f, "This is a test.")), ("testMusic", new AudioClip("TestMusic", 30f)));
		// The conductor takes the stairs when it comes from the left.
		Interactable<StairsC>("StairsUp", parent, 24f, 0f, "Go upstairs", ("targetFloor", 1), ("conductorChanceFromLeft", 1f));
		Interactable<StairsC>("StairsDown", parent, 24f, 4f, "Go downstairs", ("targetFloor", 0), ("conductorChanceFromLeft", 1f));
	}

	// A trigger box with a sprite and its own audio, on the Ignore Raycast layer (2) so that it blocks no sight.
	private static T Interactable<T>(string name, Transform parent, float x, float y, string description, params (string, object)[] fields) where T : InteractableC, new()
	{
		BoxCollider2D box = Figure(name, parent, x, y).gameObject.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2f, 2f);
		box.gameObject.layer = 2;
		Voice(name + "Audio", box.transform);
		return Add<T>(box.gameObject, fields.Append(("description", description)).ToArray());
	}

	// A character on the Characters layer (8), with its body, box, animator, sprite and voice.
	private static CharacterC Character(string name, Transform parent, float x, float y, params (string, object)[] fields)
	{
		GameObject o = Object<Rigidbody2D>(name, parent, x, y).gameObject;
		o.layer = 8;
		o.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		o.AddComponent<Animator>();
		SpriteRenderer sprite = Figure(name + "Sprite", o.transform, x, y);
		Voice(name + "Voice", o.transform);
		return Add<CharacterC>(o, fields.Append(("spriteRenderer", sprite)).ToArray());
	}

	private static SpriteRenderer Figure(string name, Transform parent, float x, float y = 0f)
	{
		SpriteRenderer figure = Object<SpriteRenderer>(name, parent, x, y);
		figure.sprite = new Sprite(name);
		return figure;
	}

	private static GameObject Screen(string name)
	{
		GameObject screen = Figure(name, null, 0f).gameObject;
		screen.SetActive(false);
		return screen;
	}

	private static AudioSourceC Voice(string name, Transform parent = null)
	{
		AudioSource source = Object<AudioSource>(name, parent);
		return Add<AudioSourceC>(source.gameObject, ("audioSource", source));
	}

	// A silent clip of a set length, and the subtitle where someone speaks.
	private static AudioClipC Sound(string name, float length, string text = "") =>
		Add<AudioClipC>(new GameObject(name), ("clip", new AudioClip(name, length)), ("text", text));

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
		Set(component, fields);
		return component;
	}

	private static void Set(Component component, params (string field, object value)[] fields)
	{
		foreach ((string field, object value) in fields)
		{
			FieldInfo info = null;

			for (Type type = component.GetType(); info == null; type = type.BaseType)
			{
				info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			}

			info.SetValue(component, value);
		}
	}
}
