/*
 * Shows or hides a purchase lock over an item. Only categories 4 to 7 can be locked, according to
 * a per-category "isUnlockInapp" preference. Clicking the item opens the in-app shop.
 */
using UnityEngine;

public class InAppItem : MonoBehaviour 
{
    public GameObject InAppLocker;
    public int isBuy = 1;
	
	void Start () 
    {
	}
	
	
	void Update () 
    {
	
	}

    public void UpdateInappLocker()
    {
        if (GetComponent<Item>().category == 4 ||
            GetComponent<Item>().category == 5 ||
            GetComponent<Item>().category == 6 ||
            GetComponent<Item>().category == 7)
        {
            // GetInt returns 0 for a missing key, so the locker shows until a 1 is stored. Any
            // other stored value leaves the locker as it was.
            isBuy = PlayerPrefs.GetInt("isUnlockInapp" + GetComponent<Item>().category);
            
            if (isBuy == 1)
                InAppLocker.SetActive(false);
            else if (isBuy == 0)
                InAppLocker.SetActive(true);
        }
        else
        {
            InAppLocker.SetActive(false);
        }
    }

    public void OnButtonClick()
    {
        Pet.InAppUIController.Instance.ShowInappShop();
    }

    public void DisableLocker()
    {
        InAppLocker.SetActive(false);
    }
}
