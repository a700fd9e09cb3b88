/*
 * Sends two kinds of plain-text mail over SMTP on port 25, reading the host, user name and
 * password from the application settings. Each static helper builds an instance with the
 * constructor that fills the fields its send method reads. The web-form constructor sets title,
 * message and sender, and the password constructor sets recipient, user name and password. Both
 * send methods return false on any exception, including a malformed address, and dispose the
 * message and client in finally.
 */
using System;
using System.Web;
using System.Net;
using System.Net.Mail;

public class SmtpProvider
{
    private string toemail = "";

    private string username = "";
    private string password = "";

    private string title = "";
    private string strMessage = "";

    private string fromName = "";
    private string fromEmail = "";
    
    public SmtpProvider(string _email_to, string _username, string _password)
    {
        toemail = _email_to;
        username = _username;
        password = _password;
    }

    public SmtpProvider(string title, string strMessage, string fromName, string fromEmail)
    {
        this.title = title;
        this.strMessage = strMessage;
        this.fromName = fromName;
        this.fromEmail = fromEmail;
    }

    public static bool SendEmailMessage(string title, string strMessage, string fromName, string fromEmail)
    {
        SmtpProvider myProvider = new SmtpProvider(title, strMessage, fromName, fromEmail);
        return myProvider.SendWebFormMessage();
    }

    public static bool SendPassword(string email, string user, string pass)
    {
        SmtpProvider myProvider = new SmtpProvider(email, user, pass);
        return myProvider.SendPasswordMessage();
    }

    private bool SendWebFormMessage()
    {
        SmtpClient client = new SmtpClient();
        MailMessage objEmail = new MailMessage();
        bool bReturn = false;

        try
        {
            // ReadFromDbOrCache needs a current HTTP request, so this only works while a request
            // is being handled.
            client.Credentials = new System.Net.NetworkCredential(AppSettingsProvider.ReadFromDbOrCache("SmtpUserName"),
                                    AppSettingsProvider.ReadFromDbOrCache("SmtpPassword"));
            
            client.Host = AppSettingsProvider.ReadFromDbOrCache("SmtpHost");
            client.Port = 25;


            // fromEmail is both the sender and a line of the body. An empty or malformed value
            // makes MailAddress throw, and the method returns false.
            objEmail.From = new System.Net.Mail.MailAddress(fromEmail);
            // The recipient is the ToEmailFromWebForm setting; if it is empty, To.Add throws and
            // the method returns false.
            objEmail.To.Add(AppSettingsProvider.ToEmailFromWebForm);
            objEmail.Subject = title;
            objEmail.IsBodyHtml = false;
            // The body is a line naming the sender, a line with the sender's address, three
            // newlines, and then the message.
            objEmail.Body = "From: " + fromName + "\nEmail: " + fromEmail + "\n\n\n" + strMessage;
            client.Send(objEmail);

            bReturn = true;
        }
        catch (Exception)
        {
        }
        finally
        {
            objEmail.Dispose();
            client.Dispose();
        }

        return bReturn;
    }


    private bool SendPasswordMessage()
    {

        SmtpClient client = new SmtpClient();
        MailMessage objEmail = new MailMessage();
        bool bReturn = false;

        try
        {
            client.Credentials = new System.Net.NetworkCredential(AppSettingsProvider.ReadFromDbOrCache("SmtpUserName"),
                                    AppSettingsProvider.ReadFromDbOrCache("SmtpPassword"));

            client.Host = AppSettingsProvider.ReadFromDbOrCache("SmtpHost");
            client.Port = 25;


            objEmail.To.Add(toemail);
            objEmail.Subject = "Your password";
            // The sender comes from the FromEmailAddress setting, which has no typed property in
            // AppSettingsProvider. An empty value makes MailAddress throw, and the method returns
            // false.
            objEmail.From = new System.Net.Mail.MailAddress(AppSettingsProvider.ReadFromDbOrCache("FromEmailAddress"));
            objEmail.IsBodyHtml = false;
            // Greets the user by name, lists the user name and password, and ends with the
            // FromWebAddress setting.
            objEmail.Body = "Dear " + username + ", " +
                            "\n\nYour username: " + username +
                            "\nYour password: " + password +
                            "\n\n" + AppSettingsProvider.FromWebAddress;
            client.Send(objEmail);

            bReturn = true;
        }
        catch (Exception)
        {
        }
        finally
        {
            objEmail.Dispose();
            client.Dispose();
        }

        return bReturn;
    }

}
