// Shared start of every test: a fresh engine with the example's scenes, driven by the example's
// typed commands, its printed lines kept for the asserts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest
{
	protected readonly List<string> output = new List<string> ();

	protected GameTest ()
	{
		GameConfig.DEBUG = false;
		GameConfig.AUTO_PLAY = false;
		GSM.answerForTests = null;
		GameStatic.IsConnectedGooglePlayService = false;
		EngineHost.Reset ();
		EngineHost.Output = output.Add;
		Scenes.register ();
	}

	/// <summary>
	/// Runs typed commands; no script may have thrown.
	/// </summary>
	protected void run (params string[] lines)
	{
		foreach (string line in lines)
			Commands.run (line);
		Assert.DoesNotContain (output, l => l.StartsWith ("exception") || l.StartsWith ("click:"));
	}

	protected void boot ()
	{
		EngineHost.LoadScene ("Loading");
		run ("wait 1");
	}

	/// <summary>
	/// The song of that row is loaded and its start button is up.
	/// </summary>
	protected void play (string cell = "Cell_0")
	{
		run ("click " + cell + " Play", "wait 2.5");
	}

	/// <summary>
	/// Presses start and lets the ball run straight into the first corner's key.
	/// </summary>
	protected void die ()
	{
		run ("click btnStartGame", "wait 3");
		Assert.Equal (GameController.GAME_STATE.GAME_OVER, game.gameState);
	}

	protected static GameController game {
		get { return GameController.THIS; }
	}

	protected static GameObject find (string name)
	{
		return GameObject.Find (name);
	}

	protected static string text (string name)
	{
		return find (name).GetComponent<Text> ().text;
	}

	/// <summary>
	/// The text of a child of an object, e.g. a song row's songNameTxt.
	/// </summary>
	protected static string text (string parent, string child)
	{
		return find (parent).transform.Find (child).GetComponent<Text> ().text;
	}

	protected bool printed (string line)
	{
		return output.Contains (line);
	}
}
