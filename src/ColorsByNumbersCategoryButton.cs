using UnityEngine;

/// <summary>
/// Класс сопостовляет кнопку меню категории колорсбайномберс и саму категорию.
/// </summary>
public class ColorsByNumbersCategoryButton : MonoBehaviour
{
    /// <summary>
    /// Номер категории (номер кнопки меню).
    /// </summary>
    public int number;
}
