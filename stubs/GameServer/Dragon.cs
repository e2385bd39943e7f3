// Stand-in for the game's PHP server: the dragon's life while playing.
using System.Globalization;

public partial class GameServer
{
    // energy, hunger and mood after food, a minigame or an emerald purchase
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
}
