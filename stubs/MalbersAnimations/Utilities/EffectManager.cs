// Stand-in for the Malbers Animations effect manager (MalbersAnimations.Utilities.EffectManager).
using System.Collections.Generic;
using UnityEngine;

namespace MalbersAnimations.Utilities
{
    public class EffectManager : MonoBehaviour
    {
        /// <summary>The effects switched on, by name.</summary>
        public readonly HashSet<string> activeEffects = new HashSet<string>();
        public void _EnableEffect(string name) => activeEffects.Add(name);
        public void _DisableEffect(string name) => activeEffects.Remove(name);
    }
}
