// Stand-in for the game's PHP server: password recovery by the code that the game e-mails (through the mail
// receiver) to the account's e-mail.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>The mail server that the recovery e-mail goes through.</summary>
    public readonly MailReceiver mail = new MailReceiver();
    // the letter form of the last recovery code of each account
    readonly Dictionary<Account, string> recoveryKeys = new Dictionary<Account, string>();
    // each digit's two letters: 0 h|p, 1 x|k, 2 m|e, 3 r|g, 4 l|a, 5 w|d, 6 c|i, 7 y|b, 8 n|f, 9 q|j
    const string RecoveryLetters = "hpxkmerglawdciybnfqj";

    // sendData_0 e-mail, sendData_1 the code's letter form
    string SendRecoveryKeyToAnAccount(Request r)
    {
        Account a = accounts.FirstOrDefault(x => x.email == r["sendData_0"]);
        if (a == null) return "error";
        recoveryKeys[a] = r["sendData_1"];
        return "success";
    }

    // sendData_0 e-mail, sendData_1 the plain code
    string VerifyRecoveryKeyCode(Request r) => RecoveringAccount(r) == null ? "error" : "success";

    // sendData_0 e-mail, sendData_1 the plain code, sendData_2 the new password
    string UpdateNewPassword(Request r)
    {
        Account a = RecoveringAccount(r);
        if (a == null) return "error";
        a.password = r["sendData_2"];
        return "success";
    }

    // the account of the e-mail whose kept letter form decodes to the plain code
    Account RecoveringAccount(Request r)
    {
        Account a = accounts.FirstOrDefault(x => x.email == r["sendData_0"]);
        string code = r["sendData_1"];
        if (a == null || !recoveryKeys.TryGetValue(a, out string letters) || letters.Length != code.Length) return null;
        for (int i = 0; i < code.Length; i++)
            if (RecoveryLetters.IndexOf(letters[i]) < 0 || RecoveryLetters.IndexOf(letters[i]) / 2 != code[i] - '0') return null;
        return a;
    }
}
