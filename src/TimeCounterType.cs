/// <summary>
/// Which mode TimeCounter is timing; None stops the count.
/// </summary>
public enum TimeCounterType
{
    None,
    AllModes,
    InHelixGame,
    InSlimeGame
}
