// One test a job of ../shared/JOBS.md, through the scripts as the example joins them.
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using Xunit;

public class JobTests : GameTest
{
	/// <summary>
	/// Samples the bar a quarter second into loading. Its width must lie strictly between 0 and the
	/// full 730 it reaches later, and the menu canvas must not exist yet. Half a second on, the bar
	/// is full, the menu exists and the current screen is the main menu.
	/// </summary>
	[Fact]
	public void bootLoadsTheMenuWhileTheBarFollows ()
	{
		EngineHost.LoadScene ("Loading");
		run ("wait 0.25");
		float half = find ("LoadingBar").GetComponent<Image> ().rectTransform.sizeDelta.x;
		Assert.InRange (half, 1f, 729f);
		Assert.Null (find ("CanvasMainUI"));
		run ("wait 0.5");
		Assert.Equal (730f, find ("LoadingBar").GetComponent<Image> ().rectTransform.sizeDelta.x);
		Assert.NotNull (find ("CanvasMainUI"));
		Assert.Equal (GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN, GameStatic.ins.currentScreen);
	}

	[Fact]
	public void songListShowsRowsNoticeTabsAndKeepsItsPlace ()
	{
		// Seeds saved preferences before boot so the list starts from a known state: the data
		// version key, Faded unlocked with one best star, and Alone marked as favourite.
		PlayerPrefs.SetInt ("setup_song_data_version", 6);
		PlayerPrefs.SetInt ("unlock_song_alan-walker_faded", 1);
		PlayerPrefs.SetInt ("high_score_star_alan-walker_faded", 1);
		PlayerPrefs.SetInt ("favorite_song_alan-walker_alone", 1);
		boot ();
		// Cell_0 shows index 1 and Cell_2 shows 2, so the numbering skips Cell_1, which is the
		// notice row checked below.
		Assert.Equal ("1", text ("Cell_0", "indexTxt"));
		Assert.Equal ("Faded", text ("Cell_0", "songNameTxt"));
		Assert.Equal ("Alan Walker", text ("Cell_0", "singerTxt"));
		Assert.True (find ("Cell_0").transform.Find ("starContainer/star1").gameObject.activeSelf);
		Assert.False (find ("Cell_0").transform.Find ("starContainer/star2").gameObject.activeSelf);
		Assert.NotNull (find ("Cell_1").transform.Find ("noticeText"));
		Assert.Equal ("2", text ("Cell_2", "indexTxt"));
		// Alone is still locked: its row shows the x3 counter on the unlock button and hides the
		// play button.
		Assert.Equal ("x3", text ("Cell_2", "unlockButton/numAdsRemainText"));
		Assert.False (find ("Cell_2").transform.Find ("playButton").gameObject.activeSelf);

		// Tab 2 is expected to list only the marked favourites, so Alone is the single row and
		// Cell_1 no longer exists.
		run ("click CanvasMainUI selectListSong 2");
		Assert.Equal ("Alone", text ("Cell_0", "songNameTxt"));
		Assert.Null (find ("Cell_1"));
		// Moving the Scrollbar to 0 is expected to bring back the full list, with Faded first
		// again.
		run ("click Scrollbar set_value 0");
		Assert.Equal ("Faded", text ("Cell_0", "songNameTxt"));

		// With the slider halfway down, the first shown row is past index 100. Playing the row
		// after it and coming back to the menu must reopen the list with that played row first, so
		// the place survives the scene loads.
		run ("wait 2", "click VerticalSlider set_value 0.5");
		EnhancedScroller scroller = find ("SongList").GetComponent<EnhancedScroller> ();
		int first = scroller.StartDataIndex;
		Assert.True (first > 100);
		Assert.Equal (0.5f, scroller.GetScrollRect ().verticalNormalizedPosition);
		run ("click Cell_" + (first + 1) + " Play", "wait 1", "click LoadingScene loadMain", "wait 1");
		Assert.Equal (first + 1, find ("SongList").GetComponent<EnhancedScroller> ().StartDataIndex);

		// Marks ten more songs as favourite, then expects the favourite tab to open at index 0 and
		// not at the place kept for the full list.
		for (int i = 2; i < 12; i++)
			PlayerPrefs.SetInt ("favorite_song_" + ListSongController.listSongIds [i], 1);
		run ("click CanvasMainUI selectListSong 2", "wait 2.5");
		Assert.Equal (0, find ("SongList").GetComponent<EnhancedScroller> ().StartDataIndex);
	}

	/// <summary>
	/// One button toggles: the first press stores Faded as favourite with a success toast, and the
	/// second press removes it with its own toast text.
	/// </summary>
	[Fact]
	public void favouriteIsMarkedAndUnmarkedWithAToast ()
	{
		boot ();
		run ("click Cell_0 toggleLikeSong");
		Assert.True (GameStatic.ins.isFavoriteSong ("alan-walker_faded"));
		Assert.Equal ("Add to favorite success!", text ("ToastText"));
		run ("click Cell_0 toggleLikeSong");
		Assert.False (GameStatic.ins.isFavoriteSong ("alan-walker_faded"));
		Assert.Equal ("Remove from favorite!", text ("ToastText"));
	}

	/// <summary>
	/// With ads set to fail, a press only shows the no-ads toast, since two good ads then bring the
	/// counter from x3 to x1. Those two ads leave Alone locked; the third unlocks it, and a second
	/// later the unlock text names it.
	/// </summary>
	[Fact]
	public void threeRewardedAdsUnlockASongOrAToastSaysNone ()
	{
		PlayerPrefs.SetInt ("setup_song_data_version", 6);
		boot ();
		AdsManager.ins.failRewardedAds = true;
		run ("click Cell_2 viewAdsToUnlock");
		Assert.Equal ("No ads avaiable now! Please try later!", text ("ToastText"));
		AdsManager.ins.failRewardedAds = false;
		run ("click Cell_2 viewAdsToUnlock", "click Cell_2 viewAdsToUnlock");
		Assert.Equal ("x1", text ("Cell_2", "unlockButton/numAdsRemainText"));
		Assert.False (GameStatic.ins.isSongUnlock ("alan-walker_alone"));
		run ("click Cell_2 viewAdsToUnlock", "wait 1");
		Assert.True (GameStatic.ins.isSongUnlock ("alan-walker_alone"));
		Assert.Equal ("Alone", text ("unlockSongNameText"));
	}

	/// <summary>
	/// Cell_3 starts The Spectre. Its built track has walls and numbered line boxes, and Line_1's
	/// width comes from row 1 of MAP_SIZE_BY_PERCENT. After game mode 1 is chosen, the track is
	/// rebuilt with row 0's width and imgBtnHard no longer exists.
	/// </summary>
	[Fact]
	public void startingASongBuildsItsTrackAndModesRebuildIt ()
	{
		boot ();
		play ("Cell_3");
		Assert.Equal ("alan-walker_the-spectre", game.musicController.levelData.songID);
		Assert.NotNull (find ("WallLeft_1"));
		Assert.NotNull (find ("WallRight_2"));
		Assert.Equal (new Vector3 (1, 1, 1), find ("btnStartGame").transform.localScale);
		Assert.Equal (GameConfig.MAP_SIZE_BY_PERCENT [1, 0], find ("Line_1").transform.localScale.x);
		Assert.Equal (2f, find ("Line_1").transform.localPosition.y, 3);
		run ("click CanvasMainUI selectGameMode 1", "wait 2");
		Assert.Equal (GameConfig.MAP_SIZE_BY_PERCENT [0, 0], find ("Line_1").transform.localScale.x);
		Assert.Null (find ("imgBtnHard"));
	}

	[Fact]
	public void playingTurnsOnTapPlaysNotesLightsStarsAndFollows ()
	{
		boot ();
		play ();
		Vector3 camera = find ("Main Camera").transform.position;
		// Starts, waits 0.9 s and taps once. The game must be playing and the start button and
		// mode image gone. The ball must be past x -0.5, notes 60 and 64 must have played at
		// volume 0.5, and currentStar must be 2. The camera must also have moved from where it
		// stood before the start.
		run ("click btnStartGame", "wait 0.9", "tap", "wait 0.3");
		Assert.Equal (GameController.GAME_STATE.PLAYING, game.gameState);
		Assert.Null (find ("btnStartGame"));
		Assert.Null (find ("imgBtnNormal"));
		Assert.True (find ("Ball").transform.position.x < -0.5f);
		Assert.True (printed ("sound note 60 pitch 1 volume 0.5"));
		Assert.True (printed ("sound note 64 pitch 1 volume 0.5"));
		Assert.True (find ("starImg").activeSelf);
		Assert.Equal (2, game.currentStar);
		Assert.NotEqual (camera, find ("Main Camera").transform.position);
	}

	/// <summary>
	/// Faded ends at 25%: the revival dialog asks for 75%, and the best score of 25 and 2 stars are
	/// saved before any choice is made.
	/// </summary>
	[Fact]
	public void fallingOffOffersRevivalThenShowsTheResultAndUnlocksTheNextSong ()
	{
		PlayerPrefs.SetInt ("setup_song_data_version", 6);
		PlayerPrefs.SetInt ("unlock_song_alan-walker_faded", 1);
		boot ();
		play ();
		die ();
		Assert.True (find ("revivalDialog").activeSelf);
		Assert.Equal ("Need 75%", text ("dialogCurrentScoreText"));
		Assert.Equal (25, GameStatic.getHighScore ("alan-walker_faded", 2));
		Assert.Equal (2, GameStatic.getHighScoreStar ("alan-walker_faded"));
		// The countdown is still shown after 10 s and gone by 20.5 s, which leaves the result
		// screen. After 1.5 s more, the second star shows, Alone is unlocked, and playUnlockSong
		// loads it.
		run ("wait 10");
		Assert.InRange (int.Parse (text ("timeRemainCountDown")), 8, 11);
		run ("wait 10.5");
		Assert.Null (find ("revivalDialog"));
		Assert.Equal ("Faded", text ("songNameText"));
		Assert.Equal ("Complete 25%", text ("currentScoreText"));
		Assert.Equal ("Best 25%", text ("highScoreText"));
		Assert.Equal ("Speed: x1", text ("speedText"));
		Assert.Equal ("Normal Mode", text ("gameModeText"));
		run ("wait 1.5");
		Assert.NotNull (find ("star2"));
		Assert.True (GameStatic.ins.isSongUnlock ("alan-walker_alone"));
		Assert.Equal ("Alone", text ("unlockSongNameText"));
		run ("click CanvasMainUI playUnlockSong", "wait 2.5");
		Assert.Equal ("alan-walker_alone", game.musicController.levelData.songID);
	}

	[Fact]
	public void rewardedAdRevivesOnTheLastBoxAndResumesTheMusic ()
	{
		boot ();
		play ();
		die ();
		// Reviving through a rewarded ad must put the ball on the player's lastBoxBase. Its x is
		// the box's x plus half its width, less 0.25; its z matches the box, and music time goes
		// back to the box's startTime.
		BoxBase last = game.playerController.lastBoxBase;
		run ("click reviveButton");
		Assert.Null (find ("revivalDialog"));
		run ("wait 2");
		Assert.True (printed ("ad: rewarded ad played"));
		Assert.Equal (1, GameStatic.ins.numberRevival);
		Vector3 ball = find ("Ball").transform.localPosition;
		Assert.Equal (last.transform.localPosition.x + last.transform.localScale.x / 2 - 0.25f, ball.x, 3);
		Assert.Equal (last.transform.localPosition.z, ball.z, 3);
		Assert.Equal (last.startTime, game.currentTimeMusic);
		run ("wait 19");
		Assert.Null (find ("revivalDialog"));
		Assert.Null (find ("resultScreen"));
		// Only lines printed after this point count, so note 64 must come from the new start and
		// not from the first run.
		int played = output.Count;
		run ("click btnStartGame", "wait 0.5");
		Assert.Contains ("sound note 64 pitch 1 volume 0.5", output.GetRange (played, output.Count - played));
	}

	/// <summary>
	/// Each Escape goes back one layer: from the revival dialog to the result screen, then to the
	/// main menu with the song list, and from the menu it asks the engine to quit.
	/// </summary>
	[Fact]
	public void backKeyClosesRevivalThenResultThenQuitsFromTheMenu ()
	{
		boot ();
		play ();
		die ();
		run ("key Escape");
		Assert.Null (find ("revivalDialog"));
		Assert.NotNull (find ("resultScreen"));
		run ("key Escape", "wait 1");
		Assert.Equal (GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN, GameStatic.ins.currentScreen);
		Assert.NotNull (find ("SongList"));
		run ("key Escape");
		Assert.True (EngineHost.QuitRequested);
	}

	/// <summary>
	/// Ball 1 costs 100. With no diamonds, selecting it only logs a message. With 150 it leaves 50,
	/// shows that balance, and moves the Selected label from ball 0 to ball 1.
	/// </summary>
	[Fact]
	public void ballStoreSellsForDiamondsAndSelects ()
	{
		boot ();
		run ("click BallStore showSelectedBallMenu");
		Assert.Equal ("Selected", text ("BallSelected0", "selectedText"));
		Assert.Equal ("Locked", text ("BallSelected1", "selectedText"));
		Assert.Equal ("100", text ("BallSelected1", "priceObj/priceText"));
		run ("click BallSelected1 selectBall");
		Assert.True (printed ("log: Not enough diamond!"));
		Assert.False (GameStatic.isUnlockBall (1));
		GameStatic.addDiamond (150);
		run ("click BallSelected1 selectBall");
		Assert.Equal (50, GameStatic.getNumDiamond ());
		Assert.Equal ("50", text ("diamondText"));
		Assert.Equal ("Selected", text ("BallSelected1", "selectedText"));
		Assert.Equal ("", text ("BallSelected0", "selectedText"));
		Assert.Equal (1, GameStatic.getBallSelected ());
	}

	/// <summary>
	/// With both settings off, the labels read Off, music volume drops to 0 and the click sound
	/// plays at volume 0. Turning music back on restores volume 1.
	/// </summary>
	[Fact]
	public void settingsMuteMusicAndSoundAndAreKept ()
	{
		boot ();
		run ("click CanvasMainUI toggleMusicSetting", "click CanvasMainUI toggleSoundSetting");
		Assert.Equal ("Music: Off", text ("musicSettingText"));
		Assert.Equal ("Sound: Off", text ("soundSettingText"));
		Assert.Equal (0f, GameSounds.ins.audioMusic.volume);
		Assert.False (GameStatic.isMusicEnale () || GameStatic.isSoundEnale ());
		run ("click Cell_0 Play");
		Assert.True (printed ("sound buttonClick pitch 1 volume 0"));
		run ("click CanvasMainUI toggleMusicSetting");
		Assert.Equal (1f, GameSounds.ins.audioMusic.volume);
	}

	/// <summary>
	/// After two nextStep presses the last description shows, and the third removes the Tutorial
	/// object. Showing the tutorial again starts at step 0.
	/// </summary>
	[Fact]
	public void tutorialStepsThroughThenHidesAndStartsOver ()
	{
		boot ();
		run ("click CanvasMainUI showTutorial");
		Assert.True (GameStatic.isTutorial ());
		Assert.Equal ("Tap to turn the ball at each corner", text ("currentDescription"));
		run ("click Tutorial nextStep", "click Tutorial nextStep");
		Assert.Equal ("Get two stars to unlock the next song", text ("currentDescription"));
		run ("click Tutorial nextStep");
		Assert.Null (find ("Tutorial"));
		run ("click CanvasMainUI showTutorial");
		Assert.Equal (0, GameStatic.ins.tutorial.currentStep);
	}

	/// <summary>
	/// IsConnectedGooglePlayService is false at the start of every test. The first press only signs
	/// in and sets it, and only the second press prints that the leaderboard was shown.
	/// </summary>
	[Fact]
	public void leaderboardSignsInThenShows ()
	{
		boot ();
		run ("click CanvasMainUI showLeaderBoard");
		Assert.False (printed ("leaderboard shown"));
		Assert.True (GameStatic.IsConnectedGooglePlayService);
		run ("click CanvasMainUI showLeaderBoard");
		Assert.True (printed ("leaderboard shown"));
	}

	[Fact]
	public void scoreUploadShowsARankThatComesBack ()
	{
		boot ();
		play ();
		// A canned server answer of rank 3 out of 1234 is set before dying. After Escape, the
		// result shows 3/1.234, with a dot grouping the thousands of the total.
		Dictionary<string, object> rank = new Dictionary<string, object> { { "rank", 3 }, { "last_rank", 9 }, { "total_rank", 1234 } };
		GSM.answerForTests = new GSData (new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "data", rank } } } });
		die ();
		run ("key Escape", "wait 1");
		Assert.Equal ("3/1.234", text ("rankTextRunning"));
	}

	/// <summary>
	/// logBuyCoin prints a server: line. A remove-ads success adds a second entry to the local JSON
	/// log, whose pack_id ends in .remove_ads, while the first entry keeps pack_1 and 250 coins. A
	/// later failure shows the remove-ads button again.
	/// </summary>
	[Fact]
	public void purchasesAreLoggedLocallyAsJsonAndSentOn ()
	{
		boot ();
		GameStatic.logBuyCoin ("pack_1", 100, 250, "t-1");
		Assert.Contains (output, l => l.StartsWith ("server:"));
		run ("click CanvasMainUI RemoveAdsSuccess t-2");
		Assert.True (GameStatic.ins.isRemoveAds ());
		Assert.False (find ("CanvasMainUI").GetComponent<MainUI> ().removeAdsButton.activeSelf);
		SimpleJSON.JSONArray log = GameStatic.getLogBuyCoinData ();
		Assert.Equal (2, log.Count);
		Assert.Equal ("pack_1", (string)log [0] ["pack_id"]);
		Assert.Equal (250, log [0] ["player_coin"].AsInt);
		Assert.EndsWith (".remove_ads", (string)log [1] ["pack_id"]);
		run ("click CanvasMainUI RemoveAdsFail");
		Assert.True (find ("CanvasMainUI").GetComponent<MainUI> ().removeAdsButton.activeSelf);
	}

	/// <summary>
	/// Runs without boot. Rebuilding from the level files must give one song per distinct id in
	/// listSongIds, and despacito comes out with an empty singer.
	/// </summary>
	[Fact]
	public void songDataIsRebuiltFromTheLevelFiles ()
	{
		SongData data = ScriptableObject.CreateInstance<SongData> ();
		ListSongController.UpdateNewSongData (ref data);
		Assert.Equal (new HashSet<string> (ListSongController.listSongIds).Count, data.listSong.Count);
		Assert.Equal ("Sing Me To Sleep", data.listSong [2].songName);
		Song despacito = data.listSong.Find (s => s.id == "despacito");
		Assert.Equal ("Despacito", despacito.songName);
		Assert.Equal ("", despacito.singer);
	}

	[Fact]
	public void linksOpenTheirAddresses ()
	{
		boot ();
		// Application.OpenURL prints "open url" plus the address, so the printed lines show which
		// two configured addresses were opened.
		run ("click CanvasMainUI OpenDevSite", "click GameStatic openStore");
		Assert.True (printed ("open url " + GameConfig.DEV_URL));
		Assert.True (printed ("open url " + GameConfig.GAME_URL));
	}

	[Fact]
	public void screenHelpersTintCountShakeAndToast ()
	{
		boot ();
		// One object carries several helpers. After 0.1 s the darker tint is applied and the
		// particles play. The counter runs from 0 to 5000 over 0.5 s and ends at 5.000, and a run
		// from 7 to 7 still calls its callback once. The toast is still up at 1.9 s and gone by
		// 2.1 s.
		GameObject obj = new GameObject ("Helpers");
		Image image = obj.AddComponent<Image> ();
		ColorConfig tint = obj.AddComponent<ColorConfig> ();
		tint.isMain = false;
		tint.isDarker = true;
		NumberRunning counter = obj.AddComponent<NumberRunning> ();
		counter.text = obj.AddComponent<Text> ();
		counter.isDotFormat = true;
		ShakeRandom shake = obj.AddComponent<ShakeRandom> ();
		shake.minTime = 0;
		shake.maxTime = 0.1f;
		ParticleSystem particles = obj.AddComponent<ParticleSystem> ();
		obj.AddComponent<PlayOnEnable> ();
		run ("wait 0.1");
		Assert.Equal (GameConfig.darkerColor, image.color);
		Assert.True (particles.isPlaying);
		counter.startRun (0, 5000, 0.5f);
		run ("wait 0.5");
		Assert.NotEqual (Quaternion.identity, obj.transform.localRotation);
		run ("wait 0.5");
		Assert.Equal ("5.000", counter.text.text);
		int calls = 0;
		counter.startRun (7, 7, 0.5f, () => calls++);
		run ("wait 0.1");
		Assert.Equal (1, calls);
		Assert.Equal ("7", counter.text.text);
		ToastManager.showToast ("hello", false);
		run ("wait 1.9");
		Assert.Equal ("hello", text ("ToastText"));
		run ("wait 0.2");
		Assert.Null (find ("ToastText"));
	}

	[Fact]
	public void debugKeysAndAutoPlay ()
	{
		// With DEBUG on, key C empties the diamonds and key S prints a screenshot line. Key A
		// during play keeps the ball's z fixed for a second while the game goes on. With AUTO_PLAY
		// instead, eight seconds pass more than eight boxes, and fewer than numBoxGen - 4 stay in
		// the pool's in-use list.
		GameConfig.DEBUG = true;
		boot ();
		PlayerPrefs.SetInt ("num_diamond", 5);
		run ("key C", "key S");
		Assert.Equal (0, GameStatic.getNumDiamond ());
		Assert.Contains (output, l => l.StartsWith ("screenshot "));
		play ();
		run ("click btnStartGame", "key A");
		float z = find ("Ball").transform.position.z;
		run ("wait 1");
		Assert.Equal (GameController.GAME_STATE.PLAYING, game.gameState);
		Assert.Equal (z, find ("Ball").transform.position.z);
		GameConfig.DEBUG = false;
		GameConfig.AUTO_PLAY = true;
		run ("click WorldGame startGame", "wait 8");
		Assert.Equal (GameController.GAME_STATE.PLAYING, game.gameState);
		Assert.True (game.numBoxPass > 8);
		Assert.True (game.boxSquarePool.listInUse.Count < game.numBoxGen - 4);
	}
}
