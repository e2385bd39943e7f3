using UnityEngine;

public class GenerateDragonColors : MonoBehaviour
{
    public void GenerateRandomCombination()
    {
    }
}
