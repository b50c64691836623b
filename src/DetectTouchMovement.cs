using UnityEngine;

public static class DetectTouchMovement
{
    /// <summary>
    /// How much the distance between the first two touches changed this frame, in pixels:
    /// positive when the fingers spread, negative when they pinch, 0 with fewer than two touches.
    /// </summary>
    public static float Calculate()
    {
        if (Input.touchCount < 2)
        {
            return 0f;
        }
        Touch first = Input.GetTouch(0);
        Touch second = Input.GetTouch(1);
        float distance = Vector2.Distance(first.position, second.position);
        float lastDistance = Vector2.Distance(first.position - first.deltaPosition, second.position - second.deltaPosition);
        return distance - lastDistance;
    }
}
