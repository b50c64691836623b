// The Main scene's make-your-own area: the Make tab's preset grid (MakeGenerator, preset cells, the cell dialog), the make
// panel's per-face colour and texture buttons, the masks, the photo view and the painter (brush colours, width slider,
// paint view, PictureManager's picture sets).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Seven colour buttons and four texture buttons per face; PaintSize is the side length of both
    /// paint textures.
    /// </summary>
    public const int MakeColors = 7, MakeTextures = 4, PaintSize = 128;

    static partial void MainMake(MainRefs m)
    {
        Game g = m.game;
        // Registers Color/0 to Color/3 only when Color/0 is missing. Texture i is tinted Palette[i
        // + 1], so this reads Palette[1] to Palette[4].
        if (!Resources.Load("Color/0"))
            for (int i = 0; i < MakeTextures; i++) Resources.Register("Color/" + i, Kit.Texture(i.ToString(), 8, 8, Palette[i + 1]));

        // Make tab: the new-preset, photo and painter cells, then the grid MakeGenerator fills with saved presets.
        var make = Kit.Node("Make", m.uiRoot, false);
        g.makeMenuObjs = new[] { make };
        // The New cell's click both runs the lambda, which hides main and shows the make panel,
        // and calls Item.OpenMakeMenu.
        var newItem = Kit.Button(g.makeGrid, "New", () => { g.ShowMain(false); make.SetActive(true); }).AddComponent<Item>();
        newItem.GetComponent<UIButton>().onClick.Add(new EventDelegate(newItem, "OpenMakeMenu"));
        Kit.Button(g.makeGrid, "Photo", g, "OpenPhotoMenu");
        var paint = Kit.Node("Paint", m.uiRoot, false);
        g.paintMenuObjs = new[] { paint };
        // The paint panel is shown before OpenPainterMenu is called.
        Kit.Button(g.makeGrid, "Paint", () => { g.ShowMain(false); paint.SetActive(true); g.OpenPainterMenu(); });

        var gridGo = Kit.Node("Presets", g.makeGrid);
        // A second grid in the same scroll view, with the picture grid's 3 per line and 0.3 size.
        var resizer = g.makeGridResizer = ScrollGrid(gridGo, g.scroll.GetComponent<UIScrollView>(), 3, 0.3f);

        var preset = Kit.Prefab("Preset");
        preset.AddComponent<UI2DSprite>();
        preset.AddComponent<BoxCollider>();
        preset.AddComponent<UIButton>();
        var pi = preset.AddComponent<Item>();
        pi.side1 = Kit.Add<UITexture>(preset, "Side1");
        pi.side2 = Kit.Add<UITexture>(preset, "Side2");
        pi.lght = new GameObject[0];
        // Delete opens Game's cell dialog, whose Yes and No are wired a few lines below.
        Kit.Button(preset, "Delete", pi, "ShowCellDialog");
        var mg = Kit.Node("MakeGenerator").AddComponent<MakeGenerator>();
        mg.presetName = g.presetName;
        // The same preset prefab goes to both Game and MakeGenerator.
        mg.presetUIPrefab = g.presetUIPrefab = preset;
        mg.makeGrid = gridGo;
        mg.makeGridResizer = resizer;
        g.cellDialog = Dialog(m.dialogs, "CellDialog", g, "CellDialogYes", "CellDialogNo");

        // Make panel: a row a face of colour buttons and texture ("Color/<n>", white tint) buttons, each lighting its child 0.
        var rows = new List<GameObject>[] { new List<GameObject>(), new List<GameObject>() };
        for (int side = 0; side < 2; side++)
        {
            var row = Kit.Node("Side" + side, make);
            // Each face has 11 buttons. i = 0–6 are colours with indexColor i; i = 7–10 are
            // textures Tex0 to Tex3, all with indexColor 7. For example, i = 9 is "Tex2" and loads
            // texture "2" from the Color folder, while colour buttons pass a null name.
            for (int i = 0; i < MakeColors + MakeTextures; i++)
            {
                bool tex = i >= MakeColors;
                var b = Kit.Button(row, tex ? "Tex" + (i - MakeColors) : "Color" + i);
                var it = b.AddComponent<Item>();
                it.side = side;
                it.folder = "Color";
                it.indexColor = tex ? 7 : i;
                it.lght = new[] { Kit.Node("Light", b, false) };
                // name is declared inside the loop, so each button's lambda keeps its own texture
                // name.
                string name = tex ? (i - MakeColors).ToString() : null;
                EventDelegate.Add(b.GetComponent<UIButton>().onClick, () => it.SetTextureFromResources(name));
                rows[side].Add(b);
            }
        }
        // Face 1's row goes to selectColorBtns and face 0's to selectColorBtns1.
        g.selectColorBtns = rows[1].ToArray();
        g.selectColorBtns1 = rows[0].ToArray();
        Kit.Button(make, "Save", g, "SaveMakedColor");
        Kit.Button(make, "Back", () => { make.SetActive(false); g.ShowMain(); });

        // Masks, picked while playing.
        var masks = Kit.Node("Masks", m.gameView);
        // Three masks, each with a main mask, a "b" mask and a shadow texture; indexColor holds
        // the mask's number.
        for (int i = 0; i < 3; i++)
        {
            var it = Kit.Button(masks, "Mask" + i).AddComponent<Item>();
            it.indexColor = i;
            it.mask = Kit.Texture("mask" + i);
            it.mask2 = Kit.Texture("mask" + i + "b");
            it.shadow = Kit.Texture("shadow" + i);
            it.GetComponent<UIButton>().onClick.Add(new EventDelegate(it, "SetMask"));
        }

        // Photo: the camera view, the captured photo and the menu hidden while capturing.
        var photo = Kit.Node("Photo", m.uiRoot);
        g.photocamTexture = Kit.Add<UITexture>(photo, "Camera", false).gameObject;
        g.photoTexture = Kit.Add<UITexture>(photo, "View", false).gameObject;
        g.captureButton = Kit.Button(photo, "Capture", g, "CapturePhoto", false);
        g.captureDoneButton = Kit.Button(photo, "Done", g, "SetPhoto", false);
        // photoMenuObjs holds the capture, done, switch and back buttons.
        g.photoMenuObjs = new[] { g.captureButton, g.captureDoneButton, Kit.Button(photo, "Switch", g, "SwitchButton", false),
            Kit.Button(photo, "Back", () => { g.ShowPhoto(false); g.ShowMain(); }, false) };

        // Painter: the painter object, the paint view over the screen, brush colours, width slider, picture sets.
        g.paintTexture = Kit.Texture("paint", PaintSize, PaintSize);
        g.paintTexture1 = Kit.Texture("paint1", PaintSize, PaintSize);
        var painter = Kit.Node("Painter", null, false);
        painter.AddComponent<SetPainterSettings>();
        painter.AddComponent<Painter>();
        g.painterScr = painter;
        g.paintView = Kit.Add<UITexture>(paint, "View").gameObject;
        var colors = Kit.Node("Colors", paint);
        // One brush button per palette entry, each setting its Item's colour through
        // SetBrushColor.
        for (int i = 0; i < Palette.Length; i++)
        {
            var it = Kit.Button(colors, "Color" + i).AddComponent<Item>();
            it.color = Palette[i];
            it.GetComponent<UIButton>().onClick.Add(new EventDelegate(it, "SetBrushColor"));
        }
        // NGUI's pixel scale (1280 px over the UI camera's 2 units): 600 px wide, 128 px above the bottom.
        var width = Kit.Node("Width", paint, new Vector3(0f, -0.8f, 0f));
        width.transform.localScale = Vector3.one / 640f;
        width.AddComponent<UI2DSprite>().width = 600;
        width.AddComponent<BoxCollider>();
        var slider = width.AddComponent<UISlider>();
        // The slider starts halfway and reports every change to Game.SetBrushSize.
        slider.value = 0.5f;
        slider.onChange.Add(new EventDelegate(g, "SetBrushSize"));
        g.widthSlider = width;
        Kit.Button(paint, "Done", g, "SetPaintTexture");
        // Back hides the panel, turns the painter off, leaves painter mode and returns to the main
        // menu, in that order.
        Kit.Button(paint, "Back", () => { paint.SetActive(false); g.PainterOff(); g.ShowPainter(false); g.ShowMain(); });

        var pmGo = Kit.Node("PictureManager", null, false);
        var pm = pmGo.AddComponent<PictureManager>();
        pm.drawTexture = g.paintTexture;
        var pics = Kit.Node("Pictures", paint);
        pm.questionImage = Kit.Add<UITexture>(pics, "Picture");
        pm.prevButton = Kit.Button(pics, "Prev", pm, "PrevSlide", false);
        pm.nextButton = Kit.Button(pics, "Next", pm, "NextSlide");
        pm.saveButton = Kit.Button(pics, "Save", g, "SetPaintTexture", false);
        Kit.Button(paint, "Clear", pm, "ClearMainTexture");
        // Seven sets of three 8x8 textures go into the public fields pictureSet1 to pictureSet7,
        // found by name. Set 2, for example, fills pictureSet3 with Palette[2], [3] and [4],
        // wrapped by palette length.
        for (int s = 0; s < 7; s++)
        {
            var set = new Texture2D[3];
            for (int i = 0; i < set.Length; i++) set[i] = Kit.Texture("set" + s + "_" + i, 8, 8, Palette[(s + i) % Palette.Length]);
            typeof(PictureManager).GetField("pictureSet" + (s + 1)).SetValue(pm, set);
            // A for loop shares s across iterations, so copying it to k keeps each Set button's
            // index. The buttons pass the 0-based index, so Set0 selects pictureSet1.
            int k = s;
            Kit.Button(pics, "Set" + s, () => pm.SetCurrentPictures(k));
        }
        // Starts on the first set and its first picture; the manager is only activated after these
        // are assigned.
        pm.currentPictureSet = pm.pictureSet1;
        pm.questionImage.mainTexture = pm.pictureSet1[0];
        pmGo.SetActive(true);
    }
}
