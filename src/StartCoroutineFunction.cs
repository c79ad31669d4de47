using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines for StartCoroutine that run an action later.
/// </summary>
public static class StartCoroutineFunction {

	/// <summary>
	/// Waits that many seconds of game time, then calls the action.
	/// </summary>
	public static IEnumerator playFunctionAfterTime (float seconds, System.Action action) {
		yield return new WaitForSeconds(seconds);
		if (action != null) {
			action();
		}
	}
}
