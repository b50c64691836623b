/*
 * Fills the make grid with one button per saved creation. Start reads the saved counter, and
 * UpdateMakeItems then spawns the items one by one. Each item is numbered from 1, previews its
 * preset, loads the preset when clicked, and is added to the grid resizer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MakeGenerator : MonoBehaviour
{
    public static MakeGenerator Instance;

    [Header("Preset settings")]
    public string presetName;
    public int presetCounter;
    public GameObject presetUIPrefab;
    
    [Space(20)]
    [Header("Parent")]
    public GameObject makeGrid;
    public GridResizer makeGridResizer;
    GameObject makedPreset;
    public bool generated;

    WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        // -1 when nothing has been saved, so the spawn loop then runs zero times.
        presetCounter = PlayerPrefs.HasKey ("PresetCounter") ? PlayerPrefs.GetInt ("PresetCounter") : -1;
    }

    IEnumerator SpawnMakeItems ()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        // The counter is inclusive, so keys 0 to presetCounter are checked. Missing keys, such as
        // gaps, are skipped.
        for (int i = 0; i < presetCounter + 1; i++)
        {
            if (PlayerPrefs.HasKey(Game.I.presetName + i))
            {
                makedPreset = Instantiate(presetUIPrefab, makeGrid.transform);
                // makedNum is 1-based because Item reads its preset at makedNum - 1.
                makedPreset.GetComponent<Item>().makedNum = i + 1;
                makedPreset.GetComponent<Item>().SetMakedPreview();
                makedPreset.GetComponent<UIButton>().onClick.Add(new EventDelegate(makedPreset.GetComponent<Item>().SetMakedTextures));

                makeGrid.GetComponent<UIGrid>().Reposition();
                makeGridResizer.items.Add(makedPreset.GetComponent<UI2DSprite>());
                makeGridResizer.UpdateGrid();

                // Realtime waits keep items appearing even while timeScale is 0.
                yield return new WaitForSecondsRealtime(0.2f);
            }
            
        }
    }

    public void UpdateMakeItems ()
    {
        // Started by name as a string.
        StartCoroutine ("SpawnMakeItems");
    }
}
