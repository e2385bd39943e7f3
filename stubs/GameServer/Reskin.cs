// Stand-in for the game's PHP server: a re-skinned dragon's colours and eyes.
public partial class GameServer
{
    string UpdateDragonNewSkin(Request r)
    {
        Dragon d = r.account?.dragon;
        if (d == null) return "error";
        d.colors = new[] { r["sendData_0"], r["sendData_1"], r["sendData_2"], r["sendData_3"] };
        d.eyeIndex = r.Int("sendData_4");
        return "success";
    }
}
