using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pet
{
	/// <summary>
	/// Daily rewards window: one tile per day, one claim a day, the next day's reward only after
	/// midnight. Missing a whole day starts again from day 1; after the last day it starts again too.
	/// Its keys are its own: DayCounter's "DailyRewardDay"/"DailyRewardLastClaimDate" count return
	/// days at launch, so sharing them would count a day twice and block the claim.
	/// </summary>
	public class DailyRewardsController : MonoBehaviour
	{
		public enum ClaimType
		{
			Money,
			Crystals,
			GameItem,
			Custom
		}

		[Serializable]
		public class DailyReward
		{
			public ClaimType type;

			public string value = "100";

			/// <summary>
			/// [0] shown while the day can be claimed, [1] otherwise.
			/// </summary>
			public List<Sprite> icons = new List<Sprite>();
		}

		public static DailyRewardsController Instance;

		public List<DailyReward> rewards = new List<DailyReward>();

		public DailyRewardItemMono itemPrefab;

		public UIGrid grid;

		public ClaimButton claimButton;

		[Tooltip("Seconds after the next claim time during which the streak goes on")]
		public int streakTime = 86400;

		private const string dayKey = "DailyRewardsClaimDay";

		private const string nextClaimKey = "DailyRewardsNextClaimDate";

		private List<DailyRewardItemMono> items = new List<DailyRewardItemMono>();

		private int currentDay;

		private bool canClaim;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Unlocks the claim at midnight while the window is shown.
		/// </summary>
		private void Update()
		{
			if (!canClaim && grid != null && grid.gameObject.activeInHierarchy && DateTime.Now >= NextClaimDate())
			{
				OpenRewardsWindow();
			}
		}

		public void OpenRewardsWindow()
		{
			LoadState();
			for (int i = 0; i < rewards.Count; i++)
			{
				if (i >= items.Count)
				{
					items.Add(NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject).GetComponent<DailyRewardItemMono>());
				}
				DailyReward reward = rewards[i];
				bool showValue = reward.type == ClaimType.Money || reward.type == ClaimType.Crystals;
				items[i].InitItem(i + 1, reward.icons, i < currentDay, i == currentDay && canClaim, showValue ? reward.value : "-1");
			}
			grid.Reposition();
			if (claimButton != null)
			{
				if (canClaim)
				{
					claimButton.EnableButton();
				}
				else
				{
					claimButton.DisableButton();
				}
			}
		}

		public void ClaimReward()
		{
			LoadState();
			if (!canClaim || currentDay >= rewards.Count)
			{
				return;
			}
			DailyReward reward = rewards[currentDay];
			switch (reward.type)
			{
				case ClaimType.Money:
					DailyRewardClaimController.ClaimMoney(int.Parse(reward.value));
					break;
				case ClaimType.Crystals:
					DailyRewardClaimController.ClaimCrystals(int.Parse(reward.value));
					break;
				case ClaimType.GameItem:
					DailyRewardClaimController.ClaimGameItem(reward.value);
					break;
				case ClaimType.Custom:
					DailyRewardClaimController.ClaimCustom(reward.value);
					break;
			}
			PlayerPrefs.SetInt(dayKey, currentDay + 1);
			PlayerPrefs.SetString(nextClaimKey, DateTime.Today.AddDays(1).ToBinary().ToString());
			PlayerPrefs.Save();
			OpenRewardsWindow();
		}

		/// <summary>
		/// currentDay is the index of the next day to claim. When a claim is due it restarts at 0 if
		/// all days were claimed or a whole day was missed.
		/// </summary>
		private void LoadState()
		{
			currentDay = PlayerPrefs.GetInt(dayKey, 0);
			DateTime nextClaimDate = NextClaimDate();
			DateTime now = DateTime.Now;
			canClaim = now >= nextClaimDate;
			if (canClaim && (currentDay >= rewards.Count || (now - nextClaimDate).TotalSeconds >= streakTime))
			{
				currentDay = 0;
			}
		}

		private DateTime NextClaimDate()
		{
			if (!PlayerPrefs.HasKey(nextClaimKey))
			{
				return DateTime.MinValue;
			}
			return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(nextClaimKey)));
		}
	}
}
