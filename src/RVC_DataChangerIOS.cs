/*
 * Replaces the RewardedVideoController's lock-item table with a separately kept list when
 * forceApply is set, by listening to the controller's static OnPreInit event, which the
 * controller's Awake raises before it indexes or initialises any lock items. This only takes
 * effect if this component subscribed before that Awake ran. Two context-menu commands copy
 * entries the other way, from the controller into lockItemsIOS.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class RVC_DataChangerIOS : MonoBehaviour
{
    public bool forceApply;

    public RewardedVideoController rvc;

    public List<int> catIndexesNotChange = new List<int>();
    public List<ListOfList> lockItemsIOS = new List<ListOfList>();

    void OnEnable()
    {
        RewardedVideoController.OnPreInit += OnRVCPreInit;
    }
    void OnDisable()
    {
        RewardedVideoController.OnPreInit -= OnRVCPreInit;
    }

    void OnRVCPreInit()
    {
        if (forceApply)
        {
            Debug.Log("IOS OnRVCPreInit!");
            // The controller gets this same list object, so later changes it makes to lockItems
            // also appear in lockItemsIOS.
            rvc.lockItems = lockItemsIOS;
        }
    }

    [ContextMenu("GetItemsFromRVC")]
    void GetItemsFromRVC()
    {
        Debug.Log("GetItemsFromRVC!");
        lockItemsIOS = rvc.lockItems;
    }
    [ContextMenu("UpdateItemsFromRVC")]
    void UpdateItemsFromRVC()
    {
        Debug.Log("UpdateItemsFromRVC!");
        for (int i = 0; i < rvc.lockItems.Count; i++)
        {
            // Categories listed in catIndexesNotChange keep their own entries, and nothing is
            // copied unless both lists have the same number of categories.
            if (catIndexesNotChange.Contains(i))
                continue;

            if (lockItemsIOS.Count == rvc.lockItems.Count)
            {
                lockItemsIOS[i] = rvc.lockItems[i];
            }
        }
    }
}
