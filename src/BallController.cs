using GarnoNo;
using UnityEngine;

/// <summary>
/// Rolls the ball down the road once the game starts, along the bonus path after the last ring, and kills it on an obstacle.
/// </summary>
public class BallController : RGMonoBehaviour
{
    public float Speed = 10f;
    [SerializeField] private float steerSpeed = 5f;

    public bool IsDead { get; private set; }

    private MovementPath path;
    private float pathPosition;
    private float targetX;

    private void Update()
    {
        if (!GameManager.Instance.IsGameStarted || IsDead)
            return;

        if (path == null)
        {
            transform.Translate(Vector3.forward * Speed * TimeManager.DeltaTime);
            return;
        }

        var nodes = path.PathPositionNodes;
        pathPosition += Speed * TimeManager.DeltaTime / Vector3.Distance(nodes[0], nodes[1]);
        int node = Mathf.FloorToInt(pathPosition);
        if (node >= nodes.Count - 1)
        {
            path = null;
            enabled = false;
            GameManager.Instance.EndBonusStage(false);
            return;
        }

        Vector3 position = Vector3.Lerp(nodes[node], nodes[node + 1], pathPosition - node);
        position.x = Mathf.Lerp(transform.position.x, targetX, steerSpeed * TimeManager.DeltaTime);
        transform.position = position;
    }

    public void FollowPath(MovementPath movementPath)
    {
        path = movementPath;
        pathPosition = 0f;
        targetX = transform.position.x;
    }

    /// <summary>
    /// Steers the ball into the bonus ring it reached.
    /// </summary>
    public void TriggerEntered(Collider other)
    {
        targetX = other.transform.position.x;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!IsDead && other.GetComponent<ObstaclePoolable>() != null)
        {
            IsDead = true;
            GameManager.Instance.OnBallDied();
        }
    }

    public void Revive()
    {
        IsDead = false;
    }
}
