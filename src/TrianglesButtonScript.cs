/*
 * Button for one numbered part of a paint-by-numbers model. Pressing it moves the dragged icon to
 * the touch point, starts UserFacePicker casting for this item's index and sets isPress, which the
 * child TrianglesItemScript polls to run its hit timer. When hints are active, the matching part
 * gets the hint material and a green outline, and onDragUp removes both.
 */
using UnityEngine;

public class TrianglesButtonScript : MonoBehaviour
{
    [HideInInspector]
    public bool isPress;
    private UserFacePicker ufp;
    public TrianglesItemScript item;
    public float upOffsetValue = 100f;
    private MeshRenderer thisMeshRenderer;
    private Outline outline;
    // Use this for initialization
    void Start()
    {
        ufp = UserFacePicker.Instance;
        // Replaces the Inspector value with the child item, which supplies the index used below.
        item = GetComponentInChildren<TrianglesItemScript>();
        // IndexButton is 1-based, so button 1 maps to parts[0].
        thisMeshRenderer = PolyPaint.Level.Instance.parts[item.IndexButton - 1].GetComponent<MeshRenderer>();
        
    }

    public void onDragDown()
    {
        isPress = true;
        gameObject.transform.GetChild(0).GetChild(0).localPosition = UICamera.currentTouch.lastPos;
        ufp.StartCast(item.IndexButton);
        if (PolyByNumbersHints.Instance.active)
        {
            thisMeshRenderer.sharedMaterial = PolyGameScript.Instance.hintMaterial;
            // A new Outline is added on each press with hints on; onDragUp destroys it.
            outline = thisMeshRenderer.gameObject.AddComponent<Outline>();
            outline.OutlineMode = Outline.Mode.SilhouetteOnly;
            outline.OutlineColor = Color.green;
            outline.OutlineWidth = 5f;
        }
    }

    public void onDragUp()
    {
        isPress = false;
        // Resets the dragged icon's position and scale on release.
        gameObject.transform.GetChild(0).GetChild(0).localPosition = new Vector3(0, 0, 0);
        gameObject.transform.GetChild(0).GetChild(0).localScale = item.tempScale;
        ufp.StopCast();
        // Undoes the press's hint look, even if the hint ended during the drag.
        if (outline)
        {
            thisMeshRenderer.sharedMaterial = PolyPaint.Level.Instance.inactiveMaterial;
            Destroy(outline);
        }
    }
	



}
