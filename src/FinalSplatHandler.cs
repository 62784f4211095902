/*
 * Tints both particle systems with one color and plays the splat effect, pausing it after 15
 * seconds so its particles stay frozen in place.
 */
using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

public class FinalSplatHandler : RGMonoBehaviour {
    [SerializeField]
    private ParticleSystem splatParticle;
    [SerializeField]
    private ParticleSystem trailParticle;

    public void SetColor(Color color) {
        var main = splatParticle.main;
        main.startColor = color;

        main = trailParticle.main;
        main.startColor = color;
    }

    public void PlaySplat() {
        StartCoroutine(SplatPlayRoutine());
    }

    private IEnumerator SplatPlayRoutine() {
        splatParticle.Play();
        yield return new WaitForSeconds(15);
        splatParticle.Pause();

    }
}
