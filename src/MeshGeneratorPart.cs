public partial class MeshGenerator
{
    /// <summary>
    /// Часть кольца: длина и смещение в единицах угла, индекс типа в BlockGenerator.typePart_Properties
    /// </summary>
    [System.Serializable]
    public class Part
    {
        public int angleUnit;
        public int angleOffsetUnit;
        public int typePartIndex;
    }
}
