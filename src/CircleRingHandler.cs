/*
 * Places a ring along local x from a parameter in the range 0 to 1.
 */
using GarnoNo;
using UnityEngine;

public class CircleRingHandler : MonoBehaviour
{
    [SerializeField]
    private CirclePoolable circle;
    public CirclePoolable Circle { get { return circle; } }

    private float maxPosX = 1.9f;

    private float posT = 0.5f;
    public float PosT { get { return posT; } }

    public float SetPosT(float value)
    {
        posT = value;

        Vector3 newPos = transform.localPosition;
        // PosT 0 gives -1.9, 0.5 gives 0 and 1 gives 1.9; Lerp clamps values outside that range,
        // but posT still stores the value as given.
        newPos.x = Mathf.Lerp(-maxPosX, maxPosX, posT);

        transform.localPosition = newPos;

        return newPos.x;
    }
}
