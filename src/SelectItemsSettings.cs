/*
 * Serializable data that SelectGenerator.SetSettingsValues reads to build sprite paths: a root
 * folder, one subfolder name per category, and active and inactive icon names per item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class ItemSettings
{
    public string itemName;   
}

[System.Serializable]
public class ItemSettingsCBN : ItemSettings
{   
    public string activeIconName;
    public string inactiveIconName;
}

[System.Serializable]
public class ListItemSettingsCBN : ItemSettings
{
    public List<ItemSettingsCBN> settingsList = new List<ItemSettingsCBN>();
}

public class SelectItemsSettings : MonoBehaviour
{
    public string folder;

    public List<ListItemSettingsCBN> selectItems = new List<ListItemSettingsCBN>();
   
}
