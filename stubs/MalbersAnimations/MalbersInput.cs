// Stand-in for the Malbers Animations input component (MalbersInput) and free-look camera (MFreeLookCamera).
using UnityEngine;

namespace MalbersAnimations
{
    public class MalbersInput : MonoBehaviour
    {
        public bool cameraBaseInput;
        public bool isMinigameDragon, startMinigameDragonMovement;

        // a race's other dragons run ahead once the race starts; the player's moves on the Vertical axis, Shift sprints
        void Update()
        {
            Animal animal = GetComponent<Animal>();
            if (animal == null) return;
            if (isMinigameDragon)
            {
                if (startMinigameDragonMovement) animal.MovementAxis = Vector3.forward;
                return;
            }
            animal.MovementAxis = new Vector3(0f, 0f, Input.GetAxis("Vertical"));
            animal.Shift = Input.GetKey(KeyCode.LeftShift);
        }

        void OnDisable() => GetComponent<Animal>()?.StopMoving();
    }

    public class MFreeLookCamera : MonoBehaviour
    {
        public static Transform m_Target;
    }
}
