/*
 * Fills one day cell of the daily rewards list and toggles its claimed and active backgrounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pet
{
	public class DailyRewardItemMono : MonoBehaviour
	{
		public UI2DSprite rewardIcon;

		public UILabel rewardValueLabel;

		public UILabel dayLabel;

		public GameObject claimedBg;

		public GameObject activeBg;

		public void InitItem(int dayIndex, List<Sprite> icon, bool isClaimed, bool isActive, string rewardValue = "-1")
		{
			// "-1" is the default meaning no amount, and it hides the value label.
			if (rewardValue == "-1")
			{
				rewardValueLabel.gameObject.SetActive(false);
			}
			else
			{
				rewardValueLabel.text = rewardValue;
				rewardValueLabel.gameObject.SetActive(true);
			}
			// An active cell uses icon[0] and an inactive one icon[1]; when the chosen entry is
			// null or missing, the sprite already on rewardIcon stays.
			if (icon.Count > 0 && isActive)
			{
				if (icon[0] != null)
				{
					rewardIcon.sprite2D = icon[0];
				}
			}
			else if (icon.Count > 1 && icon[1] != null)
			{
				rewardIcon.sprite2D = icon[1];
			}
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				dayLabel.text = "День " + dayIndex;
			}
			else
			{
				dayLabel.text = "Day " + dayIndex;
			}
			claimedBg.SetActive(isClaimed);
			activeBg.SetActive(isActive);
		}

		public void ClaimItem(bool value)
		{
			claimedBg.SetActive(value);
		}

		public void ActiveItem(bool value)
		{
			activeBg.SetActive(value);
		}
	}
}
