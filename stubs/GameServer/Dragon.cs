// Stand-in for the game's PHP server: the dragon's life while playing.
using System.Globalization;

public partial class GameServer
{
    // energy, hunger and mood as they change: each minute of play, food, a minigame or an emerald purchase
    string UpdateDragonVariables(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        d.energy = r.Int("sendData_0");
        d.hunger = float.Parse(r["sendData_1"], CultureInfo.InvariantCulture);
        d.mood = r.Int("sendData_2");
        return "success";
    }

    // the duel moves the dragon learned, comma separated
    string LoadDragonDuelMoves(Request r) => r.account?.dragon?.duelMoves ?? "error";

    // the dragon's hearts; with the last one gone the dead dragon is kept for the graveyard
    string UpdateDragonLives(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        d.lives = r.Int("sendData_0");
        return d.lives > 0 ? "success" : SaveDragonOnGraveyard(r);
    }

    // sick, injured (1 or 0)
    string UpdateSickStatus(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        d.sick = r["sendData_0"] == "1";
        d.injured = r["sendData_1"] == "1";
        return "success";
    }

    // the player gives the dragon up: it goes, and the next login hatches a new one
    string AbandonDragon(Request r)
    {
        if (r.account == null) return "error";
        r.account.dragon = null;
        return "success";
    }

    // an emerald shortcut (0 coins, 1 energy, 2 hunger, 3 happiness) for that many emeralds, if the player has them;
    // the coins are added here, the dragon's values come after with UpdateDragonVariables
    string PurchaseWithEmeralds(Request r)
    {
        int spend = r.Int("sendData_1");
        if (r.account == null || r.account.emeralds < spend) return "error";
        r.account.emeralds -= spend;
        if (r.Int("sendData_0") == 0) r.account.coins += 1000;
        return "success";
    }
}
