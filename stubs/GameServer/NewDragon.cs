// Stand-in for the game's PHP server: a new dragon hatched from an egg, and its name.
public partial class GameServer
{
    // the attributes rolled for the egg, in pairs (see DatabaseManager.SaveDragonEggInitialData), and the duel moves
    string SaveDragonEggInitialData(Request r)
    {
        if (r.account == null) return "error";
        int[] Pair(int field) => System.Array.ConvertAll(Decode(r["sendData_" + field], 2), int.Parse);
        string[] colors = Decode(r["sendData_9"], 2), details = Decode(r["sendData_10"], 2);
        r.account.dragon = new Dragon
        {
            id = NextId(), nature = Pair(0)[0], gender = Pair(0)[1], type = Pair(1)[0], level = Pair(1)[1], totalExp = Pair(2)[0], stamina = Pair(2)[1],
            health = Pair(3)[0], favoriteFood = Pair(3)[1], flyLevel = Pair(4)[0], flyExp = Pair(4)[1], powerLevel = Pair(5)[0], powerExp = Pair(5)[1],
            runLevel = Pair(6)[0], runExp = Pair(6)[1], swimLevel = Pair(7)[0], swimExp = Pair(7)[1], eggIndex = Pair(8)[0], eyeIndex = Pair(8)[1],
            colors = new[] { colors[0], colors[1], details[0], details[1] }, miniGameStage = Pair(11)[0], stage = Pair(11)[1],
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
