/*
 * Keeps the static list of growing trees and the values of the selected tree. SelectTree copies
 * these values from a clicked TreePlantedInfo and raises MainSceneUI's panel flag. TreePlantedInfo
 * adds itself to and removes itself from the list. While the selected tree grows, it refreshes
 * only the fruit count, so the other values stay as they were at the click.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreePlantManager : MonoBehaviour
{
    public static List<TreePlantedInfo> instantiatedTrees = new List<TreePlantedInfo>();
    public static int treeSelectedIndex, treeSelectedMaxSecondsToProduceFruit, treeSelectedFruitsReadyToPick, treeSelectedMaxFruitsCapacity, secondsTimerForTreeToDIe;
    public static string treeSelectedName;
    public static Transform treeSelectedTransform;
    public static bool treeIsSelected;

    //the clicked tree's values for its panel
    public static void SelectTree(TreePlantedInfo tree)
    {
        treeSelectedIndex = tree.plantPlaceIndex;
        treeSelectedName = tree.treeName;
        treeSelectedMaxSecondsToProduceFruit = tree.secondsToProduceFruit;
        // The fruit count is read from DataStorage by place index, because GrowTree keeps the
        // count there and not on the tree.
        treeSelectedFruitsReadyToPick = DataStorage.plantFruitsReady[tree.plantPlaceIndex];
        treeSelectedMaxFruitsCapacity = tree.fruitCapacity;
        secondsTimerForTreeToDIe = tree.secondsTimerForTreeToDie;
        treeSelectedTransform = tree.instantiatedTree.transform;
        treeIsSelected = true;
        MainSceneUI.displayTreeSelectedPanel = true;
    }
}
