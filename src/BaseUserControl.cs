/*
 * Base class for user controls that hands page-level services (messages, focus, client script,
 * mail, redirect, form name and prefix) to the hosting BasePage when there is one, and otherwise
 * calls ASP.NET directly. Form id, reference number and reference date live in ViewState, so they
 * survive the control's postbacks. The string helpers build filter text by joining conditions with
 * AND and turning value lists into range tests.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AlravanMVP.General;
using System.Web.Services.Description;
using System.Net.Mail;
using MVPClassLib;
using MVPClassLib.General;

/// <summary>
/// Summary description for BaseUserControl
/// </summary>
public class BaseUserControl : System.Web.UI.UserControl, ICommonUserCtl
{
    public BaseUserControl()
    {
    }

    private void Page_InitComplete()
    {
    }

    /// <summary>
    /// The query string wins on every read. If FormId is in the URL, it overwrites any value the
    /// setter stored. With ?FormId=12 this returns 12 even after FormId = 5. With neither source,
    /// -1 is stored and returned.
    /// </summary>
    public int FormId        //Hoding Value in ViewState 
    {

        get
        {

            if (Request.QueryString["FormId"] != null)
            {

                ViewState["FormId"] = Request.QueryString["FormId"];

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

    public string FormName
    {
        get
        {
            // Outside a BasePage this returns the literal "Error", while FormPrefix falls back to
            // an empty string.
            if (this.Page is BasePage)
            {
                BasePage bpage = (BasePage)this.Page;
                return bpage.FormName;

            }
            else
            {
                return "Error";
            }
        }
    }

    public string FormPrefix
    {
        get
        {
            if (this.Page is BasePage)
            {
                BasePage bpage = (BasePage)this.Page;
                return bpage.FormPrefix;

            }
            else
            {
                return "";
            }
        }
    }
    /// <summary>
    /// On a BasePage the page's own message handling is used; otherwise the text goes into
    /// a JavaScript alert, encoded as a script string.
    /// </summary>
    public void DisplayMessageBox(string strMessage)
    {    //	Displaying MessageBox from pages
        if (this.Page is BasePage)
        {
            BasePage bpage = (BasePage)this.Page;
            bpage.DisplayMessageBox(strMessage);
        }
        else
        {
            strMessage = HttpUtility.JavaScriptStringEncode(strMessage);
            // The key "alert" with this control's type means only the first message registered per
            // request and type is emitted.
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                           "alert", "alert('" + strMessage + "');", true);
        }
    }

    public void SetFocusToConrol(Control objCtrl)
    {  // Set Focus to Given Control
        if (this.Page is BasePage)
        {
            BasePage bpage = (BasePage)this.Page;
            bpage.SetFocusToConrol(objCtrl);
        }
        else
        {
            objCtrl.Focus();
        }
    }

    /// <summary>
    /// The script block uses the fixed key "CallFunction", so ClientScript ignores later calls from
    /// the same control type within one request.
    /// </summary>
    public void CallJavaScriptFunction(string strFunction)
    {
        if (this.Page is BasePage)
        {
            BasePage bpage = (BasePage)this.Page;
            bpage.CallJavaScriptFunction(strFunction);
        }
        else
        {
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                           "CallFunction", strFunction, true);
        }

    }

    /// <summary>
    /// Mail and the redirect below work only through a BasePage. Any other host throws
    /// NotImplementedException.
    /// </summary>
    public void SendMail()
    {
        if (this.Page is BasePage)
        {
            BasePage bpage = (BasePage)this.Page;
            bpage.SendMail();
        }
        else
        {
            throw new System.NotImplementedException();
        }
    }

    public void RedirectToServiceConfirmationPage()
    {
        if (this.Page is BasePage)
        {
            BasePage bpage = (BasePage)this.Page;
            bpage.RedirectToServiceConfirmationPage();
        }
        else
        {
            throw new System.NotImplementedException();
        }
    }

    DataAccess _Dal = new DataAccess("DBServer", "DBCredential");

    #region Generating Record Ref_Date, Ref_No
    /// <summary>
    /// The "/" in the pattern is the culture's date separator, so the slashes can differ outside
    /// cultures that use "/". Ref_No is copied unchanged.
    /// </summary>
    public void GetRefNo(ref string RefNo, ref string RefDate)
    {
        RefNo = Ref_No;
        RefDate = Ref_Date.Date.ToString("dd/MM/yyyy");
    }

    public string Ref_No
    {
        get
        {
            if (ViewState["vue_Ref_No"] == null)
            {
                ViewState["vue_Ref_No"] = "";
            }
            return (ViewState["vue_Ref_No"]).ToString();
        }
        set
        {
            ViewState["vue_Ref_No"] = value;
        }
    }
    public DateTime Ref_Date
    {
        get
        {
            if (ViewState["vue_Ref_Date"] == null)
            {
                // The first read fixes today's date in ViewState, so later postbacks keep the same
                // date even after midnight.
                ViewState["vue_Ref_Date"] = System.DateTime.Now.Date;
            }
            return Convert.ToDateTime(ViewState["vue_Ref_Date"]);
        }
        set
        {
            ViewState["vue_Ref_Date"] = value;
        }
    }
    #endregion

    /// <summary>
    /// Removes one trailing occurrence only. ("a, b, ", ", ") gives "a, b". An empty strSearchWhat
    /// matches every string and removes nothing.
    /// </summary>
    public string RemoveLastChar(string strSearchIn, string strSearchWhat)
    {
        if (strSearchIn.EndsWith(strSearchWhat))
        {
            strSearchIn = strSearchIn.Substring(0, strSearchIn.Length - strSearchWhat.Length);
        }
        return strSearchIn;
    }

    /// <summary>
    /// Only an exactly empty first argument skips the joiner. ("", "X=1") gives "X=1", and ("X=1",
    /// "Y=2") gives "X=1 AND Y=2".
    /// </summary>
    public string MergeStringWithAnd(string strToMerge, string strValueToMerge)
    {
        string strReturn = strToMerge;

        if (strReturn != "")
        {
            strReturn = strReturn + " AND ";
        }

        strReturn = strReturn + strValueToMerge;

        return strReturn;
    }
    
    /// <summary>
    /// Every comma becomes an upper-bound test, with values inserted unquoted. ("Code", "5,9")
    /// gives "Code &gt;= 5 AND  Code &lt;= 9", with two spaces after AND. ("Code", "1,5,6") gives
    /// "Code &gt;= 1 AND  Code &lt;= 5 AND  Code &lt;= 6". With no comma, "5" gives "Code = 5".
    /// </summary>
    public string SplitToBetweenClause(string strPadFieldName, string str2Split)
    {
        string strReturn = "";

        if (str2Split.Contains(","))
        {
            strReturn = strPadFieldName + " >= " +
                    str2Split.Replace(",", " AND  " + strPadFieldName + " <= ");
        }
        else
        {
            strReturn = strPadFieldName + " = " + str2Split;
        }

        return strReturn;
    }
}
