using UnityEngine;

/// <summary>
/// Keeps the camera level with its target, offset upward, so the board scrolls with the ball.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private float offset;

    void Update()
    {
        var pos = transform.position;
        pos.y = target.position.y + offset;
        transform.position = pos;
    }
}
