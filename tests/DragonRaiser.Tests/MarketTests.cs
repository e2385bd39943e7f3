/*
 * Drives the player market with two accounts on one fake server. Each turn is a fresh run of the
 * client through SwitchTo, so what a player sees comes only from server state. The first test
 * follows an offer from creation through purchase, the seller's notification and claim, to
 * withdrawing the unsold rest. The second checks that a purchase asking for more than is left
 * fails without charge, and that a sale claimed twice pays once. OpenMarket and SelectOffer wrap
 * the store navigation these steps repeat.
 */
using System;
using UnityEngine;
using Xunit;

public class MarketTests
{
    [Fact]
    public void AnOfferIsBoughtItsSaleClaimedAndTheRestWithdrawn()
    {
        using var game = new Game();
        Account a = game.SeedAccount("alice"), b = game.SeedAccount("bobby");
        (a.inventoryIds[0], a.inventoryAmounts[0]) = (0, 3); // apples
        game.LogInAndLoad("alice");
        game.OpenMarket(7);
        game.Do("StoresPanel.ClickOnInventoryItemToCreateOffer 0");
        // The amount starts at 1 and one step makes 2. So the offer is 2 apples at 15 each, and 1
        // apple stays in the inventory.
        game.Do("StoresPanel.ChangeAmountOfItemToCreateMarketOffer 1");
        game.Do("StoresPanel.selectedItemToCreateMarketOfferPrice = 15");
        game.Do("StoresPanel.CreateMarketOffer");
        game.Wait(1);
        Assert.Equal("OFFER CREATED", game.Do("StoresPanel.processingOfferOnMarketCreationTitle"));
        Assert.Equal(1, DataStorage.Inventory[0].Amount);
        // Moving through category 7 to 8 shows the player's own offers.
        game.Do("StoresPanel.ChangeStoreCategoryPanel 7");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 8");
        game.Wait(1);
        Assert.StartsWith("[0] Your Offer : 2 Apple for 15 coins each unit", game.Do("StoresPanel.yourOffersItemDescription"));

        game.SwitchTo("bobby");
        game.OpenMarket(6);
        Assert.StartsWith("[0] Apple (1)", game.Do("StoresPanel.globalOffersItemName"));
        // Buying one unit at 15 takes the buyer from 500 to 485, and the apple becomes their first
        // inventory item.
        game.SelectOffer(0, 1);
        game.Do("StoresPanel.ConfirmBuyOnMarket");
        game.Wait(1);
        Assert.Equal("You bought 1 Apple for 15 coins.", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal((485, 485, 1), (b.coins, DataStorage.userCoins, DataStorage.Inventory[0].Amount));

        game.SwitchTo("alice");
        // The seller's new session shows a market notification for the sale.
        Assert.Equal("True", game.Do("Notifications.marketNotificationIcon"));
        game.OpenMarket(5);
        Assert.StartsWith("[0] Purchased item : Apple - amount 1 - coins 15 - Date", game.Do("StoresPanel.marketNotificationDescription"));
        // The claim pays 15, taking 500 to 515, and clears the notification icon.
        game.Do("StoresPanel.ClickOnClaimNotificationItem 0");
        game.Wait(1);
        Assert.Equal("You successfully claimed your offer and get 15 coins.", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal((515, 515), (a.coins, DataStorage.userCoins));
        Assert.Equal("False", game.Do("Notifications.marketNotificationIcon"));

        game.Do("StoresPanel.ChangeStoreCategoryPanel 8");
        game.Wait(1);
        // Withdrawing returns the unsold apple, so 1 + 1 = 2 in slot 0, and the server's offer
        // list ends empty.
        game.Do("StoresPanel.SelectYourOfferItem 0");
        game.Do("StoresPanel.DeleteOwnOfferOnMarket");
        game.Do("StoresPanel.DeleteOwnOfferOnMarketConfirmation True");
        game.Wait(1);
        Assert.Equal("You successfully eliminated your offer and recovered your 1 Apple", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal((2, 2), (DataStorage.Inventory[0].Amount, a.inventoryAmounts[0]));
        Assert.Empty(game.server.offers);
        Assert.Equal("True", game.Do("StoresPanel.noOffersOnMarketPanel"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ABuyerWhoAsksTooManyPaysNothingAndASaleIsPaidOnce()
    {
        using var game = new Game();
        Account seller = game.SeedAccount("alice"), b = game.SeedAccount("bobby");
        // a Fly Crystal (index 0, as the Apple's item id) offered before the apples
        game.server.offers.Add(new MarketOffer { id = game.server.NextId(), sellerId = seller.id, itemId = 0, amount = 1, pricePerUnit = 40 });
        // The apples offer is kept in a variable so the test can cut its amount after it has been
        // selected.
        var apples = new MarketOffer { id = game.server.NextId(), sellerId = seller.id, itemId = 0, isItem = true, amount = 2, pricePerUnit = 15 };
        game.server.offers.Add(apples);
        // A past sale by the second account, worth 20 coins, waiting to be claimed.
        game.server.sales.Add(new MarketSale { id = game.server.NextId(), sellerId = b.id, itemId = 3, isItem = true, amount = 1, coins = 20, date = "2026-01-01 10:00:00" });
        game.LogInAndLoad("bobby");
        game.OpenMarket(6);
        game.Do("StoresPanel.ClickOnGlobalOfferItem 0");
        // Slot 0 lists the apples, with 2 units at 15.
        Assert.StartsWith("[0] 2 available | 15", game.Do("StoresPanel.itemSelectedOfferInfoDisplay"));

        game.SelectOffer(0, 2);
        apples.amount = 1; // another player bought one meanwhile
        game.Do("StoresPanel.ConfirmBuyOnMarket");
        game.Wait(1);
        Assert.Contains("An error occurred during the purchase", game.Do("StoresPanel.processingPurchaseOnShopDescription"));
        // The purchase fails: coins stay at 500, the offer keeps its 1 unit, and nothing enters
        // the inventory.
        Assert.Equal((500, 1, 0), (b.coins, apples.amount, DataStorage.Inventory.Count));

        game.Do("StoresPanel.ClickCloseProcessingPurchasePanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 5");
        game.Wait(1);
        game.Do("StoresPanel.ClickOnClaimNotificationItem 0");
        game.Wait(1);
        // Claiming the seeded sale takes 500 to 520.
        Assert.Equal(520, b.coins);
        DatabaseManager.claimMarketOffer = true; // the same sale claimed again
        game.Wait(1);
        // The repeated claim reports an error and leaves the coins at 520.
        Assert.Contains("An error occurred claiming your offer", game.Do("StoresPanel.processingPurchaseOnShopDescription"));
        Assert.Equal(520, b.coins);
        Assert.Empty(Engine.errors);
    }
}

public static partial class GameSteps
{
    /// <summary>Another player's turn: a new run of the game, logged in and loaded.</summary>
    public static void SwitchTo(this Game game, string username)
    {
        game.Restart();
        // The clock moves two minutes between runs, longer than the minute the logout test waits
        // before logging in again.
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad(username);
    }

    /// <summary>The store opened on a market category: 5 sales, 6 offers, 7 a new offer, 8 the player's offers.</summary>
    public static void OpenMarket(this Game game, int category)
    {
        game.Do("StoresPanel.EnableStorePanel");
        // The waits let the store and then the market category load before callers read them.
        game.Wait(1.5f);
        game.Do("StoresPanel.ClickOnChangeToMarketPanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel " + category);
        game.Wait(1);
    }

    /// <summary>The first offer of a market slot chosen, an amount of it asked for, the purchase to confirm.</summary>
    public static void SelectOffer(this Game game, int slot, int amount)
    {
        game.Do("StoresPanel.ClickOnGlobalOfferItem " + slot);
        // Always the first offer in the slot. Each step adds one, and in the first market test a
        // single step buys 1.
        game.Do("StoresPanel.ClickToSelectOfferOnMarket 0");
        for (int i = 0; i < amount; i++) game.Do("StoresPanel.ChangeAmountToBuyOnGlobalMarket 1");
        game.Do("StoresPanel.ClickOnBuyitemFromGlobalMarket");
    }
}
