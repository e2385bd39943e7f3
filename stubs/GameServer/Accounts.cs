// Stand-in for the game's PHP server: the game version, accounts, login and the session.
using System;
using System.Globalization;
using System.Linq;

public partial class GameServer
{
    // the current version of the game and where the Windows build is downloaded: "version,link"
    string LoadActualGameVersion(Request r) => version + "," + Url + "/Download/DragonRaiser-" + version + ".zip";

    string RegisterAccount(Request r)
    {
        if (accounts.Any(a => a.username == r["username"])) return "username already exists";
        if (accounts.Any(a => a.email == r["email"])) return "email with another account";
        var account = new Account { id = accounts.Count + 1, username = r["username"], password = r["password"], email = r["email"], crateDate = Now.AddDays(-1) };
        accounts.Add(account);
        return account.id.ToString();
    }

    // id, now, coins, emeralds, session seen (0 = never), last session activity, last save (or never_logged),
    // daily crate date, tutorial step
    string LoginAccount(Request r)
    {
        Account a = accounts.FirstOrDefault(x => x.username == r["username"] && x.password == r["password"]);
        if (a == null) return "fail";
        string seen = a.lastActivity?.ToString(DateFormat, CultureInfo.InvariantCulture);
        return Join(new object[] { a.id, NowText, a.coins, a.emeralds, seen == null ? "0" : "1", seen ?? NowText,
            seen ?? "never_logged", a.crateDate.ToString(DateFormat, CultureInfo.InvariantCulture), a.tutorialStep });
    }

    // the session key that the client made after login, for this user; answers the server's time
    string CreateRandomKey(Request r)
    {
        Account a = accounts.FirstOrDefault(x => x.id.ToString() == r["sendData_0"] && x.username == r["sendData_1"]);
        if (a == null || r["sendData_2"].Length == 0) return "error";
        a.sessionKey = r["sendData_2"];
        a.lastActivity = Now;
        return NowText;
    }

    string UpdateLastAccountSessionActivity(Request r) => r.account == null ? "error" : "success";
}
