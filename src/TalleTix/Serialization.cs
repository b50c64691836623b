using System.IO;

namespace TalleTix
{
    /// <summary>
    /// Saves a bool array as binary: its length, then one byte per value.
    /// </summary>
    public static class Serialization
    {
        public static void SaveToBinnary(string path, bool[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(data.Length);
                foreach (bool b in data)
                {
                    writer.Write(b);
                }
            }
        }

        /// <summary>
        /// False, with data null, when there is no file or it is cut short.
        /// </summary>
        public static bool LoadFromBinnary(string path, out bool[] data)
        {
            data = null;
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    bool[] values = new bool[reader.ReadInt32()];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.ReadBoolean();
                    }
                    data = values;
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
            return true;
        }
    }
}
