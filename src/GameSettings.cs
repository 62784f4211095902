using UnityEngine;

public class GameSettings : ScriptableObject
{
    [Header("Road")]
    public int RingCount = 10;
    public float RingSpacing = 12f;
    /// <summary>
    /// How far from the centre the rings may sit, 0 to 1, by level.
    /// </summary>
    public BaseDifficultyScript RingPositionDifficulty;

    [Header("Rewards")]
    public int LevelFinishScoreBase = 10;
    public int BullseyeRubyAmount = 50;
    public int NormalFinishRubyAmount = 25;
    public int GameCountBeforeExtraGems = 3;

    [Header("Look")]
    public float BallSplashDropHueDistortionRate = 0.05f;
}
