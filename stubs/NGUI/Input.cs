// Stand-in for NGUI's UICamera, UIButton, UISlider and UIEventTrigger (outside code, not rebuilt): the host's clicks, presses and drags of a press are dispatched to a GameObject as NGUI would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
    }

    public static readonly List<UICamera> list = new List<UICamera>();
    public static UICamera current;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject hoveredObject;

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // Points the current touch at go, at go's place on the screen as seen by the first UI camera.
    static bool Begin(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        current = list.Find(c => c != null && c.isActiveAndEnabled);
        Camera cam = current != null ? current.GetComponent<Camera>() : null;
        Vector2 pos = currentTouch.pos;
        if (cam != null) { Vector3 s = cam.WorldToScreenPoint(go.transform.position); pos = new Vector2(s.x, s.y); }
        currentTouch.delta = pos - currentTouch.pos;
        currentTouch.lastPos = currentTouch.pos = pos;
        currentTouch.current = hoveredObject = go;
        return true;
    }

    // NGUI's raycast does not hit a disabled collider, so clicks and presses miss it (a release still reaches it).
    static bool Off(GameObject go) { Collider c = go != null ? go.GetComponent<Collider>() : null; return c != null && !c.enabled; }

    public static void Click(GameObject go)
    {
        if (Off(go) || !Begin(go)) return;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public static void Press(GameObject go, bool pressed)
    {
        if ((pressed && Off(go)) || !Begin(go)) return;
        if (pressed) currentTouch.totalDelta = Vector2.zero;
        currentTouch.pressed = pressed ? go : null;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && button.isEnabled) button.state = pressed ? UIButton.State.Pressed : UIButton.State.Normal;
        go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    // The finger moves to pos while a press is held: the pressed object gets NGUI's OnDrag.
    public static void Drag(Vector2 pos)
    {
        GameObject go = currentTouch.pressed;
        if (go == null || !go.activeInHierarchy) return;
        currentTouch.delta = pos - currentTouch.pos;
        currentTouch.totalDelta += currentTouch.delta;
        currentTouch.lastPos = currentTouch.pos = pos;
        go.SendMessage("OnDrag", currentTouch.delta, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButton : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] Sprite mNormalSprite2D;
    bool mInit;
    State mState = State.Normal;

    UI2DSprite Target() { return GetComponent<UI2DSprite>(); }

    // Runs in component order with the object's other OnClick receivers, as NGUI's message does.
    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }

    // The normal sprite is the widget's own sprite until one is set.
    public Sprite normalSprite2D
    {
        get { Init(); return mNormalSprite2D; }
        set { Init(); mNormalSprite2D = value; if (mState == State.Normal && Target() != null) Target().sprite2D = value; }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        if (mNormalSprite2D == null && Target() != null) mNormalSprite2D = Target().sprite2D;
    }

    public State state
    {
        get { return mState; }
        set
        {
            Init();
            mState = value;
            if (value == State.Normal && mNormalSprite2D != null && Target() != null) Target().sprite2D = mNormalSprite2D;
        }
    }

    // Enabled when the component is and its collider (if any) is; disabling turns the collider off.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) { c.enabled = value; state = value ? State.Normal : State.Disabled; }
            else enabled = value;
        }
    }
}

public class UISlider : MonoBehaviour
{
    public static UISlider current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (current != null) return;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    // As NGUI's slider: a press or drag sets the value to the touch's place across the slider's widget.
    void OnPress(bool pressed) { if (pressed) Follow(); }
    void OnDrag(Vector2 delta) { Follow(); }
    void Follow()
    {
        UIWidget w = GetComponent<UIWidget>();
        Camera cam = UICamera.current != null ? UICamera.current.GetComponent<Camera>() : null;
        if (w == null || cam == null) return;
        Vector3 p = transform.InverseTransformPoint(cam.ScreenToWorldPoint(UICamera.currentTouch.pos));
        Vector4 d = w.drawingDimensions;
        value = (p.x - d.x) / (d.z - d.x);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void Fire(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }

    void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
    void OnClick() { Fire(onClick); }
}
