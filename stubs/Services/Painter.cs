// Stand-in for the texture painter on SetPainterSettings' object (outside code, not rebuilt): it takes SetBaseTex,
// SetBrushColor and SetBrushSize by SendMessage and, while active, paints round dabs of the brush colour (size = diameter in
// texture pixels) into the base texture along each finger's path. The paint view covers the screen: screen (x, y) is
// texture (x / Screen.width * width, y / Screen.height * height). A finger that holds an NGUI widget pressed paints nothing.
using System.Collections.Generic;
using UnityEngine;

public class Painter : MonoBehaviour
{
    Texture2D tex;
    Color color = Color.black;
    int size = 25;
    readonly Dictionary<int, Vector2> last = new Dictionary<int, Vector2>();

    public void SetBaseTex(Texture2D t) { tex = t; last.Clear(); }
    public void SetBrushColor(Color c) { color = c; }
    public void SetBrushSize(int s) { size = s; }

    void Update()
    {
        if (tex == null || UICamera.currentTouch.pressed != null) { last.Clear(); return; }
        bool painted = false;
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Stationary) continue;
            var p = new Vector2(t.position.x / Screen.width * tex.width, t.position.y / Screen.height * tex.height);
            Vector2 from = t.phase != TouchPhase.Began && last.TryGetValue(t.fingerId, out Vector2 l) ? l : p;
            int n = Mathf.CeilToInt(Vector2.Distance(from, p) / Mathf.Max(1f, size / 4f));
            for (int i = 0; i <= n; i++) Dab(n == 0 ? p : Vector2.Lerp(from, p, (float)i / n));
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) last.Remove(t.fingerId); else last[t.fingerId] = p;
            painted = true;
        }
        if (painted) tex.Apply();
    }

    void Dab(Vector2 c)
    {
        float r = size / 2f;
        for (int y = Mathf.Max(0, (int)(c.y - r)); y <= Mathf.Min(tex.height - 1, (int)(c.y + r)); y++)
            for (int x = Mathf.Max(0, (int)(c.x - r)); x <= Mathf.Min(tex.width - 1, (int)(c.x + r)); x++)
                if ((new Vector2(x + 0.5f, y + 0.5f) - c).sqrMagnitude <= r * r) tex.SetPixel(x, y, color);
    }
}
