using UnityEngine;

public class RandomCrate : MonoBehaviour
{
    public static bool getRandomItemFromCrate;
}
