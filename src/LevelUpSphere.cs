/*
 * Trigger on a bonus ring: when a Ball-tagged collider enters, it animates the ball, marks the
 * ring collected, counts a perfect, then hides itself. The final ring also ends the bonus stage.
 */
using UnityEngine;
using GarnoNo;
using GarnoNo.Haptic;

public class LevelUpSphere : RGMonoBehaviour
{
	public LevelUpRingPoolable Ring;

	readonly string senderKey = "levelUpSphere";

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{
			other.GetComponent<BallAnim>().BallLevelUpSphere(Ring.IsFinalRing);

			Ring.OnBonusRingCollected();

			GameManager.Instance.OnPerfect();
			Ring.ChangeMaterialSuccess();

			// Deactivating the sphere stops it from triggering again.
			gameObject.SetActive(false);

			GameManager.Instance.ShowPerfectOnTopBar();

			// Haptic strength rises with perfectPoints: light at 1, medium at 2, heavy from 3 on.
			if (GameManager.Instance.perfectPoints == 1)
				RubyHapticManager.Haptic(HapticTypes.LightImpact, false);
			if (GameManager.Instance.perfectPoints == 2)
				RubyHapticManager.Haptic(HapticTypes.MediumImpact, false);
			if (GameManager.Instance.perfectPoints >= 3)
				RubyHapticManager.Haptic(HapticTypes.HeavyImpact, false);

			if (Ring.IsFinalRing)
				GameManager.Instance.EndBonusStage(true);
		}
	}
}
