/// <summary>
/// Тип части кольца: Empty не создаётся (дыра), Death заканчивает раунд
/// </summary>
public enum TypePart
{
    Empty,
    Normal,
    Death
}
