using UnityEngine;

public class RouletteManager : MonoBehaviour
{
    [System.Serializable]
    public class RouletteItem
    {
        public RewardManager.RewardType type;
        public Sprite sprite;
        // Шанс выпадения
        public int chance = 10;
        //Колличество валюты в данном призе
        public int quantity = 5;

        public int randomMultiplier = 10;

        public Vector2 randomValues = new Vector2(10, 200);

        public void SetRandomQuantuty() {
            // The cast applies only to the Random.Range result, before the multiply. With 10..200
            // and a multiplier of 10, a roll of 57.8 becomes 57 and then 570.
            quantity = (int)Random.Range(randomValues.x, randomValues.y) * randomMultiplier;
        }
    }

    /// <summary>
    /// Список всех призов
    /// </summary>
    public RouletteItem[] items;

    //Префаб сектора рулетки
    public GameObject prefab;
    //Рулетка
    public Roulette roulette;

    /// <summary>
    /// Смещение приза от центра спавна
    /// </summary>
    public bool useHalfOffset = true;

    /// <summary>
    /// Использовать для отладки и балансирования рулетки, если установлен на true, то шанс и или призы будут заполняться рандомно
    /// </summary>
    public bool useRandomValues = true;

    private void Start() {
        int i = 0;
        foreach (RouletteItem item in items) {
            if (useRandomValues) {
                // Integer division gives equal shares that can add up to less than 100. With 6
                // items each gets 16, for a total of 96.
                item.chance = 100 / items.Length;
                item.SetRandomQuantuty();
            }

            //Угол сектора
            float angle = 360.0f * ((float)i / (float)items.Length);
            //Смещение
            if (useHalfOffset) {
                // Adding half a sector (22.5° for 8 items) moves the stop angle to the middle of
                // the sector.
                angle += 360.0f * (1.0f / items.Length) * 0.5f;
            }
            //Создание сектора рулетки
            GameObject prizeObject = Instantiate(prefab, roulette.gameObject.transform.position,
                Quaternion.Euler(0, 0, -angle), roulette.gameObject.transform);
            prizeObject.name = "Prize" + (i + 1);
            RoulettePrize rp = prizeObject.GetComponent<RoulettePrize>();
            //Инициализация сектора
            rp.ItemInit(item.type, item.chance, angle, item.sprite, item.quantity);
            //Добавление сектора в список призов
            roulette.roulettePrizes.Add(rp);
            i++;
        }
    }
}
