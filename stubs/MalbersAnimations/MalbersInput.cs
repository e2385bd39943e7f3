// Stand-in for the Malbers Animations input component (MalbersInput) and free-look camera (MFreeLookCamera).
using UnityEngine;

namespace MalbersAnimations
{
    public class MalbersInput : MonoBehaviour
    {
        public bool cameraBaseInput;
        public bool isMinigameDragon, startMinigameDragonMovement;
        Animal animal;
        bool flying;

        // The player's hands on the animal: the axes and keys (Space jump and up, C down, Q fly, left Shift boost, left
        // mouse fireball, right mouse fire breath), or in the mobile version the on-screen joystick (its buttons are
        // MobileDragonControllers'), as the game's freeze flags let them through. A race's other dragons run ahead once
        // the race starts.
        void Update()
        {
            if (animal == null) animal = GetComponent<Animal>();
            if (isMinigameDragon)
            {
                if (startMinigameDragonMovement) animal.MovementAxis = Vector3.forward;
                return;
            }
            bool still = Game<bool>("freezeDragonMovement");
            if (!Game<bool>("mobileVersion"))
            {
                animal.MovementAxis = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
                animal.Jump = animal.Up = Input.GetKey(KeyCode.Space);
                animal.Down = Input.GetKey(KeyCode.C);
                animal.Shift = Input.GetKey(KeyCode.LeftShift);
                animal.Attack2 = Input.GetKey(KeyCode.Mouse1);
                if (Input.GetKeyDown(KeyCode.Mouse0)) animal.SetSecondaryAttack();
                if (Input.GetKeyDown(KeyCode.Q)) animal.Fly = !animal.Fly;
            }
            else animal.MovementAxis = new Vector3(Game<float>("horizontalJoystickValue"), 0f, Game<float>("verticalJoysticValue"));
            if (still) animal.MovementAxis = Vector3.zero;
            if (still || Game<bool>("freezeDragonJump")) animal.Jump = animal.Up = false;
            if ((still || Game<bool>("freezeDragonFly")) && !flying) animal.Fly = false;
            if (Game<bool>("freezeDragonUnderwater")) animal.Down = false;
            if (Game<bool>("freezeDragonAttacks")) animal.Attack2 = false;
            flying = animal.Fly;
        }

        void OnDisable() => GetComponent<Animal>()?.StopMoving();

        // The game's DataStorage statics: the project's copy of this component reads them; the stand-in, built apart
        // from the game's scripts, reads them by name.
        static readonly System.Type game = System.Type.GetType("DataStorage, DragonRaiser");
        static T Game<T>(string field) => game == null ? default : (T)game.GetField(field).GetValue(null);
    }

    public class MFreeLookCamera : MonoBehaviour
    {
        public static Transform m_Target;
    }
}
