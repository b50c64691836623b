// The ColorsByNumbers scene: the sequins board seen by an orthographic camera, the palette grid that ColorsByNumbers fills
// from the picture, the numbers, the finish buttons and the select window.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const int CbnColumns = 10, CbnRows = 14;

    static void BuildColorsByNumbers()
    {
        string picture = "ColorsByNumbers/Category" + PlayerPrefs.GetInt("ColorsByNumbersCategory") + "_Item" + PlayerPrefs.GetInt("ColorsByNumbersIndex");
        if (!Resources.Load(picture)) Resources.Register(picture, Kit.Texture("placeholder", 8, 8, new Color(0.5f, 0.5f, 0.5f)));

        Camera cam = Cameras(out GameObject uiRoot, out GameObject uiCam);
        cam.orthographic = true;
        cam.orthographicSize = 4.5f;
        cam.nearClipPlane = 0f;
        var sec = Kit.Node("Second Camera", cam.gameObject).AddComponent<Camera>();
        sec.orthographic = true;
        sec.orthographicSize = 4.5f;
        // NGUI's root: one unit a pixel, away from the board so the UI camera's rays meet only widgets.
        uiRoot.transform.position = new Vector3(100f, 0f, 0f);
        uiRoot.transform.localScale = Vector3.one * (2f / 1280f);
        uiCam.GetComponent<Camera>().nearClipPlane = -10f;

        SequinsController sc = Board(cam, CbnColumns, CbnRows);
        Segmenting seg = sc.transform.parent.GetComponent<Segmenting>();
        seg.mat2.name = "Sequin";
        seg.mat2.SetTextureScale("_SecondTex", new Vector2(1.62f, 1.131f));
        seg.mat2.SetTextureOffset("_SecondTex", new Vector2(-0.363f, -0.181f));
        // The painted face (side 1) toward the camera.
        foreach (Transform t in seg.def.transform)
        {
            t.rotation = new Quaternion(0f, 0.7071068f, -0.7071068f, 0f);
            var s = t.GetComponent<Sequin>();
            for (int k = 0; k < 2; k++)
            {
                s.sides[k].SetActive(k == 1);
                s.shadows[k].SetActive(k == 1);
            }
        }
        // No game view here: the inspector's empty list.
        Kit.Node("Game").AddComponent<Game>().gameObjs = new GameObject[0];

        var cbn = Kit.Node("ColorsByNumbers").AddComponent<ColorsByNumbers>();
        cbn.mainCam = cam;
        cbn.secCam = sec;
        cbn.UICam = uiCam.GetComponent<Camera>();
        cbn.materials = new[] { seg.mat2, seg.mat4, seg.mat1, seg.mat3 };
        cbn.multiplier = Color.white;
        cbn.wrong = new Color(0.55f, 0.55f, 0.55f);
        cbn.defaultColor = new Color(0.95f, 0.95f, 0.95f);
        cbn.offset = 0.05f;
        cbn.currentSequins = new List<Sequin>();
        cbn.colors = new List<Color>();
        cbn.pickers = new List<GameObject>();
        cbn.countNumbers = new List<int>();
        var number = cbn.number = Kit.Prefab("Number");
        number.transform.position = new Vector3(0f, 0f, -0.1f);
        number.AddComponent<TextMesh>().characterSize = 0.1f;

        // A palette cell: its colour, its number (child 0), the selection mark (child 1) and the finished mark (child 2).
        var picker = cbn.pickerPrefab = Kit.Prefab("Picker");
        picker.AddComponent<UI2DSprite>();
        picker.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
        var item = picker.AddComponent<Item>();
        Kit.Label(picker, "Number");
        item.lght = new[] { Kit.Node("Selected", picker, false) };
        Kit.Node("Done", picker, false);
        item.side = 1;
        item.flag = 1;
        var button = picker.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(item, "SetColor"));
        button.onClick.Add(new EventDelegate(item, "UpdateLight"));

        var grid = Kit.Node("Palette", uiRoot, new Vector3(-315f, -580f, 0f));
        var ug = grid.AddComponent<UIGrid>();
        ug.maxPerLine = 8;
        var gr = grid.AddComponent<GridResizer>();
        gr.grid = ug;
        gr.widget = Kit.Add<UIWidget>(uiRoot, "PaletteWidth");
        gr.widget.width = 720;
        gr.items = new List<UI2DSprite>();
        gr.itemsWidgets = new List<UIWidget>();
        gr.SizeMultiplier = 0.11f;
        gr.WidthMultiplier = gr.HeightMultiplier = 0.125f;
        cbn.pickerGridObjs = new[] { grid };

        cbn.playBtn = Kit.Button(uiRoot, "Play", cbn, "Play", false);
        cbn.selectBtn = Kit.Button(uiRoot, "Select", cbn, "ShowSelect", false);
        var select = Kit.Node("SelectWindow", uiRoot, false);
        cbn.selectObjs = new[] { select };
        var menu = Kit.Button(select, "Menu");
        menu.AddComponent<MenuButton>();
        EventDelegate.Add(menu.GetComponent<UIButton>().onClick, () => { menu.GetComponent<MenuButton>().UpdateMenu(); SceneManager.LoadSceneAsync("Main"); });

        // Only the hint button and the ad offer that Ready hides: the hints' timers belong to PolyByNumbers.
        var hintsGo = Kit.Node("Hints", uiRoot);
        var hints = hintsGo.AddComponent<PolyByNumbersHints>();
        hints.enabled = false;
        hints.button = Kit.Button(hintsGo, "Hint").AddComponent<UI2DSprite>();
        hints.HintForAd = Kit.Node("HintForAd", hintsGo, false);

        SceneLoading(uiRoot);
        CbnSmallUI(sec, seg, cbn, picture);
    }
}
