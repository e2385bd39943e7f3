/*
 * Checks the leaderboards as drawn. Accounts are seeded with chosen levels or coins, the panel is
 * opened, and the Text arrays on the Leaderboards component are read in order. The logged-in
 * player's entries are wrapped in the colour tag held by Own. A separate self-player row appears
 * when the player ranks outside the listed entries and stays hidden when they are listed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
    /// <summary>
    /// Format for the current player's own entries, applied to both the name and the value.
    /// </summary>
    const string Own = "<color=#FFCC00FF>{0}</color>";

    /// <summary>
    /// Turns the Text components into their strings so that whole columns can be compared as
    /// sequences.
    /// </summary>
    static string[] Shown(Text[] texts) => texts.Select(t => t.text).ToArray();

    [Fact]
    public void TheDragonBoardsRankByLevelOrSkillAndAPlayerOutsideTheTopTenSeesTheirPlace()
    {
        using var game = new Game();
        // Eleven players: level rises with i (10 to 20) while run level falls (20 to 10), so the
        // two boards rank them in opposite orders.
        for (int i = 0; i < 11; i++)
        {
            Account a = game.SeedAccount("player" + i);
            a.dragon.name = "Dragon" + i;
            a.dragon.level = 10 + i;
            a.dragon.runLevel = 20 - i;
        }
        game.LogInAndLoad("player0");
        game.Do("MainSceneUI.EnableLeaderboardPanel");
        game.Wait(1);
        Leaderboards board = Object.FindObjectOfType<Leaderboards>();
        // The level board lists player10 down to player1. player0, at level 10, is eleventh and
        // shows only in the self row, at place 11.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "player" + (11 - i)), Shown(board.dragonLevelUsername));
        Assert.Equal(new[] { "Dragon10", "20" }, new[] { board.dragonLevelDragonName[0].text, board.dragonLevelSkillLevel[0].text });
        Assert.Equal("True", game.Do("Leaderboards.dragonLevelSelfplayerGO"));
        Assert.Equal("11", game.Do("Leaderboards.dragonLevelSelfplayerPlace"));
        Assert.Equal("10", game.Do("Leaderboards.dragonLevelSelfplayerSkillLevel"));

        // Category 1 is the run board. player0's run level of 20 puts them first, highlighted, and
        // the self row is hidden.
        game.Do("Leaderboards.ClickChangeLeaderboardCategory 1");
        game.Wait(1);
        Assert.Equal("Run", game.Do("Leaderboards.skillLevelTitle"));
        Assert.Equal(new[] { string.Format(Own, "player0"), "player1" }, Shown(board.dragonLevelUsername).Take(2));
        Assert.Equal(string.Format(Own, "20"), board.dragonLevelSkillLevel[0].text);
        Assert.Equal("False", game.Do("Leaderboards.dragonLevelSelfplayerGO"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheCoinsUsedBoardRanksPlayersByTheCoinsSpentInTheStore()
    {
        using var game = new Game();
        game.SeedAccount("ember");
        // profile[4] holds the coins used. The current player spends 200 in the store, which lands
        // them between 300 and 100.
        game.SeedAccount("cinder").profile[4] = 300;
        game.SeedAccount("blaze").profile[4] = 100;
        game.LogInAndLoad("ember");
        game.Do("StoresPanel.EnableStorePanel");
        game.Do("StoresPanel.ChangeStoreCategoryPanel 1");
        game.Do("StoresPanel.SelectItemOnStore 8");   // a Big Run Crystal, 200 coins
        game.Do("StoresPanel.ClickOnBuySelectedItem");
        game.Wait(1);
        game.Do("MainSceneUI.EnableLeaderboardPanel");
        game.Wait(1);
        game.Do("Leaderboards.ChangeUserProfileLeaderboardCategory 9");
        game.Wait(1);
        Leaderboards board = Object.FindObjectOfType<Leaderboards>();
        Assert.Equal("Coins Used", game.Do("Leaderboards.userLeaderboardTitle"));
        // Only three accounts exist, so the fourth row is blank.
        Assert.Equal(new[] { "cinder", string.Format(Own, "ember"), "blaze", "" }, Shown(board.userUsername).Take(4));
        Assert.Equal(new[] { "300", string.Format(Own, "200"), "100", "" }, Shown(board.userLeaderboardAmountPoints).Take(4));
        Assert.Equal("False", game.Do("Leaderboards.userSelfplayerGO"));
        Assert.Empty(Engine.errors);
    }
}
