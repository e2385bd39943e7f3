/*
 * Screens the dragon name held in DataStorage against a short list of blocked substrings whenever
 * another script sets validateDragonName. The check runs in Update, lowercases the name and fails
 * it if any list entry appears anywhere inside it. It then sets validateStatus so callers can read
 * validateNameResponse.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonNameValidator : MonoBehaviour
{
    public static bool validateNameResponse;
    public static bool validateStatus;
    public static bool validateDragonName;

    string dragonName;

    /// <summary>
    /// All entries are lowercase, so comparing them with the lowercased name makes the check
    /// case-insensitive.
    /// </summary>
    List<string> nameRestrictions = new List<string>();

    void Awake()
    {
        nameRestrictions.Add("error");
        nameRestrictions.Add("pussy");
        nameRestrictions.Add("shit");
        nameRestrictions.Add("nigga");
    }

    void Update()
    {
        if (validateDragonName)
        {
            ValidateNameForDragon();
        }
    }

    public void ValidateNameForDragon()
    {
        validateDragonName = false;
        // The name passes by default and fails as soon as any entry appears as a substring, even
        // inside a longer word.
        validateNameResponse = true;
        dragonName = DataStorage.dragonName.ToLower();
        for (int x = 0; x < nameRestrictions.Count; x++)
        {
            if (dragonName.Contains(nameRestrictions[x]))
            {
                validateNameResponse = false;
            }
        }
        // Set only after validateNameResponse is final, so a reader that waits for this flag sees
        // the finished result.
        validateStatus = true;
    }
}
