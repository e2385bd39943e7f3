using UnityEngine;

//the colour picker of the re-skin panel: tints the material of the detail category being edited
public class ColorIndicator : MonoBehaviour
{
    public static bool colorChanged;
    public Material[] selectedMaterialsToChange = new Material[3];

    //a colour picked, as "#RRGGBB"
    public void PickColor(string htmlColor)
    {
        Color color;
        ColorUtility.TryParseHtmlString(htmlColor, out color);
        selectedMaterialsToChange[DragonReskin.categorySelected - 1].color = color;
        colorChanged = true;
    }
}
