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
        game.Do("StoresPanel.ChangeAmountOfItemToCreateMarketOffer 1");
        game.Do("StoresPanel.selectedItemToCreateMarketOfferPrice = 15");
        game.Do("StoresPanel.CreateMarketOffer");
        game.Wait(1);
        Assert.Equal("OFFER CREATED", game.Do("StoresPanel.processingOfferOnMarketCreationTitle"));
        Assert.Equal(1, DataStorage.Inventory[0].Amount);
        game.Do("StoresPanel.ChangeStoreCategoryPanel 7");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 8");
        game.Wait(1);
        Assert.StartsWith("[0] Your Offer : 2 Apple for 15 coins each unit", game.Do("StoresPanel.yourOffersItemDescription"));

        game.SwitchTo("bobby");
        game.OpenMarket(6);
        Assert.StartsWith("[0] Apple (1)", game.Do("StoresPanel.globalOffersItemName"));
        game.SelectOffer(0, 1);
        game.Do("StoresPanel.ConfirmBuyOnMarket");
        game.Wait(1);
        Assert.Equal("You bought 1 Apple for 15 coins.", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal((485, 485, 1), (b.coins, DataStorage.userCoins, DataStorage.Inventory[0].Amount));

        game.SwitchTo("alice");
        Assert.Equal("True", game.Do("Notifications.marketNotificationIcon"));
        game.OpenMarket(5);
        Assert.StartsWith("[0] Purchased item : Apple - amount 1 - coins 15 - Date", game.Do("StoresPanel.marketNotificationDescription"));
        game.Do("StoresPanel.ClickOnClaimNotificationItem 0");
        game.Wait(1);
        Assert.Equal("You successfully claimed your offer and get 15 coins.", game.Do("StoresPanel.receivedItemDescription"));
        Assert.Equal((515, 515), (a.coins, DataStorage.userCoins));
        Assert.Equal("False", game.Do("Notifications.marketNotificationIcon"));

        game.Do("StoresPanel.ChangeStoreCategoryPanel 8");
        game.Wait(1);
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
}

public static partial class GameSteps
{
    /// <summary>Another player's turn: a new run of the game, logged in and loaded.</summary>
    public static void SwitchTo(this Game game, string username)
    {
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad(username);
    }

    /// <summary>The store opened on a market category: 5 sales, 6 offers, 7 a new offer, 8 the player's offers.</summary>
    public static void OpenMarket(this Game game, int category)
    {
        game.Do("StoresPanel.EnableStorePanel");
        game.Wait(1.5f);
        game.Do("StoresPanel.ClickOnChangeToMarketPanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel " + category);
        game.Wait(1);
    }

    /// <summary>The first offer of a market slot chosen, an amount of it asked for, the purchase to confirm.</summary>
    public static void SelectOffer(this Game game, int slot, int amount)
    {
        game.Do("StoresPanel.ClickOnGlobalOfferItem " + slot);
        game.Do("StoresPanel.ClickToSelectOfferOnMarket 0");
        for (int i = 0; i < amount; i++) game.Do("StoresPanel.ChangeAmountToBuyOnGlobalMarket 1");
        game.Do("StoresPanel.ClickOnBuyitemFromGlobalMarket");
    }
}
