/*
 * Drives the menu and in-game HUD. Start builds either the song list or the difficulty picker,
 * depending on the current screen. The public methods update the counters, show game over and move
 * between the menu and the game. Game over saves the scores, opens the result or revival dialog,
 * fetches the leaderboard rank asynchronously and may queue the next song for unlocking.
 * checkAndShowUnlockSong later presents that song and playUnlockSong starts it. The song tabs and
 * the scrollbar stay in step through selectListSong, and the difficulty picker locks after one
 * choice until initSelectGameModeUI resets it.
 */
using UnityEngine;
using GameSparks.Api.Messages;
using GameSparks.Core;

using UnityEngine.UI;
using DG.Tweening;

public class MainUI : MonoBehaviour {
	public NumberRunning scoreResultNum;
	public NumberRunning highScoreResultNum;

	public Animator scoreAnim;
	public Animator highScoreAnim;
	public Animator numberBallAnim;
	public Animator numberDiamondAnim;

	public GameObject mainMenu;
	public GameObject mainMenuBack;
  	public GameObject btnPause;
 	public GameObject bottomInfo;
 	public GameObject removeAdsButton;
 	public GameObject unlockSongScreen;
	public GameObject btnStartGame;
	public GameObject mainCamera;
	public GameObject uiCamera;
	

	public Text scoreText;
 	public Text highScoreText;
	public Text numberBallText;
	public Text numberDiamondText;
	public Text musicSettingText;
    public Text soundSettingText;

    public Text nameSongBottom;
    public Text highScoreBottom;
    public Text unlockSongNameText;

    

    public Image imgBtnEasy;
    public Image imgBtnNormal;
    public Image imgBtnHard;

    

    public TabHeader tabAllSongs;
    public TabHeader tabFavoriteSongs;
    public Scrollbar scrollbar;

    public string unlockSongID = string.Empty;

    public RatePopup ratePopup;

    public GameResult gameResult;
    public SongUI mainSongUI;

    public ListSongController listSongController;

    /// <summary>
    /// Starts at -1, which neither handled tab uses, so the first selectListSong call always loads
    /// a list.
    /// </summary>
    private int lastTab = -1;
    /// <summary>
    /// Set once a difficulty is picked, and blocks further picks until initSelectGameModeUI clears
    /// it.
    /// </summary>
    private bool isSelectedMode;
	
	// Use this for initialization
	void Start () {
		// The main menu screen builds the song list, while the game screen shows the difficulty
		// picker instead.
		if(GameStatic.ins.currentScreen == GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN) {
            // Dragging the scrollbar past its midpoint switches tabs through ValueChangeCheck.
            scrollbar.onValueChanged.AddListener((float a) => {
                
                ValueChangeCheck();

            });
			Debug.Log("Is remove ads " + GameStatic.ins.isRemoveAds());
			// Hidden whatever the logged flag says; RemoveAdsFail is what shows it again.
			removeAdsButton.SetActive(false);

            selectListSong(1);

            // The flag stops later Start runs from loading ads again while it stays set.
            if(GSM.isLogin && !GameStatic.ins.isShowedMyAds) {
				GameStatic.ins.getAdsModule().loadAds();
				GameStatic.ins.isShowedMyAds = true;
			}
		} else if(GameStatic.ins.currentScreen == GameStatic.GAME_SCREEN.GAME_SCREEN) {
			initSelectGameModeUI();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void updateScore(int score, bool hasAnim = true) {
        scoreText.text = score + string.Empty;

        // A score of 0 updates the text without the pulse animation.
        if(score > 0 && hasAnim) {
            scoreAnim.Play("ScoreAnimation");
        }
    }

    public void updateHighScore(int number, bool hasAnim = true) {
        highScoreText.text = number + string.Empty;


    }

    public void updateNumberBall(int numberBall, bool hasAnim = false) {
        // Shown as a multiplier, e.g. 5 becomes "x5".
        numberBallText.text = "x" + numberBall;
        if(hasAnim) {
            numberBallAnim.Play("ScoreAnimation");
        }
    }

    public void updateNumberDiamond(int numberDiamond, bool hasAnim = false) {
        numberDiamondText.text = "x" + numberDiamond;
        if(hasAnim) {
            numberDiamondAnim.Play("ScoreAnimation");
        }
    }

    public void showGameOver(string song, int score, int star, string songId, float speed, int gameMode) {

		// Turns off the game camera and turns on the UI camera for the result dialogs.
		mainCamera.SetActive(false);
		uiCamera.SetActive(true);

        // Saved before the dialogs read getHighScore back, so they see the stored value after this
        // run.
        GameStatic.saveHighScore(songId, gameMode, score);
        GameStatic.saveHighScoreStar(songId, star);

        // While numberRevival is 0 or 1 the revival dialog opens; at 2 or more the final result is
        // shown.
        if(GameStatic.ins.numberRevival < 2) {
			gameResult.showRevivalDialog(song, score, GameStatic.getHighScore(songId, gameMode), star, speed, gameMode);
		} else {
			gameResult.showGameResult(song, score, GameStatic.getHighScore(songId, gameMode), star, speed, gameMode);
		}

        // The reply arrives asynchronously, so the rank text fills in after the dialog is already
        // open, and only if the reply is non-null.
        GSM.sendHighScore(songId, gameMode, score, star, (GSData data) => {
			if (data != null) {

				// The rank fields sit two "data" levels deep in the reply.
				GSData dataPrivate = data.GetGSData("data").GetGSData("data");
				int rank = (int)dataPrivate.GetInt("rank");
				int lastRank = (int)dataPrivate.GetInt("last_rank");
				int total = (int)dataPrivate.GetInt("total_rank");
				gameResult.updateRankText(rank, lastRank, total);
			}

		});
		
		// Two or more stars can queue the next song for unlocking, but only if it is still locked,
		// has under two stars and fewer than three recorded ads. For example, a next song with 1
		// star and 2 ads qualifies.
		if(star >= 2) {
			Song nextSong = GameStatic.ins.getNextSong(songId);
			if(nextSong != null && !GameStatic.ins.isSongUnlock(nextSong.id)) {
				int highScoreStar = GameStatic.getHighScoreStar(nextSong.id);
				if(highScoreStar < 2 && GameStatic.ins.getNumberAdsOfSong(nextSong.id) < 3) {
					// Kept until hideUnlockSongScreen clears it; checkAndShowUnlockSong reads it
					// to show the unlock screen.
					unlockSongID = nextSong.id;
					GameStatic.ins.setSongStatus(unlockSongID, 1);
				}
			}
        }
    }

    /// <summary>
    /// Returns to the menu within the same scene and sets the game controller back to PREPARING.
    /// </summary>
    public void showMainMenu() {
        GameSounds.ins.playMenuMusic();

        mainMenu.SetActive(true);
        mainMenuBack.SetActive(true);

        // Does nothing when tab 1 is already the last selected tab.
        selectListSong(1);
        GameStatic.ins.getGameController().gameState = GameController.GAME_STATE.PREPARING;

        GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN;
    }

    public void loadMainMenu() {
		GameSounds.ins.playButtonClick();
		LoadingScene.loadingScreen.loadMain();
	}

	public void prepareStartGame() {
		mainCamera.SetActive(true);
		uiCamera.SetActive(false);
		mainMenu.SetActive(true);
		// After 1.5 s the start button pops in, scaling from zero to full size over 0.3 s.
		StartCoroutine(StartCoroutineFunction.playFunctionAfterTime(1.5f, () => {
            btnStartGame.transform.localScale = Vector3.zero;
            btnStartGame.SetActive(true);
            btnStartGame.transform.DOScale(1, 0.3f);
        }));
	}

    public void hideMainMenu() {
        mainMenu.SetActive(false);
        // The difficulty buttons are hidden too, but only when the start button exists.
        if(btnStartGame != null) {
            btnStartGame.SetActive(false);
            hideSelecteModeButton();
        }
    }

    public void checkAndShowUnlockSong() {
        Debug.Log("unlockSongID :: " + unlockSongID);
        // Nothing is shown when no song has been queued by showGameOver, or when the ID matches no
        // song.
        if(!unlockSongID.Equals(string.Empty)) {
            Song currentSong = GameStatic.ins.getSongByID(unlockSongID);

            if(currentSong != null) {

                unlockSongNameText.text = currentSong.songName;
                unlockSongScreen.SetActive(true);
                // The scale is zeroed after activation so the 0.5 s tween grows the screen from
                // nothing.
                unlockSongScreen.transform.localScale = Vector3.zero;
                unlockSongScreen.transform.DOScale(Vector3.one, 0.5f);
                GameSounds.ins.playNewSong();

            }
        }
    }

    public void hideUnlockSongScreen(bool hasSound = false) {
        unlockSongScreen.SetActive(false);
        // Clearing the ID stops checkAndShowUnlockSong from showing the screen again.
        unlockSongID = string.Empty;
        if(hasSound) {
            GameSounds.ins.playButtonClick();
        }
        

        // Resets currentSongIndex to -1 on the shared state.
        GameStatic.ins.currentSongIndex = -1;
    }

    public void playUnlockSong(bool hasSound = false) {
        // Must run before hideUnlockSongScreen, which clears unlockSongID; swapping the two would
        // pass the cleared ID.
        loadNewGame(unlockSongID, true);
        hideUnlockSongScreen(false);
        gameResult.hideGameResult();
        if(hasSound) {
            GameSounds.ins.playButtonClick();
        }
        
    }

    public void loadNewGame(string songID, bool forceLoad = false) {
		GameStatic.ins.isFirstTime = false;
        // The song ID is stored on the shared state before the game scene loads, and forceLoad is
        // passed through unchanged.
        GameStatic.ins.currentSongID = songID;
        LoadingScene.loadingScreen.loadSceneGame(forceLoad);
    }

    public void loadOldGame() {
       
        hideMainMenu();
        // Resumes through the game controller rather than reloading the scene, unlike loadNewGame.
        GameStatic.ins.getGameController().loadOldGame();
        GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.GAME_SCREEN;
        GameStatic.ins.isFirstTime = false;
    }

    public static void openStore() {
        Application.OpenURL("google.com");
        
    }

    public void quitGame() {
        Application.Quit();
    }

    public void showTutorial() {
        GameStatic.setTutorial(1);
        GameStatic.ins.tutorial.show();
    }

    public void showLeaderBoard() {
        // When not connected it only starts a reconnect, and the leaderboard does not open on this
        // tap.
        if(GameStatic.IsConnectedGooglePlayService) {
            Debug.Log("Show LeaderBoard");
            Social.ShowLeaderboardUI();
        } else {
            Debug.Log("Unable connect to google play service, will connect again");
            GameStatic.ConnectToGooglePlayService();
        }
        
    }

    public void toggleMusicSetting() {
        // Inverts the saved setting and persists it, then updates the label and the audio to
        // match.
        bool val = !GameStatic.isMusicEnale();
        GameStatic.saveMusicSetting(val);
        
        musicSettingText.text = val ? "Music: On" : "Music: Off";
        GameSounds.ins.setMusic(val);
    }

    public void toggleSoundSetting() {
        bool val = !GameStatic.isSoundEnale();
        GameStatic.saveSoundSetting(val);

        soundSettingText.text = val ? "Sound: On" : "Sound: Off";
        GameSounds.ins.setSound(val);
    }

    public void increaseSpeed() {
        // Doubles Unity's time scale, which speeds up everything driven by scaled time.
        Time.timeScale = 2;
    }

    public void RemoveAdsFail() {
    	// Shows the button again so it can be tapped once more.
    	removeAdsButton.SetActive(true);
    }

    public void RemoveAdsSuccess(string transID) {
    	// The flag is saved before the ads manager is told, and that call is skipped when no
    	// instance exists.
    	GameStatic.ins.setRemoveAdsFlag(1);
		removeAdsButton.SetActive(false);

		if(AdsManager.ins != null) {
			AdsManager.ins.RemoveAdsSuccess();
		}

		// Logs the purchase with zero amounts.
		GameStatic.logBuyCoin("com.dancing.line.usuk.remove_ads",0,0, string.Empty, false);
	}

    public void selectListSong(int tab) {

        // Guards against re-entry. Setting scrollbar.value below raises onValueChanged, which
        // calls back here with the same tab and stops at this check.
        if(tab == lastTab) {
            return;
        }

        // Assigned before the scrollbar moves so that the re-entrant call sees the new tab.
        lastTab = tab;

        // Tab 1 pairs with scrollbar value 0 and tab 2 with 1, matching the 0.5 split in
        // ValueChangeCheck. Any other tab number changes only lastTab.
        if(tab == 1) {
            tabAllSongs.setActive(true);
            tabFavoriteSongs.setActive(false);
            listSongController.loadListSong(ListSongController.ALL_SONGS);
            scrollbar.value = 0;
        } else if(tab == 2) {
            tabAllSongs.setActive(false);
            tabFavoriteSongs.setActive(true);
            listSongController.loadListSong(ListSongController.FAVOURITE_SONGS);
             scrollbar.value = 1;
        }
    }

    public void selectGameMode(int mode) {

        

        // Ignores taps once a mode is picked, and taps on the mode already saved as last; in that
        // case isSelectedMode stays false.
        if(isSelectedMode || mode == GameStatic.getLastGameMode()) {
            return;
        }

        if(mode == GameController.GAME_MODE_EASY) {
            imgBtnEasy.DOColor(GameConfig.mainColor, 0.5f);
            imgBtnNormal.gameObject.SetActive(false);
            imgBtnHard.gameObject.SetActive(false);

            imgBtnEasy.transform.DOLocalMoveX(0, 0.5f);
        } else if(mode == GameController.GAME_MODE_NORMAL) {
            imgBtnNormal.DOColor(GameConfig.mainColor, 0.5f);
            imgBtnEasy.gameObject.SetActive(false);
            imgBtnHard.gameObject.SetActive(false);

            imgBtnNormal.transform.DOLocalMoveX(0, 0.5f);
        } else {
            imgBtnHard.DOColor(GameConfig.mainColor, 0.5f);
            imgBtnEasy.gameObject.SetActive(false);
            imgBtnNormal.gameObject.SetActive(false);

            imgBtnHard.transform.DOLocalMoveX(0, 0.5f);
        }

        // For every mode, the start button shrinks away, the pick is locked and saved, and then
        // the controller is told.
        btnStartGame.transform.DOScale(0, 0.5f);
        isSelectedMode = true;
        GameStatic.setLastGameMode(mode);
        
        GameStatic.ins.getGameController().selectMode(mode);
    }

    public void showSelectModeButton() {
        imgBtnEasy.gameObject.SetActive(true);
        imgBtnNormal.gameObject.SetActive(true);
        imgBtnHard.gameObject.SetActive(true);
    }

    public void hideSelecteModeButton() {
        imgBtnEasy.gameObject.SetActive(false);
        imgBtnNormal.gameObject.SetActive(false);
        imgBtnHard.gameObject.SetActive(false);
    }

    public void initSelectGameModeUI() {
        isSelectedMode = false;
        int lastGameMode = GameStatic.getLastGameMode();
        showSelectModeButton();

        // Puts the buttons back at x = -370, 0 and 370, keeping y and z, which undoes the slide to
        // centre done by selectGameMode.
        imgBtnEasy.transform.localPosition = new Vector3(-370, imgBtnEasy.transform.localPosition.y, imgBtnEasy.transform.localPosition.z);
        imgBtnNormal.transform.localPosition = new Vector3(0, imgBtnNormal.transform.localPosition.y, imgBtnNormal.transform.localPosition.z);
        imgBtnHard.transform.localPosition = new Vector3(370, imgBtnHard.transform.localPosition.y, imgBtnHard.transform.localPosition.z);

        // Highlights the saved mode; any value other than easy or normal highlights hard.
        if(lastGameMode == GameController.GAME_MODE_EASY) {
            imgBtnEasy.color = GameConfig.mainColor;
            imgBtnNormal.color = GameConfig.disableColor;
            imgBtnHard.color = GameConfig.disableColor;
        } else if(lastGameMode == GameController.GAME_MODE_NORMAL) {
            imgBtnEasy.color = GameConfig.disableColor;
            imgBtnNormal.color = GameConfig.mainColor;
            imgBtnHard.color = GameConfig.disableColor;
        } else {
            imgBtnEasy.color = GameConfig.disableColor;
            imgBtnNormal.color = GameConfig.disableColor;
            imgBtnHard.color = GameConfig.mainColor;
        }
    }

    private void ValueChangeCheck()
     {
         // A value above half selects tab 2. For example, 0.7 gives 2, while exactly 0.5 gives 1.
         selectListSong(scrollbar.value > 0.5 ? 2 : 1);
     }

     public void OpenDevSite() {
        Application.OpenURL(GameConfig.DEV_URL);
     }
}
