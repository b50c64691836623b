using System.Collections.Generic;
using UnityEngine;

public class Roulette : MonoBehaviour
{

    /// <summary>
    ///  Cписок всех призов на рулетке
    /// </summary>
    [HideInInspector]
    public List<RoulettePrize> roulettePrizes;

    private bool isToRotate;
    private bool isToGive;
    private float rotationForce;
    //Сollider кнопки
    public Collider theButton;
    public UIButton btnClose;
    public AudioClip rollSound;
    public AudioClip getRewardSound;
    /// <summary>
    /// UI-панель, отображающая выигранный приз
    /// </summary>
    [Space(5)]
    public GameObject prizePopup;
    /// <summary>
    /// Текст о выигранном призе
    /// </summary>
    public UILabel prizeTxt;
    /// <summary>
    /// Спрайт с выигранным призом
    /// </summary>
    public UI2DSprite prizePic;

    //Сколько раз можно прокрутить рулетку бесплатно
    public int maxCoins = 4;

    public int coins = 4;
    //Выбранное направление
    private int destination;

    //Ссылка на компонент TweenRotation
    private TweenRotation tr;

    //Делегат на событие OnRouletteStopped
    public delegate void RouletteStoppedEvent();
    public static event RouletteStoppedEvent OnRouletteStopped;

    private void Start() {
        isToRotate = false;
        tr = GetComponent<TweenRotation>();
        tr.from.z = 0;
        tr.to.z = 360 * 4;
    }
    //Добавить жетон для прокрутки
    public void AddCoin(int val) {
        coins += val;
        if (coins > 0) {
            theButton.enabled = true;
        }
    }
    public void DisableButton() {
        theButton.enabled = false;
    }
    //Прокрутить рулетку
    public void ApplyRotation() {
        SoundPlayer.Instance.PlaySound (rollSound);
        // Random.Range with int bounds leaves out the upper bound, so rand is 0..99. Prizes are
        // picked by adding up chances: with chances 25, 25, 50, a rand of 30 passes 25 and lands
        // below 50, so index 1 wins.
        int rand = Random.Range(0, 100); //Выбор случайного приза
        int curChance = 0;
        // If the chances add up to less than 100 and rand is above their sum, the first prize is
        // used.
        destination = 0;

        for (int i = 0; i < roulettePrizes.Count; i++) {
            curChance += roulettePrizes[i].chance;

            if (rand < curChance) {
                destination = i;
                break;
            }
        }

        // Starting from the previous target minus four turns continues from the angle the wheel
        // last stopped at. If the previous target was 1440 + 90, the next spin starts at 90.
        tr.from.z = GetComponent<TweenRotation>().to.z-360*4;
        // The wheel turns four full circles and stops on the chosen prize's angle.
        tr.to.z = 360*4 + roulettePrizes[destination].angle;
        tr.ResetToBeginning();
        tr.PlayForward();

        // isToGive is cleared by whichever path pays first, Update or StopRouletteAndGivePrize, so
        // each spin pays once.
        isToGive = true;
        coins--;
        theButton.enabled = false;
    }
    //Выдать выигранный приз
    private void GivePrize() {
        if (AchieveManager.Instance != null) {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.SpinWheel, 1);
        }
        SoundPlayer.Instance.PlaySound (getRewardSound);
        RewardManager.Instance.AddCurrency (roulettePrizes[destination].type, roulettePrizes[destination].num);
    }

    private void Update() {
        //После остановки рулетки
        if (!GetComponent<TweenRotation>().enabled && isToGive) {
            isToGive = false;
            //Выдать приз
            GivePrize();
            OnRouletteStopped?.Invoke();
        }
    }

    public void StopRouletteAndGivePrize() {
        // Only acts while the wheel is still turning and the prize is not yet paid.
        if (GetComponent<TweenRotation>().enabled && isToGive) {
            isToGive = false;
            //Выдать приз
            GivePrize();
            // The tween is turned off after isToGive is cleared, so Update will not pay again. The
            // wheel is first set at the prize it pays.
            GetComponent<TweenRotation>().Sample(1f, true);
            GetComponent<TweenRotation>().enabled = false;
            theButton.enabled = coins > 0;
            SoundPlayer.Instance.StopOneShotSound(rollSound.name);
            OnRouletteStopped?.Invoke();
        }
    }
}
