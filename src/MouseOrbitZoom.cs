/*
 * Orbits the camera around target in one of three states kept in camState: Rotate, Zoom or Move.
 * Update does nothing unless target is set and PolyGameScript.Instance.isDragObject is true. With
 * one or no touches it chooses Rotate. With two touches it chooses Zoom when the pinch delta
 * exceeds deltaToMove; otherwise a quarter second of two-touch input switches to Move. LateUpdate
 * refreshes touchesDelta after Update, so Update always reads the previous frame's pinch value.
 * Each active frame ends in ChangeTransform, which places the camera distance behind target along
 * the orbit rotation.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitZoom : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; with several instances, the last one to wake is kept.
    /// </summary>
    public static MouseOrbitZoom Instance;
    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    /// <summary>
    /// Absolute pinch delta above which two touches count as zoom rather than feeding the Move
    /// timer.
    /// </summary>
    public float deltaToMove = 5f;

    private Rigidbody rigidbody;

    float x = 0.0f;
    float y = 0.0f;
    private float moveX = 0.0f;
    private float moveY = 0.0f;

    [Header("Bounding Box")]
    public float boundingRadius = 5;

    private Vector3 negDistance;
    private Quaternion rotation;
    private Vector3 position;
    private float touchesDelta;
    private RaycastHit hit;
    private Vector3 targetPosition;
    private float targetDistance = 5f;
    private CameraState camState;

    private float timer;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
    {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        rigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
        if (rigidbody != null)
        {
            rigidbody.freezeRotation = true;
        }
        targetDistance = this.distance;
        
    }

    void Update()
    {
        if (target && PolyGameScript.Instance.isDragObject)
        {
            if(Input.touchCount<=1)
            {
                // Dropping to one touch returns to Rotate from any state and resets the Move
                // timer.
                if(camState!=CameraState.Rotate)
                {
                    camState = CameraState.Rotate;
                    timer = 0;
                }
            }
            else if(Input.touchCount==2)
            {
                // Once in Move, this test fails and the else branch leaves Move unchanged, so a
                // pan lasts until the touch count drops.
                if(Mathf.Abs(touchesDelta)>deltaToMove && camState!=CameraState.Move)
                {
                    if(camState!=CameraState.Zoom)
                    {
                        camState = CameraState.Zoom;
                        timer = 0;
                    }
                    
                }
                else
                {
                    UpdateTimerToMove();
                }
            }

            if(camState==CameraState.Rotate)
            {
                Rotate();
            }
            else if(camState==CameraState.Zoom)
            {
                Zoom();
            }
            else if(camState==CameraState.Move)
            {
                Move();
            }

            ChangeTransform();
        }

    }

    void UpdateTimerToMove()
    {
        if(camState!=CameraState.Move)
        {
            timer += Time.deltaTime;
            if(timer >= 0.25f)
            {
                camState = CameraState.Move;
            }
        }
    }

    private void LateUpdate()
    {
        if(Input.touchCount>=2)
        {
            touchesDelta = DetectTouchMovement.Calculate();
        }
    }

    private void Rotate()
    {
        // Yaw speed scales with distance: axis 0.1, xSpeed 120 and distance 5 give 0.1*120*5*0.02
        // = 1.2 degrees, while pitch from the same axis value moves 0.24 degrees.
        x += CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
        y -= CrossPlatformInputManager.GetAxis("Mouse Y") * ySpeed * 0.02f;

        y = ClampAngle(y, yMinLimit, yMaxLimit);

        rotation = Quaternion.Euler(y, x, 0);

        transform.rotation = rotation;
    }

    private void Zoom()
    {
        if (touchesDelta != 0)
        {
            // Each zoom frame steps the goal 0.05 units against the sign of the pinch delta;
            // distance then follows at one unit per second.
            targetDistance -= Mathf.Sign(touchesDelta) * 0.05f;
        }
        targetDistance = Mathf.Clamp(targetDistance, distanceMin, distanceMax);
        distance = Mathf.MoveTowards(distance, targetDistance, Time.deltaTime);
        negDistance.z = -distance;
    }

    private void Move()
    {
        moveX = CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed *0.01f * Time.deltaTime;
        moveY = CrossPlatformInputManager.GetAxis("Mouse Y") * ySpeed *0.01f * Time.deltaTime;
        targetPosition = moveX * transform.right + moveY * transform.up;

        target.position +=  targetPosition;
        // Keeps the target within boundingRadius of the world origin, the sphere drawn by
        // OnDrawGizmos.
        target.position = Vector3.ClampMagnitude(target.position, boundingRadius);
    }

    public void SetTargetLocation(Vector3 newPosition)
    {
        target.position = newPosition;
    }

    private void ChangeTransform()
    {
        negDistance.z = -distance;
        // This uses distance from before this call's MoveTowards, so the eased value shows in the
        // next frame; in Zoom, distance is eased twice per frame.
        position = rotation * negDistance;
        distance = Mathf.MoveTowards(distance, targetDistance, Time.deltaTime);
        transform.position = target.position + position;
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Wraps once by 360 before clamping: 370 becomes 10, which lies inside the default -20..80
        // range.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(Vector3.zero, boundingRadius);
    }
}
