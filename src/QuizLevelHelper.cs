using UnityEngine;

/// <summary>
/// Sits on a quiz category prefab (Resources "QuizPrefabs/QuizCategory" + n) and lists the
/// category's pictures in level order; each texture's name is that level's answer.
/// </summary>
public class QuizLevelHelper : MonoBehaviour
{
    public LvlType currentLvlType;
}
