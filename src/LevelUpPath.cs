/*
 * Pairs a movement path with the bonus rings placed along it; GenerateRings fills Rings from the
 * object pool, and CleanUp deactivates them.
 */
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;

public class LevelUpPath
{
	public MovementPath Path;
	public List<LevelUpRingPoolable> Rings;

	public LevelUpPath()
	{
		Rings = new List<LevelUpRingPoolable>();

		Path = new MovementPath();
	}

	public void CleanUp()
	{
		foreach (LevelUpRingPoolable ring in Rings)
			ring.Deactivate();
	}

	public void GenerateRings()
	{
		float currentTimer = 0;
		float offsetTimer = .1f;
		// Skips eight nodes at each end and uses only odd indices; for example, 30 nodes give
		// rings at 9, 11, 13, 15, 17 and 19.
		for (int i = 8; i < Path.PathPositionNodes.Count - 1 - 8; i++)
		{
			if (i % 2 == 0)
				continue;

			LevelUpRingPoolable ring = ObjectPooler.Instance.GetPooledObject<LevelUpRingPoolable>(string.Empty);

			var initialPosition = Path.PathPositionNodes[i];
			var initialRotation = Path.PathRotationNodes[i];

			// The offset (BallXPos, 0.5, 0) is rotated into the node's frame before it is added to
			// the node position.
			ring.transform.position = initialPosition + (Vector3)(Matrix4x4.Rotate(initialRotation) * (new Vector3(GameManager.Instance.BallXPos, 0.5f, 0)));
			ring.transform.rotation = initialRotation;

			Rings.Add(ring);
			// Each ring's timer is 0.1 larger than the previous ring's.
			ring.Initialize(currentTimer);
			currentTimer += offsetTimer;
		}
	}
}
