/*
 * Builds the mesh for one angular slice of a helix ring from a Part and spawns it as a prefab
 * instance. GenerateMesh lays out 18 vertices per angle step and gives them UVs in pixel units of
 * a 512 texture. It then stitches triangles through AddTriangle, which writes into the shared
 * triangles array at currentTriangleIndex. The mesh starts at angle 0 and the spawned object is
 * rotated to the part's offset; material and the isDeath flag come from BlockGenerator by part
 * type.
 */
using UnityEngine;

public partial class MeshGenerator : MonoBehaviour
{
    public static MeshGenerator Instance;

    /// <summary>
    /// Высота части
    /// </summary>
    [Header("Part Height")]
    public float partHeight;

    /// <summary>
    /// Префаб части
    /// </summary>
    [Header("Part Prefab")]
    public GameObject partPrefab;

    #region MESH
    /// <summary>
    /// Shared between GenerateMesh and AddTriangle; GenerateMesh reallocates the array and zeroes
    /// the index on every call.
    /// </summary>
    int[] triangles;
    int currentTriangleIndex;
    #endregion

    float tempFloat;
    int tempInt;

    private void Awake()
    {
        Instance = this;
    }

    void AddTriangle(int vertex1, int vertex2, int vertex3)
    {
        triangles[currentTriangleIndex] = vertex1;
        triangles[currentTriangleIndex + 1] = vertex2;
        triangles[currentTriangleIndex + 2] = vertex3;

        currentTriangleIndex += 3;
    }

    public GameObject GenerateMesh(Part part)
    {
        #region CREATE MESH
        #region CREATE VERTICES
        // Each angle step owns 18 vertices, with even indices on the bottom face and odd ones on
        // the top. In a group, 0 to 5 lie on the axis, 6 to 11 on the rim at the step's start
        // angle and 12 to 17 on the rim at its end angle. Positions repeat so that caps, wall and
        // end faces each get their own UVs and unshared normals.
        int breakPoint = part.angleUnit * 18;

        Vector3[] vertices = new Vector3[breakPoint];
        Vector2[] uvs = new Vector2[vertices.Length];

        for (int i = 0; i < breakPoint; i++)
        {
            //Высота
            if (i % 2 == 0)
            {
                vertices[i].y = -partHeight * 0.5f;
            }
            else
            {
                vertices[i].y = partHeight * 0.5f;
            }
            //Угол
            if (i % 18 >= 6)
            {
                #region Angle
                float tempAngle = i / 18;
                if (i % 18 >= 12)
                {
                    tempAngle += 1;
                }
                tempAngle *= BlockGenerator.Instance.anglePerUnit;
                #endregion

                vertices[i].x = Mathf.Cos(tempAngle * Mathf.Deg2Rad);
                vertices[i].z = Mathf.Sin(tempAngle * Mathf.Deg2Rad);
            }
            //UV
            switch (i % 18)
            {
                case 0:
                    uvs[i] = new Vector2(256, 256);
                    break;
                case 1:
                    uvs[i] = new Vector2(256, 256);
                    break;
                case 2:
                    uvs[i] = new Vector2(510, 350);
                    break;
                case 3:
                    uvs[i] = new Vector2(460, 350);
                    break;
                case 4:
                    uvs[i] = new Vector2(510, 350);
                    break;
                case 5:
                    uvs[i] = new Vector2(460, 350);
                    break;
                // Cap rim vertices lie on a circle of radius 200 pixels around the centre,
                // advancing 10 degrees per step after angleOffsetUnit is subtracted.
                case 6:
                    tempFloat = i / 18;
                    tempFloat = (tempFloat - part.angleOffsetUnit) * 10;

                    uvs[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
                    break;
                case 7:
                    tempFloat = i / 18;
                    tempFloat = (tempFloat - part.angleOffsetUnit) * 10;

                    uvs[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
                    break;
                case 8:
                    uvs[i] = new Vector2(510, 150);
                    break;
                case 9:
                    uvs[i] = new Vector2(460, 150);
                    break;
                // Outer wall: u = 256 + (t + 9) / 9 * 256, where t is the step minus
                // angleOffsetUnit, and v is 0 at the bottom and 52 at the top. For example, t = -9
                // gives u 256 (0.5) and t = 0 gives 512 (1.0). Below -18, the strip moves to v 460
                // to 512 and t is shifted by 18.
                case 10:
                    tempFloat = i / 18;
                    tempFloat = tempFloat - part.angleOffsetUnit;

                    if (tempFloat < -18)
                    {
                        uvs[i] = new Vector2(256 + (tempFloat + 18 + 9) / 9 * 256, 460);
                    }
                    else
                    {
                        uvs[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 0);
                    }
                    break;
                case 11:
                    tempFloat = i / 18;
                    tempFloat = tempFloat - part.angleOffsetUnit;

                    if (tempFloat < -18)
                    {
                        uvs[i] = new Vector2(256 + (tempFloat + 18 + 9) / 9 * 256, 512);
                    }
                    else
                    {
                        uvs[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 52);
                    }
                    break;
                case 12:
                    tempFloat = i / 18 + 1;
                    tempFloat = (tempFloat - part.angleOffsetUnit) * 10;

                    uvs[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
                    break;
                case 13:
                    tempFloat = i / 18 + 1;
                    tempFloat = (tempFloat - part.angleOffsetUnit) * 10;

                    uvs[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
                    break;
                case 14:
                    uvs[i] = new Vector2(510, 150);
                    break;
                case 15:
                    uvs[i] = new Vector2(460, 150);
                    break;
                // The same wall mapping for the step's end edge, one step later than cases 10 and
                // 11.
                case 16:
                    tempFloat = i / 18 + 1;
                    tempFloat = tempFloat - part.angleOffsetUnit;

                    if (tempFloat <= -18)
                    {
                        uvs[i] = new Vector2(256 + (tempFloat + 18 + 9) / 9 * 256, 460);
                    }
                    else
                    {
                        uvs[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 0);
                    }
                    break;
                case 17:
                    tempFloat = i / 18 + 1;
                    tempFloat = tempFloat - part.angleOffsetUnit;

                    if (tempFloat <= -18)
                    {
                        uvs[i] = new Vector2(256 + (tempFloat + 18 + 9) / 9 * 256, 512);
                    }
                    else
                    {
                        uvs[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 52);
                    }
                    break;
                default:
                    break;
            }

            //Коректируем UV
            uvs[i] = new Vector2(uvs[i].x / 512, uvs[i].y / 512);
        }
        #endregion

        #region CREATE TRIANGLES

        // tempCountStep is angleUnit + 1, so each loop below runs once per angle step.
        int tempCountStep = breakPoint / 18 + 1;

        // Leaves room for 8 triangles per step, while the loops add 4 per step plus 4 for the two
        // end faces, and unused slots keep index 0. Example: angleUnit 3 reserves 24 triangles and
        // fills 16. angleUnit must be at least 1 for the end faces to fit.
        int maxCountTriangles = (tempCountStep - 1) * 8;


        currentTriangleIndex = 0;
        triangles = new int[maxCountTriangles * 3];
        //Создаем треугольникис сторнами
        for (int i = 0; i < tempCountStep - 1; i++)
        {
            tempInt = 18 * i;
            // Bottom cap: a fan from the axis vertex to the start and end rim vertices of each
            // step.
            AddTriangle(tempInt, tempInt + 6, tempInt + 12);
        }
        for (int i = 0; i < (tempCountStep - 1); i++)
        {
            tempInt = 18 * i;
            // The top cap uses the matching positions in reverse order, so it faces the opposite
            // way.
            AddTriangle((tempInt + 12 + 1),
                        (tempInt + 6 + 1),
                        (tempInt + 1));
        }
        //Создаем поверхности
        for (int i = 0; i < tempCountStep - 1; i++)
        {
            tempInt = 18 * i;

            // Outer wall quad of a step: rim start bottom and top (10, 11) and rim end bottom and
            // top (16, 17), split into two triangles.
            int vert1 = 10 + tempInt;
            int vert2 = vert1 + 1;
            int vert3 = 16 + tempInt;
            int vert4 = vert3 + 1;

            AddTriangle(vert1, vert2, vert3);
            AddTriangle(vert2, vert4, vert3);
        }

        #region Нижняя коробка
        // Closes the slice at its start angle with a quad from the axis (2, 3) to the rim (8, 9)
        // of the first step.
        AddTriangle(2, 3, 8);
        AddTriangle(3, 9, 8);
        #endregion

        #region Верхняя коробка
        // Closes the slice at its end angle using the last group: breakPoint - 4 and - 3 are rim
        // vertices 14 and 15, and breakPoint - 14 and - 13 are axis vertices 4 and 5.
        AddTriangle(breakPoint - 4, breakPoint - 3, breakPoint - (4 + 10));
        AddTriangle(breakPoint - 3, breakPoint - (3 + 10), breakPoint - (4 + 10));
        #endregion


        #endregion
        #endregion


        #region Create PART
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;


        mesh.uv = uvs;
        // Normals are computed after the triangles are set; the duplicated vertices keep edges
        // between faces sharp.
        mesh.RecalculateNormals();
        GameObject _part = Instantiate(partPrefab);
        // The mesh is built from angle 0, so the instance is turned by angleOffsetUnit steps into
        // place.
        _part.transform.Rotate(Vector3.up, part.angleOffsetUnit * BlockGenerator.Instance.anglePerUnit);


        _part.GetComponent<MeshFilter>().mesh = mesh;

        // The mesh collider uses the same mesh at its transform's origin, stretched 2% in height.
        _part.GetComponent<HelixPart>().mc.transform.localScale = new Vector3(1, 1.02f, 1);
        _part.GetComponent<HelixPart>().mc.transform.localPosition = new Vector3(0, 0, 0);
        _part.GetComponent<HelixPart>().mc.sharedMesh = mesh;

        _part.GetComponent<MeshRenderer>().material = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].material;
        // isDeath is true only for parts whose type is TypePart.Death.
        _part.GetComponent<HelixPart>().isDeath = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].typePart == TypePart.Death;
        #endregion

        return _part;
    }
}
