// Stand-in for the Malbers Animations free-look camera (MFreeLookCamera).
using UnityEngine;

namespace MalbersAnimations
{
    public class MFreeLookCamera : MonoBehaviour
    {
        public static Transform m_Target;
    }
}
