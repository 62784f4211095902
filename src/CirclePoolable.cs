using System.Collections;
using GarnoNo;
using UnityEngine;

/// <summary>
/// A road ring with its perfect sphere; it turns passed or missed, and a missed one breaks and falls.
/// </summary>
public class CirclePoolable : PoolableObject
{
    public static int CurrentNote;

    [SerializeField] private PerfectPoints sphere;
    [SerializeField] private Renderer ringRenderer;
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material passedMaterial;
    [SerializeField] private Material missedMaterial;
    [SerializeField] private ParticleSystem breakParticle;

    private bool isPassed;

    public override void Init()
    {
        isPassed = false;
        sphere.gameObject.SetActive(true);
        ringRenderer.material = normalMaterial;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    public override void CleanUp()
    {
    }

    /// <summary>
    /// Counts the ring once for the score and the progress.
    /// </summary>
    public void RingPassed()
    {
        if (isPassed)
            return;

        isPassed = true;
        GameManager.Instance.OnRingPassed();
    }

    public bool IsSphereActive()
    {
        return sphere.gameObject.activeSelf;
    }

    public void BreakRing()
    {
        breakParticle.Play();
    }

    public void CircleChangeMatToMissed()
    {
        ringRenderer.material = missedMaterial;
    }

    public void RingFall()
    {
        StartCoroutine(FallRoutine());
    }

    private IEnumerator FallRoutine()
    {
        float timer = 0f;
        while (timer < 1f)
        {
            timer += TimeManager.DeltaTime;
            transform.position += Vector3.down * 10f * TimeManager.DeltaTime;
            transform.Rotate(Vector3.right * 90f * TimeManager.DeltaTime);
            yield return null;
        }
    }

    public void CircleTween()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one * 1.2f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void CircleChangeMat()
    {
        ringRenderer.material = passedMaterial;
    }

    /// <summary>
    /// Each ring passed in a row plays the note a step higher, up to ten steps.
    /// </summary>
    public static void PlayRingPassedSound()
    {
        SoundManager.PlaySound(AudioTypes.RingPassed, 1f + 0.1f * Mathf.Min(CurrentNote, 10));
        CurrentNote++;
    }
}
