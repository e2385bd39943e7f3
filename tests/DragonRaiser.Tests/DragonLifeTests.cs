/*
 * Tests how the main scene keeps the dragon alive over time: hunger, mood, sickness, injury,
 * hearts, energy, emerald purchases, abandoning and movement input. Each test builds a logged-in
 * Game through LoggedIn and lets game time pass with game.Wait or Engine.Frame. It then checks
 * DataStorage, the static flags on DragonMood, the shown UI through game.Do and the account on
 * game.server to see what was saved. Where a rule rolls dice, UnityEngine.Random is reseeded right
 * before the wait, so each run sees the same rolls.
 */
using System;
using MalbersAnimations;
using UnityEngine;
using Xunit;

public class DragonLifeTests
{
    // a seed whose first twelve rolls of 0..100 are all 25 or more: the mood's sickness and cure rolls come out
    const int LuckySeed = 30;

    /// <summary>
    /// Seeds the account and lets seed change it before login, so the changes are what gets loaded.
    /// Returns a Game that the caller must dispose to stop its server.
    /// </summary>
    static Game LoggedIn(Action<Account> seed = null)
    {
        var game = new Game();
        Account a = game.SeedAccount("ember");
        seed?.Invoke(a);
        game.LogInAndLoad("ember");
        return game;
    }

    [Fact]
    public void TheHudAndTheInfoPanelShowTheDragon()
    {
        using Game game = LoggedIn(a => a.dragon.duelMoves = "0,1,5,");
        // SeedAccount sets neither coins nor emeralds, so 500 and 50 are the account's own
        // starting values. Energy 90 and mood 30 come from the seed.
        Assert.Equal("500", game.Do("MainSceneUI.playerCoins"));
        Assert.Equal("50", game.Do("MainSceneUI.playerEmeralds"));
        Assert.Equal("90", game.Do("MainSceneUI.SliderDragonEnergySlider"));
        Assert.Equal("30", game.Do("MainSceneUI.dragonMoodSliderTop"));
        game.Do("MainSceneUI.ClickDragonPanelButton");
        Assert.Equal("Ember", game.Do("MainSceneUI.dragonInfoPanelName"));
        Assert.Equal("Level : 3", game.Do("MainSceneUI.dragonInfoPanelLevel"));
        // The first switch shows the fly level from flyLevel 2. The second shows the duel moves:
        // "0,1,5," gives three moves, and the trailing comma adds none.
        game.Do("MainSceneUI.ChangeDragonProfilePanels 1");
        Assert.Equal("Lv. 2", game.Do("MainSceneUI.dragonInfoFlyLevel"));
        game.Do("MainSceneUI.ChangeDragonProfilePanels 1");
        Assert.Equal("Dragon duel moves (3 / 20)", game.Do("MainSceneUI.duelMovementsTitle"));
        Assert.Equal("False", game.Do("MainSceneUI.dragonInfoPanel_1"));
        Assert.Equal(new[] { 0, 1, 5 }, DataStorage.dragonAvailableDuelMoves);
    }

    [Fact]
    public void AMinuteOfASickDragonCostsHungerAndMood()
    {
        using Game game = LoggedIn(a => { a.dragon.sick = true; a.dragon.hunger = 25f; });
        float hunger = DataStorage.dragonHunger;
        int mood = DataStorage.dragonMood;
        game.Wait(61);
        // a point of hunger a minute while sick; a point of mood for each symptom (every 30 s) and for hunger under 30
        Assert.Equal(hunger - 1f, DataStorage.dragonHunger, 3);
        Assert.Equal(mood - 3, DataStorage.dragonMood);
        // No script reported an error while the minute ran.
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheMoodAtLogoutComesBackAtTheNextLogin()
    {
        using Game game = LoggedIn(a => a.dragon.hunger = 20f);
        // 600 seconds is ten minutes at a hunger of 20, and the forced logout that follows comes
        // before the mood is read back.
        game.Wait(600);
        game.Do("MainSceneUI.ClickUserProfilePanel");
        game.Do("MainSceneUI.ClickOnForceLogOut");
        // LogIn is called without ToSplashScreen, so the 61 seconds after logging out are the only
        // wait before the login form is filled in.
        game.Wait(61);
        game.LogIn("ember", "secret");
        game.Wait(2);
        // 30 less ten hungry minutes and two five-minute points
        Assert.Equal(18, DataStorage.dragonMood);
    }

    [Fact]
    public void AHeartLostToSicknessIsSavedAndThePanelSaysWhy()
    {
        using Game game = LoggedIn(a => a.dragon.sick = true);
        // sickTimer is set ahead so that the heart loss comes within the 31 seconds waited below.
        DragonMood.sickTimer = 19;
        game.Wait(31);
        Assert.Equal(2, DataStorage.dragonLives);
        Assert.Equal("True", game.Do("MainSceneUI.dragonLoseHeartPanel"));
        Assert.StartsWith("Your Dragon has lost one of its hearts because she was very sick.", game.Do("MainSceneUI.dragonLoseHeartDesc"));
        // The lost heart is saved as 2 lives, and the stored dragon is no longer sick.
        Assert.Equal(2, game.server.accounts[0].dragon.lives);
        Assert.False(game.server.accounts[0].dragon.sick);
    }

    [Fact]
    public void TheLastHeartLostKeepsTheDeadDragonForTheGraveyard()
    {
        using Game game = LoggedIn(a => { a.dragon.sick = true; a.dragon.lives = 1; });
        DragonMood.sickTimer = 19;
        game.Wait(31);
        Assert.Equal("Your Dragon has lost all her hearts and pass away", game.Do("MainSceneUI.dragonLoseHeartDesc"));
        // With lives at 1, losing the heart removes the server's dragon and leaves its name in the
        // account's graveyard.
        Assert.Null(game.server.accounts[0].dragon);
        Assert.Equal("Ember", game.server.accounts[0].graveyard.name);
        // Continue on the lose-heart panel then opens the EggScene.
        game.Do("MainSceneUI.ClickContinueOnDragonLoseHeartButton");
        Assert.Equal("EggScene", Engine.activeScene);
    }

    [Fact]
    public void LowMoodMakesTheDragonSickAndHighMoodCanCureIt()
    {
        using Game game = LoggedIn(a => a.dragon.mood = -100);
        Account account = game.server.accounts[0];
        // With the seed set, mood -100 makes the dragon fall sick within 121 seconds, and the sick
        // flag is saved on the account.
        UnityEngine.Random.InitState(LuckySeed);
        game.Wait(121);
        Assert.True(DragonMood.dragonIsSick);
        Assert.True(account.dragon.sick);

        // Setting the mood directly in DataStorage skips whatever would raise it. A mood of 100
        // cures the dragon within 61 seconds, and the cure is saved.
        DataStorage.dragonMood = 100;
        UnityEngine.Random.InitState(LuckySeed);
        game.Wait(61);
        Assert.False(DragonMood.dragonIsSick);
        Assert.False(account.dragon.sick);

        // sick once more: a high mood can cure it again
        DataStorage.dragonMood = -100;
        UnityEngine.Random.InitState(LuckySeed);
        game.Wait(121);
        Assert.True(DragonMood.dragonIsSick);
        DataStorage.dragonMood = 100;
        UnityEngine.Random.InitState(LuckySeed);
        game.Wait(61);
        Assert.False(DragonMood.dragonIsSick);
    }

    [Fact]
    public void ThreeLostDuelsInjureTheDragon()
    {
        using Game game = LoggedIn();
        // Three lost duels injure the dragon on the next second's check, and the injury is saved.
        DataStorage.duelsLosedAmount = 3;
        game.Wait(1);
        Assert.True(DragonMood.dragonIsInjured);
        Assert.True(game.server.accounts[0].dragon.injured);
        game.Do("MainSceneUI.ClickDragonPanelButton");
        Assert.Equal("Mood : Happy /Injured", game.Do("MainSceneUI.dragonInfoPanelState"));

        // an ordinary mood does not cure the injury, a high one does, and the bandage no longer shows
        UnityEngine.Random.InitState(LuckySeed);
        // An ordinary mood of 30 under the lucky seed keeps the injury for a minute, and a mood of
        // 100 ends it within the next 60 seconds.
        game.Wait(61);
        Assert.True(DragonMood.dragonIsInjured);
        DataStorage.dragonMood = 100;
        game.Wait(60);
        Assert.False(DragonMood.dragonIsInjured);
        // This is the thought panel's first Image, inactive ones included. Its sprite is cleared
        // so that any picture shown again would set it, and 46 seconds later it is still empty.
        var thought = UnityEngine.Object.FindObjectOfType<DragonMood>().displayPanel.GetComponentInChildren<UnityEngine.UI.Image>(true);
        thought.sprite = null;
        game.Wait(46);
        Assert.Null(thought.sprite);
    }

    [Fact]
    public void TheEnergyCountdownTicksEverySecondAndRefillsAPointAtZero()
    {
        using Game game = LoggedIn();
        // the next second's tick, then the HUD's next refresh
        void Tick() { int t = DataStorage.energyFiveMinutesTimer; while (DataStorage.energyFiveMinutesTimer == t) Engine.Frame(); game.Wait(0.6f); }
        // 62 becomes 61 on the tick, shown as minutes and seconds: 1:01.
        DataStorage.energyFiveMinutesTimer = 62;
        Tick();
        Assert.Equal("1:01", game.Do("MainSceneUI.dragonEnergyTimerAmount"));
        // 1 becomes 0: energy rises from 90 to 91, the countdown restarts at 300 seconds (5:00),
        // and the new energy is saved.
        DataStorage.energyFiveMinutesTimer = 1;
        Tick();
        Assert.Equal(91, DataStorage.dragonEnergy);
        Assert.Equal("5:00", game.Do("MainSceneUI.dragonEnergyTimerAmount"));
        Assert.Equal(91, game.server.accounts[0].dragon.energy);
    }

    [Fact]
    public void AnEmeraldShortcutSpendsTheEmeraldsAndFillsHunger()
    {
        using Game game = LoggedIn();
        // Option 2 is the hunger refill. The three clicks pick it, continue and confirm, then a
        // second lets the reply arrive. Emeralds go from 50 to 45 and hunger to 100, both in
        // DataStorage and on the server.
        game.Do("MainSceneUI.ClickPurchaseWithEmeralds 2");
        game.Do("MainSceneUI.ClickOnContinuePurchaseWithEmeralds");
        game.Do("MainSceneUI.ClickConfirmPurchaseWithEmeralds");
        game.Wait(1);
        Assert.Equal("Your Dragon<color=#ffff00ff> Hunger</color>  is now satisfied", game.Do("MainSceneUI.resultsOnPurchaseDescription"));
        Assert.Equal("45", game.Do("MainSceneUI.playerEmeralds"));
        Assert.Equal(100f, DataStorage.dragonHunger);
        Assert.Equal(45, game.server.accounts[0].emeralds);
        Assert.Equal(100f, game.server.accounts[0].dragon.hunger);
    }

    [Fact]
    public void TooFewEmeraldsSpendNothing()
    {
        using Game game = LoggedIn(a => a.emeralds = 3);
        // With 3 emeralds, option 0 is refused on the client: the message shows and the confirm
        // button stays disabled.
        game.Do("MainSceneUI.ClickPurchaseWithEmeralds 0");
        game.Do("MainSceneUI.ClickOnContinuePurchaseWithEmeralds");
        Assert.Equal("<color=#FF0000FF>You dont have enought Emeralds</color>", game.Do("MainSceneUI.resultsOnPurchaseDescription"));
        Assert.StartsWith("(the ClickConfirmPurchaseWithEmeralds button can't be clicked", game.Do("MainSceneUI.ClickConfirmPurchaseWithEmeralds"));

        // the server refuses what the player does not have there
        DataStorage.userEmeralds = 10;
        game.Do("MainSceneUI.ClickOnContinuePurchaseWithEmeralds");
        game.Do("MainSceneUI.ClickConfirmPurchaseWithEmeralds");
        game.Wait(1);
        Assert.Equal("<color=#FF0000FF>An error occured on Purchase with Emeralds. Please Try again.</color>", game.Do("MainSceneUI.resultsOnPurchaseDescription"));
        // Only DataStorage was raised to 10. The server still holds 3 emeralds and 500 coins, so
        // it refuses and nothing there changes.
        Assert.Equal(3, game.server.accounts[0].emeralds);
        Assert.Equal(500, game.server.accounts[0].coins);
    }

    [Fact]
    public void AbandoningTheDragonOpensTheEggSceneAndTheNextLoginHasNoDragon()
    {
        using Game game = LoggedIn();
        game.Do("MainSceneUI.ClickDragonPanelButton");
        game.Do("MainSceneUI.ClickAbandonDragonButton");
        game.Do("MainSceneUI.ClickConfirmAbandonDragon");
        game.Wait(1);
        Assert.Equal("EggScene", Engine.activeScene);
        Assert.Null(game.server.accounts[0].dragon);

        // Restart keeps game.server and its accounts, so the next login finds the account without
        // a dragon.
        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal("EggScene", Engine.activeScene);
        // The account has no dragon, and dragonStage is expected to be -1.
        Assert.Equal(-1, DataStorage.dragonStage);
    }

    [Fact]
    public void TheDragonMovesJumpsAndFliesThroughItsInputUnlessFrozen()
    {
        using Game game = LoggedIn();
        Animal dragon = InstantiateDragon.dragonInstantiated.GetComponent<Animal>();
        // With the forward axis at 1, Space held and Q pressed, the Animal is expected to move
        // forward, jump and fly after 0.1 s.
        Input.SetAxis("Vertical", 1f);
        Input.HoldKey(KeyCode.Space, true);
        Input.PressKey(KeyCode.Q);
        game.Wait(0.1f);
        Assert.Equal(1f, dragon.MovementAxis.z);
        Assert.True(dragon.Jump);
        Assert.True(dragon.Fly);

        // While freezeDragonMovement is set, the forward input and the jump are expected to read
        // as zero and false.
        DataStorage.freezeDragonMovement = true;
        game.Wait(0.1f);
        Assert.Equal(0f, dragon.MovementAxis.z);
        Assert.False(dragon.Jump);

        // The eat flag is expected to leave 2 as the Animal's last recorded action.
        DragonAnimations.startDragonEatAnimation = true;
        game.Wait(0.1f);
        Assert.Equal(2, dragon.actions[^1]);
    }
}
