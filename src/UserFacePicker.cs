/*
 * While a cast is active, each physics step casts a ray from the mouse position, shifted by
 * offset, through raycastCamera. It keeps in objectHit the collider whose Part matches the item
 * chosen in StartCast. StopCast ends the casting, and objectHit is cleared on the next step.
 */
using System.Collections.Generic;
using PolyPaint;
using UnityEngine;

public class UserFacePicker : MonoBehaviour
{
	public static UserFacePicker Instance;

	public Camera raycastCamera;

	public float rayDistance = 10f;

	public UILabel debugLabel;

	public GameObject objectHit;

	public Vector3 offset = new Vector3(0f, 200f, 0f);

	private Ray ray;

	private RaycastHit hit;

	private RaycastHit[] hits;

	private bool isCast;

	public int currentItemIndex = -1;

	public List<GameObject> test = new List<GameObject>();

	private void Awake()
	{
		Instance = this;
	}

	private void FixedUpdate()
	{
		CheckWhatBehindMouse();
	}

	private void CheckWhatBehindMouse()
	{
		if (isCast)
		{
			MakeRaycast();
		}
		else if (objectHit != null)
		{
			objectHit = null;
		}
	}

	private void MakeRaycast()
	{
		objectHit = null;
		ray = raycastCamera.ScreenPointToRay(Input.mousePosition + offset);
		hits = Physics.RaycastAll(ray, rayDistance);
		test.Clear();
		for (int i = 0; i < hits.Length; i++)
		{
			test.Add(hits[i].collider.gameObject);
			hit = hits[i];
			// The index is one-based against partIndex, so StartCast(3) matches partIndex 2. If
			// several hits match, the last one in the array wins.
			if (hit.collider.GetComponent<Part>() != null && hit.collider.GetComponent<Part>().partIndex == currentItemIndex - 1)
			{
				objectHit = hit.transform.gameObject;
			}
		}
		// Draws to the last hit in the array. With no hits, hit keeps its value from an earlier
		// cast.
		Debug.DrawLine(ray.origin, hit.point, Color.red);
	}

	public void StartCast(int itemIndex)
	{
		currentItemIndex = itemIndex;
		isCast = true;
	}

	public void StopCast()
	{
		isCast = false;
	}
}
