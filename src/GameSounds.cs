/*
 * Plays the game's sound effects and music through two AudioSources: audioSound for one-shot
 * effects and audioMusic for the current track. Start publishes the instance in the static ins and
 * reads the saved music and sound settings from GameStatic, applying each as a volume of 1 or 0.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour
{

	public static GameSounds ins;

	public AudioSource audioSound;

	public AudioSource audioMusic;

	public AudioClip[] boxTrigger;

	public AudioClip buttonClick;

	public AudioClip gameMusic;

	public AudioClip menuMusic;

	public AudioClip addBallMusic;

	public AudioClip gameOver;
    
	public AudioClip newSong;

    public AudioClip [] starResult;

	public BGMusic bgMusic;

	// Use this for initialization
	void Start ()
	{
		ins = this;

		setMusic(GameStatic.isMusicEnale());
		setSound(GameStatic.isSoundEnale());
	}

	public void setMusic (bool isEnable)
	{
		// Muting is done by volume rather than by stopping, so a clip keeps playing silently and
		// is heard again as soon as the setting is enabled.
		audioMusic.volume = isEnable ? 1 : 0;
	}

	public void setSound (bool isEnable)
	{
		audioSound.volume = isEnable ? 1 : 0;
	}

	/// <summary>
	/// Maps a count to one of 13 clips in boxTrigger: 1 to 5 each get their own clip, and larger
	/// numbers share clips by band. For example, 7 plays index 5, 25 plays index 8, and anything 70
	/// or more plays index 12. Zero and negative values fall through to the number &lt; 10 branch
	/// and play index 5.
	/// </summary>
	public void playBoxTriggerSound (int number)
	{
		if (number == 1) {
			audioSound.PlayOneShot (boxTrigger [0]);
		} else if (number == 2) {
			audioSound.PlayOneShot (boxTrigger [1]);
		} else if (number == 3) {
			audioSound.PlayOneShot (boxTrigger [2]);
		} else if (number == 4) {
			audioSound.PlayOneShot (boxTrigger [3]);
		} else if (number == 5) {
			audioSound.PlayOneShot (boxTrigger [4]);
		} else if (number < 10) {
			audioSound.PlayOneShot (boxTrigger [5]);
		} else if (number < 15) {
			audioSound.PlayOneShot (boxTrigger [6]);
		} else if (number < 20) {
			audioSound.PlayOneShot (boxTrigger [7]);
		} else if (number < 30) {
			audioSound.PlayOneShot (boxTrigger [8]);
		} else if (number < 40) {
			audioSound.PlayOneShot (boxTrigger [9]);
		} else if (number < 50) {
			audioSound.PlayOneShot (boxTrigger [10]);
		} else if (number < 70) {
			audioSound.PlayOneShot (boxTrigger [11]);
		} else if (number < 100) {
			audioSound.PlayOneShot (boxTrigger [12]);
        }else{
			audioSound.PlayOneShot (boxTrigger [12]);
		}
	}

	public void playGameMusic ()
	{
		audioMusic.Stop ();
		audioMusic.clip = gameMusic;
		audioMusic.Play ();
	}

	public void playMenuMusic ()
	{
	}

	public void playNewBallAdded ()
	{
		audioSound.PlayOneShot (addBallMusic);
	}

	public void playButtonClick ()
	{
		audioSound.PlayOneShot (buttonClick);
	}

	public void playGameOver ()
	{
		audioSound.PlayOneShot (gameOver);
	}

	public void playNewSong ()
	{
		audioSound.PlayOneShot (newSong);
	}

    public void playStarResult (int numStar)
    {
        // numStar is 1-based: a 1-star result plays starResult[0].
        audioSound.PlayOneShot(starResult[numStar-1]);
    }
}
