/*
 * Runs the tower game round by round. Init reads the saved level from PlayerPrefs and derives
 * tower size, reward per block and colour set from it. It builds at most ten blocks, and
 * BlockWasThrow queues the rest one per passed block. While isStarted is true, Update rotates the
 * tower from a one-finger drag and throws blocks the ball has dropped past, judged with
 * offsetCheckHeight. GameOver stops the round and then either saves the next level or reports
 * progress and may offer a second chance. ResetGame clears the blocks and runs Init again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Класс отвечает за игровой процесс
/// </summary>
public partial class HelixGame : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other scripts reach the running game; the last instance to wake replaces it.
    /// </summary>
    public static HelixGame Instance;

    public bool isStarted;

    public GameObject helixGameObj, helixGameObjUI;

    #region TOWER SETTINGS
    [Header("Tower Settings")]

    public float distanceBetweenBlocks; //дистанция между блоками

    public Transform cylinder; //объект, относительно которого создаются объекты

    [Header("Blocks")]
    public List<HelixBlock> blocks = new List<HelixBlock>();
    /// <summary>
    /// Also the index of the next block: it fixes that block's depth below the cylinder and whether
    /// it is treated as first, middle or last.
    /// </summary>
    public int howManyBlockWasCreated; //количество созданных блоков
    public int maxBlockInTower; //максимальное количество блоков
    /// <summary>
    /// Backing store for blocksWasPassed; write through the property so the progress bar follows.
    /// </summary>
    int __blocksWasPassed;

    public int basicCountBlocks = 15;
    public float addingBlocksPerLevel = 0.5f;

    #region ROTATE
    [Header("Rotate")]

    public Transform rotateObject; //объект для ротации

    /// <summary>
    /// An oldPosX of 0 means there is no previous sample, so the first frame of a drag does not
    /// rotate.
    /// </summary>
    public float oldPosX, mousePosX; //предыдущая позиция по Х и текущая

    public float rotateSpeed; //скорость вращения
    public float maxRotateSpeed; //максимальная скорость вращения
    #endregion
    #endregion

    #region BALL & BLOCK
    [Header("Ball")]
    public HelixBall ball; //объект отвечающий за поведение шарика
    /// <summary>
    /// A block is thrown once its height plus this offset is above the ball's height.
    /// </summary>
    public float offsetCheckHeight; //расстояние на котором объект удаляется
    #endregion

    #region REWARD
    [Header("Reward")]

    public GameObject rewardPrefab;

    public Transform rewardsParent;

    public int rewardPerBlock;
    #endregion

    #region Level UI
    [Header("Level Settigs")]
    public int currentLevel;

    [Header("Level UI")]
    public UI2DSprite progressBar;

    public UI2DSprite spriteCurLevel, spriteNextLevel;
    /// <summary>
    /// Start caches the original next-level sprite because a win overwrites it and ResetGame puts
    /// it back.
    /// </summary>
    Sprite startSpriteNextLevelColor;

    public UILabel labelCurLevel, labelNextLevel;
    #endregion

    #region GAME OVER WINDOW
    [Header("GameOver")]
    public GameObject gameOverWindowLose;
    public GameObject gameOverWindowWin;

    public UILabel percentLabel;

    public UILabel winLabel;
    public TweenPosition winTweenPos;
    public TweenAlpha winTweenAlpha;
    #endregion

    #region SOUNDS

    [Header("Sounds")]
    public AudioSource soundImmortalBallDestroy;
    public AudioSource soundThrowBlock, soundWin;

    #endregion

    #region Music 
    [Header("Music")]
    public GameObject btnMusic; //кнопка включения/выключения музыки

    public AudioSource musicAudioSource;

    public AudioClip[] musicClips;
    bool isMusicOn;
    #endregion




    #region FIREWORKS
    [Header("Fireworks Particle")]
    public ParticleSystem[] fireworksParticles;
    #endregion








    #region Second Chance
    [Header("Second Chance")]
    public HelixSecondChanceTBI helixSecondChanceTBI;

    public GameObject secondChanceWindow;
    public TweenFill tweenFill;

    public bool isWasSecondChanceShowAtThisRound;


    [HideInInspector]
    public HelixBlock loseBlock;
    /// <summary>
    /// Three weights handed to BlockGenerator.GenerateBlock, rebuilt for every block.
    /// </summary>
    float[] chance;
    float rotateAngle;
    PositionInfo posInfo;
    #endregion







    private void Awake()
    {
        Instance = this;
    }

    public void BtnGame()
    {
        // Init runs first; then a random music clip is picked when any exist and the saved music
        // setting is restored, defaulting to on.
        Init();
        if (musicClips.Length > 0)
        {
            musicAudioSource.clip = musicClips[Random.Range(0, musicClips.Length)];
        }

        isMusicOn = PlayerPrefs.GetInt("HelixGame_IsMusicOn", 1) == 1;
        UpdateStateMusic();
    }
    private void Start()
    {
        startSpriteNextLevelColor = spriteNextLevel.sprite2D;
        BtnGame();
    }
    /// <summary>
    /// The tower gains 0.5 blocks per level for the first 50 levels, 0.25 for levels 51 to 100, 0.1
    /// for levels 101 to 200 and none past that, and the total is truncated. Example with a base of
    /// 15: level 120 gives 15 + 25 + 12.5 + 2 = 54.5, so 54 blocks; level 1 gives 15.5, so 15.
    /// </summary>
    int CalculateMaxBlockInTower(int _level)
    {
        float result = basicCountBlocks;

        result += Mathf.Min(_level, 50) * 0.5f;
        result += Mathf.Max(Mathf.Min(_level - 50, 50), 0) * 0.25f;
        result += Mathf.Max(Mathf.Min(_level - 100, 100), 0) * 0.1f;
        return (int)result;
    }
    void Init()
    {
        currentLevel = PlayerPrefs.GetInt("HelixGame_CurrentLevel", 1);

        isStarted = true;

        #region SET UI BEFORE GAME
        helixGameObj.SetActive(true);
        helixGameObjUI.SetActive(true);


        // One extra currency per block for every five levels, truncated: level 12 gives 6 + 2 = 8.
        rewardPerBlock = 6 + (int)(currentLevel / 5f);
        #endregion
        #region BLOCKS
        maxBlockInTower = CalculateMaxBlockInTower(currentLevel); //количество элементов формула

        howManyBlockWasCreated = 0;//количество созданных блоцев

        // Goes through the property, which also resets the progress bar; it must follow the
        // maxBlockInTower assignment because the bar divides by maxBlockInTower - 1.
        blocksWasPassed = 0;

        #endregion

        #region LEVEL
        labelCurLevel.text = currentLevel + string.Empty;
        labelNextLevel.text = (currentLevel + 1) + string.Empty;
        // The colour set index is the level shifted by two and wrapped by the number of sets, e.g.
        // level 5 with 4 sets picks set 3.
        ColorsSettings.Instance.SetSettings((currentLevel + 2) % ColorsSettings.Instance.colorSettings.Length);
        #endregion

        #region TOWER
        cylinder.localScale = new Vector3(1, (maxBlockInTower * distanceBetweenBlocks) * 0.5f, 1);
        #endregion

        #region GENERATE
        // Only the first ten blocks, or fewer for a shorter tower, are built now; BlockWasThrow
        // adds the rest one at a time.
        for (int i = 0; i < Mathf.Min(maxBlockInTower, 10); i++)
        {
            GenerateBlock();
        }
        #endregion

        isWasSecondChanceShowAtThisRound = false;
        secondChanceWindow.SetActive(false);
        HideFireworks();
    }

    /// <summary>
    /// Генерирует блок 
    /// </summary>
    void GenerateBlock()
    {
        #region Chance
        // The first and last blocks get the weights {0, 1, 0}. Middle blocks keep 0.7 and 10 and
        // get a third weight that rises with level and depth, capped at 22. Example: level 10 and
        // block 5 give 5 + 0.5 = 5.5.
        if (howManyBlockWasCreated != 0)
        {
            if (howManyBlockWasCreated + 1 != maxBlockInTower)
            {
                chance = new float[]
                {
                    0.7f, 10, Mathf.Clamp(currentLevel * 0.5f + howManyBlockWasCreated * 0.1f, 0, 22)
                };
            }
            else
            {
                chance = new float[]
                {
                    0, 1, 0
                };
            }
        }
        else
        {
            chance = new float[]
            {
                0,1,0
            };
        }
        #endregion

        #region posInfo
        if (howManyBlockWasCreated == 0)
        {
            posInfo = PositionInfo.First;
        }
        else if (howManyBlockWasCreated + 1 == maxBlockInTower)
        {
            posInfo = PositionInfo.Last;
        }
        else
        {
            posInfo = PositionInfo.Center;
        }
        #endregion
        GameObject block = BlockGenerator.Instance.GenerateBlock(chance, posInfo);

        block.transform.SetParent(cylinder);

        // Block n is placed n spacings below the cylinder's origin in world space.
        block.transform.position = cylinder.transform.position + new Vector3(0, distanceBetweenBlocks * (-howManyBlockWasCreated), 0);

        blocks.Add(block.GetComponent<HelixBlock>());
        howManyBlockWasCreated++;
    }

    /// <summary>
    /// Builds the next block at the end of the current frame instead of inside the BlockWasThrow
    /// call.
    /// </summary>
    IEnumerator GenerateBlock_Cor()
    {
        yield return new WaitForEndOfFrame();
        GenerateBlock();
    }

    private void Update()
    {
        if (isStarted)
        {
            UpdateRotation();
            UpdateBlocks();
        }
    }


    void UpdateRotation()
    {
        // Rotation follows only a single touch; any other touch count clears the previous sample,
        // so a new drag starts fresh.
        if (Input.touches.Length != 1)
        {
            oldPosX = 0;
            return;
        }
        // The position is normalised by screen width, so the same swipe rotates equally at any
        // resolution.
        mousePosX = Input.mousePosition.x / Screen.width;

        if (oldPosX != 0)
        {
            // Swipe distance times speed, scaled by frame time and clamped to maxRotateSpeed per
            // second. Example: a move of 0.1 screen width with rotateSpeed 3000 at 0.02 s per
            // frame gives 6 degrees before clamping.
            rotateAngle = ((mousePosX - oldPosX) * rotateSpeed) * Time.deltaTime;
            rotateAngle = Mathf.Clamp(rotateAngle, -maxRotateSpeed * Time.deltaTime, maxRotateSpeed * Time.deltaTime);

            rotateObject.Rotate(Vector3.up, rotateAngle);
        }
        oldPosX = mousePosX;
    }

    /// <summary>
    /// Blocks to throw are collected here and removed after the loop, since removing from blocks
    /// while enumerating it throws.
    /// </summary>
    List<HelixBlock> delBlocks = new List<HelixBlock>();
    void UpdateBlocks()
    {
        foreach (var item in blocks)
        {
            if ((item.transform.position.y + offsetCheckHeight) > ball.transform.position.y)
            {
                item.ThrowBlock(false);
                delBlocks.Add(item);
            }
        }
        if (delBlocks.Count != 0)
        {
            for (int i = 0; i < delBlocks.Count; i++)
            {
                blocks.Remove(delBlocks[i]);
            }
            delBlocks.Clear();
        }
    }

    public void BlockWasThrow(bool _isImmortalDestroy)
    {
        // Once a block is passed, the ball selection button is hidden for the rest of the round;
        // ResetGame shows it again.
        HelixSelect.Instanse.selectButton.SetActive(false);

        blocksWasPassed++;
        RewardedVideoController.Instance.AddCurrency(rewardPerBlock, -1);

        GameObject reward = Instantiate(rewardPrefab, rewardsParent);
        reward.GetComponent<HelixReward>().ChangeText("+ " + rewardPerBlock);

        // Compares created blocks, not passed ones, so once the last block exists no more are
        // queued.
        if (howManyBlockWasCreated < maxBlockInTower)
        {
            StartCoroutine(GenerateBlock_Cor());
        }

        if (_isImmortalDestroy)
        {
            soundImmortalBallDestroy.Play();
        }
        else
        {
            soundThrowBlock.Play();
        }
    }

    public void GameOver(bool isWin)
    {
        isStarted = false;

        if (isWin)
        {
            gameOverWindowWin.SetActive(true);
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                winLabel.text = "Уровень " + currentLevel + " пройден";
            }
            else
            {
                winLabel.text = "Level " + currentLevel + " Passed";
            }
            winTweenPos.ResetToBeginning();
            winTweenPos.PlayForward();

            winTweenAlpha.ResetToBeginning();
            winTweenAlpha.PlayForward();


            // The next-level badge takes the current-level sprite to show it as reached; ResetGame
            // restores the cached one.
            spriteNextLevel.sprite2D = spriteCurLevel.sprite2D;


            // An interstitial is requested after each win on an even level, when the AdMob
            // instance exists.
            if (currentLevel % 2 == 0)
            {
                if (AdMob.Instance != null)
                {
                    AdMob.Instance.ShowInterstitial();
                }
            }


            if (AchieveManager.Instance != null)
            {
                AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.HelixLevelReached, 1);
            }


            soundWin.Play();
            // Saved before the next ResetGame, whose Init reads the new level back from
            // PlayerPrefs.
            LevelUp();
        }
        else
        {
            gameOverWindowLose.SetActive(true);

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                // Percent of blocks passed out of maxBlockInTower - 1: 7 passed in a 15-block
                // tower gives 7 / 14 = 50%.
                percentLabel.text = (int)(((float)blocksWasPassed / (float)(maxBlockInTower - 1)) * 100) + "% пройдено";
            }
            else
            {
                percentLabel.text = (int)(((float)blocksWasPassed / (float)(maxBlockInTower - 1)) * 100) + "% Completed";
            }



            if (IsNeedShowSecondChanceWindow())
            {
                OpenSecondChanceWindow();
            }


        }
        // Fireworks play after both wins and losses; Init clears them.
        ShowFireworks();
    }
    void LevelUp()
    {
        currentLevel++;
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", currentLevel);
    }




    public void ResetGame()
    {
        foreach (var item in blocks)
        {
            // Each block object is destroyed after 0.01 s, and the list is emptied so Init starts
            // from no blocks.
            Destroy(item.gameObject, 0.01f);
        }
        blocks.Clear();
        delBlocks.Clear();

        rotateObject.rotation = Quaternion.identity;
        Init();
        ball.Reset();
        HelixCamera.Instance.Reset();

        gameOverWindowLose.SetActive(false);
        gameOverWindowWin.SetActive(false);

        spriteNextLevel.sprite2D = startSpriteNextLevelColor;

        HelixSelect.Instanse.selectButton.SetActive(true);
    }

    public void BtnReset()
    {
        ResetGame();
    }

    public void BtnMusic() //метод, содержащий в себе логику переключения музыки
    {
        isMusicOn = !isMusicOn;
        // Stored as 1 or 0 and read back by BtnGame with 1 as the default.
        PlayerPrefs.SetInt("HelixGame_IsMusicOn", isMusicOn ? 1 : 0);
        UpdateStateMusic();
    }
    public void UpdateStateMusic()
    {
        // Turning music off deactivates the source's game object; turning it on reactivates it and
        // restarts playback.
        musicAudioSource.gameObject.SetActive(isMusicOn);
        if (btnMusic.GetComponent<Tab>() != null)
        {
            btnMusic.GetComponent<Tab>().TabSetActive(isMusicOn);
        }
        if (isMusicOn)
        {
            musicAudioSource.Play();
        }
    }

    //Second Chance
    #region SecondChance
    public void ShowFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            fireworksParticles[i].Play(); //проигрывает все партиклы(эффекты) фейерверк
        }
    }
    public void HideFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            // Clear(true) also clears child particle systems.
            fireworksParticles[i].Clear(true);
        }
    }
    void OpenSecondChanceWindow()
    {
        // Marks the offer as used so IsNeedShowSecondChanceWindow refuses it for the rest of the
        // round; Init clears the flag.
        isWasSecondChanceShowAtThisRound = true;
        secondChanceWindow.SetActive(true);
        tweenFill.ResetToBeginning();
        tweenFill.PlayForward();
    }
    /// <summary>
    /// Resumes play without rebuilding the tower; loseBlock must already be assigned when this
    /// runs.
    /// </summary>
    public void ActivateSecondChance()
    {
        isStarted = true;
        gameOverWindowLose.SetActive(false);

        loseBlock.SecondChanceWasActivated();
        ball.SecondChanceWasActivated();

        secondChanceWindow.SetActive(false);
    }
    /// <summary>
    /// The offer needs all of these: not already shown this round, a level above 2, more than 5
    /// blocks passed and an available indicator. With 6 to 9 blocks passed it appears about 30% of
    /// the time; from 10 on it always does. The indicator is refreshed before any test.
    /// </summary>
    bool IsNeedShowSecondChanceWindow()
    {
        helixSecondChanceTBI.UpdateIndicator();
        if (isWasSecondChanceShowAtThisRound)
        {
            return false;
        }
        if (currentLevel <= 2)
        {
            return false;
        }
        if (blocksWasPassed <= 5)
        {
            return false;
        }
        if (!helixSecondChanceTBI.available)
        {
            return false;
        }
        if (blocksWasPassed < 10)
        {
            if (Random.Range(0, 100f) <= 30)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }
    public void SecondChanceDeclined()
    {
        secondChanceWindow.SetActive(false);
    }

    public int blocksWasPassed
    {
        get
        {
            return __blocksWasPassed;
        }
        set
        {
            __blocksWasPassed = value;
            // Fill is passed / (maxBlockInTower - 1), reaching 1 after maxBlockInTower - 1 blocks;
            // with 15 blocks, 7 passed gives 0.5.
            progressBar.fillAmount = (float)__blocksWasPassed / (float)(maxBlockInTower - 1);
        }
    }
    #endregion
}
