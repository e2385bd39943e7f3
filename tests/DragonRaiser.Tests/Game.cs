using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Test helper: the scripts keep their state in statics; each test starts from their initial values.
public static class Game
{
    public static void ResetStatics()
    {
        Engine.Reset();
        foreach (Assembly a in new[] { typeof(DataStorage).Assembly, typeof(MalbersAnimations.Animal).Assembly })
            foreach (Type t in a.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
    }
}
