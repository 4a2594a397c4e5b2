/*
 * Sends HTML mail over SMTP and can render one of the site's pages into an HTML string to use as a
 * mail body. The two shorter SendMail overloads fill in defaults and hand off to the full
 * overload, which builds, sends and disposes the message. SendPageAsMail runs inside the current
 * request, so it needs an active HttpContext.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Net;
using System.Net.Configuration;
using System.Configuration;

public class Mailer
{
    /// <summary>
    /// Send Mail
    /// </summary>
    /// <param name="toMail"></param>
    /// <param name="strSubject"></param>
    /// <param name="strHtml"></param>
    public static void SendMail(string toMail, string strSubject, string strHtml)
    {
        // Reads the smtp settings from the application configuration, so the sender, login, host
        // and port all come from there, and no CC is sent.
        SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
        SendMail(toMail, strSubject, strHtml, "", smtp.From, smtp.Network.UserName, smtp.Network.Password,
            smtp.Network.Host, smtp.Network.Port.ToString());
    }
    public static void SendMail(string toMail, string strSubject, string strHtml, string strCC,
                string FromMail, string MailUser, string Password,
                string MailServer, string Port)
    {
        // Passing null for attachments makes the full overload skip its attachment loop.
        SendMail(toMail, strSubject, strHtml, strCC,
            FromMail, MailUser, Password,
            MailServer, Port, null);
    }
    /// <summary>
    /// Send Mail
    /// </summary>
    /// <param name="toMail"></param>
    /// <param name="strSubject"></param>
    /// <param name="strHtml"></param>
    /// <param name="strCC"></param>
    /// <param name="FromMail"></param>
    /// <param name="MailUser"></param>
    /// <param name="Password"></param>
    /// <param name="MailServer"></param>
    /// <param name="Port"></param>
    public static void SendMail(string toMail, string strSubject, string strHtml, string strCC,
                string FromMail, string MailUser, string Password,
                string MailServer, string Port, string[] AttachFiles)
    {
        string strCCTo = "";
        MailMessage mail = new MailMessage();
        SmtpClient SmtpServer = new SmtpClient(MailServer);
        SmtpServer.UseDefaultCredentials = false;
        SmtpServer.Credentials = new NetworkCredential(MailUser, Password);
        // Convert.ToInt32 throws FormatException on a non-numeric port string, before anything is
        // sent.
        SmtpServer.Port = Convert.ToInt32(Port);
        mail.From = new MailAddress(FromMail);

        if (strCCTo != "")
        {
            mail.To.Add(new MailAddress(strCCTo));
        }
        if (toMail != "")
        {
            foreach (string objMailID in toMail.Split(','))
            {
                if (Regex.IsMatch(objMailID.Trim(), "\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", RegexOptions.IgnoreCase))
                    mail.To.Add(new MailAddress(objMailID.Trim()));

            }
        }
        if (AttachFiles!=null && AttachFiles.Length>0)
        {
            foreach (string objFilePath in AttachFiles)
	        {
                // Each entry is a file path, and Attachment opens that file.
                mail.Attachments.Add(new Attachment(objFilePath));
    	    }
        }

        if (!string.IsNullOrEmpty(strCC))
        {
            // Unlike the To list, CC entries are neither trimmed nor pattern-checked, so
            // MailAddress throws on a malformed one.
            foreach (string objMailID in strCC.Split(','))
            {
                mail.CC.Add(new MailAddress(objMailID));
            }
        }
        mail.Subject = strSubject;
        Literal objHtml = new Literal();
        objHtml.Text = strHtml;
        mail.Body = objHtml.Text;
        mail.IsBodyHtml = true;
        try
        {
            SmtpServer.Send(mail);
        }
        finally
        {
            // Disposal runs even when Send throws, and the exception still reaches the caller.
            mail.Dispose();
            SmtpServer.Dispose();
        }
    }

    public static string SendPageAsMail(string strQueryString)
    {
        HttpContext vContext = HttpContext.Current;
        System.IO.StringWriter vStringWriter = new System.IO.StringWriter();
        // Runs the page and writes its rendered output into the writer; with ApplicationPath
        // "/app" and "Ui/Pages/X.aspx?FormNo=5" the path becomes "/app/Ui/Pages/X.aspx?FormNo=5".
        vContext.Server.Execute(vContext.Request.ApplicationPath + "/" + strQueryString, vStringWriter);
        return vStringWriter.ToString();
    }
}
