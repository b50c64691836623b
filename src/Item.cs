/*
 * Drives one selectable item: a colour swatch, a texture preset, a mask or a saved creation. Its
 * methods push textures and colours into the shared Segmenting and Game singletons and write
 * choices to PlayerPrefs. A saved creation is a comma-separated PlayerPrefs string under
 * Game.I.presetName plus (makedNum - 1). SetMakedPreview reads it into the item's own textures,
 * SetMakedTextures loads it into the game, and RemoveItem deletes it and shifts the later entries
 * down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Pet;
using UnityEngine.SceneManagement;


public class Item : MonoBehaviour
{
    public Game.Mode itemCategory;
	
	public Color color;
    public int indexColor;
    public int category;
	public int side;
	public int makedNum;
	public GameObject[] lght;

    [Space(20)]
    [Header("Resources settings")]
    public string folder;
    public string firstSide;
    public string secondSide;

    [Space(20)]
    [Header("For make item")]
    public UITexture side1;
    public UITexture side2;

    [Space(20)]
    [Header("For mask item")]
    public Texture2D mask;
    public Texture2D mask2;
    public Texture2D shadow;

    public bool colorsByNumbersItem;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public int procent;
    public GameObject procentObj;
    public UILabel procentLable;
    public bool customSortOrder;
    public int sortOrder;
    public int flag;
    
    /// <summary>
    /// A prize flag of 1 shows the active sprite on child 1. Otherwise the inactive sprite is
    /// shown, with a saved percentage if there is one. For category 2 and indexColor 5, the keys
    /// end in "25".
    /// </summary>
    public void UpdateSprites()
    {
        if (colorsByNumbersItem)
        {
            if (PlayerPrefs.GetInt("PolyByNumbersPrize" + category + indexColor) == 1)
            {
                gameObject.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = activeSprite;
            }
            else
            {
                gameObject.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = inactiveSprite;

                if (PlayerPrefs.HasKey("PolyByNumbersProcent" + category + indexColor))
                {
                    procent = PlayerPrefs.GetInt("PolyByNumbersProcent" + category + indexColor);
                    procentLable.text = procent + "%";
                    procentObj.SetActive(true);
                }
                else
                {
                    procentObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The first name goes to slot 1 and the second to slot 0, both tinted grey. The game view is
    /// then shown and the timer switched to the all-modes type.
    /// </summary>
    public void setTexturesFromResources(string firstSide, string secondSide)
	{
        Texture2D t = Resources.Load(folder + "/" + firstSide) as Texture2D;
        Texture2D t2 = Resources.Load(folder + "/" + secondSide) as Texture2D;
        Segmenting.I.SetTexture (t, 1, Game.I.grey);
		Segmenting.I.SetTexture (t2, 0, Game.I.grey);
		Game.I.ShowGame (true);
        if (TimeCounter.Instance)
            TimeCounter.Instance.ChangeType(TimeCounterType.AllModes);
	}

    /// <summary>
    /// A null name clears the side's texture. The tint is the palette colour multiplied by grey.
    /// The side's texture and colour index are recorded in Game before the highlight is moved here.
    /// </summary>
    public void SetTextureFromResources(string texName)
    {
        Texture2D t = null;

        if (texName != null)
            t = Resources.Load(folder + "/" + texName) as Texture2D;

        Segmenting.I.SetTexture(t, side, Game.I.colors[indexColor] * Game.I.grey);
        Game.I.currentTextures[side] = t;
        Game.I.currentColors[side] = indexColor;
        UpdateLight();
    }
    
    public void SetTextures()
	{
        setTexturesFromResources(firstSide, secondSide);
    }

	/// <summary>
	/// Resets both sides to no texture, palette colour 0 and index 0.
	/// </summary>
	public void OpenMakeMenu()
	{
		for (int i = 0; i < 2; i++)
		{
			Segmenting.I.SetTexture (null, i, Game.I.colors [0]);
			Game.I.currentTextures [i] = null;
			Game.I.currentColors [i] = 0;
		}
	}

    public void SetTexture()
	{
        SetTextureFromResources(firstSide);
	}
   
	public void SetMakedTextures ()
	{
		// The preset string holds texture names at positions 0 and 1 and colour indices at 2 and
		// 3. For "5,12,3,-1", side 0 gets Color/5 with colors[3] and side 1 gets Color/12 in grey.
		string data = PlayerPrefs.GetString (Game.I.presetName + (makedNum - 1));
		string[] splited = data.Split (',');

		for (int i = 0; i < 2; i++)
		{
			Texture2D t = Resources.Load ("Color/" + splited[i]) as Texture2D;
			Color c = Convert.ToInt32 (splited [i + 2]) == -1 ? Game.I.grey : Game.I.colors [Convert.ToInt32 (splited [i + 2])];
			Segmenting.I.SetTexture (t, i, c);
		}
        Game.I.ShowGame(true);
    }

	public void SetMakedPreview()
	{
		string data = PlayerPrefs.GetString (Game.I.presetName + (makedNum - 1));
		string[] splited = data.Split (',');

        Texture2D tex;
        int texNumber;
        int indexCol;

		for (int i = 0; i < 2; i++)
		{
            texNumber = Convert.ToInt32(splited[i]);
            indexCol = Convert.ToInt32 (splited [i + 2]);

            // A texture number of -1 shows the "default" texture instead of one from Color.
            if (texNumber > -1)
            {
                tex = Resources.Load("Color/" + splited[i]) as Texture2D;
            }
            else
            {
                tex = Resources.Load("default") as Texture2D;
            }

			// The preview takes colours from colors2, shows index 7 as white and, as SetMakedTextures
			// does, -1 as grey.
			Color c = indexCol == 7 ? Color.white : indexCol == -1 ? Game.I.grey : Game.I.colors2 [indexCol]; 

			if (i == 0)
				{
                    side1.mainTexture = tex;
                    side1.color = c;
				}

			else
				{
                    side2.mainTexture = tex;
                    side2.color = c;
				}
			
		}
	}

	public void SetBrushColor()
	{
		SetPainterSettings.I.SetColor (color);
	}

	/// <summary>
	/// Clears the highlight child in the button list chosen by side and flag, then turns on this
	/// item's own lights. Doing it in this order keeps this item's highlight on after the clear.
	/// </summary>
	public void UpdateLight()
	{
        if (side == 1)
        {
            if (flag == 0)
            {
                foreach (GameObject t in Game.I.selectColorBtns)
                {
                    t.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else if (flag ==1)
            {
                foreach (GameObject t in Game.I.pickers)
                {
                    t.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        else if (side == 0)
        {
            foreach (GameObject t in Game.I.selectColorBtns1)
            {
                t.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        foreach (GameObject t in lght)
        {
            t.SetActive(true);
        }

    }

	public void SetMask()
	{
        // Saves the chosen mask index before the mask, second mask and shadow are applied.
        PlayerPrefs.SetInt("SequinsMask", indexColor);
        Segmenting.I.SetMask(mask, mask2, shadow);
    }

    public void ShowCellDialog()
	{
		// Stores this item as the one the cell dialog acts on.
		Game.I.currentMakedItem = this;
		Game.I.cellDialog.SetActive (true);
	}

	/// <summary>
	/// Deleting makedNum 2 copies preset 2 into key 1, preset 3 into key 2 and so on. Grid children
	/// from index 2 onward have makedNum lowered by one, so their lookups still point at the right
	/// key. The counter then drops by one.
	/// </summary>
	public void RemoveItem()
	{
		int count = PlayerPrefs.GetInt ("PresetCounter");
		for (int i = makedNum - 1; i < count; i++)
		{
			PlayerPrefs.SetString (Game.I.presetName + i, PlayerPrefs.GetString (Game.I.presetName + (i + 1)));
		}
		for (int i = makedNum; i < MakeGenerator.Instance.makeGrid.transform.childCount; i++)
		{
			MakeGenerator.Instance.makeGrid.transform.GetChild (i).GetComponent<Item>().makedNum--;
		}
		PlayerPrefs.SetInt ("PresetCounter", count - 1);
        MakeGenerator.Instance.makeGridResizer.grid.enabled = true;
        // Removed from the resizer list before Destroy so later UpdateGrid calls do not reach the
        // destroyed sprite.
        MakeGenerator.Instance.makeGridResizer.items.Remove(gameObject.GetComponent<UI2DSprite>());
        MakeGenerator.Instance.makeGrid.GetComponent<UIGrid>().Reposition();
		Destroy (gameObject);
	}

    public void SaveIndex()
    {
        // The PolyByNumbers scene reads these two keys to know which picture to open.
        PlayerPrefs.SetInt("PolyByNumbersIndex", indexColor);
        PlayerPrefs.SetInt("PolyByNumbersCategory", category);

        if (AdMob.Instance && AdMob.Instance.intBannerCanShow)
        {
            SceneController.Instance.ShowLoadingScreen();
            SceneManager.LoadSceneAsync("PolyByNumbers");
        }
        else
        {
            SceneController.Instance.ShowLoadingScreen();
            SceneManager.LoadSceneAsync("PolyByNumbers");
        }
            
    }

    public void SetColor()
	{
        // The colours-by-numbers palette cell picks the colour that taps paint.
        ColorsByNumbers.Instance.currentColor = color;
        ColorsByNumbers.Instance.currentNumber = indexColor;
	}
	
}
