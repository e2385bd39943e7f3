/*
 * Runs the graveyard flow end to end through the Game harness. Accounts are seeded on the fake
 * server, the client is driven by named UI actions through game.Do, and the asserts read both the
 * server-side Account and the client's static DataStorage and scene state. The first test lets a
 * dragon die while away, names a new egg, spends the reborn item to bring the dead dragon back,
 * then restarts and logs in again to check that the recovery was stored. The other tests cover an
 * empty graveyard and the colours on the two preview models.
 */
using System;
using UnityEngine;
using Xunit;

public class GraveyardTests
{
    /// <summary>
    /// Item id of the reborn item, which SeedAccountWithItem puts in inventory slot 0.
    /// </summary>
    const int DragonReborn = 11;

    [Fact]
    public void ADragonThatDiedOfflineComesBackWithADragonReborn()
    {
        using var game = new Game();
        Account a = game.SeedAccountWithItem(DragonReborn);
        // A single heart and a nearly empty hunger bar leave nothing to lose once the clock moves
        // on.
        a.dragon.lives = 1;
        a.dragon.hunger = 1f;
        // Fourth colour as a hex string: 0x33/255 = 0.2, 0x66/255 = 0.4 and 0xCC/255 = 0.8, which
        // is the Color asserted later on the recovered dragon's skin.
        a.dragon.colors[3] = "#3366CC";
        // Activity is stamped at the server's current time, so the advance that follows is exactly
        // the time spent away.
        a.lastActivity = game.server.Now;
        game.server.Advance(TimeSpan.FromHours(1)); // hunger runs out while away: the last heart goes
        game.LogInAndLoad("ember");
        Assert.Equal(("Ember", "EggScene"), (a.graveyard.name, Engine.activeScene)); // straight to a new egg
        // The waits give the egg scene and then the naming panel time to appear before their
        // buttons are clicked.
        game.Wait(1);
        game.Do("EggSelector.ClickConfirmEggSelected");
        game.Wait(3);
        game.Do("MainSceneUI.dragonNameInput = Blaze");
        game.Do("MainSceneUI.ClickContinueDragonNamePanel");
        game.Wait(0.5f);
        Assert.Equal("Blaze", a.dragon.name);

        game.UseItemFromSlot(0);
        // Before anything is spent, the recovery panel shows the dead dragon's saved name and
        // level next to the living dragon's name.
        Assert.Equal("name : Ember", game.Do("RecoverDragonFromGraveyard.deathName"));
        Assert.Equal("level : 3", game.Do("RecoverDragonFromGraveyard.deathLevel"));
        Assert.Equal("name : Blaze", game.Do("RecoverDragonFromGraveyard.actualName"));
        // Recovery takes both clicks in this order: continue past the comparison, then confirm.
        game.Do("RecoverDragonFromGraveyard.ContinueToRecover");
        game.Do("RecoverDragonFromGraveyard.ConfirmRecoverDragonOnGraveyard");
        game.Wait(2);
        Assert.Equal("False", game.Do("RecoverDragonFromGraveyard.recoverDragonFromGraveyardPanel")); // the scene reloaded
        game.Do("MainSceneUI.ClickDragonPanelButton");
        Assert.Equal("Ember", game.Do("MainSceneUI.dragonInfoPanelName"));
        Assert.Equal("Level : 3", game.Do("MainSceneUI.dragonInfoPanelLevel"));
        Assert.Equal(new Color(0.2f, 0.4f, 0.8f), DragonSkin().materials[2].color);
        // Afterwards the stack in slot 0 is spent down to zero, the living dragon is the recovered
        // one with its lives back at 3, and the graveyard slot is cleared.
        Assert.Equal((0, "Ember", 3, null), (a.inventoryAmounts[0], a.dragon.name, a.dragon.lives, a.graveyard));

        // A fresh run two minutes later shows that the recovery was written to the server and was
        // not only held in client state.
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        // After the reload, the name, level and fourth colour come back from the server.
        Assert.Equal(("Ember", 3, 2, "#3366CC"), (DataStorage.dragonName, DataStorage.powerLevel, DataStorage.runLevel, DataStorage.fourthMatColor));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithNoDeadDragonTheRebornIsNotSpent()
    {
        using var game = new Game();
        Account a = game.SeedAccountWithItem(DragonReborn);
        game.LogInAndLoad("ember");
        game.UseItemFromSlot(0);
        // With no dead dragon the item shows a message, opens neither the recovery panel nor the
        // error panel, and the amount in slot 0 stays at 1.
        Assert.Equal("There are no Dragons on your graveyard", game.Do("RecoverDragonFromGraveyard.notSavedOrErrorDescription"));
        Assert.Equal("False", game.Do("RecoverDragonFromGraveyard.recoverDragonPanel"));
        Assert.Equal("False", game.Do("RecoverDragonFromGraveyard.errorPanel"));
        Assert.Equal(1, a.inventoryAmounts[0]);
    }

    [Fact]
    public void TheDeadAndTheLivingDragonShowTheirOwnCustomColors()
    {
        using var game = new Game();
        Account a = game.SeedAccountWithItem(DragonReborn);
        // The dead dragon's fourth colour is a hex entry, so it can be checked on its preview
        // model.
        a.graveyard = new Dragon { id = game.server.NextId(), name = "Ash", stage = 1, level = 2, colors = new[] { "3_5", "2_4", "1_1", "#3366CC" } };
        a.dragon.colors[3] = "#CC3333";
        game.LogInAndLoad("ember");
        game.UseItemFromSlot(0);
        // Both preview models are read at the same material index, the one given by
        // DataStorage.tigerDragonMatID[2].
        Color Fourth(string model) => GameObject.Find(model).GetComponent<SkinnedMeshRenderer>().materials[DataStorage.tigerDragonMatID[2]].color;
        Assert.Equal(new Color(0.2f, 0.4f, 0.8f), Fourth("DragonGraveyardModel"));
        // #CC3333 gives (0.8, 0.2, 0.2), so the living model keeps its own colour.
        Assert.Equal(new Color(0.8f, 0.2f, 0.2f), Fourth("AliveModel"));
    }

    /// <summary>
    /// Finds the player's mesh by object name on every call, so it reflects the scene as it is
    /// after a reload.
    /// </summary>
    public static SkinnedMeshRenderer DragonSkin() => GameObject.Find("PlayerDragonSkinnedMesh").GetComponent<SkinnedMeshRenderer>();
}

public static partial class GameSteps
{
    /// <summary>The account "ember" with its grown dragon and the item in the first inventory slot.</summary>
    public static Account SeedAccountWithItem(this Game game, int itemId, int amount = 1)
    {
        // Slot 0 is overwritten after seeding, so anything SeedAccount put there is replaced.
        Account a = game.SeedAccount("ember");
        a.inventoryIds[0] = itemId;
        a.inventoryAmounts[0] = amount;
        return a;
    }

    /// <summary>Opens the inventory and uses the item of that slot.</summary>
    public static void UseItemFromSlot(this Game game, int slot)
    {
        // Opens the panel without checking inventoryPanelStatus, unlike UseItem. The closing
        // one-second wait lets the item's effect show before callers assert.
        game.Do("InventoryItems.DisplayInventoryPanel");
        game.Do("InventoryItems.ClickOnItemFromInventory " + slot);
        game.Do("InventoryItems.ClickUseItemSelectedButton");
        game.Wait(1);
    }
}
