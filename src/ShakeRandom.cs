    /*
     * Repeatedly shakes the object's rotation, with each loop waiting a random delay before a
     * shake lasting timeShake seconds.
     */
    using UnityEngine;
    using DG.Tweening;

    public class ShakeRandom : MonoBehaviour {
        public float minTime = 3;
        public float maxTime = 6;
        public float timeShake = 1;

        float randomTime = 4;

        public Vector3 strengthRotate = new Vector3 (0, 0, 70);

        // Use this for initialization
        void Start () {
            // Drawn once in Start, so every loop waits the same delay, e.g. 4.2 s then a 1 s
            // shake.
            randomTime = Random.Range (minTime, maxTime);
            Sequence mySequence = DOTween.Sequence();
            
            mySequence.Append(transform.DOShakeRotation (timeShake, strengthRotate, 10, 90, true));
            mySequence.PrependInterval(randomTime);
            mySequence.SetLoops(1000);
            // Tagging the sequence with this component lets OnDestroy kill the loop together with
            // the object.
            mySequence.SetId(this);
        }

        void OnDestroy() {
            DOTween.Kill(this);
        }
    }
