/// <summary>
/// What MouseOrbitZoom does with the fingers: one finger rotates, a pinch zooms, two held fingers move.
/// </summary>
public enum CameraState
{
    Rotate,
    Zoom,
    Move
}
