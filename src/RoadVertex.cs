/*
 * Holds one mesh vertex's position, normal, UV, index and bone binding. Its operators let it stand
 * in directly for its position or its index.
 */
using UnityEngine;
using GarnoNo;
using GarnoNo.Haptic;


public class RoadVertex
{
    public Vector3 Vertex;
    public Vector3 Normal;
    public int Index;
    public int BoneIndex;
    public Vector2 UV;
    public float BoneWeight;


    #region Operators

    /// <summary>
    /// The sum is a plain Vector3 of the two positions, not a new RoadVertex.
    /// </summary>
    public static Vector3 operator +(RoadVertex a, RoadVertex b)
    {
        return a.Vertex + b.Vertex;
    }

    public static implicit operator Vector3(RoadVertex a)
    {
        return a.Vertex;
    }

    public static implicit operator int(RoadVertex a)
    {
        return a.Index;
    }
    #endregion
}
