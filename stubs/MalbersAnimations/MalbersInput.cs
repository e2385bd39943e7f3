// Stand-in for the Malbers Animations input component (MalbersInput) and free-look camera (MFreeLookCamera).
using UnityEngine;

namespace MalbersAnimations
{
    public class MalbersInput : MonoBehaviour
    {
        public bool cameraBaseInput;
        public bool isMinigameDragon, startMinigameDragonMovement;
    }

    public class MFreeLookCamera : MonoBehaviour
    {
        public static Transform m_Target;
    }
}
