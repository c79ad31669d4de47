using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows short messages on the toast object held by GameStatic.ins.toastPool.
/// </summary>
public class ToastManager {

	public const float TIME_SHORT = 2f;
	public const float TIME_LONG = 3.5f;

	/// <summary>
	/// Shows the message for TIME_SHORT or TIME_LONG seconds, then hides the toast. A new toast
	/// replaces the one still showing and starts its time again.
	/// </summary>
	public static void showToast (string message, bool isLong) {
		GameObject toast = GameStatic.ins.toastPool;
		if (toast == null) {
			Debug.LogWarning("No toast object for: " + message);
			return;
		}
		DOTween.Kill(toast, false);
		toast.GetComponentInChildren<Text>(true).text = message;
		toast.SetActive(true);
		DOVirtual.DelayedCall(isLong ? TIME_LONG : TIME_SHORT, () => {
			// The toast may have gone with its scene meanwhile.
			if (toast != null) {
				toast.SetActive(false);
			}
		}).SetId(toast);
	}
}
