// Stand-in for the game's PHP server: the leaderboards, ranked from the accounts' dragons and profile counters.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    // by search value 0 level, 1 run, 2 swim, 3 fly, 4 power: a dragon's level and points
    static readonly Func<Dragon, (int level, int points)>[] DragonScores =
    {
        d => (d.level, d.totalExp), d => (d.runLevel, d.runExp), d => (d.swimLevel, d.swimExp), d => (d.flyLevel, d.flyExp), d => (d.powerLevel, d.powerExp)
    };

    List<Account> DragonRanking(int search) => accounts.Where(a => a.dragon != null && a.dragon.name.Length > 0)
        .OrderByDescending(a => DragonScores[search](a.dragon).level).ThenByDescending(a => DragonScores[search](a.dragon).points).ToList();

    // by search value 5 minigames played, 6 won, 7 duels played, 8 won, 9 coins used, 10 emeralds used
    List<Account> UserRanking(int search) => accounts.OrderByDescending(a => a.profile[search - 5]).ToList();

    // the top ten: dragon name, username, level, points; each record ended by ' ("none" for none)
    string LoadDragonHighscore(Request r)
    {
        int search = r.Int("sendData");
        return Records(DragonRanking(search).Take(10).Select(a =>
            Join(new object[] { a.dragon.name, a.username, DragonScores[search](a.dragon).level, DragonScores[search](a.dragon).points })));
    }

    // the top ten: username, amount; each record ended by '
    string LoadUserHighscores(Request r)
    {
        int search = r.Int("sendData");
        return Records(UserRanking(search).Take(10).Select(a => a.username + "," + a.profile[search - 5]));
    }

    static string Records(IEnumerable<string> records)
    {
        string all = string.Concat(records.Select(x => x + "'"));
        return all.Length > 0 ? all : "none";
    }

    // the player's place in those rankings
    string GetPlayerScoreOnHighscore(Request r) =>
        r.account?.dragon == null ? "error" : (DragonRanking(r.Int("sendData")).IndexOf(r.account) + 1).ToString();

    string GetPlayerUserScoreOnHighscore(Request r) =>
        r.account == null ? "error" : (UserRanking(r.Int("sendData")).IndexOf(r.account) + 1).ToString();
}
