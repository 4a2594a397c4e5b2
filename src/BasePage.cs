using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using MVPClassLib.General;
using MVPClassLib.Views;


using System.IO;
using System.Text;
using System.Configuration;
using System.Web.UI.WebControls.WebParts;
using AlravanMVP.General;

public class BasePage : System.Web.UI.Page
{
    public CommonFunctions objComm;
    public AdminCommonFunctions objACF;

    public enum FormMode
    {
        Add,
        Edit,
        Delete,
        View,
        Print,
        Audit,
        Audit1,
        Browse
    }
    public DataAccess DAL = new DataAccess("DBServer", "DBCredential");
    public BasePage() : base()
    {
    }
    #region Properties

    /// <summary>
    /// Returns the name of the currently running file.
    /// </summary>
    public string CurrentFileName
    {
        get
        {
            return Path.GetFileName(Request.Path);
        }
    }
    /// <summary>
    /// Returns or sets the HeaderText caption for this form.
    /// It uses the ViewState as its backing store.
    /// </summary>
    public string HeaderText
    {
        get
        {
            object objValue = ViewState["HeaderText"];
            if (objValue == null)
            {
                ViewState["HeaderText"] = "";
            }
            return ViewState["HeaderText"].ToString();
        }
        set
        {
            ViewState["HeaderText"] = value;
        }
    }

    /// <summary>
    /// Returns or sets the name of the page that called the current page.
    /// It is used to pass control back to the previous page without losing
    /// the original call, for example when a nested lookup page is called to
    /// search purposes. If nothing is passed, the current page calls itself.
    /// It uses the ViewState as its backing store.
    /// </summary>
    public string CalledBy
    {
        get
        {
            object objValue = ViewState["CalledBy"];
            if (objValue == null)
            {
                ViewState["CalledBy"] = "";
            }
            return ViewState["CalledBy"].ToString();
        }
        set
        {
            ViewState["CalledBy"] = value;
        }
    }

    /// <summary>
    /// Returns or sets the currently logged in user from the current object.
    /// </summary>
    public int UserId
    {
        get
        {
            // The value always comes from CurrentUser, and the setter discards assignments.
            return CurrentUser.UserId;
        }
        set
        {
        }
    }

    /// <summary>
    /// Returns or sets the current form mode. It uses the ViewState as its
    /// backing store.
    /// </summary>
    public FormMode frmMode {
        get
        {
            object objValue = ViewState["frmMode"];
            if (objValue == null)
            {
                // The default is Browse, and it is written back to ViewState.
                ViewState["frmMode"] = FormMode.Browse;
            }
            return (FormMode)ViewState["frmMode"] ;
        }
        set
        {
            ViewState["frmMode"] = value;
            // Assigning the mode refreshes the toolbar at once. The store must come first, because
            // EnableDisableButton reads frmMode.
            EnableDisableButton();
        }
    }

    /// <summary>
    /// Returns or sets the LoginRedirect.
    /// It uses the StateManager as its object witch is implemented as session state.
    /// </summary>
    public string LoginRedirect
    {
        get
        {
            // An empty entry is created first so that ToString on the session value cannot fail.
            if (!StateManager.Exist("LoginRedirect"))
            {
                Session["LoginRedirect"] = "";
            }
            return Session["LoginRedirect"].ToString();
        }
        set
        {
            Session["LoginRedirect"] = value;
        }
    }

    /// <summary>
    /// Returns or sets whether the page requires authentication or not by looking at 
    /// the web.config for authentication. It uses the ViewState as its backing store.
    /// </summary>
    public bool RequireLogin
    {
        get
        {
            object objValue = ViewState["bolRequireLogin"];
            if (objValue == null)
            {
                // Login is required unless RequireLogin is set to false before InitComplete, where
                // CheckRequired reads it.
                ViewState["bolRequireLogin"] = true;
            }
            return (bool)ViewState["bolRequireLogin"];
        }
        set
        {
            ViewState["bolRequireLogin"] = value;
        }
    }

    /// <summary>
    /// Returns or sets the FormId which is an id used for this form. This FormID is usually
    /// used to record version history records and uses the RecordId property. Sub classes
    /// usually override this property to provide a formId that is representative of the actual
    /// table being worked on. It uses the ViewState as it's backing store.
    /// </summary>
    public int FormId
    {
        get
        {
            // This class reads the query key "FormNo", not "FormId". SendMail and
            // RedirectToServiceConfirmationPage build their links with FormNo, so these names must
            // stay the same.
            if (Request.QueryString["FormNo"] != null)
            {
                ViewState["FormId"] = Request.QueryString["FormNo"];
            }
            else if (ViewState["FormId"] == null)
            {
                ViewState["FormId"] = -1;
            }
            return Util.String2Int(ViewState["FormId"].ToString());
        }
        set
        {
            ViewState["FormId"] = value;
        }
    }


    ///<summary>
    ///Sets/gets the Menu Category of the current page. Could be used for header display
    ///purposes. It is mapped to it's corresponding FormId in the table.
    ///</summary>
    public int CategoryId
    {
        get
        {
            if (Request.QueryString["CategoryId"] != null)
            {
                ViewState["CategoryId"] = Request.QueryString["CategoryId"];
            }
            else if (ViewState["CategoryId"] == null)
            {
                ViewState["CategoryId"] = -1;
            }
            return Util.String2Int(ViewState["CategoryId"].ToString());
        }
        set
        {
            ViewState["CategoryId"] = value;
        }
    }


    /// <summary>
    /// Returns or sets the FormName. You can even use a FormName which is the same
    /// as a database table name. Used normally for version control and other activity.
    /// It uses the ViewState as its backing store.
    /// </summary>
    public string FormName
    {
        get
        {
            object objValue = ViewState["FormName"];
            if (objValue == null)
            {
                ViewState["FormName"] = "Error";
            }
            return ViewState["FormName"].ToString() ;
        }
        set
        {
            ViewState["FormName"] = value;
        }
    }
    
    /// <summary>
    /// Returns or sets the FormPrefix which is an alphanumeric Prefix used as a
    /// prefix for the FormID. It normally resembles the name of the table this class
    /// uses as it's primary table. It looks something like this normally, depending on
    /// your own table schemas etc.
    /// Users : U
    /// BTObjects : BO
    /// ITObjects : ITO
    /// Clients : C
    /// etc
    /// It does not have to exactly match with the table name. It uses the ViewState as
    /// it's backing store.
    /// </summary>
    public string FormPrefix
    {
        get
        {
            object objValue = ViewState["FormPrefix"];
            if (objValue == null)
            {
                ViewState["FormPrefix"] = "";
            }
            return ViewState["FormPrefix"].ToString();
        }
        set
        {
            ViewState["FormPrefix"] = value;
        }
    }

    /// <summary>
    /// Returns or sets the PageID of the currently running page.
    /// It uses the ViewState as its backing store.
    /// </summary>
    public int MenuId
    {
        get
        {
            // MenuId is stored under the ViewState key "PageID". Page_LoadComplete sets it from
            // the menu row, and it defaults to -1.
            object obj = ViewState["PageID"];
            if (obj == null)
            {
                ViewState["PageID"] = -1;
            }
            return Util.String2Int(ViewState["PageID"].ToString());
        }
        set
        {
            ViewState["PageID"] = value;
        }
    }


    /// <summary>
    /// Returns or sets UserControlName
    /// </summary>
    //Ex:List1.ascx
    /// <returns>UserControlName</returns>
    public string UserControlName
    {
        get
        {
            if (ViewState["UserControlName"] == null)
            {
                ViewState["UserControlName"] = "";
            }
            return ViewState["UserControlName"].ToString();
        }
        set
        {
            ViewState["UserControlName"] = value;
        }
    }

    #region Mail Properties

    /// <summary>
    /// Returns or sets MailFromAddress
    /// </summary>
    /// <returns>MailFromAddress</returns>
    public string MailFromAddress
    {
        get
        {
            if (ViewState["MailFromAddress"] == null)
            {
                ViewState["MailFromAddress"] = "";
            }
            return ViewState["MailFromAddress"].ToString();
        }
        set
        {
            ViewState["MailFromAddress"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailCCAddress
    /// </summary>
    /// <returns>MailCCAddress</returns>
    public string MailCCAddress
    {
        get
        {
            if (ViewState["MailCCAddress"] == null)
            {
                ViewState["MailCCAddress"] = "";
            }
            return ViewState["MailCCAddress"].ToString();
        }
        set
        {
            ViewState["MailCCAddress"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailBCCAddress
    /// </summary>
    /// <returns>MailBCCAddress</returns>
    public string MailBCCAddress
    {
        get
        {
            if (ViewState["MailBCCAddress"] == null)
            {
                ViewState["MailBCCAddress"] = "";
            }
            return ViewState["MailBCCAddress"].ToString();
        }
        set
        {
            ViewState["MailBCCAddress"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailServer
    /// </summary>
    /// <returns>MailServer</returns>
    public string MailServer
    {
        get
        {
            if (ViewState["MailServer"] == null)
            {
                ViewState["MailServer"] = "";
            }
            return ViewState["MailServer"].ToString();
        }
        set
        {
            ViewState["MailServer"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailPort
    /// </summary>
    /// <returns>MailPort</returns>
    public string MailPort
    {
        get
        {
            if (ViewState["MailPort"] == null)
            {
                // The port is kept as a string, default "25". Mailer parses it with
                // Convert.ToInt32, so it must be numeric.
                ViewState["MailPort"] = "25";
            }
            return ViewState["MailPort"].ToString();
        }
        set
        {
            ViewState["MailPort"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailUserName
    /// </summary>
    /// <returns>MailUserName</returns>
    public string MailUserName
    {
        get
        {
            object objValue = ViewState["MailUserName"];
            if (objValue == null)
            {
                // If never set, the literal "Error" is passed to the SMTP server as the user name.
                ViewState["MailUserName"] = "Error";
            }
            return ViewState["MailUserName"].ToString();
        }
        set
        {
            ViewState["MailUserName"] = value;
        }
    }

    /// <summary>
    /// Returns or sets MailPass
    /// </summary>
    /// <returns>MailPass</returns>
    public string MailPass
    {
        get
        {
            // Unlike the other mail settings, the password lives in Session, so it is shared by
            // every page of the session.
            object objValue = Session["MailPass"];
            if (objValue == null)
            {
                Session["MailPass"] = "Error";
            }
            return Session["MailPass"].ToString();
        }
        set
        {
            Session["MailPass"] = value;
        }
    }    
    #endregion
    #region Search Parametes
    public string csvRegions
    {
        get
        {
            if (ViewState["csvRegions"] == null)
            {
                ViewState["csvRegions"] = "";
            }
            return ViewState["csvRegions"].ToString();
        }
        set
        {
            // The setter drops one trailing comma, so "1,2,3," is stored as "1,2,3". The getter
            // returns "" when nothing was set.
            ViewState["csvRegions"] = RemoveLastChar(value, ",");
        }
    }
    public string csvStatus
    {
        get
        {
            if (ViewState["csvStatus"] == null)
            {
                ViewState["csvStatus"] = "";
            }
            return ViewState["csvStatus"].ToString();
        }
        set
        {
            ViewState["csvStatus"] = RemoveLastChar(value, ",");
        }
    }
    #region FromTo Parameters
    /// <summary>
    /// These FromTo values hold a "from,to" pair in the form SplitToBetweenClause expects, e.g.
    /// "100,200".
    /// </summary>
    public string csvFromTo
    {
        get
        {
            if (ViewState["csvFromTo"] == null)
            {
                ViewState["csvFromTo"] = "";
            }
            return ViewState["csvFromTo"].ToString();
        }
        set
        {
            ViewState["csvFromTo"] = RemoveLastChar(value, ",");
        }
    }
    public string csvHall
    {
        get
        {
            if (ViewState["csvHall"] == null)
            {
                ViewState["csvHall"] = "";
            }
            return ViewState["csvHall"].ToString();
        }
        set
        {
            ViewState["csvHall"] = RemoveLastChar(value, ",");
        }
    }
    public string csvCategory
    {
        get
        {
            if (ViewState["csvCategory"] == null)
            {
                ViewState["csvCategory"] = "";
            }
            return ViewState["csvCategory"].ToString();
        }
        set
        {
            ViewState["csvCategory"] = RemoveLastChar(value, ",");
        }
    }
    public string strSrchCountry
    {
        get
        {
            if (ViewState["strSrchCountry"] == null)
            {
                ViewState["strSrchCountry"] = "";
            }
            return ViewState["strSrchCountry"].ToString();
        }
        set
        {
            ViewState["strSrchCountry"] = RemoveLastChar(value, ",");
        }
    }

    public string strSrchCompanyName
    {
        get
        {
            if (ViewState["strSrchCompanyName"] == null)
            {
                ViewState["strSrchCompanyName"] = "";
            }
            return ViewState["strSrchCompanyName"].ToString();
        }
        set
        {
            ViewState["strSrchCompanyName"] = RemoveLastChar(value, ",");
        }
    }

    public string strSrchUserName
    {
        get
        {
            if (ViewState["strSrchUserName"] == null)
            {
                ViewState["strSrchUserName"] = "";
            }
            return ViewState["strSrchUserName"].ToString();
        }
        set
        {
            ViewState["strSrchUserName"] = RemoveLastChar(value, ",");
        }
    }
    public string csvActivationNoFromTo
    {
        get
        {
            if (ViewState["csvActivationNoFromTo"] == null)
            {
                ViewState["csvActivationNoFromTo"] = "";
            }
            return ViewState["csvActivationNoFromTo"].ToString();
        }
        set
        {
            ViewState["csvActivationNoFromTo"] = RemoveLastChar(value, ",");
        }
    }
    public string csvActivationDateFromTo
    {
        get
        {
            if (ViewState["csvActivationDateFromTo"] == null)
            {
                ViewState["csvActivationDateFromTo"] = "";
            }
            return ViewState["csvActivationDateFromTo"].ToString();
        }
        set
        {
            ViewState["csvActivationDateFromTo"] = RemoveLastChar(value, ",");
        }
    }
    public string csvDocumentNoFromTo
    {
        get
        {
            if(ViewState["csvDocumentNoFromTo"] ==null)
            {
                ViewState["csvDocumentNoFromTo"]="";
            }
            return ViewState["csvDocumentNoFromTo"].ToString();
        }
        set
        {
            ViewState["csvDocumentNoFromTo"] = RemoveLastChar(value,",");

        }
    }
    public string csvAccountCodeFromTo
    {
        get
        {
            if(ViewState["csvAccountCodeFromTo"] ==null)
            {
                ViewState["csvAccountCodeFromTo"]="";
            }
            return ViewState["csvAccountCodeFromTo"].ToString();
        }
        set
        {
            ViewState["csvAccountCodeFromTo"] = RemoveLastChar(value,",");

        }
    }
    public string csvMarketingCodeFromTo
    {
        get
        {
            if(ViewState["csvMarketingCodeFromTo"] ==null)
            {
                ViewState["csvMarketingCodeFromTo"]="";
            }
            return ViewState["csvMarketingCodeFromTo"].ToString();
        }
        set
        {
            ViewState["csvMarketingCodeFromTo"] = RemoveLastChar(value,",");

        }
    }
    #endregion
    #endregion
    #endregion

    #region Events
    private void Page_Preinit()
    {
    }

    private void Page_InitComplete()
    {
        objComm = new CommonFunctions(DAL);
        objACF = new AdminCommonFunctions(new DataAccess("DBServer", "DBCredential"));
        // The response is marked no-cache, so the browser requests the page again instead of using
        // a stored copy.
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        // If this is a form that requires authentication, then check
        CheckRequired(RequireLogin, CurrentUser.LoggedInUserId, "RedirectTo", ConfigurationManager.AppSettings["DefaultLoginPage"]);
        if (!IsPostBack)
        {
            try
            {
                // UrlReferrer is null on direct navigation. The exception is caught, and CalledBy
                // stays "". This is set only on the first request, not on postbacks.
                this.CalledBy = Request.UrlReferrer.PathAndQuery;
            }
            catch (Exception)
            {
            }
            //If this current page is implement the interface IView, the method ClearVariables should be called(view layer in mvp)
            if (this is IView)
            {
                ((IView)this).ClearVariables();
            }
        }
    }

    #endregion

    #region Methods
    ///<summary>
    ///This function is used for checking whether the user has logged in or not.
    ///A user must be logged in for any operation to be performed on this page.
    ///If no user has not logged in, then the control redirects to a default page
    ///which is specified in the CredLogin page on the web.config file of the project.
    ///</summary> 
    protected void CheckRequired(bool bolCheckWhat,int intValue, string strKey, string strDefault)
    {
        // When the check applies and the id is 0 or less, the requested URL is kept in
        // LoginRedirect and the user is redirected. The app setting named by strKey wins over
        // strDefault. A missing setting throws inside the try, so strDefault is used.
        if (bolCheckWhat == true)
        {
            if (intValue <= 0)
            {
                LoginRedirect = Request.RawUrl;
                string strRedirect = strDefault;

                try
                {
                    strRedirect = ConfigurationManager.AppSettings.Get(strKey).ToString();
                }
                catch { }

                // Response.Redirect(string) ends the response, so the code after CheckRequired in
                // InitComplete does not run for a redirected request.
                Response.Redirect(strRedirect);
            }
        }



    }

    /// <summary>
    /// This function is used for popping up a Messagebox.
    /// Messagebox contains an OK Button.
    /// </summary>
    /// <param name="strMessage">strMessage to be shown in Message box</param>
    public void DisplayMessageBox(string strMessage)
    {
        // The message is encoded before it is put inside the quoted alert literal, so quotes and
        // line breaks in it cannot end the string.
        strMessage = HttpUtility.JavaScriptStringEncode(strMessage);
        // During partial postbacks, scripts only reach the browser when registered through
        // ScriptManager. The page ClientScript path is used only when the page has no
        // ScriptManager.
        ScriptManager ToolkitScriptManager1 = ScriptManager.GetCurrent(this);
        if (ToolkitScriptManager1 == null)
        {
            // The fixed key "alert" means only the first message registered in a request is
            // emitted.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "alert", "alert('" + strMessage + "');", true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alert", "alert('" + strMessage + "');", true);
        }
    }
    /// <summary>
    /// This function is used to set the focus to a user control
    /// </summary>
    /// <param name="objCtrl"></param>
    public void SetFocusToConrol(Control objCtrl)
    {
        ScriptManager ToolkitScriptManager1 = ScriptManager.GetCurrent(this);
        if (ToolkitScriptManager1 == null)
        {
            objCtrl.Focus();
        }
        else
        {
            ToolkitScriptManager1.SetFocus(objCtrl);
        }
    }

    /// <summary>
    /// This function is used to execute Client Script
    /// </summary>
    /// <param name="strFunction"></param>
    public void CallJavaScriptFunction(string strFunction)
    {
        ScriptManager ToolkitScriptManager1 = ScriptManager.GetCurrent(this);
        if (ToolkitScriptManager1 == null)
        {
            // strFunction is emitted as script exactly as given. The key "CallFunction" means only
            // the first call per request takes effect.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "CallFunction", strFunction, true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "CallFunction", strFunction, true);
        }
    }
    #endregion

    #region common
    public ListItem GiveSelectItem()
    {

        // The value "0" marks "nothing selected" in lists that use this item.
        ListItem lstitem = new ListItem(" --- Select --- ", "0");
        return lstitem;
    }
    public bool bolEnableDisable
    {
        get
        {
            // Only Add and Edit count as editable modes.
            return (frmMode == FormMode.Add || frmMode == FormMode.Edit);
        }

    }
    public void  SetMasterPageOnClientClick(string strBtnName,string strFuncName)
    {
        //Checking whether it is MasterPage
        if (Master is BaseMasterPage)
        {
            //Calling function in master page to onClick event of button
            ((BaseMasterPage)Master).SetButtonOnClientClick(strBtnName, strFuncName);
        }
    }
    public void SendMail()
    {
        // Renders ServiceMailer.aspx in-process for this FormId and mails the HTML to the current
        // user, with FormName as the subject.
        string strHTMLBody = Mailer.SendPageAsMail("Ui/Pages/ServiceMailer.aspx?FormNo=" + FormId + "&check=true");
        Mailer.SendMail(CurrentUser.UserEmailID, FormName, strHTMLBody, MailCCAddress, MailFromAddress,
            MailUserName, MailPass, MailServer, MailPort);
    }
    public void RedirectToServiceConfirmationPage()
    {
        // Ends the response, and the FormNo query key feeds FormId on the target page.
        Response.Redirect("ServicesConfirmationPage.aspx?FormNo=" + FormId + "&check=true");
    }
    /// <summary>
    /// Throws FormatException when the input is not valid Base64. The decoded bytes are read as
    /// UTF-8.
    /// </summary>
    public string DecodeFrom64(string encodedData)
    {
        byte[] encodedDataAsBytes = Convert.FromBase64String(encodedData);
        string returnValue = Encoding.UTF8.GetString(encodedDataAsBytes);
        return returnValue;
    }

    public DataAccess GetWebDataAccess()
    {
        // Uses the separate "WebDBServer" and "WebDBCredential" settings, not the defaults used by
        // DAL.
        return new DataAccess("WebDBServer", "WebDBCredential");
    }

    public void SetMenuVisible(bool bolIsVisible)
    {
        if (this.Master is IAdminMaster)
        {
            ((IAdminMaster)Master).SetMenuVisible(bolIsVisible);
        }
    }
    public void RedirectToHomePage()
    {
        Response.Redirect("Default.aspx");
    }
    #region Proc Search Methods
    /// <summary>
    /// Strips one trailing occurrence only: "1,2,," gives "1,2,". A null input throws, so the
    /// search setters must not be given null.
    /// </summary>
    public string RemoveLastChar(string strSearchIn, string strSearchWhat)
    {
        if (strSearchIn.EndsWith(strSearchWhat))
        {
            strSearchIn = strSearchIn.Substring(0, (strSearchIn.Length - strSearchWhat.Length));
        }
        return strSearchIn;
    }
    /// <summary>
    /// Joins with " AND " only when there is already text: ("", "A=1") gives "A=1", and ("A=1",
    /// "B=2") gives "A=1 AND B=2".
    /// </summary>
    public string MergeStringWithAnd(string strToMerge, string strValueToMerge)
    {
        string strMerged = strToMerge;
        if (strMerged != "")
        {
            strMerged = strMerged + " AND ";
        }
        strMerged = strMerged + strValueToMerge;
        return strMerged;
    }
    /// <summary>
    /// Builds a range or equality filter. ("Amt", "10,20") gives "Amt &gt;= 10 AND  Amt &lt;= 20",
    /// and ("Amt", "10") gives "Amt = 10". Values are inserted as given, with no quotes added, and
    /// each extra comma adds another "&lt;=" term.
    /// </summary>
    public string SplitToBetweenClause(string strPadFieldName, string str2Split)
    {
        string strResult = "";
        if (str2Split.Contains(",")) //Split Exists
        {
            strResult = strPadFieldName + " >= " + str2Split.Replace(",", " AND  " + strPadFieldName + " <= ");
        }
        else
        {
            strResult = strPadFieldName + " = " + str2Split;
        }
        return strResult;
    }
    #endregion
    private void Page_LoadComplete(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (CurrentUser.UserId > 0)
            {
                // Takes the last URL segment, e.g. "/Ui/Pages/Users.aspx" gives "Users.aspx".
                // Single quotes are doubled so the name stays inside the Select filter literal.
                string strFile = Request.Url.Segments[Request.Url.Segments.Length - 1];
                DataRow[] drmm = CurrentUser.MenuDataTable.Select("PageName like '%" + strFile.Replace("'", "''") + "%'");
                // The first row whose PageName contains the file name supplies the menu id and the
                // page title.
                if (drmm.Length > 0)
                {
                    // MenuId must be set before EnableDisableButton runs, because that method
                    // looks up rights by PageID = MenuId.
                    MenuId = Util.String2Int(drmm[0]["PageID"].ToString());
                    Title = drmm[0]["MenuName"].ToString();
                    EnableDisableButton();
                }
                else
                {
                    // When the page has no menu row, the master toolbar is hidden.
                    if (Master is BaseMasterPage)
                    {
                        ((BaseMasterPage)Master).MakeToolbarisible(false);
                    }

                }

            }
        }
    }
    /// <summary>
    /// EnableButton function for Enable Buttons
    /// </summary>
    public void EnableDisableButton(bool IsEnable = true)
    {
        // Rule: Add, Edit and Delete are enabled only in Browse mode, and only when the matching
        // rights column is "1". Save and Cancel are enabled only outside Browse. With no rights
        // row for MenuId, the buttons keep their state.
        if (Master is BaseMasterPage)
        {
            DataRow[] UserRights = CurrentUser.UserRightsData.Select("PageID=" + MenuId);
            if (UserRights.Length > 0)
            {
                DataRow User = UserRights[0];
                var objMaster = (BaseMasterPage)Master;
                // Check Rights
                objMaster.AddButton.Enabled = (User["AddRights"].ToString() == "1" && frmMode == FormMode.Browse);
                objMaster.EditButton.Enabled = (User["EditRights"].ToString() == "1" && frmMode == FormMode.Browse);
                objMaster.DeleteButton.Enabled = (User["DeleteRights"].ToString() == "1" && frmMode == FormMode.Browse);
                objMaster.SaveButton.Enabled = (frmMode != FormMode.Browse);
                objMaster.CancelButton.Enabled = (frmMode != FormMode.Browse);
            }
        }
    }

    #endregion
}
