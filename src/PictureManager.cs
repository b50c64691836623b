/*
 * Steps through one of seven fixed picture sets and keeps a shared draw texture cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PictureManager : MonoBehaviour 
{
    public static PictureManager Instance;

    public Texture2D drawTexture;

    public UITexture questionImage;
    public GameObject saveButton;

    public Texture2D[] pictureSet1;
    public Texture2D[] pictureSet2;
    public Texture2D[] pictureSet3;
    public Texture2D[] pictureSet4;
    public Texture2D[] pictureSet5;
    public Texture2D[] pictureSet6;
    public Texture2D[] pictureSet7;

    public int currentPicture;
    public Texture2D[] currentPictureSet;

    public GameObject prevButton;
    public GameObject nextButton;

    Color[] eraseColors;
    Rect screenRect;

    public Dictionary<int, Texture2D[]> results = new Dictionary<int, Texture2D[]>();

    void Awake ()
    {
        Instance = this;

        // A default Color with alpha 0 is fully transparent black, used to clear pixels.
        Color c = new Color();
        c.a = 0;

        // Sized for drawTexture, so ClearTexture expects a texture with the same dimensions.
        eraseColors = new Color[drawTexture.width * drawTexture.height];

        for (int i = 0; i < eraseColors.Length; i++)
        {
            eraseColors[i] = c;
        }

        screenRect = new Rect(0, 0, drawTexture.width, drawTexture.height);
    }

    void Start ()
    {
        ClearMainTexture();
        FillResults();
    }
	
	void Update () 
    {
	
	}

    void SetCurrentSprite ()
    {
        questionImage.mainTexture = currentPictureSet[currentPicture];
    }

    public void PrevSlide()
    {
        currentPicture--;

        // Reaching index 0 hides the previous button. Showing next again makes sure it can be used
        // after a step back.
        if (currentPicture == 0)
        {
            currentPicture = 0;
            prevButton.SetActive(false);
        }

        if (!nextButton.activeSelf)
            nextButton.SetActive(true);

        SetCurrentSprite();
    }

    public void NextSlide()
    {
        currentPicture++;

        // With 4 pictures, stepping from 2 to 3 reaches the end: the save button shows and next
        // hides.
        if (currentPicture == currentPictureSet.Length - 1)
        {
            currentPicture = currentPictureSet.Length - 1;
            saveButton.SetActive(true);
            nextButton.SetActive(false);
        }

        if (!prevButton.activeSelf)
            prevButton.SetActive(true);

        SetCurrentSprite();
    }

    /// <summary>
    /// Clears the drawing and starts the chosen set at its first picture. Index must be 0 to 6, or
    /// the dictionary lookup throws.
    /// </summary>
    public void SetCurrentPictures(int index)
    {
        ClearMainTexture();
        currentPicture = 0;
        prevButton.SetActive(false);
        nextButton.SetActive(true);
        currentPictureSet = results[index];
        SetCurrentSprite();
    }

    /// <summary>
    /// Called once from Start, because Add throws on duplicate keys.
    /// </summary>
    void FillResults()
    {
        results.Add(0, pictureSet1);
        results.Add(1, pictureSet2);
        results.Add(2, pictureSet3);
        results.Add(3, pictureSet4);
        results.Add(4, pictureSet5);
        results.Add(5, pictureSet6);
        results.Add(6, pictureSet7);
    }

    public void ClearMainTexture()
    {
        drawTexture.SetPixels(0, 0, drawTexture.width, drawTexture.height, eraseColors);
        drawTexture.Apply();
    }

    public void ClearTexture(Texture2D tex)
    {
        tex.SetPixels(0, 0, tex.width, tex.height, eraseColors);
        tex.Apply();
    }
}
