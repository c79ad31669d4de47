// The host's start: lays out the scenes, boots the loading screen, then reads typed commands until
// the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.register ();
		EngineHost.LoadScene ("Loading");

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine ()) != null)
			Commands.run (line);
	}
}
