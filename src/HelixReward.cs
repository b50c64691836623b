using UnityEngine;

/// <summary>
/// Надпись награды за кольцо, удаляется через lifeTime
/// </summary>
public class HelixReward : MonoBehaviour
{
    public UILabel label;
    public float lifeTime = 1;

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    public void ChangeText(string text)
    {
        label.text = text;
    }
}
