using UnityEngine;

namespace MalbersAnimations
{
    public class DragonEgg : MonoBehaviour
    {
        public GameObject Dragon;
    }
}
