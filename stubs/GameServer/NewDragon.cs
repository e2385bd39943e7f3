// Stand-in for the game's PHP server: a new dragon hatched from an egg, and its name.
public partial class GameServer
{
    // the attributes rolled for the egg, in pairs (see DatabaseManager.SaveDragonEggInitialData), and the duel moves
    string SaveDragonEggInitialData(Request r)
    {
        if (r.account == null) return "error";
        int[] v(int field) => System.Array.ConvertAll(Decode(r["sendData_" + field], 2), int.Parse);
        string[] colors = Decode(r["sendData_9"], 2), details = Decode(r["sendData_10"], 2);
        r.account.dragon = new Dragon
        {
            id = NextId(), nature = v(0)[0], gender = v(0)[1], type = v(1)[0], level = v(1)[1], totalExp = v(2)[0], stamina = v(2)[1],
            health = v(3)[0], favoriteFood = v(3)[1], flyLevel = v(4)[0], flyExp = v(4)[1], powerLevel = v(5)[0], powerExp = v(5)[1],
            runLevel = v(6)[0], runExp = v(6)[1], swimLevel = v(7)[0], swimExp = v(7)[1], eggIndex = v(8)[0], eyeIndex = v(8)[1],
            colors = new[] { colors[0], colors[1], details[0], details[1] }, miniGameStage = v(11)[0], stage = v(11)[1],
            duelMoves = Decode(r["sendData_12"], 1)[0]
        };
        return "success";
    }

    // the name and birth date given when the egg hatched
    string UpdateDragonInitialInfo(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        d.name = r["name"];
        d.bornDate = r["bornDate"];
        d.stage = 1;
        d.miniGameStage = 1;
        return "success";
    }
}
