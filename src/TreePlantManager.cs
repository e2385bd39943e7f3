using System.Collections.Generic;
using UnityEngine;

public class TreePlantManager : MonoBehaviour
{
    public static List<TreePlantedInfo> instantiatedTrees = new List<TreePlantedInfo>();
    public static int treeSelectedIndex, treeSelectedMaxSecondsToProduceFruit, treeSelectedFruitsReadyToPick, treeSelectedMaxFruitsCapacity, secondsTimerForTreeToDIe;
    public static string treeSelectedName;
    public static Transform treeSelectedTransform;
    public static bool treeIsSelected;
}
