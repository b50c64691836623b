/// <summary>
/// How BestScore compares and keeps its record.
/// </summary>
public enum ScoreType
{
    BestTime,
    Score,
    TotalScore
}
