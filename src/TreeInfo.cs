/*
 * A click on the tree's collider selects its planted place through TreePlantManager, which opens
 * the tree's panel.
 */
using UnityEngine;

public class TreeInfo : MonoBehaviour
{
    public TreePlantedInfo treePlantedParent;

    void OnMouseDown()
    {
        TreePlantManager.SelectTree(treePlantedParent);
    }
}
