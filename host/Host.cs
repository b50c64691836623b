// The host's side of Unity: sets the engine stand-in up, loads the scenes it builds and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    /// <summary>
    /// One PointerEventData per finger id, kept from Began to Ended so that delta and pressPosition
    /// carry across separate commands. Finger 0's entry also gives the previous position for the
    /// mouse axes.
    /// </summary>
    static readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
    /// <summary>
    /// The handlers picked when a finger went down. Later Moved and Ended phases of that finger go
    /// only to these, so handlers enabled after the press never see that touch.
    /// </summary>
    static readonly Dictionary<int, MonoBehaviour[]> receivers = new Dictionary<int, MonoBehaviour[]>();

    /// <summary>
    /// Run this before Start. It clears the engine and both finger tables, so a second Setup in the
    /// same process carries no fingers or receivers over from the first.
    /// </summary>
    public static void Setup(string data, string resources, int seed, SystemLanguage lang)
    {
        Engine.Reset();
        pointers.Clear();
        receivers.Clear();
        Engine.DataPath = data;
        Engine.ResourcesPath = resources;
        // CreateDirectory does nothing when the folder already exists, so reusing a data folder
        // keeps its contents.
        System.IO.Directory.CreateDirectory(data);
        PlayerPrefs.Reload();
        // The same seed gives the same UnityEngine.Random sequence, so a run with the same seed
        // and the same commands repeats.
        UnityEngine.Random.InitState(seed);
        Application.systemLanguage = lang;
        Scenes.Register();
        // A fresh start of the program: the localization singletons begin anew.
        foreach (Type t in new[] { typeof(GameToolkit.Localization.Localization), typeof(GameToolkit.Localization.LocalizationSettings) })
            t.GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>Loads a scene (the start-up scene when none is named) and runs its first frame.</summary>
    public static void Start(string scene = null)
    {
        // A null scene falls back to Scenes.Startup.
        SceneManager.LoadScene(scene ?? Scenes.Startup);
        Engine.Step();
    }

    /// <summary>
    /// Every result is a line of text. Failures come back as "error: ..." instead of being thrown,
    /// so one bad command does not end the session. The line needs at least one non-space word;
    /// Program skips blank lines before calling this.
    /// </summary>
    public static string Execute(string line)
    {
        // For example, "click UI Root/Play" gives a = [click, UI, Root/Play] and rest = "UI
        // Root/Play". Object paths may therefore contain spaces.
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // rest is cut from the original line, not rebuilt from a, so runs of spaces inside a path
        // are kept.
        string rest = line.Substring(a[0].Length).Trim();
        try
        {
            switch (a[0])
            {
                // Each input command runs one Engine.Step, so scripts react before the reply is
                // written.
                case "click": UICamera.Click(Need(rest)); Engine.Step(); return "ok";
                case "press": UICamera.Press(Need(rest), true); Engine.Step(); return "ok";
                case "release": UICamera.Press(Need(rest), false); Engine.Step(); return "ok";
                // The form is "down X Y [FINGER]". Touch runs its own frame.
                case "down": Touch(TouchPhase.Began, a); return "ok";
                case "drag": Touch(TouchPhase.Moved, a); return "ok";
                case "up": Touch(TouchPhase.Ended, a); return "ok";
                case "frames": Engine.Frames(int.Parse(a[1])); return "ok";
                // Seconds become whole frames, rounded up. With a FrameTime of 0.02, "wait 0.05"
                // gives CeilToInt(2.5) = 3 frames.
                case "wait": Engine.Frames(Mathf.CeilToInt(Num(a[1]) / Engine.FrameTime)); return "ok";
                // rest is both the object's path and the heading of the output.
                case "show": return Show(Need(rest), rest);
                case "pref": return Pref(rest);
                // Only the first word is taken as the scene name.
                case "scene": SceneManager.LoadScene(a[1]); Engine.Step(); return "scene " + a[1];
                // The form is "pick PATH N". The path is every word between the command and the
                // last word, and N is the option index. Setting the value raises the dropdown's
                // onValueChanged when the value changes.
                case "pick": Need(a, 1).GetComponent<UnityEngine.UI.Dropdown>().value = int.Parse(a[a.Length - 1]); Engine.Step(); return "ok";
                // The form is "set PATH COMPONENT.FIELD VALUE".
                case "set": Set(a); Engine.Step(); return "ok";
                // The form is "call PATH COMPONENT.METHOD".
                case "call": Call(a); Engine.Step(); return "ok";
                case "tilt": Input.acceleration = new Vector3(Num(a[1]), Num(a[2]), Num(a[3])); Engine.Step(); return "ok";
                case "gyro": Input.gyro.attitude = Quaternion.Euler(Num(a[1]), Num(a[2]), Num(a[3])); Engine.Step(); return "ok";
                default: return "error: unknown command " + a[0];
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // When HOST_TRACE is set to any value, the stack trace follows the message directly,
            // with no separator. OutOfMemoryException is not caught and ends the program.
            return "error: " + e.Message + (Environment.GetEnvironmentVariable("HOST_TRACE") != null ? e.StackTrace : "");
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The inspector's part: the component named in "PATH COMPONENT.MEMBER", `tail` words before the line's end.</summary>
    static Component Target(string[] a, int tail, out string member)
    {
        // For "set UI Root/Game HelixGame.rotateSpeed 5" with tail 1, a has 5 words and index 3
        // holds "HelixGame.rotateSpeed". The path is then words 1 and 2. A word without a dot
        // throws at cm[1].
        string[] cm = a[a.Length - 1 - tail].Split('.');
        member = cm[1];
        GameObject go = Need(a, tail + 1);
        // Components are matched by short type name only. When several components share that name,
        // the first on the object wins.
        return go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == cm[0]) ?? throw new ArgumentException("no " + cm[0] + " on " + go.name);
    }

    /// <summary>A public field set as the inspector sets it during play: a checkbox, number, enum or text, or an asset dragged onto it.</summary>
    static void Set(string[] a)
    {
        // Only public instance fields can be set.
        Component c = Target(a, 1, out string name);
        FieldInfo f = c.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException("no field " + name);
        string v = a[a.Length - 1];
        // Object-typed fields are loaded from Resources using the field's type. Enums are parsed
        // by member name. Anything else goes through Convert.ChangeType with the invariant
        // culture, so "0.5" and "true" work.
        f.SetValue(c, typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) ? Resources.Load(v, f.FieldType) ?? throw new ArgumentException("no asset " + v)
            : f.FieldType.IsEnum ? Enum.Parse(f.FieldType, v) : Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
    }

    /// <summary>A [ContextMenu] item of the component, run as the inspector's menu runs it.</summary>
    static void Call(string[] a)
    {
        Component c = Target(a, 0, out string name);
        // Non-public methods are allowed, because the ContextMenu check below is the filter.
        // Invoke passes no arguments, so the item must take none.
        MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (m?.GetCustomAttribute<ContextMenu>() == null) throw new ArgumentException("no context menu item " + name);
        m.Invoke(c, null);
    }

    /// <summary>Finds an object, active or not, by its path from the scene root.</summary>
    public static GameObject Find(string path)
    {
        // The path splits once, into the root name and the rest. For "Canvas#2/Panel/Button#3",
        // first = [Canvas, 2] and parts[1] = "Panel/Button#3".
        string[] parts = path.Trim('/').Split(new[] { '/' }, 2), first = parts[0].Split('#');
        var roots = Engine.Roots.Where(r => r.name == first[0]);
        // "#N" selects the Nth same-named root, counting from 1. Without it, each same-named root
        // is tried in order and the first whose sub-path resolves wins.
        foreach (GameObject root in first.Length > 1 ? roots.Skip(int.Parse(first[1]) - 1).Take(1) : roots)
        {
            // A path that is only a root name returns the root itself.
            if (parts.Length == 1) return root;
            Transform t = Nth(root.transform, parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>A path whose names may end in "#N": the Nth of the same-named children (prefab copies share a name).</summary>
    static Transform Nth(Transform t, string path)
    {
        // Each "#N" counts from 1. A missing name or an out-of-range N gives null, and the
        // null-conditional carries that null through the remaining segments.
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            // Enumerating a Transform yields all its direct children, inactive ones included. This
            // is how Find reaches hidden windows.
            t = t?.Cast<Transform>().Where(c => c.name == p[0]).Skip(p.Length > 1 ? int.Parse(p[1]) - 1 : 0).FirstOrDefault();
        }
        return t;
    }

    static GameObject Need(string path)
    {
        GameObject go = Find(path);
        // Execute's catch turns this into the reply "error: no object PATH".
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    /// <summary>The object named by a command's words from the second on, leaving `tail` words at the end.</summary>
    static GameObject Need(string[] a, int tail) { return Need(string.Join(" ", a, 1, a.Length - 1 - tail)); }

    /// <summary>A finger on the touch screen: it reaches Input and the full-screen pointer handlers, then a frame runs.</summary>
    public static void Touch(TouchPhase phase, int finger, Vector2 pos)
    {
        // The touch is staged before the frame runs, so scripts reading Input during this step see
        // it.
        Input.Stage(finger, phase, pos);
        if (phase == TouchPhase.Moved) UICamera.Drag(pos);
        // Unity's mouse axes follow the first finger's move in its frame (pixels times the default sensitivity 0.1).
        Vector2 axes = finger == 0 && phase == TouchPhase.Moved && pointers.TryGetValue(0, out PointerEventData last) ? (pos - last.position) * 0.1f : Vector2.zero;
        // The axes are set before the step and zeroed after it, so the move counts for one frame
        // only. If finger 0 moves from (100,200) to (130,190), the axes are (3,-1). The old
        // position is read here, before data.position is updated below.
        CrossPlatformInputManager.SetAxis("Mouse X", axes.x);
        CrossPlatformInputManager.SetAxis("Mouse Y", axes.y);
        // Began always replaces the entry, even after a down with no up. A move or up with no
        // earlier down gets a fresh entry at (0,0), so its delta equals pos.
        if (!pointers.TryGetValue(finger, out PointerEventData data) || phase == TouchPhase.Began)
            pointers[finger] = data = new PointerEventData(EventSystem.current) { pointerId = finger };
        // The delta must be taken before position is overwritten.
        data.delta = pos - data.position;
        data.position = pos;
        if (phase == TouchPhase.Began)
        {
            data.pressPosition = pos;
            // There is no hit test. Every enabled handler on an active object receives this
            // finger, wherever it is on screen.
            receivers[finger] = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled && m is IEventSystemHandler).ToArray();
            // Began reaches only pointer-down handlers.
            foreach (var h in receivers[finger].OfType<IPointerDownHandler>()) h.OnPointerDown(data);
        }
        else if (receivers.TryGetValue(finger, out MonoBehaviour[] list))
        {
            foreach (MonoBehaviour m in list)
            {
                // Receivers that have been destroyed or disabled since the press are skipped. The
                // check uses Unity's destroyed-object test.
                if (!m || !m.isActiveAndEnabled) continue;
                // dragging stays true on this data for the rest of the touch.
                if (phase == TouchPhase.Moved && m is IDragHandler d) { data.dragging = true; d.OnDrag(data); }
                if (phase == TouchPhase.Ended && m is IPointerUpHandler u) u.OnPointerUp(data);
            }
            // Ended drops both entries, so the next down on this finger starts clean.
            if (phase == TouchPhase.Ended) { receivers.Remove(finger); pointers.Remove(finger); }
        }
        Engine.Step();
        CrossPlatformInputManager.SetAxisZero("Mouse X");
        CrossPlatformInputManager.SetAxisZero("Mouse Y");
    }

    static void Touch(TouchPhase phase, string[] a)
    {
        // The finger id defaults to 0 when no fourth word is given.
        Touch(phase, a.Length > 3 ? int.Parse(a[3]) : 0, new Vector2(Num(a[1]), Num(a[2])));
    }

    static string Pref(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return key + " (none)";
        // Types are tried in order: string, then float, then int. NaN as the float default marks
        // that the key holds no float. Replies look like `k = "abc"`, `k = 0.5` or `k = 3`.
        string s = PlayerPrefs.GetString(key, null);
        if (s != null) return key + " = \"" + s + "\"";
        float f = PlayerPrefs.GetFloat(key, float.NaN);
        return key + " = " + (float.IsNaN(f) ? PlayerPrefs.GetInt(key).ToString() : f.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>The object's active state and the visible values of its widgets and scripts.</summary>
    public static string Show(GameObject go, string path)
    {
        // For an object whose own flag is off, the first line reads like "Win active=False (self
        // off)".
        var sb = new StringBuilder(path + " active=" + go.activeInHierarchy + (go.activeSelf ? "" : " (self off)"));
        foreach (Component c in go.GetComponents<Component>())
        {
            string v = Describe(c);
            // Components with nothing to show are left out. Each of the rest gets its own line,
            // indented two spaces.
            if (v != null) sb.Append("\n  " + c.GetType().Name + ": " + v);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A missing or destroyed texture prints "none".
    /// </summary>
    static string Name(Texture t) { return t ? t.name : "none"; }

    /// <summary>
    /// The first matching case wins. The Sequin renderer case, for example, must come before the
    /// general MonoBehaviour case.
    /// </summary>
    static string Describe(Component c)
    {
        switch (c)
        {
            case UILabel l: return "text=\"" + l.text + "\" color=" + l.color + " alpha=" + l.alpha;
            case UI2DSprite s: return "sprite=" + (s.sprite2D ? s.sprite2D.name : "none") + " fill=" + s.fillAmount + " color=" + s.color + " alpha=" + s.alpha;
            // painted counts every pixel of the whole texture whose alpha is above zero.
            case UITexture t: return "texture=" + (t.mainTexture ? t.mainTexture.name + " " + t.mainTexture.width + "x" + t.mainTexture.height : "none")
                + (t.mainTexture is Texture2D p ? " painted=" + p.GetPixels().Count(x => x.a > 0f) : "") + " color=" + t.color + " alpha=" + t.alpha;
            // A sequin face: the picture under the mask, the mask and the tint.
            case Renderer r when r.sharedMaterial && r.GetComponentInParent<Sequin>(): return "picture=" + Name(r.sharedMaterial.GetTexture("_SecondTex")) + " mask=" + Name(r.sharedMaterial.mainTexture) + " tint=" + r.sharedMaterial.color;
            case UnityEngine.UI.Dropdown d: return "options=" + string.Join(",", d.options.Select(o => o.text)) + " value=" + d.value + " (" + d.captionText + ")";
            case UISlider s: return "value=" + s.value;
            case UnityEngine.UI.Text t: return "text=\"" + t.text + "\"";
            case TextMesh m: return "text=\"" + m.text + "\"";
            case TMPro.TMP_Text t: return "text=\"" + t.text + "\" fontSize=" + t.fontSize;
            case AudioSource a: return "clip=" + (a.clip ? a.clip.name : "none") + " playing=" + a.isPlaying + " mute=" + a.mute;
            // A ring's parts as start+length in degrees ahead of the ball: a drag to the right turns them toward it.
            case HelixBlock b: return "posInfo=" + b.posInfo + " isThrown=" + b.isThrown + " parts=" + string.Join(" ", b.parts.Select(p => Mathf.Round(Mathf.Repeat(-p.transform.eulerAngles.y - 270f, 360f))
                + "+" + p.mc.sharedMesh.vertexCount / 18 * 10 + (p.isDeath ? " death" : "")));
            // face is 1 when side 1 is active, otherwise 0. The number details appear only when
            // the sequin has a number object.
            case Sequin q: return "face=" + (q.sides[1].activeSelf ? 1 : 0) + " isUp=" + q.isUp + (q.number ? " number=" + q.number.GetComponent<TextMesh>().text
                + " shown=" + q.number.activeSelf + " color=" + q.currentColor + " success=" + q.success : "");
            case MonoBehaviour m when m.GetType().Assembly == typeof(Sequin).Assembly:
                // Only public fields declared in the game's own assembly are listed, and only
                // those of primitive, enum or string type. Inherited Unity fields and object
                // references are left out.
                var fields = m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.DeclaringType.Assembly == typeof(Sequin).Assembly)
                    .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string))
                    .Select(f => f.Name + "=" + f.GetValue(m)).ToArray();
                // A script with no such fields returns null, so Show leaves it out.
                return fields.Length == 0 ? null : string.Join(" ", fields);
            default: return null;
        }
    }
}
