/*
 * Runs a six-dragon race in which spawn slot 2 is always the player's dragon and the other five
 * are driven by their movement scripts. Start reads each dragon's stats from DataStorage, hides a
 * random share of the track coins, caches UI objects and schedules dragon spawning and a
 * once-per-second timer. After the static cameraAnimationFinished flag is set, SecondsTimer counts
 * down and starts the race and a hundredths clock. Update then ranks the dragons each frame by z
 * distance to their own goals and gives out places in arrival order. When all six finish, or time
 * runs out and the rest are placed by current order, the dragons are moved to their goals and a
 * second camera shows places. The static setDragonWonPlaces flag then leads to the podium and
 * results panel, which writes records, prizes, mood and save flags to DataStorage and the database
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MalbersAnimations;

/// <summary>
/// Every per-dragon array below is indexed by spawn slot 0 to 5, with slot 2 the player, and
/// methods rely on that shared index. The list dragonsDistanceToGoal is the exception, because it
/// is re-sorted every frame.
/// </summary>
public class RaceMinigame : MonoBehaviour
{
    /// <summary>
    /// Only save flags are set on this reference, at the end of the race and when a record is
    /// beaten.
    /// </summary>
    public MiniGameDatabaseManager databaseManagerScript;

    [Space(15)]

    [Header("Game Public Variables")]
    public int timeLeftSecondsAmount;
    [Header("Game Prizes")]
    public int firstCoinsPrize;
    public int firstCrystalsPrize;
    public int secondCoinsPrize;
    public int secondCrystalPrize;
    public int thirdCoinsPrize;
    public int thirdCrystalPrize;
    /// <summary>
    /// Extra prize added only to the player's totals, and only when the player's time beats the
    /// stored global record.
    /// </summary>
    public int globalRecordCoinsPrize;
    public int globalRecordCrystalsPrize;
    /// <summary>
    /// Chance, out of 101 equally likely values 0 to 100, that a track coin stays active. With 70,
    /// the draws 71 to 100 hide the coin, which is 30 of 101 outcomes.
    /// </summary>
    public int coinsRangePercentage;

    GameObject coinPath;
    [Header("run,swim,fly,mixed")]
    public int minigameID;
    /// <summary>
    /// Turns on flying at the start, altitude steering in CalculateDragonHeight and snapping
    /// finishers onto their goal.
    /// </summary>
    public bool flyMinigame;

    /// <summary>
    /// Set by StartDragonRace. Together with flyMinigame it gates per-frame altitude steering.
    /// </summary>
    public bool raceItsStarted;
    /// <summary>
    /// Player stamina before the stamina boost is added, shown as the base value in the boosted
    /// stamina text.
    /// </summary>
    int staminaBackupAmount;
    /// <summary>
    /// Ten percent of the player's stamina, kept as a float so the same rounded bonus can be added
    /// in Start and shown in the stamina text.
    /// </summary>
    float tempStaminaBoost;
    float tempSpeedBoost;

    /// <summary>
    /// Becomes true when the sixth dragon is spawned. Update skips all per-dragon work until then,
    /// because the arrays are still empty.
    /// </summary>
    bool allDragonsInstantiated;
    GameObject renderedSwpanPlace;

    /// <summary>
    /// Count of dragons that have finished, and the next finisher's place, so the first arrival
    /// gets 1. EnableSecondCamera forces it to 6, which stops the per-frame ranking in Update.
    /// </summary>
    public int dragonsOnReachedGoal;
    /// <summary>
    /// Set by EnableSecondCamera so the coloured place numbers above finished dragons appear only
    /// after the race ends.
    /// </summary>
    bool displayDragonPlaces;

    //TIMER
    int miliSeconds;
    /// <summary>
    /// With the hundredths counter above, these form the elapsed race clock. The player fields
    /// freeze it when the player finishes or time runs out, and they are compared against the saved
    /// records.
    /// </summary>
    int seconds;
    int minutes;
    public int playerMinutes;
    public int playerSeconds;
    public int playerMiliseconds;
    /// <summary>
    /// Hundredths part of the countdown shown beside timeLeftSecondsAmount. It starts at 0, so the
    /// first tick wraps it to 99 and takes one second off.
    /// </summary>
    int timeLeftMiliSecondsAmount;

    /// <summary>
    /// Countdown stage read by SecondsTimer. It starts at -2 and keeps falling each second until
    /// StartRaceCountdown sets it to 3, then 3, 2, 1 are shown, 0 starts the race and -1 stops the
    /// timer.
    /// </summary>
    int gameStage;

    /// <summary>
    /// Set outside this class when the intro camera is done. Update consumes it once via
    /// StartRaceCountdown.
    /// </summary>
    public static bool cameraAnimationFinished;

    //UI ITEMS

    [Header("UI")]
    Text gameStageTxt;
    GameObject goalImageGO;
    GameObject mainMinigamePanel;
    Text playerPersonalRecord;
    Text globalTimeRecord;
    Text timeLeftDisplay;
    Text playerCoinsCollected;
    public GameObject specialBoostPanel;
    public Text specialBoostTimer;
    public Image specialBoostIcon;
    public Text specialBoostTitle;

    Text yourDragonPositionPlace;
    /// <summary>
    /// Player's shown place, live during the race and fixed to dragonWonPlace[2] once the player
    /// finishes.
    /// </summary>
    int playerDragonPlace;
    /// <summary>
    /// Makes the final place label for the player be written only once after finishing.
    /// </summary>
    bool stopPlayerDragonUpdates;

    Slider playerDragonStaminaSlider;
    Text playerStaminaPointsDisplay;

    GameObject secondCamera;
    GameObject finalCamera;
    /// <summary>
    /// Set outside this class. Update runs SetDragonRacePlaces once when it is seen, and that
    /// method clears it again.
    /// </summary>
    public static bool setDragonWonPlaces;
    GameObject placesForWiners;
    GameObject finishRacePanel;
    Text racePositionReached;
    GameObject newPersonalRecordPanel;
    GameObject newGlobalRecordPanel;

    [Space(10)]
    [Header("Rewards panel")]
    GameObject rewardPanel;
    Text rewardPanelCoinsAmount;

    Image rewardCrystalImage;
    Text rewardCrystalAmount;

    GameObject continueButton;

    /// <summary>
    /// Distance threshold for AI stamina saving, set at race start to 10% of the smallest start
    /// distance.
    /// </summary>
    float backUpDistanceForStamina;

    GameObject pausePanel;



    [Space(15)]
    [Header("Mobile Controller")]
    public GameObject mobileControllerPanel;
    /// <summary>
    /// Copied into both the jump and fly freeze flags in DataStorage, so one inspector switch
    /// freezes both.
    /// </summary>
    public bool freezeJump;

    [Space(15)]
    [Header("Settings")]
    public GameObject settingsPanel;

    public Slider backgroundAudioSlider;
    /// <summary>
    /// Paired by index with backgroundAudioMaxVolume, whose values are percentages of full volume.
    /// </summary>
    public AudioSource[] backgroundAudioSource;
    public float[] backgroundAudioMaxVolume;

    public Slider sfxAudioSlider;
    public float[] sfxAudioMaxVolume;
    public AudioSource[] sfxAudioSource;

    [Space(15)]
    [Header("Dragons prefab for this mini game")]
    public GameObject[] minigameDragonsPrefab = new GameObject[3];

    //DRAGON RANKING ITEMS
    [Space(5)]
    float[] aIRunLevel = new float[6];
    /// <summary>
    /// Speed multipliers given to the Animal's animator speeds. Like aIRunLevel they equal 1 +
    /// level/20, so a level of 10 gives 1.5.
    /// </summary>
    float[] aIFlyLevel = new float[6];
    float[] aISwimLevel = new float[6];
    int[] aIDragonLevel = new int[6];
    /// <summary>
    /// Stamina drained once per second by StaminaReducer, by 2 while boosted and 1 otherwise, and
    /// never below 0.
    /// </summary>
    int[] aIStaminaPoints = new int[6];
    Text[] aIDragonNameDisplay = new Text[6];
    int[] aIDragonType = new int[6];
    /// <summary>
    /// Whether a dragon spent 2 stamina in the last tick. For slot 2 it mirrors
    /// DataStorage.isDragonBoosted.
    /// </summary>
    bool[] aIDragonBoosted = new bool[6];

    [HideInInspector]
    public int[] coinsCollectedByDragon = new int[6];
    [HideInInspector]
    public int[] crystalsCollectedByDragon = new int[6];

    GameObject[] minigameInstantiatedDragons = new GameObject[6];
    GameObject[] minigameRenderedDragons = new GameObject[6];

    GameObject[] dragonInstantiatePlace = new GameObject[6];

    MalbersInput[] dragonMovementScript = new MalbersInput[6];

    Animal[] dragonAnimalScript = new Animal[6];

    public RenderTexture[] renderedDragonImage = new RenderTexture[6];

    GameObject[] dragonGoalsGO = new GameObject[6];
    /// <summary>
    /// Filled in spawn order by InstantiateDragons, but sorted ascending every frame from then on.
    /// Index 0 is the dragon closest to (or furthest past) its goal, not dragon 0.
    /// </summary>
    public List<float> dragonsDistanceToGoal = new List<float>();
    /// <summary>
    /// Finishing place 1 to 6, or -1 while the dragon is still racing. Many checks in this class
    /// test for -1.
    /// </summary>
    public int[] dragonWonPlace = new int[6];
    /// <summary>
    /// Elapsed clock as MM:SS:hh at the moment the dragon crossed. It stays empty for dragons
    /// placed only by ranking at timeout, and the results panel treats an empty player time as no
    /// record.
    /// </summary>
    string[] dragonFinishTime = new string[6];

    Slider[] aIStaminaSlider = new Slider[6];
    GameObject[] aIStaminaSliderGO = new GameObject[6];
    /// <summary>
    /// Dragons in current race order, rebuilt each frame from the sorted distances. At timeout it
    /// decides the places of dragons that have not finished.
    /// </summary>
    GameObject[] dragonsOnRaceOrdered = new GameObject[6];
    Text[] aIDragonPlaceOnRaceDisplay = new Text[6];
    GameObject[] dragonWonPlacesPositions = new GameObject[3];
    /// <summary>
    /// Dragons placed 1, 2 and 3, indexed by place minus one, and later moved onto the podium.
    /// </summary>
    GameObject[] dragonFirstPlacesWiners = new GameObject[3];

    //REWARD PANEL ITEM
    RawImage[] rewardRenderedImageDragon = new RawImage[6];
    Text[] rewardDragonName = new Text[6];
    Text[] rewardTimeOnRace = new Text[6];
    GameObject[] DragonCrystalRewardPanel = new GameObject[6];
    Text[] rewardAllDragonsCrystalAmounts = new Text[6];
    Text[] rewardAllDragonCoinsAmount = new Text[6];

    /// <summary>
    /// Stamina floor (15% of starting stamina) at or below which an AI dragon stops boosting while
    /// still far from its goal.
    /// </summary>
    int[] backUpStaminaAmount = new int[6];

    /// <summary>
    /// Prepares the scene before the race. It sets audio from stored slider values, resets round
    /// state, hides coins, caches UI by object name, loads the six dragons' stats with their
    /// boosts, then schedules spawning after 3 s and starts the one-second timer at once.
    /// </summary>
    private void Start()
    {
        mobileControllerPanel.SetActive(false);

        for (int ab = 0; ab < backgroundAudioSource.Length; ab++)
        {
            // Effective volume is max percent / 100 times the slider value. A max of 80 with a
            // slider value of 0.5 gives 0.4.
            backgroundAudioSource[ab].volume = (backgroundAudioMaxVolume[ab] / 100) * DataStorage.backgroundAudioSlider;
        }
        backgroundAudioSlider.value = DataStorage.backgroundAudioSlider;


            // The sfx slider is optional in this scene, and the sfx sources are only set when it
            // is present.
            if (sfxAudioSlider != null)
        {
            sfxAudioSlider.value = DataStorage.sfxAudioSlider;
            for (int bc = 0; bc < sfxAudioSource.Length; bc++)
            {
                sfxAudioSource[bc].volume = (sfxAudioMaxVolume[bc] / 100) * DataStorage.sfxAudioSlider;
            }
        }

        DataStorage.freezeDragonJump = freezeJump;
        DataStorage.freezeDragonFly = freezeJump;

        // Round totals live in static DataStorage, so they must be reset here or values from a
        // previous round would carry over.
        DataStorage.coinsCollectedOnThisRound = 0;
        DataStorage.isDragonBoosted = false;

        continueButton = GameObject.Find("ContinueButton");
        coinPath = GameObject.Find("CoinPath");

        int rPercentage = 0;

        // Six paths with eleven coins each. Every coin gets its own draw against
        // coinsRangePercentage, so the count of active coins varies per round.
        for (int zz = 0; zz < 6; zz++)
        {
            for (int z = 0; z < 11; z++)
            {
                rPercentage = Random.Range(0, 101);
                if (rPercentage > coinsRangePercentage)
                {
                    GameObject coin = GameObject.Find("Path (" + zz + ")/Coin (" + z + ")");
                    coin.SetActive(false);
                }
            }
        }

        gameStageTxt = GameObject.Find("GameStageDisplay").GetComponent<Text>();
        goalImageGO = GameObject.Find("GoalImageGO");
        goalImageGO.SetActive(false);

        mainMinigamePanel = GameObject.Find("MainUIPanel");
        playerPersonalRecord = GameObject.Find("YourRecordOnGame").GetComponent<Text>();
        globalTimeRecord = GameObject.Find("GlobalRecord").GetComponent<Text>();

        timeLeftDisplay = GameObject.Find("TimeLeft").GetComponent<Text>();
        playerCoinsCollected = GameObject.Find("CoinsCollectedByPlayerAmount").GetComponent<Text>();
        yourDragonPositionPlace = GameObject.Find("PlayerDragonPositionPlace").GetComponent<Text>();

        pausePanel = GameObject.Find("PausePanel");
        pausePanel.SetActive(false);

        // This value stands for an empty record here. DisplayFinishRacePanel reads its minutes
        // part, 30, the same way.
        if (DataStorage.userMinigamesRecordTimes[minigameID] == "30:00:00")
        {
            playerPersonalRecord.text = "YOUR RECORD (no records saved)";
        }
        else
        {
            playerPersonalRecord.text = "YOUR RECORD " + DataStorage.userMinigamesRecordTimes[minigameID];
        }

        if(DataStorage.globalMinigamesRecordTimes[minigameID] == "30:00:00")
        {
            globalTimeRecord.text = "GLOBAL RECORD  (no records saved)";
        }
        else
        {
            globalTimeRecord.text = "GLOBAL RECORD " + DataStorage.globalMinigamesRecordTimes[minigameID];
        }

        finishRacePanel = GameObject.Find("FinishRacePanel");
        racePositionReached = GameObject.Find("RacePositionWon").GetComponent<Text>();

        newPersonalRecordPanel = GameObject.Find("PersonalRecordPanel");
        newPersonalRecordPanel.SetActive(false);

        newGlobalRecordPanel = GameObject.Find("GlobalRecordPanel");
        newGlobalRecordPanel.SetActive(false);

        rewardPanel = GameObject.Find("RewardPanel");
        rewardPanelCoinsAmount = GameObject.Find("CoinsAmount").GetComponent<Text>();

        rewardCrystalImage = GameObject.Find("CristalImage").GetComponent<Image>();
        rewardCrystalAmount = GameObject.Find("CristalRewardAmount").GetComponent<Text>();

        // The UI object names are numbered 1 to 6 while the arrays use 0 to 5, hence z + 1.
        for (int z = 0; z < 6; z++)
        {
            rewardRenderedImageDragon[z] = GameObject.Find("DragonRenderedImage_" + (z + 1)).GetComponent<RawImage>();
            rewardDragonName[z] = GameObject.Find("DragonName_" + (z + 1)).GetComponent<Text>();
            rewardTimeOnRace[z] = GameObject.Find("DragonRaceTime_" + (z + 1)).GetComponent<Text>();
            rewardAllDragonsCrystalAmounts[z] = GameObject.Find("CrystalsCollected_" + (z + 1)).GetComponent<Text>();
            DragonCrystalRewardPanel[z] = GameObject.Find("DragonCrystalRewardPanel_" + (z + 1));

            rewardAllDragonCoinsAmount[z] = GameObject.Find("CoinsCollected_" + (z + 1)).GetComponent<Text>();

            dragonGoalsGO[z] = GameObject.Find("DragonGoal_" + (z + 1));
            // Every dragon starts unplaced. Update, the timers and CalculateDragonHeight all test
            // for -1.
            dragonWonPlace[z] = -1;

            // A run level of 10 gives 1 + 10/20 = 1.5. The f suffix keeps the division in floats,
            // so odd levels are not truncated.
            aIRunLevel[z] = 1 + (DataStorage.dragonsForMinigamesRunLevel[z] / 20f);
            // Stamina plus total experience divided by 10 in integer math. Stamina 50 with 235
            // experience gives 50 + 23 = 73.
            aIStaminaPoints[z] = DataStorage.dragonsForMinigamesStamina[z] + (DataStorage.dragonsForMinigamesTotalExp[z] / 10);
            aIFlyLevel[z] = 1 + (DataStorage.dragonsForMinigamesFlyLevel[z] / 20f);
            aISwimLevel[z] = 1 + (DataStorage.dragonsForMinigamesSwimLevel[z] / 20f);

            aIDragonLevel[z] = DataStorage.dragonsForMinigamesLevel[z];
            aIDragonType[z] = DataStorage.dragonsForMinigamesDragonType[z];

            dragonInstantiatePlace[z] = GameObject.Find("DragonInstantiatePlace" + (z + 1));

            DragonCrystalRewardPanel[z].SetActive(false);
        }
        //ADD SPEED BOOST PERCENAGE
        if (DataStorage.speedSpecialBoost)
        {
            // Speed boost raises only the player's three multipliers by 10%, so 1.5 becomes 1.65.
            aIRunLevel[2] += aIRunLevel[2] * 0.1f;
            aIFlyLevel[2] += aIFlyLevel[2] * 0.1f;
            aISwimLevel[2] += aISwimLevel[2] * 0.1f;
        }


        secondCamera = GameObject.Find("SecondCamera");
        secondCamera.SetActive(false);

        finalCamera = GameObject.Find("FinalCamera");
        finalCamera.SetActive(false);

        // Starts below zero so SecondsTimer shows nothing until StartRaceCountdown sets the stage
        // to 3.
        gameStage = -2;
        mainMinigamePanel.SetActive(false);
        finishRacePanel.SetActive(false);

        dragonsOnReachedGoal = 0;

        renderedSwpanPlace = GameObject.Find("RenderedDragonSpawnPlace");
        placesForWiners = GameObject.Find("DragonWinersPlaces");

        dragonWonPlacesPositions[0] = GameObject.Find("FirstPlaceInstantiatePlace");
        dragonWonPlacesPositions[1] = GameObject.Find("SecondPlaceInstantiatePlace");
        dragonWonPlacesPositions[2] = GameObject.Find("ThirdPlaceInstantiatePlace");
        placesForWiners.SetActive(false);

        // Computed before the boost is applied, so the base value is kept in staminaBackupAmount.
        // With 73 stamina the bonus is 7.3, rounded to 7, for 80 in total.
        tempStaminaBoost = aIStaminaPoints[2] * 0.1f;

        staminaBackupAmount = aIStaminaPoints[2];

        if (DataStorage.staminaSpecialBoost) { aIStaminaPoints[2] += Mathf.RoundToInt(tempStaminaBoost); }

        // The player's stamina is mirrored in DataStorage, and StaminaReducer reads that copy to
        // decide whether to drain or cut speed.
        DataStorage.dragonActualStaminaPoints = aIStaminaPoints[2];

        // Spawning waits 3 s, while the second timer runs from now. The timer only counts down
        // gameStage until the countdown is triggered.
        Invoke("InstantiateDragons", 3f);
        InvokeRepeating("SecondsTimer", 0f, 1f);
    }

    /// <summary>
    /// Spawns the six race dragons at their start points from the prefab for each dragon's type.
    /// For each it wires the movement and Animal scripts, name label, stamina slider and speed
    /// multipliers, and registers it for colouring. Afterwards it sets up the player's boost panel
    /// and effect.
    /// </summary>
    void InstantiateDragons()
    {
        // Movement stays frozen from spawn until StartDragonRace clears this flag.
        DataStorage.freezeDragonMovement = true;

        for (int x = 0; x < 6; x++)
        {
            //INSTANTIATING AI MINIGAME DRAGONS

            minigameInstantiatedDragons[x] = Instantiate(minigameDragonsPrefab[aIDragonType[x]], dragonInstantiatePlace[x].transform.position, dragonInstantiatePlace[x].transform.rotation);//AI

            // Distance is measured only along z, goal minus dragon, so it turns negative once a
            // dragon overshoots its goal.
            dragonsDistanceToGoal.Add(dragonGoalsGO[x].transform.position.z - minigameInstantiatedDragons[x].transform.position.z);

            dragonMovementScript[x] = minigameInstantiatedDragons[x].GetComponent<MalbersInput>();//AI
            dragonMovementScript[x].enabled = true;

            dragonAnimalScript[x] = minigameInstantiatedDragons[x].GetComponent<Animal>();

            minigameInstantiatedDragons[x].GetComponent<MinigameDragonInfo>().dragonName = DataStorage.dragonsForMinigamesNames[x];

            // Slot 2 becomes the player, named PlayerDragon. The later lookups by path depend on
            // these names, so they must be set before any GameObject.Find below.
            if (x == 2)
            {
                minigameInstantiatedDragons[x].tag = "Player";
                minigameInstantiatedDragons[x].name = "PlayerDragon";
            }
            else
            {
                // Marked as minigame dragons so their input script can be started by
                // StartDragonRace instead of player input.
                dragonMovementScript[x].isMinigameDragon = true;

                minigameInstantiatedDragons[x].name = "MiniGameDragon_" + x;
                minigameInstantiatedDragons[x].tag = "MinigameDragon";
            }

            //INSTANTIATING STAMINA SLIDER ITEMS

            aIStaminaSliderGO[x] = GameObject.Find(minigameInstantiatedDragons[x].name + "/DragonCanvas/StaminaSlider");
            // Found again through the same path for the Slider component. The maximum is the full
            // starting stamina, so the bar empties as StaminaReducer drains it.
            aIStaminaSlider[x] = GameObject.Find(minigameInstantiatedDragons[x].name + "/DragonCanvas/StaminaSlider").GetComponent<Slider>();
            aIStaminaSlider[x].maxValue = aIStaminaPoints[x];
            aIStaminaSlider[x].value = aIStaminaPoints[x];
            aIDragonPlaceOnRaceDisplay[x] = GameObject.Find(minigameInstantiatedDragons[x].name + "/DragonCanvas/DragonRacePlace").GetComponent<Text>();
            aIDragonPlaceOnRaceDisplay[x].text = string.Empty;

            //SET RUN SPEED

            dragonAnimalScript[x].trotSpeed.animator = aIRunLevel[x];
            // Trot, run, fly and swim speeds all take the multipliers computed in Start, including
            // the player's 10% speed boost.
            dragonAnimalScript[x].runSpeed.animator = aIRunLevel[x];

            dragonAnimalScript[x].flySpeed.animator = aIFlyLevel[x];
            dragonAnimalScript[x].swimSpeed.animator = aISwimLevel[x];

            minigameInstantiatedDragons[x].GetComponent<DragonGrowth>().minigameDragonLevel = aIDragonLevel[x];
            minigameInstantiatedDragons[x].GetComponent<DragonGrowth>().setMinigameDragonInfo = true;

            // Static hand-off: the colouring script receives the dragon and a flag telling it to
            // apply colours.
            SetMinigameDragonsColors.instantiatedMinigameDragons[x] = minigameInstantiatedDragons[x];
            SetMinigameDragonsColors.assignDragonColors = true;

            aIDragonNameDisplay[x] = GameObject.Find(minigameInstantiatedDragons[x].name + "/DragonCanvas/DragonName").GetComponent<Text>();
            aIDragonNameDisplay[x].text = DataStorage.dragonsForMinigamesNames[x];
            // Set on the last slot so Update only starts ranking once every array entry exists.
            if (x == 5)
            {
                allDragonsInstantiated = true;
            }
        }

        // The player's own name and stamina bar are hidden above the dragon, because the main
        // panel shows the player's stamina instead.
        aIDragonNameDisplay[2].text = string.Empty;
        aIStaminaSliderGO[2].SetActive(false);

        if (DataStorage.staminaSpecialBoost || DataStorage.speedSpecialBoost)
        {
            specialBoostPanel.SetActive(true);
        }
        else
        {
            specialBoostPanel.SetActive(false);
        }
        // Boost time is in whole seconds shown as MM:SS, so 125 shows "02:05".
        specialBoostTimer.text = (DataStorage.specialBoostTimer / 60).ToString("00") + ":" + (DataStorage.specialBoostTimer % 60).ToString("00");

        // Dragon type 2 keeps its effect parent under an extra CorrectionAnim node, so the lookup
        // path differs.
        if (aIDragonType[2] == 2)
        {
            DataStorage.boostEffectParent = GameObject.Find("PlayerDragon/CorrectionAnim/CG/BoostEffectParent");
        }
        else
        {
            DataStorage.boostEffectParent = GameObject.Find("PlayerDragon/CG/BoostEffectParent");
            
        }

        // Speed boost takes priority when both boost flags are set, since only one icon and effect
        // is shown.
        if (DataStorage.speedSpecialBoost)
        {
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/SpeedBoostIcon");
            specialBoostTitle.text = "SPEED BOOST";

            EnableSpeedBoostEffect();
        }
        else if (DataStorage.staminaSpecialBoost)
        {
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/StaminaBoostIcon");
            specialBoostTitle.text = "STAMINA BOOST";

            EnableStaminaBoostEffect();
        }
    }

    /// <summary>
    /// Replaces any existing boost particle with the stamina effect, attached under the player's
    /// effect parent so it follows the dragon. The parent must have been found in
    /// InstantiateDragons first.
    /// </summary>
    void EnableStaminaBoostEffect()
    {
        if(DataStorage.boostEffectParticle != null)
        {
            Destroy(DataStorage.boostEffectParticle);
        }
        DataStorage.boostEffectParticle = (GameObject)Instantiate(Resources.Load("Particles/BoostEffects/Stamina-BoostEffect", typeof(GameObject)), DataStorage.boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270, 0, 0)));
        DataStorage.boostEffectParticle.transform.parent = DataStorage.boostEffectParent.transform;

        Debug.Log("PARTICLE " + DataStorage.boostEffectParticle.name);
    }
    /// <summary>
    /// Speed-boost counterpart of EnableStaminaBoostEffect, with the same replace-and-parent steps.
    /// </summary>
    void EnableSpeedBoostEffect()
    {
        if (DataStorage.boostEffectParticle != null)
        {
            Destroy(DataStorage.boostEffectParticle);
        }
        DataStorage.boostEffectParticle = (GameObject)Instantiate(Resources.Load("Particles/BoostEffects/Speed-BoostEffect", typeof(GameObject)), DataStorage.boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270,0,0)));
        DataStorage.boostEffectParticle.transform.parent = DataStorage.boostEffectParent.transform;

        Debug.Log("PARTICLE " + DataStorage.boostEffectParticle.name);
    }

    /// <summary>
    /// Every frame after spawning it updates rankings and the player's place label until all six
    /// have finished. It consumes the two static flags, replays finish animations and place labels
    /// for placed dragons, and steers flyers.
    /// </summary>
    void Update()
    {
        if (allDragonsInstantiated && dragonsOnReachedGoal < 6)
        {
            // Runs the finish detection and race-order update, which give out places as dragons
            // arrive.
            CalculateDragonDistanceToGoal();

            if (dragonWonPlace[2] == -1)
            {
                playerCoinsCollected.text = DataStorage.coinsCollectedOnThisRound.ToString();

                for (int x = 0; x < 6; x++)
                {
                    // Compares the player's distance to goal x with the x-th sorted distance. The
                    // player's place becomes 1 + x for the last slot that matches.
                    if (dragonGoalsGO[x].transform.position.z - minigameInstantiatedDragons[2].transform.position.z == dragonsDistanceToGoal[x])
                    {
                        playerDragonPlace = 1 + x;
                    }
                }
                // Places 1–2, 3–4 and 5–6 each get their own colour in the label.
                if(playerDragonPlace <= 2)
                {
                    yourDragonPositionPlace.text ="<color=#1A8DFFFF>"+ playerDragonPlace.ToString() + "</color> / 6";
                }
                else if (playerDragonPlace <= 4)
                {
                    yourDragonPositionPlace.text = "<color=#FCFF1AFF>" + playerDragonPlace.ToString() + "</color> / 6";
                }
                else if (playerDragonPlace <= 6)
                {
                    yourDragonPositionPlace.text = "<color=#FF1A1AFF>" + playerDragonPlace.ToString() + "</color> / 6";
                }
            }
            else
            {
                // Once the player has finished, the label is set one last time from the real
                // finishing place, then frozen.
                if (!stopPlayerDragonUpdates)
                {
                    stopPlayerDragonUpdates = true;
                    playerDragonPlace = dragonWonPlace[2];
                    if (playerDragonPlace <= 2)
                    {
                        yourDragonPositionPlace.text = "<color=#1A8DFFFF>" + playerDragonPlace.ToString() + "</color> / 6";
                    }
                    else if (playerDragonPlace <= 4)
                    {
                        yourDragonPositionPlace.text = "<color=#FCFF1AFF>" + playerDragonPlace.ToString() + "</color> / 6";
                    }
                    else if (playerDragonPlace <= 6)
                    {
                        yourDragonPositionPlace.text = "<color=#FF1A1AFF>" + playerDragonPlace.ToString() + "</color> / 6";
                    }
                }
            }
        }

        // Static flags set outside this class are polled here and cleared by the methods they
        // trigger, so each runs once per setting.
        if (cameraAnimationFinished) { StartRaceCountdown(); }

        if (setDragonWonPlaces) { SetDragonRacePlaces(); }

        if (allDragonsInstantiated)
        {
            for (int i = 0; i < 6; i++)
            {
                if (dragonWonPlace[i] != -1)
                {
                    // Finished dragons in the top three repeat action 101 and the rest repeat
                    // action 102, re-applied every frame.
                    if(dragonWonPlace[i] <= 3)
                    {
                        dragonAnimalScript[i].SetAction(101);
                    }
                    else if(dragonWonPlace[i] > 3)
                    {
                        dragonAnimalScript[i].SetAction(102);
                    }


                    // Place numbers over each placed dragon appear only after EnableSecondCamera,
                    // using the same colour bands as the player's label.
                    if (displayDragonPlaces)
                    {
                        if (dragonWonPlace[i] <= 2)
                        {
                            aIDragonPlaceOnRaceDisplay[i].text = "<color=#1A8DFFFF>" + dragonWonPlace[i].ToString() + "</color>";
                        }
                        else if (dragonWonPlace[i] <= 4)
                        {
                            aIDragonPlaceOnRaceDisplay[i].text = "<color=#FCFF1AFF>" + dragonWonPlace[i].ToString() + "</color>";
                        }
                        else if (dragonWonPlace[i] <= 6)
                        {
                            aIDragonPlaceOnRaceDisplay[i].text = "<color=#FF1A1AFF>" + dragonWonPlace[i].ToString() + "</color>";
                        }
                    }
                }
            }
        }

        // Altitude steering applies only to flying races and only after the start signal.
        if (raceItsStarted && flyMinigame) { CalculateDragonHeight(); }
    }

    /// <summary>
    /// Each frame, recomputes each dragon's z distance to its goal and sorts the list ascending. A
    /// dragon within 0.5 units is placed in arrival order, given the place prize and finish time,
    /// and has its input turned off. It then rebuilds the race order by matching each dragon's
    /// distance to a sorted slot.
    /// </summary>
    void CalculateDragonDistanceToGoal()
    {
        for (int z = 0; z < 6; z++)
        {
            // Overwrites the list by spawn index before sorting. Positions only stay meaningful
            // within this frame.
            dragonsDistanceToGoal[z] = dragonGoalsGO[z].transform.position.z - minigameInstantiatedDragons[z].transform.position.z;
        }

        dragonsDistanceToGoal.Sort();
        // Marks sorted slots already used, so two dragons with equal distances get different slots
        // instead of both taking the first match.
        bool[] placeTaken = new bool[6];

        for (int x = 0; x < 6; x++)
        {

            // Finish window is under 0.5 units of z distance. An overshoot is negative, so it also
            // counts.
            if (dragonGoalsGO[x].transform.position.z - minigameInstantiatedDragons[x].transform.position.z < 0.5f)
            {
                if (dragonWonPlace[x] == -1)
                {
                    if(x == 2)
                    {
                        playerMinutes = minutes;
                        playerSeconds = seconds;
                        playerMiliseconds = miliSeconds;
                        // The player's finish time is frozen, and the remaining limit is cut to 3
                        // seconds for the AI dragons.
                        timeLeftSecondsAmount = 3;
                    }

                    dragonsOnReachedGoal++;
                    // The counter is incremented first, so the first arrival gets place 1. Two
                    // dragons crossing in the same frame are ordered by spawn slot.
                    dragonWonPlace[x] = dragonsOnReachedGoal;

                    if (flyMinigame)
                    {
                        // In flying races the finisher is snapped onto its goal so it does not
                        // drift on in the air.
                        minigameInstantiatedDragons[x].transform.position = dragonGoalsGO[x].transform.position;
                        minigameInstantiatedDragons[x].transform.rotation = dragonGoalsGO[x].transform.rotation;
                    }

                    // Only the first three arrivals get a place prize here. Coins picked up on the
                    // track are added later in MoveDragonsToGoal.
                    if (dragonsOnReachedGoal == 1)
                    {
                        coinsCollectedByDragon[x] = firstCoinsPrize;
                        crystalsCollectedByDragon[x] = firstCrystalsPrize;
                    }
                    else if (dragonsOnReachedGoal == 2)
                    {
                        coinsCollectedByDragon[x] = secondCoinsPrize;
                        crystalsCollectedByDragon[x] = secondCrystalPrize;
                    }
                    else if (dragonsOnReachedGoal == 3)
                    {
                        coinsCollectedByDragon[x] = thirdCoinsPrize;
                        crystalsCollectedByDragon[x] = thirdCrystalPrize;
                    }
                    // All three fields are zero-padded to two digits, so 1 min 5 s 7 hundredths
                    // becomes "01:05:07".
                    dragonFinishTime[x] = minutes.ToString("00") + ":" + seconds.ToString("00") + ":" + miliSeconds.ToString("00");

                    //SET THESE DRAGONS TO ACT 101 OR 102
                    if (dragonWonPlace[x] <= 3)
                    {
                        dragonAnimalScript[x].ActionID = 101;
                        // The podium list is indexed by place minus one.
                        dragonFirstPlacesWiners[dragonWonPlace[x] - 1] = minigameInstantiatedDragons[x];
                    }
                    else if (dragonWonPlace[x] > 3)
                    {
                        dragonAnimalScript[x].ActionID = 102;
                    }
                }
                // Input stays off for as long as the dragon is in the window, and this runs every
                // frame.
                dragonMovementScript[x].enabled = false;

                if (x == 2)
                {
                    // The player crossing hides the countdown text and mobile controls and shows
                    // the goal image.
                    gameStageTxt.text = string.Empty;
                    goalImageGO.SetActive(true);

                    mobileControllerPanel.SetActive(false);

                    yourDragonPositionPlace.enabled = false;
                }
                else
                {
                    aIStaminaSliderGO[x].SetActive(false);
                }
            }
            else
            {
                if(x == 2)
                {
                    // While still racing, the player's speed is updated every frame from the boost
                    // input and remaining stamina.
                    ChangePlayerBoostStatus();
                }
            }

            //FIND TIME WINNERS POSITIONS
            for (int y = 0; y < 6; y++)
            {
                // Exact float equality works here because both sides are computed the same way in
                // the same frame, and the break stops a dragon filling two slots.
                if (!placeTaken[y] && dragonGoalsGO[x].transform.position.z - minigameInstantiatedDragons[x].transform.position.z == dragonsDistanceToGoal[y])
                {
                    dragonsOnRaceOrdered[y] = minigameInstantiatedDragons[x];
                    placeTaken[y] = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Spawns a display copy of each dragon by type, three units apart along x. Each copy's camera
    /// draws into that slot's render texture, and the results panel shows those textures.
    /// </summary>
    void InstantiateRenderedDragons()
    {
        for (int z = 0; z < 6; z++)
        {
            // Only types 0, 1 and 2 have a display prefab here.
            if (aIDragonType[z] == 0)
            {
                minigameRenderedDragons[z] = Instantiate(Resources.Load("Prefabs/Dragons/MinigamesRendered/Tiger")) as GameObject;
            }
            else if (aIDragonType[z] == 1)
            {
                minigameRenderedDragons[z] = Instantiate(Resources.Load("Prefabs/Dragons/MinigamesRendered/Sea")) as GameObject;
            }
            else if (aIDragonType[z] == 2)
            {
                minigameRenderedDragons[z] = Instantiate(Resources.Load("Prefabs/Dragons/MinigamesRendered/Mouse")) as GameObject;
            }
            minigameRenderedDragons[z].transform.name = "RenderedDragon_" + z;
            GameObject renderedDragonCamera = GameObject.Find(minigameRenderedDragons[z].transform.name + "/RenderedCameraPlace");
            // The camera is found through the copy's new name, so the renaming line above must
            // come first.
            renderedDragonCamera.GetComponent<Camera>().targetTexture = renderedDragonImage[z];

            minigameRenderedDragons[z].transform.position = new Vector3(renderedSwpanPlace.transform.position.x + (z * 3), renderedSwpanPlace.transform.position.y, renderedSwpanPlace.transform.position.z);
            SetMinigameDragonsColors.instantiatedRenderedDragon[z] = minigameRenderedDragons[z];
            SetMinigameDragonsColors.assigRenderDragonColors = true;
        }
    }

    /// <summary>
    /// Releases movement and starts the AI dragons (flying if needed). It sets the stamina
    /// thresholds, starts once-per-second stamina draining and flags the race as running.
    /// </summary>
    void StartDragonRace()
    {
        // The list is sorted by now, so index 0 is the smallest start distance. A shortest
        // distance of 200 gives a threshold of 20.
        backUpDistanceForStamina = dragonsDistanceToGoal[0] * 0.1f;
        DataStorage.freezeDragonMovement = false;

        for (int x = 0; x < 6; x++)
        {
            // Cast to int truncates, so 73 stamina gives a floor of 10.
            backUpStaminaAmount[x] = (int)(aIStaminaPoints[x] * 0.15f);

            if (x != 2)
            {
                dragonMovementScript[x].startMinigameDragonMovement = true;
                if (flyMinigame)
                {
                    dragonAnimalScript[x].Fly = true;
                }
            }
            if (flyMinigame)
            {
                // In flying races camera-relative input is turned off for every dragon, the player
                // included.
                dragonMovementScript[x].cameraBaseInput = false;
            }
        }

        InvokeRepeating("StaminaReducer", 0f, 1f);
        raceItsStarted = true;
    }

    /// <summary>
    /// In flying races it keeps unfinished AI dragons between heights 3.3 and 4.5 by setting Jump
    /// to rise and Down to descend, and turns them toward their goal. Within 3 units it ends
    /// flight. Any unfinished dragon that drops below -2 is put back 5 units above its start point.
    /// </summary>
    void CalculateDragonHeight()
    {
        for (int z = 0; z < 6; z++)
        {
            if (dragonWonPlace[z] == -1)
            {
                if (z != 2)
                {
                    // Beyond 3 units from the goal the dragon is steered. Closer than that, Jump
                    // and Fly are cleared so it lands to finish.
                    if (dragonGoalsGO[z].transform.position.z - minigameInstantiatedDragons[z].transform.position.z >= 3f)
                    {
                        // Between 3.3 and 4.5 both flags are false, so the dragon holds its
                        // height.
                        if (minigameInstantiatedDragons[z].transform.position.y <= 3.3)
                        {
                            dragonAnimalScript[z].Jump = true;
                        }
                        else
                        {
                            dragonAnimalScript[z].Jump = false;
                        }

                        if (minigameInstantiatedDragons[z].transform.position.y >= 4.5)
                        {
                            dragonAnimalScript[z].Down = true;
                        }
                        else
                        {
                            dragonAnimalScript[z].Down = false;
                        }
                        // Pointing each AI flyer straight at its goal every frame keeps it on
                        // course without path following.
                        minigameInstantiatedDragons[z].transform.LookAt(dragonGoalsGO[z].transform);
                    }
                    else
                    {
                        dragonAnimalScript[z].Jump = false;
                        dragonAnimalScript[z].Fly = false;
                    }
                }

                // Checked for the player as well as AI dragons while still racing.
                if (minigameInstantiatedDragons[z].transform.position.y < -2f)
                {
                    minigameInstantiatedDragons[z].transform.position = new Vector3(dragonInstantiatePlace[z].transform.position.x, dragonInstantiatePlace[z].transform.position.y + 5, dragonInstantiatePlace[z].transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Called once from Update when the camera flag is set. It clears the flag and sets the stage
    /// so SecondsTimer shows 3 next.
    /// </summary>
    void StartRaceCountdown()
    {
        cameraAnimationFinished = false;
        gameStage = 3;
    }

    /// <summary>
    /// Called every second during the race. It drains stamina and picks each dragon's speed: AI
    /// dragons boost while stamina lasts, but go to medium speed once they reach their 15% floor
    /// while still far from the goal. The player drains by boost state, and at zero stamina is
    /// forced to the slowest speed. Sliders and the stamina text are updated after.
    /// </summary>
    void StaminaReducer()
    {
        for (int index = 0; index < 6; index++)
        {
            if (index == 2)
            {
                // After the player finishes, their stamina is frozen.
                if (dragonWonPlace[2] == -1)
                {
                    // Checks the DataStorage copy, which lags the array by one tick because it is
                    // written at the end.
                    if (DataStorage.dragonActualStaminaPoints > 0)
                    {
                        if (DataStorage.isDragonBoosted)
                        {
                            aIStaminaPoints[2] -= 2;
                        }
                        else
                        {
                            aIStaminaPoints[2]--;
                        }
                    }
                    else
                    {
                        // Empty stamina ends any boost and drops the player to speed 1.
                        DataStorage.isDragonBoosted = false;
                        aIDragonBoosted[2] = false;
                        aIStaminaPoints[2] = 0;
                        ChangeSpeed(2, 1);
                    }

                    // Boosting drains 2, so 1 point left would go to -1. It is clamped to 0.
                    if (aIStaminaPoints[2] < 0) { aIStaminaPoints[2] = 0; }

                    DataStorage.dragonActualStaminaPoints = aIStaminaPoints[2];
                }
            }
            else
            {
                // AI drain keeps going even after finishing, because this branch does not check
                // dragonWonPlace.
                if (aIStaminaPoints[index] > 0)
                {
                    if (aIDragonBoosted[index])
                    {
                        aIStaminaPoints[index] -= 2;
                    }
                    else
                    {
                        aIStaminaPoints[index]--;
                    }

                    // With 100 stamina (floor 15) and a threshold of 20, a dragon down to 15
                    // stamina that is still 50 units away drops to speed 2. Once it is within 20
                    // units it boosts again while stamina lasts.
                    if (backUpStaminaAmount[index] >= aIStaminaPoints[index] && dragonGoalsGO[index].transform.position.z - minigameInstantiatedDragons[index].transform.position.z > backUpDistanceForStamina)
                    {
                        aIDragonBoosted[index] = false;
                        ChangeSpeed(index, 2);
                    }
                    else if (aIStaminaPoints[index] > 0)
                    {
                        aIDragonBoosted[index] = true;
                        ChangeSpeed(index, 3);
                    }
                    else if (aIStaminaPoints[index] <= 0)
                    {
                        aIDragonBoosted[index] = false;
                        ChangeSpeed(index, 1);
                    }
                }
                else
                {
                    aIStaminaPoints[index] = 0;
                    aIDragonBoosted[index] = false;
                    ChangeSpeed(index, 1);
                }
                aIStaminaSlider[index].value = aIStaminaPoints[index];
            }
        }

        // With the stamina boost, the text shows the base value and the bonus separately, for
        // example "Stamina 64 / 73 + 7".
        if (!DataStorage.staminaSpecialBoost)
        {
            playerStaminaPointsDisplay.text = "Stamina " + aIStaminaPoints[2] + " / " + playerDragonStaminaSlider.maxValue;
        }
        else
        {
            playerStaminaPointsDisplay.text = "Stamina " + aIStaminaPoints[2] + " / " + staminaBackupAmount + " + <color=#1A8DFFFF>" + Mathf.RoundToInt(tempStaminaBoost) + "</color>";
        }
        playerDragonStaminaSlider.value = aIStaminaPoints[2];
    }

    /// <summary>
    /// Ticks every second from Start. It shows the countdown numbers when gameStage is positive,
    /// shows GO, sets up the player's stamina bar and starts the race at 0, then clears the text
    /// and stops itself at -1.
    /// </summary>
    void SecondsTimer()
    {
        if (gameStage > 0)
        {
            gameStageTxt.text = gameStage.ToString();
            // The mobile controls appear with the first countdown number, and only in the mobile
            // version.
            if (gameStage == 3)
            {
                mobileControllerPanel.SetActive(DataStorage.mobileVersion);
            }
        }
        else if (gameStage == 0)
        {
            // Starts the player flying in flying races. AI dragons are set flying in
            // StartDragonRace.
            gameStageTxt.text = "<color=#FFD800FF>GO</color>";
            if (flyMinigame)
            {
                dragonAnimalScript[2].Fly = true;
            }
            mainMinigamePanel.SetActive(true);
            // The player's stamina UI is found only now, after its panel is turned on, because
            // GameObject.Find skips inactive objects.
            playerDragonStaminaSlider = GameObject.Find("PlayerDragonStaminaSlider").GetComponent<Slider>();
            playerStaminaPointsDisplay = GameObject.Find("PlayerStaminaPoints").GetComponent<Text>();
            playerDragonStaminaSlider.maxValue = aIStaminaPoints[2];
            playerDragonStaminaSlider.value = aIStaminaPoints[2];
            playerStaminaPointsDisplay.text = "Stamina " + aIStaminaPoints[2] + " / " + playerDragonStaminaSlider.maxValue;
            StartDragonRace();
            // Ticks every 0.01 s of game time, driving the race clock and the time limit.
            InvokeRepeating("MilisecondsTimer", 0f, 0.01f);
        }
        else if (gameStage == -1)
        {
            gameStageTxt.text = string.Empty;
            CancelInvoke("SecondsTimer");
        }
        gameStage--;
    }

    /// <summary>
    /// Advances the race clock in hundredths and counts down the limit. When the limit has passed
    /// it stops the race, places unfinished dragons by current order and moves everyone to the
    /// goal. It also ends the race once all six have finished, and refreshes the countdown and
    /// boost timer text.
    /// </summary>
    public void MilisecondsTimer()
    {
        miliSeconds++;
        timeLeftMiliSecondsAmount--;

        // The limit counts down to -1, so with a limit of 60 the race ends about 61 seconds after
        // GO.
        if (timeLeftSecondsAmount == -1)
        {
            CancelInvoke("StaminaReducer");
            CancelInvoke("MilisecondsTimer");

            timeLeftSecondsAmount = 0;
            timeLeftMiliSecondsAmount = 0;

            // A player who did not reach the goal keeps the time of the stop. That player's finish
            // time stays empty, so no record is saved.
            if (dragonWonPlace[2] == -1)
            {
                playerMinutes = minutes;
                playerSeconds = seconds;
                playerMiliseconds = miliSeconds;

                yourDragonPositionPlace.text = string.Empty;
            }

            // Unfinished dragons get places from their position in the race order. Dragons that
            // already finished keep the places they earned.
            for (int x = 0; x < 6; x++)
            {
                if (dragonWonPlace[x] == -1)
                {
                    for (int y = 0; y < 6; y++)
                    {
                        // Matching is by object name, which is unique per slot (PlayerDragon or
                        // MiniGameDragon_ plus the slot number).
                        if (minigameInstantiatedDragons[x].name == dragonsOnRaceOrdered[y].name)
                        {
                            dragonWonPlace[x] = y + 1;

                            if(dragonWonPlace[2] == -1)
                            {
                                dragonFinishTime[x] = string.Empty;
                            }
                            if (dragonWonPlace[x] == 1)
                            {
                                coinsCollectedByDragon[x] = firstCoinsPrize;
                                crystalsCollectedByDragon[x] = firstCrystalsPrize;
                            }
                            else if (dragonWonPlace[x] == 2)
                            {
                                coinsCollectedByDragon[x] = secondCoinsPrize;
                                crystalsCollectedByDragon[x] = secondCrystalPrize;
                            }
                            else if (dragonWonPlace[x] == 3)
                            {
                                coinsCollectedByDragon[x] = thirdCoinsPrize;
                                crystalsCollectedByDragon[x] = thirdCrystalPrize;
                            }
                        }
                    }
                }
            }

            // When all six have already crossed, the check further down moves them instead.
            if (dragonsOnReachedGoal != 6)
            {
                MoveDragonsToGoal();
            }
        }
        else if (timeLeftMiliSecondsAmount <= 0)
        {
            // Wraps the hundredths display to 99 and takes one whole second off the limit.
            timeLeftMiliSecondsAmount = 99;
            timeLeftSecondsAmount--;
        }

        // A second passes once 100 hundredths have counted up, so 100 × 10 = 1000.
        if (miliSeconds * 10 >= 1000)
        {
            seconds++;
            miliSeconds = 0;
        }
        if (seconds >= 60)
        {
            seconds = 0;
            minutes++;
        }

        // All six crossed, so the clock stops and the dragons are moved to the goal.
        if (dragonsOnReachedGoal == 6)
        {
            CancelInvoke("MilisecondsTimer");
            MoveDragonsToGoal();
        }

        // The countdown display freezes when the player finishes.
        if (dragonWonPlace[2] == -1)
        {
            timeLeftDisplay.text = "00:" + timeLeftSecondsAmount.ToString("00") + ":" + timeLeftMiliSecondsAmount.ToString("00");
        }

        // Boost time is kept in DataStorage and only shown here, in MM:SS.
        if (specialBoostPanel.activeSelf)
        {
            specialBoostTimer.text = (DataStorage.specialBoostTimer / 60).ToString("00") + ":" + (DataStorage.specialBoostTimer % 60).ToString("00");
        }
    }

    /// <summary>
    /// Ends the race on screen. It hides controls and coins, turns off every dragon's input, puts
    /// each placed dragon on its goal with movement flags cleared, and sets all rotations to the
    /// goals'. It records the top three, adds picked-up coins to each prize and stores each place
    /// on the dragon, then switches cameras after 0.5 s.
    /// </summary>
    void MoveDragonsToGoal()
    {
        Debug.Log("MOVE TO GOAL");
        mobileControllerPanel.SetActive(false);
        coinPath.SetActive(false);

        for (int x = 0; x < 6; x++)
        {
            dragonMovementScript[x].enabled = false;
            for (int y = 0; y < 6; y++)
            {
                // Only dragons with a place 1 to 6 are repositioned. Every dragon gets the goal
                // rotation below.
                if (dragonWonPlace[x] == y + 1)
                {
                    minigameInstantiatedDragons[x].transform.position = dragonGoalsGO[x].transform.position;
                    dragonAnimalScript[x].Jump = false;
                    dragonAnimalScript[x].Fly = false;
                    dragonAnimalScript[x].swim = false;
                }
            }
            minigameInstantiatedDragons[x].transform.rotation = dragonGoalsGO[x].transform.rotation;
        }

        for (int b = 0; b < 6; b++)
        {
            // Places 1 to 3 become podium entries, indexed by place minus one.
            if (dragonWonPlace[b] <= 3)
            {
                dragonFirstPlacesWiners[dragonWonPlace[b] - 1] = minigameInstantiatedDragons[b];
            }

            // Coins picked up on the track, tracked by each dragon's info component, are added to
            // the place prize.
            coinsCollectedByDragon[b] += minigameInstantiatedDragons[b].GetComponent<MinigameDragonInfo>().coinsCollected;
            // The results panel later orders its rows by this stored place.
            minigameInstantiatedDragons[b].GetComponent<MinigameDragonInfo>().dragonPlaceOnRace = dragonWonPlace[b];
        }

        Invoke("EnableSecondCamera", 0.5f);
    }

    /// <summary>
    /// Shows the finish view. Forcing the finish count to 6 stops Update's ranking, and the
    /// player's place is fixed, the name labels are cleared and the place labels over dragons are
    /// turned on.
    /// </summary>
    void EnableSecondCamera()
    {
        dragonsOnReachedGoal = 6;
        yourDragonPositionPlace.enabled = false;
        coinPath.SetActive(false);
        secondCamera.SetActive(true);
        playerDragonPlace = dragonWonPlace[2];

        for (int x = 0; x < 6; x++)
        {
            aIDragonNameDisplay[x].text = string.Empty;
        }

        displayDragonPlaces = true;
    }

    /// <summary>
    /// Sets up the podium scene. It spawns the display dragons, swaps to the final camera, moves
    /// the top three onto the podium positions, clears labels and opens the results panel one
    /// second later.
    /// </summary>
    void SetDragonRacePlaces()
    {
        InstantiateRenderedDragons();
        // Cleared at once so Update does not run this again next frame.
        setDragonWonPlaces = false;

        mainMinigamePanel.SetActive(false);

        placesForWiners.SetActive(true);
        secondCamera.SetActive(false);
        finalCamera.SetActive(true);

        // Needs all three podium entries, which MoveDragonsToGoal fills from the places.
        for (int x = 0; x < 3; x++)
        {
            dragonFirstPlacesWiners[x].transform.position = dragonWonPlacesPositions[x].transform.position;
            aIDragonPlaceOnRaceDisplay[x].text = string.Empty;
        }


        gameStageTxt.text = string.Empty;
        Invoke("DisplayFinishRacePanel", 1f);
    }

    /// <summary>
    /// Builds the results screen. It compares the player's time with the personal and global
    /// records, sets mood, daily task and win counters by place, fills the six result rows by
    /// place, raises the save flags, and credits the player's coins and crystals. The continue
    /// button appears 3 s later.
    /// </summary>
    void DisplayFinishRacePanel()
    {
        finishRacePanel.SetActive(true);
        // Reset before the place check so only a first place marks the game as won.
        DatabaseManager.minigameWasWon = false;
        gameStageTxt.text = string.Empty;
        continueButton.SetActive(false);
        Invoke("DisplayFinishButton", 3f);
        rewardPanel.SetActive(false);

        //A PLAYER WHO DIDN'T REACH THE GOAL HAS NO TIME TO SAVE
        if (string.IsNullOrEmpty(dragonFinishTime[2]))
        {
            newPersonalRecordPanel.SetActive(false);
        }
        else if (int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(0, 2)) == 30)
        {
            // Record strings are "MM:SS:hh", read at offsets 0, 3 and 6. Minutes of 30 mean no
            // record yet, so any finished time becomes the first record.
            SetInfoNewPersonalRecord();
        }
        else if (playerMinutes < int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(0, 2)))
        {
            SetInfoNewPersonalRecord();
        }
        else if (playerMinutes <= int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(0, 2)) && playerSeconds < int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(3, 2)))
        {
            // Example: a record "01:05:40" against 1 min 4 s 99 hundredths. Minutes are not lower,
            // but seconds 4 < 5, so it is a new record.
            SetInfoNewPersonalRecord();
        }
        else if (playerMinutes <= int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(0, 2))
            && playerSeconds <= int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(3, 2))
            && playerMiliseconds < int.Parse(DataStorage.userMinigamesRecordTimes[minigameID].Substring(6, 2)))
        {
            // Needs minutes and seconds no higher than the record's and fewer hundredths.
            SetInfoNewPersonalRecord();
        }
        else
        {
            newPersonalRecordPanel.SetActive(false);
        }

        if (string.IsNullOrEmpty(dragonFinishTime[2]))
        {
            newGlobalRecordPanel.SetActive(false);
        }
        else if (int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(0, 2)) == 30)
        {
            // Same checks against the global record. A new global record also adds its prize to
            // the player before the coins are credited below.
            SetPrizeForNewGlobalRecord();
        }
        else if (playerMinutes < int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(0, 2)))
        {
            SetPrizeForNewGlobalRecord();
        }
        else if (playerMinutes <= int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(0, 2)) && playerSeconds < int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(3, 2)))
        {
            SetPrizeForNewGlobalRecord();
        }
        else if (playerMinutes <= int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(0, 2))
            && playerSeconds <= int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(3, 2))
            && playerMiliseconds < int.Parse(DataStorage.globalMinigamesRecordTimes[minigameID].Substring(6, 2)))
        {
            SetPrizeForNewGlobalRecord();
        }
        else
        {
            newGlobalRecordPanel.SetActive(false);
        }

        // Place 1 changes mood by +20, place 2 by +10, place 3 by +5, and anything else by -5.
        if (dragonWonPlace[2] == 1)
        {
            racePositionReached.text = "YOU WON THE 1st PLACE";
            DataStorage.dragonMood += 20;
            DataStorage.minigamesWonAmount++;
            DatabaseManager.minigameWasWon = true;

            //SET DAILY TASKS

            if(DataStorage.minigameSelectedID == 0)
            {
                // Minigame selections 0, 1 and 2 each advance their own daily task counter (4, 5
                // and 6) and flag it for the database manager.
                DataStorage.dailyTasksProgress[4]++;
                DatabaseManager.dailyTaskToUpdateID = 4;
                DatabaseManager.updateDailyTaskProgress = true;
            }
            else if(DataStorage.minigameSelectedID == 1)
            {
                DataStorage.dailyTasksProgress[5]++;
                DatabaseManager.dailyTaskToUpdateID = 5;
                DatabaseManager.updateDailyTaskProgress = true;
            }
            else if (DataStorage.minigameSelectedID == 2)
            {
                DataStorage.dailyTasksProgress[6]++;
                DatabaseManager.dailyTaskToUpdateID = 6;
                DatabaseManager.updateDailyTaskProgress = true;
            }

        }
        else if (dragonWonPlace[2] == 2)
        {
            racePositionReached.text = "YOU WON THE 2nd PLACE";
            DataStorage.dragonMood += 10;
        }
        else if (dragonWonPlace[2] == 3)
        {
            racePositionReached.text = "YOU WON THE 3rd PLACE";
            DataStorage.dragonMood += 5;
        }
        else
        {
            racePositionReached.text = "NICE TRY";
            DataStorage.dragonMood -= 5;
        }

        // Hunger drops by 2 for every race, whatever the place.
        DataStorage.dragonHunger -= 2f;
        DragonMood.updateMoodPoints = true;

        // Rows are indexed by place minus one. Each dragon fills the row matching the place stored
        // on its info component.
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 6; y++)
            {
                if (minigameInstantiatedDragons[x].GetComponent<MinigameDragonInfo>().dragonPlaceOnRace == y + 1)
                {
                    rewardDragonName[y].text = DataStorage.dragonsForMinigamesNames[x];
                    rewardTimeOnRace[y].text = dragonFinishTime[x];
                    rewardAllDragonCoinsAmount[y].text = ("+" + coinsCollectedByDragon[x].ToString());
                    rewardRenderedImageDragon[y].texture = renderedDragonImage[x];
                    rewardAllDragonsCrystalAmounts[y].text = "+" + crystalsCollectedByDragon[x];

                    // The crystal column is shown only for the first three rows.
                    if (y <= 2)
                    {
                        DragonCrystalRewardPanel[y].SetActive(true);
                    }
                }
            }
        }

        DataStorage.minigamesPlayedAmount++;

        // The database manager is only flagged here. Records were already written to DataStorage
        // by the record methods above.
        databaseManagerScript.saveMinigameResults = true;
        databaseManagerScript.saveUserMinigameResults = true;
        DatabaseManager.incrementUserProfileAmount = true;
        DatabaseManager.profileAmountIDToIncrement = 0;

        // Credited after the record checks, so a global-record prize added to
        // coinsCollectedByDragon[2] is included.
        DataStorage.userCoins += coinsCollectedByDragon[2];

        // Each of minigame IDs 0, 1 and 2 credits its own crystal slot. Other IDs credit no
        // crystals.
        if (minigameID == 0) { DataStorage.crystalAmount[6] += crystalsCollectedByDragon[2]; }
        else if (minigameID == 1) { DataStorage.crystalAmount[9] += crystalsCollectedByDragon[2]; }
        else if (minigameID == 2) { DataStorage.crystalAmount[0] += crystalsCollectedByDragon[2]; }
    }

    /// <summary>
    /// Stores the player's frozen time as the new personal record in the same padded MM:SS:hh form,
    /// and flags it for saving.
    /// </summary>
    void SetInfoNewPersonalRecord()
    {
        newPersonalRecordPanel.SetActive(true);

        DataStorage.userMinigamesRecordTimes[minigameID] = playerMinutes.ToString("00") + ":" + playerSeconds.ToString("00") + ":" + playerMiliseconds.ToString("00");
        databaseManagerScript.savePersonalGameTime = true;
    }

    /// <summary>
    /// Shows the matching crystal sprite and the global-record panel, stores the player's time as
    /// the new global record, and adds the record prizes to the player's coin and crystal totals.
    /// </summary>
    void SetPrizeForNewGlobalRecord()
    {
        if (minigameID == 0)
        {
            rewardCrystalImage.sprite = Resources.Load<Sprite>(DataStorage.crystalsImagePath + "Run Crystal");
        }
        else if (minigameID == 1)
        {
            rewardCrystalImage.sprite = Resources.Load<Sprite>(DataStorage.crystalsImagePath + "Swim Crystal");
        }
        else if(minigameID == 2)
        {
            rewardCrystalImage.sprite = Resources.Load<Sprite>(DataStorage.crystalsImagePath + "Fly Crystal");
        }

        newGlobalRecordPanel.SetActive(true);

        DataStorage.globalMinigamesRecordTimes[minigameID] = playerMinutes.ToString("00") + ":" + playerSeconds.ToString("00") + ":" + playerMiliseconds.ToString("00");
        databaseManagerScript.saveGlobalGameTime = true;

        rewardPanel.SetActive(true);
        // These totals feed both the results row and the currency credited at the end of
        // DisplayFinishRacePanel.
        coinsCollectedByDragon[2] += globalRecordCoinsPrize;
        crystalsCollectedByDragon[2] += globalRecordCrystalsPrize;

        rewardPanelCoinsAmount.text = globalRecordCoinsPrize.ToString();
        rewardCrystalAmount.text = globalRecordCrystalsPrize.ToString();
    }

    /// <summary>
    /// Called every frame while the player races. It treats the Animal's Shift as the boost request
    /// when stamina is left, mirrors the result into DataStorage and the boost array, then sets
    /// speed 3 when boosting, 2 when not, or 1 at empty stamina.
    /// </summary>
    public void ChangePlayerBoostStatus()
    {
        if (aIStaminaPoints[2] > 0)
        {
            // Shift is read here and written again by ChangeSpeed, so the state holds across
            // frames.
            DataStorage.isDragonBoosted = dragonAnimalScript[2].Shift;
        }
        else
        {
            DataStorage.isDragonBoosted = false;
        }

        aIDragonBoosted[2] = DataStorage.isDragonBoosted;

        if (DataStorage.isDragonBoosted)
        {
            if (aIStaminaPoints[2] > 0)
            {
                ChangeSpeed(2, 3);
            }
            else if (aIStaminaPoints[2] <= 0)
            {
                aIDragonBoosted[2] = false;
                ChangeSpeed(2, 1);
            }
        }
        else
        {
            if (aIStaminaPoints[2] > 0)
            {
                ChangeSpeed(2, 2);
            }
            else if (aIStaminaPoints[2] <= 0)
            {
                ChangeSpeed(2, 1);
            }
        }
    }

    /// <summary>
    /// Clears all three speed flags, then sets the one for speedID. Shift is true only for speed 3.
    /// Any other ID leaves every speed flag off.
    /// </summary>
    void ChangeSpeed(int dragonId, int speedID)
    {
        dragonAnimalScript[dragonId].Speed3 = false;
        dragonAnimalScript[dragonId].Speed2 = false;
        dragonAnimalScript[dragonId].Speed1 = false;

        if (speedID == 1)
        {
            dragonAnimalScript[dragonId].Speed1 = true;
            dragonAnimalScript[dragonId].Shift = false;
        }
        else if (speedID == 2)
        {
            dragonAnimalScript[dragonId].Speed2 = true;
            dragonAnimalScript[dragonId].Shift = false;
        }
        else if (speedID == 3)
        {
            dragonAnimalScript[dragonId].Speed3 = true;
            dragonAnimalScript[dragonId].Shift = true;
        }
    }

    /// <summary>
    /// Delayed by 3 s from the results panel so the results are shown before the player can leave.
    /// </summary>
    void DisplayFinishButton()
    {
        continueButton.SetActive(true);
    }

    /// <summary>
    /// Time scale is restored first so a paused state does not carry into the main scene. The
    /// actual load is left to the scene loader, which picks up the flag.
    /// </summary>
    public void ClickFinishRaceButton()
    {
        Time.timeScale = 1;
        ScenesLoader.loadMainScene = true;
    }

    /// <summary>
    /// Pausing sets the time scale to 0 and closes settings, so only the pause panel is open.
    /// </summary>
    public void ClickPauseButton()
    {
        Time.timeScale = 0;
        settingsPanel.SetActive(false);
        pausePanel.SetActive(true);
    }

    public void ClosePausePanel()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void ClickSettingsButton()
    {
        settingsPanel.SetActive(true);
    }

    public void ClickCloseSettingsButton()
    {
        settingsPanel.SetActive(false);
    }



    /// <summary>
    /// Applies the slider to every background source with the same percent-of-max formula as Start.
    /// It stores the value for this session and in PlayerPrefs, so later scenes and launches reuse
    /// it.
    /// </summary>
    public void BackgroundAudioSliderChangeValue()
    {
        if(backgroundAudioSource != null)
        {
            for(int i = 0; i < backgroundAudioSource.Length; i++){ backgroundAudioSource[i].volume = (backgroundAudioMaxVolume[i] / 100) * backgroundAudioSlider.value; }
        }

        DataStorage.backgroundAudioSlider = backgroundAudioSlider.value;

        PlayerPrefs.SetFloat("Background Audio Volume", backgroundAudioSlider.value);
    }

    /// <summary>
    /// Sfx counterpart of the background slider handler. Each source is scaled by its own max
    /// percentage.
    /// </summary>
    public void SfxAudioSliderChangeValue()
    {
        for (int i = 0; i < sfxAudioSource.Length; i++)
        {
            sfxAudioSource[i].volume = (sfxAudioMaxVolume[i] / 100) * sfxAudioSlider.value;
        }

        DataStorage.sfxAudioSlider = sfxAudioSlider.value;

        PlayerPrefs.SetFloat("SFX Audio Volume", sfxAudioSlider.value);
    }
}
