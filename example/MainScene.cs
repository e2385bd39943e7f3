// The start's part of the Unity project: the main scene (the dragon's life, inventory, store and market, trees, panels).
// The scripts sit on objects of their own; the HUD and the panels are in MainCanvas (hidden while planting a tree or
// re-skinning the dragon), the planting and re-skin panels beside it. Panels that the scripts show start hidden.
using MalbersAnimations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Prefabs are registered before the scene builder. The builder then makes the scene in a fixed
    /// order, because later steps read what earlier ones made, such as ui.mainUIPanel and the
    /// InventoryItems object.
    /// </summary>
    static void RegisterMainScene()
    {
        RegisterMainScenePrefabs();
        Engine.RegisterScene("MainScene_1", () =>
        {
            Add<EventSystem>("EventSystem");
            GameObject mainCamera = Obj("Main Camera");
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<MFreeLookCamera>();
            // Items brought to the dragon appear at (0, 1, 3) in world space.
            Obj("InstantiatePlaceForItems").transform.position = new Vector3(0f, 1f, 3f);
            Transform canvas = Obj("MainCanvas").transform;

            // before InstantiateDragon, whose freezing until the tutorial is over has the last word
            MobileDragonControllers mobile = MobileControls();
            InstantiateDragon spawn = Add<InstantiateDragon>("InstantiateDragon");
            spawn.instantiatePlace = Obj("DragonInstantiatePlace");
            Add<DragonAnimations>("DragonAnimations");
            DragonMood mood = Add<DragonMood>("DragonMood");
            mood.displayPanel = Unset(new GameObject("displayPanel")); // found by name: the bubble over the dragon
            Add<DragonNameValidator>("DragonNameValidator");
            Add<TreePlantManager>("TreePlantManager");
            Add<RandomCrate>("RandomCrate");
            Add<MinigameOpponentManager>("MinigameOpponentManager");

            // HudAndPanels must come before the calls that follow: they put their opening buttons
            // on ui.mainUIPanel and fill further fields of the ui it returns.
            MainSceneUI ui = HudAndPanels(canvas, mobile);
            Inventory(ui, canvas);
            Store(ui, canvas);
            NotificationsPanel(ui, canvas);
            Minigames(ui, canvas);
            Trees(ui, canvas);
            Graveyard(canvas);
            Leaderboard(ui, canvas);
            // Reskin takes the camera made at the top of the scene, along with the canvas.
            Reskin(canvas, mainCamera);
            // Tutorials runs last because one of its buttons is wired to the InventoryItems object
            // that Inventory made.
            Tutorials(ui, canvas);
        });
    }

    /// <summary>
    /// A panel is an Obj made with false as the third argument. Every panel the scripts show is
    /// made this way, so it starts hidden.
    /// </summary>
    static GameObject Panel(string name, Transform parent) => Obj(name, parent, false);

    /// <summary>
    /// Slider takes only the maximum, so Range sets the minimum afterwards. For example,
    /// Range("MoodSlider", hud, -100, 100) gives a slider from -100 to 100.
    /// </summary>
    static Slider Range(string name, Transform parent, float min, float max)
    {
        Slider s = Slider(name, parent, max);
        s.minValue = min;
        return s;
    }

    /// <summary>Buttons wired to target.method(0 .. count-1).</summary>
    static Button[] Wires(Component target, string method, int count, Transform parent)
    {
        // Button i calls method(i). For count 3 the buttons pass 0, 1 and 2 in creation order,
        // which is also their order in the array.
        var all = new Button[count];
        for (int i = 0; i < count; i++) all[i] = Wire(target, method, i, parent);
        return all;
    }

    /// <summary>
    /// Keeps the buttons' order, for fields that hold GameObjects rather than Buttons.
    /// </summary>
    static GameObject[] Objects(Button[] buttons) => System.Array.ConvertAll(buttons, b => b.gameObject);

    /// <summary>A reference that the scene leaves unassigned, which the script finds itself: Unity reads it as a
    /// missing object, equal to null.</summary>
    static T Unset<T>(T o) where T : Object
    {
        // For a component, its whole GameObject is destroyed, so Unset(Add<Animal>(...)) leaves no
        // empty object in the scene. The reference returned still has its C# type, so it can be
        // assigned to a typed field.
        Object.DestroyImmediate(o is Component c ? c.gameObject : o);
        return o;
    }

    static MobileDragonControllers MobileControls()
    {
        // the on-screen buttons: the script hides its own object but in the mobile version (the direction pad is the
        // mobile joystick)
        MobileDragonControllers m = Add<MobileDragonControllers>("MobileController");
        Transform t = m.transform;
        // All three abilities start enabled in one chained assignment.
        m.dragonCanFly = m.dragonCanSwimUnderwater = m.dragonCanJump = true;
        // The fly and jump fields hold the GameObject of the wired button, not the Button.
        m.dragonFlyButton = Wire(m, "ActivateFlyOnDragon", parent: t).gameObject;
        m.dragonUpButton = Obj("DragonUpButton", t);
        // Up and down each get two buttons under their own object, one passing true and one
        // passing false.
        Wire(m, "DragonUp", true, m.dragonUpButton.transform);
        Wire(m, "DragonUp", false, m.dragonUpButton.transform);
        m.dragonDownButton = Obj("DragonDownButton", t);
        Wire(m, "DragonDown", true, m.dragonDownButton.transform);
        Wire(m, "DragonDown", false, m.dragonDownButton.transform);
        m.jumpButton = Wire(m, "DragonJump", parent: t).gameObject;
        // Only the button passing true is kept as dragonBoostButton; its false twin is wired but
        // not stored. BoostNotActive starts shown, and BoostActive and BoostSign start hidden.
        m.dragonBoostButton = Wire(m, "ChangePlayerBoostStatus", true, t);
        Wire(m, "ChangePlayerBoostStatus", false, t);
        m.dragonBoostButtonActive = Obj("BoostActive", t, false);
        m.dragonBoostButtonNotActive = Obj("BoostNotActive", t);
        m.dragonBoostSign = Obj("BoostSign", t, false);
        // The fireball field holds two objects, the wired button and its frame, in that order.
        m.fireBallButton = new[] { Wire(m, "FireballAttack", parent: t).gameObject, Obj("FireballButtonFrame", t) };
        m.fireBreathButton = Obj("FireBreathButton", t);
        // Fire breath, like up and down, has a true and a false button under its own object.
        Wire(m, "FirebreathAttack", true, m.fireBreathButton.transform);
        Wire(m, "FirebreathAttack", false, m.fireBreathButton.transform);
        return m;
    }

    static MainSceneUI HudAndPanels(Transform canvas, MobileDragonControllers mobile)
    {
        // MainSceneUI gets an object of its own. Every later panel is stored on it, and it is
        // returned for the other builders.
        MainSceneUI ui = Add<MainSceneUI>("MainSceneUI");

        // the HUD
        ui.mainUIPanel = Obj("MainUIPanel", canvas);
        Transform hud = ui.mainUIPanel.transform;
        ui.dragonHungerSlider = Slider("HungerSlider", hud, 100);
        ui.SliderDragonEnergySlider = Slider("EnergySlider", hud, 100);
        ui.dragonEnergyTimerPanel = Panel("EnergyTimerPanel", hud);
        // The energy timer bar runs to 300, while the other HUD bars run to 100.
        ui.dragonEnergyTimerSlider = Slider("EnergyTimerSlider", ui.dragonEnergyTimerPanel.transform, 300);
        ui.dragonEnergyTimerAmount = Add<Text>("EnergyTimer", ui.dragonEnergyTimerPanel.transform);
        ui.playerCoins = Add<Text>("Coins", hud);
        ui.playerEmeralds = Add<Text>("Emeralds", hud);
        ui.dragonMoodImageTop = Add<Image>("MoodImage", hud);
        ui.dragonMoodSliderImageTop = Add<Image>("MoodSliderImage", hud);
        // The top mood slider is centred on 0, from -100 to 100, like the info panel's mood
        // slider.
        ui.dragonMoodSliderTop = Range("MoodSlider", hud, -100, 100);
        // Each name is a parameterless method of MainSceneUI, and each gets a button of its own on
        // the HUD.
        foreach (string click in new[] { "ClickDragonPanelButton", "ClickMinigamesPanelButton", "ClickUserProfilePanel", "ClickNotificationsPanel",
            "EnableLeaderboardPanel", "DisplayTutorialControlsPanel", "EnablePurchaseEmeraldsPanel" })
            Wire(ui, click, parent: hud);
        // the emerald shortcuts beside the bars: coins, energy, hunger, happiness
        Wires(ui, "ClickPurchaseWithEmeralds", 4, hud);
        // The first controller pivot sits on the canvas. The second is made later inside the
        // planting panel.
        ui.mobileControllerPivot_1 = Obj("MobileControllerPivot_1", canvas);
        ui.mobileController = mobile.gameObject;

        // naming the hatched dragon
        ui.dragonNamePanel = Panel("DragonNamePanel", canvas);
        Transform name = ui.dragonNamePanel.transform;
        ui.dragonNameInput = Add<InputField>("DragonNameInput", name);
        // Two gender images sit under the name panel, both made hidden.
        ui.dragonGenderImage = Objs("GenderImage", 2, name, false);
        ui.dragonNameErrorDescription = Panel("DragonNameError", name);
        ui.dragonNameContinueButton = Wire(ui, "ClickContinueDragonNamePanel", parent: name);

        // the dragon's info panel: three pages, and abandoning the dragon
        ui.dragonInfoPanel = Panel("DragonInfoPanel", canvas);
        Transform info = ui.dragonInfoPanel.transform;
        ui.dragonInfoPanelAnimator = ui.dragonInfoPanel.AddComponent<Animator>();
        // Page1 is made with Obj, without the false that Panel passes to Page2 and Page3.
        ui.dragonInfoPanel_1 = Obj("Page1", info);
        ui.dragonInfoPanel_2 = Panel("Page2", info);
        ui.dragonInfoPanel_3 = Panel("Page3", info);
        Transform page1 = ui.dragonInfoPanel_1.transform, page2 = ui.dragonInfoPanel_2.transform, page3 = ui.dragonInfoPanel_3.transform;
        // The gender icons and the three hearts belong to the info panel itself, not to one page.
        ui.dragonInfoPanelGenderIcon = Objs("GenderIcon", 2, info, false);
        ui.dragonInfoPanelHeartIcon = Adds<Image>("Heart", 3, info);
        ui.dragonInfoPanelHungerSlider = Slider("HungerSlider", page1, 100);
        ui.dragonInfoPanelEnergySlider = Slider("EnergySlider", page1, 100);
        // The rank bar's maximum is 36.
        ui.dragonInfoPanelRankSlider = Slider("RankSlider", page1, 36);
        ui.dragonMoodSlider = Range("MoodSlider", page1, -100, 100);
        ui.dragonInfoFlySlider = Slider("FlySlider", page2, 100);
        ui.dragonInfoPowerSlider = Slider("PowerSlider", page2, 100);
        ui.dragonInfoRunSlider = Slider("RunSlider", page2, 100);
        ui.dragonInfoSwimSlider = Slider("SwimSlider", page2, 100);
        // Page 3 has 20 duel move rows, matching the 20 move buttons of the duel scene. A row's
        // damage text, level text and not-learned object sit at the same index in three arrays.
        ui.duelMovementsDamageTxt = Adds<Text>("DuelMoveDamage", 20, page3);
        ui.duelMovementsLevelRequiredTxt = Adds<Text>("DuelMoveLevel", 20, page3);
        ui.duelMovementsNotLearnedTxt = Objs("DuelMoveNotLearned", 20, page3);
        // The buttons passing -1 and 1 page backwards and forwards through the three pages.
        Wire(ui, "ChangeDragonProfilePanels", -1, info);
        Wire(ui, "ChangeDragonProfilePanels", 1, info);
        Wire(ui, "ClickCloseDragonPanel", parent: info);
        Wire(ui, "ClickAbandonDragonButton", parent: info);
        // The abandon confirmation is a hidden panel inside the info panel, with its confirm and
        // cancel buttons.
        ui.abandonDragonPanel = Panel("AbandonDragonPanel", info);
        Wire(ui, "ClickConfirmAbandonDragon", parent: ui.abandonDragonPanel.transform);
        Wire(ui, "ClickCancelAbandonDragon", parent: ui.abandonDragonPanel.transform);

        // a crystal used: the skill points going in
        ui.crystalUsedPanel = Panel("CrystalUsedPanel", canvas);
        Transform crystal = ui.crystalUsedPanel.transform;
        ui.skillsToLevelUpTxt = Add<Text>("SkillsToLevelUp", crystal);
        // Four skill bars, each with a maximum of 100, plus a hidden level-up panel for each
        // skill.
        ui.crystalUsedFlySlider = Slider("FlySlider", crystal, 100);
        ui.crystalUsedPowerSlider = Slider("PowerSlider", crystal, 100);
        ui.crystalUsedRunSlider = Slider("RunSlider", crystal, 100);
        ui.crystalUsedSwimSlider = Slider("SwimSlider", crystal, 100);
        ui.crystalUsedFlyLevelUp = Panel("FlyLevelUp", crystal);
        ui.crystalUsedPowerLevelUp = Panel("PowerLevelUp", crystal);
        ui.crystalUsedRunLevelUp = Panel("RunLevelUp", crystal);
        ui.crystalUsedSwimLevelUp = Panel("SwimLevelUp", crystal);

        // the dragon's level up
        ui.dragonLevelUpPanel = Panel("DragonLevelUpPanel", canvas);
        Transform levelUp = ui.dragonLevelUpPanel.transform;
        // Force passes -1 and speed passes 1 to the same method; both buttons are stored.
        ui.dragonLevelUpForceButton = Wire(ui, "ChanceDragonLevelUpNatureOption", -1, levelUp);
        ui.dragonLevelUpSpeedButton = Wire(ui, "ChanceDragonLevelUpNatureOption", 1, levelUp);
        ui.dragonLevelUpConfirmButton = Wire(ui, "ClickConfirmDragonLevelUpOption", parent: levelUp);
        ui.dragonLevelUpIncreaseRankPanel = Panel("IncreaseRankPanel", levelUp);
        ui.dragonLevelUpDuelsAvailablePanel = Panel("DuelsAvailablePanel", levelUp);
        ui.dragonLevelUpNewAttackPanel = Panel("NewAttackPanel", levelUp);

        // hearts lost and refilled
        ui.dragonLoseHeartPanel = Panel("DragonLoseHeartPanel", canvas);
        // The lose-heart panel shows three heart images. The refill panel below has three frames
        // and three heart objects that start hidden.
        ui.dragonLoseHeartIcons = Adds<Image>("Heart", 3, ui.dragonLoseHeartPanel.transform);
        ui.dragonLoseHeartDesc = Add<Text>("Description", ui.dragonLoseHeartPanel.transform);
        Wire(ui, "ClickContinueOnDragonLoseHeartButton", parent: ui.dragonLoseHeartPanel.transform);
        ui.refillHeartPanel = Panel("RefillHeartPanel", canvas);
        ui.refillHeartDescription = Add<Text>("Description", ui.refillHeartPanel.transform);
        ui.refillHeartsFrames = Adds<Image>("HeartFrame", 3, ui.refillHeartPanel.transform);
        ui.heartsToRefillIcon = Objs("Heart", 3, ui.refillHeartPanel.transform, false);
        Wire(ui, "ClickCloseDragonHeartRefill", parent: ui.refillHeartPanel.transform);

        ui.noInternetConnectionPanel = Panel("NoInternetConnectionPanel", canvas);
        ui.noInternetConnectionDescription = Add<Text>("Description", ui.noInternetConnectionPanel.transform);
        // ClickOnForceLogOut has two buttons: this one, and one on the user profile panel.
        Wire(ui, "ClickOnForceLogOut", parent: ui.noInternetConnectionPanel.transform);

        // the minigame icons (MinigamesPanel's buttons are in it)
        ui.minigamesPanel = Panel("MinigamesPanel", canvas);
        // The minigames panel's Animator is stored as minigameIconsAnimator. Minigames later adds
        // the icon buttons to this same panel.
        ui.minigameIconsAnimator = ui.minigamesPanel.AddComponent<Animator>();
        Wire(ui, "ClickCloseMinigamesPanel", parent: ui.minigamesPanel.transform);

        // spending emeralds on coins, energy, hunger or happiness
        ui.purchseWithEmeraldsPanel = Panel("PurchaseWithEmeraldsPanel", canvas);
        // The confirmation and results panels sit inside this panel, each made hidden with its own
        // texts.
        Transform emeralds = ui.purchseWithEmeraldsPanel.transform;
        ui.purchaseWithEmeraldsTitle = Add<Text>("Title", emeralds);
        ui.purchaseWithEmeraldsDescription = Add<Text>("Description", emeralds);
        Wire(ui, "ClickOnContinuePurchaseWithEmeralds", parent: emeralds);
        Wire(ui, "ClickCancelPurchaseWithEmeralds", parent: emeralds);
        ui.purchaseWithEmeraldsConfirmationPanel = Panel("ConfirmationPanel", emeralds);
        ui.purchaseWithEmeraldsConfirmation = Add<Text>("Confirmation", ui.purchaseWithEmeraldsConfirmationPanel.transform);
        Wire(ui, "ClickConfirmPurchaseWithEmeralds", parent: ui.purchaseWithEmeraldsConfirmationPanel.transform);
        ui.resultsOnPurchasePanel = Panel("ResultsPanel", emeralds);
        ui.resultsOnPurchaseDescription = Add<Text>("Description", ui.resultsOnPurchasePanel.transform);

        // The received item, item error and full inventory panels are separate hidden panels on
        // the canvas, each closed by its own button.
        ui.receivedItemPanel = Panel("ReceivedItemPanel", canvas);
        ui.receivedItemImage = Add<Image>("Image", ui.receivedItemPanel.transform);
        ui.receivedItemDescription = Add<Text>("Description", ui.receivedItemPanel.transform);
        Wire(ui, "ClickDisableReceivedItemPanel", parent: ui.receivedItemPanel.transform);
        ui.errorUsingInventoryItemPanel = Panel("ErrorUsingInventoryItemPanel", canvas);
        ui.errorUsingInventoryItemDescription = Add<Text>("Description", ui.errorUsingInventoryItemPanel.transform);
        Wire(ui, "ClickCloseErrorOnUsingInventoryItem", parent: ui.errorUsingInventoryItemPanel.transform);
        ui.fullInventoryPanel = Panel("FullInventoryPanel", canvas);
        Wire(ui, "HideFullInventoryPanel", parent: ui.fullInventoryPanel.transform);

        ui.controlsTutorialPanel = Panel("ControlsTutorialPanel", canvas);
        // Windows and Android control pages are both made hidden inside the controls panel.
        ui.controlsWindowsPanel = Panel("Windows", ui.controlsTutorialPanel.transform);
        ui.controlsAndroidPanel = Panel("Android", ui.controlsTutorialPanel.transform);
        Wire(ui, "HideTutorialControlsPanel", parent: ui.controlsTutorialPanel.transform);

        // The special boost panel is made with Obj inside the HUD, not with Panel like the others.
        ui.specialBoostPanel = Obj("SpecialBoostPanel", hud);
        ui.specialBoostReceivedPanel = Panel("SpecialBoostReceivedPanel", canvas);
        ui.specialBoostReceivedIcon = Add<Image>("Icon", ui.specialBoostReceivedPanel.transform);
        ui.specialBoostReceivedDescription = Add<Text>("Description", ui.specialBoostReceivedPanel.transform);
        Wire(ui, "HideSpecialBoostReceivedPanel", parent: ui.specialBoostReceivedPanel.transform);

        ui.purchaseEmeraldsPanel = Panel("PurchaseEmeraldsPanel", canvas);
        // The emerald purchase panel holds hidden mobile and desktop versions side by side.
        ui.purchaseEmeraldsMobilePanel = Panel("Mobile", ui.purchaseEmeraldsPanel.transform);
        ui.purchaseEmeraldsDesktopPanel = Panel("Desktop", ui.purchaseEmeraldsPanel.transform);
        Wire(ui, "DisablePurchaseEmeraldsPanel", parent: ui.purchaseEmeraldsPanel.transform);

        // the player's profile (its daily tasks are UserProfile's) and logging out
        UserProfile profile = Add<UserProfile>("UserProfile");
        ui.userProfilePanel = Panel("UserProfilePanel", canvas);
        // the day's crate, and each complete task's take button
        profile.dailyCrateButton = Wire(profile, "ClickGetDailyCrate", parent: ui.userProfilePanel.transform);
        // Fifteen buttons call ClickTakeDailyTask(0) to ClickTakeDailyTask(14). The field keeps
        // their GameObjects in that order.
        profile.dailyTaskCompleted = Objects(Wires(profile, "ClickTakeDailyTask", 15, ui.userProfilePanel.transform));
        Wire(ui, "ClickCloseUserProfilePanel", parent: ui.userProfilePanel.transform);
        Wire(ui, "ClickOnForceLogOut", parent: ui.userProfilePanel.transform);
        return ui;
    }

    static void Inventory(MainSceneUI ui, Transform canvas)
    {
        InventoryItems inv = Add<InventoryItems>("InventoryItems");
        // The food place is also left unassigned in the same way.
        inv.animalScript = Unset(Add<Animal>("animalScript")); // the "Player" dragon's, found when it is there
        inv.foodInstantiatePlace = Unset(new GameObject("foodInstantiatePlace"));
        inv.mainCanvas = canvas.gameObject;
        // The button that opens the inventory goes on the HUD, so Inventory must run after
        // HudAndPanels.
        Wire(inv, "DisplayInventoryPanel", parent: ui.mainUIPanel.transform);
        // One panel, two fields: inv.inventoryMainPanel and ui.inventoryItemPanel point at the
        // same object.
        inv.inventoryMainPanel = ui.inventoryItemPanel = Panel("InventoryPanel", canvas);
        Transform main = inv.inventoryMainPanel.transform;
        inv.inventoryAnimator = inv.inventoryMainPanel.AddComponent<Animator>();
        ui.inventoryProcessingItemPanel = Panel("ProcessingItemPanel", main);
        // Content and Items are made with Obj, and Crystals with Panel, so the items tab is the
        // one not made hidden.
        inv.inventoryContentPanel = Obj("Content", main);
        Transform content = inv.inventoryContentPanel.transform;
        inv.itemsInventoryButton = Wire(inv, "ClickItemsButton", parent: content);
        inv.crystalsInventoryButton = Wire(inv, "ClickCrystalsButton", parent: content);
        inv.itemsInventoryPanel = Obj("Items", content);
        // Twenty item slots are made: button i calls ClickOnItemFromInventory(i), and images and
        // amounts are separate arrays of 20 in the same order. Crystals use 12 slots in the same
        // way.
        inv.inventoryItemButton = Wires(inv, "ClickOnItemFromInventory", 20, inv.itemsInventoryPanel.transform);
        inv.inventoryItemImage = Adds<Image>("ItemImage", 20, inv.itemsInventoryPanel.transform);
        inv.inventoryItemAmount = Adds<Text>("ItemAmount", 20, inv.itemsInventoryPanel.transform);
        inv.crystalsInventoryPanel = Panel("Crystals", content);
        inv.crystalItemButton = Wires(inv, "ClickOnCrystalFromInventory", 12, inv.crystalsInventoryPanel.transform);
        inv.crystalItemAmount = Adds<Text>("CrystalAmount", 12, inv.crystalsInventoryPanel.transform);

        inv.itemSelectedInfoPanel = Panel("ItemSelectedPanel", content);
        Transform selected = inv.itemSelectedInfoPanel.transform;
        // The use button is shared with ui.useSelectedItemButton. The drop button is kept as its
        // GameObject.
        inv.itemSelectedUseButton = ui.useSelectedItemButton = Wire(inv, "ClickUseItemSelectedButton", parent: selected);
        inv.dropItemSelectedButton = Wire(inv, "ClickDropSelectedItemButton", parent: selected).gameObject;
        inv.deleteItemSelectedPanel = Panel("DropItemPanel", content);
        Wire(inv, "ClickConfirmDropSelectedItemButton", parent: inv.deleteItemSelectedPanel.transform);
        Wire(inv, "ClickCancelDropSelectedItemButton", parent: inv.deleteItemSelectedPanel.transform);
        inv.useCrystalInfoPanel = Panel("UseCrystalPanel", content);
        Transform use = inv.useCrystalInfoPanel.transform;
        inv.useCrystalDecreaseAmountButton = Wire(inv, "ChangeAmountOfCrystalsToUse", -1, use);
        inv.useCrystalIncreaseAmountButton = Wire(inv, "ChangeAmountOfCrystalsToUse", 1, use);
        // Minimum and maximum are both 1 and only whole numbers are allowed, so the slider starts
        // pinned at 1.
        inv.useCrystalAmountSlider = Range("AmountSlider", use, 1, 1);
        inv.useCrystalAmountSlider.wholeNumbers = true;
        // The slider's value is dropped; the handler takes no argument.
        inv.useCrystalAmountSlider.onValueChanged.AddListener(v => inv.UpdateValuesOnCrystalAmountFromSlider());
        Wire(inv, "ClickConfirmUseCrystalAmountPanel", parent: use);
        Wire(inv, "ClickCancelUseCrystalAmountPanel", parent: use);
        inv.deleteInventoryItemPanel = Panel("DeleteItemPanel", main);
        inv.warningInventoryPanel = Panel("WarningPanel", main);
        inv.errorUsingCrystalsPanel = Panel("ErrorUsingCrystalsPanel", main);

        // walking to a plant place with a tree from the inventory (the main canvas is hidden meanwhile)
        inv.plantATreePanel = Panel("PlantATreePanel", null);
        Transform plant = inv.plantATreePanel.transform;
        inv.plantTreeInstructions = ui.plantTreeInstructions = Add<Text>("Instructions", plant);
        // The progress bar panel is shared between inv and ui, and ui also gets the bar image
        // inside it.
        inv.plantingProgressBar = ui.plantTreeProgressBarPanel = Panel("PlantingProgressBar", plant);
        ui.plantTreeProgressBar = Add<Image>("ProgressBar", inv.plantingProgressBar.transform);
        // The second controller pivot sits inside the planting panel, which stays visible while
        // the canvas holding the first pivot is hidden.
        ui.mobileControllerPivot_2 = Obj("MobileControllerPivot_2", plant);
        Wire(ui, "ClickOnCancelPlantTree", parent: plant);
    }

    static void Store(MainSceneUI ui, Transform canvas)
    {
        StoresPanel s = Add<StoresPanel>("StoresPanel");
        // EnableStorePanel has two buttons: one on the HUD, and one inside StoreParent.
        Wire(s, "EnableStorePanel", parent: ui.mainUIPanel.transform);
        s.mainStorePanel = ui.shopPanel = Panel("StorePanel", canvas);
        s.storePanelAnimator = s.mainStorePanel.AddComponent<Animator>();
        s.storeParentPanel = Obj("StoreParent", s.mainStorePanel.transform);
        Transform parent = s.storeParentPanel.transform;
        Wire(s, "EnableStorePanel", parent: parent);
        Wire(s, "ClickOnChangeToStorePanel", parent: parent);
        Wire(s, "ClickOnChangeToMarketPanel", parent: parent);
        s.storesPanel = Obj("Stores", parent);
        s.marketPanel = Panel("Market", parent);
        // MarketPanel is added on the market panel and pointed at its own GameObject.
        s.marketPanel.AddComponent<MarketPanel>().marketPanel = s.marketPanel;
        // categories 0-3 food, crystals, special items, trees; 4-8 the market's
        s.categoriesPanels = new GameObject[9];
        s.categoriesButtons = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            // Indices 0 to 3 go under Stores and 4 to 8 under Market, but the index stays global.
            // Category_5 is the market's second panel, and its button passes 5.
            Transform side = (i < 4 ? s.storesPanel : s.marketPanel).transform;
            s.categoriesPanels[i] = Panel("Category_" + i, side);
            s.categoriesButtons[i] = Wire(s, "ChangeStoreCategoryPanel", i, side);
        }
        // The transforms keep the panels' order, so category[i] is Category_i.
        Transform[] category = System.Array.ConvertAll(s.categoriesPanels, p => p.transform);
        // Each group's arguments start again at 0. The first food item and the first crystal both
        // call SelectItemOnStore(0).
        s.foodItemStoreButtons = Wires(s, "SelectItemOnStore", 14, category[0]);
        s.crystalsItemStoreButtons = Wires(s, "SelectItemOnStore", 12, category[1]);
        s.specialItemStoreButtons = Wires(s, "SelectItemOnStore", 9, category[2]);
        s.treesItemStoreButtons = Wires(s, "SelectItemOnStore", 7, category[3]);
        // The amount buttons pass -1 and 1, and the amount slider allows whole numbers only with a
        // maximum of 1.
        s.decreaseAmountButton = Wire(s, "ChangeStoreAmountButton", -1, s.storesPanel.transform);
        s.increaseAmountButton = Wire(s, "ChangeStoreAmountButton", 1, s.storesPanel.transform);
        s.storeItemAmountSlider = Slider("AmountSlider", s.storesPanel.transform, 1);
        s.storeItemAmountSlider.wholeNumbers = true;
        s.storeItemAmountSlider.onValueChanged.AddListener(v => s.ChangeStoreAmountSliderValue());
        s.storeItemBuyButton = Wire(s, "ClickOnBuySelectedItem", parent: s.storesPanel.transform);

        // the market's notifications of sales (5)
        s.marketOffersLoadingNotificationPanel = Obj("LoadingNotifications", category[5]);
        s.marketNotificationsList = Obj("NotificationsList", category[5]);
        s.marketNotificationScrollbar = Obj("Scrollbar", category[5]);
        // Twenty-five notification rows start hidden. Row i gets a description and a claim button
        // passing i.
        s.marketNotificationGoItem = Objs("Notification", 25, s.marketNotificationsList.transform, false);
        s.marketNotificationDescription = new Text[25];
        s.marketNotificationClaimButton = new Button[25];
        for (int i = 0; i < 25; i++)
        {
            s.marketNotificationDescription[i] = Add<Text>("Description", s.marketNotificationGoItem[i].transform);
            s.marketNotificationClaimButton[i] = Wire(s, "ClickOnClaimNotificationItem", i, s.marketNotificationGoItem[i].transform);
        }
        // the global offers (6): 35 items and 12 crystals, then the offers of the one chosen
        s.globalOffersAlredyLoadedPanel = Obj("OffersLoaded", category[6]);
        s.globalOffersLoadingPanel = Obj("OffersLoading", category[6]);
        s.itemListOnGlobalMarket = Obj("ItemList", category[6]);
        // The 47 buttons are the 35 items and 12 crystals together. Button i calls
        // ClickOnGlobalOfferItem(i), and image i and name i match it.
        s.globalOffersItemsButton = Wires(s, "ClickOnGlobalOfferItem", 47, s.itemListOnGlobalMarket.transform);
        s.globalOffersItemImage = Adds<Image>("ItemImage", 47, s.itemListOnGlobalMarket.transform);
        s.globalOffersItemName = Adds<Text>("ItemName", 47, s.itemListOnGlobalMarket.transform);
        // the offers of the item chosen stay beside the list and beside the offer selected
        s.itemSelectedOfferGO = Objects(Wires(s, "ClickToSelectOfferOnMarket", 10, category[6]));
        s.itemSelectedOfferInfoDisplay = System.Array.ConvertAll(s.itemSelectedOfferGO, row => Add<Text>("OfferInfo", row.transform));
        s.selectedItemOnGlobalOfferPanel = Panel("SelectedItem", category[6]);
        Transform offer = s.selectedItemOnGlobalOfferPanel.transform;
        s.decreaseItemAmountOnGlobalOffers = Wire(s, "ChangeAmountToBuyOnGlobalMarket", -1, offer);
        s.increaseItemAmountOnGlobalOffers = Wire(s, "ChangeAmountToBuyOnGlobalMarket", 1, offer);
        s.itemAmountOnGlobalOffersSlider = Slider("AmountSlider", offer, 1);
        // As with the other sliders here, the listener ignores the value and calls a handler with
        // no argument.
        s.itemAmountOnGlobalOffersSlider.onValueChanged.AddListener(v => s.ChangeAmountToBuyOnGlobalMarketFromSlider());
        s.buyGlobalOfferOnMarketButton = Wire(s, "ClickOnBuyitemFromGlobalMarket", parent: offer);
        Wire(s, "CloseSelectedOfferOnGlobalMarketPanel", parent: offer);
        // an offer made from the inventory (7)
        s.notSelectedItemToCreateOfferPanel = Obj("NotSelected", category[7]);
        // To make an offer, 35 inventory items and 12 crystals each get a button passing their own
        // 0-based index.
        s.inventoryItemToCreateOfferGO = Objects(Wires(s, "ClickOnInventoryItemToCreateOffer", 35, category[7]));
        s.inventoryItemToCreateOfferImage = Adds<Image>("ItemImage", 35, category[7]);
        s.inventoryItemToCreateOfferName = Adds<Text>("ItemName", 35, category[7]);
        s.crystalsDivFromInventoryToMarket = Obj("CrystalsDiv", category[7]);
        s.inventoryCrystalToCreateOfferGO = Objects(Wires(s, "ClickOnInventoryCrystalToCreateOffer", 12, category[7]));
        s.objectSelectedToCreateOfferPanel = Panel("ObjectSelected", category[7]);
        Transform create = s.objectSelectedToCreateOfferPanel.transform;
        s.selectedItemToCreateMarketOfferPrice = Add<InputField>("Price", create);
        // The price field calls its handler on every change of its text; the text itself is
        // dropped.
        s.selectedItemToCreateMarketOfferPrice.onValueChanged.AddListener(text => s.ChangePricePerUnitOnCreateMarketOffer());
        s.selectedItemToCreateMarketOfferDecreaseButton = Wire(s, "ChangeAmountOfItemToCreateMarketOffer", -1, create);
        s.selectedItemToCreateMarketOfferIncreaseButton = Wire(s, "ChangeAmountOfItemToCreateMarketOffer", 1, create);
        s.selectedItemToCreateMarketOfferSlider = Slider("AmountSlider", create, 1);
        s.selectedItemToCreateMarketOfferSlider.onValueChanged.AddListener(v => s.ChangeAmountToCreateMarketOfferPriceFomSlider());
        s.selectedItemToCreateMarketOfferBuyButton = Wire(s, "CreateMarketOffer", parent: create);
        Wire(s, "ClickOnCancelCreateOfferFromInventory", parent: create);
        s.processingOfferOnMarketCreationPanel = Panel("ProcessingOffer", s.mainStorePanel.transform);
        // The processing panel's close button calls ChangeStoreCategoryPanel(7), the same call as
        // category 7's own button, which returns to making an offer.
        s.processingOfferOnMarketCreationCloseButton = Wire(s, "ChangeStoreCategoryPanel", 7, s.processingOfferOnMarketCreationPanel.transform).gameObject;
        // the player's own offers (8)
        s.yourOffersButtonGo = Objects(Wires(s, "SelectYourOfferItem", 25, category[8]));
        s.yourOffersItemDescription = System.Array.ConvertAll(s.yourOffersButtonGo, row => Add<Text>("OfferDescription", row.transform));
        s.deleteYourOfferButton = Wire(s, "DeleteOwnOfferOnMarket", parent: category[8]);
        s.noOffersOnMarketPanel = Panel("NoOffers", category[8]);
        s.confirmDeleteOfferFromMarketPanel = Panel("ConfirmDeleteOffer", s.mainStorePanel.transform);
        // The delete confirmation has two buttons, one passing true and one passing false.
        Wire(s, "DeleteOwnOfferOnMarketConfirmation", true, s.confirmDeleteOfferFromMarketPanel.transform);
        Wire(s, "DeleteOwnOfferOnMarketConfirmation", false, s.confirmDeleteOfferFromMarketPanel.transform);

        s.ownMarketOfferPanel = Panel("OwnOfferPanel", s.mainStorePanel.transform);
        Wire(s, "CloseOwnMarketPanel", parent: s.ownMarketOfferPanel.transform);
        s.confirmPurchaseOnMarketPanel = Panel("ConfirmPurchaseOnMarket", s.mainStorePanel.transform);
        Wire(s, "ConfirmBuyOnMarket", parent: s.confirmPurchaseOnMarketPanel.transform);
        Wire(s, "CancelBuyOnMarket", parent: s.confirmPurchaseOnMarketPanel.transform);
        s.processingPurchaseOnShopPanel = Panel("ProcessingPurchase", s.mainStorePanel.transform);
        s.closeProcessingOnShopPanelButton = Wire(s, "ClickCloseProcessingPurchasePanel", parent: s.processingPurchaseOnShopPanel.transform).gameObject;
        // This ReceivedItemPanel sits under StoreParent, while the other store overlays sit
        // directly under mainStorePanel.
        s.receivedItemPanel = Panel("ReceivedItemPanel", parent);
    }

    static void NotificationsPanel(MainSceneUI ui, Transform canvas)
    {
        Notifications n = Add<Notifications>("Notifications");
        Transform hud = ui.mainUIPanel.transform;
        // Five notification icons sit on the HUD, all made hidden.
        n.mainNotificationIcon = Panel("NotificationIcon", hud);
        n.notificationsIcon = Panel("NotificationsIcon", hud);
        n.minigameNotificationIcon = Panel("MinigameNotificationIcon", hud);
        n.marketNotificationIcon = Panel("MarketNotificationIcon", hud);
        n.dailyNotificationIcon = Panel("DailyNotificationIcon", hud);
        n.notificationsPanel = ui.notificationsPanel = Panel("NotificationsPanel", canvas);
        Transform t = n.notificationsPanel.transform;
        n.loadingNotificationsPanel = Obj("Loading", t);
        Button[] categories = Wires(n, "ChangeNotificationsCategory", 3, t); // minigames, market, offline
        // The market button, categories[1], is wired but not kept in a field.
        n.minigamesNotificationButton = categories[0];
        n.offlineNotificationsButton = categories[2];
        Wire(n, "DisableNotificationsPanel", parent: t);
        n.minigamesNotificationsPanel = Obj("Minigames", t);
        n.offlineNotificationsPanel = Panel("Offline", t);
        // The loop writes into the component's own minigameNotificationItemGO array rather than
        // allocating one, so that array must hold at least 20 entries. Row i's collect button
        // passes i.
        for (int i = 0; i < 20; i++)
        {
            n.minigameNotificationItemGO[i] = Panel("Notification_" + i, n.minigamesNotificationsPanel.transform);
            Wire(n, "ClickCollectMinigameNotification", i, n.minigameNotificationItemGO[i].transform);
        }
        // The twenty offline rows are made hidden and get no buttons.
        n.offlineNotificationItemGO = Objs("Notification", 20, n.offlineNotificationsPanel.transform, false);
        n.receivedItemFromNotificationPanel = Panel("ReceivedItemPanel", t);
        Wire(n, "ClickOnOkCollectMinigameNotificationPrize", parent: n.receivedItemFromNotificationPanel.transform);
    }

    static void Minigames(MainSceneUI ui, Transform canvas)
    {
        MinigamesPanel m = Add<MinigamesPanel>("MinigamesPanel");
        // The icons go into ui.minigamesPanel, which HudAndPanels made.
        Transform icons = ui.minigamesPanel.transform;
        Wire(m, "ClickSelectMinigame", -1, icons); // the duel
        Wires(m, "ClickSelectMinigame", 3, icons); // run, swim, fly
        m.selectedMinigamePanel = Panel("SelectedMinigamePanel", canvas);
        Transform race = m.selectedMinigamePanel.transform;
        // ClickConfirmMinigame has two buttons, here and in the duel info panel. ClickCloseButton
        // is wired from three panels.
        m.playMinigameButton = Wire(m, "ClickConfirmMinigame", parent: race);
        Wire(m, "CancelLoadingDragonsForMinigames", parent: race);
        Wire(m, "ClickCloseButton", parent: race);
        m.errorLoadingOpponentsPanel = Panel("ErrorLoadingOpponents", race);
        Wire(m, "ClickOnReloadMinigameOpponents", parent: m.errorLoadingOpponentsPanel.transform);
        m.duelMinigameSelectedPanel = Panel("DuelSelectedPanel", canvas);
        Wire(m, "ClickContinueToDuelInfoPanel", parent: m.duelMinigameSelectedPanel.transform);
        Wire(m, "ClickCloseButton", parent: m.duelMinigameSelectedPanel.transform);
        m.duelMinigameInfoPanel = Panel("DuelInfoPanel", canvas);
        Transform duel = m.duelMinigameInfoPanel.transform;
        m.playDuelButton = Wire(m, "ClickConfirmMinigame", parent: duel);
        Wire(m, "ClickCloseButton", parent: duel);
        // Twenty move rows are made hidden. Five arrays of 20 are allocated, and row i fills index
        // i of each.
        m.duelMovesGO = Objs("DuelMove", 20, duel, false);
        m.duelMoveName = new Text[20];
        m.duelMoveDamage = new Text[20];
        m.duelMoveAccuracy = new Text[20];
        m.duelElementImage = new Image[20];
        m.duelMoveLockedPanel = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            Transform move = m.duelMovesGO[i].transform;
            m.duelMoveName[i] = Add<Text>("Name", move);
            m.duelMoveDamage[i] = Add<Text>("Damage", move);
            m.duelMoveAccuracy[i] = Add<Text>("Accuracy", move);
            m.duelElementImage[i] = Add<Image>("Element", move);
            m.duelMoveLockedPanel[i] = Panel("Locked", move);
        }
    }

    static void Trees(MainSceneUI ui, Transform canvas)
    {
        // the twenty places where a tree can grow, shown when a tree grows there or the player walks to one
        PlantATree p = Add<PlantATree>("PlantATree");
        // The line renderer starts disabled.
        p.lineRender = p.gameObject.AddComponent<LineRenderer>();
        p.lineRender.enabled = false;
        p.plantPlaces = Objs("PlantPlace", 20, Obj("PlantPlaces").transform, false);
        for (int i = 0; i < 20; i++)
        {
            // The twenty places form a grid of 5 columns and 4 rows, 10 units apart. For i = 7: x
            // = -20 + 2·10 = 0 and z = 20 + 1·10 = 30. Overall x runs from -20 to 20 and z from 20
            // to 50.
            p.plantPlaces[i].transform.position = new Vector3(-20f + i % 5 * 10f, 0f, 20f + i / 5 * 10f);
            // Each place records its own index, matching its position in plantPlaces.
            p.plantPlaces[i].AddComponent<TreePlantedInfo>().plantPlaceIndex = i;
        }

        ui.treeSelectedPanel = Panel("TreeSelectedPanel", canvas);
        Transform tree = ui.treeSelectedPanel.transform;
        ui.treeSelectedName = Add<Text>("Name", tree);
        ui.treeSelectedFruitImage = Add<Image>("FruitImage", tree);
        ui.treeSelectedTimeLeftToFruitDisplay = Add<Text>("TimeLeftToFruit", tree);
        ui.treeSelectedFruitsIndex = Add<Text>("FruitsReady", tree);
        // Health and time-to-fruit bars each run to 100.
        ui.treeSelectedHealthBar = Slider("HealthBar", tree, 100);
        ui.treeSelectedTimeLeftToFruitBar = Slider("TimeLeftToFruitBar", tree, 100);
        ui.treeSelectedCollectFruitButton = Wire(ui, "ClickOnCollectFruitsFromTrees", parent: tree);
        Wire(ui, "HideTreeSelectedPanel", parent: tree);
    }

    static void Graveyard(Transform canvas)
    {
        // bringing the dead dragon back: the dead one and the living one side by side
        RecoverDragonFromGraveyard g = Add<RecoverDragonFromGraveyard>("RecoverDragonFromGraveyard");
        g.recoverDragonFromGraveyardPanel = Panel("RecoverDragonFromGraveyardPanel", canvas);
        Transform t = g.recoverDragonFromGraveyardPanel.transform;
        Wire(g, "ClickCloseRecoverDragonPanel", parent: t);
        g.noSavedDragonOnGraveyardPanel = Panel("NoSavedDragon", t);
        g.notSavedOrErrorDescription = Add<Text>("Description", g.noSavedDragonOnGraveyardPanel.transform);
        g.recoverDragonPanel = Panel("RecoverDragon", t);
        Wire(g, "ContinueToRecover", parent: g.recoverDragonPanel.transform);
        g.warningRecoverDragonPanel = Panel("Warning", t);
        Wire(g, "ConfirmRecoverDragonOnGraveyard", parent: g.warningRecoverDragonPanel.transform);
        Wire(g, "CancelOnWarningPanel", parent: g.warningRecoverDragonPanel.transform);
        // Two gender objects each for the living dragon and the dead one, all made hidden.
        g.actualGender = Objs("ActualGender", 2, g.recoverDragonPanel.transform, false);
        g.deathGender = Objs("DeathGender", 2, g.recoverDragonPanel.transform, false);
        // One alive model and one dead model per DragonTypes entry, in DragonTypes' order, so both
        // arrays share an index for each type.
        g.actualDragonModels = System.Array.ConvertAll(DragonTypes, type => DragonModel(type + "Alive", "AliveModel", g.recoverDragonPanel.transform, false));
        g.deathDragonModels = System.Array.ConvertAll(DragonTypes, type => DragonModel(type + "Dead", "DragonGraveyardModel", g.recoverDragonPanel.transform, false));
        g.errorPanel = Panel("ErrorPanel", t);
    }

    static void Leaderboard(MainSceneUI ui, Transform canvas)
    {
        ui.leaderboardPanel = Panel("LeaderboardPanel", canvas);
        Transform t = ui.leaderboardPanel.transform;
        Wire(ui, "DisableLeaderboardPanel", parent: t);
        // Leaderboards is a child of the leaderboard panel. Its own object is deactivated as soon
        // as it is stored in ui.
        Leaderboards l = Add<Leaderboards>("Leaderboards", t);
        ui.leaderboardScriptGO = l.gameObject;
        ui.leaderboardScriptGO.SetActive(false);
        l.dragonLeaderboardPanel = Obj("DragonLeaderboard", t);
        l.userLeaderBoardPanel = Panel("UserLeaderboard", t);
        l.loadingPanel = Obj("Loading", t);
        // dragons by level, run, swim, fly, power (0-4); players by minigames played and won, duels played and won,
        // coins and emeralds used (5-10)
        l.categoriesButtons = new Button[11];
        // Buttons 0 to 4 call ClickChangeLeaderboardCategory(i). From 5 on, the method changes but
        // the index doesn't restart: button 7 calls ChangeUserProfileLeaderboardCategory(7).
        for (int i = 0; i < 11; i++) l.categoriesButtons[i] = Wire(l, i < 5 ? "ClickChangeLeaderboardCategory" : "ChangeUserProfileLeaderboardCategory", i, t);
        // The dragon board has ten rows, spread over four parallel text arrays; the user board has
        // ten rows over two.
        l.dragonLevelDragonName = Adds<Text>("DragonName", 10, l.dragonLeaderboardPanel.transform);
        l.dragonLevelUsername = Adds<Text>("Username", 10, l.dragonLeaderboardPanel.transform);
        l.dragonLevelSkillLevel = Adds<Text>("SkillLevel", 10, l.dragonLeaderboardPanel.transform);
        l.dragonLevelSkillPoints = Adds<Text>("SkillPoints", 10, l.dragonLeaderboardPanel.transform);
        l.dragonLevelSelfplayerGO = Panel("Selfplayer", l.dragonLeaderboardPanel.transform);
        l.userUsername = Adds<Text>("Username", 10, l.userLeaderBoardPanel.transform);
        l.userLeaderboardAmountPoints = Adds<Text>("AmountPoints", 10, l.userLeaderBoardPanel.transform);
        l.userSelfplayerGO = Panel("Selfplayer", l.userLeaderBoardPanel.transform);
    }

    static void Reskin(Transform canvas, GameObject mainCamera)
    {
        // the new colours on a copy of the dragon beside the present ones (the main canvas and camera are hidden meanwhile)
        DragonReskin r = Add<DragonReskin>("DragonReskin");
        r.mainCanvas = canvas.gameObject;
        r.mainCamera = mainCamera;
        // A null parent keeps the re-skin panel off the main canvas, which is hidden while it is
        // shown.
        r.dragonReskinPanel = Panel("DragonReskinPanel", null);
        Transform t = r.dragonReskinPanel.transform;
        // The panel has three category name texts but five category buttons, passing 0 to 4.
        r.reskinCategoriesNames = Adds<Text>("CategoryName", 3, t);
        r.reskinCategoriesButtons = Wires(r, "ChangeReskinCategory", 5, t); // body, three colour parts, eyes
        r.backgroundPanel = Obj("Background", t);
        // the colour picker: a colour picked on its wheel is ColorIndicator.PickColor("#RRGGBB"); black has a button of its own
        r.colorPickerGO = Obj("ColorPicker", t);
        ColorIndicator picker = r.colorPickerGO.AddComponent<ColorIndicator>();
        // The black button's target is the ColorIndicator, not DragonReskin: it calls
        // PickColor("#000000") directly.
        r.blackButton = Wire(picker, "PickColor", "#000000", t).gameObject;
        r.bodyColorPanel = Obj("BodyColors", t);
        // the body colour "family_shade" (families 0 and 8 have one shade)
        r.bodyColorsPanels = Objs("BodyColorFamily", 12, r.bodyColorPanel.transform);
        // Each family gets its own panel. The loop makes 2·1 + 10·9 = 92 buttons, passing strings
        // such as "0_0", "1_0" to "1_8", and "8_0".
        for (int family = 0; family < 12; family++)
            for (int shade = 0; shade < (family == 0 || family == 8 ? 1 : 9); shade++)
                Wire(r, "ClickOnColorButton", family + "_" + shade, r.bodyColorsPanels[family].transform);
        r.eyesColorsPanel = Obj("EyesColors", t);
        // Eight eye colour buttons pass 0 to 7.
        Wires(r, "ClickOnEyesColorButton", 8, r.eyesColorsPanel.transform);
        Wire(r, "ClickOnRandomButton", parent: t);
        Wire(r, "ConfirmDragonReskin", parent: t);
        Wire(r, "CloseDragonReskinPanel", parent: t);
        // Three present and three new models are made hidden. Each gets a Skin and an Eyes child,
        // at the same index in four arrays.
        r.actualDragonsModels = Objs("Actual", 3, t, false);
        r.newDragonsModels = Objs("New", 3, t, false);
        r.actualSkins = System.Array.ConvertAll(r.actualDragonsModels, m => Add<SkinnedMeshRenderer>("Skin", m.transform));
        r.actualEyes = System.Array.ConvertAll(r.actualDragonsModels, m => Add<MeshRenderer>("Eyes", m.transform));
        r.newSkins = System.Array.ConvertAll(r.newDragonsModels, m => Add<SkinnedMeshRenderer>("Skin", m.transform));
        r.newEyes = System.Array.ConvertAll(r.newDragonsModels, m => Add<MeshRenderer>("Eyes", m.transform));
    }

    static void Tutorials(MainSceneUI ui, Transform canvas)
    {
        // the first-time walkthrough: one panel a step, each with the button that goes on
        MainSceneTutorial tut = Add<MainSceneTutorial>("MainSceneTutorial");
        tut.eggCamera = Obj("EggCamera", null, false);
        // The egg camera is a hidden root object with its own Camera.
        tut.eggCamera.AddComponent<Camera>();
        tut.tutorialPanel = Obj("TutorialPanel", canvas);
        Transform t = tut.tutorialPanel.transform;
        // Makes a hidden step panel under the tutorial panel and gives it one button for each
        // method named.
        GameObject Step(string panel, params string[] clicks)
        {
            GameObject go = Panel(panel, t);
            foreach (string click in clicks) Wire(tut, click, parent: go.transform);
            return go;
        }
        tut.eggTutorialPanel = Step("EggTutorial", "ClickContinueOnEggPanel");
        tut.foodTutorial_1 = Step("FoodTutorial_1", "ClickContinueOnFood_1");
        tut.heartsTutorial = Step("HeartsTutorial", "ClickContinueOnHeartsPanel");
        tut.dragonPanelTutorial = Step("DragonPanelTutorial", "ClickContinueOnDragonPanel");
        tut.foodTutorial_2 = Step("FoodTutorial_2", "ClickOnDisplayFoodInventory");
        tut.foodTutorial_3 = Step("FoodTutorial_3", "ClickSelectItemFromInventory");
        // the use button of the food step also gives the dragon the tutorial's apple
        tut.foodTutorial_4 = Step("FoodTutorial_4", "ClickOnUseFoodItem");
        // GetComponentInChildren with true also searches inactive objects, which is needed because
        // the step panel starts hidden. It finds the button that Step just made, so that one
        // button calls both methods.
        Wire(Object.FindObjectOfType<InventoryItems>(), "GiveFoodFromTutorial", button: tut.foodTutorial_4.GetComponentInChildren<Button>(true));
        tut.foodTutorial_5 = Step("FoodTutorial_5", "ClickFinishFoodTutorial");
        tut.crystalTutorial_1 = Step("CrystalTutorial_1", "ClickOnShowCrystalsInfoPanel");
        tut.crystalTutorial_2 = Step("CrystalTutorial_2", "ClickOnDisplayInventory");
        tut.crystalTutorial_3 = Step("CrystalTutorial_3", "ClickOnCrystalFromTheInventory");
        tut.crystalTutorial_4 = Step("CrystalTutorial_4", "ClickOnUserCrystalFromInventory");
        tut.crystalTutorial_5 = Step("CrystalTutorial_5", "ClickUseCrystalFromInventory");
        // Crystal step 5 adds amount buttons passing -1 and 1, and a whole-number slider from 1 to
        // 3.
        tut.selectedCrystalReduceAmountButton = Wire(tut, "ChangeAmountOnCrystalToUseButton", -1, tut.crystalTutorial_5.transform);
        tut.selectedCrystalIncreaseAmountButton = Wire(tut, "ChangeAmountOnCrystalToUseButton", 1, tut.crystalTutorial_5.transform);
        tut.selectedCrystalAmountSlider = Range("AmountSlider", tut.crystalTutorial_5.transform, 1, 3);
        tut.selectedCrystalAmountSlider.wholeNumbers = true;
        tut.selectedCrystalAmountSlider.onValueChanged.AddListener(v => tut.ChangeAmountOnCrystalToUseSlider());
        // Step 6 gets no button from Step. Its close button is wired separately so it can be
        // stored.
        tut.crystalTutorial_6 = Step("CrystalTutorial_6");
        tut.closeCrystalPanelButton = Wire(tut, "ClickFinishCrystalTutorial", parent: tut.crystalTutorial_6.transform);
        tut.flyingSlider = Slider("FlyingSlider", tut.crystalTutorial_6.transform, 100);
        tut.levelUpTutorial_1 = Step("LevelUpTutorial_1", "ClickContinueToNatureDefinition");
        tut.levelUpTutorial_2 = Step("LevelUpTutorial_2", "ClickContinueToBonusSelection");
        tut.levelUpTutorial_3 = Step("LevelUpTutorial_3");
        // These bonus buttons pass 0 and 1, unlike the -1 and 1 of the level-up panel's nature
        // buttons.
        tut.forceBonusButton = Wire(tut, "SelectNatureBonus", 0, tut.levelUpTutorial_3.transform);
        tut.speedBonusButton = Wire(tut, "SelectNatureBonus", 1, tut.levelUpTutorial_3.transform);
        tut.finishNatureBonusTutorialButton = Wire(tut, "ClickFinishLevelUpTutorial", parent: tut.levelUpTutorial_3.transform);
        tut.storeTutorial_1 = Step("StoreTutorial_1", "ClickFinishStoreTutorial");
        tut.minigameTutorial_1 = Step("MinigameTutorial_1", "ContinueMinigamesTutorial_2");
        tut.minigameTutorial_2 = Step("MinigameTutorial_2", "ContinueMinigamesTutorial_3");
        tut.minigameTutorial_3 = Step("MinigameTutorial_3", "DisplayTreeTutorials_1");
        tut.treeTutorial_1 = Step("TreeTutorial_1", "DisplayTreeTutorials_2");
        tut.treeTutorial_2 = Step("TreeTutorial_2", "FinishMinigamesTutorial");
        // the green arrows and highlighted parts of the HUD and inventory that the steps point at
        tut.inventoryItemForFoodTutorial = Panel("InventoryItemForFoodTutorial", t);
        tut.inventoryItemTutorial = Panel("InventoryItemTutorial", t);
        tut.itemSelectedOnInventoryPanel = Panel("ItemSelectedOnInventoryPanel", t);
        tut.inventoryItemForCrystalsTutorial = Panel("InventoryItemForCrystalsTutorial", t);
        tut.crystalInventoryPanel = Panel("CrystalInventoryPanel", t);
        tut.crystalSelectedOnInventoryPanel = Panel("CrystalSelectedOnInventoryPanel", t);
        tut.inventoryItemForStoreTutorial = Panel("InventoryItemForStoreTutorial", t);
        tut.inventoryItemForMinigameTutorial = Panel("InventoryItemForMinigameTutorial", t);

        // the minigame and store tutorials (shown the first time) and the optional one (from the HUD)
        AdvancedTutorial adv = Add<AdvancedTutorial>("AdvancedTutorial");
        // Five minigame panels and six store panels start hidden. Every panel in a group calls the
        // same continue method.
        adv.minigamesTutorialPanels = Objs("MinigamesTutorial", 5, canvas, false);
        foreach (GameObject panel in adv.minigamesTutorialPanels) Wire(adv, "ClickContinueOnMinigamesTutorialPanel", parent: panel.transform);
        adv.storesTutorialPanel = Objs("StoresTutorial", 6, canvas, false);
        foreach (GameObject panel in adv.storesTutorialPanel) Wire(adv, "ClickContinueOnStoresTutorialPanel", parent: panel.transform);
        OpcionalTutorial opt = Add<OpcionalTutorial>("OpcionalTutorial");
        // The optional tutorial opens from a HUD button.
        Wire(opt, "ActivateTutorial", parent: ui.mainUIPanel.transform);
        opt.optionalTutorialMainPanel = Panel("OptionalTutorialPanel", canvas);
        Wire(opt, "DisableTutorial", parent: opt.optionalTutorialMainPanel.transform);
        opt.tutorialPanels = Objs("OptionalTutorial", 12, opt.optionalTutorialMainPanel.transform, false);
        // The twelve optional panels start hidden. Each has a ChangeTutorialIndex button wired
        // with no argument.
        foreach (GameObject panel in opt.tutorialPanels) Wire(opt, "ChangeTutorialIndex", parent: panel.transform);
    }
}
