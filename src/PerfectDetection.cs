/*
 * Trigger handler that judges each ring the ball enters. A ring whose sphere is still active
 * counts as a failed perfect and is broken. Otherwise the ring is animated as passed. Bonus rings
 * are handed to the ball controller.
 */
using UnityEngine;
using GarnoNo;

public class PerfectDetection : RGMonoBehaviour {

    [SerializeField] private BallController ballController = null;

    private void OnTriggerEnter(Collider other) {

        // A dead ball ignores every trigger, so neither the ring nor the bonus branch runs.
        if (ballController.IsDead) return;

        if (other.gameObject.tag == "Ring") {
            CirclePoolable circle = other.gameObject.GetComponent<CircleRingHandler>().Circle;
            circle.RingPassed();
            // Failure path: CirclePoolable.CurrentNote is shared and resets to 0. The break sound
            // plays only while the game is not over.
            if (circle.IsSphereActive()) {
                GameManager.Instance.OnPerfectFail();
                CirclePoolable.CurrentNote = 0;
                if (!GameManager.Instance.IsGameOver)
                    SoundManager.PlaySound(AudioTypes.Break, 1f);
                circle.BreakRing();
                circle.CircleChangeMatToMissed();
                circle.RingFall();
            }
            else {
                circle.CircleTween();
                circle.CircleChangeMat();
                CirclePoolable.PlayRingPassedSound();
            }
        }

        // A bonus ring reaches the ball controller only while its sphere is still active.
        if (other.tag == "BonusRing") {
            LevelUpRingPoolable ring = other.GetComponent<BonusRingHandler>().Ring;
            if (ring.IsSphereActive()) {
                ballController.TriggerEntered(other);
            }
        }
    }

}
