/*
 * Sizes a grid of NGUI items relative to one reference widget's width, then lays the grid out
 * again and puts its scroll view back at the start. Start runs UpdateGrid once, after optionally
 * taking inactive items out of the hierarchy. Other scripts call UpdateGrid again after changing
 * the item lists, for example after appending widgets through SetQuizWidgets or SetSelectWidgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridResizer : MonoBehaviour 
{
    public UIScrollView scroll;
    public UIGrid grid;
    public UIWidget widget;
    public List<UI2DSprite> items;
    public List<UIWidget> itemsWidgets;
    public float SizeMultiplier;
    public float WidthMultiplier;
    public float HeightMultiplier;
    public float coliderSizeMultiplier;
    public bool disableInactive;
    public bool coliders;
    /// <summary>
    /// Lays children out again each time the object is re-enabled, using whatever cell sizes the
    /// last UpdateGrid set.
    /// </summary>
    private void OnEnable()
    {
        grid.Reposition();
    }
    void Start ()
    {
        foreach (UI2DSprite t in items)
        {
            if (disableInactive)
            {
                // Setting the parent to null takes inactive items out of the grid, so Reposition
                // never leaves gaps for them. They stay in items and are still resized.
                if (!t.gameObject.activeInHierarchy)
                {
                    t.gameObject.transform.parent = null;
                }
            }
        }
        UpdateGrid();
	}
    /// <summary>
    /// Every size is derived from widget.width. With width 1000, SizeMultiplier 0.2 and
    /// coliderSizeMultiplier 1.1, each item becomes 200 wide with a 220 by 220 collider.
    /// </summary>
    public void UpdateGrid()
    {
        foreach (UI2DSprite t in items)
        {
            t.width = (int)(widget.width * SizeMultiplier);

            if (coliders)
                t.gameObject.GetComponent<BoxCollider>().size = new Vector3(t.width * coliderSizeMultiplier, t.width * coliderSizeMultiplier, 0);
        }

        if (itemsWidgets.Count > 0)
        {
            foreach (UIWidget t in itemsWidgets)
            {
                t.width = (int)(widget.width * SizeMultiplier);

                if (coliders)
                    t.gameObject.GetComponent<BoxCollider>().size = new Vector3(t.width * coliderSizeMultiplier, t.width * coliderSizeMultiplier, 0);
            }
        }

        // Only Horizontal and Vertical arrangements get new cell sizes and a reposition. Both the
        // cell width and the cell height are scaled from the widget's width.
        switch (grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                grid.cellWidth = (int)(widget.width * WidthMultiplier);
                grid.cellHeight = (int)(widget.width * HeightMultiplier);
                grid.Reposition();
                break;
            case UIGrid.Arrangement.Vertical:
                grid.cellWidth = (int)(widget.width * WidthMultiplier);
                grid.cellHeight = (int)(widget.width * HeightMultiplier);
                grid.Reposition();
                break;
        }

        UpdateScroll();
    }

    public void UpdateScroll()
    {
        // Skipped when no scroll view is assigned. Otherwise spring and momentum are stopped
        // first, so ResetPosition is not undone by motion still in progress.
        if (scroll)
        {
            scroll.GetComponent<UIScrollView>().DisableSpring();
            scroll.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
            scroll.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Only appends, so the same items can be added twice. The new widgets are resized on the next
    /// UpdateGrid.
    /// </summary>
    public void SetQuizWidgets(List<QuizLevelItem> levelItems)
    {
        foreach (QuizLevelItem t in levelItems)
        {
            itemsWidgets.Add(t.GetComponent<UIWidget>());
        }
    }

    public void SetSelectWidgets(List<SelectItem> levelItems)
    {
        foreach (SelectItem t in levelItems)
        {
            itemsWidgets.Add(t.lockItem.GetComponent<UIWidget>());
        }
    }
}
