/*
 * Accumulates orbit angles and a zoom distance from touch input around the current level's
 * transform: one touch adds the cross-platform mouse axes to x and y, while two or more touches
 * step the target distance.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MouseOrbitZoomObject : MonoBehaviour
{

    public Transform Target;
    public float distance = 5f;
    public float xSpeed = 120f;
    public float ySpeed = 120f;
    private float touchesDelta;
    float targetDistance = 5f;
    public float distanceMin = .5f;
    public float distanceMax = 15f;

    private Vector3 negDistance;
    private Quaternion rotation;
    private Vector3 position;

    float x = 0.01f;
    float y = 0.01f;

    void Start()
    {
        Target = PolyGameScript.Instance.currentLevel.transform;

        // Seeding x from yaw and y from pitch makes the accumulated angles start from the current
        // orientation.
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        targetDistance = distance;

    }

    void Update()
    {
        if (Target)
        {
            if (Input.touchCount == 1)
            {
                Rotate();
            }

            if (Input.touchCount >= 2)
            {
                Zoom();
            }
        }
    }

    private void Rotate()
    {
        x += CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed * 0.02f;
        y -= CrossPlatformInputManager.GetAxis("Mouse Y") * ySpeed * 0.02f;

    }

    private void Zoom()
    {

        touchesDelta = DetectTouchMovement.Calculate();
        if (touchesDelta != 0)
        {
            // Only the sign of the pinch delta counts, so each frame moves a fixed 0.05, e.g. 5
            // becomes 4.95 for a positive delta.
            targetDistance -= Mathf.Sign(touchesDelta) * 0.05f;
        }
        targetDistance = Mathf.Clamp(targetDistance, distanceMin, distanceMax);
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Wraps only once, so 370 becomes 10 but -800 becomes -440 before clamping.
        if (angle < -360)
        {
            angle += 360;
        }

        if (angle > 360)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }
}
