using UnityEngine;

public class TreePlantedInfo : MonoBehaviour
{
    public int plantPlaceIndex;
    public string treeName;
    public GameObject instantiatedTree;
    public int fruitCapacity, secondsToProduceFruit, secondsTimerForTreeToDie, secondsLeftToProduceNextFruit, secondsOfTreeAlive;

    public void ActivatePlantPlace()
    {
    }

    public void DesactivatePlantPlace()
    {
    }

    public void PlantTreeOnPlace()
    {
    }

    public void PlantFromDatabase()
    {
    }

    public void KillTree()
    {
    }

    public void HideAllFruits()
    {
    }
}
