// The host's scene-building kit: objects, NGUI widgets and buttons, and plain placeholder art (blank textures, silent clips,
// named sprites). What an inspector and an asset folder give a Unity scene, built in code.
using System.Collections.Generic;
using UnityEngine;

public static class Kit
{
    /// <summary>
    /// The parent is set with worldPositionStays false, so the new node sits at the parent's
    /// origin. A node created inactive defers Awake for components added to it until it is
    /// activated.
    /// </summary>
    public static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// localPosition is applied after parenting, so it is relative to the parent.
    /// </summary>
    public static GameObject Node(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = Node(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// The component is added after SetActive. On an active node its Awake therefore runs at once,
    /// before the caller assigns any fields.
    /// </summary>
    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(GameObject parent, string name, string text = "")
    {
        var l = Add<UILabel>(parent, name);
        l.text = text;
        return l;
    }

    public static UI2DSprite Sprite2D(GameObject parent, string name, Sprite sprite = null)
    {
        var s = Add<UI2DSprite>(parent, name);
        s.sprite2D = sprite;
        return s;
    }

    /// <summary>A clickable NGUI button: a collider, a UIButton and what a press runs.</summary>
    public static GameObject Button(GameObject parent, string name, EventDelegate.Callback onClick = null, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        // NGUI's UICamera raycasts against colliders, so without this the button gets no clicks.
        go.AddComponent<BoxCollider>();
        var b = go.AddComponent<UIButton>();
        if (onClick != null) EventDelegate.Add(b.onClick, onClick);
        return go;
    }

    /// <summary>A button wired as the inspector wires one: a target script and its public method's name.</summary>
    public static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method, bool active = true)
    {
        // The cast selects the callback overload, which leaves onClick empty.
        GameObject go = Button(parent, name, (EventDelegate.Callback)null, active);
        // The delegate keeps the target and the method's name. That method is what runs when the
        // button is clicked.
        go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
        return go;
    }

    public static GameObject Prefab(string name)
    {
        return Engine.Prefab(new GameObject(name));
    }

    /// <summary>
    /// This makes a single-colour texture, white 8×8 by default. Texture("x", 4, 4) fills 16
    /// pixels. Apply sends the pixels to the texture.
    /// </summary>
    public static Texture2D Texture(string name, int width = 8, int height = 8, Color? fill = null)
    {
        var t = new Texture2D(width, height);
        Color c = fill ?? Color.white;
        var pixels = new Color[width * height];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
        t.SetPixels(pixels);
        t.Apply();
        t.name = name;
        return t;
    }

    /// <summary>
    /// Sprites are cached by name, so the same name returns the same instance. "&amp;&amp; s"
    /// rebuilds the sprite when the cached one has been destroyed.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    public static Sprite Sprite(string name)
    {
        if (sprites.TryGetValue(name, out Sprite s) && s) return s;
        Texture2D t = Texture(name, 4, 4);
        // The rect covers the whole 4×4 texture, and the pivot is its centre.
        s = UnityEngine.Sprite.Create(t, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return sprites[name] = s;
    }

    public static Sprite[] Sprites(params string[] names)
    {
        var list = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++) list[i] = Sprite(names[i]);
        return list;
    }

    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // The sample count is 44100 × seconds, truncated: 0.5 s gives 22050 and 0.3 s gives 13230.
        // The clip is mono and not streamed.
        AudioClip c = AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        c.name = name;
        return c;
    }

    public static Material Material(string name, Color? color = null)
    {
        var m = new Material(Shader.Find("Standard")) { name = name };
        // Without a colour, the material keeps the shader's default.
        if (color.HasValue) m.color = color.Value;
        return m;
    }
}
