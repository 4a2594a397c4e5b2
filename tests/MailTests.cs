/*
 * Sends mail through Mailer to an SMTP server that stores each delivered message as a file in the
 * new subfolder of MailDir. The tests then read those files back to check recipients, headers,
 * body and attachment.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class MailTests
{
    /// <summary>
    /// The one mail holding this text that the SMTP server kept.
    /// </summary>
    public static string Delivered(string strText)
    {
        // Single throws unless exactly one delivered file holds the text, so each test puts a
        // fresh Guid in its subject.
        return Directory.GetFiles(Path.Combine(ConfigurationManager.AppSettings["MailDir"], "new"))
            .Select(File.ReadAllText).Single(mail => mail.Contains(strText));
    }

    [Fact]
    public void SendMailDeliversToTheValidAddressesWithCcAndAttachment()
    {
        string strSubject = "Full " + Guid.NewGuid();
        string strAttachment = Path.Combine(Path.GetTempPath(), "form-" + Guid.NewGuid() + ".txt");
        File.WriteAllText(strAttachment, "attached form");
        Mailer.SendMail("one@example.com,not an address, Two@Example.com", strSubject, "<b>Form</b>", "cc@example.com",
            "from@example.com", "backend", "backend", "127.0.0.1", "2525", new[] { strAttachment });
        string mail = Delivered("Subject: " + strSubject);
        Assert.Contains("X-RcptTo: one@example.com, Two@Example.com, cc@example.com", mail);
        Assert.Contains("From: from@example.com", mail);
        Assert.Contains("content-type: text/html", mail);
        Assert.Contains("<b>Form</b>", mail);
        Assert.Contains("filename=" + Path.GetFileName(strAttachment), mail);
        // The attachment travels base64-encoded, so its text is compared in that form.
        Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("attached form")), mail);
    }

    [Fact]
    public void TheShortSendMailTakesTheConfiguredSettings()
    {
        string strSubject = "Short " + Guid.NewGuid();
        Mailer.SendMail("three@example.com", strSubject, "<p>Hello</p>");
        string mail = Delivered("Subject: " + strSubject);
        // The short overload takes its sender from configuration.
        Assert.Contains("X-MailFrom: backend@example.com", mail);
        Assert.Contains("X-RcptTo: three@example.com", mail);
        Assert.Contains("<p>Hello</p>", mail);
    }
}
