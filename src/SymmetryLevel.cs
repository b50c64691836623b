using UnityEngine;
using System.Collections.Generic;

public class SymmetryLevel : MonoBehaviour {

    /// <summary>
    /// Positions that mark which sequins belong to the answer; Symmetry reads them from this
    /// component.
    /// </summary>
    public List<Transform> points;
    [Space(20)]
    public UI2DSprite mainSprite;
    [Space(20)]
    public UI2DSprite flipSprite;

    public UIWidget mainWidget;
    public UIWidget flipWidget;

    public bool isTrainingLevel;
    public GameObject trainingPoint;
    public int counter;

    void Update()
    {
        if (isTrainingLevel)
        {
            // The pointer is hidden while heading to points 0 and 3 and shown on the other legs.
            if (counter == 0 || counter == 3)
            {
                trainingPoint.GetComponent<UI2DSprite>().enabled = false;
            }
            else
            {
                trainingPoint.GetComponent<UI2DSprite>().enabled = true;
            }

            // MoveTowards covers at most 0.01 units per frame and lands exactly on the target, so
            // the equality test below can succeed.
            trainingPoint.transform.position = Vector3.MoveTowards(trainingPoint.transform.position, points[counter].transform.position, 0.01f);
            if(trainingPoint.transform.position == points[counter].transform.position)
            {
                // After the last point the counter wraps to 0, so the training pointer loops
                // forever.
                if (counter == points.Count - 1)
                {
                    counter = 0;
                }
                else
                {
                    counter++;
                }
            }
        }
    }

    public void SetSprites(Sprite main, Sprite flip)
    {
        mainSprite.sprite2D = main;
        flipSprite.sprite2D = flip;
    }

    public void DisableLevel()
    {
        // The flip sprite's object is deactivated as well as this object.
        flipSprite.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
