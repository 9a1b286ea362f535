/*
 * Walks the player to each interactable, presses E and checks the printed prompts, sounds and
 * sprite changes. There are toilets at x 4, 8 and 12, a locked one at 16, a test object at 20 and
 * stairs at 24.
 */
using UnityEngine;
using Xunit;

public class InteractableTests : Play
{
	[Fact]
	public void PromptShowsInsideAndComesBackAfterASubtitle()
	{
		StartGame();
		WalkTo(4f);
		// Said()[^1] is the newest line. The prompt comes back once the 1 s subtitle ends and is
		// cleared when the player walks out.
		Assert.Equal("text: (E) Hide in the toilet", Said()[^1]);
		Main.Game.DisplaySubtitles("Hello", 1f);
		Do("wait 1.1");
		Assert.Equal("text: (E) Hide in the toilet", Said()[^1]);
		WalkTo(0f);
		Assert.Equal("text: ", Said()[^1]);
	}

	[Fact]
	public void ToiletHidesThePlayerAndFixesTheTicketOnce()
	{
		StartGame();
		WalkTo(4f);
		int from = lines.Count;
		Do("press e", "wait 4");
		Assert.Equal(new[] { "hide Player", "text: ", "sprite: Toilet1 = ToiletOccupied", "sound: FixTicketVoice", "text: I can fix my ticket in here.",
			"text: ", "sound: TicketPunch", "sprite: TicketImage = Ticket1", "text: (E) Leave the toilet" }, Said(from));
		from = lines.Count;
		Do("press e");
		// After leaving, walking away and back prints nothing more, so a used toilet no longer
		// prompts.
		WalkTo(0f);
		WalkTo(4f);
		Assert.Equal(new[] { "show Player", "text: " }, Said(from));
	}

	[Fact]
	public void ThirdTicketFixWinsAndLoadsTheCredits()
	{
		StartGame();

		// Fixes the ticket at x 4 and x 8 first. The third fix, at 12, then freezes time and ends
		// in the credits.
		for (int toilet = 1; toilet < 3; toilet++)
		{
			WalkTo(4f * toilet);
			Do("press e", "wait 4", "press e");
		}

		WalkTo(12f);
		int from = lines.Count;
		Do("press e", "wait 4");
		Assert.Equal(0f, Time.timeScale);
		Do("wait 10");
		Saw(from, "sprite: TicketImage = Ticket3", "show VictoryScreen", "sound: PresentTicket", "music stopped", "sound: InspectTicket", "scene Credits");
	}

	[Fact]
	public void LockedToiletSpeaksThenNoLongerPrompts()
	{
		StartGame();
		WalkTo(16f);
		int from = lines.Count;
		Do("press e", "wait 2");
		// Walking out 1.5 units and back prints nothing, so the locked toilet doesn't prompt
		// again.
		WalkTo(14.5f);
		WalkTo(16f);
		Assert.Equal(new[] { "text: ", "sound: LockedVoice", "text: It's locked.", "text: " }, Said(from));
	}

	[Fact]
	public void StairsTakeThePlayerUpAndDown()
	{
		StartGame();
		WalkTo(24f);
		float x = Player.Transform.position.x;
		int from = lines.Count;
		Do("press e", "wait 1");
		Saw(from, "fade: black", "text: (E) Go downstairs", "fade: clear");
		Assert.Equal((1, 4f, x), (Player.Floor, Player.Transform.position.y, Player.Transform.position.x));
		Assert.Equal(2f, Camera.main.transform.parent.position.y);
		Do("press e", "wait 1");
		Assert.Equal((0, 0f), (Player.Floor, Player.Transform.position.y));
	}

	[Fact]
	public void TestInteractablePlaysItsMusicAndClipOnce()
	{
		StartGame();
		WalkTo(20f);
		int from = lines.Count;
		Do("press e", "wait 3");
		Saw(from, "sound: TestClip", "text: This is a test.", "music: TestMusic", "music: DefaultMusic");
		from = lines.Count;
		Do("press e", "wait 3");
		Assert.Empty(Said(from));
	}

	[Fact]
	public void WallStopsThePlayer()
	{
		StartGame();
		Do("hold left 3");
		// At speed 3, holding left for 3 s would cover 9 units, but the wall holds the player at x
		// -2.
		Assert.Equal(-2f, Player.Transform.position.x, 3);
	}
}
