/// <summary>
/// Место кольца в башне
/// </summary>
public enum PositionInfo
{
    First,
    Center,
    Last
}
