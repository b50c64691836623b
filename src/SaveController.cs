/*
 * Keeps a model's painting progress. Per-part indices, queue positions and completion flags go
 * into a JSON file named category_indexModel under Application.persistentDataPath, with a percent
 * and a finished flag in PlayerPrefs. Awake reads category and indexModel from
 * PolyGameScript.Instance, which must already exist. Init fills itemParts from the current level's
 * direct children, and Load matches saved list entries to parts by position. So Init must run
 * before Load, and the child order must match the one used when saving. CheckFinish either
 * finishes the model or saves progress.
 */
using PolyPaint;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

[Serializable]
public class PolyData
{
    public int isFinished;
    public int countComplete;
    public bool isMoving = true;

    public List<int> rndIndex = new List<int>();
    public List<int> queueIndex = new List<int>();
    public List<bool> isSuccess = new List<bool>();
}

public class SaveController : MonoBehaviour
{
    public static SaveController Instance;
    public bool isTest;
    public GameObject TestButton;//cheats

    public List<GameObject> itemParts = new List<GameObject>();
    public List<GameObject> queueParts = new List<GameObject>();
    public List<GameObject> dubleItemParts = new List<GameObject>();
    
    #region Save/Load
    int category;
    int indexModel;
    GameObject currentModel;
    string saveFilePath;
    string saveFilePrefix;
    #endregion

    #region Complete
    public int countComplete;
    public int isFinished = 0;
    #endregion

    void Awake()
    {
        Instance = this;
        category = PolyGameScript.Instance.category;
        indexModel = PolyGameScript.Instance.indexModel;

        saveFilePrefix = "/Model_";
        saveFilePath = Path.Combine(Application.persistentDataPath, category + "_" + indexModel);
    }

    void Start ()
    {
        if (isTest)//cheats
        { TestButton.SetActive(true); }//cheats
        else { TestButton.SetActive(false); }//cheats
    }

    void Update ()
    {
        
    }


    public void Init()
    {
        // GetComponentInChildren<Transform> returns the level's own Transform, and enumerating it
        // yields only its direct children.
        foreach (Transform item in PolyGameScript.Instance.currentLevel.GetComponentInChildren<Transform>())
        {
            itemParts.Add(item.gameObject);
            // dubleItemParts starts as a second list of the same parts; FillingListQueue moves the
            // queued ones out of it.
            dubleItemParts.Add(item.gameObject);
        }
        if (isFinished == 1)
        {
            PolyGameScript.Instance.stopButton.SetActive(true);
            PolyByNumbersHints.Instance.canShowHintForAd = false;
        }
        else
        {
            PolyGameScript.Instance.stopButton.SetActive(false);
            PolyByNumbersHints.Instance.canShowHintForAd = true;
        }

    }

    #region Cheats
    public void Chit()
    {
        if (isTest)
        { PlayerPrefs.SetInt("PolyByNumbersPrize" + category + "" + indexModel, 1); }
    }
    #endregion

    #region Bonus
    public void CheckFinish()
    {
        if (!isTest)
        {
            // Finished state is written to PlayerPrefs here. The file is saved here while unfinished,
            // and by Ready once finished, so it keeps isFinished 1.
            if (countComplete == itemParts.Count)
            {
                isFinished=1;
                PolyGameScript.Instance.GameOver();
                PolyGameScript.Instance.stopButton.SetActive(true);
                PolyGameScript.Instance.Ready();
            }
            else
            {
                isFinished=0;
                PolyGameScript.Instance.stopButton.SetActive(false);
                Save();
            }
            PlayerPrefs.SetInt("PolyByNumbersPrize" + category + "" + indexModel, isFinished);
        }
    }
    #endregion

    #region Queue

    public void FillingListQueue ()
    {
        // Walks queue positions 1 through countComplete, so queueParts comes out ordered by
        // queueIndex, and parts with queueIndex 0 are never queued. With countComplete 3, it looks
        // for 1, 2 and 3.
        for (int i = 1; i < countComplete + 1; i++)
        {
            for (int j = 0; j < dubleItemParts.Count; j++)
            {
                if (dubleItemParts[j].GetComponent<Part>().queueIndex != 0 && dubleItemParts[j].GetComponent<Part>().queueIndex == i)
                {
                    queueParts.Add(dubleItemParts[j]);
                    dubleItemParts.Remove(dubleItemParts[j]);
                }
            }
        }
    }

    public void Save()
    {
        PolyData data = SerializeTo();
        string json_data = JsonUtility.ToJson(data, true);
        // Overwrites any earlier save for this model.
        File.WriteAllText(saveFilePath, json_data);
        // Integer percent: 7 of 20 parts complete stores 35. itemParts must not be empty, or the
        // division throws.
        PlayerPrefs.SetInt("PolyByNumbersProcent" 
            + category + "" + indexModel, (countComplete * 100) / itemParts.Count);
    }

    PolyData SerializeTo()
    {
        PolyData data = new PolyData();
        for (int i = 0; i < itemParts.Count; i++)
        {
            data.rndIndex.Add(itemParts[i].GetComponent<Part>().partIndex);
            data.queueIndex.Add(itemParts[i].GetComponent<Part>().queueIndex);
            data.isSuccess.Add(itemParts[i].GetComponent<Part>().isActivate);
        }

        data.countComplete = countComplete;
        data.isFinished = isFinished;
        data.isMoving = PolyGameScript.Instance.isStoped;

        return data;
    }

    public void Load()
    {
        // Without a save file, parts keep their current state.
        if (File.Exists(saveFilePath))
        {
            string json_data = File.ReadAllText(saveFilePath);
            PolyData data = JsonUtility.FromJson<PolyData>(json_data);

            DeserializeFrom(data);

            if (isFinished == 1)
            {
                for (int i = 0; i < itemParts.Count; i++)
                {
                    // A finished model gets SetPartMaterial with true for every index from 0 to
                    // itemParts.Count - 1, whatever was saved per part.
                    PolyGameScript.Instance.currentLevel.GetComponent<Level>().SetPartMaterial(i, true);
                }
            }
        }
    }

    void DeserializeFrom(PolyData data)
    {
        for (int i = 0; i < itemParts.Count; i ++)
        {
            // The saved lists must hold at least itemParts.Count entries, or indexing throws.
            int _rndIndex = data.rndIndex[i];
            int _queueIndex = data.queueIndex[i];
            bool _isSuccess = data.isSuccess[i];

            itemParts[i].GetComponent<Part>().partIndex = _rndIndex;
            itemParts[i].GetComponent<Part>().queueIndex = _queueIndex;
            itemParts[i].GetComponent<Part>().isActivate = _isSuccess;
            // Level.parts is reordered so each part sits at the slot of its saved partIndex.
            PolyGameScript.Instance.currentLevel.GetComponent<Level>().parts[itemParts[i].
                GetComponent<Part>().partIndex] = itemParts[i].GetComponent<Part>();
            PolyGameScript.Instance.currentLevel.GetComponent<Level>().SetPartMaterial(_rndIndex, _isSuccess);

        }

        countComplete = data.countComplete;
        isFinished = data.isFinished;
        // isStoped is restored before SwitchOnOffObjects. FillingListQueue runs last because it
        // needs countComplete and the queue indices set above.
        PolyGameScript.Instance.isStoped = data.isMoving;
        PolyGameScript.Instance.SwitchOnOffObjects();
        FillingListQueue();
    }
    #endregion
}
