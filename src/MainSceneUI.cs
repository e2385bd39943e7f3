/*
 * Runs the main-scene interface of a dragon-raising game: the top stat bars, the dragon info
 * pages, crystal and level-up panels, tree, heart, purchase and connection pop-ups. Update polls
 * static flags on DataStorage, DatabaseManager, DragonNameValidator and this class each frame, and
 * each handler clears its flag so a request is shown once. Backend work is requested by setting
 * DatabaseManager flags rather than by calls, and results return the same way, as with the emerald
 * purchase response read back in Update. Delays and loops use Invoke, InvokeRepeating and
 * CancelInvoke with method names as strings, so renaming those methods silently stops them. The
 * crystal panel and the level-up panel share skillPointsToAdd and timerToAddExp, so a level-up can
 * pause the point animation and resume it on confirm.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneUI : MonoBehaviour
{
    /// <summary>
    /// Filled only by GetDate and used there to build the dragon's birth-date string.
    /// </summary>
    int day;
    int month;
    int year;

    /// <summary>
    /// Scene references. userProfileScript refreshes daily tasks at Start and when the profile
    /// opens. advancedTutorialScript supplies the first minigame tutorial panel.
    /// inventoryItemsScript gives access to the inventory animator and content panel.
    /// </summary>
    public UserProfile userProfileScript;
    public Notifications notificationsScript;
    public InventoryItems inventoryItemsScript;
    public AdvancedTutorial advancedTutorialScript;

    // PANEL TO NAME TA DRAGON
    [Space(10), Header("Dragon Name Panel")]
    public static bool displayNameDragonPanel;
    /// <summary>
    /// Shown by DisplayDragonNamePanel when the static displayNameDragonPanel flag is raised, and
    /// hidden by SetDragonName once the validator accepts the name.
    /// </summary>
    public GameObject dragonNamePanel;
    public InputField dragonNameInput;
    /// <summary>
    /// Indexed by DataStorage.dragonGender; the code clears two entries and then enables the one
    /// for the current gender.
    /// </summary>
    public GameObject[] dragonGenderImage;
    public Button dragonNameContinueButton;
    /// <summary>
    /// While true, Update re-checks the input length every frame to enable or disable the continue
    /// button; it is turned off once the name is accepted.
    /// </summary>
    bool updateDragonNameConfirmButton;
    public GameObject dragonNameErrorDescription;
    /// <summary>
    /// Kept hidden while DataStorage.dragonStage is 0 (see VerifyStartUpPanels) and shown after the
    /// dragon is named.
    /// </summary>
    public GameObject mainUIPanel;

    // PANEL TO DISPLAY DRAGON SMALL STATS ON TOP LEFT CORNER
    [Space(10)]
    public static bool displayDragonStats;
    public Slider dragonHungerSlider;
    /// <summary>
    /// Takes DataStorage.dragonEnergy directly as its value, so its range is expected to match the
    /// 0 to 100 energy scale used elsewhere.
    /// </summary>
    public Slider SliderDragonEnergySlider;
    /// <summary>
    /// Visible only while energy is below 100; its slider and text come from
    /// DataStorage.energyFiveMinutesTimer and DataStorage.energyTimer.
    /// </summary>
    public GameObject dragonEnergyTimerPanel;
    public Slider dragonEnergyTimerSlider;
    public Text dragonEnergyTimerAmount;
    public Text playerCoins;
    public Text playerEmeralds;
    /// <summary>
    /// Sprites for the small mood icon and bar are picked by the same mood thresholds as the info
    /// panel, in DisplayDragonAttributeBars.
    /// </summary>
    public Image dragonMoodImageTop;
    public Image dragonMoodSliderImageTop;
    public Slider dragonMoodSliderTop;

    // PANEL TO DISPLAY DRAGON INFORMATION    
    [Space(10), Header("Dragon Info Panel")]
    bool dragonInfoPanelStatus;
    /// <summary>
    /// The three pages of the info panel; exactly one is active at a time, chosen by
    /// dragonInfoPanelIndex.
    /// </summary>
    public GameObject dragonInfoPanel_1;
    public GameObject dragonInfoPanel_2;
    public GameObject dragonInfoPanel_3;
    /// <summary>
    /// Page index in the range 0 to 2; ChangeDragonProfilePanels wraps it at both ends and opening
    /// the panel resets it to 0.
    /// </summary>
    int dragonInfoPanelIndex;
    /// <summary>
    /// Drives the slide animation through the DisplayDragonPanel bool; the panel object is
    /// deactivated two seconds after the bool is cleared.
    /// </summary>
    public Animator dragonInfoPanelAnimator;
    public GameObject dragonInfoPanel;
    public Text dragonInfoPanelName;
    public GameObject[] dragonInfoPanelGenderIcon;
    /// <summary>
    /// Three heart slots; each open resets all of them to the empty frame and fills the first
    /// DataStorage.dragonLives slots.
    /// </summary>
    public Image[] dragonInfoPanelHeartIcon;
    public Text dragonInfoPanelBirthDate;

    // First PAGE
    public Image dragonInfoPanelFavoriteFoodImage;
    public Text dragonInfoPanelHungerPercentage;
    public Slider dragonInfoPanelHungerSlider;
    public Text dragonInfoPanelState;
    public Text dragonInfoPanelNature;
    public Text dragonInfoPanelEnergyPercentage;
    public Slider dragonInfoPanelEnergySlider;
    public Text dragonInfoPanelRankLevel;
    /// <summary>
    /// Bounds are set per rank when the panel opens and the value is the dragon level, so the bar
    /// shows progress within the current rank.
    /// </summary>
    public Slider dragonInfoPanelRankSlider;
    public Text dragonInfoPanelLevel;
    public Image dragonMoodImage;
    public Slider dragonMoodSlider;
    public Image dragonMoodSliderImage;

    //SecondPAGE
    public Text dragonInfoPanelSkillsLevelUpAmount;
    public Text dragonInfoPanelTotalExp;
    public Text dragonInfoPanelHealth;
    public Text dragonInfoPanelStamina;

    /// <summary>
    /// Each skill has the same five widgets. Values show experience earned inside the current
    /// level, computed from DataStorage.GetExpFromPreviousLevels and GetExpToNextSkillLevel with
    /// skill index 0 fly, 1 power, 2 run, 3 swim.
    /// </summary>
    public Text dragonInfoFlyPointsToNextLevel;
    public Text dragonInfoFlyActualPoints;
    public Text dragonInfoFlyLevel;
    public Text dragonInfoFlyPercentage;
    public Slider dragonInfoFlySlider;

    public Text dragonInfoPowerPointsToNextLevel;
    public Text dragonInfoPowerActualPoints;
    public Text dragonInfoPowerLevel;
    public Text dragonInfoPowerPercentage;
    public Slider dragonInfoPowerSlider;

    public Text dragonInfoRunPointsToNextLevel;
    public Text dragonInfoRunActualPoints;
    public Text dragonInfoRunLevel;
    public Text dragonInfoRunPercentage;
    public Slider dragonInfoRunSlider;

    public Text dragonInfoSwimPointsToNextLevel;
    public Text dragonInfoSwimActualPoints;
    public Text dragonInfoSwimLevel;
    public Text dragonInfoSwimPercentage;
    public Slider dragonInfoSwimSlider;

    /// <summary>
    /// Confirmation box for abandoning the dragon; paging, HideAllPanels and cancel all close it.
    /// </summary>
    public GameObject abandonDragonPanel;

    //THIRD PAGE OF DRAGON INFO
    public Text duelMovementsTitle;
    /// <summary>
    /// These three arrays are indexed by duel move number 0 to 19, so each needs at least twenty
    /// entries.
    /// </summary>
    public Text[] duelMovementsDamageTxt;
    public Text[] duelMovementsLevelRequiredTxt;
    public GameObject[] duelMovementsNotLearnedTxt;

    // PANEL TO DISPLAY DRAGON INVENTORY
    [Header("Inventory Panel"), Space(5)]
    public GameObject inventoryItemPanel;
    public GameObject inventoryProcessingItemPanel;
    /// <summary>
    /// Disabled while crystal points are being applied and re-enabled when the last point lands, so
    /// a second crystal cannot start mid-animation.
    /// </summary>
    public Button useSelectedItemButton;



    // PANEL TO DISPLAY USED CRYSTAL SKILLS PANEL
    [Header("Crystal Used Skills Panel"), Space(5)]
    public GameObject crystalUsedPanel;
    /// <summary>
    /// Raised from outside this class; Update consumes it by calling DisplayCrystalUsedPanel.
    /// </summary>
    [HideInInspector]
    public bool useInventoryCrystal;

    [HideInInspector]
    public Text skillsToLevelUpTxt;
    /// <summary>
    /// Points still to add from the current crystal use; one is removed per tick.
    /// ClickConfirmDragonLevelUpOption reads it to decide whether to resume the ticks after a
    /// level-up.
    /// </summary>
    int skillPointsToAdd;
    /// <summary>
    /// Interval between point ticks. Bigger crystals use shorter intervals, so larger point totals
    /// still finish in comparable time.
    /// </summary>
    float timerToAddExp;

    /// <summary>
    /// Per skill: current points, a pending "+N" label, the level text, a progress slider and
    /// percentage, and a level-up badge that temporarily replaces the percentage object.
    /// </summary>
    public Text crystalUsedFlyPoints;
    public Text crystalUsedFlyPointsToAdd;
    public Text crystalUsedFlyLevel;
    public Slider crystalUsedFlySlider;
    public Text crystalUsedFlyPercentage;
    public GameObject crystalUsedFlyPercentageGO;
    public GameObject crystalUsedFlyLevelUp;

    public Text crystalUsedPowerPoints;
    public Text crystalUsedPowerPointsToAdd;
    public Text crystalUsedPowerLevel;
    public Slider crystalUsedPowerSlider;
    public Text crystalUsedPowerPercentage;
    public GameObject crystalUsedPowerPercentageGO;
    public GameObject crystalUsedPowerLevelUp;

    public Text crystalUsedRunPoints;
    public Text crystalUsedRunPointsToAdd;
    public Text crystalUsedRunLevel;
    public Slider crystalUsedRunSlider;
    public Text crystalUsedRunPercentage;
    public GameObject crystalUsedRunPercentageGO;
    public GameObject crystalUsedRunLevelUp;

    public Text crystalUsedSwimPoints;
    public Text crystalUsedSwimPointsToAdd;
    public Text crystalUsedSwimLevel;
    public Slider crystalUsedSwimSlider;
    public Text crystalUsedSwimPercentage;
    public GameObject crystalUsedSwimPercentageGO;
    public GameObject crystalUsedSwimLevelUp;

    //DRAGON LEVEL UP PANEL
    [Header("Dragon Level Up Panel"), Space(5)]
    public GameObject dragonLevelUpPanel;
    public Text dragonLevelUpTitle;
    public Text dragonLevelUpDisplay;
    public Text dragonLevelUpHealthPointsIncremented;
    /// <summary>
    /// Health and stamina gains computed when the level-up panel opens and added to DataStorage
    /// only on confirm.
    /// </summary>
    int dragonLevelUpHealthPointsIncrementAmount;
    public Text dragonLevelUpStaminaPointsIncremented;
    int dragonLevelUpStaminaPointsIncrementAmount;
    public Text dragonLevelUpActualHealth;
    public Text dragonLevelUpActualStamina;
    public Text dragonLevelUpForceBonusPointsTitle;
    public Text dragonLevelUpForceBonusPoints;
    public Text dragonLevelUpSpeedBonusPointsTitle;
    public Text dragonLevelUpSpeedBonusPoints;
    public Button dragonLevelUpForceButton;
    public Button dragonLevelUpSpeedButton;
    public Button dragonLevelUpConfirmButton;
    /// <summary>
    /// Bonus choice made on the level-up panel: 0 adds the strength bonus to health, 1 adds the
    /// speed bonus to stamina.
    /// </summary>
    int dragonLevelUpNatureIDSelected;
    int dragonLevelUpNaturePointsToAdd;
    /// <summary>
    /// Snapshot of level, health and stamina taken when a crystal use starts; the level-up panel
    /// shows them as the "before" values.
    /// </summary>
    int dragonLevelUpTempLevel;
    int dragonLevelUpTempHealth;
    int dragonLevelUpTempStamina;
    int dragonLevelUpTempForceLevelUpAmount;
    int dragonLevelUpTempSpeedLevelUpAmount;
    /// <summary>
    /// Rank before the current level-up, compared against the new rank to decide whether to show
    /// the rank panel and reload similar-stage dragons.
    /// </summary>
    int oldDragonMinigameStage;

    public GameObject dragonLevelUpIncreaseRankPanel;
    public Text dragonLevelUpIncreaseRankDescription;
    public GameObject dragonLevelUpDuelsAvailablePanel;
    public GameObject dragonLevelUpNewAttackPanel;
    public Text dragonLevelUpNewAttackDescription;

    // PANEL TO DISPLAY THE WHEN A DRAGON LOSE A HEART
    [Header("Dragon Lose heart panel"), Space(5)]
    public GameObject dragonLoseHeartPanel;
    /// <summary>
    /// Three heart slots refilled from DataStorage.dragonLives each time the panel appears.
    /// </summary>
    public Image[] dragonLoseHeartIcons;
    public Text dragonLoseHeartDesc;

    // INTERNET CONNECTION PANEL TO DISPLAY WHEN THE PLAYER LOSE CONNECTION
    [Header("No connection to internet"), Space(5)]
    public GameObject noInternetConnectionPanel;
    public Text noInternetConnectionDescription;
    /// <summary>
    /// Seconds left before the automatic log-out. 0 means no countdown is running; Update sets 15
    /// to start one.
    /// </summary>
    int timerToLogOut;

    /// <summary>
    /// Records that this class froze dragon movement because of a lost connection, so the freeze is
    /// released once when the connection returns.
    /// </summary>
    bool errorOnInternet;

    // DISPLAY MINIGAMES PANEL
    [Header("Minigames Panel"), Space(5)]
    public GameObject minigamesPanel;
    /// <summary>
    /// Open or closed state toggled by the minigame button and reset by close and by the
    /// five-second auto-hide.
    /// </summary>
    bool minigamePanelStatus;
    /// <summary>
    /// Disabled at Start and enabled the first time the minigame panel opens.
    /// </summary>
    public Animator minigameIconsAnimator;

    [Header("Purchase with Emeralds"), Space(5)]
    public GameObject purchseWithEmeraldsPanel;
    public Text purchaseWithEmeraldsTitle;
    public Text purchaseWithEmeraldsDescription;
    public GameObject purchaseWithEmeraldsConfirmationPanel;
    public Text purchaseWithEmeraldsConfirmation;
    public GameObject resultsOnPurchasePanel;
    public Text resultsOnPurchaseDescription;
    /// <summary>
    /// Price of the pending emerald purchase; Update subtracts it from the balance when the backend
    /// reports success.
    /// </summary>
    int emeraldsToPurchaseAmount;
    /// <summary>
    /// Amount shown in the confirmation text; set for coin and energy purchases only.
    /// </summary>
    int itemAmountToPurchaseWithEmeralds;
    /// <summary>
    /// Which purchase is pending: 0 coins, 1 energy refill, 2 hunger, 3 mood. Update reads it again
    /// when the response arrives, so it must stay unchanged until then.
    /// </summary>
    int purchaseWithEmeraldsID;


    // PROFILE SCREEN
    [Header("User Profile Panel"), Space(5)]
    public GameObject userProfilePanel;

    // NOTIFICATIONS SCREEN
    [Header("Notifications Profile Panel"), Space(5)]
    public GameObject notificationsPanel;

    // RECEIVED ITEM PANEL
    [Header("Received Item Panel"), Space(5)]
    public GameObject receivedItemPanel;
    public Image receivedItemImage;
    public Text receivedItemDescription;

    // COINS&EMERALDS SHOP
    [Header("SHOP"), Space(5)]
    public GameObject shopPanel;

    // REFILL HEART PANEL
    [Header("REFILL HEART"), Space(5)]
    public bool displayRefilDragonHeartPanel;
    /// <summary>
    /// Opened by SetRefillDragonHeartInfo when displayRefilDragonHeartPanel is raised.
    /// </summary>
    public GameObject refillHeartPanel;
    public Text refillHeartDescription;
    /// <summary>
    /// Three frames and three overlay icons, one per heart, indexed 0 to 2.
    /// </summary>
    public Image[] refillHeartsFrames;
    public GameObject[] heartsToRefillIcon;

    // ERROR USING INVENTORY ITEM PANEL
    [Header("Error Using Inventory Item"), Space(5)]
    public GameObject errorUsingInventoryItemPanel;
    public Text errorUsingInventoryItemDescription;

    // LEADERBOARD PANEL
    [Header("Leaderboards"), Space(5)]
    public GameObject leaderboardPanel;
    public GameObject leaderboardScriptGO;

    // TREE DETAILS PANEL
    [Header("Tree Panel"), Space(5)]
    public static bool displayTreeSelectedPanel;
    /// <summary>
    /// Static request flags polled by Update; each is cleared by the method it triggers.
    /// </summary>
    public static bool hideTreeSelectedPanel;
    public GameObject treeSelectedPanel;
    public Text treeSelectedName;
    public Image treeSelectedFruitImage;
    public Slider treeSelectedHealthBar;
    public Slider treeSelectedTimeLeftToFruitBar;
    public Text treeSelectedTimeLeftToFruitDisplay;
    public Text treeSelectedFruitsIndex;
    public Button treeSelectedCollectFruitButton;
    /// <summary>
    /// Fruit type resolved from the selected tree's name; used for the sprite path and for the
    /// collect message.
    /// </summary>
    string fruitName;
    /// <summary>
    /// While true, UpdateTreeInfoTimers keeps rescheduling itself every second;
    /// HideTreeSelectedPanel clears it to end the loop.
    /// </summary>
    bool displayingTreeInfoPanel;

    // DISPLAY FULL INVENTORY PANEL
    [Header("Full Inventory panel"), Space(5)]
    public GameObject fullInventoryPanel;
    /// <summary>
    /// Static request flag; Update clears it and opens the full-inventory warning.
    /// </summary>
    public static bool displayFullInventoryPanel;

    //TREE PLANTING PROGRESS PANEL
    public static bool plantingTree;
    /// <summary>
    /// Planting feedback started by the static plantingTree flag.
    /// </summary>
    public Text plantTreeInstructions;
    public GameObject plantTreeProgressBarPanel;
    /// <summary>
    /// Fill fraction grown in steps of 0.05 by IncrementPlantingProgress.
    /// </summary>
    float plantingProgressAmount;

    public Image plantTreeProgressBar;

    /// <summary>
    /// Controls help; one of the two child panels is shown depending on DataStorage.mobileVersion.
    /// </summary>
    public GameObject controlsTutorialPanel;
    public GameObject controlsWindowsPanel;
    public GameObject controlsAndroidPanel;

    /// <summary>
    /// Special boost banner with a countdown refreshed once a second while it is visible.
    /// </summary>
    public GameObject specialBoostPanel;
    public Text specialBoostTimer;
    public Image specialBoostIcon;
    public Text specialBoostTitle;
    public GameObject specialBoostReceivedPanel;
    public Image specialBoostReceivedIcon;
    public Text specialBoostReceivedDescription;

    [Header("Mobile Controller"), Space(5)]
    public GameObject mobileController;
    /// <summary>
    /// Parents the mobile controller can be moved between; Start and cancelling tree planting on
    /// mobile put it under the first one.
    /// </summary>
    public GameObject mobileControllerPivot_1;
    public GameObject mobileControllerPivot_2;

    [Header("Purchase Emeralds Panel"), Space(5)]
    public GameObject purchaseEmeraldsPanel;
    /// <summary>
    /// Only one of these is shown, chosen by DataStorage.mobileVersion.
    /// </summary>
    public GameObject purchaseEmeraldsMobilePanel;
    public GameObject purchaseEmeraldsDesktopPanel;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden at first; SpecialBoostPanel decides one second later whether a boost is active.
        specialBoostPanel.SetActive(false);
        // Refreshes the top bars and currency texts every half second from the first frame, for
        // the life of the component.
        InvokeRepeating("DisplayDragonAttributeBars", 0, 0.5f);
        // Runs once after half a second to show or hide the main interface according to the dragon
        // stage.
        Invoke("VerifyStartUpPanels", 0.5f);
        userProfileScript.SetInforForDailyTasks();
        // Kept off until the minigame panel is first opened, when ClickMinigamesPanelButton
        // enables it.
        minigameIconsAnimator.enabled = false;
        VerifySpecialBoostInfo();
        // Only the first active boost in the order speed, stamina, power gets its effect flag,
        // matching the icon priority in SpecialBoostPanel.
        if(DataStorage.speedSpecialBoost)
        {
            DataStorage.activateSpeedSpecialEffect = true;
        }
        else if (DataStorage.staminaSpecialBoost)
        {
            DataStorage.activateStaminaSpecialEffect = true;
        }
        else if (DataStorage.powerSpecialBoost)
        {
            DataStorage.activatePowerSpecialEffect = true;
        }

        // The mobile controller starts under the first pivot; ClickOnCancelPlantTree returns it
        // there on mobile.
        mobileController.transform.SetParent(mobileControllerPivot_1.transform);
    }

    /// <summary>
    /// Stage 0 is the unnamed dragon: the main interface stays hidden until SetDragonName shows it.
    /// DisplayDragonNamePanel sets the stage to 1.
    /// </summary>
    void VerifyStartUpPanels()
    {
        if (DataStorage.dragonStage == 0)
        {
            mainUIPanel.SetActive(false);
        }
        else
        {
            mainUIPanel.SetActive(true);
        }
    }


    /// <summary>
    /// Polls every request flag in a fixed order each frame. Each branch clears its own flag, or
    /// hands off to a method that does, so a request is handled once even though Update keeps
    /// running.
    /// </summary>
    void Update()
    {
        // While offline, the warning stays up and movement is re-frozen every frame, whatever
        // other panels do.
        if(DataStorage.internetConnectionStatus == false)
        {
            noInternetConnectionPanel.SetActive(true);
            // 0 means idle, so a new outage starts a 15-second countdown.
            if (timerToLogOut == 0)
            {
                timerToLogOut = 15;
            }
            // TimerToLogOut lowers the value to 14 and reschedules itself, so this call fires on
            // the first offline frame only. If the user is not logged in, TimerToLogOut returns
            // without lowering it, and the call repeats each frame.
            if (timerToLogOut == 15)
            {
                TimerToLogOut();
            }

            DataStorage.freezeDragonMovement = true;
            errorOnInternet = true;
        }
        else
        {
            if(noInternetConnectionPanel.activeSelf == true)
            {
                noInternetConnectionPanel.SetActive(false);
            }
            // Movement is unfrozen once per outage, so connected frames do not keep overriding
            // freezes set by other panels.
            if (errorOnInternet == true)
            {
                Debug.Log("Activate dragon movements");
                DataStorage.freezeDragonMovement = false;
                errorOnInternet = false;
            }
        }
        if (displayNameDragonPanel)
        {
            DisplayDragonNamePanel();
        }

        // The validator sets validateStatus when a check finishes and validateNameResponse with
        // the verdict; clearing validateStatus here keeps one answer from being applied twice.
        if (dragonNamePanel.activeSelf && DragonNameValidator.validateStatus == true)
        {
            DragonNameValidator.validateStatus = false;
            if (DragonNameValidator.validateNameResponse == true)
            {
                dragonNameErrorDescription.SetActive(false);
                SetDragonName();
            }
            else
            {
                dragonNameErrorDescription.SetActive(true);
            }
        }

        if (updateDragonNameConfirmButton)
        {
            // Names need at least four characters: "Rex" keeps the button disabled, "Rexy" enables
            // it.
            if (dragonNameInput.text.Length >= 4)
            {
                dragonNameContinueButton.interactable = true;
            }
            else
            {
                dragonNameContinueButton.interactable = false;
            }
        }

        if (useInventoryCrystal)
        {
            DisplayCrystalUsedPanel();
        }

        if (DataStorage.displayDragonLoseHeart)
        {
            DisplayDragonLoseHeartPanel();
        }

        if (DataStorage.displayDragonLevelUpPanel)
        {
            DisplayDragonLevelUpPanel();
        }

        // Backend reply to ClickConfirmPurchaseWithEmeralds. The local stats and balance change
        // only on success; on failure only the error text is shown.
        if (DatabaseManager.purchaseWithEmeraldsResponse)
        {
            DatabaseManager.purchaseWithEmeraldsResponse = false;
            resultsOnPurchasePanel.SetActive(true);
            if (DatabaseManager.purchaseWithEmeraldsSuccess)
            {
                resultsOnPurchaseDescription.text = string.Empty;
                // Daily task 12 accumulates emeralds spent; the task id is passed along so only
                // that entry is saved.
                DataStorage.dailyTasksProgress[12] += emeraldsToPurchaseAmount;
                DatabaseManager.dailyTaskToUpdateID = 12;
                DatabaseManager.updateDailyTaskProgress = true;
                // Coin purchase: 1000 coins and a flat 10 mood.
                if (purchaseWithEmeraldsID == 0)
                {
                    DataStorage.dragonMood += 10;
                    resultsOnPurchaseDescription.text = "Success on<color=#ffff00ff> Bought Coins (x1000)</color> for <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds";
                    DataStorage.userCoins += 1000;
                    AudioManager.itemBoughtAudioEnableAudio = true;
                }
                else if (purchaseWithEmeraldsID == 1)
                {
                    // Mood rises by a tenth of the missing energy: energy 45 gives (100 - 45) / 10
                    // = 5 mood before energy is set to 100.
                    DataStorage.dragonMood += (100 - DataStorage.dragonEnergy) / 10;
                    resultsOnPurchaseDescription.text = "Your Dragon<color=#ffff00ff> Energy is now full</color>";
                    DataStorage.dragonEnergy = 100;
                }
                else if (purchaseWithEmeraldsID == 2)
                {
                    // Mood rises by a tenth of the missing hunger, truncated: max 200 and hunger
                    // 125 give 75 / 10 = 7.5, cast to 7.
                    DataStorage.dragonMood += (int) ((DataStorage.dragonMaxHungerPoints - DataStorage.dragonHunger) / 10f);
                    resultsOnPurchaseDescription.text = "Your Dragon<color=#ffff00ff> Hunger</color>  is now satisfied";
                    DataStorage.dragonHunger = DataStorage.dragonMaxHungerPoints;
                }
                else if (purchaseWithEmeraldsID == 3)
                {
                    DataStorage.dragonMood = 100;
                    resultsOnPurchaseDescription.text = "Your Dragon is <color=#ffff00ff> Overjoyed</color>";
                }
                // The balance is reduced locally after the success branch, and the updated dragon
                // values are then flagged for saving.
                DataStorage.userEmeralds -= emeraldsToPurchaseAmount;
                DatabaseManager.updateDragonVariables = true;
            }
            else
            {
                resultsOnPurchaseDescription.text = "<color=#FF0000FF>An error occured on Purchase with Emeralds. Please Try again.</color>";
            }
        }

        // A public instance flag rather than a static one, so it must be set through a reference
        // to this component.
        if (displayRefilDragonHeartPanel)
        {
            SetRefillDragonHeartInfo();
        }

        if (displayTreeSelectedPanel)
        {
            DisplayTreeSelectedInfo();
        }
        // Checked after the display branch, so if both flags are raised in the same frame the
        // panel opens and is closed immediately.
        if(hideTreeSelectedPanel)
        {
            HideTreeSelectedPanel();
        }

        if(displayFullInventoryPanel)
        {
            displayFullInventoryPanel = false;
            fullInventoryPanel.SetActive(true);
        }

        if(plantingTree)
        {
            PlantingTreeInstructions();
        }
    }

    /// <summary>
    /// Consumes the static plantingTree flag, resets the bar to empty and starts the
    /// self-scheduling progress loop.
    /// </summary>
    public void PlantingTreeInstructions()
    {
        plantingTree = false;
        plantTreeInstructions.text = "Planting Tree";
        plantTreeProgressBarPanel.SetActive(true);
        plantingProgressAmount = 0;
        IncrementPlantingProgress();
    }

    /// <summary>
    /// Checks the amount before adding, so the loop schedules one more step after reaching 1. From
    /// 0 that is about twenty-one steps of 0.1 s, roughly two seconds; Image.fillAmount clamps the
    /// small overshoot to 1. This method does not hide the bar panel.
    /// </summary>
    void IncrementPlantingProgress()
    {
        if(plantingProgressAmount <= 1)
        {
            Invoke("IncrementPlantingProgress", 0.1f);
        }
        plantingProgressAmount += 0.05f;
        plantTreeProgressBar.fillAmount = plantingProgressAmount;
    }
    public void HideFullInventoryPanel()
    {
        fullInventoryPanel.SetActive(false);
    }
    /// <summary>
    /// Reschedules itself every second while displayingTreeInfoPanel is true. The flag is checked
    /// before refreshing, so one pending call still refreshes after the panel closes and then
    /// stops.
    /// </summary>
    void UpdateTreeInfoTimers()
    {
        if(displayingTreeInfoPanel == true)
        {
            Invoke("UpdateTreeInfoTimers", 1f);
        }
        // Splits the remaining seconds into h:mm:ss, so 3725 seconds shows 1:02:05. Hours wrap at
        // 24 because of the modulo.
        int seconds = DataStorage.plantTimeToProduceFruit[TreePlantManager.treeSelectedIndex] % 60;
        int minutes = (DataStorage.plantTimeToProduceFruit[TreePlantManager.treeSelectedIndex] / 60) % 60;
        int hours = (DataStorage.plantTimeToProduceFruit[TreePlantManager.treeSelectedIndex] / 3600) % 24;
        string timeLeftDisplay = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
        treeSelectedTimeLeftToFruitDisplay.text = timeLeftDisplay;
        // Progress toward the next fruit in percent: 900 seconds left of 3600 gives 100 - 25 = 75.
        treeSelectedTimeLeftToFruitBar.value = 100 - (DataStorage.plantTimeToProduceFruit[TreePlantManager.treeSelectedIndex] * 100 / TreePlantManager.treeSelectedMaxSecondsToProduceFruit);
        treeSelectedFruitsIndex.text = "Fruits Ready to Collect " + TreePlantManager.treeSelectedFruitsReadyToPick + " / " + TreePlantManager.treeSelectedMaxFruitsCapacity;

        // Health falls as the tree ages: 600 seconds alive out of 2400 before dying shows 100 - 25
        // = 75.
        treeSelectedHealthBar.value = 100 - (DataStorage.treeSecondsAlive[TreePlantManager.treeSelectedIndex] * 100 / TreePlantManager.secondsTimerForTreeToDIe);

        Debug.Log("TIMER " + timeLeftDisplay + " :" + TreePlantManager.treeSelectedFruitsReadyToPick + " / " + TreePlantManager.treeSelectedMaxFruitsCapacity);
    }

    /// <summary>
    /// Consumes the request flag, starts the per-second timer loop and maps the tree name to a shop
    /// item id 0 to 6 and a fruit name. A name outside the seven listed keeps the previous id and
    /// fruit name.
    /// </summary>
    void DisplayTreeSelectedInfo()
    {
        displayTreeSelectedPanel = false;
        displayingTreeInfoPanel = true;
        UpdateTreeInfoTimers();
        treeSelectedName.text = TreePlantManager.treeSelectedName;
        if (TreePlantManager.treeSelectedName == "Apple Tree")
        {
            // itemSelectedOnShopID is set here and reused later by ClickOnCollectFruitsFromTrees,
            // so collecting depends on this panel having been opened first.
            DataStorage.itemSelectedOnShopID = 0;
            fruitName = "Apple";
        }
        else if (TreePlantManager.treeSelectedName == "Apricot Tree")
        {
            DataStorage.itemSelectedOnShopID = 1;
            fruitName = "Apricot";
        }
        else if (TreePlantManager.treeSelectedName == "Banana Tree")
        {
            DataStorage.itemSelectedOnShopID = 2;
            fruitName = "Banana";
        }
        else if (TreePlantManager.treeSelectedName == "Blueberry Tree")
        {
            DataStorage.itemSelectedOnShopID = 3;
            fruitName = "Blueberry";
        }
        else if (TreePlantManager.treeSelectedName == "Mango Tree")
        {
            DataStorage.itemSelectedOnShopID = 4;
            fruitName = "Mango";
        }
        else if (TreePlantManager.treeSelectedName == "Orange Tree")
        {
            DataStorage.itemSelectedOnShopID = 5;
            fruitName = "Orange";
        }
        else if (TreePlantManager.treeSelectedName == "Strawberry Tree")
        {
            DataStorage.itemSelectedOnShopID = 6;
            fruitName = "Strawberry";
        }

        treeSelectedFruitImage.sprite = Resources.Load<Sprite>(DataStorage.foodItemImagePath + fruitName);
        treeSelectedPanel.SetActive(true);

        // Collecting is only possible when at least one fruit is ready.
        if(TreePlantManager.treeSelectedFruitsReadyToPick == 0)
        {
            treeSelectedCollectFruitButton.interactable = false;
        }
        else
        {
            treeSelectedCollectFruitButton.interactable = true;
        }
    }
    /// <summary>
    /// Clearing displayingTreeInfoPanel stops the timer loop; the tree selection in
    /// TreePlantManager is cleared as well, though treeSelectedIndex itself is kept.
    /// </summary>
    public void HideTreeSelectedPanel()
    {
        displayingTreeInfoPanel = false;
        treeSelectedPanel.SetActive(false);
        hideTreeSelectedPanel = false;
        TreePlantManager.treeSelectedTransform = null;
        TreePlantManager.treeIsSelected = false;
    }

    /// <summary>
    /// Adds the ready fruits to the inventory through the shop purchase pipeline at zero cost, then
    /// empties the tree and saves it.
    /// </summary>
    public void ClickOnCollectFruitsFromTrees()
    {
        treeSelectedPanel.SetActive(false);
        bool fruitAlreadyOnInventory = false;
        // A 20-entry inventory counts as full, but collecting is still allowed when that fruit
        // already has an entry, since it can be added to an existing one.
        if (DataStorage.Inventory.Count == 20)
        {
            for (int a = 0; a < DataStorage.Inventory.Count; a++)
            {
                if (DataStorage.itemSelectedOnShopID == DataStorage.Inventory[a].ItemID)
                {
                    fruitAlreadyOnInventory = true;
                }
                Debug.Log("ID ON INVENTORY " + DataStorage.Inventory[a].ItemID);
            }
            if (fruitAlreadyOnInventory == false)
            {
                displayFullInventoryPanel = true;
                return;
            }
        }
        DataStorage.itemSelectedOnShopAmount = TreePlantManager.treeSelectedFruitsReadyToPick;
        // Marks the request as a non-standard purchase with a total of 0, so the shop pipeline
        // adds the items without charging coins.
        DataStorage.normalItemBoughtProcess = false;
        DataStorage.purchaseOnShopTotal = 0;
        DatabaseManager.itemPurchaseOnStoreRequest = true;
        receivedItemImage.sprite = Resources.Load<Sprite>(DataStorage.foodItemImagePath + fruitName);
        // Picks singular or plural by adding an "s" to the fruit name.
        if (DataStorage.itemSelectedOnShopAmount == 1)
        {
            receivedItemDescription.text = "You collected <color=#ffff00ff>" + DataStorage.itemSelectedOnShopAmount + "</color> " + fruitName + " from your Tree";
        }
        else
        {
            receivedItemDescription.text = "You collected <color=#ffff00ff>" + DataStorage.itemSelectedOnShopAmount + "</color> " + fruitName + "s from your Tree";
        }
        receivedItemPanel.SetActive(true);
        // Resets ready fruits both in stored data and in the manager's selection, then hides the
        // fruit models on the tree standing at the selected place.
        DataStorage.plantFruitsReady[TreePlantManager.treeSelectedIndex] = 0;
        TreePlantManager.treeSelectedFruitsReadyToPick = 0;
        for(int a = 0; a <  TreePlantManager.instantiatedTrees.Count; a++)
        {
            if(TreePlantManager.instantiatedTrees[a].plantPlaceIndex == TreePlantManager.treeSelectedIndex)
            {
                TreePlantManager.instantiatedTrees[a].HideAllFruits();
            }
        }
        treeSelectedCollectFruitButton.interactable = false;
        treeSelectedFruitsIndex.text = "Fruits Ready to Collect " + TreePlantManager.treeSelectedFruitsReadyToPick.ToString() + "/" + TreePlantManager.treeSelectedMaxFruitsCapacity;
        AudioManager.itemUsedFromInventoryEnableAudio = true;
        // Only the selected tree is queued for saving; the list is cleared first so earlier
        // entries are not saved again.
        DatabaseManager.treeIDsToSave.Clear();
        DatabaseManager.treeIDsToSave.Add(TreePlantManager.treeSelectedIndex);
        DatabaseManager.updateTreeInfo = true;
        HideTreeSelectedPanel();
        Debug.Log("SAVE TREE INFO " + TreePlantManager.treeSelectedIndex + " / fruits ready " + DataStorage.plantFruitsReady[TreePlantManager.treeSelectedIndex] +
            " TIME TO NEXT FRUIT " + DataStorage.plantTimeToProduceFruit[TreePlantManager.treeSelectedIndex] + 
            " SECONDS ALIVE " + DataStorage.treeSecondsAlive[TreePlantManager.treeSelectedIndex]);
    }


    /// <summary>
    /// Signals the planting code to cancel. On mobile the controller goes back to the first pivot,
    /// where Start placed it.
    /// </summary>
    public void ClickOnCancelPlantTree()
    {
        Debug.Log("CANCEL TREE");
        InventoryItems.plantTreeOnPlace = true;
        PlantATree.cancelPlantATree = true;
        if (DataStorage.mobileVersion)
        {
            mobileController.transform.SetParent(mobileControllerPivot_1.transform);
        }
    }

    /// <summary>
    /// Consumes the request and opens the panel. At three lives it only shows a message; otherwise
    /// it adds one life, saves it, and animates the new heart.
    /// </summary>
    void SetRefillDragonHeartInfo()
    {
        displayRefilDragonHeartPanel = false;
        refillHeartPanel.SetActive(true);
        if (DataStorage.dragonLives == 3)
        {
            refillHeartDescription.text = "<color=#FF0000FF>Your dragon already had three hearts</color>";
        }
        else
        {
            // All three hearts are first reset to empty frames with their overlays hidden.
            for (int a = 0; a < 3; a++)
            {
                heartsToRefillIcon[a].SetActive(false);
                refillHeartsFrames[a].sprite = Resources.Load<Sprite>("UI/Sprites/HeartIconFrame");
            }
            string dragonPronoun;
            if (DataStorage.dragonGender == 0)
            {
                dragonPronoun = "her";
            }
            else
            {
                dragonPronoun = "his";
            }
            // Text uses the life count before the increment: 1 gives "SECOND", any other count
            // below three gives "THIRD".
            if (DataStorage.dragonLives == 1)
            {
                refillHeartDescription.text = "Your dragon recover " + dragonPronoun + " SECOND heart.";
            }
            else
            {
                refillHeartDescription.text = "Your dragon recover " + dragonPronoun + " THIRD heart.";
            }
            DataStorage.dragonLives += 1;
            DatabaseManager.updateDragonLives = true;
            // After the increment only the hearts already held are filled; the newly earned one is
            // revealed half a second later. From 2 lives: frames 0 and 1 fill, then overlay 2
            // appears.
            for (int a = 0; a < DataStorage.dragonLives - 1; a++)
            {
                refillHeartsFrames[a].sprite = Resources.Load<Sprite>("UI/Sprites/HeartIcon");
            }
            Invoke("RefillDragonHeartAnimation", 0.5f);
        }
    }
    /// <summary>
    /// Shows the overlay for the last heart, index dragonLives - 1, which SetRefillDragonHeartInfo
    /// has just added.
    /// </summary>
    void RefillDragonHeartAnimation()
    {
        heartsToRefillIcon[DataStorage.dragonLives - 1].SetActive(true);
    }

    public void ClickCloseDragonHeartRefill()
    {
        displayRefilDragonHeartPanel = false;
        refillHeartPanel.SetActive(false);
    }

    #region ABANDON DRAGON PANEL

    public void ClickAbandonDragonButton()
    {
        abandonDragonPanel.SetActive(true);
    }

    public void ClickCancelAbandonDragon()
    {
        abandonDragonPanel.SetActive(false);
    }

    /// <summary>
    /// Confirmation only raises DatabaseManager.abandonDragon; the abandon itself happens
    /// elsewhere.
    /// </summary>
    public void ClickConfirmAbandonDragon()
    {
        abandonDragonPanel.SetActive(false);
        DatabaseManager.abandonDragon = true;
    }

    #endregion

    /// <summary>
    /// Consumes the request, shows the remaining hearts and freezes movement until the player
    /// continues. The text depends on gender (0 uses "she"), on whether the dragon was sick, and on
    /// whether any lives remain.
    /// </summary>
    void DisplayDragonLoseHeartPanel()
    {
        DataStorage.displayDragonLoseHeart = false;
        Debug.LogError("MOSTRAR PANMEL CORAZONES");
        dragonLoseHeartPanel.SetActive(true);
        // Reset all three to empty frames, then fill as many as dragonLives.
        for (int a = 0; a < 3; a++)
        {
            dragonLoseHeartIcons[a].sprite = Resources.Load("UI/Sprites/HeartIconFrame", typeof(Sprite)) as Sprite;
        }
        DataStorage.freezeDragonMovement = true;
        for (int a = 0; a < DataStorage.dragonLives; a++)
        {
            dragonLoseHeartIcons[a].sprite = Resources.Load("UI/Sprites/HeartIcon", typeof(Sprite)) as Sprite;
        }
        if (DataStorage.dragonLives > 0)
        {
            if (DataStorage.dragonGender == 0)
            {
                if (DataStorage.dragonIsSick == false)
                {
                    dragonLoseHeartDesc.text = "Your Dragon has lost one of its hearts because she was starving. If she lose her 3 Hearts she will die.";
                }
                else
                {
                    dragonLoseHeartDesc.text = "Your Dragon has lost one of its hearts because she was very sick. If she lose her 3 Hearts she will die.";
                }
            }
            else
            {
                if (DataStorage.dragonIsSick == false)
                {
                    dragonLoseHeartDesc.text = "Your Dragon has lost one of its hearts because he was starving. If he lose his 3 Hearts he will die.";
                }
                else
                {
                    dragonLoseHeartDesc.text = "Your Dragon has lost one of its hearts because he was very sick. If he lose his 3 Hearts he will die.";
                }

            }
        }
        else
        {
            if (DataStorage.dragonGender == 0)
            {
                dragonLoseHeartDesc.text = "Your Dragon has lost all her hearts and pass away";
            }
            else
            {
                dragonLoseHeartDesc.text = "Your Dragon has lost all his hearts and pass away";
            }
        }
        // The sick flag is read for the message above before it is cleared and saved, so the cause
        // shown belongs to the heart just lost.
        DataStorage.dragonIsSick = false;
        DatabaseManager.updateSickStatus = true;
    }

    /// <summary>
    /// With no lives left the panel stays up and the egg scene is loaded; otherwise the panel
    /// closes and play resumes.
    /// </summary>
    public void ClickContinueOnDragonLoseHeartButton()
    {
        DataStorage.freezeDragonMovement = false;
        if (DataStorage.dragonLives == 0)
        {
            ScenesLoader.loadEggScene = true;
        }
        else
        {
            dragonLoseHeartPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Repeats every half second from Start. It refreshes hunger, energy, currency and mood on the
    /// top bar and writes the shared mood word dragonMoodDesc_1.
    /// </summary>
    void DisplayDragonAttributeBars()
    {
        // Hunger is shown as a percent of the current maximum, so 150 of 200 fills the bar to 75.
        dragonHungerSlider.value = (DataStorage.dragonHunger / DataStorage.dragonMaxHungerPoints) * 100;
        SliderDragonEnergySlider.value = DataStorage.dragonEnergy;
        playerCoins.text = DataStorage.userCoins.ToString();
        playerEmeralds.text = DataStorage.userEmeralds.ToString();
        if (DataStorage.dragonEnergy < 100)
        {
            dragonEnergyTimerPanel.SetActive(true);
            dragonEnergyTimerAmount.text = DataStorage.energyTimer;
            dragonEnergyTimerSlider.value = DataStorage.energyFiveMinutesTimer;
        }
        else
        {
            dragonEnergyTimerPanel.SetActive(false);
        }
        // Mood bands: 60 and above is Overjoyed, 20 to 59 Happy, -20 to 19 Neutral (20 itself is
        // caught by the Happy test first), -60 to -21 Sad, and below -60 Angry.
        if (DataStorage.dragonMood >= 60)
        {
            dragonMoodImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_4");
            dragonMoodSliderImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallStaminaBar");
            DataStorage.dragonMoodDesc_1 = "Overjoyed";
        }
        else if (DataStorage.dragonMood >= 20 && DataStorage.dragonMood < 60)
        {
            dragonMoodImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_3");
            dragonMoodSliderImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallStaminaBar");
            DataStorage.dragonMoodDesc_1 = "Happy";
        }
        else if (DataStorage.dragonMood <= 20 && DataStorage.dragonMood >= -20)
        {
            dragonMoodImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_2");
            dragonMoodSliderImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/MediumRunBar");
            DataStorage.dragonMoodDesc_1 = "Neutral";
        }
        else if (DataStorage.dragonMood >= -60 && DataStorage.dragonMood < -20)
        {
            dragonMoodImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_1");
            dragonMoodSliderImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallHungerBar");
            DataStorage.dragonMoodDesc_1 = "Sad";
        }
        else if (DataStorage.dragonMood < -60)
        {
            dragonMoodImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_0");
            dragonMoodSliderImageTop.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/MediumPowerBar");
            DataStorage.dragonMoodDesc_1 = "Angry";
        }
        dragonMoodSliderTop.value = DataStorage.dragonMood;
    }

    /// <summary>
    /// Enters stage 1, opens the naming panel, starts the button-length polling, shows the gender
    /// image and freezes movement until the name is accepted.
    /// </summary>
    void DisplayDragonNamePanel()
    {
        DataStorage.dragonStage = 1;
        displayNameDragonPanel = false;
        dragonNameErrorDescription.SetActive(false);
        dragonNamePanel.SetActive(true);
        updateDragonNameConfirmButton = true;
        displayNameDragonPanel = false;
        for (int a = 0; a < 2; a++)
        {
            dragonGenderImage[a].SetActive(false);
        }
        dragonGenderImage[DataStorage.dragonGender].SetActive(true);
        DataStorage.freezeDragonMovement = true;
    }

    /// <summary>
    /// The typed name is stored before validation and then handed to DragonNameValidator; Update
    /// applies the verdict when validateStatus comes back.
    /// </summary>
    public void ClickContinueDragonNamePanel()
    {
        DataStorage.dragonName = dragonNameInput.text;
        DragonNameValidator.validateDragonName = true;
    }

    /// <summary>
    /// Runs after the validator accepts the name. GetDate fills the birth date before the
    /// initial-info save is requested, so the save can include it; it then sets rank 1, loads other
    /// dragons and starts the food tutorial.
    /// </summary>
    void SetDragonName()
    {
        DataStorage.freezeDragonMovement = false;
        GetDate();
        DatabaseManager.updateDragonInitialInfo = true;
        dragonNamePanel.SetActive(false);
        updateDragonNameConfirmButton = false;
        DataStorage.miniGameStage = 1;
        DatabaseManager.loadAllDragonsInfo = true;
        mainUIPanel.SetActive(true);
        MainSceneTutorial.displayFoodTutorial = true;
    }

    /// <summary>
    /// Builds the birth date from the local clock as day/month/year without zero padding, so the
    /// third day of the fifth month starts with "3/5/".
    /// </summary>
    public void GetDate()
    {
        System.DateTime theTime;
        theTime = new System.DateTime();
        theTime = System.DateTime.Now;
        day = theTime.Day;
        month = theTime.Month;
        year = theTime.Year;
        DataStorage.dragonBornDate = day + "/" + month + "/" + year;
    }
    #region DRAGON INFO PANEL
    /// <summary>
    /// Toggles the info panel. Opening rebuilds all three pages from DataStorage; closing delegates
    /// to ClickCloseDragonPanel.
    /// </summary>
    public void ClickDragonPanelButton()
    {
        dragonInfoPanelStatus = !dragonInfoPanelStatus;
        if (dragonInfoPanelStatus)
        {
            // Opening right after a close would otherwise be undone by the pending two-second
            // hide.
            CancelInvoke("HideDragonPanel");
            DataStorage.totalExp = DataStorage.flyExp + DataStorage.powerExp + DataStorage.runExp + DataStorage.swimExp;
            dragonInfoPanel.SetActive(true);
            dragonInfoPanelAnimator.SetBool("DisplayDragonPanel", true);
            dragonInfoPanel_1.SetActive(true);
            dragonInfoPanel_2.SetActive(false);
            dragonInfoPanel_3.SetActive(false);
            dragonInfoPanelIndex = 0;
            Debug.Log("dragonInfoPanelIndex " + dragonInfoPanelIndex);
            dragonInfoPanelName.text = DataStorage.dragonName;

            for (int a = 0; a < 2; a++)
            {
                dragonInfoPanelGenderIcon[a].SetActive(false);
            }
            dragonInfoPanelGenderIcon[DataStorage.dragonGender].SetActive(true);

            for (int a = 0; a < 3; a++)
            {
                dragonInfoPanelHeartIcon[a].sprite = Resources.Load("UI/Sprites/HeartIconFrame", typeof(Sprite)) as Sprite;
            }
            for (int a = 0; a < DataStorage.dragonLives; a++)
            {
                dragonInfoPanelHeartIcon[a].sprite = Resources.Load("UI/Sprites/HeartIcon", typeof(Sprite)) as Sprite;
            }


            dragonInfoPanelBirthDate.text = DataStorage.dragonBornDate;

            //FIRST PAGE OF DRAGON INFO
            Debug.Log("DataStorage.dragonFavoriteFoodName" + DataStorage.dragonFavoriteFoodName);
            dragonInfoPanelFavoriteFoodImage.sprite = Resources.Load("UI/Sprites/FoodIcons/" + DataStorage.dragonFavoriteFoodName, typeof(Sprite)) as Sprite;
            // Formatted with two digits, so 5 percent reads "05%".
            dragonInfoPanelHungerPercentage.text = ((DataStorage.dragonHunger / DataStorage.dragonMaxHungerPoints) * 100).ToString("00") + "%";
            dragonInfoPanelHungerSlider.value = (DataStorage.dragonHunger / DataStorage.dragonMaxHungerPoints) * 100;
            if (DataStorage.nature == 0)
            {
                dragonInfoPanelNature.text = "Nature : Strenght";
            }
            else
            {
                dragonInfoPanelNature.text = "Nature : Speed";
            }
            dragonInfoPanelEnergyPercentage.text = DataStorage.dragonEnergy.ToString() + "%";
            dragonInfoPanelEnergySlider.value = DataStorage.dragonEnergy;
            // Rank slider bounds per stage. At stage 2 with level 7, the bar spans 5 to 10 and
            // sits at 7.
            if (DataStorage.miniGameStage == 1)
            {
                dragonInfoPanelRankLevel.text = "Rank I";
                dragonInfoPanelRankSlider.minValue = 1;
                dragonInfoPanelRankSlider.maxValue = 5;
            }
            else if (DataStorage.miniGameStage == 2)
            {
                dragonInfoPanelRankLevel.text = "Rank II";
                dragonInfoPanelRankSlider.minValue = 5;
                dragonInfoPanelRankSlider.maxValue = 10;
            }
            else if (DataStorage.miniGameStage == 3)
            {
                dragonInfoPanelRankLevel.text = "Rank III";
                dragonInfoPanelRankSlider.minValue = 10;
                dragonInfoPanelRankSlider.maxValue = 15;
            }
            else if (DataStorage.miniGameStage == 4)
            {
                dragonInfoPanelRankLevel.text = "Rank IV";
                dragonInfoPanelRankSlider.minValue = 15;
                dragonInfoPanelRankSlider.maxValue = 25;
            }
            else if (DataStorage.miniGameStage == 5)
            {
                dragonInfoPanelRankLevel.text = "Rank V";
                dragonInfoPanelRankSlider.minValue = 25;
                dragonInfoPanelRankSlider.maxValue = 35;
            }
            else if (DataStorage.miniGameStage == 6)
            {
                dragonInfoPanelRankLevel.text = "Rank VI";
                dragonInfoPanelRankSlider.minValue = 35;
                dragonInfoPanelRankSlider.maxValue = 36;
            }
            dragonInfoPanelRankSlider.value = DataStorage.dragonLevel;

            dragonInfoPanelLevel.text = "Level : " + DataStorage.dragonLevel.ToString();
            // Same mood bands as the top bar, applied to the larger icon and bar on the first
            // page.
            if (DataStorage.dragonMood >= 60)
            {
                Debug.Log("case 1 " + DataStorage.dragonMood);
                dragonMoodImage.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_4");
                dragonMoodSliderImage.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallStaminaBar");
                DataStorage.dragonMoodDesc_1 = "Overjoyed";
            }
            else if (DataStorage.dragonMood >= 20 && DataStorage.dragonMood < 60)
            {
                dragonMoodImage.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_3");
                dragonMoodSliderImage.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallStaminaBar");
                DataStorage.dragonMoodDesc_1 = "Happy";
            }
            else if (DataStorage.dragonMood <= 20 && DataStorage.dragonMood >= -20)
            {
                Debug.Log("case 3 " + DataStorage.dragonMood);
                dragonMoodImage.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_2");
                dragonMoodSliderImage.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/MediumRunBar");
                DataStorage.dragonMoodDesc_1 = "Neutral";
            }
            else if (DataStorage.dragonMood >= -60 && DataStorage.dragonMood < -20)
            {
                Debug.Log("case 4 " + DataStorage.dragonMood);
                dragonMoodImage.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_1");
                dragonMoodSliderImage.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/SmallHungerBar");
                DataStorage.dragonMoodDesc_1 = "Sad";
            }
            else if (DataStorage.dragonMood < -60)
            {
                Debug.Log("case 5 " + DataStorage.dragonMood);
                dragonMoodImage.sprite = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_0");
                dragonMoodSliderImage.sprite = Resources.Load<Sprite>("UI/Sprites/MainMenuFrameBars/MediumPowerBar");
                DataStorage.dragonMoodDesc_1 = "Angry";
            }
            dragonMoodSlider.value = DataStorage.dragonMood;
            // Sick takes priority over injured when both are set; dragonMoodDesc_3 is appended
            // as-is from DataStorage.
            if (DataStorage.dragonIsSick)
            {
                DataStorage.dragonMoodDesc_2 = " /Sick";
            }
            else if (DataStorage.dragonIsInjured)
            {
                DataStorage.dragonMoodDesc_2 = " /Injured";
            }
            else
            {
                DataStorage.dragonMoodDesc_2 = string.Empty;
            }
            dragonInfoPanelState.text = "Mood : " + DataStorage.dragonMoodDesc_1 + DataStorage.dragonMoodDesc_2 + DataStorage.dragonMoodDesc_3;

            //SECOND PAGE OF DRAGON INFO
            DataStorage.totalExp = DataStorage.flyExp + DataStorage.powerExp + DataStorage.runExp + DataStorage.swimExp;
            dragonInfoPanelSkillsLevelUpAmount.text = "<color=#FFD800FF>Level up four (4) skills to increase your level : </color>" + DataStorage.skillsLevelUpAmount + " / 4";
            dragonInfoPanelTotalExp.text = "Total exp : " + DataStorage.totalExp;
            dragonInfoPanelHealth.text = "<color=#009E1EFF>" + DataStorage.dragonHealth.ToString() + "</color>\nHealth";
            dragonInfoPanelStamina.text = "<color=#009E1EFF>" + DataStorage.dragonStamina.ToString() + "</color>\nStamina";

            // Progress inside the current level: exp 130 with 100 earned in earlier levels and 60
            // needed for the next gives "30 / 60" and (30 * 100) / 60 = 50%.
            dragonInfoFlyPointsToNextLevel.text = (DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) + " / " + DataStorage.GetExpToNextSkillLevel(0);
            dragonInfoFlyActualPoints.text = DataStorage.flyExp.ToString();
            dragonInfoFlyLevel.text = "Lv. " + DataStorage.flyLevel.ToString();
            dragonInfoFlyPercentage.text = (((DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) * 100) / DataStorage.GetExpToNextSkillLevel(0)).ToString() + "%";
            dragonInfoFlySlider.value = ((DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) * 100) / DataStorage.GetExpToNextSkillLevel(0);

            dragonInfoPowerPointsToNextLevel.text = (DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) + " / " + DataStorage.GetExpToNextSkillLevel(1);
            dragonInfoPowerActualPoints.text = DataStorage.powerExp.ToString();
            dragonInfoPowerLevel.text = "Lv. " + DataStorage.powerLevel.ToString();
            dragonInfoPowerPercentage.text = (((DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) * 100) / DataStorage.GetExpToNextSkillLevel(1)).ToString() + "%";
            dragonInfoPowerSlider.value = ((DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) * 100) / DataStorage.GetExpToNextSkillLevel(1);

            dragonInfoRunPointsToNextLevel.text = (DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) + " / " + DataStorage.GetExpToNextSkillLevel(2);
            dragonInfoRunActualPoints.text = DataStorage.runExp.ToString();
            dragonInfoRunLevel.text = "Lv. " + DataStorage.runLevel.ToString();
            dragonInfoRunPercentage.text = (((DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) * 100) / DataStorage.GetExpToNextSkillLevel(2)).ToString() + "%";
            dragonInfoRunSlider.value = ((DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) * 100) / DataStorage.GetExpToNextSkillLevel(2);

            dragonInfoSwimPointsToNextLevel.text = (DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) + " / " + DataStorage.GetExpToNextSkillLevel(3);
            dragonInfoSwimActualPoints.text = DataStorage.swimExp.ToString();
            dragonInfoSwimLevel.text = "Lv. " + DataStorage.swimLevel.ToString();
            dragonInfoSwimPercentage.text = (((DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) * 100) / DataStorage.GetExpToNextSkillLevel(3)).ToString() + "%";
            dragonInfoSwimSlider.value = ((DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) * 100) / DataStorage.GetExpToNextSkillLevel(3);

            //THIRD PAGE OF DRAGON INFO
            SetDuelMovementsInfoOnDragonInfoPanel();
        }
        else
        {
            ClickCloseDragonPanel();
        }
    }

    /// <summary>
    /// Fills the third page for all twenty duel moves, then clears the "not learned" mark for each
    /// index in dragonAvailableDuelMoves. Those indices must fall between 0 and 19.
    /// </summary>
    void SetDuelMovementsInfoOnDragonInfoPanel()
    {
        duelMovementsTitle.text = "Dragon duel moves (" + DataStorage.dragonAvailableDuelMoves.Count + " / 20)";
        for (int a = 0; a < 20; a++)
        {
            // Damage scales with power experience: powerExp 250 and base damage 4 give (250 / 10)
            // * 4 = 100, truncated to an int.
            duelMovementsDamageTxt[a].text = "dmg - " + ((int)((DataStorage.powerExp / 10f) * DataStorage.dragonDuelMoves[a].BaseDamage));
            // The level text uses one color when the dragon has reached the move's level and
            // another when it has not.
            if (DataStorage.dragonDuelMoves[a].Level <= DataStorage.dragonLevel)
            {
                duelMovementsLevelRequiredTxt[a].text = "<color=#944310FF>lv - " + DataStorage.dragonDuelMoves[a].Level + "</color>";

            }
            else
            {
                duelMovementsLevelRequiredTxt[a].text = "<color=#F95C5CFF>lv - " + DataStorage.dragonDuelMoves[a].Level + "</color>";
            }
            duelMovementsNotLearnedTxt[a].SetActive(true);
        }
        for(int a = 0; a < DataStorage.dragonAvailableDuelMoves.Count; a++)
        {
            duelMovementsNotLearnedTxt[DataStorage.dragonAvailableDuelMoves[a]].SetActive(false);
        }
    }

    /// <summary>
    /// Starts the slide-out and deactivates the object two seconds later; reopening within that
    /// time cancels the hide.
    /// </summary>
    public void ClickCloseDragonPanel()
    {
        dragonInfoPanelAnimator.SetBool("DisplayDragonPanel", false);
        Invoke("HideDragonPanel", 2);
        dragonInfoPanelStatus = false;
    }

    void HideDragonPanel()
    {
        dragonInfoPanel.SetActive(false);
    }

    /// <summary>
    /// id -1 goes back a page and any other value goes forward, wrapping between 0 and 2, so going
    /// back from page 0 shows page 2.
    /// </summary>
    public void ChangeDragonProfilePanels(int id)
    {
        abandonDragonPanel.SetActive(false);
        if (id == -1)
        {
            dragonInfoPanelIndex--;
        }
        else
        {
            dragonInfoPanelIndex++;
        }
        if (dragonInfoPanelIndex < 0)
        {
            dragonInfoPanelIndex = 2;
        }
        if (dragonInfoPanelIndex > 2)
        {
            dragonInfoPanelIndex = 0;
        }
        if (dragonInfoPanelIndex == 0)
        {
            dragonInfoPanel_1.SetActive(true);
            dragonInfoPanel_2.SetActive(false);
            dragonInfoPanel_3.SetActive(false);
        }
        else if (dragonInfoPanelIndex == 1)
        {
            dragonInfoPanel_1.SetActive(false);
            dragonInfoPanel_2.SetActive(true);
            dragonInfoPanel_3.SetActive(false);
        }
        else if (dragonInfoPanelIndex == 2)
        {
            dragonInfoPanel_1.SetActive(false);
            dragonInfoPanel_2.SetActive(false);
            dragonInfoPanel_3.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// HideAllPanels deactivates the minigame panel too, so toggling off leaves it hidden and
    /// toggling on reactivates it. Once the tutorial has been seen, the icons hide themselves after
    /// five seconds; otherwise the first tutorial panel opens and no auto-hide is scheduled.
    /// </summary>
    public void ClickMinigamesPanelButton()
    {
        HideAllPanels();
        CancelInvoke("HideMinigamesIcons");
        minigamePanelStatus = !minigamePanelStatus;
        if (minigamePanelStatus)
        {
            minigamesPanel.SetActive(true);
            minigameIconsAnimator.enabled = true;
            minigameIconsAnimator.SetBool("DisplayMinigameIcons", true);
            if (DataStorage.minigameTutorialDisplayed)
            {
                Invoke("HideMinigamesIcons", 5);
            }
            else
            {
                advancedTutorialScript.minigamesTutorialPanels[0].SetActive(true);
            }
        }
        else
        {
            minigameIconsAnimator.SetBool("DisplayMinigameIcons", false);
        }
    }

    /// <summary>
    /// Resets the toggle and plays the hide animation; the panel object stays active.
    /// </summary>
    public void ClickCloseMinigamesPanel()
    {
        minigamePanelStatus = false;
        minigameIconsAnimator.SetBool("DisplayMinigameIcons", false);
    }

    void HideMinigamesIcons()
    {
        minigameIconsAnimator.SetBool("DisplayMinigameIcons", false);
        minigamePanelStatus = false;
    }

    #region CRYSTAL USED SCRIPT

    /// <summary>
    /// Closes the shop, info, inventory, minigame, profile and abandon panels. The crystal,
    /// level-up and other pop-ups are not affected.
    /// </summary>
    public void HideAllPanels()
    {
        shopPanel.SetActive(false);
        dragonInfoPanel.SetActive(false);
        inventoryItemPanel.SetActive(false);
        minigamesPanel.SetActive(false);
        userProfilePanel.SetActive(false);
        abandonDragonPanel.SetActive(false);
    }

    /// <summary>
    /// Consumes useInventoryCrystal and starts applying a crystal's points one tick at a time. Item
    /// ids 0 to 11 form four groups of three (fly, power, run, swim), each holding a small, normal
    /// and big crystal with its own point constant and tick interval. The total is points per
    /// crystal times the amount used.
    /// </summary>
    void DisplayCrystalUsedPanel()
    {
        useInventoryCrystal = false;
        skillsToLevelUpTxt.text = "Skills to Level Up : " + DataStorage.skillsLevelUpAmount + " / 4";
        CancelInvoke("HideCrystalUsedSkillsPanel");
        useSelectedItemButton.interactable = false;
        crystalUsedFlyPointsToAdd.text = string.Empty;
        crystalUsedPowerPointsToAdd.text = string.Empty;
        crystalUsedRunPointsToAdd.text = string.Empty;
        crystalUsedSwimPointsToAdd.text = string.Empty;
        HideCrystalUsedSkillLevelUp();
        crystalUsedPanel.SetActive(true);
        DisplaySkillsInfoOnCrystalUsedPanel();
        timerToAddExp = 0;
        if (DataStorage.usedItemFromInventoryID == 0)
        {
            timerToAddExp = 0.1111f;
            skillPointsToAdd = DataStorage.smallCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedFlyPointsToAdd.text = "+" + skillPointsToAdd;
            // crystalKindUsed is ordered run 0, swim 1, fly 2, power 3, which differs from the
            // skill index order used by AddExpToSkill.
            DataStorage.crystalKindUsed[2] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 1)
        {
            timerToAddExp = 0.0444f;
            skillPointsToAdd = DataStorage.crystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedFlyPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[2] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 2)
        {
            timerToAddExp = 0.0222f;
            skillPointsToAdd = DataStorage.bigCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedFlyPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[2] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 3)
        {
            timerToAddExp = 0.1111f;
            skillPointsToAdd = DataStorage.smallCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedPowerPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[3] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 4)
        {
            timerToAddExp = 0.0444f;
            skillPointsToAdd = DataStorage.crystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedPowerPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[3] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 5)
        {
            timerToAddExp = 0.0222f;
            skillPointsToAdd = DataStorage.bigCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedPowerPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[3] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 6)
        {
            timerToAddExp = 0.1111f;
            skillPointsToAdd = DataStorage.smallCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedRunPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[0] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 7)
        {
            timerToAddExp = 0.0444f;
            skillPointsToAdd = DataStorage.crystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedRunPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[0] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 8)
        {
            timerToAddExp = 0.0222f;
            skillPointsToAdd = DataStorage.bigCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedRunPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[0] = true;
        }

        if (DataStorage.usedItemFromInventoryID == 9)
        {
            timerToAddExp = 0.1111f;
            skillPointsToAdd = DataStorage.smallCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedSwimPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[1] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 10)
        {
            timerToAddExp = 0.0444f;
            skillPointsToAdd = DataStorage.crystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedSwimPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[1] = true;
        }
        else if (DataStorage.usedItemFromInventoryID == 11)
        {
            timerToAddExp = 0.0222f;
            skillPointsToAdd = DataStorage.bigCrystalPointsToAdd * DataStorage.usedItemFromInventoryAmount;
            crystalUsedSwimPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.crystalKindUsed[1] = true;
        }

        // Daily task 13 encodes which crystal kinds were used as decimal digits: run thousands,
        // swim hundreds, fly tens, power ones. Fly and run used gives 1010.
        DataStorage.dailyTasksProgress[13] = 0;

        if (DataStorage.crystalKindUsed[0])
        {
            DataStorage.dailyTasksProgress[13] += 1000;
        }
        if (DataStorage.crystalKindUsed[1])
        {
            DataStorage.dailyTasksProgress[13] += 100;
        }
        if (DataStorage.crystalKindUsed[2])
        {
            DataStorage.dailyTasksProgress[13] += 10;
        }
        if (DataStorage.crystalKindUsed[3])
        {
            DataStorage.dailyTasksProgress[13] += 1;
        }
        // Progress is sent only while the task's status is still 0.
        if (DataStorage.dailyTasksStatus[13] == 0)
        {
            DatabaseManager.dailyTaskToUpdateID = 13;
            DatabaseManager.updateDailyTaskProgress = true;
        }


        // Snapshot for the level-up panel's "before" values in case these points trigger a
        // level-up.
        dragonLevelUpTempLevel = DataStorage.dragonLevel;
        dragonLevelUpTempHealth = DataStorage.dragonHealth;
        dragonLevelUpTempStamina = DataStorage.dragonStamina;

        // The first tick runs immediately; the repetition continues until
        // AddSkillPointsToSelectedSkill cancels it or a level-up pauses it.
        InvokeRepeating("AddSkillPointsToSelectedSkill", 0, timerToAddExp);
    }
    /// <summary>
    /// One tick adds a single point to the crystal's skill and refreshes the panel. Before adding,
    /// it checks whether this point completes the level and, if so, swaps the percentage for the
    /// level-up badge for two seconds. When the remaining count reaches 0, it stops, re-enables the
    /// use button, saves and closes the panel after three seconds.
    /// </summary>
    void AddSkillPointsToSelectedSkill()
    {
        skillPointsToAdd--;
        if (DataStorage.usedItemFromInventoryID == 0 || DataStorage.usedItemFromInventoryID == 1 || DataStorage.usedItemFromInventoryID == 2)
        {
            // Fly at 159 exp with 100 from earlier levels and 60 needed: 159 + 1 - 100 = 60
            // reaches 60, so the badge shows for the point about to be added.
            if (DataStorage.flyExp + 1 - DataStorage.GetExpFromPreviousLevels(0) >= DataStorage.GetExpToNextSkillLevel(0))
            {
                crystalUsedFlyPercentageGO.SetActive(false);
                crystalUsedFlyLevelUp.SetActive(true);
                Invoke("HideCrystalUsedSkillLevelUp", 2);
            }
            crystalUsedFlyPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.AddExpToSkill(0, 1);
        }
        else if (DataStorage.usedItemFromInventoryID == 3 || DataStorage.usedItemFromInventoryID == 4 || DataStorage.usedItemFromInventoryID == 5)
        {
            if (DataStorage.powerExp + 1 - DataStorage.GetExpFromPreviousLevels(1) >= DataStorage.GetExpToNextSkillLevel(1))
            {
                crystalUsedPowerPercentageGO.SetActive(false);
                crystalUsedPowerLevelUp.SetActive(true);
                Invoke("HideCrystalUsedSkillLevelUp", 2);
            }
            crystalUsedPowerPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.AddExpToSkill(1, 1);
        }
        else if (DataStorage.usedItemFromInventoryID == 6 || DataStorage.usedItemFromInventoryID == 7 || DataStorage.usedItemFromInventoryID == 8)
        {
            if (DataStorage.runExp + 1 - DataStorage.GetExpFromPreviousLevels(2) >= DataStorage.GetExpToNextSkillLevel(2))
            {
                crystalUsedRunPercentageGO.SetActive(false);
                crystalUsedRunLevelUp.SetActive(true);
                Invoke("HideCrystalUsedSkillLevelUp", 2);
            }
            crystalUsedRunPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.AddExpToSkill(2, 1);
        }
        else if (DataStorage.usedItemFromInventoryID == 9 || DataStorage.usedItemFromInventoryID == 10 || DataStorage.usedItemFromInventoryID == 11)
        {
            if (DataStorage.swimExp + 1 - DataStorage.GetExpFromPreviousLevels(3) >= DataStorage.GetExpToNextSkillLevel(3))
            {
                crystalUsedSwimPercentageGO.SetActive(false);
                crystalUsedSwimLevelUp.SetActive(true);
                Invoke("HideCrystalUsedSkillLevelUp", 2);
            }
            crystalUsedSwimPointsToAdd.text = "+" + skillPointsToAdd;
            DataStorage.AddExpToSkill(3, 1);
        }
        DisplaySkillsInfoOnCrystalUsedPanel();
        // DisplayDragonLevelUpPanel may have cancelled this repetition in between;
        // ClickConfirmDragonLevelUpOption restarts it while points remain.
        if (skillPointsToAdd == 0)
        {
            CancelInvoke("AddSkillPointsToSelectedSkill");
            crystalUsedFlyPointsToAdd.text = string.Empty;
            crystalUsedPowerPointsToAdd.text = string.Empty;
            crystalUsedRunPointsToAdd.text = string.Empty;
            crystalUsedSwimPointsToAdd.text = string.Empty;
            useSelectedItemButton.interactable = true;
            DatabaseManager.saveDragonStatsProgress = true;
            Invoke("HideCrystalUsedSkillsPanel", 3);
        }

        skillsToLevelUpTxt.text = "Skills to Level Up : " + DataStorage.skillsLevelUpAmount + " / 4";
    }
    void HideCrystalUsedSkillsPanel()
    {
        crystalUsedPanel.SetActive(false);
    }
    /// <summary>
    /// Restores all four percentage labels and hides every badge. It runs when a crystal use starts
    /// and two seconds after each level-up badge.
    /// </summary>
    void HideCrystalUsedSkillLevelUp()
    {
        crystalUsedFlyLevelUp.SetActive(false);
        crystalUsedPowerLevelUp.SetActive(false);
        crystalUsedRunLevelUp.SetActive(false);
        crystalUsedSwimLevelUp.SetActive(false);
        crystalUsedFlyPercentageGO.SetActive(true);
        crystalUsedPowerPercentageGO.SetActive(true);
        crystalUsedRunPercentageGO.SetActive(true);
        crystalUsedSwimPercentageGO.SetActive(true);
    }

    /// <summary>
    /// Same progress formula as the info panel's second page, applied to the crystal panel widgets.
    /// </summary>
    void DisplaySkillsInfoOnCrystalUsedPanel()
    {
        crystalUsedFlyPoints.text = (DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) + " / " + DataStorage.GetExpToNextSkillLevel(0);
        crystalUsedPowerPoints.text = (DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) + " / " + DataStorage.GetExpToNextSkillLevel(1);
        crystalUsedRunPoints.text = (DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) + " / " + DataStorage.GetExpToNextSkillLevel(2);
        crystalUsedSwimPoints.text = (DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) + " / " + DataStorage.GetExpToNextSkillLevel(3);

        crystalUsedFlyLevel.text = "Lv.  " + DataStorage.flyLevel.ToString();
        crystalUsedPowerLevel.text = "Lv.  " + DataStorage.powerLevel.ToString();
        crystalUsedRunLevel.text = "Lv.  " + DataStorage.runLevel.ToString();
        crystalUsedSwimLevel.text = "Lv.  " + DataStorage.swimLevel.ToString();

        crystalUsedFlySlider.value = ((DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) * 100) / DataStorage.GetExpToNextSkillLevel(0);
        crystalUsedPowerSlider.value = ((DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) * 100) / DataStorage.GetExpToNextSkillLevel(1);
        crystalUsedRunSlider.value = ((DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) * 100) / DataStorage.GetExpToNextSkillLevel(2);
        crystalUsedSwimSlider.value = ((DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) * 100) / DataStorage.GetExpToNextSkillLevel(3);

        crystalUsedFlyPercentage.text = (((DataStorage.flyExp - DataStorage.GetExpFromPreviousLevels(0)) * 100) / DataStorage.GetExpToNextSkillLevel(0)).ToString() + "%";
        crystalUsedPowerPercentage.text = (((DataStorage.powerExp - DataStorage.GetExpFromPreviousLevels(1)) * 100) / DataStorage.GetExpToNextSkillLevel(1)).ToString() + "%";
        crystalUsedRunPercentage.text = (((DataStorage.runExp - DataStorage.GetExpFromPreviousLevels(2)) * 100) / DataStorage.GetExpToNextSkillLevel(2)).ToString() + "%";
        crystalUsedSwimPercentage.text = (((DataStorage.swimExp - DataStorage.GetExpFromPreviousLevels(3)) * 100) / DataStorage.GetExpToNextSkillLevel(3)).ToString() + "%";
    }

    #endregion

    #region DRAGON LEVEL UP PANEL CODE

    /// <summary>
    /// Raised through DataStorage.displayDragonLevelUpPanel. It pauses the crystal ticks, plays the
    /// level-up effects, closes the inventory and info panels, computes the gains and the new rank,
    /// and shows the panel after three seconds. The player then picks a bonus and confirms.
    /// </summary>
    void DisplayDragonLevelUpPanel()
    {
        DataStorage.displayDragonLevelUpPanel = false;
        CancelInvoke("AddSkillPointsToSelectedSkill");
        DragonAnimations.startDragonLevelUpAnimation = true;
        AudioManager.dragonLevelUpAudioEnableAudio = true;
        float increaseAmount = 1;
        InventoryItems.inventoryPanelStatus = false;
        if (inventoryItemPanel.activeSelf == true)
        {
            inventoryItemsScript.inventoryAnimator.SetBool("DisplayInventory", false);
        }
        Invoke("ClickCloseInventoryPanelButton", 1.5f);
        dragonInfoPanel.SetActive(false);
        Invoke("DisplayDragonLevelUpPanelTimer", 3);
        dragonLevelUpTitle.text = DataStorage.dragonName + " Level Up " + DataStorage.skillsLevelUpAmount + " / 4 skills";
        // The display assumes one level; the actual gain on confirm is skillsLevelUpAmount / 4.
        int newLevel = DataStorage.dragonLevel + 1;
        dragonLevelUpDisplay.text = "Dragon Lv. " + dragonLevelUpTempLevel + " -> " + newLevel;
        Debug.Log("MULTIPLICADOR " + DataStorage.skillsLevelUpAmount + " / " + (DataStorage.skillsLevelUpAmount / 4));
        // Mood multiplier: exactly 100 doubles the gain, 60 and above gives 1.5, -60 and below
        // halves it, and anything else keeps 1.
        if (DataStorage.dragonMood == 100)
        {
            increaseAmount = 2;
        }
        else if (DataStorage.dragonMood >= 60)
        {
            increaseAmount = 1.5f;
        }
        else if (DataStorage.dragonMood <= -60)
        {
            increaseAmount = 0.5f;
        }
        Debug.Log("EXTRA WAS " + increaseAmount);
        // Strength nature favours health (20 health, 10 stamina per four skill levels), speed
        // nature the reverse. Four skill levels at mood 70 with strength give 20 * 1 * 1.5 = 30
        // health and 15 stamina.
        if (DataStorage.nature == 0) //Strenght
        {
            Debug.Log(20 * (DataStorage.skillsLevelUpAmount / 4) + " / AGREGADO");
            dragonLevelUpHealthPointsIncrementAmount = (int) (20 * (DataStorage.skillsLevelUpAmount / 4) * increaseAmount);
            dragonLevelUpStaminaPointsIncrementAmount = (int)(10 * (DataStorage.skillsLevelUpAmount / 4) * increaseAmount);
        }
        else if (DataStorage.nature == 1) // Speed
        {
            Debug.Log(20 * (DataStorage.skillsLevelUpAmount / 4) + " / AGREGADO");
            dragonLevelUpHealthPointsIncrementAmount = (int)(10 * (DataStorage.skillsLevelUpAmount / 4) * increaseAmount);
            dragonLevelUpStaminaPointsIncrementAmount = (int)(20 * (DataStorage.skillsLevelUpAmount / 4) * increaseAmount);
        }
        // The gain color follows the multiplier: one each for 2, 1.5 and 0.5, and plain text for
        // 1.
        if(increaseAmount == 2)
        {
            dragonLevelUpHealthPointsIncremented.text = "Health Points <color=#48FF00FF>+" + dragonLevelUpHealthPointsIncrementAmount + "</color>";
            dragonLevelUpStaminaPointsIncremented.text = "Stamina Points <color=#48FF00FF>+" + dragonLevelUpStaminaPointsIncrementAmount + "</color>";
        }
        else if (increaseAmount == 1.5f)
        {
            dragonLevelUpHealthPointsIncremented.text = "Health Points <color=#FFD800FF>+" + dragonLevelUpHealthPointsIncrementAmount + "</color>";
            dragonLevelUpStaminaPointsIncremented.text = "Stamina Points <color=#FFD800FF>+" + dragonLevelUpStaminaPointsIncrementAmount + "</color>";
        }
        else if (increaseAmount == 0.5f)
        {
            dragonLevelUpHealthPointsIncremented.text = "Health Points <color=#FF0000FF>+" + dragonLevelUpHealthPointsIncrementAmount + "</color>";
            dragonLevelUpStaminaPointsIncremented.text = "Stamina Points <color=#FF0000FF>+" + dragonLevelUpStaminaPointsIncrementAmount + "</color>";
        }
        else
        {
            dragonLevelUpHealthPointsIncremented.text = "Health Points +" + dragonLevelUpHealthPointsIncrementAmount;
            dragonLevelUpStaminaPointsIncremented.text = "Stamina Points +" + dragonLevelUpStaminaPointsIncrementAmount;
        }
        dragonLevelUpActualHealth.text = "Health : " + dragonLevelUpTempHealth + " -> " + (DataStorage.dragonHealth + dragonLevelUpHealthPointsIncrementAmount);
        dragonLevelUpActualStamina.text = "Stamina : " + dragonLevelUpTempStamina + " ->" + (DataStorage.dragonStamina + dragonLevelUpStaminaPointsIncrementAmount);
        dragonLevelUpForceBonusPointsTitle.text = "STRENGHT BONUS (x" + DataStorage.forceSkillsLevelUpAmount + ")";
        dragonLevelUpSpeedBonusPointsTitle.text = "SPEED BONUS (x" + DataStorage.speedSkillsLevelUpAmount + ")";
        // Bonus counts are copied here so the choice buttons use the values shown, even though
        // confirm rewrites the stored counts.
        dragonLevelUpTempForceLevelUpAmount = DataStorage.forceSkillsLevelUpAmount;
        dragonLevelUpTempSpeedLevelUpAmount = DataStorage.speedSkillsLevelUpAmount;
        dragonLevelUpForceBonusPoints.text = "Health Points +" + (dragonLevelUpTempForceLevelUpAmount * 10);
        dragonLevelUpSpeedBonusPoints.text = "Stamina Points +" + (dragonLevelUpTempSpeedLevelUpAmount * 10);
        dragonLevelUpForceButton.interactable = true;
        dragonLevelUpSpeedButton.interactable = true;
        // Confirm stays disabled until ChanceDragonLevelUpNatureOption records a bonus choice.
        dragonLevelUpConfirmButton.interactable = false;

        dragonLevelUpIncreaseRankPanel.SetActive(false);
        dragonLevelUpDuelsAvailablePanel.SetActive(false);
        dragonLevelUpNewAttackPanel.SetActive(false);

        // The rank is recomputed from the new level and written to DataStorage immediately, before
        // confirm. Level 4 or below is rank 1, 5 to 10 rank 2, 11 to 15 rank 3, 16 to 25 rank 4,
        // 26 to 35 rank 5, and above 35 rank 6.
        oldDragonMinigameStage = DataStorage.miniGameStage;


        if (newLevel <= 4)
        {
            DataStorage.miniGameStage = 1;
        }
        else if (newLevel <= 10 && newLevel > 4)
        {
            DataStorage.miniGameStage = 2;
        }
        else if (newLevel <= 15 && newLevel > 10)
        {
            DataStorage.miniGameStage = 3;
        }
        else if (newLevel <= 25 && newLevel > 15)
        {
            DataStorage.miniGameStage = 4;
        }
        else if (newLevel <= 35 && newLevel > 25)
        {
            DataStorage.miniGameStage = 5;
        }
        else if (newLevel > 35)
        {
            DataStorage.miniGameStage = 6;
        }


        if(DataStorage.miniGameStage != oldDragonMinigameStage)
        {
            dragonLevelUpIncreaseRankPanel.SetActive(true);
            dragonLevelUpIncreaseRankDescription.text = "Your dragon increased rank to <color=#DA7817FF>RANK " + DataStorage.miniGameStage + "</color>, and now competes against stronger dragons in minigames.";
        }

        // Duels become available from level 5; the notice shows on reaching level 5 or 6.
        if (newLevel == 5 || newLevel == 6 )
        {
            dragonLevelUpDuelsAvailablePanel.SetActive(true);
        }
        // Announces a learned move whose index is in dragonAvailableDuelMoves and whose level
        // equals the new level. If several match, the last one found supplies the text.
        if (newLevel >= 5)
        {
            for (int a = 0; a < DataStorage.dragonDuelMoves.Count; a++)
            {
                for (int b = 0; b < DataStorage.dragonAvailableDuelMoves.Count; b++)
                {
                    if (a == DataStorage.dragonAvailableDuelMoves[b] && DataStorage.dragonDuelMoves[a].Level == newLevel)
                    {
                        dragonLevelUpNewAttackPanel.SetActive(true);
                        dragonLevelUpNewAttackDescription.text = "Your dragon learned " + DataStorage.dragonDuelMoves[a].Name + " a " + DataStorage.dragonDuelMoves[a].Element + " movement.";
                    }
                }
            }
        }
    }

    void DisplayDragonLevelUpPanelTimer()
    {
        dragonLevelUpPanel.SetActive(true);
    }

    /// <summary>
    /// -1 chooses the strength bonus, health +10 per force skill level; any other value chooses
    /// speed, stamina +10 per speed skill level. The chosen option's button is disabled to mark it,
    /// and confirm is enabled.
    /// </summary>
    public void ChanceDragonLevelUpNatureOption(int natureOptionID)
    {
        if (natureOptionID == -1)
        {
            dragonLevelUpForceButton.interactable = false;
            dragonLevelUpSpeedButton.interactable = true;
            dragonLevelUpNatureIDSelected = 0;
            dragonLevelUpNaturePointsToAdd = dragonLevelUpTempForceLevelUpAmount * 10;
        }
        else
        {
            dragonLevelUpForceButton.interactable = true;
            dragonLevelUpSpeedButton.interactable = false;
            dragonLevelUpNatureIDSelected = 1;
            dragonLevelUpNaturePointsToAdd = dragonLevelUpTempSpeedLevelUpAmount * 10;
        }
        Debug.Log("OPTION " + dragonLevelUpNaturePointsToAdd);
        dragonLevelUpConfirmButton.interactable = true;
    }

    /// <summary>
    /// Applies the gains computed when the panel opened, adds one level and 10 mood per four skill
    /// level-ups, and keeps the remainder for the next level. The leftover force and speed counts
    /// are then redistributed. Example: 6 skill level-ups with force 4 and speed 2 give +1 level,
    /// +10 mood, remainder 2, then force 2 and speed 0.
    /// </summary>
    public void ClickConfirmDragonLevelUpOption()
    {
        int dif = DataStorage.skillsLevelUpAmount % 4;
        Debug.Log("DIF " + dif);
        DataStorage.dragonHealth += dragonLevelUpHealthPointsIncrementAmount;
        DataStorage.dragonStamina += dragonLevelUpStaminaPointsIncrementAmount;
        DataStorage.dragonLevel += DataStorage.skillsLevelUpAmount / 4;
        DataStorage.dragonMood += ((DataStorage.skillsLevelUpAmount / 4) * 10);
        DataStorage.skillsLevelUpAmount = dif;
        if (dif < 1)
        {
            DataStorage.forceSkillsLevelUpAmount = 0;
            DataStorage.speedSkillsLevelUpAmount = 0;
        }
        else
        {
            // With one or three leftovers the larger side keeps the extra, and ties favour speed.
            // With two, a tie splits them 1 and 1.
            if (dif == 1)
            {
                if (DataStorage.forceSkillsLevelUpAmount > DataStorage.speedSkillsLevelUpAmount)
                {
                    DataStorage.forceSkillsLevelUpAmount = 1;
                    DataStorage.speedSkillsLevelUpAmount = 0;
                }
                else
                {
                    DataStorage.forceSkillsLevelUpAmount = 0;
                    DataStorage.speedSkillsLevelUpAmount = 1;
                }
            }
            else if (dif == 2)
            {
                if (DataStorage.forceSkillsLevelUpAmount > DataStorage.speedSkillsLevelUpAmount)
                {
                    DataStorage.forceSkillsLevelUpAmount = 2;
                    DataStorage.speedSkillsLevelUpAmount = 0;
                }
                else if (DataStorage.forceSkillsLevelUpAmount < DataStorage.speedSkillsLevelUpAmount)
                {
                    DataStorage.forceSkillsLevelUpAmount = 0;
                    DataStorage.speedSkillsLevelUpAmount = 2;
                }
                else
                {
                    DataStorage.forceSkillsLevelUpAmount = 1;
                    DataStorage.speedSkillsLevelUpAmount = 1;
                }
            }
            else
            {
                if (DataStorage.forceSkillsLevelUpAmount > DataStorage.speedSkillsLevelUpAmount)
                {
                    DataStorage.forceSkillsLevelUpAmount = 2;
                    DataStorage.speedSkillsLevelUpAmount = 1;
                }
                else
                {
                    DataStorage.forceSkillsLevelUpAmount = 1;
                    DataStorage.speedSkillsLevelUpAmount = 2;
                }
            }
        }
        


        // The bonus uses the count captured when the panel opened, not the counts just rewritten
        // above.
        if (dragonLevelUpNatureIDSelected == 0)
        {
            DataStorage.dragonHealth += dragonLevelUpNaturePointsToAdd;
        }
        else
        {
            DataStorage.dragonStamina += dragonLevelUpNaturePointsToAdd;
        }


        dragonLevelUpPanel.SetActive(false);
        DragonGrowth.getInfoSizeForNewLevel = true;
        DatabaseManager.saveDragonStatsProgress = true;
        // Resumes the crystal ticks paused by DisplayDragonLevelUpPanel, with the same interval.
        if (skillPointsToAdd > 0)
        {
            InvokeRepeating("AddSkillPointsToSelectedSkill", 0, timerToAddExp);
        }
        dragonLevelUpTempLevel = DataStorage.dragonLevel;
        // After a rank change the list of same-rank dragons is cleared, and two seconds later a
        // reload for the new rank is requested.
        if(DataStorage.miniGameStage != oldDragonMinigameStage)
        {
            DataStorage.dragonsSimilarStageDatabaseID.Clear();
            Invoke("VerifyDragonMinigameStageOnNewLevel", 2);
        }
    }
    /// <summary>
    /// oldDragonMinigameStage changes only when the next level-up panel opens, so the check still
    /// sees the rank change and requests the reload.
    /// </summary>
    void VerifyDragonMinigameStageOnNewLevel()
    {
        Debug.LogError("CHECKING STAGE " + DataStorage.miniGameStage + " / " + oldDragonMinigameStage);
        if (DataStorage.miniGameStage != oldDragonMinigameStage)
        {
            DataStorage.dragonsSimilarStageDatabaseID.Clear();
            DatabaseManager.loadAllDragonsInfo = true;
        }
    }
    #endregion
    /// <summary>
    /// Called 1.5 seconds into a level-up, after the inventory animator has been told to hide.
    /// </summary>
    void ClickCloseInventoryPanelButton()
    {
        inventoryItemPanel.SetActive(false);
    }

    /// <summary>
    /// One-second countdown loop started by Update. While logged in and offline, it lowers the
    /// counter, asks for a connection check, updates the text and reschedules itself; at 0 it
    /// forces a log-out. Once back online, it hides the warning and resets the counter to 0 so the
    /// next outage starts again from 15.
    /// </summary>
    void TimerToLogOut()
    {

        if(DataStorage.isLogged == false)
        {
            return;
        }
            
        if (DataStorage.internetConnectionStatus == false && DataStorage.isLogged == true)
        {
            timerToLogOut--;
            DataStorage.verifyInternetConnection = true;
            noInternetConnectionDescription.text = "Please verify your connection to internet \n <color=#FF1A1AFF>Auto Log Out in " + timerToLogOut +" seconds.</color>";
            Invoke("TimerToLogOut", 1);
            // ClickOnForceLogOut cancels the call scheduled just above, so the loop ends here.
            if (timerToLogOut == 0)
            {
                ClickOnForceLogOut();
            }
        }
        else
        {
            noInternetConnectionPanel.SetActive(false);
            CancelInvoke("TimerToLogOut");
            timerToLogOut = 0;
        }

    }

    /// <summary>
    /// Clears the six load-success flags and the session state, requests sign-out, empties the
    /// inventory and crystal lists, and loads the splash screen in place of the main scene.
    /// </summary>
    public void ClickOnForceLogOut()
    {
        for (int a = 0; a < 6; a++)
        {
            DataStorage.dataSuccessfullyLoaded[a] = false;
        }
        Debug.Log("DESCONECTAR");
        ScenesLoader.loadMainScene = false;
        CancelInvoke("TimerToLogOut");
        DataStorage.isLogged = false;
        DataStorage.randomKey = string.Empty;
        DatabaseManager.signOut = true;
        DataStorage.Inventory.Clear();
        DataStorage.crystalAmount.Clear();
        ScenesLoader.loadSplashScreen = true;
    }

    /// <summary>
    /// Opens the purchase box for the given id and sets its price. Coins cost 10 for 1000. Energy
    /// costs a tenth of the missing energy with a minimum of 1: energy 37 costs 63 / 10 = 6, energy
    /// 95 rounds down to 0 and becomes 1. Hunger costs 5. Mood costs about a tenth of the missing
    /// mood: mood 30 costs 7.
    /// </summary>
    public void ClickPurchaseWithEmeralds(int id)
    {
        purchseWithEmeraldsPanel.SetActive(true);
        purchaseWithEmeraldsConfirmationPanel.SetActive(false);
        purchaseWithEmeraldsID = id;
        resultsOnPurchasePanel.SetActive(false);
        int energyCost = 0;
        if (id == 0)
        {
            purchaseWithEmeraldsTitle.text = "PURCHASE COINS";
            purchaseWithEmeraldsDescription.text = "Purchase <color=#ffff00ff>1000</color> Coins for <color=#ffff00ff>10</color> Emeralds?";
            emeraldsToPurchaseAmount = 10;
            itemAmountToPurchaseWithEmeralds = 1000;
        }
        else if (id == 1)
        {
            purchaseWithEmeraldsTitle.text = "REFILL ENERGY";
            energyCost = (int) (100 - DataStorage.dragonEnergy) / 10;
            if(energyCost == 0)
            {
                energyCost = 1;
            }
            purchaseWithEmeraldsDescription.text = "Refill Energy <color=#ffff00ff>(" + (100 - DataStorage.dragonEnergy) + " points)</color> for <color=#ffff00ff>" + energyCost + "</color> Emeralds?";
            emeraldsToPurchaseAmount = energyCost;
            itemAmountToPurchaseWithEmeralds = 100 - DataStorage.dragonEnergy;
        }
        else if (id == 2)
        {
            purchaseWithEmeraldsTitle.text = "ELIMINATE HUNGER";
            purchaseWithEmeraldsDescription.text = "Satisfy your Dragon <color=#ffff00ff> Hunger</color> for <color=#ffff00ff>5</color> Emeralds?";
            emeraldsToPurchaseAmount = 5;
        }
        else if(id == 3)
        {
            purchaseWithEmeraldsTitle.text = "DRAGON HAPPINESS";
            Debug.Log(Mathf.RoundToInt((100 - DataStorage.dragonMood) / 10));
            emeraldsToPurchaseAmount = Mathf.RoundToInt((100 - DataStorage.dragonMood) / 10);
            purchaseWithEmeraldsDescription.text = "Increment your dragon's <color=#ffff00ff>Hapiness</color> for <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds?";
        }
    }

    /// <summary>
    /// Checks the balance before anything else, then either shows the confirmation or explains why
    /// nothing can be bought. Hunger needs the maximum to exceed hunger + 5: max 100 and hunger 96
    /// gives 100 &gt; 101, which is false, so it is refused.
    /// </summary>
    public void ClickOnContinuePurchaseWithEmeralds()
    {
        if (DataStorage.userEmeralds >= emeraldsToPurchaseAmount)
        {
            purchaseWithEmeraldsConfirmationPanel.SetActive(true);
            if (purchaseWithEmeraldsID == 0)
            {
                purchaseWithEmeraldsConfirmation.text = "Are you sure you want to spend <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds to get <color=#ffff00ff>" + itemAmountToPurchaseWithEmeralds + "</color> Coins?";
            }
            else if (purchaseWithEmeraldsID == 1)
            {
                if (DataStorage.dragonEnergy < 100)
                {
                    purchaseWithEmeraldsConfirmation.text = "Are you sure you want to spend <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds to refill your <color=#ffff00ff>Dragon Energy Points (" + itemAmountToPurchaseWithEmeralds + ")</color>?";
                }
                else
                {
                    purchaseWithEmeraldsConfirmationPanel.SetActive(false);
                    resultsOnPurchasePanel.SetActive(true);
                    resultsOnPurchaseDescription.text = "<color=#FF0000FF>Your Dragon's Energy its already full</color>";
                }
            }
            else if (purchaseWithEmeraldsID == 2)
            {
                if (DataStorage.dragonMaxHungerPoints > DataStorage.dragonHunger + 5)
                {
                    purchaseWithEmeraldsConfirmation.text = "Are you sure you want to spend <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds to satisfy your <color=#ffff00ff>Dragon Hunger</color>?";
                }
                else
                {
                    purchaseWithEmeraldsConfirmationPanel.SetActive(false);
                    resultsOnPurchasePanel.SetActive(true);
                    resultsOnPurchaseDescription.text = "<color=#FF0000FF>Your Dragon's Hunger its almost full</color>";
                }
            }

            else if (purchaseWithEmeraldsID == 3)
            {
                if (DataStorage.dragonMood < 100)
                {
                    purchaseWithEmeraldsConfirmation.text = "Are you sure you want to spend <color=#ffff00ff>" + emeraldsToPurchaseAmount + "</color> Emeralds to increase your dragon's <color=#ffff00ff>Happiness</color>?";
                }
                else
                {
                    purchaseWithEmeraldsConfirmationPanel.SetActive(false);
                    resultsOnPurchasePanel.SetActive(true);
                    resultsOnPurchaseDescription.text = "<color=#FF0000FF>Your Dragon's Happiness is at maximum</color>";
                }
            }
        }
        else
        {
            resultsOnPurchasePanel.SetActive(true);
            resultsOnPurchaseDescription.text = "<color=#FF0000FF>You dont have enought Emeralds</color>";
        }
    }

    public void ClickCancelPurchaseWithEmeralds()
    {
        purchseWithEmeraldsPanel.SetActive(false);
    }

    /// <summary>
    /// Hands the id and price to DatabaseManager. The outcome comes back through
    /// purchaseWithEmeraldsResponse, which Update handles.
    /// </summary>
    public void ClickConfirmPurchaseWithEmeralds()
    {
        DatabaseManager.purchaseWithEmeralds = true;
        DatabaseManager.purchaseWithEmeraldsIdTransaction = purchaseWithEmeraldsID;
        DatabaseManager.purchaseWithEmeraldsSpendAmount = emeraldsToPurchaseAmount;
    }

    #region USER PROFILE

    /// <summary>
    /// Closes the other main panels, refreshes daily tasks and marks the inventory as closed before
    /// showing the profile.
    /// </summary>
    public void ClickUserProfilePanel()
    {
        HideAllPanels();
        userProfilePanel.SetActive(true);
        userProfileScript.SetInforForDailyTasks();
        InventoryItems.inventoryPanelStatus = false;
    }

    public void ClickCloseUserProfilePanel()
    {
        userProfilePanel.SetActive(false);
    }
    #endregion

    #region NOTIFICATION PANEL
    /// <summary>
    /// Opens the notifications panel and asks the database to load minigame notifications.
    /// </summary>
    public void ClickNotificationsPanel()
    {
        notificationsScript.EnableNotificationsPanel();
        DatabaseManager.loadAllMinigamesNotificationsInfo = true;
    }
    #endregion

    #region SPECIAL ITEM RECEIVED
    /// <summary>
    /// For itemType 0, ids up to 8 load from the food image folder and higher ids from the
    /// special-item folder; other types keep the previous sprite. The name comes from
    /// DataStorage.InventoryItems[itemId], with an "s" added when the amount is not 1.
    /// </summary>
    public void DisplayReceivedItemPanel(int itemType, int itemId, int itemAmount)
    {
        receivedItemPanel.SetActive(true);
        if (itemType == 0)
        {
            if (itemId <= 8)
            {
                receivedItemImage.sprite = Resources.Load<Sprite>(DataStorage.foodItemImagePath + DataStorage.InventoryItems[itemId].Name);
            }
            else
            {
                receivedItemImage.sprite = Resources.Load<Sprite>(DataStorage.specialItemImagePath + DataStorage.InventoryItems[itemId].Name);
            }
        }
        if(itemAmount == 1)
        {
            receivedItemDescription.text = "You received <color=#ffff00ff>" + itemAmount + "</color> " + DataStorage.InventoryItems[itemId].Name;
        }
        else
        {
            receivedItemDescription.text = "You received <color=#ffff00ff>" + itemAmount + "</color> " + DataStorage.InventoryItems[itemId].Name + "s";
        }
    }

    public void ClickDisableReceivedItemPanel()
    {
        receivedItemPanel.SetActive(false);
    }
    #endregion
    #region ERROR USING INVENTORY ITEM
    /// <summary>
    /// Closing the error returns the player to the inventory contents.
    /// </summary>
    public void ClickCloseErrorOnUsingInventoryItem()
    {
        errorUsingInventoryItemPanel.SetActive(false);
        inventoryItemsScript.inventoryContentPanel.SetActive(true);
    }
    #endregion
    #region LEADERBOARD
    /// <summary>
    /// The leaderboard panel and its script object are switched on and off together.
    /// </summary>
    public void EnableLeaderboardPanel()
    {
        leaderboardPanel.SetActive(true);
        leaderboardScriptGO.SetActive(true);
    }

    public void DisableLeaderboardPanel()
    {
        leaderboardPanel.SetActive(false);
        leaderboardScriptGO.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Shows the touch controls help on mobile and the desktop help otherwise.
    /// </summary>
    public void DisplayTutorialControlsPanel()
    {
        controlsTutorialPanel.SetActive(true);
        if(DataStorage.mobileVersion == true)
        {
            controlsWindowsPanel.SetActive(false);
            controlsAndroidPanel.SetActive(true);
        }
        else
        {
            controlsWindowsPanel.SetActive(true);
            controlsAndroidPanel.SetActive(false);
        }
    }

    public void HideTutorialControlsPanel()
    {
        controlsTutorialPanel.SetActive(false);
    }

    #region SPECIAL BOOST INFO
    /// <summary>
    /// Defers the boost check by one second.
    /// </summary>
    public void VerifySpecialBoostInfo()
    {
        Invoke("SpecialBoostPanel", 1);
    }

    /// <summary>
    /// Shows the banner only when some boost is active; it then starts the per-second countdown and
    /// unfreezes the boost timer. Time is written as mm:ss, so 125 seconds reads "02:05". The icon
    /// follows the same priority as Start: speed, stamina, power.
    /// </summary>
    void SpecialBoostPanel()
    {
        specialBoostPanel.SetActive(false);
        if (DataStorage.staminaSpecialBoost || DataStorage.speedSpecialBoost || DataStorage.powerSpecialBoost)
        {
            specialBoostPanel.SetActive(true);
            DisplaySpecialBoostTimer();
            DataStorage.freezeSpecialBoostTimer = false;
        }
        specialBoostTimer.text = (DataStorage.specialBoostTimer / 60).ToString("00") + ":" + (DataStorage.specialBoostTimer % 60).ToString("00");
        if (DataStorage.speedSpecialBoost)
        {
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/SpeedBoostIcon");
            specialBoostTitle.text = "SPEED BOOST";
        }
        else if (DataStorage.staminaSpecialBoost)
        {
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/StaminaBoostIcon");
            specialBoostTitle.text = "STAMINA BOOST";
        }
        else if (DataStorage.powerSpecialBoost)
        {
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/PowerBoostIcon");
            specialBoostTitle.text = "POWER BOOST";
        }
    }

    /// <summary>
    /// Reschedules itself each second only while the banner is active. When the timer reaches 0 or
    /// less, the banner is hidden and the next call ends the loop.
    /// </summary>
    void DisplaySpecialBoostTimer()
    {
        if (specialBoostPanel.activeSelf)
        {
            specialBoostTimer.text = (DataStorage.specialBoostTimer / 60).ToString("00") + ":" + (DataStorage.specialBoostTimer % 60).ToString("00");
            Invoke("DisplaySpecialBoostTimer", 1);
            if (DataStorage.specialBoostTimer <= 0)
            {
                specialBoostPanel.SetActive(false);
            }
        }
    }

    public void HideSpecialBoostReceivedPanel()
    {
        specialBoostReceivedPanel.SetActive(false);
    }
    #endregion
    #region PURCHASE EMERALDS PANEL
    /// <summary>
    /// Picks the mobile or desktop variant by DataStorage.mobileVersion before showing the shared
    /// container.
    /// </summary>
    public void EnablePurchaseEmeraldsPanel()
    {
        if (DataStorage.mobileVersion == true)
        {
            purchaseEmeraldsMobilePanel.SetActive(true);
            purchaseEmeraldsDesktopPanel.SetActive(false);
        }
        else
        {
            purchaseEmeraldsMobilePanel.SetActive(false);
            purchaseEmeraldsDesktopPanel.SetActive(true);
        }
        purchaseEmeraldsPanel.SetActive(true);
    }

    public void DisablePurchaseEmeraldsPanel()
    {
        purchaseEmeraldsPanel.SetActive(false);
    }
    #endregion
}
