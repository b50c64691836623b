// Stand-in for NGUI's UIGrid, UITable and UIScrollView (outside code, not rebuilt): grids and tables lay their children out; the scroll view moves its transform.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;

    public bool repositionNow { set { if (value) enabled = true; } }

    protected virtual void Start() { Reposition(); enabled = false; }
    protected virtual void Update() { Reposition(); enabled = false; }

    // The children laid out, in sibling order; inactive ones are skipped when hideInactive is set.
    internal static List<Transform> Children(Transform parent, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in parent)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        return list;
    }

    // Cells run left to right (Horizontal) or top to bottom (Vertical) from the grid's origin, wrapping after maxPerLine.
    public virtual void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in Children(transform, hideInactive))
        {
            Vector3 p = t.localPosition;
            if (arrangement == Arrangement.CellSnap)
            {
                if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
                if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
            }
            else if (arrangement == Arrangement.Horizontal) { p.x = cellWidth * x; p.y = -cellHeight * y; }
            else { p.x = cellWidth * y; p.y = -cellHeight * x; }
            t.localPosition = p;
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
        }
    }
}

public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }

    public int columns;
    public Direction direction = Direction.Down;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    public bool repositionNow { set { if (value) enabled = true; } }

    protected virtual void Start() { Reposition(); enabled = false; }
    protected virtual void LateUpdate() { Reposition(); enabled = false; }


    // Bounds (left, bottom, right, top) of the active widgets under t, in t's space.
    static Vector4 Bounds(Transform t)
    {
        bool any = false;
        Vector4 b = Vector4.zero;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Vector4 d = w.drawingDimensions;
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = t.InverseTransformPoint(w.transform.TransformPoint(new Vector3(i < 2 ? d.x : d.z, i % 2 == 0 ? d.y : d.w, 0f)));
                if (!any) { b = new Vector4(c.x, c.y, c.x, c.y); any = true; }
                b = new Vector4(Mathf.Min(b.x, c.x), Mathf.Min(b.y, c.y), Mathf.Max(b.z, c.x), Mathf.Max(b.w, c.y));
            }
        }
        return b;
    }

    // Children fill rows of `columns` cells (one row if 0); each column is as wide as its widest child and each row as tall
    // as its tallest; a child's bounds sit at its cell's top-left corner (bottom-left going Up), inset by padding.
    public virtual void Reposition()
    {
        List<Transform> children = UIGrid.Children(transform, hideInactive);
        int n = children.Count, cols = columns > 0 ? Mathf.Min(columns, Mathf.Max(n, 1)) : Mathf.Max(n, 1);
        Vector4[] bounds = new Vector4[n];
        float[] colW = new float[cols], rowH = new float[(n + cols - 1) / cols];
        for (int i = 0; i < n; i++)
        {
            bounds[i] = Bounds(children[i]);
            colW[i % cols] = Mathf.Max(colW[i % cols], bounds[i].z - bounds[i].x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], bounds[i].w - bounds[i].y);
        }
        float y = 0f;
        for (int r = 0, i = 0; r < rowH.Length; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && i < n; c++, i++)
            {
                Vector3 p = children[i].localPosition;
                p.x = x + padding.x - bounds[i].x;
                p.y = direction == Direction.Down ? -(y + padding.y) - bounds[i].w : y + padding.y - bounds[i].y;
                children[i].localPosition = p;
                x += colW[c] + padding.x * 2f;
            }
            y += rowH[r] + padding.y * 2f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public Vector3 currentMomentum = Vector3.zero;
    bool mHasStart;
    Vector3 mStartPosition;

    void Awake() { RememberStart(); }

    void RememberStart()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
    }

    // The content's starting place (as laid out in the scene) is its reset position.
    public void ResetPosition()
    {
        RememberStart();
        currentMomentum = Vector3.zero;
        MoveRelative(mStartPosition - transform.localPosition);
    }

    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }

    // No spring animation runs in the stand-in, so there is nothing to stop.
    public void DisableSpring() { }
}
