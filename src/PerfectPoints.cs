/*
 * Awards a perfect when the ball enters this trigger. It deactivates its own object, so it cannot
 * score again until reactivated.
 */
using GarnoNo.Haptic;
using UnityEngine;
using GarnoNo;

public class PerfectPoints : RGMonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        
        if (other.gameObject.tag == "Ball") {

            BallAnim bAnim = other.GetComponent<BallAnim>();

            if (bAnim.IsDead) return;

            bAnim.BallPerfect();
            GameManager.Instance.OnPerfect();
            gameObject.SetActive(false);
            GameManager.Instance.ShowPerfectOnTopBar();

            // Haptic strength follows GameManager.perfectPoints: 1 gives light, 2 gives medium, 3
            // or more gives heavy, and 0 gives none.
            if (GameManager.Instance.perfectPoints == 1)
                RubyHapticManager.Haptic(HapticTypes.LightImpact);
            if (GameManager.Instance.perfectPoints == 2)
                RubyHapticManager.Haptic(HapticTypes.MediumImpact);
            if (GameManager.Instance.perfectPoints >= 3)
                RubyHapticManager.Haptic(HapticTypes.HeavyImpact);
        }


    }
}
