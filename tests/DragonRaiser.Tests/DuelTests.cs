/*
 * Tests the duel minigame from the minigames panel through to the result. Seed gives Ember
 * level-12 stats with Fireball and Thunder and fills the rank with Spark dragons. PickDuel and
 * Enter walk the panel, which picks an opponent from those rivals or, when there are too few, a
 * made-up one. The duel scene is then driven frame by frame with game.Do, with UntilPlayersTurn
 * waiting for the action panel, and NextRoll seeds UnityEngine.Random so that the next accuracy
 * roll lands in chosen bounds. Asserts read the shown texts, DataStorage and the accounts on
 * game.server, where rewards, energy, items and notifications are saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DuelTests
{
    // Ember (the player: level 12, Fireball and Thunder) against Spark, a slower dragon with Fireball only: each of the
    // dragons at Ember's rank (five unless told otherwise) is such a Spark, with the test's changes, whichever is drawn
    static Game Seed(out Account me, out Account[] rivals, System.Action<Dragon> spark = null, int count = 5)
    {
        var game = new Game();
        me = game.SeedAccount("ember");
        me.dragon.level = 12; me.dragon.health = 300; me.dragon.stamina = 500; me.dragon.powerExp = 100; me.dragon.runExp = 50;
        me.dragon.duelMoves = "0,8,"; me.dragon.miniGameStage = 3;
        // SeedRivals gets an array of count zeros. Each returned account's dragon is then
        // overwritten with Spark's stats, and spark applies the test's own changes last.
        rivals = game.SeedRivals(new int[count]);
        foreach (Account a in rivals)
        {
            Dragon d = a.dragon;
            d.name = "Spark"; d.type = 2; d.level = 12; d.health = 250; d.stamina = 600; d.powerExp = 80; d.runExp = 40; d.duelMoves = "0,"; d.miniGameStage = 3;
            spark?.Invoke(d);
        }
        return game;
    }

    // the minigames panel, the duel picked
    static void PickDuel(Game game)
    {
        game.LogInAndLoad("ember");
        // -1 picks the duel. The panel's status text then tells whether an opponent is loading or
        // the dragon is refused.
        game.Do("MainSceneUI.ClickMinigamesPanelButton");
        game.Do("MinigamesPanel.ClickSelectMinigame -1");
    }

    // then Continue to its moves, and Play once the opponent is loaded
    static void Enter(Game game)
    {
        PickDuel(game);
        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");
        // A tenth of a second lets the opponent's data arrive before Play is clicked, and another
        // lets the scene change.
        game.Wait(0.1f);
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
    }

    /// <summary>
    /// Joins the first count lines of a multi-line field with spaces, for example three move slots
    /// into "[0] Fireball [1] Thunder [2] (empty)".
    /// </summary>
    static string Shown(Game game, string field, int count) => string.Join(" ", game.Do("MinigamesPanel." + field).Split(System.Environment.NewLine).Take(count));

    static void UntilPlayersTurn(Game game)
    {
        // Each Do runs one frame, and up to 1000 frames pass until the action panel shows. Nothing
        // fails if it never shows, so callers check the panel again when it matters.
        for (int i = 0; i < 1000 && game.Do("MinigameDuelScript.actionPanel") != "True"; i++) { }
    }

    [Fact]
    public void ADuelAgainstADragonDrawnFromFiveAtTheRankIsWonItsRewardPaidOnceAndContinueReturnsToTheMainScene()
    {
        using Game game = Seed(out Account me, out Account[] rivals);
        PickDuel(game);
        // Play stays off until Continue has been clicked and the opponent is loaded.
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));
        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");
        Assert.Equal("[0] Fireball [1] Thunder [2] (empty)", Shown(game, "duelMoveName", 3));
        game.Wait(0.1f);
        Assert.Equal("(empty)", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        // The opponent drawn is one of the five seeded rivals, with Spark's health of 250 and only
        // Fireball.
        Assert.Contains(DataStorage.dragonsForMinigamesDatabaseID[0], rivals.Select(a => a.id));
        Assert.Equal(("Spark", 250), (DataStorage.dragonsForMinigamesNames[0], DataStorage.opponentDragonHealthPoints));
        Assert.Equal(new[] { 0 }, DataStorage.opponentDragonForDuelAvailableDuelMoves);
        game.Do("MinigamesPanel.ClickConfirmMinigame");
        game.Wait(0.1f);
        Assert.Equal("DuelMinigame", Engine.activeScene);
        // Entering the duel costs 5 energy, from 90 to 85, and the cost is already saved on the
        // account.
        Assert.Equal(85, me.dragon.energy);

        game.Wait(1);
        // A countdown from 3 runs for about four seconds before DUEL shows.
        Assert.Equal("3", game.Do("MinigameDuelScript.gameStageDisplay"));
        game.Wait(3);
        Assert.Equal("<color=#ffff00ff>DUEL</color>", game.Do("MinigameDuelScript.gameStageDisplay"));
        Assert.Equal("Waiting for your move.", game.Do("MinigameDuelScript.duelInstructionsText"));
        UntilPlayersTurn(game);
        // Thunder's 360 damage is more than Spark's 250 health, so this one move ends the duel in
        // Ember's favour.
        Assert.Contains("[1] <color=#DA7817FF>Dmg : 360</color>", game.Do("MinigameDuelScript.duelMovePowerText"));
        game.Do("MinigameDuelScript.ClickOnDuelMoveItem 1");
        game.Wait(10);

        Assert.Equal("Your dragon Won the duel.", game.Do("MinigameDuelScript.wonPanelStatusText"));
        Assert.Equal(" Your Opponent had fainted.", game.Do("MinigameDuelScript.wonPanelCauseDesc"));
        Assert.Equal("x 200", game.Do("MinigameDuelScript.wonPanelCoinsRewardAmountTxt"));
        Assert.Equal("x 40", game.Do("MinigameDuelScript.wonPanelCrystalRewardAmountTxt"));
        // Coins are 500 + 200. The 40 crystals go only to the slot at reward type times 3, which
        // the sum of 40 bears out.
        Assert.Equal(700, me.coins);
        Assert.Equal(40, me.crystals[DataStorage.crystalWonOnDuelRewardType * 3]);
        Assert.Equal(40, me.crystals.Sum());
        // The third and fourth profile entries count this duel. Daily task 7 moves by one, and no
        // notification is made for a rival's owner because Ember won.
        Assert.Equal(new[] { 0, 0, 1, 1, 0, 0 }, me.profile);
        Assert.Equal(1, me.dailyTasksProgress[7]);
        Assert.Equal((1, 1, 700), (DataStorage.duelsPlayedAmount, DataStorage.duelsWonAmount, DataStorage.userCoins));
        Assert.Empty(game.server.minigameNotifications);

        // Continue leaves the duel for the main scene, and no script reported an error along the
        // way.
        game.Do("MinigameDuelScript.ClickOnFinishedPanelContinueButton");
        Assert.Equal("MainScene_1", Engine.activeScene);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithThreeOrFourDragonsAtTheRankContinueGivesAMadeUpOpponentAndPlayEntersTheDuel()
    {
        using Game game = Seed(out Account me, out _, count: 3);
        // With three rivals at the rank, the status keeps saying the opponent is loading and Play
        // stays off until Continue, which then brings a made-up opponent.
        PickDuel(game);
        game.Wait(0.1f);
        Assert.Equal("<color=#FF0000FF>Loading opponent, please wait.</color>", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));
        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");
        game.Wait(0.1f);
        Assert.Equal("True", game.Do("MinigamesPanel.playDuelButton"));
        // The made-up opponent has the id -150 in slot 0, and slot 2 holds the player's own id.
        // Its name is none of the seeded ones, and its health falls in 270..304.
        Assert.Equal((-150, me.id), (DataStorage.dragonsForMinigamesDatabaseID[0], DataStorage.dragonsForMinigamesDatabaseID[2]));
        Assert.DoesNotContain(DataStorage.dragonsForMinigamesNames[0], new[] { "", "Spark", "Ember" });
        Assert.InRange(DataStorage.opponentDragonHealthPoints, 270, 304);
        Assert.NotEmpty(DataStorage.opponentDragonForDuelAvailableDuelMoves);

        game.Do("MinigamesPanel.ClickConfirmMinigame");
        // 4.1 seconds covers the scene change and the countdown, so DUEL shows with the made-up
        // opponent's name and full health.
        game.Wait(4.1f);
        Assert.Equal("<color=#ffff00ff>DUEL</color>", game.Do("MinigameDuelScript.gameStageDisplay"));
        Assert.Equal(DataStorage.dragonsForMinigamesNames[0], game.Do("MinigameDuelScript.opponentDragonNameDisplay"));
        Assert.Equal(DataStorage.opponentDragonHealthPoints + " / " + DataStorage.opponentDragonHealthPoints, game.Do("MinigameDuelScript.opponentDragonHealthDisplay"));
        Assert.Equal(85, me.dragon.energy);
    }

    [Fact]
    public void ADragonUnderLevelFiveIsRefusedAndContinueShowsItsMovesWithoutPlay()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        me.dragon.duelMoves = "0,8,";
        // The seeded dragon keeps SeedAccount's level of 3, below the level the panel asks for.
        game.SeedRivals(3, 4);
        PickDuel(game);
        Assert.Equal("<color=#F95C5CFF>Duels are only available for dragons with Lv. higher than 4.</color>", game.Do("MinigamesPanel.loadingDuelOpponentStatusTxt"));
        game.Do("MinigamesPanel.ClickContinueToDuelInfoPanel");
        // For this level-3 dragon, move 0 shows unlocked and the second move, 8, shows locked.
        Assert.Equal("[0] False [1] True", Shown(game, "duelMoveLockedPanel", 2));
        game.Wait(1);
        Assert.Equal("False", game.Do("MinigamesPanel.playDuelButton"));
        Assert.Equal("(the ClickConfirmMinigame button can't be clicked: disabled)", game.Do("MinigamesPanel.ClickConfirmMinigame"));
        game.Wait(0.1f);
        // Nothing was spent: the scene is still the main one and energy is still 90.
        Assert.Equal(("MainScene_1", 90), (Engine.activeScene, me.dragon.energy));
    }

    [Fact]
    public void AHeilenshroomHealsForOneMushroomAndTheTurnAndALostDuelLeavesTheRewardToTheOpponentsOwner()
    {
        using Game game = Seed(out Account me, out Account[] rivals, d => { d.runExp = 50; d.stamina = 1000; d.duelMoves = "8,"; });
        // Two of item 33 sit in slot 0, and that item is expected to be the Heilenshroom thrown
        // below.
        me.inventoryIds[0] = 33; me.inventoryAmounts[0] = 2;
        Enter(game);
        // Spark, with its runExp raised to Ember's 50, moves first, and its Thunder leaves Ember
        // at 12 of 300.
        game.Wait(4);
        Assert.Equal("Waiting for Spark's move.", game.Do("MinigameDuelScript.duelInstructionsText"));
        UntilPlayersTurn(game);
        Assert.Equal("12 / 300", game.Do("MinigameDuelScript.playerDragonHealthDisplay"));

        // Panel 2 lists the duel items: slot 0 is disabled and slot 1 holds the two mushrooms.
        game.Do("MinigameDuelScript.ChangeActionPanel 2");
        Assert.Contains("[1] <color=#79B436FF>Amount : 2</color>", game.Do("MinigameDuelScript.duelItemsAmountTxt"));
        Assert.Equal("(the UseDuelItem button can't be clicked: disabled)", game.Do("MinigameDuelScript.UseDuelItem 0"));
        game.Do("MinigameDuelScript.UseDuelItem 1");
        // One mushroom leaves DataStorage at once, and the lower count is saved within 0.6
        // seconds.
        Assert.Equal(1, DataStorage.Inventory[0].Amount);
        game.Wait(0.6f);
        Assert.Equal(1, me.inventoryAmounts[0]);
        // The thrown clone is the only ThrowObject and sits within 0.3 units of ItemTarget while
        // in flight.
        Transform shroom = Engine.AllComponents(typeof(ThrowObject)).Single().transform;
        Assert.Equal("Heilenshroom(Clone)", shroom.name);
        Assert.InRange(Vector3.Distance(shroom.position, GameObject.Find("ItemTarget").transform.position), 0f, 0.3f);
        game.Wait(2.4f);
        // Health is 12 + 100 = 112 once the throw lands. Using the item takes the turn, so the
        // opponent's timer shows next.
        Assert.Equal("112 / 300", game.Do("MinigameDuelScript.playerDragonHealthDisplay"));
        Assert.Equal("Your dragon recovers 100 health points.", game.Do("MinigameDuelScript.duelInstructionsText"));
        game.Wait(2);
        Assert.Equal("True", game.Do("MinigameDuelScript.opponentTimerPanel"));

        // Ten more seconds let Spark win. Its owner gets one notification with 200 coins and 40
        // crystals, with the crystal id taken from the table by reward type, and neither account's
        // coins change.
        game.Wait(10);
        Assert.Equal("Spark Won the duel.", game.Do("MinigameDuelScript.wonPanelStatusText"));
        Assert.Equal(" Your Dragon fainted.", game.Do("MinigameDuelScript.wonPanelCauseDesc"));
        MinigameNotification n = Assert.Single(game.server.minigameNotifications);
        Account rival = rivals.Single(a => a.id == DataStorage.dragonsForMinigamesDatabaseID[0]);
        Assert.Equal((rival.id, 200, 40, "Spark won a duel against Ember."), (n.userId, n.coins, n.crystalAmount, n.description));
        Assert.Equal(new[] { 2, 3, 0, 1 }[DataStorage.crystalWonOnDuelRewardType], n.crystalId);
        Assert.Equal((500, 500), (me.coins, rival.coins));
        // The third profile entry counts this lost duel, but the fourth, which rose with the win
        // above, does not.
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0 }, me.profile);
    }

    [Fact]
    public void WhenTheOpponentsTimerRunsOutThePlayerWinsOnceAndTheDuelStops()
    {
        using Game game = Seed(out Account me, out _, d => { d.powerExp = 10; d.health = 100; });
        me.dragon.powerExp = 10;   // Fireballs of 5 each way: no dragon faints before the opponent's 90 seconds run out
        Enter(game);
        // Fireball is played for up to 40 turns, and the loop stops once the action panel no
        // longer shows.
        for (int turn = 0; turn < 40; turn++)
        {
            UntilPlayersTurn(game);
            if (game.Do("MinigameDuelScript.actionPanel") != "True") break;
            game.Do("MinigameDuelScript.ClickOnDuelMoveItem 0");
        }
        Assert.Equal("Your opponent timer has finished.", game.Do("MinigameDuelScript.wonPanelCauseDesc"));
        // Ember wins once: one duel played and won, and coins of 500 + 100 = 600, a smaller reward
        // than the 200 for a fainted opponent.
        Assert.Equal((1, 1, 600), (DataStorage.duelsPlayedAmount, DataStorage.duelsWonAmount, me.coins));
    }

    /// <summary>
    /// Takes the number before " / " in the health text, for example 112 from "112 / 300".
    /// </summary>
    static int Health(Game game) => int.Parse(game.Do("MinigameDuelScript.playerDragonHealthDisplay").Split(' ')[0]);

    // the next accuracy roll of a move (Random.Range(0, 101)) within these bounds
    static void NextRoll(int min, int max)
    {
        // Tries seeds 0, 1, 2 and so on. For each, it draws the roll, then seeds again with the
        // same value, so the game's next Random.Range(0, 101) repeats that roll. This holds only
        // if no other draw comes before the move's accuracy roll, and the loop ends only when a
        // seed fits.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            int roll = Random.Range(0, 101);
            Random.InitState(seed);
            if (roll >= min && roll <= max) return;
        }
    }

    [Fact]
    public void AMoveHitsWhenItsAccuracyReachesTheRollAndTheOpponentsHealthFallsByItsDamage()
    {
        using Game game = Seed(out Account me, out _);
        me.dragon.duelMoves = "0,1,";
        Enter(game);
        UntilPlayersTurn(game);
        // Fire Breath, move 1, does 80 damage with an accuracy of 80.
        Assert.Contains("[1] <color=#DA7817FF>Dmg : 80</color>", game.Do("MinigameDuelScript.duelMovePowerText"));
        Assert.Contains("[1] <color=#DA7817FF>Acc : 80</color>", game.Do("MinigameDuelScript.duelMoveAccuracyText"));
        // Fire Breath with a roll in these bounds: what the move says, then the opponent's health
        string FireBreath(int min, int max)
        {
            UntilPlayersTurn(game);
            NextRoll(min, max);
            game.Do("MinigameDuelScript.ClickOnDuelMoveItem 1");
            string said = game.Do("MinigameDuelScript.duelInstructionsText");
            game.Wait(3.4f);
            return said + " | " + game.Do("MinigameDuelScript.opponentDragonHealthDisplay");
        }
        // A roll of 81 to 100 is above the accuracy of 80, so the attack fails and Spark keeps
        // 250. The move still costs 20 stamina, from 500 to 480.
        Assert.Equal("Your move \nFire Breath\n<color=#FF0000FF>Attack Failed.</color> | 250 / 250", FireBreath(81, 100));
        Assert.Equal("480 / 500", game.Do("MinigameDuelScript.playerDragonStaminaDisplay"));
        // A roll of 0 to 80 hits, leaving 250 - 80 = 170, which the slider shows as 170 / 250 =
        // 68.
        Assert.Equal("Your move \nFire Breath | 170 / 250", FireBreath(0, 80));
        Assert.Equal("68", game.Do("MinigameDuelScript.opponentDragonHealthSlider"));
    }

    [Fact]
    public void TheOpponentsSandStormHurtsThePlayerOnEachOfItsThreeTurnsAndLowersItsAccuracy()
    {
        using Game game = Seed(out Account me, out _, d => { d.runExp = 50; d.powerExp = 5; d.duelMoves = "0,7,"; });
        // Spark, with runExp 50, moves first and puts up Sand Storm, move 7, before Ember's first
        // turn.
        Enter(game);
        var shown = new List<string>();
        for (int turn = 0; turn < 4; turn++)
        {
            UntilPlayersTurn(game);
            // While the storm lasts, Fireball's accuracy shows 65. After it, the same move shows
            // 85.
            if (turn == 0) Assert.Contains("[0] <color=#FF0000FF>Acc : 65</color>", game.Do("MinigameDuelScript.duelMoveAccuracyText"));
            string effect = game.Do("MinigameDuelScript.ambientEffectDuration");
            int before = Health(game);
            if (turn == 0) Assert.Equal(300, before);   // the storm itself does no damage
            game.Do("MinigameDuelScript.ClickOnDuelMoveItem 0");   // at once, before the storm's damage is drained
            game.Wait(3.2f);
            shown.Add(effect + " " + (before - Health(game)));
        }
        // Each storm turn takes the opponent's power points / 10 times move 7's base damage, cut
        // to a whole number.
        int hurt = (int)(DataStorage.opponentDragonPowerPoints / 10f * DataStorage.dragonDuelMoves[7].BaseDamage);
        // The storm hurts on three turns while its counter goes 3, 2, 1. The fourth shows no
        // effect and no health lost in the measured span.
        Assert.Equal(new[] { "Sand Storm\n3 Turns Left " + hurt, "Sand Storm\n2 Turns Left " + hurt, "Sand Storm\n1 Turns Left " + hurt, "(empty) 0" }, shown);
        Assert.Contains("[0] <color=#DA7817FF>Acc : 85</color>", game.Do("MinigameDuelScript.duelMoveAccuracyText"));
    }

    [Fact]
    public void ThePlayersSnowStormHurtsTheOpponentOnItsOneTurnAndThenEnds()
    {
        using Game game = Seed(out Account me, out _);
        // Level 23, stamina 1500 and power 10 let Ember play Snow Storm, move 14.
        me.dragon.level = 23; me.dragon.stamina = 1500; me.dragon.powerExp = 10; me.dragon.duelMoves = "0,14,";
        Enter(game);
        UntilPlayersTurn(game);
        game.Do("MinigameDuelScript.ClickOnDuelMoveItem 1");
        // The storm lasts one turn. Afterwards the effect is gone and Spark is down from 250 to
        // 206.
        Assert.Equal("Your move \nSnow Storm\nIt will last 1 turns.", game.Do("MinigameDuelScript.duelInstructionsText"));
        game.Wait(1);
        UntilPlayersTurn(game);
        Assert.Equal("(empty)", game.Do("MinigameDuelScript.ambientEffectDuration"));
        Assert.Equal("206 / 250", game.Do("MinigameDuelScript.opponentDragonHealthDisplay"));
    }
}
