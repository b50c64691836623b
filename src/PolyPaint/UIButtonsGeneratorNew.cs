/*
 * Builds one NGUI button with a rendered thumbnail for each level part that is not yet activated.
 * GenerateUserNumbers starts a coroutine that waits for the end of the frame, handles up to
 * itemsPerFrame parts and then starts itself again until every part is done. For each part it
 * copies the mesh under photoContainer and fits the offscreen camera to it. It renders the copy
 * into the camera's target texture and copies those pixels into a new Texture2D for the button.
 * Buttons are created inactive and queued, then shown in batches; GenerationComplete turns off the
 * camera and shows whatever is still queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PolyPaint;

namespace PolyPaint
{
    public class UIButtonsGeneratorNew : MonoBehaviour
    {
        public static UIButtonsGeneratorNew Instance;
        public float distance = 10;
        public float goDepth = 4;
        /// <summary>
        /// Parts handled per coroutine step; larger values finish sooner but do more rendering in a
        /// single frame.
        /// </summary>
        public int itemsPerFrame = 4;
        [HideInInspector]
        public UITable table;
        public Level level;
        public GameObject buttonsContainer;
        public GameObject userUIItem;
        public GameObject photoContainer;
        public Camera camera;
        public RenderTexture rt;

        private GameObject newUserItem;
        private GameObject new3DItem;
        private SphereCollider sc;
        private Texture2D image;
        private Texture2D emptyImg;
        private UITexture uiTexture;

        /// <summary>
        /// Index into level.parts of the next part; it is never reset, so after one full run a
        /// second GenerateUserNumbers call finds every part done and completes at once.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Child count of buttonsContainer, refreshed only at the end of each step, so every part
        /// in one step sees the same value.
        /// </summary>
        private int uiItemCount;
        private int width;
        private int height;
        private Color[] emptyColors;
        /// <summary>
        /// Buttons created inactive, waiting for UpdateButtonsContainer to show them together.
        /// </summary>
        private List<GameObject> itemsToActivate = new List<GameObject>();

        private Vector3 v3ViewPort;
        private Vector3 v3BottomLeft;
        private Vector3 v3TopRight;
        private Rect rect;
        private Part part;
        private TrianglesItemScript trianglesItemScript;
        private Vector3 tmpVector3;
        private Bounds bounds;
        private bool needUpdateDebugTimer;
        private float debugTimer;

        private void Awake()
        {
            Instance = this;
            table = buttonsContainer.GetComponent<UITable>();
            // The camera must already have a target texture here; thumbnails take its size, and
            // rect covers all of it for ReadPixels.
            width = camera.targetTexture.width;
            height = camera.targetTexture.height;
            emptyImg = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
            rect = new Rect(0, 0, width, height);
            emptyColors = emptyImg.GetPixels();
        }
        private void Start()
        {
            // level is read in Start, so GenerateUserNumbers must not run before Start.
            level = Level.Instance;
        }

        private void Update()
        {
            UpdateDebugTimer();
        }

        private void FitObjectToScreen(GameObject obj)
        {
            bounds = obj.GetComponent<MeshRenderer>().bounds;
            camera.transform.position = bounds.center;
            // orthographicSize is half the view height and extents.magnitude is half the box's
            // diagonal, so the part's bounding sphere fits the view vertically.
            camera.orthographicSize = bounds.extents.magnitude;
        }

        private void CheckForEndOfGeneration()
        {
        }

        /// <summary>
        /// Called from SpawnUserButton once every part has been handled.
        /// </summary>
        private void GenerationComplete()
        {
            Debug.Log("Generation complete!");
            StopDebugTimer();
            camera.gameObject.SetActive(false);
            UpdateButtonsContainer();
        }

        private void UpdateButtonsContainer()
        {
            for (int i = 0; i < itemsToActivate.Count; i++)
            {
                itemsToActivate[i].SetActive(true);
            }
            itemsToActivate.Clear();
            table.Reposition();
        }

        private IEnumerator SpawnUserButton()
        {
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < itemsPerFrame; i++)
            {
                if (currentIndex == level.parts.Count)
                {
                    GenerationComplete();
                    yield break;
                }
                part = level.parts[currentIndex];
                if (!part.isActivate)
                {
                    newUserItem = NGUITools.AddChild(buttonsContainer, userUIItem);
                    newUserItem.SetActive(false);
                    itemsToActivate.Add(newUserItem);
                    trianglesItemScript = newUserItem.GetComponentInChildren<TrianglesItemScript>(true);
                    uiTexture = newUserItem.GetComponentInChildren<UITexture>(true);
                    new3DItem = NGUITools.AddChild(photoContainer, part.gameObject);
                    new3DItem.transform.localPosition = Vector3.zero;
                    tmpVector3.x = 0;
                    tmpVector3.y = 180;
                    tmpVector3.z = part.transform.localEulerAngles.z;
                    new3DItem.transform.localEulerAngles = tmpVector3;
                    FitObjectToScreen(new3DItem);
                    new3DItem.layer = LayerMask.NameToLayer("3DPhoto");
                    // Every thumbnail is drawn with the level's active material instead of the
                    // part's own.
                    new3DItem.GetComponent<MeshRenderer>().sharedMaterial = level.activeMaterial;

                    // A part's number sits in child 0 as either a TextMesh or a TextMeshPro; the
                    // label and IndexButton come from part.partNumber, and Int32.Parse throws if
                    // that text is not a whole number.
                    if (new3DItem.transform.GetChild(0).GetComponent<TextMesh>())
                    {
                        newUserItem.GetComponentInChildren<UILabel>(true).text = part.partNumber.GetComponent<TextMesh>().text;
                        trianglesItemScript.IndexButton = System.Int32.Parse(part.partNumber.GetComponent<TextMesh>().text);
                        // Hidden on the copy so the number does not appear in the thumbnail.
                        new3DItem.transform.GetChild(0).GetComponent<TextMesh>().gameObject.SetActive(false);
                    }
                    else
                    {
                        newUserItem.GetComponentInChildren<UILabel>(true).text = part.partNumber.GetComponent<TMPro.TextMeshPro>().text;
                        trianglesItemScript.IndexButton = System.Int32.Parse(part.partNumber.GetComponent<TMPro.TextMeshPro>().text);
                        new3DItem.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().gameObject.SetActive(false);
                    }
                    // The active render texture is saved and restored around the capture, so other
                    // rendering is left as it was.
                    rt = RenderTexture.active;
                    RenderTexture.active = camera.targetTexture;
                    camera.Render();
                    image = new Texture2D(width, height);
                    // ReadPixels copies from the active render texture, which is why the camera's
                    // target was made active; Apply uploads the pixels so UITexture can draw them.
                    image.ReadPixels(rect, 0, 0);
                    image.Apply();
                    GL.Clear(true, true, Color.clear);
                    RenderTexture.active = rt;
                    uiTexture.mainTexture = image;
                    trianglesItemScript.enabled = true;
                    // Read before the copy is removed, at once, so the next part's photo shows
                    // only that part.
                    trianglesItemScript.tempScale = new3DItem.transform.localScale;
                    DestroyImmediate(new3DItem);
                    // These rules use the count from the start of the step: under 10, each button
                    // appears at once; at 10 or 15, and at any multiple of 20, the queue is
                    // flushed after each part; other counts, such as 12, only queue buttons until
                    // a later flush or the end of generation.
                    if (uiItemCount < 10)
                    {
                        newUserItem.SetActive(true);
                        table.Reposition();
                    }
                    else if (uiItemCount % 5 == 0 && uiItemCount < 20)
                    {
                        UpdateButtonsContainer();
                    }

                    if (uiItemCount % 20 == 0)
                    {
                        UpdateButtonsContainer();
                    }
                }
                currentIndex++;
            }
            // childCount includes the inactive queued buttons, so the count grows with every
            // button made.
            uiItemCount = buttonsContainer.transform.childCount;

            // Starting a new coroutine by name runs the next step after the next frame ends; the
            // chain stops only at the yield break after GenerationComplete.
            StartCoroutine("SpawnUserButton");
        }

        private void StartDebugTimer()
        {
            debugTimer = 0;
            needUpdateDebugTimer = true;
        }
        private void StopDebugTimer()
        {
            needUpdateDebugTimer = false;
            Debug.Log("debugTimer: " + debugTimer + " | uiItemCount: " + uiItemCount);
        }
        private void UpdateDebugTimer()
        {
            if (needUpdateDebugTimer)
            {
                debugTimer += Time.deltaTime;
            }
        }
        public void GenerateUserNumbers()
        {
            StartDebugTimer();
            StartCoroutine("SpawnUserButton"); 
        }

        Vector3[] corners;
        /// <summary>
        /// Returns the share of the screen, as a percentage, covered by the screen-space rectangle
        /// around the object's mesh bounds. Each local corner is moved to world space and then to
        /// screen pixels, and the rectangle is clamped to the screen. For example, a 200 by 100
        /// pixel rectangle on a 1000 by 500 screen gives 20000 / 500000 * 100 = 4.
        /// </summary>
        private float CalcScreenPercentage(GameObject obj)
        {
            float minX = float.PositiveInfinity;
            float minY = float.PositiveInfinity;
            float maxX = float.NegativeInfinity;
            float maxY = float.NegativeInfinity;

            Bounds bounds = obj.GetComponent<MeshFilter>().mesh.bounds;
            Vector3 v3Center = bounds.center;
            Vector3 v3Extents = bounds.extents;
            //Get bounds
            corners = new Vector3[8];
            corners[0] = new Vector3(v3Center.x - v3Extents.x, v3Center.y + v3Extents.y, v3Center.z - v3Extents.z); //v3Up v3Left v3Back
            corners[1] = new Vector3(v3Center.x + v3Extents.x, v3Center.y + v3Extents.y, v3Center.z - v3Extents.z); //v3Up v3Right v3Back
            corners[2] = new Vector3(v3Center.x - v3Extents.x, v3Center.y - v3Extents.y, v3Center.z - v3Extents.z); //v3Down v3Left v3Back
            corners[3] = new Vector3(v3Center.x + v3Extents.x, v3Center.y - v3Extents.y, v3Center.z - v3Extents.z); //v3Down v3Right v3Back

            corners[4] = new Vector3(v3Center.x - v3Extents.x, v3Center.y + v3Extents.y, v3Center.z + v3Extents.z); //v3Up v3Left v3Forward 
            corners[5] = new Vector3(v3Center.x + v3Extents.x, v3Center.y + v3Extents.y, v3Center.z + v3Extents.z); //v3Up v3Right v3Forward 
            corners[6] = new Vector3(v3Center.x - v3Extents.x, v3Center.y - v3Extents.y, v3Center.z + v3Extents.z); //v3Down v3Left v3Forward
            corners[7] = new Vector3(v3Center.x + v3Extents.x, v3Center.y - v3Extents.y, v3Center.z + v3Extents.z); //v3Down v3Right v3Forward
            for (int i = 0; i < corners.Length; i++)
            {
                Vector3 screenPoint = obj.transform.TransformPoint(corners[i]);
                screenPoint = camera.WorldToScreenPoint(screenPoint);
                if (screenPoint.x > maxX)
                {
                    maxX = screenPoint.x;
                }
                if (screenPoint.x < minX)
                {
                    minX = screenPoint.x;
                }
                if (screenPoint.y > maxY)
                {
                    maxY = screenPoint.y;
                }
                if (screenPoint.y < minY)
                {
                    minY = screenPoint.y;
                }
                minX = Mathf.Clamp(minX, 0, Screen.width);
                maxX = Mathf.Clamp(maxX, 0, Screen.width);
                minY = Mathf.Clamp(minY, 0, Screen.height);
                maxY = Mathf.Clamp(maxY, 0, Screen.height);
            }
            //Calculate screen space
            float screenWidth = maxX - minX;
            float screenHeight = maxY - minY;
            float area = screenWidth * screenHeight;
            float screenPercentage = (area / (Screen.width * Screen.height)) * 100f;
            Debug.Log(obj.name + "|" + screenPercentage);
            return screenPercentage;
        }
    }
}
