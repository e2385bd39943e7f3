/*
 * Checks store purchases against the fake server: coin and emerald prices, the limit on the
 * amount, a purchase the server refuses, and the full-inventory rule. GameSteps helpers log in to
 * a seeded account and fill inventory slots. Each purchase is sent, and Wait lets the reply arrive
 * before the shown text, the server account and DataStorage are compared.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void ApplesBoughtWithCoinsAreInTheInventoryAlsoAfterTheNextLogin()
    {
        using Game game = GameSteps.LoggedIn();
        Account a = game.server.accounts[0];
        game.Do("StoresPanel.EnableStorePanel"); // the food, the apple selected
        game.Do("StoresPanel.storeItemAmountSlider = 3");
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(0.5f);
        // Three apples at 15 coins each cost 45, and 500 - 45 = 455.
        Assert.Equal("You bought 3 Apple for 45 coins.", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal(("455", 455), (game.Do("MainSceneUI.playerCoins"), a.coins));
        game.Do("InventoryItems.DisplayInventoryPanel");
        // The bought stack takes slot 0, and slot 1 stays empty.
        Assert.StartsWith("[0] 3" + Environment.NewLine + "[1] (empty)", game.Do("InventoryItems.inventoryItemAmount"));

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal(("Apple", 3), (DataStorage.Inventory[0].Name, DataStorage.Inventory[0].Amount));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ADragonReskinIsPaidWithEmeralds()
    {
        using Game game = GameSteps.LoggedIn();
        game.Do("StoresPanel.EnableStorePanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 2"); // the Dragon Re-Skin selected
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(0.5f);
        Assert.Equal("You bought 1 Dragon Re-Skin for 10 emeralds.", game.Do("StoresPanel.receivedItemDescription"));
        // The 10 emeralds come off 50, and the coins stay at 500.
        Assert.Equal(("40", 40, 500), (game.Do("MainSceneUI.playerEmeralds"), game.server.accounts[0].emeralds, game.server.accounts[0].coins));
        Assert.Equal(9, game.server.accounts[0].inventoryIds[0]);
    }

    [Fact]
    public void TheAmountStopsAtWhatThePlayerCanPayAndARefusedPurchaseSpendsNothing()
    {
        using Game game = GameSteps.LoggedIn(a => a.coins = 40);
        game.Do("StoresPanel.EnableStorePanel");
        // With 40 coins and apples at 15 each, the amount stops at 2 (30 coins) and the increase
        // button turns off.
        for (int i = 0; i < 3; i++) game.Do("StoresPanel.ChangeStoreAmountButton 1");
        Assert.Equal(("2", "False"), (game.Do("StoresPanel.storeItemAmountDisplay"), game.Do("StoresPanel.increaseAmountButton")));

        // The server now holds less than the client shows, so the server refuses the purchase.
        game.server.accounts[0].coins = 20; // spent meanwhile elsewhere
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(0.5f);
        Assert.Contains("An error occurred during the purchase", game.Do("StoresPanel.processingPurchaseOnShopDescription"));
        // Nothing is spent and slot 0 stays empty, with -1 marking no item.
        Assert.Equal((20, -1), (game.server.accounts[0].coins, game.server.accounts[0].inventoryIds[0]));
        // The client keeps its earlier coin count and an empty inventory.
        Assert.Equal((40, 0), (DataStorage.userCoins, DataStorage.Inventory.Count));
    }

    [Fact]
    public void AFullInventoryTakesOnlyMoreOfWhatItHolds()
    {
        using Game game = GameSteps.LoggedIn(a => { for (int i = 0; i < 20; i++) a.Holding(i, i + 1, 1); });
        // All 20 slots hold items 1 to 20, one of each, so the inventory is full.
        game.Do("StoresPanel.EnableStorePanel");
        game.Do("StoresPanel.ClickOnBuySelectedItem"); // an apple: none held
        Assert.Equal("True", game.Do("MainSceneUI.fullInventoryPanel"));
        game.Do("StoresPanel.SelectItemOnStore 1"); // an apricot: one held
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(0.5f);
        // The apricot adds to the held stack of 1, making 2, and takes 13 coins off 500.
        Assert.Equal((2, 487), (game.server.accounts[0].inventoryAmounts[0], game.server.accounts[0].coins));
    }
}

public static partial class GameSteps
{
    /// <summary>A game logged in to a seeded account with a grown dragon, changed first as told.</summary>
    public static Game LoggedIn(Action<Account> seed = null)
    {
        var game = new Game();
        Account a = game.SeedAccount("ember");
        // The seed action runs before login, so its changes are what the client loads.
        seed?.Invoke(a);
        game.LogInAndLoad("ember");
        return game;
    }

    /// <summary>Puts a stack in an inventory slot of the account.</summary>
    public static Account Holding(this Account a, int slot, int itemId, int amount)
    {
        a.inventoryIds[slot] = itemId;
        a.inventoryAmounts[slot] = amount;
        return a;
    }
}
