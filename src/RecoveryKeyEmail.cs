using System.Net.Mail;
using UnityEngine;

//e-mails the password recovery code to the account's e-mail when the splash screen asks for it
public class RecoveryKeyEmail : MonoBehaviour
{
    public static bool sendRecoveryEmail;

    //MAIL SERVER---------
    public string smtpHost;
    public int smtpPort = 25;
    public string senderEmail;

    void Update()
    {
        if (sendRecoveryEmail == true)
        {
            // Cleared before sending, so each request sends one mail, and a failing send is not
            // retried every frame.
            sendRecoveryEmail = false;
            SendRecoveryKey();
        }
    }

    void SendRecoveryKey()
    {
        MailMessage mail = new MailMessage(senderEmail, DataStorage.userEmail);
        mail.Subject = "Dragon Raiser password recovery";
        mail.Body = "Your recovery code is " + DataStorage.recoveryKey;

        using (SmtpClient smtpServer = new SmtpClient(smtpHost, smtpPort))
        {
            // SmtpClient then asks for STARTTLS before sending the mail.
            smtpServer.EnableSsl = true;
            smtpServer.Send(mail);
        }
        Debug.Log("RECOVERY EMAIL SENT TO " + DataStorage.userEmail);
    }
}
