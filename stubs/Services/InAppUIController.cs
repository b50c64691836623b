// Stand-in for the billing plug-in's shop window Pet.InAppUIController (outside code, not rebuilt): the shop opens and is recorded; nothing is ever bought.
using UnityEngine;

namespace Pet
{
    public class InAppUIController : MonoBehaviour
    {
        public static InAppUIController Instance;

        public bool shopOpen;
        public int shopOpenCount;

        void Awake()
        {
            Instance = this;
        }

        public void ShowInappShop()
        {
            shopOpen = true;
            shopOpenCount++;
        }
    }
}
