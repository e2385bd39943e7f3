/*
 * Runs a turn-based duel between the player's dragon and an opponent dragon, driven by Unity
 * Invoke timers and UI button callbacks. Start looks up scene objects by name, spawns and colours
 * both dragons from DataStorage, then counts down into SetDuelInitialInfo, which picks the first
 * side by speed. Each turn, ManageTurn applies field-effect modifiers and then either shows the
 * player's move cards or schedules the opponent's choice. StartDuelMoveAttack spends stamina,
 * rolls accuracy, plays effects and schedules the health drain and ChangeDuelTurn. Shared fields
 * such as damageToTake, playerDuelTurn and the field-effect flags carry state between these timed
 * steps, and DuelFinished writes results and rewards back to DataStorage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MalbersAnimations.Utilities
{
public class MinigameDuelScript : MonoBehaviour
{
    
    /// <summary>
    /// Holds move IDs, which are indexes into DataStorage.dragonDuelMoves, that the opponent may
    /// still pick. SetDragonInfo fills it once, filtered by level and max stamina. ManageTurn and
    /// GetOpponentRandomMove only ever remove entries, so the pool shrinks as the opponent's
    /// stamina runs low. The opponent's fallback choice is always the last entry.
    /// </summary>
    public List<int> availableDuelMovesForOpponent = new List<int>();   //AVAILABLE MOVES THAT OPPONENT CAN USE
    /// <summary>
    /// Indexed by move ID, not by list position, so these arrays assume move IDs 0 to 19.
    /// SetDragonInfo and DestroyAmbientEffect write the base values, and ManageTurn overwrites
    /// entries while a weather effect is active.
    /// </summary>
    public int [] duelMoveOpponentDamage = new int [20];    //DAMAGE CALCULATED WITH OPPONENT STAT
    public int [] duelMoveOpponentAccuracy = new int [20];  //ACCURACY CALCULATED WITH OPPONENT STAT

    /// <summary>
    /// Empty scene markers looked up by name. Dragons spawn at them, and hits, most spawned effects
    /// and tornado movement use them as targets.
    /// </summary>
    private GameObject playerInstantiatePlace;              //ARENA WHERE PLAYER DRAGON WILL BE INSTANTIATE
    private GameObject opponentInstantiatePlace;            //ARENA WHERE OPPONENT DRAGON WILL BE INSTANTIATE   
    //EFFECTS
    private GameObject playerMissingAttackPlace;            //EFFECTS WHEN PLAYER ATTACK MISSING
    /// <summary>
    /// Missed attacks aim at these markers instead of at the dragon. Both GenerateMoveEffect and
    /// the projectile target switch to them when attackFailed is set.
    /// </summary>
    private GameObject opponentMissingAttackPlace;          //EFFECTS WHEN OPPONENT ATTACK MISSING
   
    /// <summary>
    /// Reset at the start of every move and set by StartDuelMoveAttack when the accuracy roll
    /// fails. Delayed GenerateMoveEffect calls read it later, so it has to keep its value until the
    /// move's effects have spawned.
    /// </summary>
    private bool attackFailed;                              //CHECK IF ATTACK MISSING
    //DRAGONS INFO
    private GameObject playerDragon;                        //PLAYER DRAGON GAMEOBJECTS INFO
    private GameObject opponentDragon;                      //OPPONENT DRAGON GAMEOBJECTS INFO
    private Animal playerDragonController;                  //ANIMAL COMPONENT INFO
    private Animal opponentDragonController;                //ANIMAL COMPONENT INFO
    //TIMERS
    private int playerTimer = 90;                           //PLAYER TIMER
    private int opponentTimer = 90;                         //OPPONENT TIMER
    private int playerTime;                                 //FOR TIMER TXT
    private int opponentTime;                               //FOR TIMER TXT

    /// <summary>
    /// Slot i holds the UI card for the move DataStorage.dragonAvailableDuelMoves[i]. Cards are
    /// found by the 1-based names DuelMovementItem (1) to DuelMovementItem (20), so at most 20
    /// moves can be shown.
    /// </summary>
    private GameObject[] duelMoveItem = new GameObject[20]; //IMAGES GAMEOBJECTS ON THE DUEL SCENE
    //ALL DUEL VARIABLES
    private int [] duelMovePlayerDamage = new int [20];     //DAMAGE CALCULATED WITH PLAYER STAT
    private int [] duelMovePlayerAccuracy = new int [20];   //ACCURACY CALCULATED WITH PLAYER STAT

    private Text[] duelMoveName = new Text[20];
    private Image[] duelMoveElementIcon = new Image[20];

    private Text[] duelMovePowerText = new Text[20];
    private Text[] duelMoveStaminaText = new Text[20];
    private Text[] duelMoveAccuracyText = new Text[20];

    /// <summary>
    /// Per-slot overlays. notEnoughtStamina is toggled on every player turn in ManageTurn, and
    /// notEnoughtLevel is set once in SetDragonInfo. A slot shows the stamina overlay only when its
    /// move is already unlocked by level.
    /// </summary>
    private GameObject[] notEnoughtStamina = new GameObject[20];
    private GameObject[] notEnoughtLevel = new GameObject[20];
    private Text[] notEnoughtLevelStr = new Text[20];

    /// <summary>
    /// Per-slot arrow icons, shown while a field effect raises or lowers that move's damage or
    /// accuracy. DestroyAmbientEffect hides them again.
    /// </summary>
    private GameObject[] accuracyBonusIcon = new GameObject[20];
    private GameObject[] damageBonusIcon = new GameObject[20];


    //DRAGONS INFO
    private int playerCurrentHP;        //CURRENT PLAYER HEALTH AMOUNT
    /// <summary>
    /// HP and stamina are plain counters. The sliders show them as a percentage computed as current
    /// * 100 / max, so 30 of 120 stamina gives a slider value of 25.
    /// </summary>
    private int playerMaxHP;            //MAX PLAYER HEALTH AMOUNT
    private int playerCurrentStamina;   //CURRENT PLAYER STAMINA AMOUNT
    private int playerMaxStamina;       //MAX PLAYER STAMINA AMOUNT

    private int opponentCurrentHP;      //CURRENT OPPONENT HEALTH AMOUNT    
    private int opponentMaxHP;          //MAX OPPONENT HEALTH AMOUNT   
    private int opponentCurrentStamina; //CURRENT OPPONENT STAMINA AMOUNT  
    private int opponentMaxStamina;     //MAX OPPONENT STAMINA AMOUNT  
    //DUEL VARIABLES
    private int gameStage;              //IF 0 FIGHT HAS STARTED
    /// <summary>
    /// Set once by SetDuelInitialInfo and afterwards flipped only by ChangeDuelTurn. Nearly every
    /// method reads it to decide which dragon acts, and during a move's delayed effects it still
    /// names the attacker, because the flip happens last.
    /// </summary>
    private bool playerDuelTurn;        //IF TRUE MUST BE THE PLAYER TURN
    /// <summary>
    /// Per-move delays in seconds, written by StartDuelMoveAttack and passed to Invoke. The UI and
    /// the health drain start after timeToDisplayUI, and the next turn starts after
    /// timeToChangeTurn. In every move branch the turn change comes later than the UI.
    /// </summary>
    private float timeToChangeTurn;     //TIME TO CHANGE THE DUEL TURN
    private float timeToDisplayUI;      //TIME TO DISPLAY THE MAIN UI AFTER THE ATTACK IS FINISHED
    /// <summary>
    /// -1 means no move is chosen yet. GetOpponentRandomMove resets it, and each Try method
    /// overwrites it with every match it finds.
    /// </summary>
    private int randomMoveID;           //ID OF THE MOVE SELECTED ON A RANDOM WAY BY OPPONENT
    /// <summary>
    /// Move ID, not slot index, of the move in progress. StartDuelMoveAttack and the delayed
    /// GenerateMoveEffect both read it, so it must not change until those callbacks have run.
    /// </summary>
    private int duelMoveUsedID;         //ID OF THE MOVE THAT IS ON COURSE
    private bool playerWonDuel;         //DUEL WINNER
    /// <summary>
    /// Set when field-effect damage about to be drained is at least the victim's HP, and never
    /// cleared. From then on, ManageTurn no longer shows the action panel and the opponent no
    /// longer schedules a move, which leaves the drain and Update to end the duel.
    /// </summary>
    private bool stopMoves;             //IF TRUE STOP GENERATING DAMAGE 

    /// <summary>
    /// Particle object of the active field effect. Unlike tempEffect it lasts across turns, and it
    /// is destroyed only in DestroyAmbientEffect or DuelFinished.
    /// </summary>
    private GameObject ambientEffect;   //GAMEOBJECT OF THE ACTIVE AMBIENT EFFECT ON THE ARENA
    private GameObject rainStormInstantiatePlace;   //PLACE TO INSTANTIATE RAIN EFFECT
    private GameObject acidRainInstantiatePlace;    //PLACE TO INSTANTIATE ACIT RAIN EFFECT
    /// <summary>
    /// Short-lived attack effect. GenerateMoveEffect destroys the previous one before spawning, and
    /// ManageTurn destroys any that is left when a turn starts, so at most one exists at a time.
    /// </summary>
    private GameObject tempEffect;                  //GAMEOBJECT OF THE ATTACK EFFECT
    /// <summary>
    /// Kept only so that ChangeDuelTurn can remove it when the turn ends.
    /// </summary>
    private GameObject meteorToPlayerGO;            //METEOR TO DRAGON EFFECT

    public static bool startDuelMoveAttack;         //IF TRUE START ANIMATIONS OF MOVEMENT GENERATED

    /// <summary>
    /// Turns left on the field effect. It is -1 right after SetDuelInitialInfo, then 5, 3 or 1
    /// depending on the field move. ManageTurn counts it down on the caster's turns and calls
    /// DestroyAmbientEffect once it is 0 or below.
    /// </summary>
    private int ambientEffectTurnDurationLeft;      //AMBIENT EFFECT REMAINING TURNS  
    private bool isPlayerParalized;                 //IF PLAYER IS PARALIZED BY THUNDER ATTACKS
    private bool isOpponentParalized;               //IF OPPONENT IS PARALIZED BY THUNDER ATTACKS
    /// <summary>
    /// False for the first second after a tornado or whirlwind spawns. EnableTornadoMovement then
    /// sets it so Update starts pulling the effect toward its target, and DestroyTemporalEffect
    /// clears it.
    /// </summary>
    private bool tornadoCreated;                    //IF ATTACK IS A TORNADO
    /// <summary>
    /// Cleared at the start of each move and set by every field-move branch. Once it is set,
    /// StartDuelMoveAttack drops the move's direct damage and fills in the field-effect panel.
    /// </summary>
    private bool ambientAttackUsed;                 //IF PLAYER USED AN AMBIENT MOVE OR OPPONENT DEPENDS ON THE TURN

    /// <summary>
    /// Field effects come in pairs of flags. The is...Enabled flag says the effect is active, and
    /// the matching playerActivate... flag records whether the player (true) or the opponent cast
    /// it. The caster decides who takes the per-turn damage and whose accuracy drops. The
    /// playerActivate flags are never cleared and are read only together with their is...Enabled
    /// flag.
    /// </summary>
    private bool isFogEnabled;                      //AMBIENT MOVE FOG
    private bool playerActivateFog;                 //PLAYER HAS ACTIVED FOG
    private bool isSandStormEnabled;                //AMBIENT MOVE SAND STORM
    private bool playerActivateSandStorm;           //PLAYER HAS ACTIVED SAND STORM
    private bool isRainStormEnabled;                //AMBIENT MOVE RAIN STORM
    private bool playerActivateRainStorm;           //PLAYER HAS ACTIVED RAIN STORM
    private bool isSnowStormEnabled;                //AMBIENT MOVE SNOW STORM
    private bool playerActivateSnowStorm;           //PLAYER HAS ACTIVED SNOW STORM
    private bool isPoisonMistEnabled;               //AMBIENT MOVE POISON MIST
    private bool playerActivatePoisonMist;          //PLAYER HAS ACTIVED POISON MIST
    private bool isAcidRainEnabled;                 //AMBIENT MOVE ACID RAIN
    private bool playerActivateAcidRain;            //PLAYER HAS ACTIVED ACID RAIN
    private bool isHailstormEnabled;                //AMBIENT MOVE HAILSTORM
    private bool playerActivateHailstorm;           //PLAYER HAS ACTIVED HAILSTORM
    /// <summary>
    /// Move name shown with the turns left in the field-effect panel. DestroyAmbientEffect empties
    /// it.
    /// </summary>
    private string ambientAttackUsedName;           //NAME OF THE ACTIVED AMBIENT ATTACK

    //DUEL UI
    private Text gameStageDisplay;                  //COUNTDOWN ON START ON SCREEN
    private GameObject blackBackgroundPanel;        //BACKGROUND ON START GAME
    private GameObject duelInstructionsPanel;       //BACKGROUND ON START GAME
    private Text duelInstructionsText;              //GAME INSTRUCTIONS

    private GameObject mainDuelPanel;               //DUEL MENU
    private GameObject actionPanel;                 //WHERE ARE DUEL MOVES
    private GameObject duelsMovesPanel;             //MOVES PANEL
    
    private GameObject duelsItemsPanel;             //ITEMS PANEL
    /// <summary>
    /// Three item slots. Slot 0 reads the inventory entry at staminaItemID, slot 1
    /// healthPointsItemID and slot 2 powerPointsItemID. ChangeActionPanel refreshes the amounts
    /// every time the items tab opens.
    /// </summary>
    private UnityEngine.UI.Button[] duelItemsButtons = new Button [3];   //BUTTONS TO THROW ITEMS
    private Text[] duelItemsAmountTxt = new Text [3];                    //AMOUNTS TXT
    private int[] duelItemsAmount = new int [3];                         //AMOUNTS 
    /// <summary>
    /// Indexes into DataStorage.Inventory, not item IDs. -1 means Start found no matching entry, so
    /// that slot shows an amount of zero.
    /// </summary>
    private int staminaItemID;                      //SHROOM ID
    private int healthPointsItemID;                 //SHROOM ID
    private int powerPointsItemID;                  //SHROOM ID
    /// <summary>
    /// Slot passed to UseDuelItem. DisplayActionsPanel reads it three seconds later to decide which
    /// effect to apply.
    /// </summary>
    private int itemUsedID;                         //ITEM USED ID

    //ITEMS FOR DUEL
    private GameObject tempInstantiatedItem;        //INSTANTIATED ITEM TO THROW GO ID
    private GameObject instantiateItemPlace;        //INSTANTIATE ITEM PLACE 
    private string selectedItemName;                //INSTANTIATE ITEM NAME

    //AMBIENT ICON INFO
    private GameObject ambientEffectImageGO;        //GO WITH IMAGE
    private Text ambientEffectDuration;             //AMBIENT EFFECT ON COURSE DURATION

    //PLAYER DURING MINIGAME INFO
    private Text playerDragonNameDisplay;           //NAME INFO
    private Text playerDragonLevelDisplay;          //LEVEL INFO
    private Text playerDragonHealthDisplay;         //HEALTH INFO
    private Slider playerDragonHealthSlider;        //HEALTH INFO
    private Text playerDragonStaminaDisplay;        //STAMINA INFO
    private Slider playerDragonStaminaSlider;       //STAMINA INFO
    private Text playerDragonTimerDisplay;          //TIMER INFO

    //OPPONENT DRAGON DURING MINIGAME INFO
    private Text opponentDragonNameDisplay;         //NAME INFO
    private Text opponentDragonLevelDisplay;        //LEVEL INFO
    private Text opponentDragonHealthDisplay;       //HEALTH INFO
    private Slider opponentDragonHealthSlider;      //HEALTH INFO
    private Text opponentDragonStaminaDisplay;      //STAMINA INFO
    private Slider opponentDragonStaminaSlider;     //STAMINA INFO
    private Text opponentDragonTimerDisplay;        //TIMER INFO

    //TIMERS
    private GameObject playerTimerPanel;            //TIMER MENU ON THE DUEL PLATFORM
    private Text playerTimerTxt;                    //TIMER TXT ON TIMER PANEL
    private GameObject opponentTimerPanel;          //TIMER MENU ON THE DUEL PLATFORM
    private Text opponentTimerTxt;                  //TIMER TXT ON TIMER PANEL

    //DUEL INFO
    private bool forceToHideActionPanel;    //IF TRUE HIDE ACTION PANEL TO END THE DUEL
    /// <summary>
    /// Incremented only on the turns of the side that started the duel. A full exchange between
    /// both sides therefore counts as one turn.
    /// </summary>
    private int turnsAmount;                //TURNS ON THE DUEL
    private bool decreaseToPlayer;
    /// <summary>
    /// Pending damage, shared between the code that sets it and the code that drains it.
    /// StartDuelMoveAttack or ManageTurn set it, and each DecreasePlayerHealth or
    /// DecreaseOpponentHealth tick subtracts from it until it reaches 0.
    /// </summary>
    private int damageToTake;               //DAMAGE TO APPLY 
    private float timeToCancelDamageEffect; //TIME TO CANCEL DAMAGE EFFECT ON DRAGON
    /// <summary>
    /// Copy of the first value of playerDuelTurn. ManageTurn uses it to count turns on the starting
    /// side only.
    /// </summary>
    private bool playerStartDuel;           //VELOCITY STAT LOCATES WHO SHOULD START THE BATTLE
    public static int statusToInstantiateDragons;  //HELP TO UPDATE STATUS TO SEND DRAGON DATASTORAGE ID ON DATABASE
    
    //DUEL ROUND WON PANEL
    private GameObject wonPanel;                    //WON PANEL
    /// <summary>
    /// True from SetDuelInitialInfo until a death or DuelFinished. It gates the checks in Update,
    /// and VerifySpecialBoosts refills stamina only while it is false.
    /// </summary>
    private bool duelStarted;
    private Text wonPanelStatusText;                //WON PANEL STATUS TXT
    private Text wonPanelCauseDesc;                 //WON PANEL CAUSE DESCRIPTION TXT

    private Text wonPanelTurnsOnDuel;               //WON PANEL TURNS

    //WON PLAYER INFO PANEL
    private Text wonPanelDragonPlayerName;
    private Text wonPanelDragonPlayerDamageInflicted;
    private Text wonPanelDraonPlayerStaminaUsed;
    private Text wonPanelCoinsRewardAmountTxt;
    private Image wonPanelCrystalImage;
    private Text wonPanelCrystalRewardAmountTxt;


    //OPPONENT LOST INFO PANEL
    private Text wonPanelDragonOpponentName;
    private Text wonPanelDragonOpponentDamageInflicted;
    private Text wonPanelDraonOpponentStaminaUsed;
    private GameObject playerWonBlueArrow;
    private GameObject opponentWonBlueArrow;

    /// <summary>
    /// Power used in every player damage figure: damage = (int)(power / 10 * BaseDamage). Power 120
    /// with BaseDamage 30 gives 360.
    /// </summary>
    public int playerDragonPowerAmount;

    //SPECIAL BOOST
    private GameObject specialBoostPanel;
    private Image specialBoostIcon;
    private Text specialBoostTitle;
    private Text specialBoostTimer;
    /// <summary>
    /// Copied from DataStorage.runExp in SetDragonInfo and raised by the speed boost. It is
    /// compared once with the opponent's run points to decide who starts.
    /// </summary>
    private float playerSpeed;
    private float playerTempSpeed;

    // Use this for initialization
    void Start()
    {
        // -1 marks an item slot with no inventory entry. The scan below overwrites it when it
        // finds a match.
        staminaItemID = -1;
        healthPointsItemID = -1;
        powerPointsItemID = -1;

        // Must run before InstantiateDragons, because spawning reads the arena markers and
        // SetDragonInfo writes into the UI elements found here.
        FindGameObjects();        //FIND ALL GAME OBJECTS NECESSARY
        gameStage = 3;          //SET TO 3 FOR THE COUNTDOWN
        InstantiateDragons();   //INSTANTIATE THE 2 DRAGONS 
        // StartDuelTimer runs every second, starting after one second. It shows 3, 2, 1 from
        // gameStage and then starts the duel, and starting the duel also cancels this repeat.
        InvokeRepeating("StartDuelTimer", 1, 1);  //START GAME COUNTDOWN

        playerDragonPowerAmount = DataStorage.powerExp;

        instantiateItemPlace = GameObject.Find("InstantiateItemPlace");

        Debug.Log("INVENTORY AMOUNT " + DataStorage.Inventory.Count);
        // Records the inventory position of each duel item, matched by ItemID. If several entries
        // share an ItemID, the last position wins. The stored values are used later as
        // DataStorage.Inventory[index].
        for (int i = 0; i < DataStorage.Inventory.Count; i++)
        {
            Debug.Log("Item " + DataStorage.Inventory[i].Name);
            if (DataStorage.Inventory[i].ItemID == 29)
            {
                Debug.Log("Stamina shrooms " + i);
                staminaItemID = i;

            }
            if (DataStorage.Inventory[i].ItemID == 33)
            {
                healthPointsItemID = i;
                Debug.Log("Health shrooms " + i);

            }
            if (DataStorage.Inventory[i].ItemID == 34)
            {
                Debug.Log("Power shrooms " + i);
                powerPointsItemID = i;
            }


        }
    }

    //LOOP
    void Update()
    {
        // Polled every frame, but only while the duel runs. These HP checks back up the drain
        // methods, which notice death only on a tick after HP has already reached 0.
        if (duelStarted)
        {
            // Death ends play once. duelStarted is cleared here, Death is pulsed on the animator,
            // and CancelDragonDeath clears the pulse 0.02 s later and schedules DuelFinished 3 s
            // after that. If both dragons reach 0 HP in the same frame, both blocks run and the
            // second leaves playerWonDuel true.
            if (playerCurrentHP <= 0)
            {
                Debug.Log("PLAYER DEATH");
                forceToHideActionPanel = true;
                playerCurrentHP = 0;
                CancelInvoke("ChangeDuelTurn");
                CancelInvoke("DecreasePlayerHealth");
                playerWonDuel = false;
                playerDragonController.Death = true;
                Invoke("CancelDragonDeath", 0.02f);
                actionPanel.SetActive(false);
                duelStarted = false;
            }

            if (opponentCurrentHP <= 0)
            {
                forceToHideActionPanel = true;
                opponentCurrentHP = 0;
                CancelInvoke("DecreaseOpponentHealth");
                playerWonDuel = true;
                CancelInvoke("ChangeDuelTurn");
                opponentDragonController.Death = true;
                Invoke("CancelDragonDeath", 0.04f);
                actionPanel.SetActive(false);
                duelStarted = false;
            }


            // Each frame moves the tornado a fraction of the remaining distance toward the marker
            // on the side opposite the acting dragon. The fraction is deltaTime * 0.7, about 0.012
            // at 60 frames per second, so the tornado slows as it gets close.
            if (tornadoCreated && tempEffect != null)
            {
                if (playerDuelTurn)
                {
                    tempEffect.transform.position = Vector3.Lerp(tempEffect.transform.position, opponentInstantiatePlace.transform.position, Time.deltaTime * 0.7f);
                }
                else
                {
                    tempEffect.transform.position = Vector3.Lerp(tempEffect.transform.position, playerInstantiatePlace.transform.position, Time.deltaTime * 0.7f);
                }
            }
        }
    }

    //FIND GOS AND SET VARIABLES
    void FindGameObjects()
    {
        //FIND ARENA GAMEOBJECTS
        playerInstantiatePlace = GameObject.Find("PlayerInstantiatePlace");
        opponentInstantiatePlace = GameObject.Find("OpponentInstantiatePlace");
        playerMissingAttackPlace = GameObject.Find("MissingOnPlayer");
        opponentMissingAttackPlace = GameObject.Find("MissingOnOpponent");

        //FIND UI GAMEOBJECTS
        gameStageDisplay = GameObject.Find("GameStageDisplay").GetComponent<Text>();
        gameStageDisplay.text = string.Empty;

        blackBackgroundPanel = GameObject.Find("BlackBackgroundPanel");

        //DRAGON INFO

        //PLAYER
        playerDragonNameDisplay = GameObject.Find("PlayerDragonNameDisplay").GetComponent<Text>();
        playerDragonLevelDisplay = GameObject.Find("PlayerDragonLevelDisplay").GetComponent<Text>();
        playerDragonHealthSlider = GameObject.Find("PlayerHealthBarPanel/HealthSlider").GetComponent<Slider>();
        playerDragonHealthDisplay = GameObject.Find("PlayerHealthBarPanel/HealthSlider/PlayerHealthText").GetComponent<Text>();
        playerDragonStaminaSlider = GameObject.Find("PlayerStaminaBarPanel/StaminaSlider").GetComponent<Slider>();
        playerDragonStaminaDisplay = GameObject.Find("PlayerStaminaBarPanel/StaminaSlider/PlayerStaminaText").GetComponent<Text>();


        //OPPONENT
        opponentDragonNameDisplay = GameObject.Find("OpponentDragonNameDisplay").GetComponent<Text>();
        opponentDragonLevelDisplay = GameObject.Find("OpponentDragonLevelDisplay").GetComponent<Text>();
        opponentDragonHealthSlider = GameObject.Find("OpponentHealthBarPanel/HealthSlider").GetComponent<Slider>(); 
        opponentDragonHealthDisplay = GameObject.Find("OpponentHealthBarPanel/HealthSlider/OpponentHealthText").GetComponent<Text>();
        opponentDragonStaminaSlider = GameObject.Find("OpponentStaminaBarPanel/StaminaSlider").GetComponent<Slider>();
        opponentDragonStaminaDisplay = GameObject.Find("OpponentStaminaBarPanel/StaminaSlider/OpponentStaminaText").GetComponent<Text>();


        //DUEL INSTRUCTIONS
        duelInstructionsPanel = GameObject.Find("DuelInstructionsPanel");
        duelInstructionsText = GameObject.Find("DuelInstructionsPanel/DuelInstructions").GetComponent<Text>();
        // The panel is hidden only after its child text has been found, because GameObject.Find
        // skips inactive objects. Every panel below follows the same order: find first, then hide.
        duelInstructionsPanel.SetActive(false);

        
        //TIMERS
        playerTimerPanel = GameObject.Find("PlayerTimerPanel");
        playerTimerTxt = GameObject.Find("PlayerTimer").GetComponent<Text>();
        opponentTimerPanel = GameObject.Find("OpponentTimerPanel");
        opponentTimerTxt = GameObject.Find("OpponentTimer").GetComponent<Text>();

        //ALL DUEL MOVES ON DUEL PANEL
        for (int i = 0; i < 20; i++)
        {
            // Slot i maps to the 1-based scene name, so i = 0 looks up "DuelMovementItem (1)". The
            // slash paths then reach children of that card.
            duelMoveItem[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")");
            duelMoveElementIcon[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/HeaderPanel/ElementImage").GetComponent<Image>();
            duelMoveName[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/HeaderPanel/DuelMoveName").GetComponent<Text>();
            duelMovePowerText[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/AproxDamage").GetComponent<Text>();
            duelMoveStaminaText[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/StaminaAmount").GetComponent<Text>();
            duelMoveAccuracyText[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/AccuracyAmount").GetComponent<Text>();
            notEnoughtStamina[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/NotEnoughStaminaPanel");
            notEnoughtLevel[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/LockedLevelPanel");
            notEnoughtLevelStr[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/LockedLevelPanel/LevelLockedSTR").GetComponent<Text>();
            accuracyBonusIcon[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/AccuracyBonusIcon");
            damageBonusIcon[i] = GameObject.Find("DuelMovementItem (" + (i + 1) + ")/DamageBonusIcon");
        }

        //AMBIENT EFFECT UI INFO
        ambientEffectImageGO = GameObject.Find("AmbientEffectPanel/AmbientEffectImage");
        ambientEffectDuration = GameObject.Find("AmbientEffectPanel/EffectText").GetComponent<Text>();
        // Hidden until StartDuelMoveAttack shows it again when a field move starts an effect.
        ambientEffectImageGO.SetActive(false);
        ambientEffectDuration.text = string.Empty;

        //DUEL ITEMS PANEL
        duelsMovesPanel = GameObject.Find("DuelMovesPanel");
        duelsItemsPanel = GameObject.Find("DuelItemsPanel");
        for (int i = 0; i < 3; i++)
        {
            // Scene names DuelItem_1 to DuelItem_3 map to indexes 0 to 2, which are the same slot
            // numbers UseDuelItem receives.
            duelItemsAmountTxt[i] = GameObject.Find("DuelItem_" + (i + 1) + "/ItemAmount").GetComponent<Text>();
            duelItemsButtons[i] = GameObject.Find("DuelItem_" + (i + 1) + "/Button").GetComponent<Button>();
        }
        duelsItemsPanel.SetActive(false);

        //ACTION PANEL
        actionPanel = GameObject.Find("ActionPanel");
        actionPanel.SetActive(false);

        //SPECIAL BOOST
        specialBoostPanel = GameObject.Find("SpecialBoostPanel");
        specialBoostIcon = GameObject.Find("SpecialBoostIcon").GetComponent<Image>();
        specialBoostTitle = GameObject.Find("SpecialBoostTitle").GetComponent<Text>();
        specialBoostTimer = GameObject.Find("SpecialBoostTimer").GetComponent<Text>();

        specialBoostPanel.SetActive(false);

        //DUEL MAIN PANEL
        mainDuelPanel = GameObject.Find("MainDuelPanel");
        // Stays hidden until SetDuelInitialInfo shows it when the countdown ends.
        mainDuelPanel.SetActive(false);

        //DRAGON ON DUEL
        DataStorage.dragonIsOnDuel = true;

        //ENVIRONMENT ATTACKS
        rainStormInstantiatePlace = GameObject.Find("RainStormInstantiatePlace");
        acidRainInstantiatePlace = GameObject.Find("AcidRainInstantiatePlace");

        //WON PANEL
        wonPanel = GameObject.Find("DuelFinishPanel");
        wonPanelStatusText = GameObject.Find("WonPanelStatusText").GetComponent<Text>();
        wonPanelCauseDesc = GameObject.Find("WonPanelCause").GetComponent<Text>();
        wonPanelTurnsOnDuel = GameObject.Find("WonPanelTurnsOnDuel").GetComponent<Text>();
        wonPanelDragonPlayerName = GameObject.Find("PlayerFinishDuelInfoPanel/PlayerName").GetComponent<Text>();
        wonPanelDragonPlayerDamageInflicted = GameObject.Find("PlayerFinishDuelInfoPanel/PlayerDamageInflicted").GetComponent<Text>();
        wonPanelDraonPlayerStaminaUsed = GameObject.Find("PlayerFinishDuelInfoPanel/PlayerStaminaUsed").GetComponent<Text>();
        wonPanelCoinsRewardAmountTxt = GameObject.Find("RewardCoinsAmount").GetComponent<Text>();
        wonPanelCrystalRewardAmountTxt = GameObject.Find("RewardCrystalAmount").GetComponent<Text>();
        wonPanelDragonOpponentName = GameObject.Find("OpponentFinishDuelInfoPanel/PlayerName").GetComponent<Text>();
        wonPanelDragonOpponentDamageInflicted = GameObject.Find("OpponentFinishDuelInfoPanel/PlayerDamageInflicted").GetComponent<Text>();
        wonPanelDraonOpponentStaminaUsed = GameObject.Find("OpponentFinishDuelInfoPanel/PlayerStaminaUsed").GetComponent<Text>();
        wonPanelCrystalImage = GameObject.Find("RewardCrystalImage").GetComponent<Image>();

        playerWonBlueArrow = GameObject.Find("PlayerWonBlueArrow");
        opponentWonBlueArrow = GameObject.Find("OpponentWonBlueArrow");

        // DuelFinished shows the arrow of whichever side won.
        playerWonBlueArrow.SetActive(false);
        opponentWonBlueArrow.SetActive(false);

        wonPanel.SetActive(false);
    }
    #region INSTANTIATE DRAGONS ON BATTLE ARENA
    //INSTANTIATE DRAGON
    void InstantiateDragons()
    {
            // Only dragon types 0, 1 and 2 have a prefab here. Any other value leaves playerDragon
            // unassigned before it is used below.
            if (DataStorage.dragonType == 0)
            {
                playerDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Tiger")) as GameObject;
            }
            else if (DataStorage.dragonType == 1)
            {
                playerDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Sea")) as GameObject;
            }
            else if (DataStorage.dragonType == 2)
            {
                playerDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Mouse")) as GameObject;
            }
        
        playerDragon.transform.SetPositionAndRotation(playerInstantiatePlace.transform.position, playerInstantiatePlace.transform.rotation);
        // The renamed object is the root of the GameObject.Find paths used just below to locate
        // the boost-effect parent, so the name must match those paths.
        playerDragon.transform.name = "PlayerDragon";
        playerDragonController = playerDragon.GetComponent<Animal>();
        // The spawned prefab's DragonGrowth receives the duel level and the flag that tells it to
        // apply minigame settings.
        playerDragon.GetComponent<DragonGrowth>().minigameDragonLevel = DataStorage.dragonLevel;
        playerDragon.GetComponent<DragonGrowth>().setMinigameDragonInfo = true;

        // The type 2 prefab has an extra CorrectionAnim level in its hierarchy, so its
        // boost-effect parent sits at a different path. The parent is stored in DataStorage so the
        // boost-effect methods can attach particles to it.
        if (DataStorage.dragonType == 2)
        {
            DataStorage.boostEffectParent = GameObject.Find("PlayerDragon/CorrectionAnim/CG/BoostEffectParent");
        }
        else
        {
            DataStorage.boostEffectParent = GameObject.Find("PlayerDragon/CG/BoostEffectParent");
        }
        
        
        // The opponent's data always comes from index 0 of the dragonsForMinigames arrays. The
        // type-to-prefab mapping is the same as for the player.
        if (DataStorage.dragonsForMinigamesDragonType[0] == 0)
        {
            opponentDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Tiger")) as GameObject;
        }
        else if (DataStorage.dragonsForMinigamesDragonType[0] == 1)
        {
            opponentDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Sea")) as GameObject;
        }
        else if (DataStorage.dragonsForMinigamesDragonType[0] == 2)
        {
            opponentDragon = Instantiate(Resources.Load("Prefabs/Dragons/Duels/Mouse")) as GameObject;
        }
        

        opponentDragon.transform.SetPositionAndRotation(opponentInstantiatePlace.transform.position, opponentInstantiatePlace.transform.rotation);
        opponentDragon.transform.name = "OpponentDragon";
        opponentDragonController = opponentDragon.GetComponent<Animal>();
        opponentDragon.GetComponent<DragonGrowth>().minigameDragonLevel = DataStorage.dragonsForMinigamesLevel[0];
        opponentDragon.GetComponent<DragonGrowth>().setMinigameDragonInfo = true;

        // The third argument picks the entry of each per-dragon colour array and the suffix of the
        // MinigameSecondMat_, ThirdMat_ and FourthMat_ assets. The player uses 2 and the opponent
        // 0, so the two dragons tint different material assets.
        SetDragonsMaterials(DataStorage.dragonType, playerDragon, 2);
        SetDragonsMaterials(DataStorage.dragonsForMinigamesDragonType[0], opponentDragon, 0);

        DataStorage.throwObjectTarget = GameObject.Find("ItemTarget");

        // Runs last because it fills the UI for both dragons, which need to be spawned first.
        SetDragonInfo();
    }

    //SET DRAGON MATERIALS
    void SetDragonsMaterials(int dragonTypeID, GameObject dragonGO, int id)
    {
        Material extraColorMaterial;
        Color hexColor;
        hexColor = new Color();

        // Each type's matID array maps roles to renderer slots. Entries 0 to 2 are the slots for
        // the second, third and fourth colours, entries 3 and 4 receive the fixed materials 5_3
        // and 7_3, and entry 5 receives the first colour.
        int customMatID1=0, customMatID2=0, customMatID3=0;

        // Six slots, so every matID value must be between 0 and 5. The array index is the material
        // slot on the skinned mesh.
        Material[] customColorMaterial = new Material[6];

        // Only types 0 to 2 fill the array. For any other type the three custom slot IDs stay at
        // 0.
        if (dragonTypeID == 0)
        {
            customColorMaterial[DataStorage.tigerDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[id], typeof(Material)) as Material;

            customMatID1 = DataStorage.tigerDragonMatID[0];
            customMatID2 = DataStorage.tigerDragonMatID[1];
            customMatID3 = DataStorage.tigerDragonMatID[2];

            customColorMaterial[DataStorage.tigerDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
            customColorMaterial[DataStorage.tigerDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
        }
        else if (dragonTypeID == 1)
        {
            customColorMaterial[DataStorage.seaDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[id], typeof(Material)) as Material;

            customMatID1 = DataStorage.seaDragonMatID[0];
            customMatID2 = DataStorage.seaDragonMatID[1];
            customMatID3 = DataStorage.seaDragonMatID[2];

            customColorMaterial[DataStorage.seaDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
            customColorMaterial[DataStorage.seaDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
        }
        else if (dragonTypeID == 2)
        {
            customColorMaterial[DataStorage.mouseDragonMatID[5]] = Resources.Load("Materials/" + DataStorage.firstsMatColorForMinigames[id], typeof(Material)) as Material;

            customMatID1 = DataStorage.mouseDragonMatID[0];
            customMatID2 = DataStorage.mouseDragonMatID[1];
            customMatID3 = DataStorage.mouseDragonMatID[2];

            customColorMaterial[DataStorage.mouseDragonMatID[3]] = Resources.Load("Materials/5_3", typeof(Material)) as Material;
            customColorMaterial[DataStorage.mouseDragonMatID[4]] = Resources.Load("Materials/7_3", typeof(Material)) as Material;
        }

        //SET SECOND COLOR
        if (DataStorage.secondsMatColorForMinigames[id].Substring(0, 1) == "#")
        {
            //GET HEX COLOR FOR SECOND MAT
            ColorUtility.TryParseHtmlString(DataStorage.secondsMatColorForMinigames[id], out hexColor);
            // A colour value starting with # is an HTML colour: it is parsed into hexColor and
            // written onto a material asset chosen by id. Any other value is the name of a
            // material under Materials/. The third and fourth colours below follow the same rule.
            extraColorMaterial = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameSecondMat_" + id, typeof(Material));

            //CHANGING MATERIAL COLOR
            extraColorMaterial.color = hexColor;

            //ADD MATERIAL TO DRAGON'S MAT ARRAY
            customColorMaterial[customMatID1] = extraColorMaterial;
        }
        else
        {
            customColorMaterial[customMatID1] = Resources.Load("Materials/" + DataStorage.secondsMatColorForMinigames[id], typeof(Material)) as Material;
        }

        //SET THIRD COLOR
        if (DataStorage.thirdsMatColorForMinigames[id].Substring(0, 1) == "#")
        {
            //GET HEX COLOR FOR THIRD MAT
            ColorUtility.TryParseHtmlString(DataStorage.thirdsMatColorForMinigames[id], out hexColor);
            extraColorMaterial = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameThirdMat_" + id, typeof(Material));

            //CHANGING MATERIAL COLOR
            extraColorMaterial.color = hexColor;

            //ADD MATERIAL TO DRAGON'S MAT ARRAY
            customColorMaterial[customMatID2] = extraColorMaterial;
        }
        else
        {
            customColorMaterial[customMatID2] = Resources.Load("Materials/" + DataStorage.thirdsMatColorForMinigames[id], typeof(Material)) as Material;
        }

        //SET FOURTH COLOR
        if (DataStorage.fourthsMatColorForMinigames[id].Substring(0, 1) == "#")
        {
            //GET HEX COLOR FOR FOURTH MAT
            ColorUtility.TryParseHtmlString(DataStorage.fourthsMatColorForMinigames[id], out hexColor);
            extraColorMaterial = (Material)Resources.Load("Materials/DragonCustomSkinsOnMinigames/MinigameFourthMat_" + id, typeof(Material));

            //CHANGING MATERIAL COLOR
            extraColorMaterial.color = hexColor;

            //ADD MATERIAL TO DRAGON'S MAT ARRAY
            customColorMaterial[customMatID3] = extraColorMaterial;
        }
        else
        {
            customColorMaterial[customMatID3] = Resources.Load("Materials/" + DataStorage.fourthsMatColorForMinigames[id], typeof(Material)) as Material;
        }


        GameObject dragonMesh = dragonGO.GetComponent<DragonGrowth>().dragonMesh;
        SkinnedMeshRenderer skinnedMeshRenderer = dragonMesh.GetComponent<SkinnedMeshRenderer>();
        // Replaces all of the mesh's materials at once with the six-slot array built above.
        skinnedMeshRenderer.materials = customColorMaterial;

        //SET EYES
        dragonGO.GetComponent<DragonGrowth>().dragonEyes.GetComponent<MeshRenderer>().material = Resources.Load("Materials/DragonEyes/DragonEyes_" + DataStorage.eyesMaterialIndexForMinigames[id], typeof(Material)) as Material;
    }

    //SET DRAGON INFO
    void SetDragonInfo()
    {
        //PLAYER
        playerMaxHP = DataStorage.dragonHealth;
        playerCurrentHP = playerMaxHP;

        playerMaxStamina = DataStorage.dragonStamina;
        playerCurrentStamina = playerMaxStamina;

        playerSpeed = DataStorage.runExp;
        //OPPONENT
        opponentMaxHP = DataStorage.opponentDragonHealthPoints;
        opponentCurrentHP = opponentMaxHP;

        opponentMaxStamina = DataStorage.dragonsForMinigamesStamina[0];
        opponentCurrentStamina = opponentMaxStamina;

        //SET PLAYER DRAGON INFO
        playerDragonNameDisplay.text = DataStorage.dragonName;
        playerDragonLevelDisplay.text = "Lv. " + DataStorage.dragonLevel.ToString();
        // Sliders hold percentages, so 100 means full whatever the HP or stamina total is.
        playerDragonHealthSlider.value = 100;
        playerDragonHealthDisplay.text = playerCurrentHP + " / " + playerMaxHP;
        playerDragonStaminaSlider.value = 100;
        playerDragonStaminaDisplay.text = playerCurrentStamina + " / " + playerMaxStamina;

        //SET OPPONENT DRAGON INFO
        opponentDragonNameDisplay.text = DataStorage.dragonsForMinigamesNames[0];
        opponentDragonLevelDisplay.text = "Lv. " + DataStorage.dragonsForMinigamesLevel[0].ToString();
        opponentDragonHealthSlider.value = 100;
        opponentDragonHealthDisplay.text = opponentCurrentHP + " / " + opponentMaxHP;
        opponentDragonStaminaSlider.value = 100;
        opponentDragonStaminaDisplay.text = opponentCurrentStamina + " / " + opponentMaxStamina;

        // Runs while duelStarted is still false, so an active stamina boost fills current stamina
        // up to the raised maximum. It also applies any active power boost to the move damage
        // figures.
        VerifySpecialBoosts();

        //FILL DUEL MOVES PANEL AND ACTIVE
        for (int i = 0; i < 20; i++)
        {
            // All 20 cards are hidden first. The loop below then shows only as many as the dragon
            // has available moves, in list order.
            duelMoveItem[i].SetActive(false);
        }

        for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
        {
            duelMoveItem[i].SetActive(true);
            duelMovePlayerDamage[i] = DataStorage.dragonAvailableDuelMovesDamage[i];
            duelMovePlayerAccuracy[i] = DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Accuracy;

            duelMoveName[i].text = DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Name;
            duelMoveElementIcon[i].sprite = Resources.Load<Sprite>("UI/Sprites/Elements/" + DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Element + "ElementIcon");

            duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[i].ToString() + "</color>";
            duelMoveStaminaText[i].text = "<color=#DA7817FF>Stm : " + DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Stamina.ToString() + "</color>";
            duelMoveAccuracyText[i].text = "<color=#DA7817FF>Acc : " + duelMovePlayerAccuracy[i].ToString() + "</color>";

            // A move above the dragon's level stays on its card, covered by a lock overlay that
            // names the unlocking level.
            if(DataStorage.dragonLevel < DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Level)
            {
                notEnoughtLevel[i].SetActive(true);
                notEnoughtLevelStr[i].text = "Unlocks at Lv. " + DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Level.ToString();
            }
            else
            {
                notEnoughtLevel[i].SetActive(false);
            }

            accuracyBonusIcon[i].SetActive(false);
            damageBonusIcon[i].SetActive(false);
        }

        actionPanel.SetActive(false);
        mainDuelPanel.SetActive(false);

        //VERIFY ALL MOVES THAT CAN USE THE DRAGON
        for (int i = 0; i < DataStorage.opponentDragonForDuelAvailableDuelMoves.Count; i++)
        {
            //IF DRAGONS LEVEL IS EQUALS OR GREATER TO THE DUEL MOVE
            if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Level <= DataStorage.dragonsForMinigamesLevel[0])
            {
                //IF DRAGONS CAN USE THIS MOVE
                if (opponentMaxStamina >= DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Stamina)
                {
                    // A move joins the opponent's pool only when its level requirement is met and
                    // its cost fits within max stamina. Damage and accuracy are stored by move ID.
                    // For example, opponent power 80 and BaseDamage 25 give (int)(8 * 25) = 200.
                    availableDuelMovesForOpponent.Add(DataStorage.opponentDragonForDuelAvailableDuelMoves[i]);
                    duelMoveOpponentDamage[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (int) (DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].BaseDamage);
                    duelMoveOpponentAccuracy[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Accuracy;
                }
            }
        }
    }
    #endregion

    #region SET ON WHOS TURN IS

    //SET WO SHOULD START DRAGON
    void SetDuelInitialInfo()
    {
        // Stops the countdown repeat that called this method.
        CancelInvoke("StartDuelTimer");

        // Ties go to the opponent. Equal speed, for example 40 against 40, makes the opponent
        // start.
        if (playerSpeed <= DataStorage.opponentDragonRunPoints)
        {
            playerDuelTurn = false;
        }
        else
        {
            playerDuelTurn = true;
        }

        // Remembered so that turnsAmount counts only the starting side's turns.
        playerStartDuel = playerDuelTurn;

        if (playerDuelTurn)
        {
            duelInstructionsText.text = "Waiting for your move.";
        }
        else
        {
            duelInstructionsText.text = "Waiting for " + DataStorage.dragonsForMinigamesNames[0] + "'s move.";
        }

        gameStageDisplay.text = "<color=#ffff00ff>DUEL</color>";
        Invoke("HideGameStageDisplay", 1f);

        // Per-second clock for the whole duel. It is cancelled on timeout and in DuelFinished.
        InvokeRepeating("SecondsCounter", 1, 1);

        playerTimerTxt.text = "1:30";
        opponentTimerTxt.text = "1:30";

        mainDuelPanel.SetActive(true);
        duelInstructionsPanel.SetActive(true);

        // -1 makes the first ManageTurn see no field turns left and call DestroyAmbientEffect.
        // That resets every move's damage and accuracy to its base value before the first move.
        ambientEffectTurnDurationLeft = -1;

        ambientEffectDuration.text = string.Empty;

        duelStarted = true;

        // The first turn starts 0.7 s after "DUEL" appears on screen.
        Invoke("ManageTurn", 0.7f);
    }

    //SECONDS COUNTER
    void SecondsCounter()
    {
        // Only the clock of the side to move runs. It keeps running through a move's animations,
        // because playerDuelTurn flips only in ChangeDuelTurn.
        if (playerDuelTurn)
        {
            playerTimer--;


            // Formats the clock with a 60-second split. For example, 75 gives "1:15" and 45 gives
            // "0:45".
            if (playerTimer >= 60)
            {
                playerTimerTxt.text = "1:" + (playerTimer - 60).ToString("00");
            }
            else
            {
                playerTimerTxt.text = "0:" + playerTimer.ToString("00");
            }

            // Running out of time loses the duel for that side. The per-second repeat is cancelled
            // here as well.
            if (playerTimer <= 0)
            {
                playerWonDuel = false;
                DuelFinished();
                CancelInvoke("SecondsCounter");
            }
        }
        else
        {
            opponentTimer--;

            if (opponentTimer >= 60)
            {
                opponentTimerTxt.text = "1:" + (opponentTimer - 60).ToString("00");
            }
            else
            {
                opponentTimerTxt.text = "0:" + opponentTimer.ToString("00");
            }

            if (opponentTimer <= 0)
            {
                playerWonDuel = true;
                DuelFinished();
                CancelInvoke("SecondsCounter");
            }
        }

        // While a boost is shown, its panel timer is refreshed every second from
        // DataStorage.specialBoostTimer, split into minutes and seconds.
        if (specialBoostPanel.activeSelf)
        {
            specialBoostTimer.text = (DataStorage.specialBoostTimer / 60).ToString("00") + ":" + (DataStorage.specialBoostTimer % 60).ToString("00");
        }
    }

    //DISABLE GAME STAGE TXT
    void HideGameStageDisplay()
    {
        gameStageDisplay.text = string.Empty;
    }

    void DisplayMainUI()
    {
        mainDuelPanel.SetActive(true);
        actionPanel.SetActive(false);

        //IF EXISTS DAMAGE THAT MUST BE RECEIVED
        if (damageToTake > 0)
        {
            // Attack damage lands on the side that is not moving. During the opponent's turn, it
            // is the player who loses HP.
            if (!playerDuelTurn)
            {
                InvokeRepeating("DecreasePlayerHealth", 0.3f, 2f / damageToTake);
                Debug.Log("PLAYER DAMAGE TO TAKE " + damageToTake);
            }
            else
            {
                InvokeRepeating("DecreaseOpponentHealth", 0.3f, 2f / damageToTake);
                Debug.Log("OPPONENT DAMAGE TO TAKE " + damageToTake);
            }
        }
    }
    void ChangeDuelTurn()
    {
        // The meteor object from the ending turn is removed before the turn flips and the next
        // turn is set up.
        if(meteorToPlayerGO!= null)
        {
            Destroy(meteorToPlayerGO);
        }
        //CHANGE PLAYER TURN
        playerDuelTurn = !playerDuelTurn;
        ManageTurn();
    }

    //DAMAGE STILL DRAINING IS TAKEN AT ONCE BEFORE THE DAMAGE TO TAKE CHANGES
    void TakeDamageStillDraining()
    {
        // Each call is one drain tick. Each loop ends when the tick method cancels its own repeat,
        // which happens once damageToTake reaches 0 or the HP check finds 0 or less. Callers run
        // this before overwriting damageToTake, so leftover damage from the last drain is applied
        // at once instead of being replaced.
        while (IsInvoking("DecreasePlayerHealth")) { DecreasePlayerHealth(); }
        while (IsInvoking("DecreaseOpponentHealth")) { DecreaseOpponentHealth(); }
    }

    void ManageTurn()
    {
        // Flushes any pending drain first, because the field damage set below and the next attack
        // both reuse damageToTake.
        TakeDamageStillDraining();
        // After a death or DuelFinished the whole turn setup is skipped, so no new turn can begin.
        if (!forceToHideActionPanel)
        {
            if (playerDuelTurn)
            {
                playerTimerPanel.SetActive(true);
                opponentTimerPanel.SetActive(false);

                // Counts only when the player started the duel, so each round adds one.
                if (playerStartDuel)
                {
                    turnsAmount++;
                }

                // The player loses as soon as they cannot afford move 0's stamina cost. This end
                // check compares against that single cost.
                if (playerCurrentStamina >= DataStorage.dragonDuelMoves[0].Stamina)
                {
                    mainDuelPanel.SetActive(true);
                    if (!stopMoves)
                    {
                        actionPanel.SetActive(true);
                    }
                }
                else
                {
                    playerWonDuel = false;
                    DuelFinished();
                }

                //IF AMBIENT EFFECT ENABLE
                if((isRainStormEnabled && playerActivateRainStorm ) ||
                    (isFogEnabled && playerActivateFog) ||
                    (isSandStormEnabled && playerActivateSandStorm) ||
                    (isSnowStormEnabled && playerActivateSnowStorm) ||
                    (isPoisonMistEnabled && playerActivatePoisonMist) ||
                    (isAcidRainEnabled && playerActivateAcidRain) ||
                    (isHailstormEnabled && playerActivateHailstorm && ambientEffectTurnDurationLeft > 0))
                {
                    // Counts down on the turns of the side that cast the effect. For example, the
                    // player casts Sandstorm for 3 turns: the opponent's turn leaves it at 3, the
                    // next three player turns take it to 2, 1 and 0, and on the 0 turn it is
                    // destroyed at the end of ManageTurn.
                    ambientEffectTurnDurationLeft --;
                }

                    //CHANGE COLOR OF MOVES FOR THE EFFECTS OF AMBIENT
                    for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
                {
                    // The stamina overlay appears only for moves that cost more than the current
                    // stamina and are already unlocked by level. Locked moves keep just their
                    // level overlay.
                    if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Stamina <= playerCurrentStamina)
                    {
                        notEnoughtStamina[i].SetActive(false);
                    }
                    else
                    {
                        if(DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Level <= DataStorage.dragonLevel)
                        {
                            notEnoughtStamina[i].SetActive(true);
                        }
                        else
                        {
                            notEnoughtStamina[i].SetActive(false);
                        }
                        
                    }
                }

                if (isRainStormEnabled || isSnowStormEnabled || isHailstormEnabled)
                {
                    for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
                    {
                        if (isRainStormEnabled)
                        {
                            if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Element == "Fire")
                            {
                                // Rain halves Fire damage. With power 100 and BaseDamage 40, the
                                // normal 400 becomes (int)(10 * 40 / 2) = 200, while the three
                                // listed thunder moves get 1.5 times, giving 600.
                                duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage / 2f);

                                duelMovePowerText[i].text = "<color=#FF0000FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                                damageBonusIcon[i].SetActive(true);
                                damageBonusIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/DecrementArrow");
                            }
                            else if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Element == "Wind")
                            {
                                if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Name == "Thunder Spark" ||
                                    DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Name == "Thunder" ||
                                    DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Name == "Thunder Strike")
                                {
                                    duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage * 1.5f);

                                    duelMovePowerText[i].text = "<color=#0076FFFF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                                    damageBonusIcon[i].SetActive(true);
                                    damageBonusIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/IncrementArrow");

                                }
                            }
                        }
                        else if (isSnowStormEnabled || isHailstormEnabled)
                        {
                            if (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Element == "Fire")
                            {
                                // Snowstorm or hailstorm cuts Fire damage to a third. The same
                                // power 100 and BaseDamage 40 give (int)(10 * 40 / 3) = 133.
                                duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage / 3f);

                                duelMovePowerText[i].text = "<color=#FF0000FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                                damageBonusIcon[i].SetActive(true);
                                damageBonusIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/DecrementArrow");

                            }
                        }
                    }
                }
                // The condition works out as fog cast by the opponent, sandstorm cast by the
                // opponent, or any snowstorm. Any of these lowers the player's accuracy on every
                // move except the field moves and move 19, which are excluded by ID.
                if ((isFogEnabled && (!playerActivateFog) || (isSandStormEnabled && (!playerActivateSandStorm) || isSnowStormEnabled)))
                {
                    for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
                    {
                        //IF MOVE IS ELIGIBLE FOR FOG
                        if (DataStorage.dragonAvailableDuelMoves[i] != 3 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 7 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 11 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 14 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 15 && 
                            DataStorage.dragonAvailableDuelMoves[i] != 16 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 18 &&
                            DataStorage.dragonAvailableDuelMoves[i] != 19)
                        {
                            // Fog or snowstorm subtract 15, so 90 becomes 75; sandstorm subtracts
                            // 20. Only one field effect can be active at a time, because every
                            // field move calls DestroyAmbientEffect before enabling its own, so
                            // the first matching branch is the active effect.
                            if (isFogEnabled || isSnowStormEnabled)
                            {
                                duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]] = (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Accuracy - 15);
                                duelMoveAccuracyText[i].text = "<color=#FF0000FF>Acc : " + duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                                accuracyBonusIcon[i].SetActive(true);
                                accuracyBonusIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/DecrementArrow");
                            }
                            else if (isSandStormEnabled)
                            {
                                duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]] = (DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Accuracy - 20);
                                duelMoveAccuracyText[i].text = "<color=#FF0000FF>Acc : " + duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                                accuracyBonusIcon[i].SetActive(true);
                                accuracyBonusIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/DecrementArrow");
                            }

                        }
                    }
                }

                // At the start of their turn, the player takes damage from any effect except fog
                // that the opponent cast. The amount uses the opponent's power and the BaseDamage
                // of the move that created the effect: power 80 with BaseDamage 25 gives 200.
                if((isSandStormEnabled && !playerActivateSandStorm) || 
                    (isRainStormEnabled && !playerActivateRainStorm) || 
                    (isSnowStormEnabled && !playerActivateSnowStorm) || 
                    (isAcidRainEnabled && !playerActivateAcidRain) ||
                    (isHailstormEnabled && !playerActivateHailstorm) ||
                    (isPoisonMistEnabled && !playerActivatePoisonMist))
                {
                    if (isRainStormEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[11].BaseDamage);
                    }
                    else if (isSandStormEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[7].BaseDamage);
                    }
                    else if (isSnowStormEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[14].BaseDamage);
                    }
                    else if (isAcidRainEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[16].BaseDamage);
                    }
                    else if (isPoisonMistEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[15].BaseDamage);
                    }
                    else if (isHailstormEnabled)
                    {
                        damageToTake = (int)((DataStorage.opponentDragonPowerPoints / 10f) * DataStorage.dragonDuelMoves[18].BaseDamage);
                    }


                    // Starts draining this damage from the player and sets stopMoves if the damage
                    // is lethal.
                    DamageDragonOnTurnByAmbientEffect();
                }

            }
            else
            {
                playerTimerPanel.SetActive(false);
                opponentTimerPanel.SetActive(true);
                // The player cannot act during the opponent's turn, so the action panel is hidden.
                actionPanel.SetActive(false);

                if (!playerStartDuel)
                {
                    turnsAmount++;
                }

                //IF AMBIENT EFFECT ENABLE AND OPPONENT WAS ACTIVED
                if ((isRainStormEnabled && !playerActivateRainStorm) ||
                    (isFogEnabled && !playerActivateFog) ||
                    (isSandStormEnabled && !playerActivateSandStorm) ||
                    (isSnowStormEnabled && !playerActivateSnowStorm) ||
                    (isAcidRainEnabled && !playerActivateAcidRain) ||
                    (isHailstormEnabled && !playerActivateHailstorm) ||
                    (isPoisonMistEnabled && !playerActivatePoisonMist && ambientEffectTurnDurationLeft > 0))
                {
                    // Mirror of the player-side countdown: the opponent's turns count down effects
                    // that the opponent cast.
                    ambientEffectTurnDurationLeft--;
                }

                // Walks backwards so that RemoveAt does not skip the entry that slides into the
                // removed index. Moves the opponent can no longer afford leave the pool for good.
                for (int i = availableDuelMovesForOpponent.Count - 1; i >= 0; i--)
                {
                    if(DataStorage.dragonDuelMoves[availableDuelMovesForOpponent[i]].Stamina > opponentCurrentStamina)
                    {
                        Debug.Log("REMOVE MOVE WITH INDEX " + i + " CAUSE NO STAMINA " + availableDuelMovesForOpponent[i]);
                        availableDuelMovesForOpponent.RemoveAt(i);
                    }
                }

                // Same weather modifiers as for the player, but computed with the opponent's
                // power. Only the damage array changes, because the opponent has no UI cards.
                if (isRainStormEnabled|| isSnowStormEnabled || isHailstormEnabled)
                {
                    for (int i = 0; i < DataStorage.opponentDragonForDuelAvailableDuelMoves.Count; i++)
                    {
                        if (isRainStormEnabled)
                        {
                            if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Element == "Fire")
                            {
                                duelMoveOpponentDamage[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (int)(DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].BaseDamage / 2f);
                            }
                            else if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Element == "Wind")
                            {
                                if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Name == "Thunder Spark" ||
                                        DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Name == "Thunder" ||
                                        DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Name == "Thunder Strike")
                                {
                                    duelMoveOpponentDamage[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (int) (DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].BaseDamage * 1.5f);
                                }
                            }
                        }
                        else if(isSnowStormEnabled || isHailstormEnabled)
                        {
                            if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Element == "Fire")
                            {
                                duelMoveOpponentDamage[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (int)(DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].BaseDamage / 3f);
                            }
                        }
                    }
                }
                            // Mirror of the player rule: fog or sandstorm cast by the player, or
                            // any snowstorm, lowers the opponent's accuracy by the same amounts.
                            if ((isFogEnabled && playerActivateFog) || (isSandStormEnabled && playerActivateSandStorm) || isSnowStormEnabled)
                            {
                                for (int i = 0; i < DataStorage.opponentDragonForDuelAvailableDuelMoves.Count; i++)
                                {
                                    //IF MOVE IS ELIGIBLE FOR FOG
                                    if (DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 3 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 7 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 11 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 14 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 15 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 16 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 18 &&
                                        DataStorage.opponentDragonForDuelAvailableDuelMoves[i] != 19)
                                    {
                                        if (isFogEnabled || isSnowStormEnabled)
                                        {
                                            duelMoveOpponentAccuracy[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Accuracy - 15);
                                        }
                                        else if (isSandStormEnabled)
                                        {
                                            duelMoveOpponentAccuracy[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Accuracy - 20);
                                        }


                                    }
                                }
                            }

                            // The opponent takes damage from every non-fog effect the player cast,
                            // sized by the player's power and the BaseDamage of the effect's move.
                            if ((isSandStormEnabled && playerActivateSandStorm) || 
                                (isRainStormEnabled && playerActivateRainStorm) || 
                                (isSnowStormEnabled && playerActivateSnowStorm) ||
                                (isAcidRainEnabled && playerActivateAcidRain) ||
                                (isHailstormEnabled && playerActivateHailstorm) ||
                                (isPoisonMistEnabled && playerActivatePoisonMist))
                            {
                                if (isRainStormEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[11].BaseDamage);
                                }
                                else if (isSandStormEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[7].BaseDamage);
                                }
                                else if (isSnowStormEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[14].BaseDamage);
                                }
                                else if (isAcidRainEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[16].BaseDamage);
                                }
                                else if (isPoisonMistEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[15].BaseDamage);
                                }
                                else if (isHailstormEnabled)
                                {
                                    damageToTake = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[18].BaseDamage);
                                }

                                DamageDragonOnTurnByAmbientEffect();
                             }


                Debug.Log(availableDuelMovesForOpponent.Count + " MOVES AVAILABLE");
                // An empty pool means the opponent cannot afford any move, and the player wins.
                // Otherwise the opponent's choice is made 0.7 s later.
                if (availableDuelMovesForOpponent.Count > 0)
                {
                    if (!stopMoves)
                    {
                        Invoke("GetOpponentRandomMove", 0.7f);
                    }
                }
                else
                {
                    playerWonDuel = true;
                    DuelFinished();
                }
            }

            // Clears any leftover attack effect before the new turn starts.
            if (tempEffect!=null)
            {
                Destroy(tempEffect);
            }

            // Checked on every turn, so an expired effect ends here. On the first turn, the -1 set
            // at duel start also lands here.
            if (ambientEffectTurnDurationLeft <= 0)
            {
                DestroyAmbientEffect();
            }
            else
            {
                ambientEffectDuration.text = ambientAttackUsedName + "\n" + ambientEffectTurnDurationLeft + " Turns Left";
            }
        }
    }

    void DamageDragonOnTurnByAmbientEffect()
    {
        Debug.Log("AMBIENT DAMAGE ");

        // Unlike attack damage, field damage hits the side whose turn is starting.
        if (playerDuelTurn)
        {
            // Lethal damage sets stopMoves, so the victim gets no action while the drain runs.
            // Update's HP check then ends the duel.
            if(damageToTake >= playerCurrentHP)
            {
                stopMoves = true;
            }

            playerDragonController.Damaged = true;
            // The drain starts after 1 s and ticks every 2 / damageToTake seconds, with the step
            // sizes set in the drain method.
            InvokeRepeating("DecreasePlayerHealth", 1, 2f / damageToTake);
            Debug.Log("PLAYER GET " + damageToTake + " DAMAGE");
        }
        else
        {
            if (damageToTake >= opponentCurrentHP)
            {
                stopMoves = true;
            }

            opponentDragonController.Damaged = true;
            InvokeRepeating("DecreaseOpponentHealth", 1, 2f / damageToTake);
            Debug.Log("OPPONENT GET " + damageToTake + " DAMAGE");
        }

        // Damaged is a short pulse that is cleared again 0.05 s later.
        Invoke("CancelDragonGetDamageEffect", 0.05f);
    }

    void DestroyAmbientEffect()
    {
        // Clears every is...Enabled flag and the panel, then rebuilds both sides' damage and
        // accuracy from base stats, so no weather modifier survives the effect.
        ambientEffectTurnDurationLeft = 0;
        ambientEffectDuration.text = string.Empty;
        ambientAttackUsedName = string.Empty;
        ambientEffectImageGO.SetActive(false);

        isRainStormEnabled = false;
        isAcidRainEnabled = false;
        isFogEnabled = false; 
        isSandStormEnabled = false;
        isSnowStormEnabled = false;
        isPoisonMistEnabled = false;
        isHailstormEnabled = false;

        for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
        {
            // Player figures use the current playerDragonPowerAmount, so a power boost raised by
            // VerifySpecialBoosts stays applied.
            duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage);
            duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]] = DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].Accuracy;

            if (duelMovePowerText[0]!= null)
            {
                duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                duelMoveAccuracyText[i].text = "<color=#DA7817FF>Acc : " + duelMovePlayerAccuracy[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";

                damageBonusIcon[i].SetActive(false);
                accuracyBonusIcon[i].SetActive(false);
            }
        }

        for (int i = 0; i < DataStorage.opponentDragonForDuelAvailableDuelMoves.Count; i++)
        {
            // Opponent figures are rebuilt for every level-eligible move, including moves already
            // dropped from the pool for stamina, because the arrays are indexed by move ID.
            if (DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Level <= DataStorage.dragonsForMinigamesLevel[0])
            {
                duelMoveOpponentDamage[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = (int)(DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].BaseDamage);
                duelMoveOpponentAccuracy[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]] = DataStorage.dragonDuelMoves[DataStorage.opponentDragonForDuelAvailableDuelMoves[i]].Accuracy;
            }
        }

        if (ambientEffect != null)
        {
            Destroy(ambientEffect);
        }
    }

    #endregion

    //SET MOVEMENT THAT IS SOMETHING TO DO 
    void StartDuelMoveAttack()
    {
        // Applies any damage still draining before damageToTake is set for this move.
        TakeDamageStillDraining();
        ambientAttackUsed = false;
        attackFailed = false;
        // Two seconds later the instruction text switches to the waiting message for the next
        // side.
        Invoke("HideInstructionsPanel", 2f);
        Debug.Log("MOVE USED " + duelMoveUsedID);

        // Random.Range(0, 101) returns a value from 0 to 100. A hit needs accuracy >= roll, so
        // accuracy 85 hits on 86 of the 101 possible rolls, and accuracy 100 or more always hits.
        int random = UnityEngine.Random.Range(0, 101);

        if (playerDuelTurn)
        {
            // Stamina is paid before the roll, so a miss still costs it.
            playerCurrentStamina -= DataStorage.dragonDuelMoves[duelMoveUsedID].Stamina;
            // Slider percentage: 45 of 180 stamina gives 25.
            playerDragonStaminaSlider.value = playerCurrentStamina * 100f / playerMaxStamina;
            playerDragonStaminaDisplay.text = playerCurrentStamina + " / " + playerMaxStamina;

            if (duelMovePlayerAccuracy[duelMoveUsedID] >= random)
            {
                // Damage is looked up by move ID in the player's arrays.
                damageToTake = duelMovePlayerDamage[duelMoveUsedID];

                if (ambientAttackUsed)
                {
                    damageToTake = 0;
                    duelInstructionsText.text = "Your move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name + "\nIt will last " + ambientEffectTurnDurationLeft + " turns.";
                }
                else
                {
                    duelInstructionsText.text = "Your move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name;
                }
            }
            else
            {
                damageToTake = 0;
                duelInstructionsText.text = "Your move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name+"\n<color=#FF0000FF>Attack Failed.</color>";
                attackFailed = true;
            }
        }
        else
        {
            opponentCurrentStamina -= DataStorage.dragonDuelMoves[duelMoveUsedID].Stamina;
            opponentDragonStaminaSlider.value = opponentCurrentStamina * 100f / opponentMaxStamina;
            opponentDragonStaminaDisplay.text = opponentCurrentStamina + " / " + opponentMaxStamina;

            Debug.Log("OPPONENT ACCURACY " + random + " ATTACK NEEDED AC" + duelMoveOpponentAccuracy[duelMoveUsedID]);

            //IF MOVE ACCURACY IS GREATER THAN RANDOM NUMBER
            if (duelMoveOpponentAccuracy[duelMoveUsedID] >= random)
            {
                //GET OPPONENT DAMAGE APPLICABLE ON THING
                damageToTake = duelMoveOpponentDamage[duelMoveUsedID];
                if (ambientAttackUsed)
                {
                    damageToTake = 0;
                    duelInstructionsText.text = DataStorage.dragonsForMinigamesNames[0] + "'s move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name + "\nIt will last " + ambientEffectTurnDurationLeft + " turns.";
                }
                else
                {
                    duelInstructionsText.text = DataStorage.dragonsForMinigamesNames[0] + "'s move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name;
                }
            }
            else
            {
                duelInstructionsText.text = DataStorage.dragonsForMinigamesNames[0] + "'s move \n" + DataStorage.dragonDuelMoves[duelMoveUsedID].Name + "\n<color=#FF0000FF>Attack Failed.</color>";
                damageToTake = 0;
                attackFailed = true;
            }
        }

        // Each branch follows the same pattern. It starts the acting dragon's animation, sets the
        // two turn delays, schedules GenerateMoveEffect for particles and, usually only on a hit,
        // SetEffectForDragonDamage for the hit reaction, and schedules StopPlayerCurrentAttack to
        // release the animator inputs.
        if (duelMoveUsedID == 0) //FIRE BALL
        {
            if (playerDuelTurn)
            {
                if(!attackFailed)
                {
                    // The fireball's target for this round is stored in DataStorage. On a miss,
                    // the target is the miss marker instead of the dragon.
                    DataStorage.duelTargetOnThisRound = opponentDragon;
                }
                else
                {
                    DataStorage.duelTargetOnThisRound = opponentMissingAttackPlace;
                }
                
                playerDragon.GetComponent<EffectManager>()._EnableEffect("FireBall");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaBall");
                playerDragonController.SetSecondaryAttack();
            }
            else
            {
                if (!attackFailed)
                {
                    DataStorage.duelTargetOnThisRound = playerDragon;
                }
                else
                {
                    DataStorage.duelTargetOnThisRound = playerMissingAttackPlace;
                }

                opponentDragon.GetComponent<EffectManager>()._EnableEffect("FireBall");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaBall");
                opponentDragonController.SetSecondaryAttack();
            }


            timeToChangeTurn = 3f;

            // Releasing the inputs after 0.05 s makes the attack animation play once instead of
            // repeating.
            Invoke("StopPlayerCurrentAttack", 0.05f);
            timeToDisplayUI = 1f;
        }
        else if (duelMoveUsedID == 1) //FIRE BREATH
        {
            if (playerDuelTurn)
            {
                playerDragon.GetComponent<EffectManager>()._EnableEffect("FireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                playerDragonController.Shift = true;
                playerDragonController.Attack2 = true;
            }
            else
            {
                opponentDragon.GetComponent<EffectManager>()._EnableEffect("FireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                opponentDragonController.Shift = true;
                opponentDragonController.Attack2 = true;
            }

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1f;

            // On a hit the breath lasts until 1 s, with the hit reaction at 0.7 s. On a miss the
            // inputs are released at 0.3 s, which cuts the breath short.
            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 0.7f);
                Invoke("StopPlayerCurrentAttack", 1f);
            }
            else
            {
                Invoke("StopPlayerCurrentAttack", 0.3f);
            }
        }
        else if (duelMoveUsedID == 2) //LANDMINE
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(2);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(2);
            }

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1.3f;
            Invoke("GenerateMoveEffect", 1.2f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 1.3f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 3) //FOG
        {
            // Any earlier field effect is removed first, so only one field effect can be active.
            DestroyAmbientEffect();
            ambientAttackUsed = true;

            if (playerDuelTurn)
            {
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                playerDragon.GetComponent<EffectManager>()._EnableEffect("FogBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                playerDragonController.Shift = true;
                playerDragonController.Attack2 = true;
            }
            else
            {
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                opponentDragon.GetComponent<EffectManager>()._EnableEffect("FogBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                opponentDragonController.Shift = true;
                opponentDragonController.Attack2 = true;
            }

            // Records the caster, which decides who loses accuracy.
            playerActivateFog = playerDuelTurn;

            // Fog lasts five of the caster's turns.
            ambientEffectTurnDurationLeft = 5;
            isFogEnabled = true;

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1f;

            // The fog particles spawn almost at once, while the breath inputs are held for 2 s.
            Invoke("GenerateMoveEffect", 0.05f);
            Invoke("StopPlayerCurrentAttack", 2f);
        }
        else if (duelMoveUsedID == 4) //WATER JET
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(2);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(2);
            }
            timeToChangeTurn = 3f;
            timeToDisplayUI = 1.3f;

            Invoke("GenerateMoveEffect", 1.3f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 1.35f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 5) //WATER FLAMES
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(2);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(2);
            }

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1.5f;

            Invoke("GenerateMoveEffect", 1.2f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 1.4f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 6) //THUNDER SPARK
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(3);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(3);
            }
            timeToChangeTurn = 3f;
            Invoke("GenerateMoveEffect", 0.6f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 0.6f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 7) //SANDSTORM
        {
            DestroyAmbientEffect();
            ambientAttackUsed = true;

            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(7);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(7);
            }

            // Records the caster, which decides who loses accuracy and takes the per-turn damage.
            // Sandstorm lasts three of the caster's turns.
            playerActivateSandStorm = playerDuelTurn;
            isSandStormEnabled = true;
            ambientEffectTurnDurationLeft = 3;

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1f;

            Invoke("GenerateMoveEffect", 0.6f);

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 8) //THUNDER FLAME
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(5);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(5);
            }
            timeToChangeTurn = 3f;
            timeToDisplayUI = 1.3f;

            Invoke("GenerateMoveEffect", 0.6f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 0.7f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 9) //PLASMA BALL
        {
            if (playerDuelTurn)
            {
                if (!attackFailed)
                {
                    DataStorage.duelTargetOnThisRound = opponentDragon;
                }
                else
                {
                    DataStorage.duelTargetOnThisRound = opponentMissingAttackPlace;
                }
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FireBall");
                playerDragon.GetComponent<EffectManager>()._EnableEffect("PlasmaBall");
                playerDragonController.SetSecondaryAttack();
            }
            else
            {
                if (!attackFailed)
                {
                    DataStorage.duelTargetOnThisRound = playerDragon;
                }
                else
                {
                    DataStorage.duelTargetOnThisRound = playerMissingAttackPlace;
                }
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FireBall");
                opponentDragon.GetComponent<EffectManager>()._EnableEffect("PlasmaBall");
                opponentDragonController.SetSecondaryAttack();
            }
            Invoke("SetEffectForDragonDamage", 0.5f);

            timeToDisplayUI = 1.3f;
            timeToChangeTurn = 3f;

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 10) //PLASMA FIRE BREATH
        {
            if (playerDuelTurn)
            {
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                playerDragon.GetComponent<EffectManager>()._EnableEffect("PlasmaFireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                playerDragonController.Shift = true;
                playerDragonController.Attack2 = true;
            }
            else
            {
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                opponentDragon.GetComponent<EffectManager>()._EnableEffect("PlasmaFireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("AcidBreath");
                opponentDragonController.Shift = true;
                opponentDragonController.Attack2 = true;
            }

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 0.65f);
                Invoke("StopPlayerCurrentAttack", 1.2f);
            }
            else 
            {
            Invoke("StopPlayerCurrentAttack", 0.25f);
            }

            timeToDisplayUI = 1.3f;
            timeToChangeTurn = 3f;
        }
        else if (duelMoveUsedID == 11) //RAINSTORM
        {
            DestroyAmbientEffect();
            ambientAttackUsed = true;

            isRainStormEnabled = true;
            ambientEffectTurnDurationLeft = 3;

            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(4);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(4);
            }
            playerActivateRainStorm = playerDuelTurn;

            timeToChangeTurn = 3f;
            timeToDisplayUI = 1f;

            Invoke("GenerateMoveEffect", 0.6f);

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 12) //FIRETORNADO
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(7);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(7);
            }

            timeToDisplayUI = 1.3f;
            // 5 s, longer than the 4.5 s after which GenerateMoveEffect removes the tornado, so
            // the turn changes after it is gone.
            timeToChangeTurn = 5f;

            Invoke("GenerateMoveEffect", 0.8f);
            Invoke("SetEffectForDragonDamage", 1.2f);

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 13) //WHIRLWIND
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(7);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(7);
            }

            timeToDisplayUI = 1.3f;
            timeToChangeTurn = 5f;

            Invoke("GenerateMoveEffect", 0.6f);

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 1.2f);
            }
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 14) //SNOWSTORM
        {
            DestroyAmbientEffect();
            ambientAttackUsed = true;
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(4);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(4);
            }
            isSnowStormEnabled = true;
            // One turn: the caster's next turn takes it to 0 and ends it, so the effect covers
            // only the other side's turn.
            ambientEffectTurnDurationLeft = 1;
            playerActivateSnowStorm = playerDuelTurn;
            timeToDisplayUI = 2f;

            timeToChangeTurn = 5f;

            // Called directly instead of through Invoke, so the snowstorm particles appear at
            // once.
            GenerateMoveEffect();
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 15) //POISONMIST
        {
            DestroyAmbientEffect();
            ambientAttackUsed = true;
            if (playerDuelTurn)
            {
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                playerDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                playerDragon.GetComponent<EffectManager>()._EnableEffect("AcidBreath");
                playerDragonController.Shift = true;
                playerDragonController.Attack2 = true;
            }
            else
            {
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("PlasmaFireBreath");
                opponentDragon.GetComponent<EffectManager>()._DisableEffect("FogBreath");
                opponentDragon.GetComponent<EffectManager>()._EnableEffect("AcidBreath");
                opponentDragonController.Shift = true;
                opponentDragonController.Attack2 = true;
            }
            isPoisonMistEnabled = true;
            ambientEffectTurnDurationLeft = 3;
            playerActivatePoisonMist = playerDuelTurn;
            timeToDisplayUI = 2f;

            timeToChangeTurn = 4f;

            Invoke("GenerateMoveEffect", 0.05f);
            Invoke("StopPlayerCurrentAttack", 2f);
        }
        else if (duelMoveUsedID == 16) //ACIDRAIN
        {
            DestroyAmbientEffect();
            ambientAttackUsed = true;
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(4);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(4);
            }
            timeToDisplayUI = 1.6f;

            isAcidRainEnabled = true;
            ambientEffectTurnDurationLeft = 3;
            playerActivateAcidRain = playerDuelTurn;

            timeToChangeTurn = 4f;

            Invoke("GenerateMoveEffect", 0.3f);

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if (duelMoveUsedID == 17) //THUNDERSTRIKE
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(3);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(3);
            }

            Invoke("GenerateMoveEffect", 0.6f);
            timeToDisplayUI = 0.7f;
            timeToChangeTurn = 3f;

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 0.7f);
            }
            
            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if(duelMoveUsedID == 18) //HAILSTORM
        {
            DestroyAmbientEffect();
            isHailstormEnabled = true;
            ambientAttackUsed = true;

            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(4);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(4);
            }

            playerActivateHailstorm = playerDuelTurn;

            timeToDisplayUI = 1.8f;
            timeToChangeTurn = 4.5f;
            // Hailstorm lasts one turn, like snowstorm.
            ambientEffectTurnDurationLeft = 1;

            Invoke("GenerateMoveEffect", 0.3f);

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }
        else if(duelMoveUsedID == 19) //METEOR STORM
        {
            if (playerDuelTurn)
            {
                playerDragonController.activeAttack = 2;
                playerDragonController.SetAttack(5);
            }
            else
            {
                opponentDragonController.activeAttack = 2;
                opponentDragonController.SetAttack(5);
            }
            timeToDisplayUI = 2.2f;
            timeToChangeTurn = 4.5f;

            GenerateMoveEffect();

            if (!attackFailed)
            {
                Invoke("SetEffectForDragonDamage", 2f);
            }

            Invoke("StopPlayerCurrentAttack", 0.05f);
        }

        // Applies to every field move, whatever the accuracy roll. Direct damage is dropped and
        // the panel shows the name and turns left; a failed roll still leaves the effect enabled
        // with its turns set.
        if (ambientAttackUsed)
        {
            //A FIELD MOVE DOES NO DAMAGE ITSELF
            damageToTake = 0;
            duelInstructionsText.text += "\nIt will last " + ambientEffectTurnDurationLeft + " turns.";
            ambientAttackUsedName = DataStorage.dragonDuelMoves[duelMoveUsedID].Name;
            ambientEffectDuration.text = ambientAttackUsedName + "\n" + ambientEffectTurnDurationLeft + " Turns Left";

            ambientEffectImageGO.SetActive(true);
            

            // The icon follows whichever is...Enabled flag is set; only one can be set at a time.
            if (isRainStormEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/RainStormIcon");
            }
            else if (isFogEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/FogIcon");
            }
            else if (isAcidRainEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/AcidRainIcon");
            }
            else if (isHailstormEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/HailstormIcon");
            }
            else if (isPoisonMistEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/PoisonMistIcon");
            }
            else if (isSandStormEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/SandstormIcon");
            }
            else if (isSnowStormEnabled)
            {
                ambientEffectImageGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/DuelIcons/SnowStormIcon");
            }

        }

        // Both delays start now. For example, a fireball with 60 damage shows the UI after 1 s,
        // drains HP in ticks starting 0.3 s later, and changes the turn at 3 s, when ManageTurn
        // first applies whatever damage is still pending.
        Invoke("DisplayMainUI", timeToDisplayUI);
        Invoke("ChangeDuelTurn", timeToChangeTurn);
    }

    //DISABLE ATTACK ANIMATION EFFECTS
    void StopPlayerCurrentAttack()
    {
        // playerDuelTurn still names the attacker here, because the turn flips only later.
        if (playerDuelTurn)
        {
            playerDragonController.Shift = false;
            playerDragonController.Attack1 = false;
            playerDragonController.Attack2 = false;
            playerDragonController.Stun = false;
        }
        else
        {
            opponentDragonController.Shift = false;
            opponentDragonController.Attack1 = false;
            opponentDragonController.Attack2 = false;
            opponentDragonController.Stun = false;
        }
    }

    void SetEffectForDragonDamage()
    {
        // The hit reaction goes to the side that is not moving. Damaged is cleared 0.03 s later.
        if (!playerDuelTurn)
        {
            playerDragonController.Damaged = true;
        }
        else
        {
            opponentDragonController.Damaged = true;
        }

        Invoke("CancelDragonGetDamageEffect", 0.03f);
    }

    void CancelDragonGetDamageEffect()
    {
        // Clears the flags on both dragons, whichever one was hit.
        playerDragonController.Stun = false;
        opponentDragonController.Stun = false;

        opponentDragonController.Damaged = false;
        playerDragonController.Damaged = false;
    }

    void GenerateMoveEffect()
    {
        GameObject attackPlace;

        // Effects aim at the defender's marker, or at its miss marker when the roll failed.
        if (playerDuelTurn)
        {
            if (attackFailed)
            {
                attackPlace = opponentMissingAttackPlace;
            }
            else
            {
                attackPlace = opponentInstantiatePlace;
            }
        }
        else
        {
            if (attackFailed)
            {
                attackPlace = playerMissingAttackPlace;
            }
            else
            {
                attackPlace = playerInstantiatePlace;
            }
        }
        //DESTROY LAST EFFECT
        if (tempEffect != null)
        {
            // Only one short-lived effect exists at a time.
            Destroy(tempEffect);
        }

        // Short-lived effects go to tempEffect, and most of them remove themselves on a timer.
        // Field effects go to ambientEffect and last until the effect ends.
        if (duelMoveUsedID == 2) //LANDMINE
        {
            tempEffect = Instantiate(Resources.Load("Particles/Landmine")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
            Invoke("DestroyTemporalEffect", 1.8f);
        }
        else if (duelMoveUsedID == 3) //FOG
        {
            // Fog is placed at the player dragon's fire point.
            ambientEffect = Instantiate(Resources.Load("Particles/Fog")) as GameObject;
            ambientEffect.transform.position = playerDragon.GetComponent<MinigameDragonInfo>().dragonFirePoint.transform.position;
        }
        else if (duelMoveUsedID == 4) //WATER JET
        {
            tempEffect = Instantiate(Resources.Load("Particles/Spurt")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
        }
        else if (duelMoveUsedID == 5) //WATERFLAMES
        {
            tempEffect = Instantiate(Resources.Load("Particles/Fire Splinters")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
            Invoke("DestroyTemporalEffect", 1.7f);
        }
        else if (duelMoveUsedID == 6) //THUNDER SPARK
        {
            tempEffect = Instantiate(Resources.Load("Particles/Thunder Spark")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
            Invoke("DestroyTemporalEffect", 1f);
        }
        else if (duelMoveUsedID == 7) //SANDSTORM
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Sandstorm")) as GameObject;
            ambientEffect.transform.position = playerInstantiatePlace.transform.position;
        }
        else if (duelMoveUsedID == 8) //THUNDER FLAMES
        {
            tempEffect = Instantiate(Resources.Load("Particles/Thunder")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
            Invoke("DestroyTemporalEffect", 1.5f);
        }
        else if (duelMoveUsedID == 11) //RAINSTORM
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Rain Storm")) as GameObject;
            ambientEffect.transform.position = rainStormInstantiatePlace.transform.position;
        }
        else if (duelMoveUsedID == 12) //FIRE TORNADO
        {
            GameObject instantiatePlace;
            // Tornado and whirlwind spawn at the caster's own marker, and Update then moves them
            // toward the other side.
            if (playerDuelTurn)
            {
                instantiatePlace = playerInstantiatePlace;
            }
            else
            {
                instantiatePlace = opponentInstantiatePlace;
            }

            tempEffect = Instantiate(Resources.Load("Particles/Fire Tornado")) as GameObject;
            tempEffect.transform.position = instantiatePlace.transform.position;
            // Movement stays off until EnableTornadoMovement runs one second later.
            tornadoCreated = false;

            Invoke("EnableTornadoMovement", 1f);

            Invoke("DestroyTemporalEffect", 4.5f);
        }
        else if (duelMoveUsedID == 13) //WIRLWIND
        {
            GameObject instantiatePlace;
            if (playerDuelTurn)
            {
                instantiatePlace = playerInstantiatePlace;
            }
            else
            {
                instantiatePlace = opponentInstantiatePlace;
            }

            tempEffect = Instantiate(Resources.Load("Particles/Whirlwind")) as GameObject;
            tempEffect.transform.position = instantiatePlace.transform.position;
            tornadoCreated = false;

            Invoke("EnableTornadoMovement", 1f);

            Invoke("DestroyTemporalEffect", 4.5f);
        }
        else if (duelMoveUsedID == 14) //SNOWSTORM
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Snowstorm")) as GameObject;
            ambientEffect.transform.position = rainStormInstantiatePlace.transform.position;
        }
        else if (duelMoveUsedID == 15) //POISONMIST
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Poison Mist")) as GameObject;
            ambientEffect.transform.position = attackPlace.transform.position;
        }
        else if (duelMoveUsedID == 16)//ACIDRAIN
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Acid Rain")) as GameObject;
            ambientEffect.transform.position = acidRainInstantiatePlace.transform.position;
        }
        else if (duelMoveUsedID == 17) //THUNDERSTRIKE
        {
            tempEffect = Instantiate(Resources.Load("Particles/Thunder Strike")) as GameObject;
            tempEffect.transform.position = attackPlace.transform.position;
            Invoke("DestroyTemporalEffect", 1.5f);
        }
        else if (duelMoveUsedID == 18) //HAILSTORM
        {
            ambientEffect = Instantiate(Resources.Load("Particles/Hailstorm")) as GameObject;
            ambientEffect.transform.position = rainStormInstantiatePlace.transform.position;
        }
        else if (duelMoveUsedID == 19) //METEORSTORM
        {
            tempEffect = Instantiate(Resources.Load("Particles/Meteor Storm")) as GameObject;
            tempEffect.transform.position = rainStormInstantiatePlace.transform.position;
        }
    }

    void EnableTornadoMovement()
    {
        tornadoCreated = true;
    }

    void CreateMeteorToPlayer()
    {
        // Plays the hit reaction on the defender, then spawns the meteor at the defender's marker.
        // ChangeDuelTurn destroys the meteor.
        SetEffectForDragonDamage();
        GameObject TargetPlace ;

        if (playerDuelTurn)
        {
            TargetPlace = opponentInstantiatePlace;
        }
        else
        {
            TargetPlace = playerInstantiatePlace;
        }

        meteorToPlayerGO = Instantiate(Resources.Load("Particles/MeteorToPlayer")) as GameObject;

        meteorToPlayerGO.transform.position = TargetPlace.transform.position;
    }

    void DestroyTemporalEffect()
    {
        // Stops Update from moving the effect before the effect is removed.
        tornadoCreated = false;
        if (tempEffect != null)
        {
            Destroy(tempEffect);
        }
    }

    #region DUEL MOVES SELECTION
    //WHEN CLICK ON DUEL MOVE IMAGE
    public void ClickOnDuelMoveItem(int id)
    {
            // id is the slot index wired to the card's button. It is translated into a move ID
            // before the attack starts, and the panel is hidden so it cannot be clicked again
            // during the move.
            Debug.Log("SELECTED ON ID " + DataStorage.dragonAvailableDuelMoves[id]);
            duelMoveUsedID = DataStorage.dragonAvailableDuelMoves[id];
            StartDuelMoveAttack();
            actionPanel.SetActive(false);
    }

    //GET OPPONEENT THAT MOVE WILL USE
    void GetOpponentRandomMove()
    {
        // Cleared so each strategy below can tell whether an earlier one found a move.
        randomMoveID = -1;
        int index = 0;
        // In rain, thunder moves deal 1.5 times damage, so the opponent tries them first.
        if (isRainStormEnabled)
        {
            Debug.Log("RAIN STORM IS ENABLED  TRY TO USE THUNDER ATTACKS");
            TryThunderAttacks();

            if (randomMoveID == -1)
            {
                Debug.Log("DOESNT HAVE THUNDER ATTACKS TRY AMBIENT ATTACKS TO REMOVE RAIN STORM");
                // Casting any field move first calls DestroyAmbientEffect, so picking one ends the
                // rain.
                TryAmbientAttacks();
            }

            if (randomMoveID == -1)
            {
                Debug.Log("TRY NOT TO USE A FIRE ATTACK");
                // The last whirlwind or water-jet entry in the pool wins.
                for (int i = 0; i < availableDuelMovesForOpponent.Count; i++)
                {
                    //WHIRLWIND
                    if (availableDuelMovesForOpponent[i] == 13)
                    {
                        randomMoveID = availableDuelMovesForOpponent[i];
                    }
                    //WATER JETS
                    else if (availableDuelMovesForOpponent[i] == 4)
                    {
                        randomMoveID = availableDuelMovesForOpponent[i];
                    }
                }
            }

            if (randomMoveID == -1)
            {
                Debug.Log("CANT USE AMBIENT NOR THUNDER NOR WHILRWIND OR STORM. USE STRONGEST ATTACK AVAILABLE");
                TryStrongestAttackAvailable();
            }
        }
        //FOG - SANDSTORM - SNOW STORM - AMBIENT SELECTED BY PLAYER
        else if ((isFogEnabled && playerActivateFog) || (isSandStormEnabled && playerActivateSandStorm)
            || (isSnowStormEnabled && playerActivateSnowStorm)|| (isPoisonMistEnabled && playerActivatePoisonMist) || (isAcidRainEnabled && playerActivateAcidRain)
            || (isHailstormEnabled && playerActivateHailstorm))
        {
            // Answers a field effect the player cast with the opponent's own field move, which
            // replaces it.
            Debug.Log("AMBIENT ATTACK IS ENABLED BY PLAYER ");
            if (randomMoveID == -1)
            {
                TryAmbientAttacks();
                if (randomMoveID == -1)
                {
                    // Under snowstorm or hailstorm, thunder moves are not weakened, unlike Fire
                    // moves, which drop to a third.
                    if(isSnowStormEnabled || isHailstormEnabled)
                    {
                        TryThunderAttacks();
                    }
                    else
                    {
                        TryStrongestAttackAvailable();
                    }
                    
                }
            }
        }
        else if ((isFogEnabled && !playerActivateFog) || (isSandStormEnabled && !playerActivateSandStorm) || (isSnowStormEnabled && !playerActivateSnowStorm)
             ||(isPoisonMistEnabled && !playerActivatePoisonMist) || (isAcidRainEnabled && !playerActivateAcidRain))
        {
            // Applies when fog, sandstorm, snowstorm, poison mist or acid rain was cast by the
            // opponent. The opponent keeps its own effect and picks a non-field move.
            Debug.Log("AMBIENT ATTACK ITS ACTIVED BY OPPONENT TRY ANY OTHER ATTACK");
            TryNotAmbientAttack();
        }

        // Fallback to the pool's last entry. The pool is non-empty here, because ManageTurn and
        // the retry below call this method only when entries remain.
        if (randomMoveID == -1)
        {
            randomMoveID = availableDuelMovesForOpponent[availableDuelMovesForOpponent.Count - 1];
            Debug.Log("NO ATTACK SELECTED, THE MOST POWERFULL IS " + DataStorage.dragonDuelMoves[availableDuelMovesForOpponent[availableDuelMovesForOpponent.Count - 1]].Name + " WITH ID " + availableDuelMovesForOpponent[availableDuelMovesForOpponent.Count - 1]);
        }

        if (randomMoveID > -1)
        {
            // An unaffordable pick is removed and the choice is made again by recursion. Each call
            // removes one entry, so the recursion ends, and an empty pool gives the player the
            // win.
            if (DataStorage.dragonDuelMoves[randomMoveID].Stamina > opponentCurrentStamina)
            {
                for (int i = 0; i < availableDuelMovesForOpponent.Count; i++)
                {
                    if (availableDuelMovesForOpponent[i] == randomMoveID)
                    {
                        index = i;
                    }
                }
                Debug.Log("REMOVE MOVE WITH INDEX " + index + " CAUSE NO STAMINA " + availableDuelMovesForOpponent[index]);
                availableDuelMovesForOpponent.RemoveAt(index);

                //CANCEL MOVE
                if (availableDuelMovesForOpponent.Count > 0)
                {
                    GetOpponentRandomMove();
                }
                else
                {
                    playerWonDuel = true;
                    DuelFinished();
                }
            }
            else
            {
                if (!stopMoves)
                {
                    duelInstructionsPanel.SetActive(true);
                    duelMoveUsedID = randomMoveID;
                    // The chosen move starts 1.7 s later through SendOpponentMovement.
                    Invoke("SendOpponentMovement", 1.7f);
                }
            }
        }
    }

    //TRY TO USE MOVES WITH THUNDER
    void TryThunderAttacks()
    {
        Debug.Log("USE THUNDER");
        // Every match overwrites the last one, so the thunder move at the highest pool position
        // wins. A pool of [6, 17] picks 17, and [17, 6] picks 6.
        for (int i = 0; i < availableDuelMovesForOpponent.Count; i++)
        {
            //THUNDER STRIKE
            if (availableDuelMovesForOpponent[i] == 17)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //THNDERFLAMES
            else if (availableDuelMovesForOpponent[i] == 8)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //THUNDER SPARK
            else if (availableDuelMovesForOpponent[i] == 6)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
        }
    }

    //TRY TO USE MOVES WITH AMBIENT
    void TryAmbientAttacks()
    {
        Debug.Log("USE AMBIENT");
        // The field move at the highest pool position wins. Rain (11) is not among these choices.
        for (int i = 0; i < availableDuelMovesForOpponent.Count; i++)
        {
            //HAILSTORM
            if (availableDuelMovesForOpponent[i] == 18)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //ACID RAIN
            else if (availableDuelMovesForOpponent[i] == 16)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //POISON
            else if (availableDuelMovesForOpponent[i] == 15)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //SNOWSTORM
            else if (availableDuelMovesForOpponent[i] == 14)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //SANDSTORM
            else if (availableDuelMovesForOpponent[i] == 7)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //FOG
            else if (availableDuelMovesForOpponent[i] == 3)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
        }
    }

    //TRY TO USE STRONGEST MOVE IN DUEL
    void TryStrongestAttackAvailable()
    {
        Debug.Log("USE STRONGEST");
        // Takes the pool's last entry. It needs a non-empty pool.
        randomMoveID = availableDuelMovesForOpponent[availableDuelMovesForOpponent.Count - 1];
    }

    //TRY TO USE MOVES NO MATTER THE AMBIENT 
    void TryNotAmbientAttack()
    {
        Debug.Log("USE NOT AMBIENT");

        // Every move ID from 0 to 19 that is not a field move is listed, so the result is the last
        // non-field entry in the pool. If the pool holds only field moves, randomMoveID stays -1
        // and the fallback picks the last entry.
        for (int i = 0; i < availableDuelMovesForOpponent.Count; i++)
        {
            //METEOR STORM
            if (availableDuelMovesForOpponent[i] == 19)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //THUNDER STRIKE
            else if (availableDuelMovesForOpponent[i] == 17)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //WIRLWIND
            else if (availableDuelMovesForOpponent[i] == 13)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //FIRE TORNADO
            else if (availableDuelMovesForOpponent[i] == 12)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //PLASMA FIRE BREATH
            else if (availableDuelMovesForOpponent[i] == 10)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //PLASMA BALL 
            else if (availableDuelMovesForOpponent[i] == 9)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //THUNDER FLAMES
            else if (availableDuelMovesForOpponent[i] == 8)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //THNDER SPARK
            else if (availableDuelMovesForOpponent[i] == 6)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //WATER FLAME
            else if (availableDuelMovesForOpponent[i] == 5)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //WATER JET
            else if (availableDuelMovesForOpponent[i] == 4)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //LANDMINE
            else if (availableDuelMovesForOpponent[i] == 2)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //FIRE BREATH 
            else if (availableDuelMovesForOpponent[i] == 1)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
            //FIRE BALL
            else if (availableDuelMovesForOpponent[i] == 0)
            {
                randomMoveID = availableDuelMovesForOpponent[i];
            }
        }
        Debug.Log("NOT AMBIENT ATTACK USED " + randomMoveID);
    }
    #endregion

    void SendOpponentMovement()
    {
        // Invoke target. The opponent's move is already stored in duelMoveUsedID.
        StartDuelMoveAttack();
    }

    void HideInstructionsPanel()
    {
        // Runs 2 s after a move, before the turn flips, so the text announces the side that moves
        // next.
        if (playerDuelTurn)
        {
            duelInstructionsText.text = "Waiting for " + DataStorage.dragonsForMinigamesNames[0] + "'s move.";
        }
        else
        {
            duelInstructionsText.text = "Waiting for your move.";
        }
    }

    //DEACREASE PLAYER HEALTH IF DAMAGED
    void DecreasePlayerHealth()
    {
        //IF PLAYER HEALTH IS  LOWER OR EQUALS THAN 0
        if (playerCurrentHP <= 0)
        {
            // Death is caught on the tick after HP reaches 0, with the same shutdown as in Update.
            Debug.Log("PLAYER DATH");
            forceToHideActionPanel = true;
            playerCurrentHP = 0;
            CancelInvoke("ChangeDuelTurn");
            CancelInvoke("DecreasePlayerHealth");
            playerWonDuel = false;
            playerDragonController.Death = true;
            Invoke("CancelDragonDeath", 0.02f);
            actionPanel.SetActive(false);
            duelStarted = false;
        }
        else if(damageToTake > 1000 && playerCurrentHP > 1000)
        {
            if (damageToTake > 0)
            {
                // Step size shrinks as the numbers fall: 500 while damage and HP both exceed 1000,
                // 50 while both exceed 100, 5 while damage exceeds 10 and HP exceeds 100,
                // otherwise 1. Neither value drops below 0. For example, 120 damage on 500 HP
                // steps to 70, then in fives to 10, then in ones: 23 ticks, leaving 380.
                damageToTake -= 500;
                playerCurrentHP -= 500;
            }
        }
        else if (damageToTake > 100 && playerCurrentHP > 100)
        {
            if (damageToTake > 0)
            {
                damageToTake -= 50;
                playerCurrentHP -= 50;
            }
        }
        else if (damageToTake > 10 && playerCurrentHP > 100)
        {
            if (damageToTake > 0)
            {
                damageToTake -= 5;
                playerCurrentHP -= 5;
            }
        }
        else if (damageToTake > 0)
        {
            damageToTake--;
            playerCurrentHP--;
        }

        // The repeat stops by itself once all damage has been applied.
        if (damageToTake == 0)
        {
            CancelInvoke("DecreasePlayerHealth");
        }

        // Refreshed on every tick so the bar moves along with the drain.
        playerDragonHealthSlider.value = playerCurrentHP * 100f / playerMaxHP;
        playerDragonHealthDisplay.text = playerCurrentHP + " / " + playerMaxHP;
    }

    void CancelDragonDeath()
    {
        Debug.Log("FINISH");
        // Death is a short pulse. Both drains are cancelled, and the result panel follows 3 s
        // later.
        playerDragonController.Death = false;
        opponentDragonController.Death = false;
        CancelInvoke("DecreasePlayerHealth");
        CancelInvoke("DecreaseOpponentHealth");
        Invoke("DuelFinished", 3f);
    }

    //DEACREASE HEALTH OF THE OPPONENT IF DAMAGED
    void DecreaseOpponentHealth()
    {
        //IF OPPOENENT HEALTH LOWER OR EQUALS THAN 0
        if (opponentCurrentHP <= 0)
        {
            // Mirror of DecreasePlayerHealth for the opponent, with the same step sizes; opponent
            // death means the player won.
            forceToHideActionPanel = true;
            opponentCurrentHP = 0;
            CancelInvoke("DecreaseOpponentHealth");
            playerWonDuel = true;
            CancelInvoke("ChangeDuelTurn");
            opponentDragonController.Death = true;
            Invoke("CancelDragonDeath", 0.04f);
            actionPanel.SetActive(false);
            duelStarted = false;
        }
        else if (damageToTake > 1000 && opponentCurrentHP > 1000)
        {

            if (damageToTake > 0)
            {
                damageToTake -= 500;
                opponentCurrentHP -= 500;
            }
        }
        else if (damageToTake > 100 && opponentCurrentHP > 100)
        {
            if (damageToTake > 0)
            {
                damageToTake -= 50;
                opponentCurrentHP -= 50;
            }
        }
        else if (damageToTake > 10 && opponentCurrentHP > 100)
        {
            if (damageToTake > 0)
            {
                damageToTake -= 5;
                opponentCurrentHP -= 5;
            }
        }
        else if (damageToTake > 0)
        {
            damageToTake--;
            opponentCurrentHP--;
        }

        if (damageToTake == 0)
        {
            CancelInvoke("DecreaseOpponentHealth");
        }
        
        opponentDragonHealthSlider.value = opponentCurrentHP * 100f / opponentMaxHP;
        opponentDragonHealthDisplay.text = opponentCurrentHP + " / " + opponentMaxHP;
    }

    void DuelFinished()
    {
        //UPDATE PROFILE DUELS WON AMOUNT (PLAYED AMOUNT ALWAYS INCREMENT)
        DatabaseManager.incrementUserProfileAmount = true;
        DatabaseManager.profileAmountIDToIncrement = 1;
        //UPDATE INFO ON DUELS ABOUT MINIGAMED WON
        DatabaseManager.minigameWasWon = false;
        DataStorage.duelsPlayedAmount++;
        Debug.Log("DUEL FINISHED ");
        CancelInvoke("SecondsCounter");
        //STOP ALL PENDING TURNS AND MOVES
        CancelInvoke();
        forceToHideActionPanel = true;
        actionPanel.SetActive(false);
        duelStarted = false;

        // Removes any effects still in the arena before the result panel appears.
        if (ambientEffect != null)
        {
            Destroy(ambientEffect);
        }

        if (tempEffect!=null)
        {
            Destroy(tempEffect);
        }

        wonPanel.SetActive(true);

        //IF PLAYER WON
        if (playerWonDuel)
        {
            // A win adds to the win count, resets the loss streak, adds 20 mood and advances daily
            // task 7.
            DataStorage.duelsWonAmount++;
            //UPDATE INFO ON DUELS ABOUT MINIGAMED WON
            DatabaseManager.minigameWasWon = true;
            DataStorage.duelsLosedAmount = 0;
            DataStorage.dragonMood += 20;
            playerWonBlueArrow.SetActive(true);
            opponentWonBlueArrow.SetActive(false);

            wonPanelStatusText.text = "Your dragon Won the duel.";
            //UPDATE DAILY TASK 
            DataStorage.dailyTasksProgress[7]++;
            DatabaseManager.dailyTaskToUpdateID = 7;
            DatabaseManager.updateDailyTaskProgress = true;

            //WINNER INFO PAINEL
            if (opponentCurrentStamina <= 0)
            {
                // Causes are checked in order: stamina, then HP, then clock. A side with both 0
                // stamina and 0 HP is reported as out of stamina and earns 100 coins and 20
                // crystals instead of 200 and 40.
                wonPanelCauseDesc.text = " Your Opponent doesn't have more stamina to fight.";
                DataStorage.coinsWonOnDuelReward = 100;
                DataStorage.crystalsWonOnDuelRewardAmount = 20;
            } else if (opponentCurrentHP <= 0)
            {
                wonPanelCauseDesc.text = " Your Opponent had fainted.";
                DataStorage.coinsWonOnDuelReward = 200;
                DataStorage.crystalsWonOnDuelRewardAmount = 40;
            } else
            {
                wonPanelCauseDesc.text = "Your opponent timer has finished.";
                DataStorage.coinsWonOnDuelReward = 100;
                DataStorage.crystalsWonOnDuelRewardAmount = 20;
            }
        }
        else
        {
            // A loss adds to the loss streak and takes 10 mood.
            DataStorage.duelsLosedAmount++;
            DataStorage.dragonMood -= 10;
            playerWonBlueArrow.SetActive(false);
            opponentWonBlueArrow.SetActive(true);
            wonPanelStatusText.text = DataStorage.dragonsForMinigamesNames[0] + " Won the duel.";

            if (playerCurrentStamina <= 0)
            {
                wonPanelCauseDesc.text = " Your Dragon doesn't have more stamina to fight.";
                DataStorage.coinsWonOnDuelReward = 100;
                DataStorage.crystalsWonOnDuelRewardAmount = 20;
            } else if (playerCurrentHP <= 0)
            {
                wonPanelCauseDesc.text = " Your Dragon fainted.";
                DataStorage.coinsWonOnDuelReward = 200;
                DataStorage.crystalsWonOnDuelRewardAmount = 40;
            } else
            {
                wonPanelCauseDesc.text = "Your timer has over";
                DataStorage.coinsWonOnDuelReward = 100;
                DataStorage.crystalsWonOnDuelRewardAmount = 20;
            }
        }

        //UPDATE PROFILE DUELS WON AMOUNT (PLAYED AMOUNT ALWAYS INCREMENT)
        DatabaseManager.incrementUserProfileAmount = true;
        DatabaseManager.profileAmountIDToIncrement = 1;
        DragonMood.updateMoodPoints = true;


        // Range(0, 4) picks crystal type 0 to 3, which sets both the icon and the crystal counter
        // credited.
        DataStorage.crystalWonOnDuelRewardType = Random.Range(0, 4);

        if (DataStorage.crystalWonOnDuelRewardType == 0)
        {
            wonPanelCrystalImage.sprite = Resources.Load<Sprite>("UI/Sprites/CrystalIcons/Fly Crystal");
        }
        else if (DataStorage.crystalWonOnDuelRewardType == 1)
        {
            wonPanelCrystalImage.sprite = Resources.Load<Sprite>("UI/Sprites/CrystalIcons/Power Crystal");
        }
        else if (DataStorage.crystalWonOnDuelRewardType == 2)
        {
            wonPanelCrystalImage.sprite = Resources.Load<Sprite>("UI/Sprites/CrystalIcons/Run Crystal");
        }
        else if (DataStorage.crystalWonOnDuelRewardType == 3)
        {
            wonPanelCrystalImage.sprite = Resources.Load<Sprite>("UI/Sprites/CrystalIcons/Swim Crystal");
        }

        // Must run after the reward amounts and crystal type are set above.
        GivePrizeToWiner();

        wonPanelTurnsOnDuel.text = "Turns on duel : " + turnsAmount;

        wonPanelDragonPlayerName.text = DataStorage.dragonName;
        // Percentages come from remaining HP. Max 800 with 200 left shows 75.00% and 600/800.
        wonPanelDragonPlayerDamageInflicted.text = "Damage Inflicted " + (100f - opponentCurrentHP * 100f / opponentMaxHP).ToString("F2") + "%" + "\n" + ((opponentMaxHP - opponentCurrentHP)) + "/" + (opponentMaxHP);
        wonPanelDraonPlayerStaminaUsed.text = "Stamina Used " + (100f - playerCurrentStamina * 100f / playerMaxStamina).ToString("F2") + "%" + "\n" + (playerMaxStamina - playerCurrentStamina) + "/" + playerMaxStamina;

        wonPanelDragonOpponentName.text = DataStorage.dragonsForMinigamesNames[0];
        wonPanelDragonOpponentDamageInflicted.text = "Damage Inflicted " + (100f - playerCurrentHP * 100f / playerMaxHP).ToString("F2") + "%" + "\n" + (playerMaxHP - playerCurrentHP) + "/" + (playerMaxHP);
        wonPanelDraonOpponentStaminaUsed.text = "Stamina Used " + (100f - opponentCurrentStamina * 100f / opponentMaxStamina).ToString("F2") + "%" + "\n" + (opponentMaxStamina - opponentCurrentStamina) + "/" + opponentMaxStamina;

        wonPanelCoinsRewardAmountTxt.text = "x " + DataStorage.coinsWonOnDuelReward;
        wonPanelCrystalRewardAmountTxt.text = "x " + DataStorage.crystalsWonOnDuelRewardAmount;

        playerTimer = 10;
        opponentTimer = 10;
    }

    #region CHANGE BUTTONS AND USE ITEMS ON DRAGON

    //CHANGE PANEL ON DUEL
    public void ChangeActionPanel(int panelID)
    {
        // 1 shows the move cards. Any other value shows the items tab, reading the amounts from
        // the inventory again and disabling slots that have none.
        if (panelID == 1)
        {
            duelsMovesPanel.SetActive(true);
            duelsItemsPanel.SetActive(false);
        }
        else
        {
            duelsMovesPanel.SetActive(false);
            duelsItemsPanel.SetActive(true);

            for (int i = 0; i < 3; i++)
            {
                duelItemsAmount[i] = 0;
            }

            if (staminaItemID > -1)
            {
                duelItemsAmount[0] = DataStorage.Inventory[staminaItemID].Amount;
            }
            if (healthPointsItemID > -1)
            {
                duelItemsAmount[1] = DataStorage.Inventory[healthPointsItemID].Amount;
            }
            if (powerPointsItemID > -1)
            {
                duelItemsAmount[2] = DataStorage.Inventory[powerPointsItemID].Amount;
            }

            for (int i = 0; i < 3; i++)
            {
                if (duelItemsAmount[i] <= 0)
                {
                    duelItemsAmountTxt[i].text = "<color=#F95C5CFF>Amount : " + duelItemsAmount[i] + "</color>";
                    duelItemsButtons[i].interactable = false;
                }
                else
                {
                    duelItemsAmountTxt[i].text = "<color=#79B436FF>Amount : " + duelItemsAmount[i] + "</color>";
                    duelItemsButtons[i].interactable = true;
                }
            }
        }
    }

    //GET USED ITEM THAT CAN BE ON THE DRAGON
    public void UseDuelItem(int itemId)
    {
        // The amounts checked are the ones ChangeActionPanel cached when the items tab opened. The
        // inventory count drops at once, and the inventory save flag is raised on every call.
        itemUsedID = itemId;

        //AUSTSHROOM
        if (itemId == 0 && duelItemsAmount[0] > 0)
        {
            Debug.Log("USE FIRST ITEM");
            DataStorage.Inventory[staminaItemID].Amount--;
            selectedItemName = "Ausshroom";
        }
        //HEILENSHROOM
        if (itemId == 1 && duelItemsAmount[1] > 0)
        {
            Debug.Log("USE SECOND ITEM");
            DataStorage.Inventory[healthPointsItemID].Amount--;
            selectedItemName = "Heilenshroom";
        }
        //STARKSHROOM
        if (itemId == 2 && duelItemsAmount[2] > 0)
        {
            Debug.Log("USE THIRD ITEM");
            DataStorage.Inventory[powerPointsItemID].Amount--;
            selectedItemName = "Starkshroom";
        }
        //SAVE INVENTORY WITH ONE ITEM LESS
        DatabaseManager.updateUserInventory = true;

        // The item's effect is applied later by DisplayActionsPanel, after the throw.
        ThrowDuelItemToDragon();
    }

    //THROW ITEM TO THE DRAGON
    public void ThrowDuelItemToDragon()
    {
        // The item's effect waits 3 s in DisplayActionsPanel so the throw can play. The prefab
        // path is Prefabs/Props/Food/ followed by the selected item name.
        actionPanel.SetActive(false);
        Invoke("DisplayActionsPanel", 3f);

        tempInstantiatedItem = Instantiate(Resources.Load("Prefabs/Props/Food/" + selectedItemName)) as GameObject;
        tempInstantiatedItem.transform.parent = instantiateItemPlace.transform;
        tempInstantiatedItem.transform.position = instantiateItemPlace.transform.position;

        // Thrown at a 15 degree angle and removed 2 s after spawning.
        tempInstantiatedItem.GetComponent<ThrowObject>().firingAngle = 15f;
        tempInstantiatedItem.GetComponent<DestroyFoodTimer>().timetToDissapear = 2f;
        tempInstantiatedItem.GetComponent<DestroyFoodTimer>().enabled = true;
    }

    //DISPLAY ACTIONS PANEL AFTER GENERATED MOVEMENT
    void DisplayActionsPanel()
    {
        // Slot 0 switches the stored boost to stamina and refills 100 stamina.
        if (itemUsedID == 0) //AUSTSHROOM
        {
            DataStorage.powerSpecialBoost = false;
            DataStorage.staminaSpecialBoost = true;
            DataStorage.activateSpecialStaminaBoost = true;
            specialBoostPanel.SetActive(true);

            // Capped at the maximum, so 80 of 150 becomes 150.
            playerCurrentStamina += 100;

            if (playerCurrentStamina > playerMaxStamina)
            {
                playerCurrentStamina = playerMaxStamina;
            }
            playerDragonStaminaSlider.value = playerCurrentStamina * 100f / playerMaxStamina;
            playerDragonStaminaDisplay.text = playerCurrentStamina + " / " + playerMaxStamina;

            playerDragonPowerAmount = DataStorage.powerExp;
            for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
            {
                duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage);

                if (duelMovePowerText[0] != null)
                {
                    duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                }
            }

            duelInstructionsText.text = "Your dragon recovers 100 stamina points and gets a 5 minutes boost.";
        } 
        else if (itemUsedID == 1)//HEILENSHROOM
        {
            // Capped at the maximum, so 950 of 1000 becomes 1000.
            playerCurrentHP += 100;

            if (playerCurrentHP > playerMaxHP)
            {
                playerCurrentHP = playerMaxHP;
            }

            playerDragonHealthSlider.value = playerCurrentHP * 100f / playerMaxHP;
            playerDragonHealthDisplay.text = playerCurrentHP + " / " + playerMaxHP;

            duelInstructionsText.text = "Your dragon recovers 100 health points.";
        }
        else if (itemUsedID == 2)//STARKSHROOM
        {
            DataStorage.staminaSpecialBoost = false;
            DataStorage.powerSpecialBoost = true;
            DataStorage.activateSpecialPowerBoost = true;
            specialBoostPanel.SetActive(true);
            //IF POWER ALREADY WAS BOOSTED
            if (DataStorage.powerSpecialBoost==false)
            {
                playerDragonPowerAmount += Mathf.RoundToInt((DataStorage.powerExp*0.1f));
            }


            for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
            {
                duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage);

                if (duelMovePowerText[0] != null)
                {
                    duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                }
            }

            duelInstructionsText.text = "Your gets a 5 minutes boost.";
        }

        // Recomputes max stamina, power and damage for the boost just set.
        VerifySpecialBoosts();

        // Switches back to the move cards for the next turn.
        ChangeActionPanel(1);

        timeToChangeTurn = 2f;

        // Using an item takes the turn: the turn passes 2 s later without an attack.
        Invoke("ChangeDuelTurn", timeToChangeTurn);
    }
    #endregion

    #region SET DUEL CONSEQUENCES AND CHECK SPECIAL BOOSTS
    //VERIFY IF BOOST WORKS
    void VerifySpecialBoosts()
    {
        // Each call starts from unboosted values, so boosts do not pile up on max stamina or
        // power. At most one boost then applies, checked in order: power, speed, stamina.
        playerMaxStamina = DataStorage.dragonStamina;

        // Without a stamina boost, stamina above the unboosted maximum is cut back to it.
        if (playerCurrentStamina > playerMaxStamina && !DataStorage.staminaSpecialBoost)
        {
            playerCurrentStamina = playerMaxStamina;
        }

        playerDragonPowerAmount = DataStorage.powerExp;
        for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
        {
            duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage);

            if (duelMovePowerText[0] != null)
            {
                duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
            }
        }
        #region POWER BOOST
        //POWER ITEM BOOSTING
        if (DataStorage.powerSpecialBoost == true)
        {
            Debug.Log("POWER ACTIVE");
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/PowerBoostIcon");
            specialBoostTitle.text = "POWER BOOST";

            // Adds 10% of base power, rounded. powerExp 134 adds 13 for 147, and BaseDamage 20
            // then shows (int)(14.7 * 20) = 294.
            playerDragonPowerAmount += Mathf.RoundToInt((DataStorage.powerExp * 0.1f));

            for (int i = 0; i < DataStorage.dragonAvailableDuelMoves.Count; i++)
            {
                duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]] = (int)(playerDragonPowerAmount / 10f * DataStorage.dragonDuelMoves[DataStorage.dragonAvailableDuelMoves[i]].BaseDamage);

                if (duelMovePowerText[0] != null)
                {
                    duelMovePowerText[i].text = "<color=#DA7817FF>Dmg : " + duelMovePlayerDamage[DataStorage.dragonAvailableDuelMoves[i]].ToString() + "</color>";
                }
            }

            playerDragonStaminaSlider.value = playerCurrentStamina * 100f / playerMaxStamina;
            playerDragonStaminaDisplay.text = playerCurrentStamina + " / " + playerMaxStamina;

            specialBoostPanel.SetActive(true);

            EnablePowerBoostEffect();
        }
        #endregion  
        #region SPEED BOOST
        //SPEED ITEM BOOSTING
        else if (DataStorage.speedSpecialBoost == true)
        {
            Debug.Log("SPEED ACTIVE");
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/SpeedBoostIcon");
            specialBoostTitle.text = "SPEED BOOST";

            // Adds 10% of runExp, rounded, to the speed that decides who starts the duel.
            playerSpeed += Mathf.RoundToInt((DataStorage.runExp* 0.1f));

            specialBoostPanel.SetActive(true);

            EnableSpeedBoostEffect();
        }
        #endregion
        #region STAMINA BOOST
        //STAMINA ITEM BOOSTING
        else if (DataStorage.staminaSpecialBoost == true)
        {
            Debug.Log("STAMINA ACTIVE");
            specialBoostPanel.SetActive(true);
            specialBoostIcon.sprite = Resources.Load<Sprite>("UI/Boost Icons/StaminaBoostIcon");
            specialBoostTitle.text = "STAMINA BOOST";

            // Raises max stamina by 10%, so 150 becomes 165.
            playerMaxStamina += Mathf.RoundToInt((DataStorage.dragonStamina * 0.1f));
            //FULL ONLY AT THE START OF THE DUEL
            if (!duelStarted)
            {
                playerCurrentStamina = playerMaxStamina;
            }
            EnableStaminaBoostEffect();

            playerDragonStaminaSlider.value = playerCurrentStamina * 100f / playerMaxStamina;
            playerDragonStaminaDisplay.text = playerCurrentStamina + " / " + playerMaxStamina;
        }
        #endregion
    }

    //POWER BOOST EFFECT
    void EnablePowerBoostEffect()
    {
        // There is one shared boost particle in DataStorage. The old one is destroyed, and the new
        // one is parented under boostEffectParent so it follows the dragon.
        if (DataStorage.boostEffectParticle != null)
        {
            Destroy(DataStorage.boostEffectParticle);
        }

        DataStorage.boostEffectParticle = Instantiate(Resources.Load("Particles/BoostEffects/Power-BoostEffect", typeof(GameObject)), DataStorage.boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0f, 0f))) as GameObject;
        DataStorage.boostEffectParticle.transform.parent = DataStorage.boostEffectParent.transform;
        Debug.Log("PARTICLE " + DataStorage.boostEffectParticle.name);

    }

    //STAMINA BOOST EFFECT
    void EnableStaminaBoostEffect()
    {
        // Same replacement as for the power boost, with the stamina particle.
        if (DataStorage.boostEffectParticle != null)
        {
            Destroy(DataStorage.boostEffectParticle);
        }


        DataStorage.boostEffectParticle = Instantiate(Resources.Load("Particles/BoostEffects/Stamina-BoostEffect", typeof(GameObject)), DataStorage.boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0f, 0f))) as GameObject;
        DataStorage.boostEffectParticle.transform.parent = DataStorage.boostEffectParent.transform;
        Debug.Log("PARTICLE " + DataStorage.boostEffectParticle.name);
    }

    //SPEED BOOST EFFECT
    void EnableSpeedBoostEffect()
    {
        // Same replacement as for the power boost, with the speed particle.
        if (DataStorage.boostEffectParticle != null)
        {
            Destroy(DataStorage.boostEffectParticle);
        }

        DataStorage.boostEffectParticle = Instantiate(Resources.Load("Particles/BoostEffects/Speed-BoostEffect", typeof(GameObject)), DataStorage.boostEffectParent.transform.position, Quaternion.Euler(new Vector3(-270.0f, 0f, 0f))) as GameObject;
        DataStorage.boostEffectParticle.transform.parent = DataStorage.boostEffectParent.transform;

        Debug.Log("PARTICLE " + DataStorage.boostEffectParticle.name);
    }
    #endregion

    //TIMERS JOB ON PLATFORM
    void StartDuelTimer()
    {
            // Called at 1, 2, 3 and 4 s. It shows 3, 2 and 1, then starts the duel when gameStage
            // reaches 0.
            blackBackgroundPanel.SetActive(false);

            if (gameStage > 0)
            {
                gameStageDisplay.text = gameStage.ToString();
            }
            else
            {
                SetDuelInitialInfo();
            }
            gameStage--;
        
    }

    //END MINIGAME AND LOAD MAIN SCENE
    public void ClickOnFinishedPanelContinueButton()
    {
        // Leaves the duel for MainScene_1. Rewards and save flags were already set in
        // DuelFinished.
        SceneManager.LoadScene("MainScene_1");
    }

    //SET PRIZE TO WINER DRAGON OR PLAYER
    void GivePrizeToWiner()
    {
        // Only a win changes the local crystal and coin balances.
        Debug.Log("ID CRYSTAL " + DataStorage.crystalWonOnDuelRewardType+" AMOUNT "+ DataStorage.crystalsWonOnDuelRewardAmount);
        //PLAYER WON
        if (playerWonDuel)
        {
            //ADD CRYSTAL AFTER MINIGAME
            if (DataStorage.crystalWonOnDuelRewardType == 0)
            {
                // Crystal type t adds to crystalAmount[3 * t], that is index 0, 3, 6 or 9.
                DataStorage.crystalAmount[0] += DataStorage.crystalsWonOnDuelRewardAmount;
            } else if (DataStorage.crystalWonOnDuelRewardType == 1)
            {
                DataStorage.crystalAmount[3] += DataStorage.crystalsWonOnDuelRewardAmount;
            } else if (DataStorage.crystalWonOnDuelRewardType == 2)
            {
                DataStorage.crystalAmount[6] += DataStorage.crystalsWonOnDuelRewardAmount;
            } else if (DataStorage.crystalWonOnDuelRewardType == 3)
            {
                DataStorage.crystalAmount[9] += DataStorage.crystalsWonOnDuelRewardAmount;
            }

            // Coins awarded are the amount DuelFinished chose from the cause of the win.
            DataStorage.userCoins += DataStorage.coinsWonOnDuelReward;
            
            // Records the winner's ID: the user on a win, the opponent's database ID on a loss.
            DataStorage.wonIdFromDuel = DataStorage.userID; 
            Debug.Log("SAVING PLAYER ");
        }
        else//OPPONENT WON
        {
           
            DataStorage.wonIdFromDuel = DataStorage.dragonsForMinigamesDatabaseID[0];
            Debug.Log("SAVING OPPONENT");
        }

        // Raised on both outcomes.
        DatabaseManager.saveDuelReward = true;
    }
}
}
