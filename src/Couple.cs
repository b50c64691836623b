/*
 * Sets up the sequin board with two side colours, projects each UI marker point into the main
 * camera's world, and gathers the sequins lying near each point. Each frame, Update runs either
 * Check or RotateDown, chosen by the shared rotate flag. Check sets rotate once at least two
 * points have enough turned sequins. RotateDown then sweeps a target line down the screen, turns
 * sequins back, and clears rotate at the end. sController.canRotate is turned off when two points
 * have any turned sequins and back on when the sweep finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Couple : MonoBehaviour
{
    public Color side1Color;
    public Color side2Color;
    public List<Transform> points;
    /// <summary>
    /// Holds one list per entry of points, in the same order, filled in Start; Check reads it by
    /// point index.
    /// </summary>
    public List<List<GameObject>> sequinsUnderPoint = new List<List<GameObject>>();
    public List<GameObject> allSequinsUnderPoints;
    public float z;
    public List<int> indexes = new List<int>();
    public int first, second;
    [Header("Cameras")]
    [Space(5)]
    public Camera mainCam;
    public GameObject UICam;
    SequinsController sController;
    public bool rotate;
    public float lerpAngle;

    private void Start()
    {
        sController = SequinsController.I;
        Segmenting.I.pattern = Segmenting.Pattern.mini;
        Segmenting.I.Change();
        Segmenting.I.SetTexture(null, 1, side1Color);
        Segmenting.I.SetTexture(null, 0, side2Color);
        for (int i = 0; i < points.Count; i++)
        {
            // Points live on the UI camera, so each goes to screen space and then into the main
            // camera's world to be comparable with sequin positions; z is then replaced by the z
            // field.
            Vector3 p = mainCam.ScreenToWorldPoint(UICam.GetComponent<Camera>().WorldToScreenPoint(points[i].position));
            p.z = z;
            List<GameObject> ls = new List<GameObject>();
            for (int j = 0; j < sController.objs.Count; j++)
            {
                // Keeps sequins inside a square of half-width 0.7 around the point, bounds
                // exclusive; a sequin near two points is added to both lists and twice to
                // allSequinsUnderPoints.
                if (sController.objs[j].transform.position.x > p.x - .7f)
                    if (sController.objs[j].transform.position.x < p.x + .7f)
                        if (sController.objs[j].transform.position.y > p.y - .7f)
                            if (sController.objs[j].transform.position.y < p.y + .7f)
                            {
                                ls.Add(sController.objs[j]);
                                allSequinsUnderPoints.Add(sController.objs[j]);
                            }
            }
            sequinsUnderPoint.Add(ls);
        }
        Check();

    }

    void Check()
    {
        int correct = 0;
        int turned = 0;
        int rotateCorner = 0;
        indexes = new List<int>();
        if (!rotate)
        {
            for (int i = 0; i < points.Count; i++)
            {
                turned = 0;
                for (int j = 0; j < sequinsUnderPoint[i].Count; j++)
                {
                    // This reads the z component of the rotation quaternion, not an angle in
                    // degrees.
                    if (sequinsUnderPoint[i][j].transform.rotation.z > .1f)
                    {
                        turned++;
                    }
                }

                // The threshold is 40% rounded down: 12 sequins gives 4.8, floored to 4. An empty
                // list gives 0, so it always passes.
                if (turned >= Mathf.FloorToInt(sequinsUnderPoint[i].Count / 100f * 40f))
                {
                    correct++;
                    indexes.Add(i);
                }
                if (turned > 0)
                {
                    rotateCorner++;
                }
            }
            if (correct >= 2)
            {
                // The sweep starts at the full screen height and is eased down in RotateDown.
                lerpAngle = SequinsController.I.cam.pixelHeight;
                rotate = true;
            }
            // A point counts here if it has even one turned sequin; two such points block rotation
            // until RotateDown finishes.
            if(rotateCorner >= 2)
            {
                sController.canRotate = false;
            }
        }
    }

    void TurnOnRotate()
    {
        rotate = true;
    }

    void RotateDown()
    {
        // Eases 4% toward 0 each frame: with a pixel height of 1400 it reaches the stop value of
        // 200 after about 48 frames.
        lerpAngle = Mathf.Lerp(lerpAngle, 0, .04f);
        foreach (GameObject item in sController.objs)
        {
            if (item.transform.rotation.z > -.5f)
            {
                // Puts mainPos at the horizontal centre and at height lerpAngle, so the look
                // target moves down as lerpAngle shrinks.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main,
                new Vector2(SequinsController.I.cam.pixelWidth / 2, lerpAngle),
                SequinsController.I.cam,
                out SequinsController.I.mainPos);
                Quaternion q = Quaternion.LookRotation(new Vector3(item.transform.position.x, SequinsController.I.mainPos.y, item.transform.position.z - .2f) - item.transform.position,
                Vector3.up);
                
                // Drops the LookRotation x and w parts, sets y to 1 with a random spread of ±0.2,
                // and keeps its z.
                q = new Quaternion(0, 1 + Random.Range(-.2f, .2f), q.z, 0);
                item.transform.rotation = q;
            }
        }
        SequinsController.I.CheckActive();
        if (lerpAngle <= SequinsController.I.cam.pixelHeight / 7)
        {
            sController.canRotate = true;
            rotate = false;
        }
    }

    private void Update()
    {
        if (rotate)
        {
            RotateDown();
        }
        else
        {
            Check();
        }
    }
}
