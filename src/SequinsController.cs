/*
 * Turns multi-touch drags over a UI rectangle into sequin flips. Pointers are tracked as Finger
 * records, up to maxFingers. Each drag maps the pointer to a world point on main and treats rising
 * y as "up". It then sphere-casts from the camera at radii distance/2, distance and 1.5×distance,
 * and either sets or nudges the rotation of each hit. After each change, ChechActiveSides swaps
 * the visible side and shadow and plays flip sounds. Start gives the three finger delegates an
 * empty subscriber, so invoking them is safe once Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// lastPos holds the last world point seen for this pointer. The next drag compares against it to
/// find the direction and size of the move.
/// </summary>
public class Finger
{
    public PointerEventData data;
    public Vector3 lastPos;

    public Finger(PointerEventData _data, Vector3 _lastPos)
    {
        data = _data;
        lastPos = _lastPos;
    }
}

public class SequinsController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public static SequinsController I;

    public List<PointerEventData> dataList = new List<PointerEventData>();
    public List<Finger> fingers = new List<Finger>();
    public RectTransform main;
    /// <summary>
    /// A shared scratch value that OnPointerDown, OnDrag and RotateAllDown all overwrite.
    /// </summary>
    public Vector3 mainPos = Vector3.zero;
    public Camera cam;
    public float time = 0.5f;
    /// <summary>
    /// When false, full-mode drags rotate nothing and pointer down does not start the loop sound.
    /// </summary>
    public bool canRotate = true;
    /// <summary>
    /// When false, downward drags leave sequins unchanged in every path.
    /// </summary>
    public bool canDown = true;
    public List<GameObject> objs;
    public List<Vector3> lastPos;
    public float check;
    public Text text;
    public int fingerCount;
    public float angleX;
    public float angleY;
    public float angleZ;
    public List<GameObject> ignoreObjs;
    public GameObject test;
    public bool drag;
    public bool up;
    private Finger currFinger;
    public GameObject sequinsParent;
	/// <summary>
	/// Pointers that arrive once this many are tracked are never added, so their drags do nothing.
	/// </summary>
	public int maxFingers;
    /// <summary>
    /// Base sphere-cast radius; the casts use half of it, all of it and 1.5 times it.
    /// </summary>
    public float distance;
    /// <summary>
    /// z and z1 are depth offsets subtracted from a hit's z when building the LookRotation target,
    /// so they change the resulting angle.
    /// </summary>
    public float z;
    public float z1;
    private float timer;

    /// <summary>
    /// q, origin, direction, buf, point and pos are per-hit scratch values, reused on every drag.
    /// </summary>
    private Quaternion q;

    private Vector3 origin;
    private Vector3 direction;
    private Vector3 buf;

    private Vector3 point;
   
    private Vector3 pos;

    /// <summary>
    /// Chooses the simpler drag path, which makes one cast of radius distance aimed past the top or
    /// bottom edge of the screen.
    /// </summary>
    public bool mini;

    public bool couple;

    [Header("Sounds")]
    public bool useLoopSound = true;

    public AudioClip loopSound;
    public AudioClip startSound;

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        timer = time;
        // With an empty handler attached, onFingerDrag, onFingerDown and onFingerUp are never null
        // once Start has run.
        onFingerDrag += Pacifier;
        onFingerDown += Pacifier;
        onFingerUp += Pacifier;      
    }

	void Pacifier()
	{
		
	}

    public delegate void OnFingerDown();
    public delegate void OnFingerDrag();
    public delegate void OnFingerUp();

    public OnFingerDrag onFingerDrag;
    public OnFingerDown onFingerDown;
    public OnFingerUp onFingerUp;

    public virtual void OnDrag(PointerEventData data)
    {
            // timer counts down by the frame time on each drag and resets to time when it reaches
            // zero.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                timer = time;
            } 

            // Matches by the PointerEventData reference, so one finger is tracked per pointer; an
            // untracked pointer moves nothing.
            currFinger = null;
            foreach (Finger f in fingers)
            {
                if (f.data == data)
                {
                    currFinger = f;
                    break;
                }
            }
            if (currFinger == null)
            {
                return;
            }
               
            // The pointer's screen position becomes a world point on main's plane and is stored in
            // mainPos.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(main, currFinger.data.position, cam, out mainPos);                          


        // The direction changes only when y changes; a purely sideways move keeps the previous
        // value of up. lastPos.y 1.0 and mainPos.y 1.2 set up to true.
        if (mainPos.y - currFinger.lastPos.y > 0)
        {                             
            up = true;
        }
        else if (mainPos.y - currFinger.lastPos.y != 0)
        {    
            up = false;                                
        }


        if (!mini)
        {
            if (canRotate)
            {                

                // Moves longer than 0.3 world units are sampled in five steps; shorter moves use
                // one set of casts aimed at mainPos.
                if (Vector3.Distance(currFinger.lastPos, mainPos) > 0.3f)
                {
                    point = mainPos;
                    // point moves from mainPos toward lastPos by a fifth of the gap each pass.
                    // With mainPos x=1 and lastPos x=0, the samples are 0.8, 0.6, 0.4, 0.2 and
                    // 0.0, ending at lastPos.
                    for (int i = 5; i > 0; i--)
                    {
                        point += (currFinger.lastPos - mainPos)/5f;

                        origin = cam.ScreenToWorldPoint(currFinger.data.position);
                        direction = point - cam.ScreenToWorldPoint(currFinger.data.position);

                       
                        if (up)
                        {
                            RaycastHit[] hits1 = Physics.SphereCastAll(origin, distance*1.5f, direction);                        

                            foreach (RaycastHit hit in hits1)
                            {
                                pos = hit.transform.position;
                                // Only the z component of the look rotation is kept; x and w are
                                // forced to 0 and y to 1, so the comparison and assignment below
                                // work on z alone.
                                q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1 * 10) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                // An upward pass only raises rotation.z. It is applied when the
                                // current z is at or below the target, so this pass never turns a
                                // sequin back down.
                                if (hit.transform.rotation.z <= q.z)
                                {                                    
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);                     
                             
                            }
                        }
                        else
                        {
                            if (!canDown)
                            {
                                // Leaves the whole five-step loop, not only this sample, when
                                // downward flips are blocked.
                                break;
                            }

                            RaycastHit[] hits1 = Physics.SphereCastAll(origin, distance * 1.5f, direction);

                            foreach (RaycastHit hit in hits1)
                            {
                                pos = hit.transform.position;
                                q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1 * 10) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                // A downward pass only lowers rotation.z, mirroring the upward
                                // check.
                                if (hit.transform.rotation.z >= q.z)
                                {
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);

                            }
                        }
                        // The second stage casts at radius distance with offset z1*2, then at
                        // distance/2, aiming past the screen edge in the drag direction.
                        if(up)
                        {
                            RaycastHit[] hits = Physics.SphereCastAll(origin, distance, direction);
                            foreach (RaycastHit hit in hits)
                            {
                                pos = hit.transform.position;
                                q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1*2) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                if (hit.transform.rotation.z <= q.z)
                                {
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);
                            }
                            RaycastHit[] hits2 = Physics.SphereCastAll(origin, distance / 2, direction);

                            foreach (RaycastHit hit in hits2)
                            {
                                pos = hit.transform.position;

                                // buf is the world point 10 pixels above the top centre of the
                                // screen, so the innermost ring tilts toward the top.
                                RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, cam.pixelHeight+10), cam, out buf);

                                q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                if (hit.transform.rotation.z <= q.z)
                                {
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);
                            }
                        }
                        else
                        {
                            if (!canDown)
                            {
                                break;
                            }

                            RaycastHit[] hits = Physics.SphereCastAll(origin, distance, direction);
                            foreach (RaycastHit hit in hits)
                            {
                                pos = hit.transform.position;
                                q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1 * 2) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                if (hit.transform.rotation.z >= q.z)
                                {
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);
                            }
                            RaycastHit[] hits2 = Physics.SphereCastAll(origin, distance / 2, direction);

                            foreach (RaycastHit hit in hits2)
                            {
                                pos = hit.transform.position;

                                // Here buf is 10 pixels below the bottom centre, so the innermost
                                // ring tilts toward the bottom.
                                RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2,-10), cam, out buf);

                                q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up);
                                q.x = 0f;
                                q.y = 1f;
                                q.w = 0f;

                                if (hit.transform.rotation.z >= q.z)
                                {
                                    hit.transform.rotation = q;
                                }
                                ChechActiveSides(hit.transform);
                            }
                        }

                    }
                }
                else
                {
                    // The short-move path casts once from the pointer toward mainPos, at three
                    // radii.
                    origin = cam.ScreenToWorldPoint(currFinger.data.position);
                    direction = mainPos - cam.ScreenToWorldPoint(currFinger.data.position);
                    RaycastHit[] hits2 = Physics.SphereCastAll(origin, distance / 2, direction);

                    foreach (RaycastHit hit in hits2)
                    {
                        pos = hit.transform.position;
                        q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z) - pos, Vector3.up);
                        q.x = 0f;
                        q.y = 1f;
                        q.w = 0f;
                        // Each hit turns only in the drag direction, and downward turns also need
                        // canDown.
                        if (hit.transform.rotation.z <= q.z && up)
                        {
                            hit.transform.rotation = q;
                        }
                        if (hit.transform.rotation.z >= q.z && !up && canDown)
                        {
                            hit.transform.rotation = q;
                        } 
                        ChechActiveSides(hit.transform);
                    }
                    RaycastHit[] hits3 = Physics.SphereCastAll(origin, distance, direction);                    

                    foreach (RaycastHit hit in hits3)
                    {
                        pos = hit.transform.position;
                        q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1) - pos, Vector3.up);
                        q.x = 0f;
                        q.y = 1f;
                        q.w = 0f;

                        if (hit.transform.rotation.z <= q.z && up)
                        {
                            hit.transform.rotation = q;
                        }
                        if (hit.transform.rotation.z >= q.z && !up && canDown)
                        {
                            hit.transform.rotation = q;
                        } 
                        ChechActiveSides(hit.transform);
                    }

                    // The outer ring is nudged, not set. Its z is compared with this controller's
                    // own rotation.z, shifted by 0.4. A hit that lags by more than that rolls 5
                    // degrees about forward, with the sign set by which side of mainPos.x it lies
                    // on, and 3 degrees about right. A hit exactly at mainPos.x gets only the
                    // 3-degree roll.
                    RaycastHit[] hits1 = Physics.SphereCastAll(origin, distance*1.5f, direction);
                    foreach (RaycastHit hit in hits1)
                    {
                        if (up)
                        {
                            if (transform.rotation.z - 0.4f > hit.transform.rotation.z)
                            {  
                                if (hit.transform.position.x < mainPos.x)
                                {
                                    hit.transform.Rotate(-Vector3.forward, 5);
                                }
                                if (hit.transform.position.x > mainPos.x)
                                {
                                    hit.transform.Rotate(Vector3.forward, 5);
                                }
                                hit.transform.Rotate(-Vector3.right, 3);
                            }
                        }
                        if (!up && canDown)
                        {
                            if (transform.rotation.z + 0.4f < hit.transform.rotation.z)
                            {
                                if (hit.transform.position.x < mainPos.x)
                                {
                                    hit.transform.Rotate(Vector3.forward, 5);
                                }
                                if (hit.transform.position.x > mainPos.x)
                                {
                                    hit.transform.Rotate(-Vector3.forward, 5);
                                }
                                hit.transform.Rotate(Vector3.right, 3);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The mini path makes one cast of radius distance toward mainPos and aims each hit
            // past the screen edge in the drag direction.
            origin = cam.ScreenToWorldPoint(currFinger.data.position);
            direction = mainPos - cam.ScreenToWorldPoint(currFinger.data.position);

            if (up)
            {
                RaycastHit[] hits2 = Physics.SphereCastAll(origin, distance, direction);

                foreach (RaycastHit hit in hits2)
                {
                    pos = hit.transform.position;

                    RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, cam.pixelHeight + 10), cam, out buf);

                    q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up);

                    q.x = 0f;
                    q.y = 1f;
                    q.w = 0f;

                    if (hit.transform.rotation.z <= q.z)
                    {
                        hit.transform.rotation = q;
                    }
                    ChechActiveSides(hit.transform);
                }
            }
            else if (canDown)
            {
                RaycastHit[] hits2 = Physics.SphereCastAll(origin, distance, direction);

                foreach (RaycastHit hit in hits2)
                {
                    pos = hit.transform.position;

                    RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, -10), cam, out buf);

                    q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up);

                    q.x = 0f;
                    q.y = 1f;
                    q.w = 0f;

                    if (hit.transform.rotation.z >= q.z)
                    {
                        hit.transform.rotation = q;
                    }
                    ChechActiveSides(hit.transform);
                }
            }
        }              
        // The drag delegate fires only after all rotations. lastPos is updated last, so the next
        // drag measures from here. The early return for an untracked pointer skips both.
        onFingerDrag();
        currFinger.lastPos = mainPos;
    }
    /// <summary>
    /// Ignores null transforms and objects without a Sequin. rotation.z at or below 0 shows
    /// sides[1] and shadows[1], otherwise index 0, so both arrays need two entries. A local x angle
    /// between 285 and 320 counts as up and one between 42 and 77 as down. Entering a band from the
    /// other state flips isUp and plays the first sound at 0.5 volume; staying in the same band
    /// plays the second sound at volume 1. Angles outside both bands play nothing.
    /// </summary>
    private void ChechActiveSides(Transform t)
    {
        if (t != null)
        {                        
            Sequin seq = t.GetComponent<Sequin>();
            if (seq != null)
            {
                if (t.rotation.z <= 0)
                {
                    seq.sides[0].SetActive(false);
                    seq.sides[1].SetActive(true);

                    seq.shadows[0].SetActive(false);
                    seq.shadows[1].SetActive(true);
                }
                else
                {
                    seq.sides[0].SetActive(true);
                    seq.sides[1].SetActive(false);

                    seq.shadows[0].SetActive(true);
                    seq.shadows[1].SetActive(false);
                }

                if (seq.transform.localEulerAngles.x > 285 && seq.transform.localEulerAngles.x < 320)
                {
                    if (!seq.isUp)
                    {
                        seq.isUp = true;
                        SequinsSoundController.Instance.PlaySequinSound(-1, 0.5f);
                    }
                    else
                    {
                        SequinsSoundController.Instance.PlaySequin2Sound(-1, 1f);
                    }
                }
                if (seq.transform.localEulerAngles.x > 42 && seq.transform.localEulerAngles.x < 77)
                {
                    if (seq.isUp)
                    {
                        seq.isUp = false;
                        SequinsSoundController.Instance.PlaySequinSound(-1, 0.5f);
                    }
                    else
                    {
                        SequinsSoundController.Instance.PlaySequin2Sound(-1, 1f);
                    }
                }
            }
        }
    }

	/// <summary>
	/// onFingerDown fires even when the pointer is not tracked because maxFingers is reached.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
        if (fingers.Count < maxFingers)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(main, eventData.position, cam, out mainPos);
            // lastPos starts at the press point, so the first drag measures from where the finger
            // went down.
            fingers.Add(new Finger(eventData, mainPos));
            drag = true;
            if (useLoopSound && canRotate)
            {
                SoundPlayer.Instance.PlayLoopSound(loopSound);
            }
        }
		onFingerDown();
	}
	
	/// <summary>
	/// onFingerUp fires before the finger is removed.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{	
		onFingerUp();

        foreach(Finger f in fingers)
        {
            if(f.data == eventData)
            {
                fingers.Remove(f);
                // The break is required: changing the list and then continuing the foreach would
                // throw.
                break;
            }
        }


        // Sound stops only once no finger remains. Instance is checked because SoundPlayer may
        // already be gone.
        if (fingers.Count == 0)
        {
            if (useLoopSound)
            {
                if (SoundPlayer.Instance)
                {
                    SoundPlayer.Instance.StopLoopSound();
                }
            }
            else
            {
                if (SoundPlayer.Instance)
                {
                    SoundPlayer.Instance.StopAllOneshots();
                }
            }
        }

        // Cleared on any release, even while other fingers are still down.
        drag = false;
	}

	/// <summary>
	/// Drops all tracked fingers without firing onFingerUp or stopping any sound.
	/// </summary>
	public void ClearFingers()
	{
		fingers.Clear();
	}

    /// <summary>
    /// Syncs the visible side of every object in objs with its current rotation; this can also play
    /// flip sounds.
    /// </summary>
    public void CheckActive()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            ChechActiveSides(objs[i].transform);
        }    
    }

    /// <summary>
    /// Adds a random value in [-0.1, 0.1] to each object's raw rotation y component.
    /// </summary>
    public void Randomize()
    {
        foreach (GameObject obj in objs)
        {
            obj.transform.rotation = new Quaternion(
                obj.transform.rotation.x,
                obj.transform.rotation.y + Random.Range(-0.1f, 0.1f),
                obj.transform.rotation.z,
                obj.transform.rotation.w);
        }
    }

    /// <summary>
    /// Aims every object at a point level with a screen position 300 pixels below the bottom
    /// centre, with a depth offset of 0.2. It keeps only z in the same (0, 1, z, 0) form used while
    /// dragging. Sides are then synced before the random offset is added.
    /// </summary>
    public void RotateAllDown()
    {
        foreach (GameObject obj in objs)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, -300), cam, out mainPos);
            q = Quaternion.LookRotation(new Vector3(obj.transform.position.x, mainPos.y, obj.transform.position.z - 0.2f) - obj.transform.position, Vector3.up);
            q = new Quaternion(0, 1, q.z, 0);
            obj.transform.rotation = q;
        }

        CheckActive();
        Randomize();
    }
}
