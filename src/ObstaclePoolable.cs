/*
 * Poolable obstacle whose pool Init and CleanUp hooks do nothing.
 */
using UnityEngine;
using GarnoNo;


public class ObstaclePoolable : PoolableObject {

    public override void Init() {
        
    }

    public override void CleanUp() {
        
    }
}
