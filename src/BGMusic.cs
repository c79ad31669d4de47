using UnityEngine;

/// <summary>
/// The background music holder; it has no behaviour of its own here.
/// </summary>
public class BGMusic : MonoBehaviour {
}
