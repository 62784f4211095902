/*
 * Component that only exposes a serialized level-up ring reference.
 */
using GarnoNo;
using UnityEngine;

public class BonusRingHandler : RGMonoBehaviour
{
    public LevelUpRingPoolable Ring;
}
