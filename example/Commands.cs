using System;
using System.Globalization;
using UnityEngine;

// The command language: press KEY, hold KEY SECONDS, wait SECONDS, look.
public static class Commands
{
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

		if (words.Length == 0)
		{
			return;
		}

		if (words[0] == "look" && words.Length == 1)
		{
			Engine.Look();
		}
		else if (words[0] == "wait" && words.Length == 2 && Seconds(words[1], out float seconds))
		{
			Engine.Run(seconds);
		}
		else if (words[0] == "press" && words.Length == 2)
		{
			if (Key(words[1], out KeyCode key))
			{
				Engine.Press(key);
			}
		}
		else if (words[0] == "hold" && words.Length == 3 && Seconds(words[2], out seconds))
		{
			if (Key(words[1], out KeyCode key))
			{
				Engine.Run(seconds, key);
			}
		}
		else
		{
			Engine.Log("unknown command: " + line);
		}
	}

	private static bool Seconds(string word, out float seconds) =>
		float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f;

	// A key by its name, the arrows also as left and right.
	private static bool Key(string word, out KeyCode key)
	{
		foreach (string name in new[] { word, word + "Arrow" })
		{
			if (Enum.TryParse(name, true, out key) && Enum.IsDefined(key) && key != KeyCode.None)
			{
				return true;
			}
		}

		key = KeyCode.None;
		Engine.Log("unknown key: " + word);
		return false;
	}
}
