/*
 * Shows one menu category and hides the rest. ShowCategory wraps the chosen inspector entry in a
 * Category1 or Category2 that shares its categoryObjects array and shows it with a log line.
 * HideAll then deactivates every other entry of categories by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsByNumbersMain : MonoBehaviour
{
    public List<MenuCategory> categories;

    public void ShowCategory(int number)
    {
        switch (number)
        {
            // The number is used directly as a list index, so case 1 shows categories[1]; any
            // number other than 1 or 2 shows nothing but still hides every other entry.
            case 1:
                Category1 category1 = new Category1(categories[number]);

                category1.Show(true);
                break;
            case 2:
                Category2 category2 = new Category2(categories[number]);

                category2.Show(true);
                break;
        }

        HideAll(number);
    }

    public void HideAll(int exception)
    {
        for (int i = 0; i < categories.Count; i++)
        {
            // The exception index is skipped so the category just shown stays active.
            if (i != exception)
            {
                categories[i].Show(false);
            }
        }
    }
}

[System.Serializable]
public class MenuCategory
{
    public GameObject[] categoryObjects;

    /// <summary>
    /// Toggles the category's objects; the list's entries are of this base class.
    /// </summary>
    public virtual void Show(bool visible)
    {
        foreach (var gameobj in categoryObjects)
        {
            gameobj.SetActive(visible);
        }
    }
}

[System.Serializable]
public class Category1 : MenuCategory
{
    public Category1(MenuCategory menuCategory)
    {
        // Copies the array reference, so Show acts on the same GameObjects as the wrapped entry.
        categoryObjects = menuCategory.categoryObjects;
    }

    public override void Show(bool visible)
    {
        foreach (var gameobj in categoryObjects)
        {
            gameobj.SetActive(visible);
        }

        Debug.Log("Category1 shown");
    }
}

[System.Serializable]
public class Category2 : MenuCategory
{
    public Category2(MenuCategory menuCategory)
    {
        categoryObjects = menuCategory.categoryObjects;
    }

    public override void Show(bool visible)
    {
        foreach (var gameobj in categoryObjects)
        {
            gameobj.SetActive(visible);
        }

        Debug.Log("Category2 shown");
    }
}
