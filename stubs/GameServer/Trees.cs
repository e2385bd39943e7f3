// Stand-in for the game's PHP server: the fruit trees on the account's 20 plant places.
public partial class GameServer
{
    // a tree planted: as UpdateTreeInfo, then its type
    string CreateNewTree(Request r)
    {
        if (r.account == null) return "error";
        TreeSlot t = r.account.trees[r.Int("sendData_0")];
        t.type = r.Int("sendData_4");
        t.dead = false;
        return UpdateTreeInfo(r);
    }

    // the place, the seconds to the next fruit, the fruits ready, the seconds alive
    string UpdateTreeInfo(Request r)
    {
        if (r.account == null) return "error";
        TreeSlot t = r.account.trees[r.Int("sendData_0")];
        t.secondsToFruit = r.Int("sendData_1");
        t.fruits = r.Int("sendData_2");
        t.secondsAlive = r.Int("sendData_3");
        return "success";
    }

    // the place of a removed tree, free again
    string DeleteTreeInfo(Request r)
    {
        if (r.account == null) return "error";
        r.account.trees[r.Int("sendData_0")] = new TreeSlot();
        return "success";
    }
}
