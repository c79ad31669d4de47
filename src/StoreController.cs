/*
 * Builds the ball store grid and shows the player's diamond count. Start creates numBall entries
 * from the prefab, each one locked and parented to ballContainer, then marks the saved selected
 * ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour
{
	public Sprite[] ballsSprite;

	public Color[] ballsColor;

	public int[] ballsPrice;

	public GameObject ballContainer;

	public GameObject ballStorePrefab;

	public Text diamondText;

	private int numBall = 7;

	public GridLayoutGroup gridLayout;

	// Use this for initialization
	void Start ()
	{
		loadBallInfo ();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void loadBallInfo ()
	{
		for (int i = 0; i < numBall; i ++) {
			GameObject ballStore = Instantiate<GameObject> (ballStorePrefab);
			ballStore.name = "BallSelected" + i;

			BallInfo ball = ballStore.GetComponent<BallInfo> ();
			ball.setInfo (i, i < numBall ? ballsPrice [i] : ballsPrice [ballsPrice.Length - 1], ballsSprite [i % 10], BallInfo.BALL_STATUS.LOCKED);

			ballStore.transform.SetParent (ballContainer.transform);
		}


		// Finds the selected entry by the BallSelected<i> name given above, so the saved ball id
		// has to match one of the numBall entries for the lookup to find an object.
		GameObject currentBallSelected = GameObject.Find ("BallSelected" + GameStatic.getBallSelected ());
		BallInfo ballInfo = currentBallSelected.GetComponent<BallInfo> ();
		ballInfo.updateState (BallInfo.BALL_STATUS.SELECTED);
	}

	public void showSelectedBallMenu ()
	{
		gameObject.SetActive (true);
		updateDiamondNum (GameStatic.getNumDiamond ());
	}

	public void hideSelectedBallMenu ()
	{
		gameObject.SetActive (false);
	}

	public void updateDiamondNum (int num)
	{
		// Appending string.Empty turns the int into its text.
		diamondText.text = num + string.Empty;
	}
}
