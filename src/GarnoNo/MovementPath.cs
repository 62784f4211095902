using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// A path as matching lists of node positions and rotations.
    /// </summary>
    public class MovementPath
    {
        public List<Vector3> PathPositionNodes = new List<Vector3>();
        public List<Quaternion> PathRotationNodes = new List<Quaternion>();
    }
}
