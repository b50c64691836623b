// The Couple scene: the mini board and four UI points over it, each on the corner of four sequins.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The Couple points, as mini-pattern cell coordinates (half-way between cells: corners of four sequins).</summary>
    public static readonly Vector2[] CouplePoints = { new Vector2(1.5f, 2.5f), new Vector2(3.5f, 2.5f), new Vector2(1.5f, 6.5f), new Vector2(3.5f, 6.5f) };

    static void BuildCouple()
    {
        Camera cam = Cameras(out GameObject uiRoot, out GameObject uiCam);
        Board(cam).distance = 0.7f;
        MiniGameExit(uiRoot);

        var coupleGo = Kit.Node("Couple", null, false);
        var c = coupleGo.AddComponent<Couple>();
        c.mainCam = cam;
        c.UICam = uiCam;
        c.side1Color = Color.green;
        c.side2Color = Color.magenta;
        c.allSequinsUnderPoints = new System.Collections.Generic.List<GameObject>();
        c.points = new System.Collections.Generic.List<Transform>();
        var layer = PointsLayer(uiRoot, "Points");
        foreach (Vector2 p in CouplePoints)
        {
            var point = Kit.Sprite2D(layer, "Point " + c.points.Count, Kit.Sprite("point"));
            point.transform.localPosition = OverCell(p.x, p.y);
            c.points.Add(point.transform);
        }
        coupleGo.SetActive(true);
    }
}
