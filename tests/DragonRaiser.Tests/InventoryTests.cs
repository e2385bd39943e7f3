/*
 * Covers using, dropping, buying and spending items and crystals. Each test drives the client UI
 * through game.Do and checks both DataStorage on the client and the Account on the fake server.
 * Every test starts from GameSteps.LoggedIn, whose callback sets up the seeded account (slots via
 * Holding, crystals, dragon stats) before login. Many waits are timed against delayed effects:
 * food fills over seconds, crystal points arrive one by one, and the Use button comes back after a
 * delay. UseItem and UseCrystals open the inventory only when it is closed, so calls made one
 * after another reuse the open panel.
 */
using System;
using MalbersAnimations;
using UnityEngine;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void AnAppleFedToAHungryDragonIsSpentAndFillsIt()
    {
        using Game game = GameSteps.LoggedIn(a => a.Holding(0, 0, 3)); // the apple is the dragon's favourite
        // The account set up by the callback, read back as the server's first account.
        Account a = game.server.accounts[0];
        (float hunger, int mood, int energy) = (DataStorage.dragonHunger, DataStorage.dragonMood, DataStorage.dragonEnergy);
        // Stats are captured before eating, so the checks below are deltas and don't depend on the
        // seeded values.
        game.UseItem(0);
        game.Wait(0.1f);
        // The slot's label drops from 3 to 2 almost at once, and so does the server's count.
        Assert.StartsWith("[0] 2", game.Do("InventoryItems.inventoryItemAmount"));
        Assert.Equal(2, a.inventoryAmounts[0]);
        // Five seconds lets feeding finish. Hunger then rises by 5 (checked to one decimal place),
        // mood by 5 and energy by 1, and the new hunger is saved to the server's dragon.
        game.Wait(5);
        Assert.Equal(hunger + 5, DataStorage.dragonHunger, 1);
        Assert.Equal((mood + 5, energy + 1), (DataStorage.dragonMood, DataStorage.dragonEnergy));
        Assert.Equal(DataStorage.dragonHunger, a.dragon.hunger);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void FoodIsRefusedWhileFlyingOrSwimmingAndByAFullDragon()
    {
        using Game game = GameSteps.LoggedIn(a => { a.Holding(0, 2, 3); a.dragon.hunger = 100f; });
        // The dragon's Animal component is set directly to switch flying and swimming.
        Animal dragon = GameObject.FindGameObjectWithTag("Player").GetComponent<Animal>();
        // Q makes the dragon fly, which the warning below expects.
        game.Do("key Q");
        game.UseItem(0);
        Assert.Equal("Your Dragon can't eat while flying", game.Do("InventoryItems.warningInventoryDesc"));
        (dragon.Fly, dragon.swim) = (false, true);
        // The item is still selected, so pressing Use again checks it against the new state.
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        Assert.Equal("Your Dragon can't eat while swiming", game.Do("InventoryItems.warningInventoryDesc"));
        // Now the dragon is neither flying nor swimming, so its full hunger of 100 is what makes
        // it refuse. All three items stay in the slot.
        dragon.swim = false;
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        game.Wait(1);
        Assert.Contains(108, dragon.actions); // "no"
        Assert.Equal(3, game.server.accounts[0].inventoryAmounts[0]);
    }

    [Fact]
    public void AnExtraHeartRefillsTheThirdHeartABandageCuresAndAPillWantsASickDragon()
    {
        using Game game = GameSteps.LoggedIn(a => { a.Holding(0, 10, 1).Holding(1, 12, 1).Holding(2, 13, 1); (a.dragon.lives, a.dragon.injured) = (2, true); });
        Account a = game.server.accounts[0];
        // The first use of slot 1 is refused with a not-sick message. That error panel has to be
        // closed before slot 0 is chosen.
        game.UseItem(1);
        Assert.Contains("Your dragon is not sick", game.Do("MainSceneUI.errorUsingInventoryItemDescription"));
        game.Do("MainSceneUI.ClickCloseErrorOnUsingInventoryItem");
        game.Do("InventoryItems.ClickOnItemFromInventory 0");
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        game.Wait(0.5f);
        // Slot 0 raises lives from 2 to 3 on both client and server and is left empty (id -1).
        // Slot 1 still holds 12.
        Assert.Equal((3, 3), (DataStorage.dragonLives, a.dragon.lives));
        Assert.Equal((-1, 12), (a.inventoryIds[0], a.inventoryIds[1]));
        // Slot 1 used a second time ends with the injury cleared on both sides.
        game.UseItem(1);
        game.Wait(0.5f);
        Assert.False(a.dragon.injured || DataStorage.dragonIsInjured);
    }

    [Fact]
    public void ADroppedStackIsGoneAlsoAfterTheNextLogin()
    {
        using Game game = GameSteps.LoggedIn(a => a.Holding(0, 0, 3).Holding(1, 2, 4));
        game.Do("InventoryItems.DisplayInventoryPanel");
        game.Do("InventoryItems.ClickOnItemFromInventory 0");
        // Slot 0 (three apples) is dropped with confirmation, and slot 1 keeps its four.
        game.Do("InventoryItems.ClickDropSelectedItemButton");
        game.Do("InventoryItems.ClickConfirmDropSelectedItemButton");
        game.Wait(0.1f);
        // A restart and a fresh login rebuild the inventory from the server, so the four-item
        // stack is now the only entry and comes first.
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal(("Banana", 4, 1), (DataStorage.Inventory[0].Name, DataStorage.Inventory[0].Amount, DataStorage.Inventory.Count));
    }

    [Fact]
    public void FlyCrystalsBoughtInTheStoreTrainFlyingPointByPointAndAreSaved()
    {
        using Game game = GameSteps.LoggedIn();
        Account a = game.server.accounts[0];
        game.Do("StoresPanel.EnableStorePanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 1"); // the small fly crystal selected
        game.Do("StoresPanel.storeItemAmountSlider = 5");
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(0.5f);
        // Five crystals are credited on the client and on the server, and the coins end at 250.
        Assert.Equal((5, 5, 250), (DataStorage.crystalAmount[0], a.crystals[0], a.coins));

        // Points arrive gradually: one after about 2.6 s, a second 0.12 s later, and 15 in all
        // three seconds after that. Five small crystals are therefore worth three points each.
        int exp = DataStorage.flyExp;
        game.UseCrystals(0, 5);
        // The server's crystal count is taken at once, before the points have all arrived.
        Assert.Equal(0, a.crystals[0]);
        game.Wait(2.5f);
        Assert.Equal(exp + 1, DataStorage.flyExp);
        game.Wait(0.12f);
        Assert.Equal(exp + 2, DataStorage.flyExp);
        game.Wait(3);
        Assert.Equal((exp + 15, exp + 15), (DataStorage.flyExp, a.dragon.flyExp));
    }

    [Fact]
    public void CrystalsTheServerNoLongerHoldsAreRefusedAndTheCountsReloaded()
    {
        using Game game = GameSteps.LoggedIn(a => a.crystals[0] = 2);
        // The client loaded 2 crystals at login, so zeroing them on the server leaves the client
        // count out of date.
        game.server.accounts[0].crystals[0] = 0; // sold meanwhile elsewhere
        game.UseCrystals(0, 1);
        // The error panel opens. A moment later it has closed, the client count has been reloaded
        // to 0, and the Use button is still shown.
        Assert.Equal("True", game.Do("InventoryItems.errorUsingCrystalsPanel"));
        game.Wait(0.1f);
        Assert.Equal((0, "False", "True"), (DataStorage.crystalAmount[0], game.Do("InventoryItems.errorUsingCrystalsPanel"), game.Do("InventoryItems.itemSelectedUseButton")));
    }

    [Fact]
    public void AFourthSkillLevelUpOpensTheLevelUpPanelAndTheChoiceIsSaved()
    {
        // fly level 2 a point short of 3; three skill level-ups (one force, two speed) since the last dragon level
        using Game game = GameSteps.LoggedIn(a => { a.crystals[0] = 1; a.dragon.flyExp = 29; (a.dragon.skillsLevelUpAmount, a.dragon.forceSkillsLevelUpAmount, a.dragon.speedSkillsLevelUpAmount) = (3, 1, 2); });
        // One small crystal gives 3 points, lifting flyExp from 29 past the next fly level. That
        // is the fourth skill level-up.
        game.UseCrystals(0, 1);
        game.Wait(6);
        Assert.Equal("True", game.Do("MainSceneUI.dragonLevelUpPanel"));
        Assert.Equal("Dragon Lv. 3 -> 4", game.Do("MainSceneUI.dragonLevelUpDisplay"));
        game.Do("MainSceneUI.ChanceDragonLevelUpNatureOption 1"); // the speed bonus: stamina
        game.Do("MainSceneUI.ClickConfirmDragonLevelUpOption");
        game.Wait(0.5f);
        Dragon d = game.server.accounts[0].dragon;
        // Level 3 becomes 4, health and stamina both end at 40, and the pending skill level-ups
        // reset to 0 on the server.
        Assert.Equal((4, 40, 40, 0), (d.level, d.health, d.stamina, d.skillsLevelUpAmount));
    }

    [Fact]
    public void ARandomCrateBringsAnItemThatTheReceivedItemPanelShows()
    {
        using Game game = GameSteps.LoggedIn(a => a.Holding(0, 14, 1));
        Account a = game.server.accounts[0];
        game.UseItem(0);
        game.Wait(0.5f);
        // Empty slots hold a negative id (-1), so the first id >= 0 is the slot the crate's item
        // landed in.
        int slot = Array.FindIndex(a.inventoryIds, id => id >= 0);
        // The description is matched on the amount, the closing colour tag and the item's name.
        Assert.Contains(a.inventoryAmounts[slot] + "</color> " + DataStorage.InventoryItems[a.inventoryIds[slot]].Name, game.Do("MainSceneUI.receivedItemDescription"));
    }

    [Fact]
    public void TheHeilenshroomCuresSicknessAndInjuryAndTheApplePieGivesAStaminaBoost()
    {
        using Game game = GameSteps.LoggedIn(a => { a.Holding(0, 33, 1).Holding(1, 25, 1); (a.dragon.sick, a.dragon.injured, a.dragon.hunger) = (true, true, 50f); });
        game.UseItem(0);
        game.Wait(6); // the Use button is back after five seconds
        // Sickness and injury are checked in DragonMood, in DataStorage and on the server.
        Assert.False(DragonMood.dragonIsSick || DataStorage.dragonIsSick || DragonMood.dragonIsInjured || DataStorage.dragonIsInjured || game.server.accounts[0].dragon.sick);
        // The second use of slot 0 is expected to bring up the stamina boost panel.
        game.UseItem(0);
        game.Wait(5.5f);
        Assert.Equal("Your dragon got a STAMINA BOOST for 5 minutes, use it in mini games", game.Do("MainSceneUI.specialBoostReceivedDescription"));
        Assert.Equal("True", game.Do("MainSceneUI.specialBoostReceivedPanel"));
    }

    [Fact]
    public void MediumAndBigCrystalsGiveTenAndTwentyPoints()
    {
        using Game game = GameSteps.LoggedIn(a => a.crystals[7] = a.crystals[11] = 1);
        foreach ((int crystal, int points) in new[] { (7, 10), (11, 20) }) // run, swim
        {
            // Each crystal is measured against totalExp read just before it, so the two uses don't
            // depend on each other.
            int before = DataStorage.totalExp;
            game.UseCrystals(crystal, 1);
            game.Wait(6);
            Assert.Equal(before + points, DataStorage.totalExp);
            game.Do("InventoryItems.DisplayInventoryPanel"); // closed
        }
    }

    [Fact]
    public void ALevelUpAddsHealthAndStaminaByNatureAndMood()
    {
        using Game game = GameSteps.LoggedIn();
        // nature 0 strength, 1 speed; mood 100 doubles, 60 and more 1.5, -60 and less halves
        foreach ((int nature, int mood, string health, string stamina) in new[] {
            (0, 100, "+40", "+20"), (1, 70, "+15", "+30"), (0, 0, "+20", "+10"), (1, -60, "+5", "+10") })
        {
            (DataStorage.nature, DataStorage.dragonMood, DataStorage.skillsLevelUpAmount) = (nature, mood, 4);
            // Raising the flag with four pending level-ups makes the panel show. Worked example:
            // nature 0 at mood 0 gives +20 health and +10 stamina, and mood 100 doubles that to
            // +40/+20. Nature 1 starts at +10/+20, which is ×1.5 at mood 70 (+15/+30) and halved
            // at mood -60 (+5/+10).
            DataStorage.displayDragonLevelUpPanel = true;
            game.Wait(0.1f);
            Assert.Contains(health, game.Do("MainSceneUI.dragonLevelUpHealthPointsIncremented"));
            Assert.Contains(stamina, game.Do("MainSceneUI.dragonLevelUpStaminaPointsIncremented"));
        }
    }
}

public static partial class GameSteps
{
    /// <summary>Uses the item in the slot (or that many of a crystal) from the inventory.</summary>
    public static void UseItem(this Game game, int slot)
    {
        // DisplayInventoryPanel toggles the panel, so it is called only when the panel is closed.
        if (!InventoryItems.inventoryPanelStatus) game.Do("InventoryItems.DisplayInventoryPanel");
        game.Do("InventoryItems.ClickOnItemFromInventory " + slot);
        game.Do("InventoryItems.ClickUseItemSelectedButton");
    }

    /// <summary>
    /// Switches to the crystals tab, picks the crystal by index, sets the slider to amount and
    /// confirms. The short wait comes before callers assert.
    /// </summary>
    public static void UseCrystals(this Game game, int crystal, int amount)
    {
        if (!InventoryItems.inventoryPanelStatus) game.Do("InventoryItems.DisplayInventoryPanel");
        game.Do("InventoryItems.ClickCrystalsButton");
        game.Do("InventoryItems.ClickOnCrystalFromInventory " + crystal);
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        game.Do("InventoryItems.useCrystalAmountSlider = " + amount);
        game.Do("InventoryItems.ClickConfirmUseCrystalAmountPanel");
        game.Wait(0.1f);
    }
}
