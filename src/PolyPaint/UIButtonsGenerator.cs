/*
 * Builds a button for every part whose isActivate is false. Each button is an NGUI item cloned
 * from userUIItem under buttonsContainer, holding a scaled copy of the part's mesh and labelled
 * with its number. level comes from Level.Instance in Start, so GenerateUserNumbers must run after
 * Start. Each copy is first posed at scale 500 under the container's grandparent so
 * CalcScreenPercentage can measure it through uiCamera, then moved into the button and rescaled.
 * CalcScreenPercentage keeps a running minSF, maxSF and midSF across calls, so a part's scale
 * depends on the parts measured before it by the same generator.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;


namespace PolyPaint
{
    public class UIButtonsGenerator : MonoBehaviour
    {
        public static UIButtonsGenerator Instance;
        #region Public
        public Level level;
        public Vector2 buttonSizeBorders = new Vector2(0.01f, 0.04f);

        public GameObject buttonsContainer;
        public GameObject userUIItem;   
        #endregion

        #region Private
        List<Part> userParts = new List<Part>();
        private GameObject newUserItem;
        GameObject new3DItem;
        private UIWidget tmpWidget;
        SphereCollider sc;
        Bounds bounds;
        float size;
        /// <summary>
        /// These start at 100 and 0 so the first measured coefficient becomes both minimum and
        /// maximum.
        /// </summary>
        private float minSF = 100;
        private float maxSF = 0;
        private float midSF = 0;
        Vector3 tmpVector3;
        Vector3[] corners;
        #endregion

        #region MONOBEHAVIOUR
        public Camera uiCamera;

        void Awake ()
		{
			Instance = this;
		}

		void Start()
        {
            level = Level.Instance;
        }
        #endregion

        #region PUBLIC
        public void GenerateUserNumbers()
        {
            foreach (Part p in level.parts)
            {
                if (!p.isActivate)
                {
                    newUserItem = NGUITools.AddChild(buttonsContainer, userUIItem);

                    // 3dModel
                    new3DItem = NGUITools.AddChild(buttonsContainer.transform.parent.parent.gameObject, p.gameObject);
                    new3DItem.transform.localEulerAngles = new Vector3(0f, 180f, 0);
                    new3DItem.transform.localScale = Vector3.one * 500;
                        
                    // prepare button
                    size = CalcScreenPercentage(new3DItem);
                    // The scale measured in the 500 pose, brought to the 120 of the button.
                    size *= 120 / 500f;
      
                    // Reparented into the button's first child; position and scale are set after
                    // the move so they are relative to that child. The z rotation is copied from
                    // the part.
                    new3DItem.transform.parent = newUserItem.transform.GetChild(0);
                    new3DItem.transform.localPosition = Vector3.zero;
                    new3DItem.transform.localScale = Vector3.one * size;
                    new3DItem.transform.localEulerAngles = new Vector3(0f, 180f, p.transform.localEulerAngles.z);

                    // The box collider is replaced by a sphere of radius 40; Destroy takes effect
                    // at the end of the frame.
                    Destroy(newUserItem.GetComponent<BoxCollider>());
                    sc = newUserItem.AddComponent<SphereCollider>();
                    sc.radius = 40;

                    tmpWidget = newUserItem.GetComponent<UIWidget>();

                    // The copy loses its Part component and is drawn with level.activeMaterial.
                    Destroy(new3DItem.GetComponent<Part>());
                    new3DItem.GetComponent<MeshRenderer>().sharedMaterial = level.activeMaterial;

                    tmpVector3 = new3DItem.transform.localScale;
                    new3DItem.transform.localScale = tmpVector3;

                    new3DItem.layer = LayerMask.NameToLayer("2DUI");
                    
                    // Moves the children too, including the number object, onto the 2DUI layer.
                    NGUITools.SetChildLayer(new3DItem.transform, LayerMask.NameToLayer("2DUI"));

                    new3DItem.GetComponent<MeshCollider>().enabled = false;
                    new3DItem.transform.GetComponent<TrianglesItemScript>().enabled = true;
                    // tempScale records the final scale set above.
                    new3DItem.transform.GetComponent<TrianglesItemScript>().tempScale = new3DItem.transform.localScale;

                    // The first child of the copy decides the text type: a TextMesh, otherwise
                    // TextMeshPro. The text must parse as an integer or int.Parse throws. The
                    // copy's own number is hidden while the button label shows it.
                    if (new3DItem.transform.GetChild(0).GetComponent<TextMesh>())
                    {

                        newUserItem.GetComponentInChildren<UILabel>().text = p.partNumber.GetComponent<TextMesh>().text;
                        new3DItem.transform.GetComponent<TrianglesItemScript>().IndexButton = int.Parse(p.partNumber.GetComponent<TextMesh>().text);
                        new3DItem.transform.GetChild(0).GetComponent<TextMesh>().gameObject.SetActive(false);
                    }
                    else
                    {
                        newUserItem.GetComponentInChildren<UILabel>().text = p.partNumber.GetComponent<TextMeshPro>().text;
                        new3DItem.transform.GetComponent<TrianglesItemScript>().IndexButton = int.Parse(p.partNumber.GetComponent<TextMeshPro>().text);
                        new3DItem.transform.GetChild(0).GetComponent<TextMeshPro>().gameObject.SetActive(false);
                    }
                    Debug.Log(p.partIndex + "|" + size);
                }
            }
        }
        #endregion

        #region PRIVATE

        private float CalcScreenPercentage(GameObject obj)
        {
            float minXx = float.PositiveInfinity;
            float minYy = float.PositiveInfinity;
            float maxXx = float.NegativeInfinity;
            float maxYy = float.NegativeInfinity; 

            Bounds b = obj.GetComponent<MeshFilter>().mesh.bounds;

            Vector3 c = b.center;
            Vector3 v3Extents = b.extents;

            corners = new Vector3[8];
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

                Vector3 v3 = obj.transform.TransformPoint(corners[i]);
                v3 = uiCamera.WorldToScreenPoint(v3);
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

            float areaProcent = area / (Screen.width * Screen.height) * 100;

            // koeff is the covered fraction over 0.2, so a box covering 10% of the screen gives
            // 0.5 and one covering 20% gives 1. Values above 1 lose 1, so 1.3 becomes 0.3.
            float koeff = areaProcent / 100 / 0.2f;

            if (koeff > 1)
                koeff--;

            if (minSF > koeff)
                minSF = koeff;

            if (maxSF < koeff)
                maxSF = koeff;

            midSF = (minSF + maxSF) / 2;

            // For koeff up to 1 this is 500 * (1 - koeff): 0.5 gives 250, which the caller turns
            // into 60.
            float newScaleFactor = Mathf.Abs(500 * koeff - 500);

            // Coefficients above the running middle get at least 500 * midSF, and very small ones
            // double, so koeff 0.05 gives 475 and then 950. On the first call midSF equals koeff,
            // so only the doubling can apply.
            if (koeff > midSF && newScaleFactor < 500 * midSF)
                newScaleFactor = 500 * midSF;
            else if (koeff < 0.1f)
                newScaleFactor *= 2;

            if (sizeX > sizeY)
            {
                sizeX = 120;
                sizeY = sizeY * (sizeX / Screen.width);
            }
            else
            {
                sizeY = 120;
                sizeX = sizeX * (sizeY / Screen.height);
            }

            Debug.Log("newScaleFactor: " + newScaleFactor + "| koeff: " + koeff);

            return newScaleFactor;
        }

        #endregion

    }

}
