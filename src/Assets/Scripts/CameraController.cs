/*
 * Each frame eases this camera toward the target's position pushed 10 units back on z, using
 * SmoothDamp with a 0.25 second smooth time; velocity carries the damping state between frames.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] Transform target;
    private Vector3 offset = new Vector3(0f,0f,-10f);
    private float smoothTime = 0.25f;
    private Vector3 velocity = Vector3.zero;

    private void Update()
    {
        Vector3 targetPosition = target.position + offset;
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
    }
}
