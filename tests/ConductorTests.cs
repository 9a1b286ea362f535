/*
 * Checks the conductor's patrol, its aggro on the player, its use of the stairs, and the defeat
 * that follows a touch. Each test starts the play phase, then moves the player or waits for the
 * conductor, and reads it through a fresh object lookup.
 */
using UnityEngine;
using Xunit;

public class ConductorTests : Play
{
	private static ConductorC Conductor => UnityEngine.Object.FindObjectOfType<ConductorC>();
	private static CharacterC Character => Conductor.GetComponent<CharacterC>();

	private static void PutPlayer(float x, int floor)
	{
		Player.Transform.position = new Vector3(x, Main.Game.FloorHeight(floor), 0f);
		Player.SetFloor(floor);
	}

	[Fact]
	public void PatrolsItsFloorAndTurnsAtAWall()
	{
		StartGame();
		float start = Character.Transform.position.x;
		// The wall stops walkers at x -2, so x below -1.99 means the conductor reached it. Two
		// seconds later it must be back past x 1.
		WaitUntil(() => Character.Transform.position.x < -1.99f, 10f);
		Do("wait 2");
		Assert.True(start > 10f && Character.Transform.position.x > 1f);
		Assert.Equal(4f, Character.Transform.position.y);
	}

	[Fact]
	public void AggroesOnlyOnAPlayerAheadInSight()
	{
		StartGame();
		Do("wait 3");
		Assert.False(Conductor.HasAggroed);
		PutPlayer(-5f, 1);
		Do("wait 3");
		Assert.False(Conductor.HasAggroed);
		Assert.Contains("Collided", Said());
		PutPlayer(6f, 1);
		Do("wait 0.1");
		Assert.False(Conductor.HasAggroed);
		// A paused player at x 0 must not cause aggro. After unpausing it does, and the conductor
		// then moves left at speed 3.
		Player.Pause();
		PutPlayer(0f, 1);
		Do("wait 0.1");
		Assert.False(Conductor.HasAggroed);
		Player.Unpause();
		Do("wait 0.1");
		Assert.True(Conductor.HasAggroed);
		Assert.Equal(-3f, Character.Rigidbody.velocity.x);
	}

	[Fact]
	public void TouchingThePlayerDefeatsItAndRestartsPlay()
	{
		StartGame();
		WalkTo(24f);
		Do("press e");
		// The stairs at x 24 put the player on the conductor's floor 1. The defeat freezes time,
		// so timeScale 0 marks the touch.
		WaitUntil(() => Time.timeScale == 0f, 20f);
		Assert.Equal((0f, 1), (Time.timeScale, Character.Floor));
		int from = lines.Count;
		Do("wait 8");
		Assert.Contains("music stopped", Said(from));
		Saw(from, "show DefeatScreen", "sound: ConductorPlayerDefeat", "sound: PlayerDefeat", "scene Game", "music: DefaultMusic");
		// No "hide Phase2" means the reloaded Game scene skips the intro. The player restarts at x
		// 0 on floor 0 with time running.
		Assert.DoesNotContain("hide Phase2", Said(from));
		Assert.Equal((0f, 0, 1f), (Player.Transform.position.x, Player.Floor, Time.timeScale));
		Assert.True(Main.ControlsEnabled);
	}

	[Fact]
	public void TakesTheStairsFromTheSideWhoseChanceFires()
	{
		StartGame();

		WaitUntil(() => Character.Floor == 0, 30f);
		Assert.Equal((24f, 0f), (Character.Transform.position.x, Character.Transform.position.y));
		Do("wait 8");
		Assert.True(Character.Transform.position.x < 20f);
		Assert.Equal(0, Character.Floor);
	}

	[Fact]
	public void HidingInAToiletKeepsThePlayerSafe()
	{
		StartGame();
		WalkTo(12f);
		// Hiding at x 12 for 36 s outlasts the conductor's visit downstairs, so no defeat is
		// shown.
		Do("press e", "wait 36");
		Assert.True(Character.Floor == 0 && Character.Transform.position.x < 10f);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("show DefeatScreen", Said());
	}
}
