using UnityEngine;

/// <summary>
/// Собирает кольцо из частей: дыра для падения, остальное делится на части по шансам типов
/// </summary>
public class BlockGenerator : MonoBehaviour
{
    public static BlockGenerator Instance;

    [System.Serializable]
    public class TypePartProperties
    {
        public TypePart typePart;
        public Material material;
    }

    /// <summary>
    /// Угол одной единицы кольца в градусах (360 делится на него нацело)
    /// </summary>
    public float anglePerUnit = 10;

    /// <summary>
    /// Индекс совпадает с индексом в массиве шансов HelixGame: 0 Empty, 1 Normal, 2 Death
    /// </summary>
    public TypePartProperties[] typePart_Properties;

    [Header("Gap (units)")]
    public int minGapUnits = 4;
    public int maxGapUnits = 6;

    [Header("Part length (units)")]
    public int minPartUnits = 2;
    public int maxPartUnits = 6;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GenerateBlock(float[] chance, PositionInfo posInfo)
    {
        int unitsCount = Mathf.RoundToInt(360 / anglePerUnit);

        GameObject block = new GameObject("Block");
        HelixBlock helixBlock = block.AddComponent<HelixBlock>();
        helixBlock.posInfo = posInfo;

        // The last ring is the floor the ball wins on, so it has no gap.
        int gapUnits = posInfo == PositionInfo.Last ? 0 : Random.Range(minGapUnits, maxGapUnits + 1);
        int startUnit = Random.Range(0, unitsCount);

        for (int unit = gapUnits; unit < unitsCount;)
        {
            int length = Mathf.Min(Random.Range(minPartUnits, maxPartUnits + 1), unitsCount - unit);
            int typeIndex = ChooseType(chance);

            if (typePart_Properties[typeIndex].typePart != TypePart.Empty)
            {
                MeshGenerator.Part part = new MeshGenerator.Part();
                part.angleUnit = length;
                // The mesh spans angleUnit units counterclockwise from its start, and
                // MeshGenerator turns it clockwise (Unity's Rotate about up) by the offset, so a
                // part starting at unit s takes the offset -s.
                part.angleOffsetUnit = (unitsCount - (startUnit + unit) % unitsCount) % unitsCount;
                part.typePartIndex = typeIndex;

                GameObject partObj = MeshGenerator.Instance.GenerateMesh(part);
                partObj.transform.SetParent(block.transform, false);

                HelixPart helixPart = partObj.GetComponent<HelixPart>();
                helixPart.parentBlock = helixBlock;
                helixBlock.parts.Add(helixPart);
            }
            unit += length;
        }
        return block;
    }

    /// <summary>
    /// Случайный индекс, вероятность которого пропорциональна его весу
    /// </summary>
    int ChooseType(float[] chance)
    {
        float total = 0;
        int lastIndex = 0;
        for (int i = 0; i < chance.Length; i++)
        {
            total += chance[i];
            if (chance[i] > 0)
            {
                lastIndex = i;
            }
        }

        float value = Random.Range(0, total);
        for (int i = 0; i < chance.Length; i++)
        {
            if (chance[i] > 0 && value < chance[i])
            {
                return i;
            }
            value -= chance[i];
        }
        return lastIndex;
    }
}
