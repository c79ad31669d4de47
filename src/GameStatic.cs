/*
 * Holds game-wide state and persistence in one long-lived component. Awake keeps the first
 * instance in the static ins and destroys later copies, and Start marks the survivor to persist
 * across scene loads. Because of that, scene objects such as the main UI, game controller and ads
 * module are looked up by name on demand and cached. Most other methods wrap PlayerPrefs keys, and
 * each setter saves immediately, while getters supply a default when a key has never been written.
 * Update routes the Escape key according to currentScreen and the game-over dialogs.
 */
using UnityEngine;
using GameSparks.Api.Requests;
 
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine.Analytics;
using SimpleJSON;

public class GameStatic : MonoBehaviour
{

	public static bool IsConnectedGooglePlayService;

	public static GameStatic ins = null;

	public int currentSongIndex = -1;

	public string currentSongID = "despacito";

	public enum GAME_SCREEN
	{
		MAIN_MENU_SCREEN,
		GAME_SCREEN
	}

	public GAME_SCREEN currentScreen;

	private MainUI mainUI;

	private GameController gameController;

	private AdsModule adsPopup;

	public StoreController storeController;

	public Tutorial tutorial;

	public bool isFirstTime;

	public bool isShowedMyAds;

	public int numberRevival;

	public SongData songData;

	public GameObject toastPool;

	const string NUMBER_TIME_PLAY_GAME = "number_time_play_game";

	static System.Action<bool> fn;


	void Awake ()
	{
		// A duplicate that comes with a newly loaded scene passes its toastPool to the surviving
		// instance before destroying itself, so ins keeps the first instance but uses the latest
		// scene's pool.
		if (ins == null)
			ins = this;
		else {
			ins.toastPool = toastPool;
			DestroyImmediate (this.gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		isFirstTime = true;
		DontDestroyOnLoad (gameObject);
        
		// Fixes the visible world width: an orthographic camera shows 2 × size × aspect units
		// across, so this gives 6.25 units on any screen. At a 9:16 aspect (0.5625) the size
		// becomes about 5.56.
		Camera.main.orthographicSize = 3.125f / Camera.main.aspect;
	}

	// Update is called once per frame
	void Update ()
	{
		// Escape acts as back. During game over it first closes the revival dialog and shows the
		// result, then from the result screen loads the main menu; on the main menu it calls
		// quitGame.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (currentScreen == GAME_SCREEN.GAME_SCREEN) {
				if (getGameController ().gameState == GameController.GAME_STATE.GAME_OVER) {
					if (getMainUI ().gameResult.isShowRevivalDialog ()) {
						getMainUI ().gameResult.hideRevivalDialog ();
						getMainUI ().gameResult.showGameResult ();
					} else if (getMainUI ().gameResult.isShowGameResult ()) {
						LoadingScene.loadingScreen.loadMain ();
					}
				}
			}else if(currentScreen == GAME_SCREEN.MAIN_MENU_SCREEN){
				getMainUI ().quitGame ();
			}
		}


		// Debug shortcuts: C wipes every saved PlayerPrefs value and S calls
		// AppUtil.RandomCapture.
		if (GameConfig.DEBUG || GameConfig.AUTO_PLAY) {
			if (Input.GetKeyDown (KeyCode.C)) {
				PlayerPrefs.DeleteAll ();
			}

			if(Input.GetKeyDown(KeyCode.S)){
				AppUtil.RandomCapture();
			}
		}
	}

	public MainUI getMainUI ()
	{
		// The lookup runs once and is cached. Unity's == null also treats a destroyed component as
		// null, so after a scene reload the reference is found again.
		if (mainUI == null) {
			mainUI = GameObject.Find ("CanvasMainUI").GetComponent<MainUI> ();
		}

		return mainUI;
	}

	public GameController getGameController ()
	{
		if (gameController == null) {
			// Returns null without caching anything when no object named WorldGame exists.
			if (GameObject.Find ("WorldGame") == null) {
				return null;
			}

			gameController = GameObject.Find ("WorldGame").GetComponent<GameController> ();
		}

		return gameController;
	}

	public AdsModule getAdsModule ()
	{
		// Like getGameController, this gives null when AdsModule isn't in the scene, so callers
		// have to check.
		if (adsPopup == null) {
			GameObject adsModule = GameObject.Find ("AdsModule");
			if (adsModule != null) {
				adsPopup = adsModule.GetComponent<AdsModule> ();
			}
		}

		return adsPopup;
	}

	public Song getSongByID (string songID)
	{
		// Linear scan by id; returns null when no song matches.
		foreach (Song song in songData.listSong) {
			if (song.id.Equals (songID))
				return song;
		}

		return null;
	}

	public Song getPreviousSong (string songID)
	{
		// Starting at 1 means the first song gets null for its previous song, as does an unknown
		// id.
		for (int i = 1; i < songData.listSong.Count; i ++) {
			Song song = songData.listSong [i];
			if (song.id.Equals (songID))
				return songData.listSong [i - 1];
		}

		return null;
	}

	public Song getNextSong (string songID)
	{
		// Stops one short of the end, so the last song and unknown ids get null.
		for (int i = 0; i < songData.listSong.Count - 1; i ++) {
			Song song = songData.listSong [i];
			if (song.id.Equals (songID))
				return songData.listSong [i + 1];
		}

		return null;
	}

	public int getFirstSongLock ()
	{
		// Returns the index of the song just before the first locked one: with songs 0 and 1
		// unlocked and 2 locked it returns 1. It returns 0 when song 0 is locked or when every
		// song is unlocked.
		for (int i = 0; i < songData.listSong.Count; i ++) {
			if (!ins.isSongUnlock (songData.listSong [i].id))
				return i == 0 ? 0 : i - 1;
		}

		return 0;
	}

	public static void ConnectToGooglePlayService ()
	{
		// The flag is set only in the callback, so each call made before authentication finishes
		// starts another Authenticate.
		if (!IsConnectedGooglePlayService) {
			Social.localUser.Authenticate ((bool success) => {
				Debug.Log ("Connected to google play service :: " + success);
				IsConnectedGooglePlayService = success;
			});
		}
	}

	public static void postScore (int score, int number)
	{
	}

	public void saveGameData ()
	{
	}

	public static void saveGameData (string mapData)
	{
		PlayerPrefs.SetString ("game_data", mapData);
		PlayerPrefs.Save ();
	}

	public static string getGameData ()
	{
		// An empty string stands for no saved game, which is what canContinue tests.
		return PlayerPrefs.GetString ("game_data", string.Empty);
	}

	public static bool canContinue ()
	{
		return getGameData ().Equals (string.Empty) ? false : true;
	}

	public static bool saveHighScore (string song, int mode, int score)
	{
		// Only a strictly higher score is written, under the key high_score_<mode>_<song>. With
		// 120 stored, a score of 120 returns false and changes nothing.
		if (getHighScore (song, mode) < score) {
			PlayerPrefs.SetInt ("high_score_" + mode + "_" + song, score);
			PlayerPrefs.Save ();

			return true;
		}

		return false;
	}

	public static int getHighScore (string song, int mode)
	{
		return PlayerPrefs.GetInt ("high_score_" + mode + "_" + song, 0);
	}

	public static bool saveHighScoreStar (string song, int star)
	{
		// Clamps to 3 before the compare, so a 5-star result is stored as 3.
		if (star > 3) {
			star = 3;
		}
        
		if (getHighScoreStar (song) < star) {
			PlayerPrefs.SetInt ("high_score_star_" + song, star);
			PlayerPrefs.Save ();

			Debug.Log ("Set high star song " + song + " : " + star);
			return true;
		}

		return false;
	}

	public static int getHighScoreStar (string song)
	{
		return PlayerPrefs.GetInt ("high_score_star_" + song, 0);
	}

	public static bool saveHighNumber (int number)
	{
		if (getHighNumber () < number) {
			PlayerPrefs.SetInt ("high_number", number);
			PlayerPrefs.Save ();

			return true;
		}

		return false;
	}

	public static int getHighNumber ()
	{
		return PlayerPrefs.GetInt ("high_number", 0);
	}

	public static void setTutorial (int tutorial)
	{
		PlayerPrefs.SetInt ("tutorial", tutorial);
		PlayerPrefs.Save ();
	}

	public static bool isTutorial ()
	{
		// Only the exact value 1 counts as set; any other stored number reads as false.
		return PlayerPrefs.GetInt ("tutorial", 0) == 1 ? true : false;
	}

	public static void saveBallSelected (int ballID)
	{
		PlayerPrefs.SetInt ("ball_id", ballID);
		PlayerPrefs.Save ();
	}

	public static int getBallSelected ()
	{
		return PlayerPrefs.GetInt ("ball_id", 0);
	}

	public static void unLockBall (int ballID)
	{
		PlayerPrefs.SetInt ("unlock_ball_" + ballID, 1);
		PlayerPrefs.Save ();
	}

	public static bool isUnlockBall (int ballID)
	{
		return PlayerPrefs.GetInt ("unlock_ball_" + ballID, 0) == 1;
	}

	public static void saveMusicSetting (bool isEnale)
	{
		PlayerPrefs.SetInt ("music", isEnale ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool isMusicEnale ()
	{
		// Music and sound default to enabled when they were never saved.
		return PlayerPrefs.GetInt ("music", 1) == 1;
	}

	public static void saveSoundSetting (bool isEnable)
	{
		PlayerPrefs.SetInt ("sound", isEnable ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool isSoundEnale ()
	{
		return PlayerPrefs.GetInt ("sound", 1) == 1;
	}

	public static int addDiamond (int num)
	{
		// Reads, adds and writes back, then returns the new total; a negative num subtracts.
		// Example: with 50 stored, addDiamond(-20) stores and returns 30.
		int currentDiamond = getNumDiamond () + num;
		PlayerPrefs.SetInt ("num_diamond", currentDiamond);
		PlayerPrefs.Save ();

		return currentDiamond;
	}

	public static int getNumDiamond ()
	{
		return PlayerPrefs.GetInt ("num_diamond", 0);
	}

	public void setRemoveAdsFlag (int isRemoveAds)
	{
		PlayerPrefs.SetInt ("remove_ads", isRemoveAds);
		PlayerPrefs.Save ();
	}

	public bool isRemoveAds ()
	{
		// Any stored value of 1 or more counts as ads removed.
		return PlayerPrefs.GetInt ("remove_ads", 0) >= 1;
	}

	public void setNumberSongClient (int numberSong)
	{
		PlayerPrefs.SetInt ("number_song_client", numberSong);
		PlayerPrefs.Save ();
	}

	public int getNumberSongClient ()
	{
		// Falls back to 40 when never set.
		return PlayerPrefs.GetInt ("number_song_client", 40);
	}

	public void addListSongExtends (string songID)
	{
	}

	public void setFavoriteSong (string songID, int isFavorite)
	{
		PlayerPrefs.SetInt ("favorite_song_" + songID, isFavorite);
		PlayerPrefs.Save ();
	}

	public bool isFavoriteSong (string songID)
	{
		return PlayerPrefs.GetInt ("favorite_song_" + songID, 0) > 0 ? true : false;
	}

	public void setNumberAdsOfSong (string songID, int num)
	{
		PlayerPrefs.SetInt ("ads_song_" + songID, num);
		PlayerPrefs.Save ();
	}

	public int getNumberAdsOfSong (string songID)
	{
		return PlayerPrefs.GetInt ("ads_song_" + songID, 0);
	}

	public static bool isClickAdsID (int ads_id)
	{
		return PlayerPrefs.GetInt ("click_ads_" + ads_id, 0) == 0 ? false : true;
	}

	public static void setClickAdsID (int ads_id, int clicked)
	{
		PlayerPrefs.SetInt ("click_ads_" + ads_id, clicked);
		PlayerPrefs.Save ();
	}

	public void setSongStatus (string songID, int status)
	{
		PlayerPrefs.SetInt ("unlock_song_" + songID, status);
		PlayerPrefs.Save ();
	}

	public bool isSongUnlock (string songID)
	{
		return PlayerPrefs.GetInt ("unlock_song_" + songID, 0) > 0;
	}

	public void setupStatusListSong (int version)
	{
		PlayerPrefs.SetInt ("setup_song_data_version", version);
		PlayerPrefs.Save ();
	}

	public bool isSetupStatusListSong (int version)
	{
		// True when the stored version is at least the one asked for. With nothing stored (0), any
		// positive version reports not yet set up.
		return PlayerPrefs.GetInt ("setup_song_data_version", 0) >= version;
	}

	public static void setNumberTimePlayGame (int number)
	{
		PlayerPrefs.SetInt (NUMBER_TIME_PLAY_GAME, number);
		PlayerPrefs.Save ();
	}

	public static int getNumberTimePlayGame ()
	{
		return PlayerPrefs.GetInt (NUMBER_TIME_PLAY_GAME, 0);
	}

	public static void countNumberTimePlayGame ()
	{
		// Reads the count, adds one and writes it back through the setter, which also saves.
		setNumberTimePlayGame (getNumberTimePlayGame () + 1);
	}

	public static void openStore ()
	{
		Application.OpenURL (GameConfig.GAME_URL);
	}

	public static void logBuyCoin (string pack_id, int coin_add, int player_coin, string transactionID, bool localOnly = false)
	{
		// Appends one purchase record to the JSON array kept under log_buy_coin_data and rewrites
		// the whole array, so entries pile up until clearLogBuyCoinData deletes the key.
		// GSM.logPlayerBuyCoinData is called afterwards unless localOnly is true.
		JSONArray arrData = getLogBuyCoinData ();

		JSONClass jsonObj = new JSONClass ();

		jsonObj.Add ("pack_id", (new JSONData (pack_id)));
		jsonObj.Add ("coin_add", (new JSONData (coin_add)));
		jsonObj.Add ("player_coin", (new JSONData (player_coin)));
		jsonObj.Add ("transaction_id", (new JSONData (transactionID)));

		arrData.Add (jsonObj);

		PlayerPrefs.SetString ("log_buy_coin_data", arrData.ToString ());
		PlayerPrefs.Save ();

		if (!localOnly)
			GSM.logPlayerBuyCoinData ();
	}

	public static JSONArray getLogBuyCoinData ()
	{
		string logData = PlayerPrefs.GetString ("log_buy_coin_data", string.Empty);
		// A missing key yields an empty string, which returns a fresh empty array instead of being
		// parsed.
		if (logData != null && !logData.Equals (string.Empty)) {
			return JSON.Parse (logData).AsArray;
		}

		return new JSONArray ();
	}

	public static void clearLogBuyCoinData ()
	{
		PlayerPrefs.DeleteKey ("log_buy_coin_data");
		PlayerPrefs.Save ();
	}

	public static void setLastGameMode (int mode)
	{
		PlayerPrefs.SetInt ("last_game_mode", mode);
		PlayerPrefs.Save ();
	}

	public static int getLastGameMode ()
	{
		// Defaults to the normal mode when never set.
		return PlayerPrefs.GetInt ("last_game_mode", GameController.GAME_MODE_NORMAL);
	}
}
