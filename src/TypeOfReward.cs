/// <summary>
/// Reward kind; each TimeBasedItem carries one in its rewardType field.
/// </summary>
public enum TypeOfReward
{
    Free,
    Video,
    Bonus
}
