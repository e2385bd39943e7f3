/*
 * Sets up the main scene. It resets session and tutorial flags in DataStorage and raises load
 * requests on DatabaseManager. It then spawns the dragon prefab matching DataStorage.dragonType,
 * and for stage 0 an egg over it with baby stats reset. The spawned dragon is kept in the static
 * dragonInstantiated, which DragonAnimations and the egg use. Its name is stripped of the
 * instantiate suffix and the camera is pointed at it. Skin and eye materials are applied at once
 * and retried from Update each frame until the skinned mesh is found.
 */
using UnityEngine;
using MalbersAnimations;

public class InstantiateDragon : MonoBehaviour {

    public GameObject instantiatePlace;
    string eggName;
    GameObject eggInstantiated;
    /// <summary>
    /// Static so other components, such as DragonAnimations, can reach the spawned dragon without a
    /// reference.
    /// </summary>
    public static GameObject dragonInstantiated;

    public SkinnedMeshRenderer dragonEggMesh;

    GameObject dragonGo;
    string dragonType;
    GameObject dragonEyes;

    SkinnedMeshRenderer dragonMesh;
    /// <summary>
    /// setDragonMaterial allows the Update retry, and dragonMaterialAssigned stops it once
    /// SetDragonMaterial has found the mesh.
    /// </summary>
    bool setDragonMaterial;
    bool dragonMaterialAssigned;

    void Start ()
    {
        //If playing on mobile device, establish the direction pad values
        if (DataStorage.mobileVersion)
        {
            // Zeroes the stored joystick axes on mobile so no leftover direction carries over into
            // the new scene.
            DataStorage.horizontalJoystickValue = 0;
            DataStorage.verticalJoysticValue = 0;
        }
        //Update last login date
        DatabaseManager.updateLastAccountSessionActivity = true;

        DataStorage.isLogged = true;
        DataStorage.plantTreesFromDatabase = true;

        //If the play is still tutorial, dont make him move
        if (DataStorage.tutorialStep == 17)
        {
            // Only tutorial step 17 unfreezes the dragon; every other step value, whether earlier
            // or later, takes the freeze branch.
            UnfreezeDragonMovements();
        }
        else
        {
            FreezeDragonMovements();
        }

        DatabaseManager.loadDragonDuelMoves = true;

        //Dragon mesh texture force assign
        dragonMaterialAssigned = false;
        setDragonMaterial = false;

        // The current stamina is set to 1 each time this scene starts.
        DataStorage.dragonActualStaminaPoints = 1;

        // Chcek if dragon is dead
        if (!DataStorage.dragonIsDead)
        {
            // Tiger
            if (DataStorage.dragonType == 0)
            {
                // 0 maps to Tiger and 1 to Sea. Any other value falls to Mouse, and the name
                // becomes the prefab path under Prefabs/Dragons.
                dragonType = "Tiger";
            }
            // Sea
            else if (DataStorage.dragonType == 1)
            {
                dragonType = "Sea";
            }
            // Mouse
            else
            {
                dragonType = "Mouse";
            }
            //Instantiate the dragon on the scene
            dragonInstantiated = Instantiate(Resources.Load("Prefabs/Dragons/" + dragonType, typeof(GameObject)),
                instantiatePlace.transform.position, Quaternion.Euler(new Vector3(0, -180, 0)))as GameObject;

            // Stage 0 resets sickness, mood and minigame stage and fills hunger to its new maximum
            // of 100. It also spawns the chosen egg at the same spot and gives the egg a reference
            // to the dragon.
            if (DataStorage.dragonStage == 0)
            {
                //Reset mini game stage
                DataStorage.miniGameStage = 0;
                
                //Make dragon unsick
                DataStorage.dragonIsSick = false;
                DragonMood.dragonIsSick = false;
                
                GetEggName();
                //Make dragon mood normal
                DataStorage.dragonMood = 0;
                //Max dragon hunger
                DataStorage.dragonMaxHungerPoints = 100;
                //Set the actual dragon hunger to the max/
                DataStorage.dragonHunger = DataStorage.dragonMaxHungerPoints;
            
                //Instantiate the dragon egg
                eggInstantiated = Instantiate(Resources.Load("Prefabs/Dragon Eggs/" + eggName, typeof(GameObject)), 
                    instantiatePlace.transform.position, Quaternion.Euler(new Vector3(0, -180, 0))) as GameObject;
                eggInstantiated.GetComponent<DragonEgg>().Dragon = dragonInstantiated;
            }
            //Set the dragon instantiated name
            dragonInstantiated.transform.name = dragonInstantiated.transform.name.Replace("(Clone)", string.Empty).Trim();
            //Set the camera Target
            MFreeLookCamera.m_Target = dragonInstantiated.transform;

            // The immediate call covers the usual case, and the flag lets Update keep retrying if
            // the mesh was not found yet.
            setDragonMaterial = true;
            SetDragonMaterial();
            DragonMood.isInitialized = true;
            DragonMood.isMinigame = false;
        }
    }

    void Update ()
    {
        if (setDragonMaterial && !dragonMaterialAssigned)
        {
            SetDragonMaterial();
        }
    }

    /// <summary>
    /// Sets six blocking flags together, including dragonIsOnDuel; UnfreezeDragonMovements clears
    /// the same six.
    /// </summary>
    void FreezeDragonMovements()
    {
        Debug.LogWarning("FREEZE");
        DataStorage.freezeDragonMovement = true;
        DataStorage.dragonIsOnDuel = true;
        DataStorage.freezeDragonAttacks = true;
        DataStorage.freezeDragonJump = true;
        DataStorage.freezeDragonUnderwater = true;
        DataStorage.freezeDragonFly = true;
    }

    void UnfreezeDragonMovements()
    {
        DataStorage.freezeDragonMovement = false;
        DataStorage.dragonIsOnDuel = false;
        DataStorage.freezeDragonAttacks = false;
        DataStorage.freezeDragonJump = false;
        DataStorage.freezeDragonUnderwater = false;
        DataStorage.freezeDragonFly = false;
    }

    //Get the egg name depending on his index
    void GetEggName()
    {
        //Black
        if (DataStorage.eggSelectedIndex == 0)
        {
            eggName = "Black Egg";
        }
        //Blue
        else if (DataStorage.eggSelectedIndex == 1)
        {
            eggName = "Blue Egg";
        }
        //Green
        else if (DataStorage.eggSelectedIndex == 2)
        {
            eggName = "Green Egg";
        }
        //Grey
        else if (DataStorage.eggSelectedIndex == 3)
        {
            eggName = "Grey Egg";
        }
        //Orange
        else if (DataStorage.eggSelectedIndex == 4)
        {
            eggName = "Orange Egg";
        }
        //Pink
        else if (DataStorage.eggSelectedIndex == 5)
        {
            eggName = "Pink Egg";
        }
        //Purple
        else if (DataStorage.eggSelectedIndex == 6)
        {
            eggName = "Purple Egg";
        }
        //Red
        else if (DataStorage.eggSelectedIndex == 7)
        {
            eggName = "Red Egg";
        }
        //White
        else if (DataStorage.eggSelectedIndex == 8)
        {
            eggName = "White Egg";
        }
        //Yellow
        else if (DataStorage.eggSelectedIndex == 9)
        {
            eggName = "Yellow Egg";
        }
    }

    /// <summary>
    /// Finds the child named PlayerDragonSkinnedMesh under the renamed dragon root and caches it in
    /// dragonGo. It assigns DataStorage.selectedDragonMaterial to its renderer and loads the eye
    /// material by index.
    /// </summary>
    void SetDragonMaterial()
    {
        // Get the Dragon GameObject
        if (dragonGo == null)
        {
            dragonGo = GameObject.Find(dragonType + "/PlayerDragonSkinnedMesh");
        }
        dragonMesh = dragonGo.GetComponent<SkinnedMeshRenderer>();

        if (dragonMesh != null)
        {
            //Set dragon base material
            dragonMesh.materials = DataStorage.selectedDragonMaterial;
            //Set dragon eyes material
            dragonInstantiated.GetComponent<DragonGrowth>().dragonEyes.GetComponent<MeshRenderer>().material =
                Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.dragonEyeMaterialIndex, typeof(Material)) as Material;

            // Only set once a renderer was found, so Update keeps retrying until this line runs.
            dragonMaterialAssigned = true;
        }
    }
}
