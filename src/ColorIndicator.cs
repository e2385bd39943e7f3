using UnityEngine;

//the colour picker of the re-skin panel: tints the material of the detail category being edited
public class ColorIndicator : MonoBehaviour
{
    public static bool colorChanged;
    public Material[] selectedMaterialsToChange = new Material[3];

    //a colour picked, as "#RRGGBB", on a copy of the material: the one the dragon may wear already keeps its colour
    public void PickColor(string htmlColor)
    {
        Color color;
        ColorUtility.TryParseHtmlString(htmlColor, out color);
        selectedMaterialsToChange[DragonReskin.categorySelected - 1] = new Material(selectedMaterialsToChange[DragonReskin.categorySelected - 1]);
        selectedMaterialsToChange[DragonReskin.categorySelected - 1].color = color;
        colorChanged = true;
    }
}
