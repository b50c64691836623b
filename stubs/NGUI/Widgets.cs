// Stand-in for NGUI's widgets (outside code, not rebuilt): they keep the values the game sets (text, sprite, texture, fill, colour, size); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    const int minSize = 2;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, minSize); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, minSize); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    /// <summary>
    /// In NGUI, setting pivot moves the transform so the widget stays where it was on screen; only
    /// rawPivot leaves the position alone. This stub just stores the value.
    /// </summary>
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    // Fraction of the size that lies left of / below the pivot (NGUI's pivot offset).
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    // Rectangle in the widget's own space: left, bottom, right, top.
    public Vector4 drawingDimensions
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    // Midpoints of the left, top, right and bottom sides, in relativeTo's space (world space if null).
    public Vector3[] GetSides(Transform relativeTo)
    {
        Vector4 d = drawingDimensions;
        float cx = (d.x + d.z) * 0.5f, cy = (d.y + d.w) * 0.5f;
        Vector3[] sides = { new Vector3(d.x, cy, 0f), new Vector3(cx, d.w, 0f), new Vector3(d.z, cy, 0f), new Vector3(cx, d.y, 0f) };
        for (int i = 0; i < 4; i++)
        {
            sides[i] = transform.TransformPoint(sides[i]);
            if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }

    /// <summary>
    /// Only the targets and fractions are recorded. Unlike NGUI, nothing in this stub ever moves or
    /// resizes the widget to follow its anchors.
    /// </summary>
    public void SetAnchor(GameObject go, float left, float bottom, float right, float top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor = new AnchorPoint(left) { target = t };
        bottomAnchor = new AnchorPoint(bottom) { target = t };
        rightAnchor = new AnchorPoint(right) { target = t };
        topAnchor = new AnchorPoint(top) { target = t };
    }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;
    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
}

public class UIFont : MonoBehaviour { }
