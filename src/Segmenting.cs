using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the sequin patterns, shows the chosen one and hands its sequins to SequinsController.
/// Each face gets the uv of its own piece of the picture, so one shared material per face shows
/// the whole picture across the board.
/// </summary>
public class Segmenting : MonoBehaviour
{
    public enum Pattern
    {
        def,
        mini
    }

    public static Segmenting I;

    public Pattern pattern;

    /// <summary>
    /// Pattern roots indexed by Pattern; every child with a Sequin is one sequin of that board.
    /// </summary>
    public GameObject[] patterns;

    [Header("Side 0 face, side 1 face, side 0 shadow, side 1 shadow")]
    public Material mat1;
    public Material mat2;
    public Material mat3;
    public Material mat4;

    /// <summary>
    /// The picture's texture property; the face shader draws the mask (_MainTex) over it.
    /// </summary>
    const string PictureProperty = "_SecondTex";

    /// <summary>
    /// The flat poses SequinsController turns a sequin to, q = (0, 1, z, 0) normalised: z = 1 shows
    /// side 0 to the camera and z = -1 shows side 1.
    /// </summary>
    static readonly Quaternion[] flat =
    {
        new Quaternion(0f, 0.7071068f, 0.7071068f, 0f),
        new Quaternion(0f, 0.7071068f, -0.7071068f, 0f)
    };

    private Vector2 boardMin;
    private Vector2 boardSize;

    public GameObject def
    {
        get { return patterns[(int)Pattern.def]; }
    }

    void Awake()
    {
        I = this;
        // So the sequins are in place before any Start; skipped when the fields come later.
        if (patterns != null)
        {
            Change();
        }
    }

    void Start()
    {
        // Again, for a SequinsController that woke after this one.
        Change();
    }

    /// <summary>
    /// Shows the pattern named by the pattern field, hides the others, segments the picture over
    /// its sequins and hands them to SequinsController.
    /// </summary>
    public void Change()
    {
        for (int i = 0; i < patterns.Length; i++)
        {
            if (patterns[i] != null)
            {
                patterns[i].SetActive(i == (int)pattern);
            }
        }

        GameObject root = patterns[(int)pattern];
        Segment(root);

        if (SequinsController.I != null)
        {
            List<GameObject> objs = new List<GameObject>();
            foreach (Transform t in root.transform)
            {
                if (t.GetComponent<Sequin>() != null)
                {
                    objs.Add(t.gameObject);
                }
            }
            SequinsController.I.objs = objs;
        }
    }

    /// <summary>
    /// Back to the default pattern, the one the main scene and colours by numbers play on.
    /// </summary>
    public void ChangePattern()
    {
        pattern = Pattern.def;
        Change();
    }

    /// <summary>
    /// Picture and tint for one side's face and shadow; a null texture leaves the plain tint.
    /// </summary>
    public void SetTexture(Texture2D tex, int side, Color tint)
    {
        foreach (Material m in side == 0 ? new[] { mat1, mat3 } : new[] { mat2, mat4 })
        {
            m.SetTexture(PictureProperty, tex);
            m.color = tint;
        }
    }

    /// <summary>
    /// The sequin's shape: mask on side 1's face, mask2 on side 0's face, shadow on both shadows.
    /// </summary>
    public void SetMask(Texture2D mask, Texture2D mask2, Texture2D shadow)
    {
        mat2.mainTexture = mask;
        mat1.mainTexture = mask2;
        mat3.mainTexture = shadow;
        mat4.mainTexture = shadow;
    }

    /// <summary>
    /// The board is the box round every face's corners laid flat; each face vertex gets the
    /// picture point at its place on it (0..1 across the board), written as the uv that the
    /// material's texture scale and offset turn into that point. Sequin.uv keeps side 1's uv.
    /// </summary>
    void Segment(GameObject root)
    {
        boardMin = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);
        foreach (Transform t in root.transform)
        {
            Sequin s = t.GetComponent<Sequin>();
            if (s == null)
            {
                continue;
            }
            for (int k = 0; k < 2; k++)
            {
                foreach (Vector3 v in s.sides[k].GetComponent<MeshFilter>().sharedMesh.vertices)
                {
                    Vector2 p = Flat(t, s.sides[k].transform, k, v);
                    boardMin = new Vector2(Mathf.Min(boardMin.x, p.x), Mathf.Min(boardMin.y, p.y));
                    max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                }
            }
        }
        boardSize = max - boardMin;

        foreach (Transform t in root.transform)
        {
            Sequin s = t.GetComponent<Sequin>();
            if (s == null)
            {
                continue;
            }
            for (int k = 0; k < 2; k++)
            {
                Vector2[] uv = SetUv(t, s.sides[k], k);
                if (k == 1)
                {
                    s.uv = uv;
                }
                if (s.shadows != null && k < s.shadows.Length && s.shadows[k] != null && s.shadows[k].GetComponent<MeshFilter>() != null)
                {
                    SetUv(t, s.shadows[k], k);
                }
            }
        }
    }

    Vector2[] SetUv(Transform sequin, GameObject face, int side)
    {
        Mesh mesh = face.GetComponent<MeshFilter>().mesh;
        Material m = face.GetComponent<Renderer>().sharedMaterial;
        Vector2 scale = m.GetTextureScale(PictureProperty);
        Vector2 offset = m.GetTextureOffset(PictureProperty);
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector2 p = Flat(sequin, face.transform, side, vertices[i]);
            uv[i] = new Vector2(
                ((p.x - boardMin.x) / boardSize.x - offset.x) / scale.x,
                ((p.y - boardMin.y) / boardSize.y - offset.y) / scale.y);
        }
        mesh.uv = uv;
        return uv;
    }

    /// <summary>
    /// Where a face vertex lies on the board (the pattern root's x, y) while that side lies flat
    /// facing the camera.
    /// </summary>
    static Vector2 Flat(Transform sequin, Transform face, int side, Vector3 v)
    {
        Vector3 p = face.localPosition + face.localRotation * Mul(face.localScale, v);
        p = sequin.localPosition + flat[side] * Mul(sequin.localScale, p);
        return new Vector2(p.x, p.y);
    }

    static Vector3 Mul(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
