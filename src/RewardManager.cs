/*
 * The last RewardManager to wake is reached through Instance; AddCurrency routes a prize by its
 * type to the matching balance.
 */
using UnityEngine;

/// <summary>
/// Pays prizes by type; currency goes to RewardedVideoController's saved balance.
/// </summary>
public class RewardManager : MonoBehaviour
{
    public enum RewardType
    {
        Currency
    }

    public static RewardManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AddCurrency(RewardType type, int value)
    {
        switch (type)
        {
            case RewardType.Currency:
                // With no RewardedVideoController in the scene, the amount is dropped and not kept
                // for later.
                if (RewardedVideoController.Instance != null)
                {
                    RewardedVideoController.Instance.AddCurrency(value);
                }
                break;
        }
    }
}
