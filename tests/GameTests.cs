/*
 * Checks the intro cutscene, walking, camera follow, subtitle timing, the music fade, the escape
 * key and the scrolling landscape. It mostly reads printed event lines and `look` output after
 * timed commands.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	/// <summary>
	/// The tests compare the camera's parent, which follows the player, rather than the camera
	/// itself.
	/// </summary>
	private static Transform CameraAnchor => Camera.main.transform.parent;

	[Fact]
	public void IntroPlaysThenThePlayPhaseBegins()
	{
		Start();
		// 1 s in the menu and 6 s of intro put the anchor at x 6. 16 s more, 23 in all as in
		// StartGame, reaches the play phase.
		Do("wait 1", "press space", "wait 6");
		Assert.Equal(6f, CameraAnchor.position.x);
		Do("wait 16");
		Saw(Said().IndexOf("scene Game"),
			"hide Phase2", "fade: clear", "sound: ConductorTickets", "text: Tickets, please!", "sprite: Passenger0 = Passenger0Ticket",
			"sprite: Passenger1 = Passenger1Ticket", "sound: TicketRip", "sprite: Jaska = JaskaTicket", "fade: black",
			"video: TicketRipping", "fade: clear", "text: This ticket won't do.", "fade: black", "music: DefaultMusic",
			"hide Phase1", "show Phase2", "sprite: Passenger0 = Passenger0", "sprite: Passenger1 = Passenger1", "hide Jaska", "fade: clear");
		Assert.Equal(7f, Camera.main.orthographicSize);
		Assert.Contains("image", Look("TicketImage"));
		Assert.Equal(Player.Transform.position.x, CameraAnchor.position.x);
		Assert.True(Main.IntroShown);
	}

	[Fact]
	public void PlayerWalksBothWaysAndStops()
	{
		StartGame();
		Do("hold right 1");
		Assert.Equal(3f, Player.Rigidbody.velocity.x);
		Assert.Equal(1f, Player.SpriteRenderer.transform.localScale.x);
		Assert.Contains("animation Run", Look("Player"));
		Do("hold left 1");
		Assert.Equal(-3f, Player.Rigidbody.velocity.x);
		Assert.Equal(-1f, Player.SpriteRenderer.transform.localScale.x);
		Do("wait 0.1");
		Assert.Equal(0f, Player.Rigidbody.velocity.x);
		Assert.Contains("animation Stand", Look("Player"));
		Assert.Equal(Player.Transform.position, CameraAnchor.position);
		int before = lines.Count;
		// Near x 0 nothing is in reach, so pressing E prints nothing and leaves controls on.
		Do("press e", "wait 1");
		Assert.Empty(Said(before));
		Assert.True(Main.ControlsEnabled);
	}

	[Fact]
	public void SubtitleShowsForItsLengthAndANewOneReplacesIt()
	{
		Start();
		Do("wait 1", "press space", "wait 4");
		List<string> said = Said();
		int shown = said.IndexOf("text: Tickets, please!");
		Assert.Equal("text: ", said[shown + 1]);
		// The timestamps of the last two printed lines must be 2.0 s apart, to two decimals.
		Assert.Equal(2.0, Seconds(lines[lines.Count - 1]) - Seconds(lines[lines.Count - 2]), 2);
		Do("wait 18");
		// Timeline: First shows at 0 and Second at 0.5. At 1.2, First's 1 s is over but Second
		// still shows. At 1.6, past Second's own second, the subtitle is empty.
		Main.Game.DisplaySubtitles("First", 1f);
		Do("wait 0.5");
		Main.Game.DisplaySubtitles("Second", 1f);
		Do("wait 0.7");
		Assert.Contains("\"Second\"", Look("Subtitles"));
		Do("wait 0.4");
		Assert.Contains("\"\"", Look("Subtitles"));
	}

	[Fact]
	public void MusicFadesWithinTheMaximumVolume()
	{
		StartGame();
		AudioSource music = Main.Instance.GetComponent<AudioSource>();
		Assert.Equal(0.25f, music.volume);
		List<float> volumes = new List<float>();
		Do("press escape");

		// Samples the volume every 0.02 s, 0.6 s in all, after escape starts the fade.
		for (int frame = 0; frame < 30; frame++)
		{
			volumes.Add(music.volume);
			Do("wait 0.02");
		}

		Assert.All(volumes, volume => Assert.InRange(volume, 0f, 0.25f));
		Assert.Contains(0f, volumes);
		Assert.Contains("music stopped", Said());
	}

	[Fact]
	public void EscapeLoadsTheMenuEvenWithControlsOff()
	{
		StartGame();
		Main.ControlsEnabled = false;
		Do("press escape", "wait 1");
		Assert.Equal("scene Menu", Said().Last(line => line.StartsWith("scene")));
	}

	[Fact]
	public void LandscapeScrollsAndWraps()
	{
		StartGame();
		List<float> offsets = new List<float>();

		for (int second = 0; second < 12; second++)
		{
			string look = Look("Landscape");
			// The last word of the Landscape look line is its offset. It is parsed with the
			// invariant culture so the decimal point always reads the same.
			offsets.Add(float.Parse(look.Substring(look.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture));
			Do("wait 1");
		}

		Assert.All(offsets, offset => Assert.InRange(offset, 0f, 1f));
		// Pairs each reading with the next: a rise shows scrolling and a fall shows the wrap back
		// within 0 to 1.
		Assert.Contains(offsets.Zip(offsets.Skip(1)), pair => pair.Second > pair.First);
		Assert.Contains(offsets.Zip(offsets.Skip(1)), pair => pair.Second < pair.First);
	}

	/// <summary>
	/// Lines look like "[seconds] text", so this takes what lies between the leading bracket and
	/// ']'.
	/// </summary>
	private static double Seconds(string line) => double.Parse(line.Substring(1, line.IndexOf(']') - 1), CultureInfo.InvariantCulture);
}
