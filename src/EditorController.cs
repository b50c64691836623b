/*
 * Runs editor-time batch jobs on scene objects. It samples a texture to colour each sequin and
 * registers those colours with ColorsByNumbers. It also turns NGUI widget placement into anchors
 * relative to the parent and disables sprites on leaf children. Symmetry levels are created,
 * finalised, reset and deleted through the shared counters createdCounter and spriteCounter, and
 * ResetEditor and DeleteLast keep those counters consistent with symmetry.lvl.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor helper; each public bool is set in the Inspector, runs its action once from Update and is
/// then cleared.
/// </summary>
public class EditorController : MonoBehaviour
{
    public bool setAnchor;
    public bool disabledChild;
    public bool hop;
    public GameObject[] objects;

    public int createdCounter = 1;
    /// <summary>
    /// Index of the last sprite used; each symmetry level takes the next two, so -1 makes the next
    /// level use sprites 0 and 1.
    /// </summary>
    public int spriteCounter = 1;
    /// <summary>
    /// Next quiz level number, also the leading digits of its index.
    /// </summary>
    public int number = 1;

    public Texture2D tex;
    public GameObject obj;
    public GameObject obj2;
    public Color color;
    public Material[] materials;

    [Header("Create level menu")]
    public bool createLvl;
    [Space(10)]
    public GameObject levelPrefab;
    public Transform parent;
    public int category;
    public Symmetry symmetry;
    public Sprite[] lvlSprites;

    [Space(20)]
    public bool deleteLast;

    [Space(20)]
    public bool reset;
    GameObject lastLevel;

    [Space(20)]
    public Sprite dot;
    public Symmetry symScr;

    [Space(20)]
    public bool setNames;
    public GameObject[] mas1;
    public GameObject[] mas2;

    public List<LockItem> list1;
    public List<LockItem> list2;
    public RewardedVideoController rwc;

    void Start()
    {
    }

    /// <summary>
    /// Each child of obj needs a Sequin and at least two children; renderer 0 and renderer 1 get
    /// the Sequin's materials 0 and 1.
    /// </summary>
    void ResetMaterials()
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            obj.transform.GetChild(i).transform.GetChild(0).GetComponent<MeshRenderer>().material = obj.transform.GetChild(i).GetComponent<Sequin>().materials[0];
            obj.transform.GetChild(i).transform.GetChild(1).GetComponent<MeshRenderer>().material = obj.transform.GetChild(i).GetComponent<Sequin>().materials[1];
        }
    }

    void Update()
    {
        if (hop)
        {
            // Clears the registry first, so colours from an earlier run are not kept when they are
            // added again below.
            ColorsByNumbers.Instance.Clear();
            ResetMaterials();
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                // Set when the sampled pixel is background, so the sequin gets no numbered colour.
                bool background = false;

                var child = obj.transform.GetChild(i).gameObject;

                // The two material names use different sampling offsets; a sequin whose material
                // has neither name is left uncoloured.
                if (child.GetComponent<Sequin>().materials[1].name == "Sequin")
                {
                    // Scales and shifts uv[3] into pixel coordinates: uv (0.5, 0.5) on a 1000×1000
                    // texture gives x = (0.81 - 0.363) × 1000 = 447 and y = (0.5655 - 0.03) ×
                    // 1000, truncated to 535.
                    Color c = tex.GetPixel((int)(((child.GetComponent<Sequin>().uv[3].x * 1.62f) - 0.363f) * tex.width), (int)(((child.GetComponent<Sequin>().uv[3].y * 1.131f) - 0.03f) * tex.height));
                    // Rounding to one decimal makes close shades equal, for example 0.43 and 0.38
                    // both become 0.4.
                    c.r = (float)System.Math.Round(c.r, 1);
                    c.g = (float)System.Math.Round(c.g, 1);
                    c.b = (float)System.Math.Round(c.b, 1);
                    Debug.Log(c);
                    // After rounding, a channel above 0.9 must be 1.0, so only pure white after
                    // rounding counts as background.
                    if (c.r > 0.9f && c.g > 0.9f && c.b > 0.9f)
                    {
                        c = Color.black;
                        child.GetComponent<Sequin>().isBackground = true;
                        background = true;
                    }
                    else
                    {
                        child.GetComponent<Sequin>().isBackground = false;
                    }

                    if (!background)
                    {
                        ColorsByNumbers.Instance.AddColor(c, child.GetComponent<Sequin>());
                        child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_SecondTex", null);
                        // Color multiplication works per channel, so the sampled colour is tinted
                        // by the color field.
                        child.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = c * color;
                    }
                }

                if (child.GetComponent<Sequin>().materials[1].name == "Sequin 1")
                {
                    Color c = tex.GetPixel((int)(((child.GetComponent<Sequin>().uv[3].x * 1.62f) - 0.325f) * tex.width), (int)(((child.GetComponent<Sequin>().uv[3].y * 1.131f) - 0.010f) * tex.height));
                    c.r = (float)System.Math.Round(c.r, 1);
                    c.g = (float)System.Math.Round(c.g, 1);
                    c.b = (float)System.Math.Round(c.b, 1);
                    Debug.Log(c);
                    if (c.r > 0.9f && c.g > 0.9f && c.b > 0.9f)
                    {
                        c = Color.black;
                        child.GetComponent<Sequin>().isBackground = true;
                        background = true;
                    }
                    else
                    {
                        child.GetComponent<Sequin>().isBackground = false;
                    }

                    if (!background)
                    {
                        ColorsByNumbers.Instance.AddColor(c, child.GetComponent<Sequin>());
                        child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_SecondTex", null);
                        child.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = c * color;
                    }
                }
            }

            // Resets the shared materials to white with no second texture after the per-sequin
            // colouring.
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].color = Color.white;
                materials[i].SetTexture("_SecondTex", null);
            }

            hop = false;
        }

        if (setAnchor)
        {
            foreach (var item in objects)
            {
                SetAnchors(item.GetComponent<UIWidget>());
            }
            setAnchor = false;
            Debug.Log("set");
        }

        if (disabledChild)
        {
            foreach (var item in objects)
            {
                DisabledChilds(item);
            }
            disabledChild = false;
            Debug.Log("set");
        }

        if (createLvl)
        {
            foreach (var item in symScr.lvl)
            {
                // Starts at child 1, so child 0 of each level keeps its sprite.
                for (int i = 1; i < item.transform.childCount; i++)
                {
                    UI2DSprite dot = item.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>();
                    dot.sprite2D = this.dot;
                }
            }
            createLvl = false;
            Debug.Log("Level was created");
        }
        else
        {
            createLvl = false;
        }

        if (reset)
        {
            ResetEditor();
            reset = false;
            Debug.Log("Reset");
        }

        if(deleteLast)
        {
            DeleteLast();
            deleteLast = false;
            Debug.Log("Reset");
        }
    }

    /// <summary>
    /// Turns the widget's edges in parent space into normalised anchors. This code reads the
    /// corners as index 0 left, 1 top, 2 right and 3 bottom. For a parent 200 wide, a left edge at
    /// -50 gives (100 - 50) / 200 = 0.25.
    /// </summary>
    void SetAnchors(UIWidget widget)
    {
        UIWidget parent = widget.transform.parent.GetComponent<UIWidget>();

        int width = parent.width;
        int height = parent.height;

        Vector3[] corners = widget.GetSides(parent.transform);

        float leftSide = corners[0].x;
        float rightSide = corners[2].x;
        float topSide = corners[1].y;
        float bottomSide = corners[3].y;

        float newMinX = (width * 0.5f + leftSide) / width;
        float newMaxX = (width * 0.5f + rightSide) / width;
        float newMinY = (height * 0.5f + bottomSide) / height;
        float newMaxY = (height * 0.5f + topSide) / height;

        widget.SetAnchor(parent.gameObject, newMinX, newMinY, newMaxX, newMaxY);
    }

    /// <summary>
    /// Only direct children with no children of their own lose their sprite, and each needs a
    /// UI2DSprite.
    /// </summary>
    void DisabledChilds(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject unit = obj.transform.GetChild(i).gameObject;
            if (unit.transform.childCount == 0)
            {
                unit.GetComponent<UI2DSprite>().enabled = false;
            }
        }
    }

    /// <summary>
    /// First finalises the previous level. From child 1 on, each dot is anchored, added to points
    /// and made fully transparent, and the level is disabled. Then a new level is instantiated.
    /// </summary>
    void CreateSymmetryLevel()
    {
        if (lastLevel != null)
        {
            for (int i = 1; i < lastLevel.transform.childCount; i++)
            {
                UI2DSprite dot = lastLevel.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>();
                SetAnchors(dot);
                lastLevel.GetComponent<SymmetryLevel>().points.Add(dot.gameObject.transform);
                Color c = dot.color;
                c.a = 0;
                dot.color = c;
            }
            lastLevel.GetComponent<SymmetryLevel>().DisableLevel();
        }
        lastLevel = Instantiate(levelPrefab, parent);
        // Pre-increment: createdCounter 1 names the new level "#2".
        lastLevel.name = levelPrefab.name + " #" + ++createdCounter;
        SymmetryLevel newLevelScrt = lastLevel.GetComponent<SymmetryLevel>();
        // C# evaluates arguments left to right, so spriteCounter -1 passes sprites 0 then 1 and
        // ends at 1.
        newLevelScrt.SetSprites(lvlSprites[++spriteCounter], lvlSprites[++spriteCounter]);
        SetAnchors(newLevelScrt.mainWidget);
        SetAnchors(newLevelScrt.flipWidget);
        symmetry.lvl.Add(lastLevel);
    }

    void ResetEditor()
    {
        for (int i = 0; i < symmetry.lvl.Count; i++)
        {
            // DestroyImmediate is used because Destroy is not allowed in edit mode.
            DestroyImmediate(symmetry.lvl[i]);
        }
        symmetry.lvl = new List<GameObject>();
        createdCounter = 0;
        // Makes the next level "#1" with sprites 0 and 1.
        spriteCounter = -1;
    }

    void DeleteLast()
    {
        // On an empty list the index -1 throws.
        var tmp = symmetry.lvl[symmetry.lvl.Count - 1];
        DestroyImmediate(symmetry.lvl[symmetry.lvl.Count - 1]);
        symmetry.lvl.Remove(tmp);
        createdCounter--;
        spriteCounter -= 2;
        // Cleared so the next CreateSymmetryLevel does not try to finalise the destroyed object.
        lastLevel = null;
    }

    void CreateQuizLevel()
    {
        lastLevel = Instantiate(levelPrefab, parent);
        lastLevel.name = levelPrefab.name + " #" + number;
        QuizLevelItem levelScript = lastLevel.GetComponent<QuizLevelItem>();
        levelScript.number.text = number.ToString();
        ++number;
        // Joins the digits of the number and the category: number 3 with category 2 gives "32", or
        // 32; category 12 would give 312.
        levelScript.index = System.Convert.ToInt32("" + (number - 1) + category);
        levelScript.stars = QuizLevelItem.Stars.Zero;
        levelScript.lvlType = QuizLevelItem.LvlType.Closed;
        levelScript.UpdateLvl();
    }
}
