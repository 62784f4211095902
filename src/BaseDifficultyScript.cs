/*
 * Turns a level number into a difficulty value by sampling a curve.
 */
using UnityEngine;

public class BaseDifficultyScript : ScriptableObject
{
    public int StartingLevel;
    public int MaxLevel;
    public AnimationCurve ValueCurve;

    public virtual float GetValue(int currentLevel)
    {
        if (currentLevel < StartingLevel)
            return 0f;

        // InverseLerp clamps, so any level past MaxLevel samples the curve at 1.
        float t = Mathf.InverseLerp(StartingLevel, MaxLevel, currentLevel);
        return ValueCurve.Evaluate(t);
    }
}
