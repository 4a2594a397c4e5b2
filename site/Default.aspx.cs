/*
 * The home page's answers to the master page's toolbar. Every handler returns true, which lets the
 * master page switch the form to the clicked button's mode. Save also mails the form and then
 * leaves the page.
 */
using System;
using System.Configuration;
using System.Net.Configuration;
using DBTransaction;
using MVPClassLib.Views;

/// <summary>
/// The home page: a form whose Save mails it to the signed-in user.
/// </summary>
public partial class DefaultPage : BasePage, IButtonEvents, IView
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FormName = "Service Form";
        }
    }

    public void ClearVariables()
    {
        strSrchCompanyName = "";
        txtCompanyName.Text = "";
    }

    public bool AddButtonClicked()
    {
        return true;
    }

    public bool EditButtonClicked()
    {
        return true;
    }

    public bool DeleteButtonClicked()
    {
        return true;
    }

    public bool SaveButtonClicked()
    {
        // GetSection gives null when the mailSettings section is missing, and reading smtp.From
        // then throws. The settings are all copied into the page's mail properties before SendMail
        // is called.
        SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
        MailFromAddress = smtp.From;
        MailServer = smtp.Network.Host;
        MailPort = smtp.Network.Port.ToString();
        MailUserName = smtp.Network.UserName;
        MailPass = smtp.Network.Password;
        SendMail();
        RedirectToServiceConfirmationPage();
        return true;
    }

    public bool CancelButtonClicked()
    {
        return true;
    }
}
