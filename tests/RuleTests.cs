// The rules, branches and error paths the jobs rest on, and the mended faults.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// Each row places a first box of the last direction and size, then a second box after it, and
	/// checks its centre. With minSize 2, a first box in direction 0 sits at z 1.7 and in any other
	/// direction at z 0.7. For example, a size-3 box in direction 1 placed after a size-4 box in
	/// direction 0 lands at x -0.5, z 4.7.
	/// </summary>
	[Theory]
	[InlineData (0, 4f, 0, 3f, 0f, 5.2f)]
	[InlineData (0, 4f, 1, 3f, -0.5f, 4.7f)]
	[InlineData (0, 4f, 2, 3f, 0.5f, 4.7f)]
	[InlineData (1, 3f, 0, 4f, -2.5f, 1.7f)]
	[InlineData (1, 3f, 1, 3f, -3f, 0.7f)]
	[InlineData (2, 3f, 0, 4f, 2.5f, 1.7f)]
	[InlineData (2, 3f, 2, 3f, 3f, 0.7f)]
	public void boxesJoinTheLastBoxForEachDirectionAndTurn (int lastDirection, float lastSize, int direction, float size, float x, float z)
	{
		GameController game = new GameObject ("WorldGame").AddComponent<GameController> ();
		game.minSize = 2;
		BoxBase first = box (game, null, lastDirection, lastSize);
		Assert.Equal (lastDirection == 0 ? 1.7f : 0.7f, first.transform.localPosition.z, 3);
		BoxBase next = box (game, first, direction, size);
		Assert.Equal (x, next.transform.localPosition.x, 3);
		Assert.Equal (z, next.transform.localPosition.z, 3);
	}

	/// <summary>
	/// Creates a box on its own object, links it to the game and a new pool, and places it after
	/// last, which is null for the first box.
	/// </summary>
	static BoxBase box (GameController game, BoxBase last, int direction, float size)
	{
		BoxBase box = new GameObject ("Box").AddComponent<BoxBase> ();
		box.setInfo (game, new PoolGameObject ());
		box.initBox (1, null, null, size, 0, direction, last);
		return box;
	}

	[Fact]
	public void levelJsonIsReadWithAndWithoutRatioSize ()
	{
		// Writes a temporary level with ratio_size 1.5 and 200 notes, and deletes it in finally
		// even if an assert fails. Star thresholds must come out as 50, 90 and 200, the extra flag
		// and length of 500 must survive parsing, and a level without ratio_size must get 1.
		string file = Path.Combine (AppContext.BaseDirectory, "Resources", "Level", "test_ratio.json");
		File.WriteAllText (file, "{\"num_note\":200,\"ratio_size\":1.5,\"notes\":[0.5],\"notes_full\":[[{\"note_id\":60,\"start_time\":0,\"length\":500,\"is_extra\":1}]]}");
		try {
			LevelData level = new LevelData ("test_ratio");
			Assert.Equal (1.5f, level.ratioSize);
			Assert.Equal (new int[] { 50, 90, 200 }, new int[] { level.numberNoteStar1, level.numberNoteStar2, level.numberNoteStar3 });
			MusicNoteData note = (MusicNoteData)((ArrayList)level.listNotesPlay [0]) [0];
			Assert.True (note.isExtra);
			Assert.Equal (500f, note.noteLength);
			Assert.Equal (1f, new LevelData ("despacito").ratioSize);
		} finally {
			File.Delete (file);
		}
	}

	[Fact]
	public void notesRewindToTheFirstSequenceAtOrAfterATime ()
	{
		MusicController music = new MusicController ("despacito", null);
		// Reading despacito to its end leaves the index at 4. Rewinding to time 1 sets it to 2,
		// whose next notes start with id 67, and rewinding to 0 sets it back to 0.
		while (music.getNextNotes (10f) != null) {
		}
		Assert.Equal (4, music.indexNotesPlay);
		music.resetListNotesPlayAfterTime (1f);
		Assert.Equal (2, music.indexNotesPlay);
		Assert.Equal (67, ((MusicNoteData)music.getNextNotes (1.5f) [0]).id);
		music.resetListNotesPlayAfterTime (0f);
		Assert.Equal (0, music.indexNotesPlay);
		Assert.Equal (music.levelData.listNotes [0], music.getNextNotes () ["length"]);
	}

	[Fact]
	public void roundEndsFasterWithItsNoticeAndTheNotesRewound ()
	{
		boot ();
		play ();
		GameConfig.AUTO_PLAY = true;
		run ("click btnStartGame");
		// With AUTO_PLAY, frames run until four boxes have passed, capped at 600. The notice must
		// then read Round 2 with speed boxSpeed / 5, note 60 must have played twice in all, and
		// startNextRound must put Line_1 back at x 0.
		for (int i = 0; i < 600 && game.numBoxPass < 4; i++)
			EngineHost.RunFrame ();
		run ("wait 0.1");
		Assert.True (game.boxSpeed > GameController.DEFAULT_BOX_SPEED);
		Assert.Equal ("Round 2\n\nSpeed x" + game.boxSpeed / 5f, text ("numRoundText"));
		Assert.Equal (2, output.FindAll (l => l == "sound note 60 pitch 1 volume 0.5").Count);
		run ("click WorldGame startNextRound", "wait 0.1");
		Assert.Equal (0f, find ("Line_1").transform.localPosition.x);
	}

	[Fact]
	public void gameSceneWithoutTheMenuStartsItsOwnSong ()
	{
		// Clears GameStatic.ins and loads Game directly. The scene must then start despacito
		// itself and print no stack trace mentioning GameController.
		GameStatic.ins = null;
		EngineHost.LoadScene ("Game");
		EngineHost.RunSeconds (0.5f);
		Assert.Equal ("despacito", game.musicController.levelData.songID);
		Assert.DoesNotContain (output, l => l.Contains ("at GameController"));
	}

	[Fact]
	public void resultUnlocksTheNextSongOnlyWhenEarnedAndRevivalIsOfferedTwice ()
	{
		PlayerPrefs.SetInt ("setup_song_data_version", 6);
		boot ();
		play ();
		MainUI ui = GameStatic.ins.getMainUI ();
		// Calls showGameOver directly. Faded with 1 star, then with 2 stars after Alone's ad count
		// is set to 3, unlocks nothing. Alone with 3 stars unlocks Sing Me To Sleep once, while a
		// repeat or Half unlocks nothing. Once numberRevival is 2, the result screen is shown
		// instead of the dialog.
		ui.showGameOver ("Faded", 40, 1, "alan-walker_faded", 5, 2);
		Assert.Equal ("", ui.unlockSongID);
		GameStatic.ins.setNumberAdsOfSong ("alan-walker_alone", 3);
		ui.showGameOver ("Faded", 40, 2, "alan-walker_faded", 5, 2);
		Assert.Equal ("", ui.unlockSongID);
		ui.showGameOver ("Alone", 40, 3, "alan-walker_alone", 5, 2);
		Assert.Equal ("alan-walker_sing-me-to-sleep", ui.unlockSongID);
		ui.unlockSongID = "";
		ui.showGameOver ("Alone", 40, 3, "alan-walker_alone", 5, 2);
		Assert.Equal ("", ui.unlockSongID);
		ui.showGameOver ("Half", 40, 3, "tokyo-ghoul_half", 5, 2);
		Assert.Equal ("", ui.unlockSongID);
		Assert.True (ui.gameResult.isShowRevivalDialog ());
		GameStatic.ins.numberRevival = 2;
		ui.gameResult.hideRevivalDialog ();
		ui.showGameOver ("Faded", 40, 3, "alan-walker_faded", 5, 3);
		Assert.False (ui.gameResult.isShowRevivalDialog ());
		Assert.True (ui.gameResult.isShowGameResult ());
	}

	[Fact]
	public void bestScoreAndStarsOnlyRise ()
	{
		// A score is kept per song and mode and only replaced by a higher one, so mode 1 stays 0.
		// A star save of 5 reads back as 3.
		Assert.True (GameStatic.saveHighScore ("s", 2, 50));
		Assert.False (GameStatic.saveHighScore ("s", 2, 40));
		Assert.Equal (50, GameStatic.getHighScore ("s", 2));
		Assert.Equal (0, GameStatic.getHighScore ("s", 1));
		Assert.True (GameStatic.saveHighScoreStar ("s", 5));
		Assert.Equal (3, GameStatic.getHighScoreStar ("s"));
		Assert.False (GameStatic.saveHighScoreStar ("s", 2));
	}

	[Fact]
	public void failedRewardedAdFallsBackToTheResult ()
	{
		boot ();
		play ();
		die ();
		// A failed rewarded ad logs "no rewarded ad", closes the dialog for the result screen, and
		// leaves numberRevival at 0.
		AdsManager.ins.failRewardedAds = true;
		run ("click reviveButton");
		Assert.True (printed ("ad: no rewarded ad"));
		Assert.Null (find ("revivalDialog"));
		Assert.NotNull (find ("resultScreen"));
		Assert.Equal (0, GameStatic.ins.numberRevival);
	}

	[Fact]
	public void backKeyQuitsFromTheMenuOfAFreshRun ()
	{
		boot ();
		run ("key Escape");
		Assert.True (EngineHost.QuitRequested);
	}

	[Fact]
	public void cameraOffsetIsTheSameInEveryGame ()
	{
		boot ();
		play ();
		// Plays, returns to the menu and plays again; the two logged DIS X OFFSET lines must be
		// identical.
		run ("click LoadingScene loadMain", "wait 1");
		play ();
		string[] offsets = output.FindAll (l => l.StartsWith ("log: DIS X OFFSET")).ToArray ();
		Assert.Equal (2, offsets.Length);
		Assert.Equal (offsets [0], offsets [1]);
	}

	[Fact]
	public void starMarkerStandsOnItsBox ()
	{
		boot ();
		play ();
		Vector3 star = find ("starObj").transform.position;
		// The line box numbered numberNoteStar3 must have starObj's x and z within half its width
		// and depth of its centre.
		Transform box = find ("Line_" + game.musicController.levelData.numberNoteStar3).transform;
		Assert.InRange (star.x, box.position.x - box.localScale.x / 2, box.position.x + box.localScale.x / 2);
		Assert.InRange (star.z, box.position.z - box.localScale.z / 2, box.position.z + box.localScale.z / 2);
	}
}
