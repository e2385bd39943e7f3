using UnityEngine;

namespace MalbersAnimations
{
    //the project's copy of the Malbers input component, for the player's dragon and a race's other dragons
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
            bool still = DataStorage.freezeDragonMovement;
            if (!DataStorage.mobileVersion)
            {
                animal.MovementAxis = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
                animal.Jump = animal.Up = Input.GetKey(KeyCode.Space);
                animal.Down = Input.GetKey(KeyCode.C);
                animal.Shift = Input.GetKey(KeyCode.LeftShift);
                animal.Attack2 = Input.GetKey(KeyCode.Mouse1);
                if (Input.GetKeyDown(KeyCode.Mouse0)) animal.SetSecondaryAttack();
                if (Input.GetKeyDown(KeyCode.Q)) animal.Fly = !animal.Fly;
            }
            else animal.MovementAxis = new Vector3(DataStorage.horizontalJoystickValue, 0f, DataStorage.verticalJoysticValue);
            if (still) animal.MovementAxis = Vector3.zero;
            if (still || DataStorage.freezeDragonJump) animal.Jump = animal.Up = false;
            if ((still || DataStorage.freezeDragonFly) && !flying) animal.Fly = false;
            if (DataStorage.freezeDragonUnderwater) animal.Down = false;
            if (DataStorage.freezeDragonAttacks) animal.Attack2 = false;
            flying = animal.Fly;
        }

        void OnDisable() => GetComponent<Animal>()?.StopMoving();
    }
}
