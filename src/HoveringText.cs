using UnityEngine;

/// <summary>
/// The floating score text of the game scene; it has no behaviour of its own here.
/// </summary>
public class HoveringText : MonoBehaviour {
}
