using UnityEngine;

public class Acceleration : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Adds tilt every frame, so holding the device tilted keeps it rotating.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x + Input.acceleration.x * 10, transform.eulerAngles.y, transform.eulerAngles.z);
    }
}
