/*
 * Replays this object's particle system, if any, every time it is enabled.
 */
using UnityEngine;

public class PlayOnEnable : MonoBehaviour {

    void OnEnable()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Play();
        }
    }
}
