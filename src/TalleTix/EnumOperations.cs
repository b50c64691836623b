using System;

namespace TalleTix
{
    public static class EnumOperations
    {
        /// <summary>
        /// The name must match a member exactly (case included); anything else throws.
        /// </summary>
        public static T ParseEnum<T>(string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
