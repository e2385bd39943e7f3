using UnityEngine;

public class TreeInfo : MonoBehaviour
{
    public TreePlantedInfo treePlantedParent;
}
