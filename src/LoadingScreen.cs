using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

	public Image fill;
	AsyncOperation loading;
	float StartWitdh = 10;
	float EndWidth = 730;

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
}
