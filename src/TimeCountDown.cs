using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down whole seconds on a Text, calling back at each second and at the end.
/// </summary>
public class TimeCountDown : MonoBehaviour {

	public Text text;

	bool isUpdateText = true;
	Coroutine running;

	void Awake () {
		if (text == null) {
			text = GetComponent<Text>();
		}
	}

	/// <summary>
	/// Shows seconds, seconds - 1 ... 0, one a second, calling onSecond (may be null) with each
	/// value after it is shown, then onDone(true) right after 0. A new run replaces a run still
	/// going.
	/// </summary>
	public void StartRun (int seconds, System.Action<bool> onDone, System.Action<int> onSecond) {
		if (text == null) {
			text = GetComponent<Text>();
		}
		if (running != null) {
			StopCoroutine(running);
			isUpdateText = true;
		}
		running = StartCoroutine(run(seconds, onDone, onSecond));
	}

	IEnumerator run (int seconds, System.Action<bool> onDone, System.Action<int> onSecond) {
		for (int sec = seconds; sec >= 0; sec--) {
			if (isUpdateText) {
				setText(sec.ToString());
			}
			if (onSecond != null) {
				onSecond(sec);
			}
			if (sec > 0) {
				yield return new WaitForSeconds(1);
			}
		}
		// The text shows the seconds again on the next run.
		running = null;
		isUpdateText = true;
		if (onDone != null) {
			onDone(true);
		}
	}

	/// <summary>
	/// With false, the seconds are no longer shown until this run ends.
	/// </summary>
	public void setUpdateTextFlag (bool isUpdate) {
		isUpdateText = isUpdate;
	}

	public void setText (string txt) {
		if (text != null) {
			text.text = txt;
		}
	}
}
