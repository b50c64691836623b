/*
 * Completes a part while its button is held on the matching face. Each frame while the parent
 * button reports isPress, Tap reads the object UserFacePicker is hitting. Time is counted only
 * while that object is the part whose index plus one equals IndexButton. Once the time reaches
 * PolyGameScript's limit, the part is marked done, the button is removed and the completion is
 * recorded in SaveController.
 */
using UnityEngine;

    public class TrianglesItemScript : MonoBehaviour
{
    public int IndexButton = 0;
    public GameObject objectHit;
    public TrianglesButtonScript mainParent;
    private float timer = 0f;
    private bool isPress = false;
    private UserFacePicker ufp;
    private PolyPaint.Part partScript;
    public Vector3 tempScale;

    void Start()
    {
        ufp = UserFacePicker.Instance;
        mainParent = GetComponentInParent<TrianglesButtonScript>();
    }
	void Update () {
        // mainParent is found in Start, so the null check covers any frame that runs without a
        // parent button.
        if (mainParent != null && mainParent.isPress)
        {
            Tap();
        }
	}

    public void Tap()
    {
        objectHit = ufp.objectHit;
        if (objectHit != null)
        {
            partScript = objectHit.GetComponent<PolyPaint.Part>();
            // partIndex is 0-based and IndexButton is 1-based; for example, part 4 matches button
            // 5.
            if (partScript != null && (partScript.partIndex + 1) == IndexButton)
            {
                // The timer is not reset when the pointer leaves the part, so time held on it adds
                // up across separate stretches until success.
                timer += Time.deltaTime;
                // For example, with a limit of 0.5 seconds at 60 fps, about 30 matching frames
                // complete the part.
                if (timer >= PolyGameScript.Instance.maxTimeToSucsess)
                {
                    SoundPlayer.Instance.PlaySound(PolyGameScript.Instance.sucsessItemSound);
                    // The button object and this child are destroyed at the end of the frame, so
                    // the rest of this block still runs.
                    Destroy(mainParent.gameObject);
                    PolyPaint.Level.Instance.SetPartMaterial(partScript.partIndex, true);
                    PolyPaint.UIButtonsGeneratorNew.Instance.table.repositionNow = true;

                    // The achievement is granted only for the first part completed.
                    if (SaveController.Instance.countComplete == 0 && AchieveManager.Instance != null)
                    {
                        AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.StartPaint, 1);
                    }

                    SaveController.Instance.queueParts.Add( objectHit );
                    SaveController.Instance.countComplete++; 
                    // The count is incremented first, so the first completed part gets queue index
                    // 1.
                    partScript.queueIndex = SaveController.Instance.countComplete;
                    SaveController.Instance.CheckFinish();
                    timer = 0;
                
                    if (partScript.GetComponent<Outline>() != null)
                        Destroy(partScript.GetComponent<Outline>());
                }
            }
        }
    }
}
