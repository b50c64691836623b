/*
 * Each frame sets this camera's far clip plane to its distance from target minus offset, so
 * nothing at or beyond target is drawn.
 */
using UnityEngine;

public class NumberCameraDistanceUpdater : MonoBehaviour {
	public static NumberCameraDistanceUpdater Instance;
    public float offset = 0.1f;
    public Transform target;

    private Camera numberCam;

	void Start ()
    {
        numberCam = GetComponent<Camera>();
    }
	
	void Update ()
    {
        UpdateCameraDistance();
    }
        
    void UpdateCameraDistance()
    {
        numberCam.farClipPlane = Vector3.Distance(target.position, numberCam.transform.position) - offset;
    }
}
