using GarnoNo;
using UnityEngine;

public class BallAnim : RGMonoBehaviour
{
    [SerializeField] private BallController ballController;
    [SerializeField] private Transform model;

    public bool IsDead { get { return ballController.IsDead; } }

    public void BallPerfect()
    {
        Bounce(1.3f);
    }

    public void BallLevelUpSphere(bool isFinalRing)
    {
        Bounce(isFinalRing ? 1.6f : 1.3f);
    }

    /// <summary>
    /// The chosen ball's mesh goes on the model.
    /// </summary>
    public void SetBallType(BallType ballType)
    {
        model.GetComponent<MeshFilter>().mesh = ballType.Mesh;
    }

    private void Bounce(float scale)
    {
        iTween.StopByName(model.gameObject, "BallBounce");
        model.localScale = Vector3.one;
        iTween.ScaleFrom(model.gameObject, iTween.Hash("name", "BallBounce", "scale", Vector3.one * scale, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }
}
