/*
 * Spins the inherited image at 600 degrees per second, frame-rate independent.
 */
using UnityEngine;


    public class LoadingIndicator : GarnoNo.RGMonoBehaviour {
        void Start() {

        }
        void Update() {
            image.transform.Rotate(Vector3.forward * 600f * Time.deltaTime);
        }

    }
