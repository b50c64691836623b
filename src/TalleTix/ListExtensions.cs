using System.Collections.Generic;
using UnityEngine;

namespace TalleTix
{
    public static class ListExtensions
    {
        /// <summary>
        /// Destroys every object of the list (at the end of the frame) and empties the list.
        /// </summary>
        public static void DestroyListObjects(this List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
            list.Clear();
        }
    }
}
