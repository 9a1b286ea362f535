// The start: builds scene 0 and runs the commands read from standard input, one a line.
using System;
using UnityEngine;

Scenes.Register();
Engine.LoadScene(0);

for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
	Commands.Run(line);
}
