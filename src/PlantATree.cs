/*
 * Guides the player dragon to the nearest free plant place and plants the inventory tree chosen
 * there, and also rebuilds saved trees. Other code drives it through flags.
 * calculateInitialDistances picks the closest available place and draws a line to it from the
 * player's "LaserPivot" child. Within 0.6 units the dig starts, and InstantiateTreeToPlant runs 2
 * s later, retrying until DatabaseManager reports the inventory response.
 * DataStorage.plantTreesFromDatabase recreates live trees and kills dead ones from the per-place
 * arrays, then disables the component referenced by plantATreeScript. The static cancelPlantATree
 * flag stops an approach on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantATree : MonoBehaviour {

    /// <summary>
    /// Static so any script can request a cancel. Update handles it on the next frame and
    /// CancelPlantATree clears it.
    /// </summary>
    public static bool cancelPlantATree;

    public PlantATree plantATreeScript;
    TreePlantedInfo treePlantedInfoScript;

    public GameObject[] plantPlaces;
    /// <summary>
    /// Holds distances to available places only, and CalculateDistances rebuilds it on each call.
    /// </summary>
    List<float> distancesToPlantPoint = new List<float>();

    /// <summary>
    /// Found by path from the "Player"-tagged object's name, and searched again every frame while
    /// it is still null.
    /// </summary>
    GameObject dragonPlayerLaserPlace;

    [HideInInspector]
    public bool calculateInitialDistances;
    public GameObject closestPoint;

    public LineRenderer lineRender;
    bool calculateDistanceToSelectedPoint;
    public float distanceToClosestPlantPlace;

    GameObject tempInstantiatedTree;
    string treeName;

    /// <summary>
    /// Set by CalculateDistances and cleared when the inventory request is raised, so each approach
    /// raises the request at most once.
    /// </summary>
    bool requestNeended;

	// Update is called once per frame
	void Update () {

        if(cancelPlantATree)
        {
            CancelPlantATree();
        }

        if(dragonPlayerLaserPlace == null)
        {
            // The path string is the player object's name followed by "/LaserPivot".
            dragonPlayerLaserPlace = GameObject.Find(GameObject.FindGameObjectWithTag("Player").name + "/LaserPivot");
        }

        if (calculateInitialDistances)
        {
            CalculateDistances();
        }

        if(calculateDistanceToSelectedPoint)
        {
            // Measured every frame while approaching, and drives both the line and the 0.6-unit
            // arrival test.
            distanceToClosestPlantPlace = Vector3.Distance(dragonPlayerLaserPlace.transform.position, closestPoint.transform.position);

            // Arrival turns off tracking, so this block runs once per approach.
            if (distanceToClosestPlantPlace <= 0.6f)
            {
                lineRender.enabled = false;
                calculateDistanceToSelectedPoint = false;

                //Instantiate tree prefab based on selecteditem.
                Debug.Log("PLANT TREE " + DataStorage.Inventory[DataStorage.usedItemFromInventoryID].Name);
                // Captured now because the planting happens in a delayed Invoke, after the
                // inventory selection may have changed.
                treeName = DataStorage.Inventory[DataStorage.usedItemFromInventoryID].Name;

                if(requestNeended)
                {
                    requestNeended = false;
                    DatabaseManager.inventoryItemRequest = true;
                }

                
                DragonAnimations.startDragonDigAnimation = true;
                MainSceneUI.plantingTree = true;
                // The 2 s delay leaves time for the dig animation and the database response before
                // the tree is created.
                Invoke("InstantiateTreeToPlant", 2f);
            }
            else
            {
                lineRender.enabled = true;
                lineRender.SetPosition(0, dragonPlayerLaserPlace.transform.position);
                lineRender.SetPosition(1, closestPoint.transform.position);
            }
        }

        if(DataStorage.plantTreesFromDatabase)
        {
            PlantFromDatabase();
        }
	}

    /// <summary>
    /// Ends an approach: it stops distance tracking, hides the line, deactivates the selected place
    /// and tells its TreePlantedInfo to deactivate.
    /// </summary>
    public void CancelPlantATree()
    {
        Debug.Log("CANCEL");

        calculateDistanceToSelectedPoint = false;

        cancelPlantATree = false;
        lineRender.enabled = false;
        closestPoint.SetActive(false);

        closestPoint.GetComponent<TreePlantedInfo>().DesactivatePlantPlace();
    }

    void InstantiateTreeToPlant()
    {
        

        // Planting goes ahead only when both the response and the is-tree flag are set. If only
        // the is-tree flag is set, it retries every 0.5 s. If the is-tree flag is false, nothing
        // happens and no retry is scheduled.
        if(DatabaseManager.inventoryItemRequestResponse && DatabaseManager.inventoryRequestIsTree)
        {
            DatabaseManager.inventoryItemRequestResponse = false;
            DatabaseManager.inventoryRequestIsTree = false;
            DataStorage.dragonMood += 5;

            // Prefab name built from the tree name, for example "Apple" or "Apple Tree" both
            // become "Apple Tree Branch". The Contains check is case-sensitive.
            string path;
            path = treeName;
            if (!path.Contains("Tree"))
            {
                path += " Tree";
            }

            path += " Branch";

            Debug.Log("Prefabs / Trees, Plants / " + path + "  / " + DataStorage.usedItemFromInventoryID);

            tempInstantiatedTree = Instantiate(Resources.Load("Prefabs/Trees, Plants/" + path)) as GameObject;

            treePlantedInfoScript = closestPoint.GetComponent<TreePlantedInfo>();
            treePlantedInfoScript.treeName = treeName;
            treePlantedInfoScript.instantiatedTree = tempInstantiatedTree;
            tempInstantiatedTree.transform.position = closestPoint.transform.position;
            tempInstantiatedTree.transform.parent = closestPoint.transform;
            treePlantedInfoScript.PlantTreeOnPlace();

            DataStorage.treePlantedPlaceIndex = treePlantedInfoScript.plantPlaceIndex;

            // Names map to IDs 1–7, and any other name leaves treePlantedID at its previous value.
            if (treeName == "Apple Tree") { DataStorage.treePlantedID = 1; }
            else if (treeName == "Apricot Tree") { DataStorage.treePlantedID = 2; }
            else if (treeName == "Banana Tree") { DataStorage.treePlantedID = 3; }
            else if (treeName == "Blueberry Tree") { DataStorage.treePlantedID = 4; }
            else if (treeName == "Mango Tree") { DataStorage.treePlantedID = 5; }
            else if (treeName == "Orange Tree") { DataStorage.treePlantedID = 6; }
            else if (treeName == "Strawberry Tree") { DataStorage.treePlantedID = 7; }

            // ID minus 1 indexes the per-type tables, and minutes become seconds, for example 3
            // minutes gives 180.
            treePlantedInfoScript.fruitCapacity = DataStorage.treeMaxFruitsCapacity[DataStorage.treePlantedID - 1];
            treePlantedInfoScript.secondsToProduceFruit = DataStorage.treeMinutesToProduceFruit[DataStorage.treePlantedID - 1] * 60;
            treePlantedInfoScript.secondsTimerForTreeToDie = DataStorage.treeMinutesOfLive[DataStorage.treePlantedID - 1] * 60;

            // Flags for other systems: the inventory update, the new tree record in the database
            // and progress on daily task 8.
            InventoryItems.plantTreeOnPlace = true;

            DatabaseManager.createNewTree = true;

            DataStorage.dailyTasksProgress[8]++;
            DatabaseManager.dailyTaskToUpdateID = 8;
            DatabaseManager.updateDailyTaskProgress = true;
        }
        else if (DatabaseManager.inventoryRequestIsTree)
        {
            // Still waiting for the database, so the method tries again in 0.5 s.
            Invoke("InstantiateTreeToPlant", 0.5f);
        }
        
        
    }

    void PlantFromDatabase()
    {
        // Cleared first so one request rebuilds the trees once.
        DataStorage.plantTreesFromDatabase = false;

        // Index i is shared between plantPlaces and every DataStorage per-place array, and a place
        // is occupied when plantPlaceAvailable[i] is false.
        for (int i = 0; i < plantPlaces.Length; i++)
        {
            if (!DataStorage.plantPlaceAvailable[i])
            {
                if (!DataStorage.treeIsDead[i])
                {
                    // Type IDs 1–7 map to names. Here the prefab path is the bare tree name,
                    // without the " Branch" suffix used when planting.
                    if (DataStorage.treeTypeID[i] == 1) { treeName = "Apple Tree"; }
                    else if (DataStorage.treeTypeID[i] == 2) { treeName = "Apricot Tree"; }
                    else if (DataStorage.treeTypeID[i] == 3) { treeName = "Banana Tree"; }
                    else if (DataStorage.treeTypeID[i] == 4) { treeName = "Blueberry Tree"; }
                    else if (DataStorage.treeTypeID[i] == 5) { treeName = "Mango Tree"; }
                    else if (DataStorage.treeTypeID[i] == 6) { treeName = "Orange Tree"; }
                    else if (DataStorage.treeTypeID[i] == 7) { treeName = "Strawberry Tree"; }

					plantPlaces [i].SetActive (true);

                    tempInstantiatedTree = Instantiate(Resources.Load("Prefabs/Trees, Plants/" + treeName)) as GameObject;

                    treePlantedInfoScript = plantPlaces[i].GetComponent<TreePlantedInfo>();

                    // Gives the tree a reference back to the place that holds it.
                    tempInstantiatedTree.GetComponent<TreeInfo>().treePlantedParent = treePlantedInfoScript;

                    treePlantedInfoScript.treeName = treeName;
                    treePlantedInfoScript.instantiatedTree = tempInstantiatedTree;
                    tempInstantiatedTree.transform.position = plantPlaces[i].transform.position;
                    tempInstantiatedTree.transform.parent = plantPlaces[i].transform;

                    // The saved timers are restored instead of starting fresh, so fruit and
                    // lifetime continue from the stored seconds.
                    treePlantedInfoScript.secondsLeftToProduceNextFruit = DataStorage.plantTimeToProduceFruit[i];
                    treePlantedInfoScript.secondsOfTreeAlive = DataStorage.treeSecondsAlive[i];

                    treePlantedInfoScript.fruitCapacity = DataStorage.treeMaxFruitsCapacity[DataStorage.treeTypeID[i] - 1];
                    treePlantedInfoScript.secondsToProduceFruit = DataStorage.treeMinutesToProduceFruit[DataStorage.treeTypeID[i] - 1] * 60;
                    treePlantedInfoScript.secondsTimerForTreeToDie = DataStorage.treeMinutesOfLive[DataStorage.treeTypeID[i] - 1] * 60;

                    treePlantedInfoScript.PlantFromDatabase();
                }
                else
                {
                    // A dead tree gets no prefab: the place is activated and KillTree is called on
                    // it.
                    Debug.Log("REMOVE TREE");

					plantPlaces [i].SetActive (true);

                    treePlantedInfoScript = plantPlaces[i].GetComponent<TreePlantedInfo>();
                    treePlantedInfoScript.KillTree();
                }

            }
        }


        // Rebuilding runs once and then disables the referenced component.
        plantATreeScript.enabled = false;
    }

    /// <summary>
    /// Needs at least one available place, because the code below reads element 0 of the list.
    /// </summary>
    void CalculateDistances()
    {
        calculateInitialDistances = false;
        requestNeended = true;

        distancesToPlantPoint.Clear();

        for (int i = 0; i < plantPlaces.Length; i++)
        {
            if (DataStorage.plantPlaceAvailable[i])
            {
                distancesToPlantPoint.Add(Vector3.Distance(dragonPlayerLaserPlace.transform.position, plantPlaces[i].transform.position));
            }
        }
        // After sorting, element 0 is the smallest distance.
        distancesToPlantPoint.Sort();
        // Matches places by exact distance. When several share the minimum, each one is activated
        // and the last in array order becomes closestPoint.
        for (int i = 0; i < plantPlaces.Length; i++)
        {
            if (distancesToPlantPoint[0] == Vector3.Distance(dragonPlayerLaserPlace.transform.position, plantPlaces[i].transform.position))
            {
                closestPoint = plantPlaces[i];
                closestPoint.SetActive(true);

                closestPoint.GetComponent<TreePlantedInfo>().ActivatePlantPlace();

                TreePlantManager.treeSelectedIndex = closestPoint.GetComponent<TreePlantedInfo>().plantPlaceIndex;
            }
        }
        // Sets the line's first endpoints and turns on tracking, which Update then keeps up to
        // date.
        lineRender.SetPosition(0, dragonPlayerLaserPlace.transform.position);
        lineRender.SetPosition(1, closestPoint.transform.position);
        calculateDistanceToSelectedPoint = true;
    }
}
