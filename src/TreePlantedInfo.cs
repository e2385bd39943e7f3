using UnityEngine;

public class TreePlantedInfo : MonoBehaviour
{
    public int plantPlaceIndex;
    public string treeName;
    public GameObject instantiatedTree;
    public int fruitCapacity, secondsToProduceFruit, secondsTimerForTreeToDie, secondsLeftToProduceNextFruit, secondsOfTreeAlive;

    public void ActivatePlantPlace()
    {
        gameObject.SetActive(true);
    }

    public void DesactivatePlantPlace()
    {
        gameObject.SetActive(false);
    }

    //a new tree: the place is taken and the tree grows from its first second
    public void PlantTreeOnPlace()
    {
        instantiatedTree.GetComponent<TreeInfo>().treePlantedParent = this;
        secondsLeftToProduceNextFruit = 0;
        secondsOfTreeAlive = 0;
        SetPlaceSlot(false);
        PlantFromDatabase();
    }

    public void PlantFromDatabase()
    {
        TreePlantManager.instantiatedTrees.Add(this);
        ShowFruits(DataStorage.plantFruitsReady[plantPlaceIndex]);
        InvokeRepeating("GrowTree", 1f, 1f);
    }

    //each second as CalculateOfflineTime does for the time offline: the tree dies of age, else a timer of 0 starts
    //anew and at its end a fruit grows (up to the capacity), saved on the database
    void GrowTree()
    {
        secondsOfTreeAlive++;
        DataStorage.treeSecondsAlive[plantPlaceIndex] = secondsOfTreeAlive;
        if (secondsOfTreeAlive >= secondsTimerForTreeToDie)
        {
            Debug.Log("KILL TREE BY OLD " + secondsOfTreeAlive + " / " + secondsTimerForTreeToDie);
            KillTree();
            return;
        }

        if (secondsLeftToProduceNextFruit == 0)
        {
            secondsLeftToProduceNextFruit = secondsToProduceFruit;
        }
        secondsLeftToProduceNextFruit--;

        if (secondsLeftToProduceNextFruit == 0)
        {
            secondsLeftToProduceNextFruit = secondsToProduceFruit;
            if (DataStorage.plantFruitsReady[plantPlaceIndex] < fruitCapacity)
            {
                DataStorage.plantFruitsReady[plantPlaceIndex]++;
            }
            ShowFruits(DataStorage.plantFruitsReady[plantPlaceIndex]);
            if (TreePlantManager.treeIsSelected && TreePlantManager.treeSelectedIndex == plantPlaceIndex)
            {
                TreePlantManager.treeSelectedFruitsReadyToPick = DataStorage.plantFruitsReady[plantPlaceIndex];
            }
        }
        DataStorage.plantTimeToProduceFruit[plantPlaceIndex] = secondsLeftToProduceNextFruit;

        //a new fruit, and each minute the timers, saved: a save asked for and not sent yet keeps its trees
        if (secondsLeftToProduceNextFruit == secondsToProduceFruit || secondsOfTreeAlive % 60 == 0)
        {
            if (!DatabaseManager.updateTreeInfo)
            {
                DatabaseManager.treeIDsToSave.Clear();
            }
            DatabaseManager.treeIDsToSave.Add(plantPlaceIndex);
            DatabaseManager.updateTreeInfo = true;
        }
    }

    //the dead tree is removed and its place is free again
    public void KillTree()
    {
        CancelInvoke("GrowTree");
        TreePlantManager.instantiatedTrees.Remove(this);
        if (TreePlantManager.treeIsSelected && TreePlantManager.treeSelectedIndex == plantPlaceIndex)
        {
            MainSceneUI.hideTreeSelectedPanel = true;
        }
        Destroy(instantiatedTree);

        DataStorage.treeTypeID[plantPlaceIndex] = -1;
        SetPlaceSlot(true);
        DesactivatePlantPlace();
        DeleteTreeFromDatabase();
    }

    //the place's slot: taken by a tree that starts to grow, or free again
    void SetPlaceSlot(bool free)
    {
        DataStorage.plantPlaceAvailable[plantPlaceIndex] = free;
        DataStorage.treeIsDead[plantPlaceIndex] = free;
        DataStorage.plantTimeToProduceFruit[plantPlaceIndex] = 0;
        DataStorage.plantFruitsReady[plantPlaceIndex] = 0;
        DataStorage.treeSecondsAlive[plantPlaceIndex] = 0;
    }

    //one removal at a time: the next one waits until the previous one is sent
    void DeleteTreeFromDatabase()
    {
        if (DatabaseManager.deleteTreeInfo)
        {
            Invoke("DeleteTreeFromDatabase", 0.1f);
            return;
        }
        DatabaseManager.deleteTreeID = plantPlaceIndex;
        DatabaseManager.deleteTreeInfo = true;
    }

    public void HideAllFruits()
    {
        ShowFruits(0);
    }

    //the tree shows as many fruits as are ready to collect
    void ShowFruits(int amount)
    {
        int fruit = 0;
        foreach (Transform child in instantiatedTree.transform)
        {
            if (child.name.StartsWith("Fruit"))
            {
                child.gameObject.SetActive(fruit < amount);
                fruit++;
            }
        }
    }

    void OnDestroy()
    {
        TreePlantManager.instantiatedTrees.Remove(this);
    }
}
