/*
 * Follows the ball downward at the height offset measured in Start, and never rises when the ball
 * bounces; Reset puts the camera back at its scene position.
 */
using UnityEngine;

/// <summary>
/// Камера опускается вслед за шариком и не поднимается при отскоках
/// </summary>
public class HelixCamera : MonoBehaviour
{
    public static HelixCamera Instance;

    public float followSpeed = 10;

    Vector3 startPosition;
    float offsetY;

    private void Awake()
    {
        Instance = this;
        startPosition = transform.position;
    }

    private void Start()
    {
        // This is in Start because Awake has run on every object by then, so HelixGame.Instance is
        // set.
        offsetY = startPosition.y - HelixGame.Instance.ball.transform.position.y;
    }

    private void LateUpdate()
    {
        float targetY = HelixGame.Instance.ball.transform.position.y + offsetY;
        // The camera moves only toward a lower target, easing down by followSpeed * deltaTime of
        // the gap, e.g. 10 * 0.016 = 0.16 per frame.
        if (targetY < transform.position.y)
        {
            Vector3 position = transform.position;
            position.y = Mathf.Lerp(position.y, targetY, followSpeed * Time.deltaTime);
            transform.position = position;
        }
    }

    public void Reset()
    {
        transform.position = startPosition;
    }
}
