/// <summary>
/// One category of the poly-by-numbers grid: its number in the resource names and how many models
/// it holds.
/// </summary>
[System.Serializable]
public class Category
{
    public int number;
    public int numberOfElements;
}
