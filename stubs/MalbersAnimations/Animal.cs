// Stand-in for the Malbers Animations animal-controller asset (Animal, Speeds): only the members that the game's
// scripts use, each doing the plain thing that its name says.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MalbersAnimations
{
    [Serializable]
    public class Speeds
    {
        /// <summary>The animation speed of this gait; the stand-in moves the animal this many units a second.</summary>
        public float animator = 1f;
        public Speeds(float animator) { this.animator = animator; }
    }

    public class Animal : MonoBehaviour
    {
        public Speeds trotSpeed = new Speeds(1f), runSpeed = new Speeds(2f), flySpeed = new Speeds(2f), swimSpeed = new Speeds(1f);
        public int activeAttack;
        public bool swim;
        /// <summary>Actions the animal was asked to play (SetAction ids), in order.</summary>
        public readonly List<int> actions = new List<int>();

        public bool Fly { get; set; }
        public bool Swim => swim;
        public bool Jump { get; set; }
        public bool Down { get; set; }
        public bool Up { get; set; }
        public bool Shift { get; set; }
        public bool Speed1 { get; set; }
        public bool Speed2 { get; set; }
        public bool Speed3 { get; set; }
        public bool Death { get; set; }
        public bool Damaged { get; set; }
        public bool Stun { get; set; }
        public bool Attack1 { get; set; }
        public bool Attack2 { get; set; }
        public int ActionID { set => SetAction(value); }

        public void SetAction(int id) => actions.Add(id);
        public void SetAttack(int id) { activeAttack = id; Attack1 = true; }
        public void SetSecondaryAttack() => Attack2 = true;

        // ---- movement: the animal moves on at its gait's speed times its mode's animator speed ----
        /// <summary>Metres a second of the walk, trot and run (Speed1, Speed2, Speed3 or Shift) at animator speed 1.</summary>
        public static readonly float[] gaitSpeeds = { 2f, 4f, 6f };
        /// <summary>Metres a second that Jump and Down climb and sink while flying.</summary>
        public const float climbSpeed = 2f;
        /// <summary>The movement that the input asks for this frame: x to the sides, z forward (-1..1 each).</summary>
        public Vector3 MovementAxis;

        public void StopMoving() => MovementAxis = Vector3.zero;

        void Update()
        {
            int gait = Shift || Speed3 ? 2 : Speed2 ? 1 : 0;
            Speeds mode = Fly ? flySpeed : swim ? swimSpeed : gait == 2 ? runSpeed : gait == 1 ? trotSpeed : null;
            Vector3 ahead = transform.forward;
            ahead.y = 0f;
            transform.position += ahead.normalized * (gaitSpeeds[gait] * (mode?.animator ?? 1f) * MovementAxis.z * Time.deltaTime);
            if (Fly && Jump != Down) transform.position += Vector3.up * ((Jump ? climbSpeed : -climbSpeed) * Time.deltaTime);
        }
    }
}
