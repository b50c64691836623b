/*
 * Drives the Make tab of the Main scene through UI clicks and checks what it writes to PlayerPrefs
 * and the data folder, what the preset grid shows, and which textures and colors reach the two
 * game faces. Presets are made with Save, which clicks in a fixed order: Make tab, New, one button
 * in each side row, then Save. Several tests call Play.Start again with keepData to show that
 * saved keys and files survive a restart. The painter tests send pointer commands through Stroke
 * and Width and then sample pixels of the two paint textures. Each test ends with Play.NoErrors,
 * so any logged engine error fails it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MakeTests
{
    /// <summary>
    /// Grid and Paint end with a slash so child names can be appended to them, while Tab is already
    /// a full button path.
    /// </summary>
    const string Tab = "UI Root/Main/Tabs/Make", Grid = "UI Root/Main/Scroll/MakeGrid/", Paint = "UI Root/Paint/";

    /// <summary>
    /// Side 0 reads mat1 and any other side reads mat2. The face picture is the material's
    /// _SecondTex, so a null result means that face has no picture.
    /// </summary>
    static Texture Face(int side) { return (side == 0 ? Segmenting.I.mat1 : Segmenting.I.mat2).GetTexture("_SecondTex"); }
    /// <summary>
    /// Clicks an object itself rather than a path, then steps the engine once so the click's
    /// effects show at the next assertion. Used for objects picked by child index, such as the
    /// Delete button of a given cell.
    /// </summary>
    static void Click(GameObject go) { UICamera.Click(go); Engine.Step(); }
    /// <summary>
    /// The container whose children are the preset cells, in grid order.
    /// </summary>
    static Transform Cells() { return Play.Find(Grid + "Presets").transform; }

    /// <summary>
    /// Makes and saves one preset; face0 and face1 are button names in the Side0 and Side1 rows.
    /// Two frames run after Save before the caller checks prefs and files.
    /// </summary>
    static void Save(string face0, string face1)
    {
        Play.Do("click " + Tab);
        Play.Do("click " + Grid + "New");
        Play.Do("click UI Root/Make/Side0/" + face0);
        Play.Do("click UI Root/Make/Side1/" + face1);
        Play.Do("click UI Root/Make/Save");
        Engine.Frames(2);
    }

    [Fact]
    public void MadePresetIsSavedListedAndLoaded()
    {
        Play.Start("Main");
        Save("Tex2", "Color3");
        // The preset is stored as four comma-separated values under preset0; the reload below
        // checks that the cell built from them shows the chosen picture and color.
        Assert.Equal("2,-1,7,3", PlayerPrefs.GetString("preset0"));
        // PresetCounter holds the index of the last saved preset: 0 after the first save here, and
        // 1 after a second save in the next test.
        Assert.Equal(0, PlayerPrefs.GetInt("PresetCounter"));
        Assert.True(File.Exists(Path.Combine(Play.Data, "preset0.png")));
        Assert.True(Play.Find("UI Root/GameView").activeSelf);
        Assert.False(Play.Find("UI Root/Make").activeSelf);

        // keepData reuses the same data folder, so the new session has to read the key and the png
        // back.
        Play.Start("Main", keepData: true);
        Play.Do("click " + Tab);
        // Eight frames let the grid build its cells before the first child is inspected.
        Engine.Frames(8);
        Item cell = Cells().GetChild(0).GetComponent<Item>();
        Assert.Equal(1, cell.makedNum);
        // A texture choice shows its picture on a white side, while a color choice shows the
        // default texture tinted from colors2.
        Assert.Equal("2", cell.side1.mainTexture.name);
        Assert.Equal(Color.white, cell.side1.color);
        Assert.Equal("default", cell.side2.mainTexture.name);
        Assert.Equal(Game.I.colors2[3], cell.side2.color);
        // Loading the cell fills the game faces: face 0 gets the Color/2 resource, face 1 gets no
        // picture, and mat2 takes colors[3], a different table from the colors2 tint in the cell
        // preview.
        Play.Do("click " + Grid + "Presets/Preset(Clone)");
        Assert.Same(Resources.Load("Color/2"), Face(0));
        Assert.Null(Face(1));
        Assert.Equal(Game.I.colors[3], Segmenting.I.mat2.color);
        Assert.Equal(Game.MenuState.Game, Game.I.menuState);
        Play.NoErrors();
    }

    [Fact]
    public void FaceButtonsLightOnlyTheirOwnRowAndTheCounterGoesOnAfterARestart()
    {
        Play.Start("Main");
        Save("Color1", "Tex0");
        // Back returns to the grid, so New opens a second make session.
        Play.Do("click UI Root/GameView/Back");
        Play.Do("click " + Grid + "New");
        // Picking Color2 in row Side1 must turn off Tex0 in that row only; Color1 in row Side0
        // stays lit from the saved choice.
        Play.Do("click UI Root/Make/Side1/Color2");
        Assert.False(Play.Find("UI Root/Make/Side1/Tex0/Light").activeSelf);
        Assert.True(Play.Find("UI Root/Make/Side1/Color2/Light").activeSelf);
        Assert.True(Play.Find("UI Root/Make/Side0/Color1/Light").activeSelf);
        // The restart before the second save shows that PresetCounter is read back, so the new
        // preset goes to preset1 and preset0 is not overwritten.
        Play.Start("Main", keepData: true);
        Save("Color4", "Color5");
        Assert.Equal("-1,0,1,7", PlayerPrefs.GetString("preset0"));
        Assert.Equal("-1,-1,4,5", PlayerPrefs.GetString("preset1"));
        Assert.Equal(1, PlayerPrefs.GetInt("PresetCounter"));
        Play.NoErrors();
    }

    [Fact]
    public void DeletingAPresetAsksThenShiftsLaterKeysAndPays()
    {
        // One frame is enough to create the data folder. The three presets are written straight
        // into PlayerPrefs and saved before the real start.
        Play.Start("Main", 1);
        // Preset i ends in the values i-1 and i: preset0 gets -1,0, preset1 gets 0,1 and preset2
        // gets 1,2.
        for (int i = 0; i < 3; i++) PlayerPrefs.SetString("preset" + i, "-1,-1," + (i - 1) + "," + i);
        PlayerPrefs.SetInt("PresetCounter", 2);
        PlayerPrefs.Save();
        Play.Start("Main", keepData: true);
        Play.Do("click " + Tab);
        Engine.Frames(30);
        // Preset0 has -1 where the other presets have a value, and its cell's side1 is expected in
        // Game.I.grey.
        Assert.Equal(Game.I.grey, Cells().GetChild(0).GetComponent<Item>().side1.color);
        GameObject delete = Cells().GetChild(1).Find("Delete").gameObject, dialog = Play.Find("UI Root/Dialogs/CellDialog");
        // The first Delete only opens CellDialog; No closes it and all three cells remain.
        Click(delete);
        Assert.True(dialog.activeSelf);
        Play.Do("click UI Root/Dialogs/CellDialog/No");
        Assert.False(dialog.activeSelf);
        Assert.Equal(3, Cells().childCount);
        Click(delete);
        // After Yes, the second key is removed and later keys shift down by one. Preset2's value
        // moves to preset1, PresetCounter drops from 2 to 1, the grid loses a cell and
        // shopcurrency becomes 100.
        Play.Do("click UI Root/Dialogs/CellDialog/Yes");
        Assert.False(dialog.activeSelf);
        Assert.Equal("-1,-1,-1,0", PlayerPrefs.GetString("preset0"));
        Assert.Equal("-1,-1,1,2", PlayerPrefs.GetString("preset1"));
        Assert.Equal(1, PlayerPrefs.GetInt("PresetCounter"));
        Assert.Equal(100, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(2, Cells().childCount);
        // The cell now at index 1 holds the former preset2 (-1,-1,1,2), and loading it sets mat1
        // to colors[1].
        Click(Cells().GetChild(1).gameObject);
        Assert.Equal(Game.I.colors[1], Segmenting.I.mat1.color);
        Play.NoErrors();
    }

    [Fact]
    public void MaskIsSavedPutOnTheFacesAndBackAfterARestart()
    {
        // Expected textures in material order: mat2 and mat1 carry the two mask variants, and mat3
        // and mat4 both carry the shadow texture.
        void Faces() => Assert.Equal(new[] { "mask2", "mask2b", "shadow2", "shadow2" },
            new[] { Segmenting.I.mat2, Segmenting.I.mat1, Segmenting.I.mat3, Segmenting.I.mat4 }.Select(m => m.mainTexture.name));
        Play.Start("Main");
        Save("Color1", "Color2");
        // Picking Mask2 stores 2 in SequinsMask. The second Faces check, after a restart, shows
        // the mask is applied again from that key.
        Play.Do("click UI Root/GameView/Masks/Mask2");
        Assert.Equal(2, PlayerPrefs.GetInt("SequinsMask"));
        Faces();
        Play.Start("Main", keepData: true);
        Faces();
        Play.NoErrors();
    }

    [Fact]
    public void PhotoIsCapturedRetakenAndPutOnFaceZero()
    {
        Play.Start("Main");
        Play.Do("click " + Tab);
        Play.Do("click " + Grid + "Photo");
        Assert.True(Play.Find("UI Root/Photo/Camera").activeSelf);
        // Capture fills View with a texture as wide as the screen and hides Capture; Switch
        // returns to the live camera for another shot.
        Play.Do("click UI Root/Photo/Capture");
        Texture first = Play.Get<UITexture>("UI Root/Photo/View").mainTexture;
        Assert.Equal(Screen.width, first.width);
        Assert.False(Play.Find("UI Root/Photo/Capture").activeSelf);
        Play.Do("click UI Root/Photo/Switch");
        Assert.False(Play.Find("UI Root/Photo/View").activeSelf);
        Assert.True(Play.Find("UI Root/Photo/Camera").activeSelf);
        Play.Do("click UI Root/Photo/Capture");
        Texture photo = Play.Get<UITexture>("UI Root/Photo/View").mainTexture;
        // The retake is a new texture object, not the first one reused.
        Assert.NotSame(first, photo);
        // Done puts the captured texture on face 0 and returns to the game view.
        Play.Do("click UI Root/Photo/Done");
        Assert.Same(photo, Face(0));
        Assert.True(Play.Find("UI Root/GameView").activeSelf);
        Assert.False(Play.Find("UI Root/Photo/Done").activeSelf);
        // With photocamTexture cleared, capture and retake must still produce distinct textures.
        Game.I.photocamTexture = null;
        Play.Do("click UI Root/GameView/Back");
        Play.Do("click " + Grid + "Photo");
        Play.Do("click UI Root/Photo/Capture");
        first = Play.Get<UITexture>("UI Root/Photo/View").mainTexture;
        Play.Do("click UI Root/Photo/Switch");
        Play.Do("click UI Root/Photo/Capture");
        Assert.NotSame(first, Play.Get<UITexture>("UI Root/Photo/View").mainTexture);
        Play.NoErrors();
    }

    /// <summary>
    /// One full pointer gesture: press at the first point, drag to the second and release there.
    /// Equal start and end points make a single dab.
    /// </summary>
    static void Stroke(int x0, int y0, int x1, int y1)
    {
        Play.Do("down " + x0 + " " + y0);
        Play.Do("drag " + x1 + " " + y1);
        Play.Do("up " + x1 + " " + y1);
    }

    /// <summary>
    /// Presses the Width slider, drags to screen x at height 128 and releases, so the slider value
    /// follows x.
    /// </summary>
    static void Width(int x)
    {
        Play.Do("press " + Paint + "Width");
        Play.Do("drag " + x + " 128");
        Play.Do("release " + Paint + "Width");
    }

    /// <summary>
    /// Opens the painter from the Make tab.
    /// </summary>
    static void OpenPainter()
    {
        Play.Do("click " + Tab);
        Play.Do("click " + Grid + "Paint");
    }

    [Fact]
    public void PainterDrawsFaceOneThenFaceZero()
    {
        Play.Start("Main");
        OpenPainter();
        // paintTexture is drawn first and ends on face 1; paintTexture1 is drawn second and ends
        // on face 0.
        Texture2D first = Game.I.paintTexture, second = Game.I.paintTexture1;
        Play.Do("click " + Paint + "Colors/Color4");
        Width(40);
        // A horizontal stroke at screen y 640 lands on texture row 64. At slider x 40 the line is
        // thin enough that row 67 stays transparent.
        Stroke(90, 640, 630, 640);
        Assert.Equal(Color.green, first.GetPixel(64, 64));
        Assert.Equal(0f, first.GetPixel(64, 67).a);
        // The first Done puts paintTexture on face 1 and switches View to paintTexture1 for the
        // second drawing.
        Play.Do("click " + Paint + "Done");
        Assert.Same(first, Face(1));
        Assert.Same(second, Play.Get<UITexture>(Paint + "View").mainTexture);
        Play.Do("click " + Paint + "Colors/Color9");
        // A dab at screen (360,320) lands on pixel (64,32) of the second texture, and the first
        // texture is left as it was.
        Stroke(360, 320, 360, 320);
        Assert.Equal(Color.cyan, second.GetPixel(64, 32));
        Assert.Equal(Color.green, first.GetPixel(64, 64));
        // The second Done puts the second texture on face 0, hides Painter and the Paint panel,
        // and enables SequinsController again.
        Play.Do("click " + Paint + "Done");
        Assert.Same(second, Face(0));
        Assert.False(Play.Find("Painter").activeSelf);
        Assert.False(Play.Find(Paint.TrimEnd('/')).activeSelf);
        Assert.True(SequinsController.I.enabled);
        Play.NoErrors();
    }

    [Fact]
    public void SliderSetsBrushFrom5To45AndANewSessionStartsOnFaceOne()
    {
        Play.Start("Main");
        OpenPainter();
        Texture2D tex = Game.I.paintTexture;
        // Dragging far past the track pins the slider at 1, its widest brush.
        Width(700);
        Assert.Equal(1f, Play.Get<UISlider>(Paint + "Width").value);
        // Screen (360,640) maps to pixel (64,64) and (180,320) to (32,32). At full width the dab
        // reaches 21 pixels out but not 24; at slider x 40 it covers the center but not 3 pixels
        // out.
        Stroke(360, 640, 360, 640);
        Assert.Equal(Color.black, tex.GetPixel(64 + 21, 64));
        Assert.Equal(0f, tex.GetPixel(64 + 24, 64).a);
        Width(40);
        Stroke(180, 320, 180, 320);
        Assert.Equal(Color.black, tex.GetPixel(32, 32));
        Assert.Equal(0f, tex.GetPixel(32 + 3, 32).a);
        // Two Dones finish both faces, then Back and a new session start again on face one. A
        // single Done puts paintTexture on face 1, face 0 is empty again and paintSide reads
        // Second.
        Play.Do("click " + Paint + "Done");
        Play.Do("click " + Paint + "Done");
        Play.Do("click UI Root/GameView/Back");
        OpenPainter();
        Play.Do("click " + Paint + "Done");
        Assert.Same(tex, Face(1));
        Assert.Null(Face(0));
        Assert.Equal(Game.PaintSide.Second, Game.I.paintSide);
        Play.NoErrors();
    }

    [Fact]
    public void PictureSetsStepToTheirEndsAndClearEmptiesTheDrawing()
    {
        Play.Start("Main");
        OpenPainter();
        Stroke(360, 640, 360, 640);
        // Choosing a picture set wipes the drawing and shows the set's first picture, set2_0.
        Play.Do("click " + Paint + "Pictures/Set2");
        Assert.Equal(0f, Game.I.paintTexture.GetPixel(64, 64).a);
        var picture = Play.Get<UITexture>(Paint + "Pictures/Picture");
        Assert.Equal("set2_0", picture.mainTexture.name);
        // Two Nexts reach set2_2, where Next hides and Save shows.
        Play.Do("click " + Paint + "Pictures/Next");
        Play.Do("click " + Paint + "Pictures/Next");
        Assert.Equal("set2_2", picture.mainTexture.name);
        Assert.False(Play.Find(Paint + "Pictures/Next").activeSelf);
        Assert.True(Play.Find(Paint + "Pictures/Save").activeSelf);
        // Switching to Set3 starts again at its first picture, with Prev hidden and Next shown.
        Play.Do("click " + Paint + "Pictures/Set3");
        Assert.True(Play.Find(Paint + "Pictures/Next").activeSelf);
        Assert.False(Play.Find(Paint + "Pictures/Prev").activeSelf);
        Play.Do("click " + Paint + "Pictures/Next");
        Play.Do("click " + Paint + "Pictures/Next");
        Play.Do("click " + Paint + "Pictures/Prev");
        Play.Do("click " + Paint + "Pictures/Prev");
        Assert.Equal("set3_0", picture.mainTexture.name);
        Assert.False(Play.Find(Paint + "Pictures/Prev").activeSelf);
        Stroke(360, 640, 360, 640);
        // Clear empties the drawing that was just made.
        Play.Do("click " + Paint + "Clear");
        Assert.Equal(0f, Game.I.paintTexture.GetPixel(64, 64).a);
        Play.NoErrors();
    }

    [Fact]
    public void ClearOnTheSecondFaceEmptiesOnlyTheDrawingInProgress()
    {
        Play.Start("Main");
        OpenPainter();
        // After Done on the first face, Clear on the second must wipe only paintTexture1; the mark
        // already on paintTexture stays.
        Stroke(360, 640, 360, 640);
        Play.Do("click " + Paint + "Done");
        Stroke(360, 640, 360, 640);
        Play.Do("click " + Paint + "Clear");
        Assert.Equal(Color.black, Game.I.paintTexture.GetPixel(64, 64));
        Assert.Equal(0f, Game.I.paintTexture1.GetPixel(64, 64).a);
        Play.NoErrors();
    }
}
