/*
 * Static handlers for the daily reward kinds; only ClaimMoney changes game state, adding the
 * amount through RewardedVideoController when an instance exists, while the other three only write
 * to the log.
 */
using UnityEngine;

namespace Pet
{
	public class DailyRewardClaimController : MonoBehaviour
	{
		public static void ClaimMoney(int value)
		{
			if (RewardedVideoController.Instance)
			{
				RewardedVideoController.Instance.AddCurrency(value, -1);
			}
		}

		public static void ClaimCrystals(int value)
		{
			Debug.Log("Crystals Added +" + value);
		}

		public static void ClaimGameItem(string rewardValue)
		{
			Debug.Log("ClaimGameItem +" + rewardValue);
		}

		public static void ClaimCustom(string rewardValue)
		{
			Debug.Log("ClaimCustom +" + rewardValue);
		}
	}
}
