/*
 * Stores one paintable mesh piece: its indices, its activation and queue state, and measurements
 * from the shared mesh used to place and size its number. Awake caches the MeshRenderer and
 * MeshFilter, and InitPart must run after it. InitPart copies the vertices, then fills
 * bisectorPoint, meshCenter, triangleArea with minHeight, and numberCharacterSize; the last
 * depends on the area just computed. SetActive shows or hides the number object, and GetElement
 * writes the part's state as an XML element.
 */
using UnityEngine;
using System.Xml.Linq;

namespace PolyPaint
{
    public class Part : MonoBehaviour
    {
        public int index;
        public Vector3 meshCenter;
        public MeshRenderer mRenderer;
        public MeshFilter mFilter;
        public int partIndex;
        public GameObject partNumber;
        public float numberCharacterSize;
        public float triangleArea;
        public float screenArea;
        public bool isActivate = false;
        public int queueIndex;

        private Vector3[] vertices;
        private Vector3 tmpVector3;
        public Vector3 bisectorPoint;

        float a, b, c;

        public float minHeight;
        float tmpHeight;

        private void Awake()
        {
            mRenderer = GetComponent<MeshRenderer>();
            mFilter = GetComponent<MeshFilter>();
        }

        public void InitPart()
        {
            // The mesh needs at least three vertices, because the bisector, first-triangle area
            // and heights all read vertices 0, 1 and 2.
            vertices = mFilter.sharedMesh.vertices;

            CalculateBisectorPoint();
            CalculateCenter();
            CalculateTriangleArea();
            CalculateNumberSize();
        }

        private void TestBoundingBox()
        {
            Collider c = GetComponent<Collider>();
            Debug.Log(this.name);
            Debug.Log("Collider Center : "+ c.bounds.center);
            Debug.Log("Collider Size : " + c.bounds.size);
            Debug.Log("Collider bound Minimum : "+ c.bounds.min);
            Debug.Log("Collider bound Maximum : "+ c.bounds.max);
        }

        /// <summary>
        /// Projects the eight corners of the local mesh bounds through Camera.main and takes their
        /// screen rectangle, clamped to the screen. It stores that rectangle's area as a
        /// percentage: a 192x108 box on a 1920x1080 screen gives 1.
        /// </summary>
        private void CalcScreenPercentage()
        {
            float minXx = float.PositiveInfinity;
            float minYy = float.PositiveInfinity;
            float maxXx = float.NegativeInfinity;
            float maxYy = float.NegativeInfinity;

            Bounds b = GetComponent<MeshFilter>().mesh.bounds;

            Vector3 c = b.center;
            Vector3 v3Extents = b.extents;

            Vector3[] corners = new Vector3[8];
            corners[0] = new Vector3(c.x - v3Extents.x, c.y + v3Extents.y, c.z - v3Extents.z);
            corners[1] = new Vector3(c.x + v3Extents.x, c.y + v3Extents.y, c.z - v3Extents.z);
            corners[2] = new Vector3(c.x - v3Extents.x, c.y - v3Extents.y, c.z - v3Extents.z);
            corners[3] = new Vector3(c.x + v3Extents.x, c.y - v3Extents.y, c.z - v3Extents.z);
            corners[4] = new Vector3(c.x - v3Extents.x, c.y + v3Extents.y, c.z + v3Extents.z);
            corners[5] = new Vector3(c.x + v3Extents.x, c.y + v3Extents.y, c.z + v3Extents.z);
            corners[6] = new Vector3(c.x - v3Extents.x, c.y - v3Extents.y, c.z + v3Extents.z);
            corners[7] = new Vector3(c.x + v3Extents.x, c.y - v3Extents.y, c.z + v3Extents.z);
            
            for (int i = 0; i < corners.Length; i++)
            {
                
                    Vector3 v3 = transform.TransformPoint(corners[i]);
                    v3 = Camera.main.WorldToScreenPoint(v3);
                if (v3.x > maxXx)
                    maxXx = v3.x;
                if (v3.x < minXx)
                    minXx = v3.x;

                if (v3.y > maxYy)
                    maxYy = v3.y;
                if (v3.y < minYy)
                    minYy = v3.y;

                minXx = Mathf.Clamp(minXx, 0, Screen.width);
                maxXx = Mathf.Clamp(maxXx, 0, Screen.width);
                minYy = Mathf.Clamp(minYy, 0, Screen.height);
                maxYy = Mathf.Clamp(maxYy, 0, Screen.height);
            }

            float sizeX = maxXx - minXx;
            float sizeY = maxYy - minYy;

            float area = sizeX * sizeY;

            double areaProcent = (area / (Screen.width * Screen.height))* 100d;

            screenArea = (float)areaProcent;
        }

        private void CalculateNumberSize()
        {
            tmpVector3 = Vector3.Cross(vertices[0] - vertices[1], vertices[0] - vertices[2]);

            // triangleArea holds 100 times the mesh area, so this is 3000 times it: a mesh of area
            // 0.01 gives 30.
            numberCharacterSize = triangleArea * 30;
        }

        private void CalculateCenter()
        {
            // meshCenter is not reset here, so the sum starts from whatever it already holds.
            for (int i = 0; i < vertices.Length; i++)
            {
                meshCenter += vertices[i];
            }

            // The mean of all vertices; z is then forced to 0.001.
            meshCenter /= vertices.Length;
            meshCenter.z = 0.001f;
        }

        private void CalculateBisectorPoint()
        {
            a = (vertices[0] - vertices[1]).magnitude;
            b = (vertices[0] - vertices[2]).magnitude;
            c = (vertices[1] - vertices[2]).magnitude;

            // Weights each corner by the length of the opposite side, which gives the incenter of
            // the first triangle. Corners (0,0), (3,0), (0,4) give a=3, b=4, c=5 and the point
            // (1,1).
            bisectorPoint.x = (a * vertices[2].x + b * vertices[1].x + c * vertices[0].x) / (a + b + c);
            bisectorPoint.y = (a * vertices[2].y + b * vertices[1].y + c * vertices[0].y) / (a + b + c);
            bisectorPoint.z = 0.001f;
        }

        private void CalculateTriangleArea()
        {
            // The first triangle's area from two sides and the angle between them (turned to
            // radians). minHeight is the smallest of the three heights derived from this value.
            triangleArea = Mathf.Abs(0.5f * Vector3.Distance(vertices[0], vertices[1]) * Vector3.Distance(vertices[0], vertices[2])
               * Mathf.Sin(Vector3.Angle(vertices[0] - vertices[1], vertices[0] - vertices[2]) * Mathf.Deg2Rad));

            // A height is twice the area over its base. For the 3-4-5 triangle (area 6) the
            // heights are 4, 3 and 2.4, so minHeight ends at 2.4.
            tmpHeight = 2 * triangleArea / Vector3.Distance(vertices[0], vertices[1]);
            minHeight = tmpHeight;

            // At this point minHeight is still the height on side 0-1, so this gives back the same
            // area.
            triangleArea = minHeight * Vector3.Distance(vertices[0], vertices[1]) / 2;

            tmpHeight = 2 * triangleArea / Vector3.Distance(vertices[0], vertices[2]);

            if (tmpHeight < minHeight)
                minHeight = tmpHeight;

            tmpHeight = 2 * triangleArea / Vector3.Distance(vertices[1], vertices[2]);
            if (tmpHeight < minHeight)
                minHeight = tmpHeight;

            int[] triangles = mFilter.sharedMesh.triangles;

            // From here triangleArea covers the whole mesh. Each cross-product magnitude is twice
            // a triangle's area, so after *50 the value is 100 times the total; one unit right
            // triangle gives 50.
            triangleArea = 0;

            for (int i = 0; i < triangles.Length; i += 3)
            {
                triangleArea += Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).magnitude;
            }
            triangleArea *= 50f;
        }

        public void SetActive(bool visible)
        {
            // Skipped when partNumber is unassigned or destroyed.
            if (partNumber)
                partNumber.SetActive(visible);
        }

        public XElement GetElement(int index)
        {
            // Produces, for example, <part isActivate="true" indexInQueue="3"
            // partNumber="7">2</part>, with the argument as text rather than the index field.
            XAttribute jsonflag = new XAttribute("isActivate", isActivate);
            XAttribute jsonflagqueque = new XAttribute("indexInQueue", queueIndex);
            XAttribute jsonflagNum = new XAttribute("partNumber", partIndex);
            return new XElement("part", index, jsonflag, jsonflagqueque, jsonflagNum);
        }
    }

}
