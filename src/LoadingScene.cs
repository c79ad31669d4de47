using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen: it wakes in the first scene, stays across scene loads, and shows the
/// progress of the scene being loaded on its bar.
/// </summary>
public class LoadingScene : MonoBehaviour {

	public static LoadingScene loadingScreen;

	public Image fill;
	AsyncOperation loading;
	float StartWitdh = 10;
	float EndWidth = 730;

	void Awake () {
		// Kept across scene loads, so GameStatic and MainUI reach it from every scene.
		loadingScreen = this;
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		// Starts loading the "Main" scene as soon as this screen starts.
		loading = SceneManager.LoadSceneAsync("Main");
	}
	
	// Update is called once per frame
	void Update () {
		// Bar width is progress times 730. For example, progress 0.5 gives 365.
		fill.rectTransform.sizeDelta = new Vector2(loading.progress * EndWidth, fill.rectTransform.sizeDelta.y);
	}

	public void loadMain () {
		GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN;
		loading = SceneManager.LoadSceneAsync("Main");
	}

	/// <summary>
	/// Both values of forceLoad load the game scene.
	/// </summary>
	public void loadSceneGame (bool forceLoad) {
		GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.GAME_SCREEN;
		loading = SceneManager.LoadSceneAsync("Game");
	}
}
