/*
 * Builds the achievements list at runtime and routes progress from the rest of the game to it.
 * Three frames after Start, Init spawns one Achieve per AchieveInfo under the grid, fills it from
 * that entry and loads its progress, then recalculates the lock item, quiz and helix achievements
 * from saved data. Only then does the window open and OnAchievementsInit fire. AddLevel and
 * SetLevel find an achievement by type with a linear search and log an error when none matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchieveManager : MonoBehaviour
{
	public enum TypeAchive
	{
		MakeItem,
		DrawOnItem,
		PhotoOnItem,
		HelixLevelReached,
		CollectMoney,
		TimeInGame,
		OpenChest,
		SpinWheel,
		Quiz2StarComplete,
		Quiz3StarComplete,
		QuizAllLevelsComplete,
		BuyAllSequinsEasy,
		BuyAllSequinsHard,
		SlimeHit_LevelReached,
		CollectCrystal,
		Make_AddItems,
		UseHint,
		BuyColor,
		StartPaint,
		ReturnDays,
		PaintInAllCategories,
		CategoryAnimals,
		CategoryFruits,
		CategoryForms,
		CategoryTransport,
		CategoryEquipment,
		CategoryCars,
		CategoryMasks
	}

	public enum TypeRewardAchieve
	{
		Money,
		Cristal
	}

	/// <summary>
	/// Inspector data for one achievement; Init copies each entry, in list order, into its own
	/// spawned Achieve.
	/// </summary>
	[System.Serializable]
	public class AchieveInfo
	{
		public string engName;

		public string RusName;

		public TypeAchive typeAchive;

		public Sprite icon;

		public float[] levels;

		public int[] rewards;

		public TypeRewardAchieve typeReward;
	}

	public delegate void AchievementsInit();

	public static AchieveManager Instance;

	public bool generateAchievements = true;

	/// <summary>
	/// Set only at the end of Init, so the window stays closed until every achievement exists and
	/// has loaded.
	/// </summary>
	private bool isInit;

	public List<AchieveInfo> achieveInfos;

	public Achieve[] achieves;

	public GameObject achievePrefab;

	public UIGrid achievesGrid;

	[Header("UI")]
	public GameObject achievementsWindow;

	[Header(" IOS Remove Achieve _PhotoSlime_")]
	public bool isIOSRemoveAchieve_PhotoSlime;

	[Header("TypeRewardAchieve")]
	public Sprite spriteMoney;

	public Sprite spriteCrystal;

	private Achieve tempAchieve;

	public QuizCategoriesHelper quizCatHelper;

	/// <summary>
	/// Raised once per Init, after isInit is set; a listener that subscribes later does not receive
	/// it.
	/// </summary>
	public static event AchievementsInit OnAchievementsInit;

	public void OpenAchievementsWindow()
	{
		if (isInit)
		{
			achievementsWindow.SetActive(true);
		}
	}

	public void CloseAchievementsWindow()
	{
		achievementsWindow.SetActive(false);
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		StartCoroutine(InitCor());
	}

	private IEnumerator InitCor()
	{
		// Init runs only after three end-of-frame waits, so the Awake and Start of other objects
		// in the scene have already run when it reads RewardedVideoController.Instance and
		// quizCatHelper.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Init();
	}

	private void Init()
	{
		achieves = new Achieve[achieveInfos.Count];
		for (int i = 0; i < achieves.Length; i++)
		{
			achieves[i] = Object.Instantiate(achievePrefab, achievesGrid.transform).GetComponent<Achieve>();
			achieves[i].type = achieveInfos[i].typeAchive;
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				achieves[i].achieveName = achieveInfos[i].RusName;
			}
			else
			{
				achieves[i].achieveName = achieveInfos[i].engName;
			}
			achieves[i].icon.sprite2D = achieveInfos[i].icon;
			for (int j = 0; j < achieves[i].levels.Length; j++)
			{
				achieves[i].levels = achieveInfos[i].levels;
				achieves[i].rewards = achieveInfos[i].rewards;
			}
			achieves[i].typeReward = achieveInfos[i].typeReward;
			// The currency icon is optional on the prefab; a Money reward shows spriteMoney and
			// any other reward type shows spriteCrystal.
			if (achieves[i].currencyIcon != null)
			{
				if (achieves[i].typeReward == TypeRewardAchieve.Money)
				{
					achieves[i].currencyIcon.sprite2D = spriteMoney;
				}
				else
				{
					achieves[i].currencyIcon.sprite2D = spriteCrystal;
				}
			}
			achieves[i].Load();
		}
		// These run after every achievement has loaded and call SetLevel and Load again for their
		// own types.
		CheckAllSlimesLockItems();
		CheckForQuiz();
		UpdateHelix();
		isInit = true;
		if (AchieveManager.OnAchievementsInit != null)
		{
			AchieveManager.OnAchievementsInit();
		}
	}

	/// <summary>
	/// Returns the level of the first spawned achievement with this type, cast to int, or -1 when
	/// none matches.
	/// </summary>
	public int GetCurrentAchieveLevel(TypeAchive type)
	{
		foreach (Achieve achieve in achieves)
		{
			if (achieve.type == type)
			{
				return (int)achieve.level;
			}
		}
		return -1;
	}

	public void AddLevel(TypeAchive type, float val)
	{
		// Only the first achievement with this type receives the value; later ones with the same
		// type are never updated.
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.AddLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}

	public void AddLevel(TypeAchive type, int val)
	{
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.AddLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}

	public void SetLevel(TypeAchive type, int val)
	{
		tempAchieve = GetAchieveWithType(type);
		if (tempAchieve != null)
		{
			tempAchieve.SetLevel(val);
		}
		else
		{
			Debug.LogError("Achieve With This Type Not Found");
		}
	}

	private Achieve GetAchieveWithType(TypeAchive _type)
	{
		for (int i = 0; i < achieves.Length; i++)
		{
			if (achieves[i].type == _type)
			{
				return achieves[i];
			}
		}
		return null;
	}

	public void CheckAllSlimesLockItems()
	{
		// Each array holds indexes into RewardedVideoController.Instance.lockItems; easy reads
		// list 1 and hard reads list 0.
		CheckSlimeLockItems(TypeAchive.BuyAllSequinsEasy, new int[] { 1 });
		CheckSlimeLockItems(TypeAchive.BuyAllSequinsHard, new int[] { 0 });
	}

	private void CheckSlimeLockItems(TypeAchive type, int[] indexes)
	{
		Achieve achieveWithType = GetAchieveWithType(type);
		if (achieveWithType == null)
		{
			Debug.LogError("Achieve Not Found");
			return;
		}
		int totalActiveLockItems = 0;
		int availableItems = 0;
		CheckSlimesLockItems(indexes, out totalActiveLockItems, out availableItems);
		for (int i = 0; i < achieveWithType.levels.Length; i++)
		{
			// Each threshold is another 20% of the lock item total, truncated and raised to at
			// least 1; with 10 items and five levels they become 2, 4, 6, 8, 10.
			achieveWithType.levels[i] = (int)((float)totalActiveLockItems * 0.2f * (float)(i + 1));
			if (achieveWithType.levels[i] < 1f)
			{
				achieveWithType.levels[i] = 1f;
			}
		}
		achieveWithType.SetLevel(availableItems);
		achieveWithType.Load();
	}

	/// <summary>
	/// Counts only items flagged lockOnStart; one counts as unlocked when PlayerPrefs holds 1 under
	/// "lockitem_" plus its itemIndex, so a missing key reads as locked.
	/// </summary>
	private void CheckSlimesLockItems(int[] RVC_Indexes, out int totalActiveLockItems, out int availableItems)
	{
		totalActiveLockItems = 0;
		availableItems = 0;
		bool unlocked = false;
		for (int i = 0; i < RVC_Indexes.Length; i++)
		{
			for (int j = 0; j < RewardedVideoController.Instance.lockItems[RVC_Indexes[i]].listItems.Count; j++)
			{
				ListItem listItem = RewardedVideoController.Instance.lockItems[RVC_Indexes[i]].listItems[j];
				if (listItem.lockOnStart)
				{
					totalActiveLockItems++;
					unlocked = PlayerPrefs.GetInt("lockitem_" + listItem.itemIndex, 0) == 1;
					if (unlocked)
					{
						availableItems++;
					}
				}
			}
		}
	}

	private void CheckForQuiz()
	{
		UpdateAchievement(TypeAchive.QuizAllLevelsComplete, quizCatHelper.GetStarsItemsCount(0), quizCatHelper.GetAllItemsCount());
		UpdateAchievement(TypeAchive.Quiz2StarComplete, quizCatHelper.GetStarsItemsCount(2), quizCatHelper.GetAllItemsCount());
		UpdateAchievement(TypeAchive.Quiz3StarComplete, quizCatHelper.GetStarsItemsCount(3), quizCatHelper.GetAllItemsCount());
	}

	private void UpdateAchievement(TypeAchive type, int currentCnt, int totalCnt)
	{
		Achieve achieveWithType = GetAchieveWithType(type);
		if (achieveWithType == null)
		{
			Debug.LogError("Achieve Not Found");
			return;
		}
		for (int i = 0; i < achieveWithType.levels.Length; i++)
		{
			// Same threshold rule as CheckSlimeLockItems; a total of 0 sets every level to 1.
			achieveWithType.levels[i] = (int)((float)totalCnt * 0.2f * (float)(i + 1));
			if (achieveWithType.levels[i] < 1f)
			{
				achieveWithType.levels[i] = 1f;
			}
		}
		achieveWithType.SetLevel(currentCnt);
		achieveWithType.Load();
	}

	private void UpdateHelix()
	{
		Achieve achieveWithType = GetAchieveWithType(TypeAchive.HelixLevelReached);
		if (achieveWithType == null)
		{
			Debug.LogError("Achieve Not Found");
			return;
		}
		// Progress comes straight from the saved helix level, 0 when that key is missing.
		achieveWithType.SetLevel(PlayerPrefs.GetInt("HelixGame_CurrentLevel", 0));
		achieveWithType.Load();
	}
}
