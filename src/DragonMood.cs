/*
 * Tracks the dragon's mood, hunger, fatigue, sickness and injury, all held in DataStorage, and
 * shows matching icons on a floating thought panel. Three repeating timers drive the slow changes:
 * state checks every 30 seconds, a tick every minute and a mood drop every 5 minutes. All of them
 * do nothing until the static isInitialized is set. Other scripts talk to this component through
 * static flags such as updateMoodPoints, verifyMoodPoints and hideDisplayPanel, which Update
 * checks and clears. Sickness and injury move forward through chance rolls and counters. Their
 * results are copied into DataStorage, and DatabaseManager flags are raised so they get saved.
 */
using UnityEngine;
using UnityEngine.UI;
using MalbersAnimations;

public class DragonMood : MonoBehaviour
{
    /// <summary>
    /// When set, the UI lookups, injury from lost duels and the hunger and fatigue checks are
    /// skipped.
    /// </summary>
    public static bool isMinigame;

    public static bool isInitialized;
    Animal animalScript;
    public GameObject displayPanel;
    GameObject playerCamera;
    Image thoughtImage;

    Sprite[] foodSprites = new Sprite[3];

    int foodImageIndex;

    Sprite[] fatigueSprites = new Sprite[3];

    int fatigueImageIndex;

    /// <summary>
    /// The display flags are one-shot requests that Update consumes. The AlreadyDisplayed flags
    /// hold back VerifyDragonStates from raising them again on the next check.
    /// </summary>
    bool displayHungerImage;
    bool hungerAlreadyDisplayed;

    bool displayFatigueImage;
    bool fatigueAlreadyDisplayed;

    public static bool hideDisplayPanel = false;
    public static bool verifyMoodPoints = false;

    Sprite[] moodSprites = new Sprite[5];

    /// <summary>
    /// Mood tier from 0 to 4, used as an index into moodSprites. actualMood is the tier on screen
    /// and newMood is the one just worked out.
    /// </summary>
    int actualMood;
    int newMood;

    public static bool updateMoodPoints = false;
    /// <summary>
    /// Stops more than one DragonSickChance roll being scheduled while mood stays at -60 or lower.
    /// It is set again when a roll runs or a cure succeeds.
    /// </summary>
    bool moodPointsLowerCheck;

    public static bool dragonIsSick;
    public bool sicksymptomsDisplayed = false;
    /// <summary>
    /// Counts SetSicksymptoms ticks, one every 30 seconds. When it reaches 20 the dragon loses a
    /// life.
    /// </summary>
    public static int sickTimer = 0;

    bool tryToCureWithPoints = false;

    public static bool dragonIsInjured = false;


    
    void Start()
    {
        FindUI();

        // Periods are in seconds: state checks every 30, MinuteTimer every 60 and the mood drop
        // every 300. Each timer first fires one full period after Start.
        InvokeRepeating(nameof(VerifyDragonStates), 30, 30);
        InvokeRepeating(nameof(MinuteTimer), 60, 1*60);
        InvokeRepeating(nameof(ReduceMoodPoints), 60*5, 60*5);

        // Arms the low-mood sickness roll.
        moodPointsLowerCheck = true;

        dragonIsSick = DataStorage.dragonIsSick;
        dragonIsInjured = DataStorage.dragonIsInjured;

        // Tier thresholds: 60 and up gives 4, 20 up to below 60 gives 3, -20 up to 20 gives 2, -60
        // up to below -20 gives 1, and below -60 gives 0. A value on a boundary takes the first
        // branch it matches, so 20 maps to 3 and -20 maps to 2.
        if ((DataStorage.dragonMood) >= 60)
        {
            actualMood = 4;
        }
        else if ((DataStorage.dragonMood) >= 20 && (DataStorage.dragonMood) < 60)
        {
            actualMood = 3;
        }
        else if ((DataStorage.dragonMood) <= 20 && (DataStorage.dragonMood) >= -20)
        {
            actualMood = 2;
        }
        else if ((DataStorage.dragonMood) >= -60 && (DataStorage.dragonMood) < -20)
        {
            actualMood = 1;
        }
        else if ((DataStorage.dragonMood) < -60)
        {
            actualMood = 0;
        }
    }

    /// <summary>
    /// Sprites are loaded from Resources paths. If an asset is missing, Resources.Load returns null
    /// and that slot stays null.
    /// </summary>
    void FindUI()
    {
        foodSprites[0] = Resources.Load<Sprite>("UI/Sprites/FoodIcons/Apple");
        foodSprites[1] = Resources.Load<Sprite>("UI/Sprites/FoodIcons/Chicken Leg");
        foodSprites[2] = Resources.Load<Sprite>("UI/Sprites/FoodIcons/Mango");

        fatigueSprites[0] = Resources.Load<Sprite>("UI/Sprites/FatigueIcon_1");
        fatigueSprites[1] = Resources.Load<Sprite>("UI/Sprites/FatigueIcon_2");
        fatigueSprites[2] = Resources.Load<Sprite>("UI/Sprites/FatigueIcon_3");

        moodSprites[0] = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_0");
        moodSprites[1] = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_1");
        moodSprites[2] = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_2");
        moodSprites[3] = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_3");
        moodSprites[4] = Resources.Load<Sprite>("UI/Sprites/Moods/Mood_4");
    }

    void Update()
    {
        // Nothing here runs, not even the clamp, until another script sets isInitialized.
        if (!isInitialized)
            return;

        // Keeps mood within [-100, 100]. The same clamp is repeated at the end of UpdateMoodPoints
        // and VerifyDragonStates.
        if (DataStorage.dragonMood > 100)
            DataStorage.dragonMood = 100;
        else if (DataStorage.dragonMood < -100)
            DataStorage.dragonMood = -100;

        if (!isMinigame)
        {
            // The player, camera, thought image and canvas are looked up every frame until found,
            // because they may not exist yet at Start. The canvas is hidden as soon as it is first
            // found.
            if (animalScript == null)
            {
                if (GameObject.FindGameObjectWithTag("Player") != null)
                    animalScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Animal>();
            }
            if (playerCamera == null)
                playerCamera = GameObject.Find("Main Camera");
            if (thoughtImage == null)
                thoughtImage = GameObject.Find("ThoughtsImage").GetComponent<Image>();
            if (displayPanel == null)
            {
                displayPanel = GameObject.Find("DragonMoodCanvas");
                displayPanel.SetActive(false);
            }
        }

        // A hide request ends this frame early, so the remaining checks wait until the next frame.
        if (hideDisplayPanel)
        {
            HideDisplayPanel();
            return;
        }

        if (updateMoodPoints)
            UpdateMoodPoints();

        if (verifyMoodPoints)
        {
            VerifyDragonStates();
        }

        if (displayPanel != null && displayPanel.activeSelf)
        {
            // Turns the panel toward the camera so the icon faces the player.
            displayPanel.transform.LookAt(playerCamera.transform.position);
        }

        if (displayHungerImage && displayPanel != null)
        {
            displayHungerImage = false;
            displayPanel.SetActive(true);
            foodImageIndex = 0;
            thoughtImage.sprite = foodSprites[foodImageIndex];
            // Cycles the three food icons every 2.5 seconds until VerifyDragonStates or a mood
            // change cancels it.
            InvokeRepeating(nameof(ChangeFoodImage), 2.5f, 2.5f);
        }

        if (displayFatigueImage && displayPanel != null)
        {
            displayFatigueImage = false;
            displayPanel.SetActive(true);
            fatigueImageIndex = 0;
            thoughtImage.sprite = fatigueSprites[fatigueImageIndex];
            InvokeRepeating(nameof(ChangefatigueImage), 1f, 1f);
        }

        //--- Get Sick With Lower Mood Chance
        if (DataStorage.dragonMood <= -60 && moodPointsLowerCheck && !dragonIsSick)
        {
            // Schedules one roll 60 seconds from now. moodPointsLowerCheck stays false until
            // DragonSickChance sets it again.
            Invoke(nameof(DragonSickChance), 60f);
            moodPointsLowerCheck = false;
        }
        //---- If Dragon Is Sick
        if(dragonIsSick)
        {
            if(!sicksymptomsDisplayed)
            {
                // Shows the sick icon now and then every 30 seconds. Each tick also raises
                // sickTimer and lowers mood.
                InvokeRepeating(nameof(SetSicksymptoms), 0,30);
            }

           if (DataStorage.dragonMood >= 60 && !tryToCureWithPoints)
           {
                // The flag keeps only one cure roll waiting at a time.
                tryToCureWithPoints = true;
                Invoke(nameof(CureSicknessWithMoodPoints), 60);
           }

            // 20 ticks of 30 seconds is about 10 minutes of sickness before a life is lost. The
            // timer is then reset and the sick state cleared.
            if(sickTimer == 20)
            {
                sickTimer = 0;
                DataStorage.dragonSickTimer = sickTimer;

                DataStorage.dragonLives--;
                dragonIsSick = false;
                DataStorage.displayDragonLoseHeart = true;

                Debug.LogError("INDICE " + 2);
                DatabaseManager.updateDragonLives = true;
            }

            // Sickness takes over from injury, so the injury state and its repeating bandage icon
            // are cleared.
            dragonIsInjured = false;
            DataStorage.dragonIsInjured = dragonIsInjured;

            CancelInvoke("DisplayInjuredImage");
        }
        //----- Cure Dragon
        else
        {
            // Not sick: stop the symptoms and reset the counter so the next sickness starts from
            // zero.
            CancelInvoke("SetSicksymptoms");
             sicksymptomsDisplayed = false;
            sickTimer = 0;
            DataStorage.dragonSickTimer = sickTimer;
        }

        //--- If Dragon Is Injured
        if(DataStorage.duelsLosedAmount == 3 && !isMinigame)
        {
            // Three lost duels injure the dragon. Resetting the duel count and the injury timer
            // makes the countdown to sickness start fresh.
            DataStorage.duelsLosedAmount = 0;

            DataStorage.dragonInjuredTimer = 0;

            dragonIsInjured = true;
            DataStorage.dragonIsInjured = dragonIsInjured;
            DatabaseManager.updateSickStatus = true;
            InvokeRepeating(nameof(DisplayInjuredImage), 45f, 45f);
        }

        // dragonInjuredTimer goes up by one on each MinuteTimer tick, so 600 means about 10 hours
        // injured without a cure.
        if(dragonIsInjured && DataStorage.dragonInjuredTimer >= 600)
        {
            GetSickByInjuries();
        }
    }

    /// <summary>
    /// Works out the tier again. If it changed, the panel shows the old mood icon, then the new one
    /// after 2 seconds, then hides 3 seconds later. The food and fatigue cycles are cancelled first
    /// so they cannot overwrite that sequence.
    /// </summary>
    void UpdateMoodPoints()
    {
        updateMoodPoints = false;

        if ((DataStorage.dragonMood) >= 60)
        {
            newMood = 4;
        }
        else if ((DataStorage.dragonMood) >= 20 && (DataStorage.dragonMood) < 60)
        {
            newMood = 3;
           
        }
        else if ((DataStorage.dragonMood) <= 20 && (DataStorage.dragonMood) >= -20)
        {
            newMood = 2;
            
        }
        else if ((DataStorage.dragonMood) >=  -60 && (DataStorage.dragonMood) < -20)
        {
            newMood = 1;
        }
        else if ((DataStorage.dragonMood) < -60)
        {
             newMood = 0;
        }

        if (actualMood != newMood)
        {
            CancelInvoke(nameof(ChangeFoodImage));
            CancelInvoke(nameof(ChangefatigueImage));
            if (displayPanel != null)
            {
                displayPanel.SetActive(true);
                thoughtImage.sprite = moodSprites[actualMood];
            }

            actualMood = newMood;

            Invoke(nameof(ChangeToNewMoodDisplay), 2);
        }

        if (DataStorage.dragonMood > 100)
            DataStorage.dragonMood = 100;
        else if (DataStorage.dragonMood < -100)
            DataStorage.dragonMood = -100;
    }

    /// <summary>
    /// Each minute, sickness costs 1 hunger, hunger under 30 costs 1 mood, and injury costs 1 mood,
    /// raises the injury timer and gets a cure roll. Example: a dragon that is sick, hungry and
    /// injured loses 2 mood and 1 hunger here each minute.
    /// </summary>
    void MinuteTimer()
    {
        if (!isInitialized)
            return;

        if (dragonIsSick)
        {
            DatabaseManager.updateSickStatus = true;
            DataStorage.dragonHunger -= 1f;
        }

        if (DataStorage.dragonHunger < 30f)
            DataStorage.dragonMood -= 1;

        if(dragonIsInjured)
        {
            DataStorage.dragonIsInjured = dragonIsInjured;
            DataStorage.dragonMood -= 1;
            DataStorage.dragonInjuredTimer += 1;

            CureInjuriesWithMoodPoints();
        }
        DatabaseManager.updateDragonVariables = true;
    }

    void VerifyDragonStates()
    {
        if (!isInitialized)
            return;

        // Cleared before the minigame return, so a request raised during a minigame does not fire
        // again every frame.
        verifyMoodPoints = false;

        if (isMinigame)
            return;

        // If the icon was already raised, the else branch clears the flag. So a hungry dragon
        // raises the hunger icon again on every second check, about once a minute.
        if (DataStorage.dragonHunger <= 30f && !hungerAlreadyDisplayed)
        {
            CancelInvoke(nameof(ChangeFoodImage));
            displayHungerImage = true;
            hungerAlreadyDisplayed = true;
        }
        else
        {
            hungerAlreadyDisplayed = false;
        }

        // Hunger comes first: fatigue is shown only while hunger is at least 30.
        if (DataStorage.dragonEnergy <= 30 && !fatigueAlreadyDisplayed && DataStorage.dragonHunger >= 30f)
        {
            CancelInvoke(nameof(ChangefatigueImage));
            fatigueAlreadyDisplayed = true;
            displayFatigueImage = true;
            DataStorage.dragonMoodDesc_3 = " /Exhausted";
        }
        else if (DataStorage.dragonEnergy > 30 || DataStorage.dragonHunger < 30f)
        {
            fatigueAlreadyDisplayed = false;
            DataStorage.dragonMoodDesc_3 = string.Empty;
        }

        if (DataStorage.dragonHunger >= 30f)
        {
            CancelInvoke(nameof(ChangeFoodImage));
        }
        if (DataStorage.dragonEnergy >= 30)
        {
            CancelInvoke(nameof(ChangefatigueImage));
        }

        // Hides the panel once neither need is low.
        if(DataStorage.dragonHunger >= 30f && DataStorage.dragonEnergy >= 30)
        {
             hideDisplayPanel = true;
        }

        // Range(0, 3) returns 0, 1 or 2, so about one check in three plays a mood action. This
        // happens only when the dragon is on the ground and not sick. A mood above -20 and below
        // 60 plays none.
        int randValue = Random.Range(0, 3);
        if (randValue == 2 && animalScript != null && !dragonIsSick && !animalScript.Fly && !animalScript.swim)
        {
            if (DataStorage.dragonMood >= 60)
            {
                animalScript.SetAction(101);
            }
            else if (DataStorage.dragonMood > -60 && DataStorage.dragonMood <= -20)
            {
                animalScript.SetAction(102);
            }
            else if (DataStorage.dragonMood <= -60)
            {
                animalScript.SetAction(103);
            }
        }

        if (DataStorage.dragonMood > 100)
            DataStorage.dragonMood = 100;
        else if (DataStorage.dragonMood < -100)
            DataStorage.dragonMood = -100;
    }

    void HideDisplayPanel()
    {
        hideDisplayPanel = false;
        if (displayPanel != null)
        {
            displayPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Slow mood drop of one point every 5 minutes.
    /// </summary>
    void ReduceMoodPoints()
    {
        if (!isInitialized)
            return;

        DataStorage.dragonMood -= 1;
        DatabaseManager.updateDragonVariables = true;
    }

    void ChangeToNewMoodDisplay()
    {
        if(thoughtImage != null)
            thoughtImage.sprite = moodSprites[newMood];

        Invoke(nameof(HideDisplayPanel), 3);
    }

    /// <summary>
    /// Wraps the index back to 0 after the last of the three sprites.
    /// </summary>
    void ChangeFoodImage()
    {
        if (thoughtImage != null)
        {
            foodImageIndex++;

            if (foodSprites.Length == foodImageIndex)
                foodImageIndex = 0;

            thoughtImage.sprite = foodSprites[foodImageIndex];
        }
    }

    void ChangefatigueImage()
    {
        // Does not advance while hunger is below 30, so the hunger icon stays on the panel.
        if(DataStorage.dragonHunger >= 30f)
        {
            if (thoughtImage != null)
            {
                fatigueImageIndex++;

                if (fatigueSprites.Length == fatigueImageIndex)
                    fatigueImageIndex = 0;

                thoughtImage.sprite = fatigueSprites[fatigueImageIndex];
            }
        }
    }

    /// <summary>
    /// Repeats every 45 seconds while the dragon is injured, and cancels itself once the injury is
    /// gone.
    /// </summary>
    void DisplayInjuredImage()
    {
        if (!dragonIsInjured)
        {
            CancelInvoke(nameof(DisplayInjuredImage));
            return;
        }

        displayPanel.SetActive(true);

        thoughtImage.sprite = Resources.Load<Sprite>(DataStorage.specialItemImagePath + "Bandage");

        Invoke(nameof(HideDisplayPanel), 7f);
    }

    void GetSickByInjuries()
    {
        if(dragonIsInjured && !dragonIsSick)
        {
            sickTimer = 0;
            dragonIsInjured = false;
            DataStorage.dragonIsInjured = dragonIsInjured;

            DataStorage.dragonIsSick = true;
            dragonIsSick = true;
        }
    }

    /// <summary>
    /// Range(0, 101) returns 0 to 100, so the &gt;= 10 check passes 91 times in 101. With mood at
    /// 60 or more, an injury is almost always cured on the first minute tick.
    /// </summary>
    void CureInjuriesWithMoodPoints()
    {
        if(UnityEngine.Random.Range(0, 101) >= 10 && DataStorage.dragonMood >= 60 && dragonIsInjured)
        {
            dragonIsInjured = false;
          
            DataStorage.dragonInjuredTimer = 0;
            DataStorage.dragonIsInjured = dragonIsInjured;
            sickTimer = 0;
            DataStorage.dragonIsSick = false;
            moodPointsLowerCheck = true;
            DatabaseManager.updateSickStatus = true;
        }
    }

    /// <summary>
    /// Adds 30% of the negated mood to a roll of 0 to 100. Example: mood -80 adds 24, so a roll of
    /// 26 or more (75 of the 101 values) makes the dragon sick.
    /// </summary>
    void DragonSickChance()
    {
        moodPointsLowerCheck = true;

        int getSickValue = UnityEngine.Random.Range(0, 101) + (int)((DataStorage.dragonMood * -1) * 0.3);

        if (!dragonIsSick && getSickValue >= 50)
        {
            dragonIsSick = true;
            DataStorage.dragonIsSick = true;
            moodPointsLowerCheck = true;
        }
    }

    /// <summary>
    /// Each call is one 30-second symptom tick. It raises sickTimer, cancels the food and fatigue
    /// cycles, costs 1 mood and shows the sick icon for 6 seconds.
    /// </summary>
    public void SetSicksymptoms()
    {
        sicksymptomsDisplayed = true;
        sickTimer++;

        DataStorage.dragonSickTimer = sickTimer;

        CancelInvoke("ChangeFoodImage");
        CancelInvoke("ChangefatigueImage");
        DataStorage.dragonMood -= 1;

        if (animalScript != null && displayPanel != null)
        {
            displayPanel.SetActive(true);
            thoughtImage.sprite = Resources.Load<Sprite>("UI/Sprites/SickIcon");
            Invoke("HideDisplayPanel", 6f);
        }
    }

    /// <summary>
    /// Runs 60 seconds after mood reached 60 or more while sick. It adds 30% of mood to a roll of 0
    /// to 100. Example: mood 80 adds 24, so a roll of 26 or more cures the dragon.
    /// </summary>
    void CureSicknessWithMoodPoints()
    {
        tryToCureWithPoints = false;
        int cureValue = UnityEngine.Random.Range(0, 101) + (int)(DataStorage.dragonMood * 0.3);
        if(cureValue >= 50)
        {
            dragonIsSick = false;
            DataStorage.dragonIsSick = false;
            DatabaseManager.updateSickStatus = true;
           
            moodPointsLowerCheck = true;
        }
    }
}
