/*
 * Runs a step-by-step onboarding overlay for the main scene, driven by the shared integer
 * DataStorage.tutorialStep. Start reads the saved step and shows the matching panel. Each public
 * Click or Continue handler, wired to a UI button, hides the current panel, shows the next and
 * advances the step. Some handlers also raise DatabaseManager.saveTutorialProgress so the step can
 * be persisted elsewhere. A middle section animates a flying-points gain from a chosen crystal
 * count, and the flow ends at step 17, which hides the overlay and clears the dragon freeze flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneTutorial : MonoBehaviour
{    
    public GameObject eggCamera;
    public GameObject tutorialPanel;
    public GameObject eggTutorialPanel;    

    /// <summary>
    /// Static so other scripts can request the first food panel without a reference to this
    /// component; Update polls and clears it.
    /// </summary>
    public static bool displayFoodTutorial = false;
    public GameObject foodTutorial_1;
    public GameObject heartsTutorial;
    public GameObject dragonPanelTutorial;
    public GameObject foodTutorial_2; //TAP the food inventory icon
    public GameObject inventoryItemForFoodTutorial;
    public GameObject foodTutorial_3; //TAP the food item option
    public GameObject foodTutorial_4; //TAP the use food option
    public GameObject inventoryItemTutorial; //green arrow on graphics
    public GameObject itemSelectedOnInventoryPanel;    
    public InventoryItems inventoryItems;
    public GameObject foodTutorial_5; //EAT the food

    public GameObject crystalTutorial_1;
    public GameObject inventoryItemForCrystalsTutorial;
    public GameObject crystalTutorial_2; //TAP on the experience bonus info graphics
    public GameObject crystalTutorial_3; //TAP on inventory icon panel
    public GameObject crystalTutorial_4; //TAP on the crystal from the inventory
    public GameObject crystalInventoryPanel; //selected crystal on inventory panel
    public GameObject crystalTutorial_5; //TAP on the use item button
    public GameObject crystalTutorial_6; //use advancing flying points. Close panel 
    public Button closeCrystalPanelButton;
    public Text flyPoints;    
    public Text flyPointsToIncrease;
    public Text flyingPercentage;
    public Slider flyingSlider;
    public GameObject crystalSelectedOnInventoryPanel;
    /// <summary>
    /// Crystal count picked in the tutorial, kept between 1 and 3 only by disabling the plus and
    /// minus buttons at those ends, not by clamping. It is reused later for the strength bonus
    /// text.
    /// </summary>
    public int selectedCrystalsAmount;
    public Text selectedCrystalsAmountTxt;
    public Button selectedCrystalReduceAmountButton;
    public Button selectedCrystalIncreaseAmountButton;
    public Slider selectedCrystalAmountSlider;

    public GameObject levelUpTutorial_1; //Level UP Panel explaining process
    public GameObject levelUpTutorial_2; //Nature explanation data
    public GameObject levelUpTutorial_3; //Use bonus process explanation
    public Text forceBonusAmount;
    public Text forceBonusPoints;
    public Button forceBonusButton;
    public Button speedBonusButton;
    public Button finishNatureBonusTutorialButton; //Finish tutorial
    
    public GameObject storeTutorial_1;
    public GameObject inventoryItemForStoreTutorial;

    public GameObject inventoryItemForMinigameTutorial;
    public GameObject minigameTutorial_1;
    public GameObject minigameTutorial_2; //tree minigames
    public GameObject minigameTutorial_3;
    public GameObject treeTutorial_1;
    public GameObject treeTutorial_2;

    /// <summary>
    /// Points still to add in the flying animation; decremented once per tick and left at -1 when
    /// it finishes.
    /// </summary>
    private int pointsToIncrease;
    /// <summary>
    /// Running total shown as "x / 50". It starts at the field default of 0 and is not reset in
    /// this class, so a second animation would continue from the old total.
    /// </summary>
    private int addedPoints;

    void Start()
    {
        inventoryItemForFoodTutorial.SetActive(false);
        inventoryItemForCrystalsTutorial.SetActive(false);
        inventoryItemForStoreTutorial.SetActive(false);
        inventoryItemForMinigameTutorial.SetActive(false);

        // A dragon still at stage 0 with step 1 or lower is sent back to the egg intro, so step 1
        // alone does not skip it.
        if (DataStorage.dragonStage == 0 && DataStorage.tutorialStep <= 1)
            DataStorage.tutorialStep = 0;

        Debug.Log("TuTORIAL " + DataStorage.tutorialStep + " Consider removing this script");
        tutorialPanel.SetActive(true);

        // Step 0 shows the egg intro. Hunger is set to 97 so the food lesson has something to
        // fill; FinishTutorialEating later sets it to 100.
        if (DataStorage.tutorialStep == 0)
        {            
            DataStorage.dragonHunger = 97;
            DataStorage.stopEggHatch = true;
            eggCamera.SetActive(true);
            eggTutorialPanel.SetActive(true);
        }
        else
        {
            // Clears every listed panel first, so only the one chosen for the saved step is
            // visible after a reload.
            CloseAllTutorialPanels();         

            if (DataStorage.tutorialStep == 1)
                foodTutorial_1.SetActive(true);

            else if (DataStorage.tutorialStep == 2)
                heartsTutorial.SetActive(true);

            else if (DataStorage.tutorialStep == 3)
            { 
                foodTutorial_2.SetActive(true);
                inventoryItemForFoodTutorial.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 4)
            { 
                foodTutorial_3.SetActive(true);
                inventoryItemTutorial.SetActive(true);
            }    
            else if (DataStorage.tutorialStep == 5)
            {
                foodTutorial_4.SetActive(true);
                itemSelectedOnInventoryPanel.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 6)
                foodTutorial_5.SetActive(true);

            else if (DataStorage.tutorialStep == 7)
            { 
                crystalTutorial_1.SetActive(true);
                inventoryItemForCrystalsTutorial.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 8)
                crystalTutorial_2.SetActive(true);

            else if (DataStorage.tutorialStep == 9)
            {
                crystalTutorial_3.SetActive(true);
                crystalInventoryPanel.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 10)
            {
                crystalTutorial_3.SetActive(true);
                crystalInventoryPanel.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 11)
            {
                crystalTutorial_3.SetActive(true);
                crystalInventoryPanel.SetActive(true);
            }

            else if (DataStorage.tutorialStep == 12)
                levelUpTutorial_1.SetActive(true);

            else if (DataStorage.tutorialStep == 13)
            { 
                storeTutorial_1.SetActive(true);
                inventoryItemForStoreTutorial.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 14)
            { 
                minigameTutorial_1.SetActive(true);
                inventoryItemForMinigameTutorial.SetActive(true);
            }
            else if (DataStorage.tutorialStep == 15)
                minigameTutorial_2.SetActive(true);

            else if (DataStorage.tutorialStep == 16)
                minigameTutorial_3.SetActive(true);

            else
            {
                tutorialPanel.SetActive(false);
                DataStorage.stopEggHatch = false;
                eggCamera.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // The flag is cleared before the panel is shown, so one request opens the panel once even
        // though Update runs every frame.
        if (displayFoodTutorial)
        {
            displayFoodTutorial = false;
            foodTutorial_1.SetActive(true);
        }
    }

    public void ClickContinueOnEggPanel()
    {
        DataStorage.stopEggHatch = false;
        eggTutorialPanel.SetActive(false);
        eggCamera.SetActive(false);
        // Step 1 is saved at once. A reload then resumes at the first food panel instead of the
        // egg intro, unless the dragon is still at stage 0.
        DataStorage.tutorialStep = 1;
        DatabaseManager.saveTutorialProgress = true;
    }

    public void ClickContinueOnFood_1()
    {
        foodTutorial_1.SetActive(false);
        heartsTutorial.SetActive(true);
        DataStorage.tutorialStep = 2;
    }

    /// <summary>
    /// No step change here, so a reload while the dragon panel is open returns to the hearts panel
    /// at step 2.
    /// </summary>
    public void ClickContinueOnHeartsPanel()
    {
        heartsTutorial.SetActive(false);
        dragonPanelTutorial.SetActive(true);
    }

    public void ClickContinueOnDragonPanel()
    {
        dragonPanelTutorial.SetActive(false);
        foodTutorial_2.SetActive(true);
        inventoryItemForFoodTutorial.SetActive(true);
        DataStorage.tutorialStep = 3;
    }

    public void ClickOnDisplayFoodInventory()
    {
        foodTutorial_2.SetActive(false);
        inventoryItemForFoodTutorial.SetActive(false);
        foodTutorial_3.SetActive(true);
        inventoryItemTutorial.SetActive(true);
        itemSelectedOnInventoryPanel.SetActive(false);
        DataStorage.tutorialStep = 4;
        DatabaseManager.saveTutorialProgress = true;
    }

    public void ClickSelectItemFromInventory()
    {
        foodTutorial_3.SetActive(false);
        foodTutorial_4.SetActive(true);
        itemSelectedOnInventoryPanel.SetActive(true);
        DataStorage.tutorialStep = 5;
    }

    /// <summary>
    /// Step 6 is stored at once but the reward panel waits 5 seconds. A reload in that gap shows
    /// foodTutorial_5 directly from Start. Invoke looks the method up by its string name, so
    /// renaming FinishTutorialEating stops the call without a compile error.
    /// </summary>
    public void ClickOnUseFoodItem()
    {
        foodTutorial_4.SetActive(false);
        inventoryItemTutorial.SetActive(false);
        Invoke("FinishTutorialEating", 5);
        DataStorage.tutorialStep = 6;
    }

    private void FinishTutorialEating()
    {
        // Completes the hunger bar from the 97 set on the egg step and flags the dragon values for
        // update.
        DataStorage.dragonHunger = 100;
        DatabaseManager.updateDragonVariables = true;
        foodTutorial_5.SetActive(true);
    }

    public void ClickFinishFoodTutorial()
    {
        foodTutorial_5.SetActive(false);
        crystalTutorial_1.SetActive(true);
        inventoryItemForCrystalsTutorial.SetActive(true);
        DataStorage.tutorialStep = 7;
        DatabaseManager.saveTutorialProgress = true;
    }

    /// <summary>
    /// Leaves tutorialStep at 7, so a reload from this info panel returns to the first crystal
    /// panel.
    /// </summary>
    public void ClickOnShowCrystalsInfoPanel()
    {
        crystalTutorial_1.SetActive(false);
        inventoryItemForCrystalsTutorial.SetActive(false);
        crystalTutorial_2.SetActive(true);
        crystalInventoryPanel.SetActive(false);
        crystalSelectedOnInventoryPanel.SetActive(false);
        crystalTutorial_3.SetActive(false);
    }

    public void ClickOnDisplayInventory()
    {
        crystalTutorial_2.SetActive(false);
        crystalTutorial_3.SetActive(true);
        crystalInventoryPanel.SetActive(true);
        crystalSelectedOnInventoryPanel.SetActive(false);
        crystalTutorial_4.SetActive(false);
        // A reload at step 8 shows crystalTutorial_2, the info panel, which is one screen before
        // the inventory prompt shown here.
        DataStorage.tutorialStep = 8;
    }

    public void ClickOnCrystalFromTheInventory()
    {
        crystalSelectedOnInventoryPanel.SetActive(true);
        crystalTutorial_2.SetActive(false);
        crystalTutorial_4.SetActive(true);
        crystalTutorial_3.SetActive(false);
        DataStorage.tutorialStep = 9;
    }

    public void ClickOnUserCrystalFromInventory()
    {
        crystalSelectedOnInventoryPanel.SetActive(false);
        crystalSelectedOnInventoryPanel.SetActive(false);
        crystalTutorial_4.SetActive(false);
        crystalTutorial_5.SetActive(true);
        // Resets the picker to its minimum of 1. The minus button starts disabled so the count
        // cannot drop below 1.
        selectedCrystalsAmount = 1;
        selectedCrystalsAmountTxt.text = "1";
        selectedCrystalReduceAmountButton.interactable = false;
        selectedCrystalIncreaseAmountButton.interactable = true;
        selectedCrystalAmountSlider.value = 1;
        DataStorage.tutorialStep = 10;
    }

    /// <summary>
    /// Only n == 1 increments; any other value decrements. The buttons' interactable state,
    /// refreshed right after, is what keeps the count inside 1 to 3. Example: at 2, n = 1 gives 3
    /// and disables plus.
    /// </summary>
    public void ChangeAmountOnCrystalToUseButton(int n)
    {
        if (n == 1)
            selectedCrystalsAmount++;
        else
            selectedCrystalsAmount--;
        verifyChangeAmountButtonsStatus();
        selectedCrystalsAmountTxt.text = selectedCrystalsAmount.ToString();
        selectedCrystalAmountSlider.value = selectedCrystalsAmount;
    }

    public void ChangeAmountOnCrystalToUseSlider()
    {
        // The cast truncates any fraction in the slider value. The slider's own range, set outside
        // this class, bounds the count on this path.
        selectedCrystalsAmount = (int)selectedCrystalAmountSlider.value;
        selectedCrystalsAmountTxt.text = selectedCrystalsAmount.ToString();
        verifyChangeAmountButtonsStatus();
    }

    private void verifyChangeAmountButtonsStatus()
    {
        // Exact comparisons: a value outside 1 to 3 would leave both buttons enabled.
        if (selectedCrystalsAmount == 3)
            selectedCrystalIncreaseAmountButton.interactable = false;
        else
            selectedCrystalIncreaseAmountButton.interactable = true;

        if (selectedCrystalsAmount == 1)
            selectedCrystalReduceAmountButton.interactable = false;
        else
            selectedCrystalReduceAmountButton.interactable = true;
    }

    public void ClickUseCrystalFromInventory()
    {
        crystalTutorial_5.SetActive(false);
        crystalInventoryPanel.SetActive(false);
        // Ten flying points per crystal, so 1 to 3 crystals give 10, 20 or 30 points to animate.
        pointsToIncrease = selectedCrystalsAmount * 10;
        crystalTutorial_6.SetActive(true);
        DataStorage.tutorialStep = 11;
        DatabaseManager.saveTutorialProgress = true;
        IncreaseFlyingPoints();
    }

    /// <summary>
    /// Self-rescheduling counter that adds one point every 0.15 seconds while the close button
    /// stays disabled. Example with 2 crystals: the first call sees 20, adds 1 and shows "+ 20",
    /// then decrements to 19. After 20 additions the next call sees 0, re-enables the close button,
    /// clears the "+" text and leaves the counter at -1.
    /// </summary>
    private void IncreaseFlyingPoints()
    {
        if (pointsToIncrease > 0)
        {
            addedPoints++;
            flyPoints.text = addedPoints + " / 50";
            flyPointsToIncrease.text = "+ " + pointsToIncrease;
            // Integer percentage of a 50-point bar, so each point is 2%. For example, 30 points
            // gives 60, formatted as "60%", and 1 point gives "02%" because of the two-digit
            // format.
            flyingPercentage.text = (addedPoints * 100 / 50).ToString("00") + "%";
            flyingSlider.value = addedPoints * 100 / 50;
            Invoke("IncreaseFlyingPoints", 0.15f);
            closeCrystalPanelButton.interactable = false;
        }
        else
        {
            closeCrystalPanelButton.interactable = true;
            flyPointsToIncrease.text = string.Empty;
        }
        pointsToIncrease--;
    }

    public void ClickFinishCrystalTutorial()
    {
        crystalTutorial_6.SetActive(false);
        levelUpTutorial_1.SetActive(true);
        // Step 12 is stored without raising the save flag. Only steps 1, 4, 7, 11 and 17, plus the
        // second tree panel, set saveTutorialProgress in this class.
        DataStorage.tutorialStep = 12;
    }

    public void ClickContinueToNatureDefinition()
    {
        levelUpTutorial_1.SetActive(false);
        levelUpTutorial_2.SetActive(true);
    }

    public void ClickContinueToBonusSelection()
    {
        levelUpTutorial_2.SetActive(false);
        levelUpTutorial_3.SetActive(true);
        forceBonusButton.interactable = true;
        speedBonusButton.interactable = true;
        // Both texts scale with the crystal count chosen earlier, for example x2 and +20 for two
        // crystals.
        forceBonusAmount.text = "STRENGHT BONUS (x" + selectedCrystalsAmount + ")";
        forceBonusPoints.text = "Strenght Points +" + (selectedCrystalsAmount * 10);
        // Finish stays locked until SelectNatureBonus is called with a choice.
        finishNatureBonusTutorialButton.interactable = false;
    }

    /// <summary>
    /// Id 0 marks strength by disabling its button and any other id marks speed. The choice is
    /// shown only through button states and is not stored here.
    /// </summary>
    public void SelectNatureBonus(int natureId)
    {
        if (natureId == 0)
        {
            forceBonusButton.interactable = false;
            speedBonusButton.interactable = true;
        }
        else
        {
            forceBonusButton.interactable = true;
            speedBonusButton.interactable = false;
        }
        finishNatureBonusTutorialButton.interactable = true;
    }

    public void ClickFinishLevelUpTutorial()
    {
        levelUpTutorial_3.SetActive(false);
        storeTutorial_1.SetActive(true);
        inventoryItemForStoreTutorial.SetActive(true);
        DataStorage.tutorialStep = 13;
    }

    public void ClickFinishStoreTutorial()
    {
        storeTutorial_1.SetActive(false);
        inventoryItemForStoreTutorial.SetActive(false);
        minigameTutorial_1.SetActive(true);
        inventoryItemForMinigameTutorial.SetActive(true);
        DataStorage.tutorialStep = 14;
    }

    public void ContinueMinigamesTutorial_2()
    {
        minigameTutorial_1.SetActive(false);
        inventoryItemForMinigameTutorial.SetActive(false);
        minigameTutorial_2.SetActive(true);
        DataStorage.tutorialStep = 15;
    }

    public void ContinueMinigamesTutorial_3()
    {
        minigameTutorial_2.SetActive(false);
        minigameTutorial_3.SetActive(true);
        DataStorage.tutorialStep = 16;
    }

    /// <summary>
    /// The tree panels do not change tutorialStep, so a reload during them returns to
    /// minigameTutorial_3 at step 16.
    /// </summary>
    public void DisplayTreeTutorials_1()
    {
        minigameTutorial_3.SetActive(false);
        treeTutorial_1.SetActive(true);
    }

    public void DisplayTreeTutorials_2()
    {
        treeTutorial_1.SetActive(false);
        treeTutorial_2.SetActive(true);
        // Progress is saved here while the step is still 16.
        DatabaseManager.saveTutorialProgress = true;
    }

    public void FinishMinigamesTutorial()
    {
        minigameTutorial_3.SetActive(false);
        eggCamera.SetActive(false);
        tutorialPanel.SetActive(false);
        // Step 17 falls into the final else branch in Start, so later loads skip the tutorial.
        DataStorage.tutorialStep = 17;
        DatabaseManager.saveTutorialProgress = true;
        UnfreezeDragonMovements();
    }

    /// <summary>
    /// Clears the six movement and combat flags on DataStorage. Nothing in this class sets them;
    /// they are only released here.
    /// </summary>
    private void UnfreezeDragonMovements()
    {
        DataStorage.freezeDragonMovement = false;
        DataStorage.dragonIsOnDuel = false;
        DataStorage.freezeDragonAttacks = false;
        DataStorage.freezeDragonJump = false;
        DataStorage.freezeDragonUnderwater = false;
        DataStorage.freezeDragonFly = false;
    }

    /// <summary>
    /// Only the panels listed are hidden. The dragon, last crystal, level-up follow-up, store,
    /// minigame highlight and tree panels keep whatever state they already have.
    /// </summary>
    private void CloseAllTutorialPanels()
    {
        foodTutorial_1.SetActive(false);
        heartsTutorial.SetActive(false);
        foodTutorial_2.SetActive(false);
        foodTutorial_3.SetActive(false);
        foodTutorial_4.SetActive(false);
        inventoryItemTutorial.SetActive(false);
        itemSelectedOnInventoryPanel.SetActive(false);
        foodTutorial_5.SetActive(false);

        crystalTutorial_1.SetActive(false);
        crystalTutorial_2.SetActive(false);
        crystalTutorial_3.SetActive(false);
        crystalTutorial_4.SetActive(false);
        crystalInventoryPanel.SetActive(false);
        crystalTutorial_5.SetActive(false);
        crystalSelectedOnInventoryPanel.SetActive(false);

        storeTutorial_1.SetActive(false);

        minigameTutorial_1.SetActive(false);
        minigameTutorial_2.SetActive(false);
        minigameTutorial_3.SetActive(false);
    }
}
