using UnityEngine;

public class RoulettePrize : MonoBehaviour
{

    //Тип приза
    public RewardManager.RewardType type;
    //Угол приза
    public float angle;
    //Иконка для UI
    public Sprite sprite;
    //Спрайт приза
    public UI2DSprite portrait;
    //Кол-во валюты/жизней
    public int num;
    //Текст о кол-ве валюты/жизни
    public UILabel text;

    //Шанс выпадения приза
    public int chance = 10;

    /// <summary>
    /// Shows the values set on the prefab. ItemInit replaces them after Instantiate.
    /// </summary>
    private void Awake() {
        //Установить текст о количестве валюты
        text.text = "" + num;
        portrait.sprite2D = sprite;
    }
    //Инициализация сектора рулетки
    public void ItemInit(RewardManager.RewardType _type, int _chance, float _angle, Sprite _sprite, int _num) {
        text.text = "" + _num;
        portrait.sprite2D = _sprite;
        type = _type;
        chance = _chance;
        angle = _angle;
        sprite = _sprite;
        num = _num;
    }
}
