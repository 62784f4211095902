/*
 * Inspector-editable pair of a transform and a delay value.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTransformDetails
{
    public Transform Transform;
    public float Delay;
}
