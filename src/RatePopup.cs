using UnityEngine;

/// <summary>
/// The popup asking the player to rate the game. Its object starts hidden.
/// </summary>
public class RatePopup : MonoBehaviour {

	// One chance in SHOW_CHANCE to show the popup at each RandomShow.
	public const int SHOW_CHANCE = 3;

	/// <summary>
	/// Shows the popup now and then, at random.
	/// </summary>
	public void RandomShow () {
		if (Random.Range(0, SHOW_CHANCE) == 0) {
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// For the close button.
	/// </summary>
	public void hide () {
		gameObject.SetActive(false);
	}
}
