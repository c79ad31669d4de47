/*
 * Drives the end-of-round UI: a timed revival dialog, then a result screen with score, speed,
 * mode, an animated rank counter and staggered stars. showRevivalDialog caches the round data in
 * fields. When its countdown ends, or a rewarded ad fails, the parameterless showGameResult
 * renders from that cache. updateRankText must run before either showGameResult so the rank
 * counter uses current values. Update drains timeRemain only to drive the fill image, while
 * TimeCountDown separately triggers the timeout.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameResult : MonoBehaviour
{
	/// <summary>
	/// Each star pops in over 0.2 s, one every 0.5 s: star1 at 0.5 s, star2 at 1.0 s and star3 at
	/// 1.5 s.
	/// </summary>
	private const float TIME_SHOW_STAR = 0.2f;
	private const float TIME_DELAY_STAR = 0.5f;
	public GameObject resultScreen;
	public Text songNameText;
	public Text currentScoreText;
	public Text highScoreText;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject[] effectStar;

	public GameObject revivalDialog;
	public Image timeImage;
	public GameObject dialogStar1;
	public GameObject dialogStar2;
	public GameObject dialogStar3;
	public Text dialogCurrentScoreText;
	public Text dialogHighScoreText;
	public Text speedText;
	public Text gameModeText;

	/// <summary>
	/// Length of the revival window in seconds, shared by the fill image and the TimeCountDown.
	/// </summary>
	public int totalTimeRemain = 20;
	/// <summary>
	/// Only positive while the dialog is counting down; hideRevivalDialog zeroes it so Update stops
	/// touching the fill.
	/// </summary>
	private float timeRemain;

	private string songName;
	private int currentScore, highScore, numStar;
	private string rankStr = string.Empty;
	/// <summary>
	/// Set only through updateRankText and read by both showGameResult overloads.
	/// </summary>
	private int lastRank,currentRank,totalRank;
	public NumberRunning rankTextRunning;
	private float speed;
	private int gameMode;

	public TimeCountDown timeRemainCountDown;
	
	void Update ()
	{
		if (timeRemain > 0) {
			timeRemain -= Time.deltaTime;
			// With totalTimeRemain 20, after 5 s timeRemain is 15, so the fill is 15 / 20 = 0.75.
			timeImage.fillAmount = timeRemain / totalTimeRemain;
		}
	}

	public void showRevivalDialog (string songName, int currentScore, int highScore, int numStar, float speed,int mode)
	{
		this.songName = songName;
		this.currentScore = currentScore;
		this.highScore = highScore;
		this.numStar = numStar;
		this.speed = speed;
		this.gameMode = mode;
		revivalDialog.SetActive (true);
		timeRemain = totalTimeRemain;
		timeImage.fillAmount = 1;
		// Below 100 the dialog shows what is missing: a score of 72 reads "Need 28%" and "To
		// Complete".
		if (currentScore < 100) {
			dialogCurrentScoreText.text = "Need " + (100 - currentScore) + "%";
			dialogHighScoreText.text = "To Complete";
		} else {
			dialogCurrentScoreText.text = "Complete " + currentScore + "%";
			dialogHighScoreText.text = "Best " + highScore + "%";
		}
		dialogStar1.SetActive (numStar >= 1? true: false);
		dialogStar2.SetActive (numStar >= 2? true: false);
		dialogStar3.SetActive (numStar >= 3? true: false);

		// The done flag is ignored; finishing the countdown always closes the dialog and shows the
		// result from the cached fields.
		timeRemainCountDown.StartRun (totalTimeRemain, (bool done) => {
			hideRevivalDialog ();
			showGameResult ();
		}, null);
	}

	public void hideRevivalDialog ()
	{
		timeRemain = 0;
		revivalDialog.SetActive (false);
	}

	public void showGameResult ()
	{
		songNameText.text = songName;
		currentScoreText.text = "Complete " + currentScore + "%";
		highScoreText.text = "Best " + highScore + "%";
		// Shown as a multiple of the default speed: a speed of 1.5 times DEFAULT_BOX_SPEED prints
		// "Speed: x1.5".
		speedText.text = "Speed: x" + speed / GameController.DEFAULT_BOX_SPEED + "";

		// Any mode value that is neither easy nor normal is labelled Hard.
		if (gameMode == GameController.GAME_MODE_EASY) {
			gameModeText.text = "Easy Mode";
		} else if (gameMode == GameController.GAME_MODE_NORMAL) {
			gameModeText.text = "Normal Mode";
		} else {
			gameModeText.text = "Hard Mode";
		}

		// The suffix shows "/" plus the total rank formatted by getNumberDot. The counter runs
		// from lastRank to currentRank over 0.5 s, and only rounds with 2 or more stars then call
		// the rate popup's RandomShow.
		rankTextRunning.setSuffic ("/" + CommonFunction.getNumberDot(totalRank));
		rankTextRunning.startRun (lastRank, currentRank, 0.5f, () => {
			if (numStar >= 2) {
				GameStatic.ins.getMainUI ().ratePopup.RandomShow ();
			}
		});

		showStar ();
		resultScreen.SetActive (true);
		// One second after the screen opens, the main UI checks whether a song unlock should be
		// shown.
		StartCoroutine (StartCoroutineFunction.playFunctionAfterTime (1, () => {
			GameStatic.ins.getMainUI().checkAndShowUnlockSong();
		}));
	}

	/// <summary>
	/// Stores only numStar and gameMode. The song name, scores and speed are not cached, so a later
	/// parameterless showGameResult would show the values from the last showRevivalDialog.
	/// </summary>
	public void showGameResult (string songName, int currentScore, int highScore, int numStar, float speed, int mode)
	{
		this.numStar = numStar;
		this.gameMode = mode;
		songNameText.text = songName;
		currentScoreText.text = "Complete " + currentScore + "%";
		highScoreText.text = "Best " + highScore + "%";
		if (gameMode == GameController.GAME_MODE_EASY) {
			gameModeText.text = "Easy Mode";
		} else if (gameMode == GameController.GAME_MODE_NORMAL) {
			gameModeText.text = "Normal Mode";
		} else {
			gameModeText.text = "Hard Mode";
		}
		showStar ();
		resultScreen.SetActive (true);
		speedText.text = "Speed: x" + speed / GameController.DEFAULT_BOX_SPEED + "";
		rankTextRunning.setSuffic ("/" + CommonFunction.getNumberDot(totalRank));
		rankTextRunning.startRun (lastRank, currentRank, 0.5f, () => {
			if (numStar >= 2) {
				GameStatic.ins.getMainUI ().ratePopup.RandomShow ();
			}
		});
		StartCoroutine (StartCoroutineFunction.playFunctionAfterTime (1, () => {
			GameStatic.ins.getMainUI().checkAndShowUnlockSong();
		}));
	}

	public void hideGameResult ()
	{
		resultScreen.SetActive (false);
	}

	public bool isShowRevivalDialog ()
	{
		return revivalDialog.activeInHierarchy;
	}

	public bool isShowGameResult ()
	{
		return resultScreen.activeInHierarchy;
	}

	public void showAdsRewardToRevival ()
	{
		// On a reward the game revives and the main menu object is reactivated.
		AdsManager.ins.ShowRewardedAd (() => {
			GameStatic.ins.getGameController().revival();
			GameStatic.ins.getMainUI().mainMenu.SetActive(true);
		}, () => {
			Debug.Log("Reward ads error => show game over");
			// Falls back to the result screen only if the game is still over and the result is not
			// already open, for example when the countdown has not fired yet.
			if (GameStatic.ins.getGameController() != null 
			    && GameStatic.ins.getGameController().gameState == GameController.GAME_STATE.GAME_OVER
			    && !GameStatic.ins.getMainUI().gameResult.isShowGameResult()
			    ) {
				GameStatic.ins.getMainUI().gameResult.hideRevivalDialog();
				GameStatic.ins.getMainUI().gameResult.showGameResult();
			}
		});
	}

	/// <summary>
	/// Parameter order is current, last, total, while the fields are used as last to current.
	/// </summary>
	public void updateRankText (int currentRank,int lastRank,int totalRank)
	{
		this.currentRank = currentRank;
		this.lastRank = lastRank;
		this.totalRank = totalRank;
	}
	
	private void showStar ()
	{
		// All stars are hidden first so stars from a previous showing don't linger, while the
		// effect objects are switched on at once to match the count.
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
		effectStar [0].SetActive (numStar >= 1);
		effectStar [1].SetActive (numStar >= 2);
		effectStar [2].SetActive (numStar >= 3);
		if (numStar >= 1) {
			// Scale is zeroed before the delay so the tween grows the star from 0 to 1 when it
			// appears.
			star1.transform.localScale = Vector3.zero;
			DOVirtual.DelayedCall (TIME_DELAY_STAR, () => {
				star1.transform.DOScale (1, TIME_SHOW_STAR);
				star1.SetActive (true);
				GameSounds.ins.playStarResult (1);
			});
		}
		if (numStar >= 2) {
			star2.transform.localScale = Vector3.zero;
			DOVirtual.DelayedCall (TIME_DELAY_STAR * 2, () => {
				star2.SetActive (true);
				star2.transform.DOScale (1, TIME_SHOW_STAR);
				GameSounds.ins.playStarResult (2);
			});
		}
		if (numStar >= 3) {
			star3.transform.localScale = Vector3.zero;
			DOVirtual.DelayedCall (TIME_DELAY_STAR * 3, () => {
				star3.SetActive (true);
				star3.transform.DOScale (1, TIME_SHOW_STAR);
				GameSounds.ins.playStarResult (3);
			});
		}
	}
}
