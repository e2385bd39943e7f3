using UnityEngine;

public class ColorIndicator : MonoBehaviour
{
    public static bool colorChanged;
    public Material[] selectedMaterialsToChange = new Material[3];
}
