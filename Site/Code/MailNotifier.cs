/*
 * Sends plain-text mail over SMTP on port 25, with the host and credentials read from AppConfig
 * cached settings. Each static entry point builds an instance through the constructor that fills
 * its own fields, then calls the matching private sender. One sender relays a contact notification
 * to a configured recipient, and the other sends an account message to the given address. Both
 * senders return true only if Send completes. Any exception is caught and gives false, and the
 * message and client are disposed either way.
 */
using System;
using System.Web;
using System.Net;
using System.Net.Mail;

public class MailNotifier
{
	string email_to = "";
	string username = "";
	string password = "";

	string title = "";
	string strMessage = "";
	string fromName = "";
	string fromEmail = "";

	/// <summary>
	/// Fills only the account fields, so the notification fields keep their empty defaults.
	/// </summary>
	public MailNotifier( string _email_to, string _username, string _password)
	{
		email_to	= _email_to;
		username	= _username;
		password	= _password;
	}

	/// <summary>
	/// Fills only the notification fields, so the account fields stay empty on this instance.
	/// </summary>
	public MailNotifier(string title, string strMessage, string fromName, string fromEmail)
	{
		this.title			= title;
		this.strMessage		= strMessage;
		this.fromName		= fromName;
		this.fromEmail		= fromEmail;
	}

	public static bool SendNotification(string title, string strMessage, string fromName, string fromEmail)
	{
		MailNotifier send = new MailNotifier(title, strMessage, fromName, fromEmail);
		return send.SendEmail();
	}

	public static bool SendAccountEmail(string email_to, string username, string password)
	{
		MailNotifier send = new MailNotifier(email_to, username, password);
		return send.SendPasswordMessage();
	}

	private bool SendEmail()
	{
		System.Net.Mail.SmtpClient mailClient = new System.Net.Mail.SmtpClient();
		System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
		bool ret = false;
		try{
			mailClient.Credentials	= new NetworkCredential(AppConfig.GetCachedSetting("MailUser"),	AppConfig.GetCachedSetting("MailPassword"));
			mailClient.Host			= AppConfig.GetCachedSetting("MailHost");
			mailClient.Port			= 25;

			// Specify the email message parameters:
			message.From			= new System.Net.Mail.MailAddress(fromEmail);
			// The recipient comes from configuration, not from the caller. fromEmail is used as
			// the sender and is repeated in the body, so the user's address stays visible.
			message.To.Add(AppConfig.CachedSetting07);
			message.Subject			= title;
			message.IsBodyHtml		= false;
			message.Body = "Message From: " + fromName + "\r\n" +
				"User email: " + fromEmail + "\r\n" +
				"-------------------------------------------------------------\r\n\r\n" +
				strMessage;
					
			mailClient.Send(message);
			ret = true;
		}
		catch(Exception ex)
		{
			ex.ToString();
		}
		finally
		{
			message.Dispose();
			mailClient.Dispose();
		}

		return ret;
	}

	private bool SendPasswordMessage()
	{
		System.Net.Mail.SmtpClient mailClient = new System.Net.Mail.SmtpClient();
		System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
		bool ret = false;
		try{
			mailClient.Credentials = new NetworkCredential(AppConfig.GetCachedSetting("MailUser"), AppConfig.GetCachedSetting("MailPassword"));
			mailClient.Host	= AppConfig.GetCachedSetting("MailHost");
			mailClient.Port = 25;

			// Specify the email message parameters:
			message.To.Add(email_to);
			message.Subject = "Study Partner 272";
			// The sender is the configured notification address.
			message.From = new System.Net.Mail.MailAddress(AppConfig.GetCachedSetting("mailNotification"));
			message.IsBodyHtml = false;
			message.Body = "Hello, \n Your 272 Reporting Mail User name is: " + username + "\n\n Here is your password reminder so that you can access your study at http://www.study-portal.example/ with the user name, " + username + " and your password, " + password + ". \n " + AppConfig.CachedSetting08;
			mailClient.Send(message);
			ret = true;
		}
		catch(Exception ex)
		{
			ex.ToString();
		}
		finally
		{
			message.Dispose();
			mailClient.Dispose();
		}
		return ret;
	}
}
