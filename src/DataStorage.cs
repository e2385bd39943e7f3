/*
 * Holds the game's shared state in public static fields, and uses one persistent MonoBehaviour to
 * build the static catalogs and run timed background work. On Start it fills the item, crystal,
 * duel-move and tree tables, reads the audio volumes from PlayerPrefs, and starts repeating
 * invokes for the connection check and the one-second energy countdown. Other code asks for work
 * by setting static flags such as activateSpecialStaminaBoost or startCheckSession. Update polls
 * these flags every frame, clears the one-shot ones, and starts the matching routine or Invoke
 * chain. The static helpers AddExpToSkill, GetExpToNextSkillLevel, GetExpFromPreviousLevels and
 * SetDuelMoves compute skill levels and duel damage from the same fields. SetDuelMoves and
 * dragonFavoriteFoodName index tables that Start fills, so they need Start to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Every field is static, so all scripts share one copy of each value no matter how many
/// DataStorage components exist. Only the instance methods (Start, Update and the invoked routines)
/// depend on a live component.
/// </summary>
public class DataStorage : MonoBehaviour
{
    /// <summary>
    /// Seven flags, all false until some code sets them; nothing in this class reads or writes them
    /// after creation.
    /// </summary>
    public static bool[] dataSuccessfullyLoaded = new bool[7];

    /// <summary>
    /// Set per component in the Inspector. Start copies it into the static mobileVersion, so other
    /// code should read mobileVersion, and only after Start has run.
    /// </summary>
    public bool isMobile;

    //GAME VERSION
    public static String actualGameVersion;
    public static String windowsDownloadLink;

    //DRAGON COLORS
    public static int[] tigerDragonMatID = new int[] { 3, 0, 2, 5, 4, 1 };
    public static int[] mouseDragonMatID = new int[] { 2, 0, 3, 4, 5, 1 };
    public static int[] seaDragonMatID = new int[] { 3, 1, 2, 4, 5, 0 };

	/// <summary>
	/// Six slots, matching the six entries in each material ID array above. Unassigned slots stay
	/// null.
	/// </summary>
	public static Material[] selectedDragonMaterial = new Material[6];

    /// <summary>
    /// Four entries in each array, stored as strings rather than numbers, so code that compares
    /// them has to parse them first.
    /// </summary>
    public static string[] userMinigamesRecordTimes = new string[4];
    public static string[] globalMinigamesRecordTimes = new string[4];

    //MOBILE VERSION
    public static bool mobileVersion;

    //EGG INDEX
    public static int eggSelectedIndex;

    //DRAGON ATTRIBUTES
    public static string dragonName;
    /// <summary>
    /// The dragon fields below describe the single active dragon. AddExpToSkill, SetDuelMoves and
    /// ReduceEnergyTimer read and change several of them directly.
    /// </summary>
    public static int dragonStage;
    public static int miniGameStage;
    public static int dragonLives;
    public static bool dragonIsSick;
    public static int dragonSickTimer;
    public static bool dragonIsInjured;
    public static int dragonInjuredTimer;
    /// <summary>
    /// ReduceEnergyTimer treats 100 or more as full. While energy is below that, the countdown adds
    /// one point every 300 ticks.
    /// </summary>
    public static int dragonEnergy;
    public static int minutesToRefillEnergy;
    public static int nature;
    public static string dragonBornDate;
    public static int dragonLevel;
    /// <summary>
    /// AddExpToSkill overwrites this on every call with the sum of flyExp, powerExp, runExp and
    /// swimExp, so a value assigned here directly lasts only until the next call.
    /// </summary>
    public static int totalExp;
    public static int dragonType;
    public static int dragonHealth;
    public static int dragonStamina;
    public static int dragonMood;
    public static string dragonMoodDesc_1;
    public static string dragonMoodDesc_2;
    public static string dragonMoodDesc_3;

    /// <summary>
    /// The backing list for Inventory. It is public as well, so code can reach the same list
    /// through either name.
    /// </summary>
    public static List<Item> _inventory = new List<Item>();

    /// <summary>
    /// The setter swaps in a whole new list object. Code that kept a reference to the old list
    /// keeps seeing the old contents.
    /// </summary>
    public static List<Item> Inventory
    {
        get
        {
            return _inventory;
        }

        set
        {
            _inventory = value;
        }
    }

    /// <summary>
    /// Starts empty. Nothing in this class adds to it, so it has to be filled before anyone reads
    /// it by index.
    /// </summary>
    public static List<int> crystalAmount = new List<int>();

    //COLORS
    public static string firstMatColor;
    public static string secondMatColor;
    public static string thirdMatColor;
    public static string fourthMatColor;

    /// <summary>
    /// An index, as opposed to the color strings above it. The graveyard and minigame sections keep
    /// matching copies of both kinds.
    /// </summary>
    public static int dragonEyeMaterialIndex;

    //ABILITIES VARIABLES
    public static int skillsLevelUpAmount;

    /// <summary>
    /// Counts level-ups of the fly and power skills, while speedSkillsLevelUpAmount counts run and
    /// swim. Each level-up also adds to skillsLevelUpAmount, so the two split counts add up to the
    /// increase in the shared counter.
    /// </summary>
    public static int forceSkillsLevelUpAmount;
    public static int speedSkillsLevelUpAmount;

    /// <summary>
    /// Only ever set to true in this class, when skillsLevelUpAmount is 4 or more. Clearing it is
    /// left to whoever shows the panel.
    /// </summary>
    public static bool displayDragonLevelUpPanel;

    //ADDITIONAL INFO
    public static int dragonGender;

    public static int dragonMaxHungerPoints;
    public static float dragonHunger;

    public static int dragonFavoriteFood;
    /// <summary>
    /// Looks up InventoryItems by position. This works because PopulateInventoryItems adds the
    /// items in ItemID order 0 to 34, so each index matches its ID. Reading it before Start, or
    /// with a value outside 0..34, throws an ArgumentOutOfRangeException from List.
    /// </summary>
    public static string dragonFavoriteFoodName
    {
        get
        {
            return InventoryItems[dragonFavoriteFood].Name;
        }
    }

    public static int dragonID;

    //Dragon Freeze Status
    public static bool freezeDragonMovement;

    public static bool freezeDragonUnderwater;
    public static bool freezeDragonAttacks;
    public static bool freezeDragonJump;
    public static bool freezeDragonFly;

    public static int duelsLosedAmount;

    //DUEL Variables
    public static bool dragonIsOnDuel;
    public static GameObject duelTargetOnThisRound;
    public static int coinsWonOnDuelReward;
    public static int crystalsWonOnDuelRewardAmount;
    public static int crystalWonOnDuelRewardType;

    public static int wonIdFromDuel;

    ///////////////PLAYER//////////////////
    //Skills

    public static int powerLevel;
    public static int powerExp;
    public static int runLevel;
    public static int runExp;
    public static int swimLevel;
    public static int swimExp;
    public static int flyLevel;
    public static int flyExp;

    //CHECK IF THE DRAGON DIED
    public static bool dragonIsDead;

    //USER CREDENTIALS
    public static int userID;

    /// <summary>
    /// Plain static strings. They stay in memory for the whole session, because this object
    /// survives scene loads.
    /// </summary>
    public static string username;
    public static string userEmail;
    public static string EncryptedRecoveryKey;
    public static string recoveryKey;

    public static int userCoins;
    public static int userEmeralds;
    public static string loginDate;
    public static string lastSavedDate;

    /// <summary>
    /// ReduceEnergyTimer returns at once while this is false, so energy only refills while the user
    /// is logged in.
    /// </summary>
    public static bool isLogged;
    public static bool isOnLoginScreen;
    /// <summary>
    /// A one-shot request. Update clears it on the frame it sees it and schedules
    /// UpdateActiveSession 15 seconds later.
    /// </summary>
    public static bool startCheckSession;
    public static string randomKey;
    public static string randomKey2;

    public static int clientServerDiffMinutes;

    public static bool getDailyFoodCrate;
    public static string dailyRandomCrateDate;
    public static string dailyRandomCrateNextDate;

    //COINS COLLECTING SYSTEM
    public static int coinsCollectedOnThisRound;

    public static int minutesFromLastLogin;

    //TIMER
    public static float secondsTimer;

    /// <summary>
    /// The seconds left until the next energy point. ReduceEnergyTimer takes one off per tick and
    /// resets it to 300.
    /// </summary>
    public static int energyFiveMinutesTimer;

    /// <summary>
    /// A display string built by ReduceEnergyTimer in the form minutes, colon, two-digit seconds.
    /// 125 seconds, for example, becomes "2:05".
    /// </summary>
    public static string energyTimer;
    public static float energyMinutesTimer;
    public static float energySecondsTimer;

    //INTERNET CONNECTION
    public static bool internetConnectionStatus;

    /// <summary>
    /// Set to true every 15 seconds by VerifyInternetStatusIsActive. Update calls
    /// CheckInternetConnection on any frame where it is true.
    /// </summary>
    public static bool verifyInternetConnection;

    //ITEM OR CRYSTAL SYSTEM VARIABLES
    public static int inventoryItemSelected;

    public static int usedItemFromInventoryAmount;
    public static int usedItemFromInventoryID;

    /// <summary>
    /// The item catalog, filled once by PopulateInventoryItems. An item's position equals its
    /// ItemID, which the code relies on wherever it indexes this list by ID.
    /// </summary>
    public static List<Item> InventoryItems = new List<Item>();
    /// <summary>
    /// The crystal catalog, filled by PopulateCrystalsItems with IDs 0 to 11 in list order. The IDs
    /// come in groups of three (normal, medium, big) for fly, power, run and swim, the same order
    /// as the skill IDs 0 to 3.
    /// </summary>
    public static List<Item> InventoryCrystals = new List<Item>();

    //DEAD OR USED ITEM
    public static bool displayDragonLoseHeart;

    //FOR INVENTORY ITEM SELECT SYSTEM
    public static bool coinsCurrency;

    //SHOP VARIABLES
    public static int itemSelectedOnShopID;

    public static int itemSelectedOnShopAmount;
    public static int purchaseOnShopTotal;

    //MINIGAMES VARIABLES
    public static int minigameSelectedID;

    public static int opponentDragonHealthPoints;
    public static int opponentDragonPowerPoints;
    public static int opponentDragonRunPoints;
    public static bool isDragonBoosted;
    public static bool boostIsPressedByShift;
    public static int dragonActualStaminaPoints;
    public static float horizontalJoystickValue;
    public static float verticalJoysticValue;
    public static float cameraJoystickVertical;
    public static float cameraJoystickHorizontal;

    /// <summary>
    /// Folder prefixes that end in a slash, so an icon name can be added straight after them.
    /// </summary>
    public static string crystalsImagePath = "UI/Sprites/CrystalIcons/";
    public static string foodItemImagePath = "UI/Sprites/FoodIcons/";
    public static string specialItemImagePath = "UI/Sprites/SpecialItemsIcons/";
    public static string treeItemImagePath = "UI/Sprites/TreeIcons/";

    /// <summary>
    /// Three fixed point sizes for small, normal and big crystals. They are separate from the Value
    /// fields in the crystal catalog.
    /// </summary>
    public static int smallCrystalPointsToAdd = 3;
    public static int crystalPointsToAdd = 10;
    public static int bigCrystalPointsToAdd = 20;

    /// <summary>
    /// These arrays have a fixed six slots. The "similar stage" lists below start empty and grow,
    /// so their length depends on what was added to them.
    /// </summary>
    public static int[] dragonsForMinigamesDatabaseID = new int[6];

    public static string[] dragonsForMinigamesNames = new string[6];
    public static int[] dragonsForMinigamesLevel = new int[6];
    public static int[] dragonsForMinigamesRunLevel = new int[6];
    public static int[] dragonsForMinigamesStamina = new int[6];
    public static int[] dragonsForMinigamesTotalExp = new int[6];
    public static int[] dragonsForMinigamesFlyLevel = new int[6];
    public static int[] dragonsForMinigamesSwimLevel = new int[6];
    public static int[] dragonsForMinigamesDragonType = new int[6];

    /// <summary>
    /// Kept as separate lists per attribute, not as a list of records. Anything that adds or
    /// removes at one position has to do the same in every list of the group, or reading them by
    /// index will mix up entries.
    /// </summary>
    public static List<int> dragonsSimilarStageDatabaseID = new List<int>();

    public static List<string> dragonsSimilarStageNames = new List<string>();
    public static List<int> dragonsSimilarStageLevel = new List<int>();
    public static List<int> dragonsSimilarStageRunLevel = new List<int>();
    public static List<int> dragonsSimilarStageStamina = new List<int>();
    public static List<int> dragonsSimilarStageTotalExp = new List<int>();
    public static List<int> dragonsSimilarStageFlyLevel = new List<int>();
    public static List<int> dragonsSimilarStageSwimLevel = new List<int>();
    public static List<int> dragonsSimilarStageDragonType = new List<int>();
    public static List<string> dragonsSimilarStageFirstMatColor = new List<string>();
    public static List<string> dragonsSimilarStageSecondMatColor = new List<string>();
    public static List<string> dragonsSimilarStageThirdMatColor = new List<string>();
    public static List<string> dragonsSimilarStageFourthMatColor = new List<string>();
    public static List<int> dragonsSimilarStageEyesMaterialIndex = new List<int>();

    /// <summary>
    /// Six slots each, matching the other per-dragon minigame arrays.
    /// </summary>
    public static string[] firstsMatColorForMinigames = new string[6];
    public static string[] secondsMatColorForMinigames = new string[6];
    public static string[] thirdsMatColorForMinigames = new string[6];
    public static string[] fourthsMatColorForMinigames = new string[6];

    public static int[] eyesMaterialIndexForMinigames = new int[6];

    //AVAILABLE DRAGONS FOR DUELS
    public static List<int> availableDragonsForDuelID = new List<int>();

    public static List<int> opponentDragonForDuelAvailableDuelMoves = new List<int>();

    //MARKET
    public static bool offerOnMarketIsItem;

    public static int offerOnMarketItemID;
    public static int offerOnMarketItemAmount;
    public static int offerOnMarketItemPricePerUnit;

    public static int itemSelectedOnMarketAmount;
    public static int idOfMarketPurchase;

    public static int userOffersAmount;

    //MARKET OFFERS
    public static List<int> marketOffersIds = new List<int>();

    public static List<int> marketOffersUserId = new List<int>();
    public static List<int> marketOffersItemId = new List<int>();
    public static List<int> marketOffersIsItem = new List<int>();
    public static List<int> marketOffersItemAmount = new List<int>();
    public static List<int> marketOffersPricePerUnit = new List<int>();

    /// <summary>
    /// A fixed 47 slots. Any index of 47 or above throws IndexOutOfRangeException.
    /// </summary>
    public static int[] marketOffersAmountsPerItem = new int[47];

    //USER OFFERS
    public static List<int> ownMarketOffersIds = new List<int>();

    public static List<int> ownMarketOffersItemId = new List<int>();
    public static List<int> ownMarketOffersItemAmount = new List<int>();
    public static List<int> ownMarketOffersPricePerUnit = new List<int>();
    public static List<int> ownMarketOffersType = new List<int>();
    public static int ownMarketOfferID;

    //MARKET NOTIFICATIONS
    public static int marketNotificationsTempAmount;

    public static int marketNotificationsAmount;

    public static List<int> marketNotificationId = new List<int>();

    public static List<int> marketNotificationItemId = new List<int>();
    public static List<int> marketNotificationItemAmount = new List<int>();
    public static List<int> marketNotificationCoinsAmount = new List<int>();
    public static List<int> marketNotificationStatus = new List<int>();
    public static List<int> marketNotificationIsItem = new List<int>();

    public static List<string> marketNotificationDate = new List<string>();

    public static int selectedMarketNotificationId;
    public static int selectedMarketNotificationCoinsAmount;

    //DUELS MOVES

    public static List<DuelMove> dragonDuelMoves = new List<DuelMove>();

    /// <summary>
    /// Rebuilt together with the damage list and the comma string by SetDuelMoves. The damage for a
    /// move sits at the same index as its ID.
    /// </summary>
    public static List<int> dragonAvailableDuelMoves = new List<int>();
    public static List<int> dragonAvailableDuelMovesDamage = new List<int>();

    /// <summary>
    /// The learned move IDs joined with a comma after each one, trailing comma included. Moves 0, 1
    /// and 3 give "0,1,3,".
    /// </summary>
    public static string dragonAvailableDuelMovesSTR;
    public static int currentDuelID;
    public static int dragonDuelStage;

    //MINIGAME NOTIFICATION
    public static List<int> minigameNotificationIDTemp = new List<int>();

    public static List<int> minigameNotificationID = new List<int>();
    public static List<string> minigameNotificationDescription = new List<string>();
    public static List<int> minigameNotificationCoinsAmount = new List<int>();
    public static List<int> minigameNotificationCrystalAmout = new List<int>();
    public static List<int> minigameNotificationCrystalID = new List<int>();
    public static int selectedMinigameNotificationId;

    //OFFLINE NOTIFICATIONS
    public static List<string> offlineNotificationDescription = new List<string>();

    //EGG HATCH MOVEMENT CONTROL
    public static bool stopEggHatch = true;

    //GRAVEYARD DRAGON
    public static string graveyardName;

    public static string graveyardBornDate;
    public static int graveyardGender;
    public static int graveyardLevel;
    public static int graveyardEggIndex;
    public static int graveyardFavoriteFood;
    public static int graveyardExp;
    public static int graveyardStamina;
    public static int graveyardHealth;

    public static int graveyardPowerLevel;
    public static int graveyardPowerPoints;
    public static int graveyardFlyLevel;
    public static int graveyardFlyPoints;
    public static int graveyardSwimLevel;
    public static int graveyardSwimPoints;
    public static int graveyardRunLevel;
    public static int graveyardRunPoints;

    public static string graveyardFirstMatColor;
    public static string graveyardSecondMatColor;
    public static string graveyardThirdMatColor;
    public static string graveyardFourthMatColor;
    public static int graveyardEyeMaterialIndex;

    public static int graveyardDragonType;
    public static int graveyardDragonMinigameStage;

    public static string graveyardDuelMoves;

    public static int tutorialStep;

    //LEADERBOARD
    public static List<string> leaderboardDragonName = new List<string>();

    public static List<string> leaderboardDragonSkillLevel = new List<string>();
    public static List<string> leaderboardDragonPointsLevel = new List<string>();
    public static List<string> leaderboardDragonLevelUsername = new List<string>();

    //CONTROLLER
    public static bool normalItemBoughtProcess;

    //OPTIONS PANEL
    public static float backgroundAudioSlider;

    public static float sfxAudioSlider;

    public static string leaderboardSearchValue;

    //USER STATS
    public static int minigamesPlayedAmount;

    public static int minigamesWonAmount;
    public static int duelsPlayedAmount;
    public static int duelsWonAmount;
    public static int coinsUsedAmount;
    public static int emeraldsUsedAmount;

    //TREES SHOP
    public static int treePlantedID;

    public static int treePlantedPlaceIndex;

    //PLANT TREES
    public static bool plantTreesFromDatabase;

    public static int amountOfTreesPlanted;

    public static List<bool> plantPlaceAvailable = new List<bool>();
    public static List<int> treeTypeID = new List<int>();
    public static List<int> plantTimeToProduceFruit = new List<int>();
    public static List<int> plantFruitsReady = new List<int>();
    public static List<int> treeSecondsAlive = new List<int>();
    public static List<bool> treeIsDead = new List<bool>();

    public static List<int> treeMaxFruitsCapacity = new List<int>();
    public static List<int> treeMinutesToProduceFruit = new List<int>();
    public static List<int> treeMinutesOfLive = new List<int>();

    //DAILY TASKS
    public static List<int> dailyTasksStatus = new List<int>();

    public static List<int> dailyTasksProgress = new List<int>();
    public static string dailyTasksDate;

    //DRAGON BOOST
    public static bool staminaSpecialBoost;

    public static bool activateSpecialStaminaBoost;
    public static bool activateStaminaSpecialEffect;
    public static bool speedSpecialBoost;
    public static bool activateSpecialSpeedBoost;
    public static bool activateSpeedSpecialEffect;
    public static bool powerSpecialBoost;
    public static bool activateSpecialPowerBoost;
    public static bool activatePowerSpecialEffect;
    public static int specialBoostTimer;
    public static bool freezeSpecialBoostTimer;
    public static GameObject boostEffectParent;
    public static GameObject boostEffectParticle;

    //THROWABLE ITEM
    public static GameObject throwObjectTarget;

    //CRYSTAL
    public static bool[] crystalKindUsed = new bool[4];

    //FLOATING TEXT COLORS
    public static string headlinesColor = "#FFCC00FF";

    /// <summary>
    /// Colors written as eight hex digits. The last two, FF, make each color fully opaque.
    /// </summary>
    public static string normalColor = "#FFFFFFFF";
    public static string specialColor = "#DA7817FF";
    public static string redColor = "#F95C5CFF";
    public static string greenColor = "#79B436FF";

    //TUTORIAL
    public static bool minigameTutorialDisplayed;

    public static bool storesTutorialDisplayed;
    public static int tutorialIDToUpdate;

    /// <summary>
    /// The base server location. Every piece of code that builds a request from this field follows
    /// any change made to it.
    /// </summary>
    public static string server = "http://203.0.113.10/DragonRaiser";

    public static int lang;

    /// <summary>
    /// DontDestroyOnLoad keeps this component alive across scene loads, so its Update polling and
    /// its pending Invoke and InvokeRepeating calls go on in every scene.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject); //Cremos que esta linea hace que no se destruya el objeto
    }

    /// <summary>
    /// Start fills the static tables before starting the repeating invokes, so the catalogs are
    /// ready before any timed work runs. The tables are static and filled with Add, so every
    /// DataStorage instance that runs Start adds another full copy of each one.
    /// </summary>
    private void Start()
    {
        PopulateInventoryItems();
        PopulateCrystalsItems();
        PopulateDuelMoves();
        PopulatePlantedTreesInfo();
        // Sets internetConnectionStatus right away, without waiting for the first 15-second
        // repeat.
        CheckInternetConnection();
        // Starts at once and repeats every 15 seconds. It only raises a flag; the real check
        // happens in Update.
        InvokeRepeating("VerifyInternetStatusIsActive", 0.0f, 15.0f);
        // Runs once a second, starting one second after Start. This one-second step is what makes
        // energyFiveMinutesTimer count in seconds.
        InvokeRepeating("ReduceEnergyTimer", 1.0f, 1.0f);

        // Copies the Inspector value into static state. Code that reads mobileVersion before this
        // Start runs sees false.
        mobileVersion = isMobile;

        // PlayerPrefs returns the default 100 when no volume has been saved yet.
        backgroundAudioSlider = PlayerPrefs.GetFloat("Background Audio Volume", 100.0f);
        sfxAudioSlider = PlayerPrefs.GetFloat("SFX Audio Volume", 100.0f);
    }

    /// <summary>
    /// Called only through InvokeRepeating from Start. All it does is set the flag that Update
    /// checks.
    /// </summary>
    private void VerifyInternetStatusIsActive()
    {
        verifyInternetConnection = true;
    }

    /// <summary>
    /// Update only dispatches requests. Each branch checks a static flag set elsewhere, and the
    /// called routine clears its own flag. Effect flags are checked before boost flags, so if both
    /// kinds are set in the same frame, the particle appears at once and Activate*Boost schedules
    /// it again five seconds later.
    /// </summary>
    private void Update()
    {
        //CHECK IF THE BOOST EFFECT PARTICLE IS ONLY
        if (activateStaminaSpecialEffect)
        {
            EnableStaminaBoostEffect();
        }
        //CHECK IF THE BOOST EFFECT PARTICLE IS ONLY
        if (activateSpeedSpecialEffect)
        {
            EnableSpeedBoostEffect();
        }

        //CHECK IF THE BOOST EFFECT PARTICLE IS ONLY
        if (activatePowerSpecialEffect)
        {
            EnablePowerBoostEffect();
        }

        //CHECK IF THE STAMINA SPECIAL BOOST IS ACTIVE
        if (activateSpecialStaminaBoost)
        {
            ActivateStaminaBoost();
        }

        //CHECK IF THE POWER SPECIAL BOOST IS ACTIVE
        if (activateSpecialPowerBoost)
        {
            ActivatePowerBoost();
        }

        //CHECK IF THE SPEED SPECIAL BOOST IS ACTIVE
        if (activateSpecialSpeedBoost)
        {
            ActivateSpeedBoost();
        }

        //CHECK INTERNET CONNECTION
        if (verifyInternetConnection)
        {
            CheckInternetConnection();
        }

        //UPDATE SESSION
        if (startCheckSession)
        {
            startCheckSession = false;
            Invoke("UpdateActiveSession", 15.0f);
        }
    }

    /// <summary>
    /// NotReachable maps to false. Carrier or local-network reachability both map to true, whether
    /// or not the server itself answers.
    /// </summary>
    private void CheckInternetConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            internetConnectionStatus = false;
        }
        else
        {
            internetConnectionStatus = true;
        }
    }

    /// <summary>
    /// Raises DatabaseManager's session-activity flag and then schedules itself again. Once
    /// started, it repeats every 55 seconds for as long as this object exists.
    /// </summary>
    private void UpdateActiveSession()
    {
        DatabaseManager.updateLastAccountSessionActivity = true;
        Invoke("UpdateActiveSession", 55.0f);
    }

    /// <summary>
    /// Add points to a dragon skill.
    /// </summary>
    /// <param name="skillID">0 = flying, 1 = power, 2 = speed, 3 = swimming</param>
    public static void AddExpToSkill(int skillID, int skillPointsAmount)
    {
        if (skillID == 0)
        {
            flyExp += skillPointsAmount;
            // Both helpers read flyLevel before the increment below. That is why the comparison is
            // made against the costs at the current level.
            if (flyExp - GetExpFromPreviousLevels(0) >= GetExpToNextSkillLevel(0))
            {
                skillsLevelUpAmount++;
                forceSkillsLevelUpAmount++;
                flyLevel++;
                // Only this message names the skill. The other branches log just the counter.
                Debug.LogWarning("LEVEL UP FORCE " + forceSkillsLevelUpAmount + " on FLY");

                // A flag for AudioManager to play the skill-up sound. It is set once for each
                // level gained.
                AudioManager.skillUpEnableAudio = true;

                // Uses at least 4 rather than exactly 4, so each further level-up after the fourth
                // keeps raising the panel flag until someone resets the counter.
                if (skillsLevelUpAmount >= 4)
                {
                    displayDragonLevelUpPanel = true;
                }
            }
        }
        else if (skillID == 1)
        {
            powerExp += skillPointsAmount;
            if (powerExp - GetExpFromPreviousLevels(1) >= GetExpToNextSkillLevel(1))
            {
                skillsLevelUpAmount++;
                forceSkillsLevelUpAmount++;
                // Power level-ups add to the same force counter as fly.
                powerLevel++;
                Debug.LogWarning("LEVEL UP FORCE " + forceSkillsLevelUpAmount);

                AudioManager.skillUpEnableAudio = true;

                if (skillsLevelUpAmount >= 4)
                {
                    displayDragonLevelUpPanel = true;
                }
            }
        }
        else if (skillID == 2)
        {
            runExp += skillPointsAmount;
            if (runExp - GetExpFromPreviousLevels(2) >= GetExpToNextSkillLevel(2))
            {
                skillsLevelUpAmount++;
                // Run level-ups add to the speed counter, which swim shares.
                speedSkillsLevelUpAmount++;
                runLevel++;
                Debug.LogWarning("LEVEL UP FORCE " + speedSkillsLevelUpAmount);

                AudioManager.skillUpEnableAudio = true;

                if (skillsLevelUpAmount >= 4)
                {
                    displayDragonLevelUpPanel = true;
                }
            }
        }
        else if (skillID == 3)
        {
            swimExp += skillPointsAmount;
            if (swimExp - GetExpFromPreviousLevels(3) >= GetExpToNextSkillLevel(3))
            {
                skillsLevelUpAmount++;
                speedSkillsLevelUpAmount++;
                Debug.LogWarning("LEVEL UP FORCE " + speedSkillsLevelUpAmount);

                AudioManager.skillUpEnableAudio = true;

                // In this branch the level goes up after the audio flag is set, unlike the other
                // three. The order makes no difference inside this method, because the helpers are
                // not called again after it.
                swimLevel++;
                if (skillsLevelUpAmount >= 4)
                {
                    displayDragonLevelUpPanel = true;
                }
            }
        }

        //ADD TOTAL EXP
        totalExp = flyExp + powerExp + runExp + swimExp;
    }

    /// <summary>
    /// Set the duel moves learned by the dragon and the damage of each one.
    /// </summary>
    /// <param name="moves">IDs of the learned duel moves</param>
    public static void SetDuelMoves(int[] moves)
    {
        dragonAvailableDuelMoves.Clear();
        dragonAvailableDuelMovesDamage.Clear();
        dragonAvailableDuelMovesSTR = string.Empty;
        for (int i = 0; i < moves.Length; i++)
        {
            dragonAvailableDuelMoves.Add(moves[i]);
            // Damage is the move's base damage plus a tenth of powerExp, cut down to a whole
            // number. Fireball (base 5) with powerExp 37 gives 5 + 3.7 = 8.7, which is stored as
            // 8. The damage is fixed at the moment of the call, so later powerExp gains only count
            // after another call.
            dragonAvailableDuelMovesDamage.Add((int)(dragonDuelMoves[moves[i]].BaseDamage + powerExp / 10.0f));
            dragonAvailableDuelMovesSTR += moves[i].ToString() + ",";
        }
    }

    /// <summary>
    /// Get how many exp need for a dragon for it to level up a skill.
    /// </summary>
    /// <param name="skillID">0 = flying, 1 = power, 2 = speed, 3 = swimming</param>
    /// <returns>Amount of skill points to level up that skill</returns>
    public static int GetExpToNextSkillLevel(int skillID)
    {
        int expToLevelUpSkill = 0;

        int skillLevel = 0;

        if (skillID == 0)
        {
            skillLevel = flyLevel;
        }
        else if (skillID == 1)
        {
            skillLevel = powerLevel;
        }
        else if (skillID == 2)
        {
            skillLevel = runLevel;
        }
        else if (skillID == 3)
        {
            skillLevel = swimLevel;
        }

        // Level 0 and level 1 give the same cost. Without this step, level 0 would also give 10,
        // because 0·0 contributes nothing.
        if (skillLevel == 0)
        {
            skillLevel++;
        }

        expToLevelUpSkill = (2 * (skillLevel * skillLevel) / 18) + 10;

        return expToLevelUpSkill;
    }

    /// <summary>
    /// Adds up the cost of every level below the current one, with the same formula as
    /// GetExpToNextSkillLevel but with i running from 0. Level 3 gives 10 + 10 + 10 = 30, since
    /// 2/18 and 8/18 both round down to 0. Level 0 returns 0. AddExpToSkill subtracts this total
    /// from the stored experience to get the progress toward the next level.
    /// </summary>
    public static int GetExpFromPreviousLevels(int skillID)
    {
        int pointsToAdd = 0;

        int skillLevel = 0;

        if (skillID == 0)
        {
            skillLevel = flyLevel;
        }
        else if (skillID == 1)
        {
            skillLevel = powerLevel;
        }
        else if (skillID == 2)
        {
            skillLevel = runLevel;
        }
        else if (skillID == 3)
        {
            skillLevel = swimLevel;
        }

        for (int i = 0; i < skillLevel; i++)
        {
            // Unlike GetExpToNextSkillLevel, i = 0 is not raised to 1 here. It still costs 10, the
            // same as level 1, so the two methods agree.
            pointsToAdd += (2 * (i * i) / 18) + 10;
        }

        return pointsToAdd;
    }

    /// <summary>
    /// Populate all the possible inventory items.
    /// </summary>
    private void PopulateInventoryItems()
    {
        //Foods
        Item a = new Item();
        // One Item object is reused as a variable, but a new instance is made before each entry,
        // so each list element is a separate object.
        a.ItemID = 0;
        a.Name = "Apple";
        a.Value = 5;
        a.CostToBuy = 15;
        // The Currency field has two values: 0 is coins and 1 is emeralds. In this catalog only
        // the three special items with IDs 9 to 11 cost emeralds.
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Red apple";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 1;
        a.Name = "Apricot";
        a.Value = 3;
        a.CostToBuy = 13;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Delicious apricot";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 2;
        a.Name = "Banana";
        a.Value = 7;
        a.CostToBuy = 20;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Banana";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 3;
        a.Name = "Blueberry";
        a.Value = 2;
        a.CostToBuy = 5;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Small blueberry";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 4;
        a.Name = "Mango";
        a.Value = 6;
        a.CostToBuy = 17;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Delicious mango";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 5;
        a.Name = "Orange";
        a.Value = 5;
        a.CostToBuy = 15;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Orange";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 6;
        a.Name = "Strawberry";
        a.Value = 3;
        a.CostToBuy = 8;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Juicy strawberry";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 7;
        a.Name = "Watermelon";
        a.Value = 12;
        a.CostToBuy = 25;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Juicy watermelon";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 8;
        a.Name = "Chicken Leg";
        a.Value = 20;
        a.CostToBuy = 45;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon's happiness. It Could get to cure diseases";
        a.Category = "Food";
        InventoryItems.Add(a);

        //Special Items
        a = new Item();
        a.ItemID = 9;
        a.Name = "Dragon Re-Skin";
        a.Value = 1;
        a.CostToBuy = 10;
        a.Currency = 1; //0 = coins | 1 = emeralds
        a.Description = "Change the colors of your dragon";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 10;
        a.Name = "Dragon Extra Heart";
        a.Value = 1;
        a.CostToBuy = 15;
        a.Currency = 1; //0 = coins | 1 = emeralds
        a.Description = "Recover one of your dragon's heart.";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 11;
        a.Name = "Dragon Reborn";
        a.Value = 1;
        a.CostToBuy = 20;
        a.Currency = 1; //0 = coins | 1 = emeralds
        a.Description = "Revive one of your dragons.";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 12;
        a.Name = "Pill";
        a.Value = 1;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Cure dragon's sickness.";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 13;
        a.Name = "Bandage";
        a.Value = 1;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Cure injuries.";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 14;
        a.Name = "Random Crate";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Crate with random item inside.";
        a.Category = "Special Item";
        InventoryItems.Add(a);

        //TREES
        a = new Item();
        a.ItemID = 15;
        a.Name = "Apple Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Small tree that will produce apples.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 16;
        a.Name = "Apricot Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce apricots.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 17;
        a.Name = "Banana Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce bananas.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 18;
        a.Name = "Blueberry Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce blueberries.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 19;
        a.Name = "Mango Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce mango.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 20;
        a.Name = "Orange Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce orange.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 21;
        a.Name = "Strawberry Tree";
        a.Value = 1;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Tree that will produce strawberry.";
        a.Category = "Tree";
        InventoryItems.Add(a);

        //Foods
        a = new Item();
        a.ItemID = 22;
        a.Name = "Bread";
        a.Value = 12;
        a.CostToBuy = 30;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Bread recently ovened";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 23;
        a.Name = "Cupcake";
        a.Value = 5;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Delicious cupcake, can recover a small amount of energy";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 24;
        a.Name = "Gingerbread Cookie";
        a.Value = 5;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Seasonal cookie, makes any dragon happy";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 25;
        a.Name = "Apple Pie";
        a.Value = 25;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Smells great, gives your dragon a boost of stamina for a short period of time";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 26;
        a.Name = "Pretzel";
        a.Value = 20;
        a.CostToBuy = 40;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Small prezel.";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 27;
        a.Name = "Steak";
        a.Value = 40;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon's happiness. It could get to cure diseases";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 28;
        a.Name = "Turkey";
        a.Value = 50;
        a.CostToBuy = 175;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon's happiness. It could get to cure diseases";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 29;
        a.Name = "Ausshroom";
        a.Value = 5;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Gives your dragon a boost of stamina for a short period of time";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 30;
        a.Name = "Beschroom";
        a.Value = 5;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Gives your dragon a boost of speed for a short period of time";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 31;
        a.Name = "Enshroom";
        a.Value = 5;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Recover some of your dragon's energy";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 32;
        a.Name = "Gluckshroom";
        a.Value = 5;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Makes your dragon happy but can cause illness";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 33;
        a.Name = "Heilenshroom";
        a.Value = 5;
        a.CostToBuy = 250;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Cures dragons sickness";
        a.Category = "Food";
        InventoryItems.Add(a);

        a = new Item();
        a.ItemID = 34;
        a.Name = "Starkshroom";
        a.Value = 5;
        a.CostToBuy = 150;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Gives your dragon a boost of power for a short period of time, but can cause illness";
        a.Category = "Food";
        InventoryItems.Add(a);
    }

    /// <summary>
    /// Adds twelve crystals in fixed groups of three sizes per skill. Each crystal's Value (5, 10
    /// or 20) matches the number in its description.
    /// </summary>
    private void PopulateCrystalsItems()
    {
        // This first instance is replaced on the very next assignment, so the catalog starts with
        // the Item created below.
        Item a = new Item();

        //CRYSTALS
        a = new Item();
        a.ItemID = 0;
        a.Name = "Fly Crystal";
        a.Value = 5;
        a.CostToBuy = 50;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon flying points by 5";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //MEDIUM
        a = new Item();
        a.ItemID = 1;
        a.Name = "Medium Fly Crystal";
        a.Value = 10;
        a.CostToBuy = 120;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon flying points by 10";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //BIG
        a = new Item();
        a.ItemID = 2;
        a.Name = "Big Fly Crystal";
        a.Value = 20;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon flying points by 20";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        a = new Item();
        a.ItemID = 3;
        a.Name = "Power Crystal";
        a.Value = 5;
        a.CostToBuy = 50;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon power points by 5";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //MEDIUM
        a = new Item();
        a.ItemID = 4;
        a.Name = "Medium Power Crystal";
        a.Value = 10;
        a.CostToBuy = 120;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon power points by 10";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //BIG
        a = new Item();
        a.ItemID = 5;
        a.Name = "Big Power Crystal";
        a.Value = 20;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon power points by 20";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        a = new Item();
        a.ItemID = 6;
        a.Name = "Run Crystal";
        a.Value = 5;
        a.CostToBuy = 50;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon running points by 5";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //MEDIUM
        a = new Item();
        a.ItemID = 7;
        a.Name = "Medium Run Crystal";
        a.Value = 10;
        a.CostToBuy = 120;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon running points by 10";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //BIG
        a = new Item();
        a.ItemID = 8;
        a.Name = "Big Run Crystal";
        a.Value = 20;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon running points by 20";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        a = new Item();
        a.ItemID = 9;
        a.Name = "Swim Crystal";
        a.Value = 5;
        a.CostToBuy = 50;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon swimming points by 5";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //MEDIUM
        a = new Item();
        a.ItemID = 10;
        a.Name = "Medium Swim Crystal";
        a.Value = 10;
        a.CostToBuy = 120;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon swimming points by 10";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);

        //BIG
        a = new Item();
        a.ItemID = 11;
        a.Name = "Big Swim Crystal";
        a.Value = 20;
        a.CostToBuy = 200;
        a.Currency = 0; //0 = coins | 1 = emeralds
        a.Description = "Increase your dragon swimming points by 20";
        a.Category = "Crystal";
        InventoryCrystals.Add(a);
    }

    /// <summary>
    /// Populate the duel moves for the different dragon types.
    /// </summary>
    private void PopulateDuelMoves()
    {
        // BaseDamage here is the value SetDuelMoves increases with powerExp. Stamina and Accuracy
        // are stored but not read by this class.
        DuelMove move = new DuelMove();

        move.Name = "Fireball";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 1;
        move.BaseDamage = 5;
        move.Stamina = 10;
        move.Accuracy = 85;

        dragonDuelMoves.Add(move);

        move = new DuelMove();
        move.Name = "Fire Breath";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 2;
        move.BaseDamage = 8;
        move.Stamina = 20;
        move.Accuracy = 80;

        dragonDuelMoves.Add(move);

        move = new DuelMove();
        move.Name = "Upper Flame";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 3;
        move.BaseDamage = 11;
        move.Stamina = 50;
        move.Accuracy = 80;

        dragonDuelMoves.Add(move);

        // Fog is the first entry with zero base damage, so its stored damage in SetDuelMoves comes
        // only from powerExp.
        move = new DuelMove();
        move.Name = "Fog";
        move.Element = "Wind";
        move.Type = "AST";
        move.Ambient = true;
        move.Level = 5;
        move.BaseDamage = 0;
        move.Stamina = 120;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 6
        move = new DuelMove();
        move.Name = "Stomp";
        move.Element = "Earth";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 6;
        move.BaseDamage = 19;
        move.Stamina = 150;
        move.Accuracy = 50;

        dragonDuelMoves.Add(move);

        //Level 7
        move = new DuelMove();
        move.Name = "Fire Splinter";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 7;
        move.BaseDamage = 24;
        move.Stamina = 380;
        move.Accuracy = 70;

        dragonDuelMoves.Add(move);

        //Level 8
        move = new DuelMove();
        move.Name = "Thunder Spark";
        move.Element = "Wind";
        move.Type = "ATK";
        move.Level = 8;
        move.BaseDamage = 21;
        move.Stamina = 430;
        move.Accuracy = 80;

        dragonDuelMoves.Add(move);

        //Level 9
        move = new DuelMove();
        move.Name = "Sand Storm";
        move.Element = "Earth";
        move.Type = "AST";
        move.Ambient = true;
        move.Level = 9;
        move.BaseDamage = 5;
        move.Stamina = 520;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 12
        move = new DuelMove();
        move.Name = "Thunder";
        move.Element = "Wind";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 12;
        move.BaseDamage = 36;
        move.Stamina = 460;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 13
        move = new DuelMove();
        move.Name = "Mega Fireball";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 13;
        move.BaseDamage = 42;
        move.Stamina = 500;
        move.Accuracy = 90;

        dragonDuelMoves.Add(move);

        //Level 15
        move = new DuelMove();
        move.Name = "Mega Firebreath";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 15;
        move.BaseDamage = 45;
        move.Stamina = 520;
        move.Accuracy = 80;

        dragonDuelMoves.Add(move);

        //Level 16
        move = new DuelMove();
        move.Name = "Rainstorm";
        move.Element = "Water";
        move.Type = "ATK";
        move.Ambient = true;
        move.Level = 16;
        move.BaseDamage = 10;
        move.Stamina = 900;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 17
        move = new DuelMove();
        move.Name = "Fire Tornado";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 17;
        move.BaseDamage = 36;
        move.Stamina = 720;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 18
        move = new DuelMove();
        move.Name = "Whirldwind";
        move.Element = "Wind";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 18;
        move.BaseDamage = 38;
        move.Stamina = 800;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 23
        move = new DuelMove();
        move.Name = "Snow Storm";
        move.Element = "Water";
        move.Type = "ATK";
        move.Ambient = true;
        move.Level = 23;
        move.BaseDamage = 44;
        move.Stamina = 1000;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 24
        move = new DuelMove();
        move.Name = "Poison Mist";
        move.Element = "Earth";
        move.Type = "ATK";
        move.Ambient = true;
        move.Level = 24;
        move.BaseDamage = 20;
        move.Stamina = 1050;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 28
        move = new DuelMove();
        move.Name = "Acid Rain";
        move.Element = "Earth";
        move.Type = "ATK";
        move.Ambient = true;
        move.Level = 28;
        move.BaseDamage = 30;
        move.Stamina = 1220;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 30
        move = new DuelMove();
        move.Name = "Thunder Strike";
        move.Element = "Wind";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 30;
        move.BaseDamage = 56;
        move.Stamina = 1300;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 33
        move = new DuelMove();
        move.Name = "Hail Storm";
        move.Element = "Water";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 33;
        move.BaseDamage = 64;
        move.Stamina = 1650;
        move.Accuracy = 100;

        dragonDuelMoves.Add(move);

        //Level 35
        move = new DuelMove();
        move.Name = "Meteor Storm";
        move.Element = "Fire";
        move.Type = "ATK";
        move.Ambient = false;
        move.Level = 35;
        move.BaseDamage = 70;
        move.Stamina = 1700;
        move.Accuracy = 85;

        dragonDuelMoves.Add(move);
    }

    /// <summary>
    /// Adds seven entries of fruit capacity, minutes per fruit and lifetime in minutes, to three
    /// lists that share an index. Then it prepares 20 plant slots. The pattern of three Adds has to
    /// stay complete for every tree, or the three lists get out of step.
    /// </summary>
    private void PopulatePlantedTreesInfo()
    {
        //TREE LEVEL 1 INFO
        treeMaxFruitsCapacity.Add(10);
        // Minutes per fruit and lifetime are both in minutes. The entry with 1440 minutes of life
        // and 75 minutes per fruit can grow 1440 / 75, about 19 fruits, so its capacity of 10 is
        // the limit that counts.
        treeMinutesToProduceFruit.Add(75);
        treeMinutesOfLive.Add(1440);
        treeMaxFruitsCapacity.Add(12);
        treeMinutesToProduceFruit.Add(45);
        treeMinutesOfLive.Add(1440);
        treeMaxFruitsCapacity.Add(10);
        treeMinutesToProduceFruit.Add(80);
        treeMinutesOfLive.Add(1440);
        treeMaxFruitsCapacity.Add(20);
        treeMinutesToProduceFruit.Add(25);
        treeMinutesOfLive.Add(960);
        treeMaxFruitsCapacity.Add(10);
        treeMinutesToProduceFruit.Add(75);
        treeMinutesOfLive.Add(1440);
        treeMaxFruitsCapacity.Add(10);
        treeMinutesToProduceFruit.Add(75);
        treeMinutesOfLive.Add(1440);
        treeMaxFruitsCapacity.Add(12);
        treeMinutesToProduceFruit.Add(65);
        treeMinutesOfLive.Add(1060);

        // Creates exactly 20 slots in six parallel lists. An empty slot has treeTypeID -1, is
        // free, has zeroed timers and is marked dead, so code that looks for a usable tree skips
        // it.
        for (int i = 0; i < 20; i++)
        {
            treeTypeID.Add(-1);
            plantPlaceAvailable.Add(true);
            plantTimeToProduceFruit.Add(0);
            plantFruitsReady.Add(0);
            treeSecondsAlive.Add(0);
            treeIsDead.Add(true);
        }
    }

    /// <summary>
    /// Runs when Update sees activateSpecialStaminaBoost. It clears that flag first so the method
    /// runs only once per request. Only one boost type can be active at a time: the other two flags
    /// are turned off, and the timer goes back to 300 seconds even if another boost was running.
    /// </summary>
    private void ActivateStaminaBoost()
    {
        activateSpecialStaminaBoost = false;

        speedSpecialBoost = false;
        powerSpecialBoost = false;
        staminaSpecialBoost = true;
        specialBoostTimer = 300;

        // Cancelling first means only one countdown chain ever runs. Otherwise every new boost
        // would add another call per second, and the timer would drop faster.
        CancelInvoke("ReduceSpecialBoostTimer");
        Invoke("ReduceSpecialBoostTimer", 1.0f);

        // The particle shows up five seconds after the boost starts. This happens through a direct
        // Invoke, not through the activateStaminaSpecialEffect flag.
        Invoke("EnableStaminaBoostEffect", 5.0f);
    }

    /// <summary>
    /// Clears its own request flag, so Update does not create the particle again on the next frame.
    /// </summary>
    private void EnableStaminaBoostEffect()
    {
        activateStaminaSpecialEffect = false;

        Debug.Log("ACTIVATE BOOST EFFECT");

        // Looks the parent up again each time, because scene loads can replace it. A scene object
        // named BoostEffectParent must exist, or reading its transform throws.
        boostEffectParent = GameObject.Find("BoostEffectParent");

        // Only one boost particle exists at a time: any earlier one, of any boost type, is
        // destroyed before a new one is made.
        if (boostEffectParticle != null)
        {
            Destroy(boostEffectParticle);
        }

        // Loads the prefab from Resources, places it at the parent's position with a fixed X
        // rotation, then parents it so it follows the parent.
        boostEffectParticle = (GameObject)Instantiate(Resources.Load("Particles/BoostEffects/Stamina-BoostEffect", typeof(GameObject)), boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0, 0)));
        boostEffectParticle.transform.parent = boostEffectParent.transform;
    }

    /// <summary>
    /// Same sequence as ActivateStaminaBoost, but for power. Power becomes the only active boost,
    /// the 300-second countdown restarts, and the particle follows five seconds later.
    /// </summary>
    private void ActivatePowerBoost()
    {
        activateSpecialPowerBoost = false;

        speedSpecialBoost = false;
        staminaSpecialBoost = false;
        powerSpecialBoost = true;
        specialBoostTimer = 300;

        CancelInvoke("ReduceSpecialBoostTimer");
        Invoke("ReduceSpecialBoostTimer", 1.0f);

        Invoke("EnablePowerBoostEffect", 5.0f);
    }

    /// <summary>
    /// Same as EnableStaminaBoostEffect, apart from the prefab path and the flag it clears.
    /// </summary>
    private void EnablePowerBoostEffect()
    {
        activatePowerSpecialEffect = false;

        Debug.Log("ACTIVATE BOOST EFFECT");

        boostEffectParent = GameObject.Find("BoostEffectParent");

        if (boostEffectParticle != null)
        {
            Destroy(boostEffectParticle);
        }

        boostEffectParticle = (GameObject)Instantiate(Resources.Load("Particles/BoostEffects/Power-BoostEffect", typeof(GameObject)), boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0, 0)));
        boostEffectParticle.transform.parent = boostEffectParent.transform;
    }

    /// <summary>
    /// Same sequence again, for speed. Whichever of the three Activate methods runs last decides
    /// the active boost.
    /// </summary>
    private void ActivateSpeedBoost()
    {
        activateSpecialSpeedBoost = false;

        powerSpecialBoost = false;
        staminaSpecialBoost = false;
        speedSpecialBoost = true;
        specialBoostTimer = 300;

        CancelInvoke("ReduceSpecialBoostTimer");
        Invoke("ReduceSpecialBoostTimer", 1.0f);

        Invoke("EnableSpeedBoostEffect", 5.0f);
    }

    /// <summary>
    /// Creates the speed particle. It replaces whatever boost particle exists, just like the other
    /// two Enable methods.
    /// </summary>
    private void EnableSpeedBoostEffect()
    {
        activateSpeedSpecialEffect = false;

        Debug.Log("ACTIVATE SPEED BOOST EFFECT");

        boostEffectParent = GameObject.Find("BoostEffectParent");

        if (boostEffectParticle != null)
        {
            Destroy(boostEffectParticle);
        }

        boostEffectParticle = (GameObject)Instantiate(Resources.Load("Particles/BoostEffects/Speed-BoostEffect", typeof(GameObject)), boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0, 0)));
        boostEffectParticle.transform.parent = boostEffectParent.transform;
    }

    /// <summary>
    /// One tick of the boost countdown, scheduled one second at a time. While
    /// freezeSpecialBoostTimer is true, the value stays put but the method keeps scheduling itself,
    /// so the boost pauses instead of ending. When the timer reaches 0, all boosts end. For
    /// example, 300 unfrozen ticks take about five minutes.
    /// </summary>
    private void ReduceSpecialBoostTimer()
    {
        if (!freezeSpecialBoostTimer)
        {
            specialBoostTimer--;
        }

        // Checked after the decrement. At 1, one more tick brings it to 0, and the boost ends on
        // that same call instead of a second later.
        if (specialBoostTimer > 0)
        {
            Invoke("ReduceSpecialBoostTimer", 1.0f);
        }
        else
        {
            CancelAllSpecialBoosts();
        }
    }

    //ONE ENERGY POINT EVERY FIVE MINUTES WHILE THE DRAGON'S ENERGY IS NOT FULL
    private void ReduceEnergyTimer()
    {
        if (!isLogged)
        {
            return;
        }

        if (dragonEnergy >= 100)
        {
            energyFiveMinutesTimer = 300;
            return;
        }

        energyFiveMinutesTimer--;

        // Uses at most 0 rather than equal to 0, so a stored countdown of 0 or less also pays out
        // one point on the next tick. Then it resets to 300 and asks DatabaseManager to save the
        // dragon values.
        if (energyFiveMinutesTimer <= 0)
        {
            dragonEnergy++;
            energyFiveMinutesTimer = 300;
            DatabaseManager.updateDragonVariables = true;
        }

        // The integer division happens before the result is stored in the float, so minutes drop
        // their fraction: 299 gives 4 minutes and 59 seconds, shown as "4:59". At the moment of a
        // refill, the countdown has just been reset, so the string reads "5:00". When energy is
        // full, the method returns before this point and the string keeps its last value.
        energyMinutesTimer = energyFiveMinutesTimer / 60;
        energySecondsTimer = energyFiveMinutesTimer % 60;
        energyTimer = energyMinutesTimer + ":" + energySecondsTimer.ToString("00");
    }

    /// <summary>
    /// Turns all three boost flags off and destroys the current boost particle. It is called when
    /// the countdown reaches zero. It does not cancel a pending EnableXBoostEffect Invoke, so if
    /// the boost ends within five seconds of starting, that Invoke still creates a particle
    /// afterwards.
    /// </summary>
    private void CancelAllSpecialBoosts()
    {
        speedSpecialBoost = false;
        powerSpecialBoost = false;
        staminaSpecialBoost = false;

        if (boostEffectParticle != null)
        {
            Debug.Log("NOT NULL");
            Destroy(boostEffectParticle);
        }
    }
}
