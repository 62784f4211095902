/*
 * Applies a road pattern's two textures to the road and end-road materials and pulses the end-road
 * emission every frame. Because the materials themselves are changed, every renderer using them
 * updates together.
 */
using GarnoNo;
using UnityEngine;

public class RoadTextureHandler : RGMonoBehaviour
{
    #region Inspector

    [SerializeField] private Material roadMaterial;
    [SerializeField] private Material endRoadMaterial;
    #endregion

    #region Private

    private System.Collections.Generic.List<RoadPattern> roadPatterns
    {
        get { return MarketManager.Instance.RoadPatternMarketList; }
    }
    #endregion

    #region MonoBehaviour

    private void Update()
    {
        HandleEndRoadEmission();
    }
    #endregion

    #region Private

    private void HandleEndRoadEmission()
    {
        // PingPong with length 0.6 swings between 0 and 0.6, so the multiplier ranges from 0 to
        // 0.9. For example, at Time.time 0.9 ping is 0.3 and lerped is 0.45.
        float ping = Mathf.PingPong(Time.time, 0.6f);
        float lerped = Mathf.Lerp(0.0f, 1.5f, ping);

        // Emission is rebuilt from the base colour each frame, so the scaling never compounds.
        Color roadEmissionColor = endRoadMaterial.color;
        endRoadMaterial.SetColor("_EmissionColor", roadEmissionColor * lerped);
    }
    #endregion

    #region Public Methods

    public void SetRoadPattern(RoadPattern pattern)
    {
        if (pattern != null)
        {
            roadMaterial.mainTexture = pattern.RoadTexture;
            endRoadMaterial.mainTexture = pattern.EndRoadTexture;
        }
        else
        {
            Debug.LogError("Null road pattern recieved...");
        }
    }
    #endregion
}
