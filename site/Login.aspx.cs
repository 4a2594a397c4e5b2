/*
 * Signs a user in. The UserLogin procedure checks the name and password, its three result sets
 * fill the session-backed CurrentUser, and the page then redirects.
 */
using System;
using System.Data;
using AlravanMVP.General;

/// <summary>
/// The sign-in page: fills CurrentUser from the UserLogin procedure.
/// </summary>
public partial class LoginPage : BasePage
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        RequireLogin = false;
    }

    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        DataSet dsUser = null;
        DAL.RunProc("UserLogin", new IDbDataParameter[] {
            DAL.MakeInParams("@LoginName", SqlDbType.NVarChar, 50, txtUserName.Text),
            DAL.MakeInParams("@LoginPassword", SqlDbType.NVarChar, 50, txtPassword.Text) }, ref dsUser);
        // No row means the sign-in failed: the message is shown and nothing is stored.
        if (dsUser.Tables[0].Rows.Count == 0)
        {
            DisplayMessageBox("The user name or password isn't right.");
            return;
        }
        CurrentUser.UserId = Convert.ToInt32(dsUser.Tables[0].Rows[0]["UserId"]);
        CurrentUser.UserEmailID = dsUser.Tables[0].Rows[0]["UserEmailID"].ToString();
        CurrentUser.MenuDataTable = dsUser.Tables[1];
        CurrentUser.UserRightsData = dsUser.Tables[2];
        // Response.Redirect given only a URL ends the response, so the home-page redirect below
        // runs only when LoginRedirect is empty.
        if (LoginRedirect != "")
        {
            Response.Redirect(LoginRedirect);
        }
        RedirectToHomePage();
    }
}
