/*
 * Claim button for the daily reward window: a click forwards to
 * DailyRewardsController.ClaimReward, and DisableButton and EnableButton switch between a grey,
 * unclickable look and a white, clickable one.
 */
using UnityEngine;

namespace Pet
{
	public class ClaimButton : MonoBehaviour
	{
		public UI2DSprite buttonSprite;

		public Collider buttonCollider;

		public UILabel claimLabel;

		private DailyRewardsController drc;

		public bool isEnabled = true;

		private void Awake()
		{
			// Replaces any inspector references with the components found on this object and its
			// children.
			buttonSprite = GetComponent<UI2DSprite>();
			buttonCollider = GetComponent<Collider>();
			claimLabel = GetComponentInChildren<UILabel>();
		}

		private void Start()
		{
			drc = DailyRewardsController.Instance;
			if (drc == null)
			{
				Debug.LogError("DailyRewardsController.Instance not found!");
			}
		}

		private void OnClick()
		{
			if (drc != null)
			{
				drc.ClaimReward();
			}
		}

		public void DisableButton()
		{
			isEnabled = false;
			Color color = Color.gray;
			buttonSprite.color = color;
			claimLabel.color = color;
			// Turning off the collider is what stops clicks; the grey tint only changes the look.
			buttonCollider.enabled = false;
		}

		public void EnableButton()
		{
			isEnabled = true;
			Color color = Color.white;
			buttonSprite.color = color;
			claimLabel.color = color;
			buttonCollider.enabled = true;
		}
	}
}
