/*
 * A pooled bonus ring: Init restores the normal material, shows the sphere and clears the final
 * flag, then Initialize shrinks the ring to nothing and grows it back in after its delay.
 */
using GarnoNo;
using UnityEngine;

/// <summary>
/// A bonus-stage ring with its sphere; it pops in after its start time.
/// </summary>
public class LevelUpRingPoolable : PoolableObject
{
    [SerializeField] private LevelUpSphere sphere;
    [SerializeField] private Renderer ringRenderer;
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material successMaterial;

    /// <summary>
    /// GameManager sets this on the last generated bonus ring; Init clears it on reuse.
    /// </summary>
    public bool IsFinalRing;

    public override void Init()
    {
        IsFinalRing = false;
        sphere.gameObject.SetActive(true);
        ringRenderer.material = normalMaterial;
    }

    public override void CleanUp()
    {
    }

    public void Initialize(float startTime)
    {
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "delay", startTime, "easetype", iTween.EaseType.easeOutBack));
    }

    public bool IsSphereActive()
    {
        return sphere.gameObject.activeSelf;
    }

    public void OnBonusRingCollected()
    {
        // Shares the static note counter with the road rings, so bonus rings keep raising the
        // pitch.
        CirclePoolable.PlayRingPassedSound();
    }

    public void ChangeMaterialSuccess()
    {
        ringRenderer.material = successMaterial;
    }
}
