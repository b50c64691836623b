/*
 * Adds play time to the TimeInGame achievement in batches: seconds pile up each frame while type
 * is not None, and once they reach saveTime the whole sum goes to AchieveManager and the counter
 * resets.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
	public static TimeCounter Instance;

	public TimeCounterType type;

	public float saveTime;

	private float curTimer;

	public void ChangeType(TimeCounterType _newType)
	{
		type = _newType;
		curTimer = 0f;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (type != TimeCounterType.None)
		{
			UpdateTimer();
		}
	}

	private void UpdateTimer()
	{
		curTimer += Time.deltaTime;
		// While AchieveManager.Instance is null the time keeps adding up and is sent in full
		// later; ChangeType drops any unsent time.
		if (!(curTimer < saveTime) && !(AchieveManager.Instance == null))
		{
			switch (type)
			{
			case TimeCounterType.AllModes:
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.TimeInGame, curTimer);
				break;
			case TimeCounterType.InHelixGame:
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.TimeInGame, curTimer);
				break;
			case TimeCounterType.InSlimeGame:
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.TimeInGame, curTimer);
				break;
			}
			curTimer = 0f;
		}
	}
}
