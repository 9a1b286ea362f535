using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and drives it with the example's commands.
public abstract class Play
{
	protected readonly List<string> lines = new List<string>();

	protected Play()
	{
		Engine.Reset();
		Main.IntroShown = false;
		Main.Instance = null;
		Main.Game = null;
		Main.ControlsEnabled = false;
		Engine.Output = lines.Add;
		Scenes.Register();
	}

	protected void Start(SceneType scene = SceneType.Menu) => Engine.LoadScene((int)scene);

	// From the start through the Menu and the intro, to the play phase.
	protected void StartGame()
	{
		Start();
		Do("wait 1", "press space", "wait 22");
	}

	protected static CharacterC Player => Main.Game.PlayerCharacter;

	protected static void WalkTo(float x)
	{
		float from = Player.Transform.position.x;
		Do(FormattableString.Invariant($"hold {(x > from ? "right" : "left")} {Math.Abs(x - from) / Player.MaximumSpeed:0.00}"));
	}

	// Runs a tenth of a second at a time until the condition holds, for at most that long.
	protected static void WaitUntil(Func<bool> condition, float seconds)
	{
		for (float waited = 0f; !condition() && waited < seconds; waited += 0.1f)
		{
			Do("wait 0.1");
		}
	}

	// The lines that were printed from the index on are these, in this order, among others.
	protected void Saw(int from, params string[] expected) => Assert.Equal(expected, Said(from).Where(expected.Contains));

	// What `look` tells of the object.
	protected string Look(string name)
	{
		Do("look");
		return Said().Last(line => line.StartsWith(name + " at "));
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Commands.Run(command);
		}
	}

	// The printed lines without their time, from the index given on.
	protected List<string> Said(int from = 0) => lines.Skip(from).Select(line => line.Substring(line.IndexOf(']') + 2)).ToList();
}
