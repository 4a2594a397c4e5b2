/*
 * Page base class whose properties map onto Session entries, giving pages typed access to the
 * signed-in user, current unit, search state and cached DataTables for rights, menu, toolbar and
 * search. String and number properties write a default into Session on first read when the entry
 * is missing, so they never return null. DataTable properties do no defaulting and return null
 * until set. The constants give the mode names and the Receipt, Payment and Contra labels as plain
 * strings.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Summary description for CommonProperties
/// </summary>
public class CommonProperties : System.Web.UI.Page
{
    //Constants defines for modes

    public const string strAddMode = "Add";
    public const string strEditMode = "Edit";
    public const string strDeleteMode = "Delete";
    public const string strSearchMode = "Search";
    public const string strCancelMode = "Cancel";
    public const string strBrowseMode = "Browse";


    public const string pbStrReceipt = "Receipt";
    public const string pbStrPayment = "Payment";
    public const string pbStrContra = "Contra";
    
    public CommonProperties()
    {

    }
    
    

    public string UserName
    {
        get
        {

            // Storing the default makes the entry exist for any code that later reads
            // Session["UserName"] directly.
            if (Session["UserName"] == null)
            {
                Session["UserName"] = "";
            }

            return (Session["UserName"]).ToString();

        }

        set
        {

            Session["UserName"] = value;

        }

    }


	/// <summary>
	/// Defaults to the text "0" rather than an empty string, unlike UserName.
	/// </summary>
	public string UserCode
    {
        get
        {

            if (Session["UserCode"] == null)
            {
                Session["UserCode"] = "0";
            }

            return (Session["UserCode"]).ToString();

        }

        set
        {

            Session["UserCode"] = value;

        }

    }

    public int UnitID
    {
        get
        {

            if (Session["UnitID"] == null)
            {
                Session["UnitID"] = 0;
            }

            // Convert.ToInt32 accepts the stored int or numeric text. A non-numeric string stored
            // under "UnitID" throws FormatException here.
            return Convert.ToInt32(Session["UnitID"]);
        }
        set
        {

            Session["UnitID"] = value;
        }

    }

    /// <summary>
    /// Kept as an int in Session and starts at 0 when no page has set it.
    /// </summary>
    public int IsSearch
    {
        get
        {

            if (Session["IsSearch"] == null)
            {
                Session["IsSearch"] = 0;
            }

            return Convert.ToInt32(Session["IsSearch"]);
        }
        set
        {

            Session["IsSearch"] = value;
        }

    }

    /// <summary>
    /// Backed by the "FactoryName" session key, so code reading Session directly must use that key,
    /// not "UnitName".
    /// </summary>
    public string UnitName
    {
        get
        {

            if (Session["FactoryName"] == null)
            {
                Session["FactoryName"] = "";
            }

            return (Session["FactoryName"]).ToString();

        }

        set
        {

            Session["FactoryName"] = value;

        }

    }

    public DataTable UserRightsData
    {

        // The cast returns null when the entry is absent. An entry holding any other type throws
        // InvalidCastException. The same holds for every DataTable property below.
        get
        {
            return (DataTable)Session["_UserRightsData"];
        }
        set
        {
            Session["_UserRightsData"] = value;
        }

    }

    public DataTable UserAccessData
    {

        get
        {
            return (DataTable)Session["_UserAccessData"];
        }
        set
        {
            Session["_UserAccessData"] = value;
        }

    }

    public DataTable UnitOfMeasure
    {

        get
        {
            return (DataTable)Session["UnitOfMeasure"];
        }
        set
        {
            Session["UnitOfMeasure"] = value;
        }

    }

    public DataTable MenuDataTable
    {
        get
        {
            return (DataTable)Session["_MenuDataTable"];
        }
        set
        {
            Session["_MenuDataTable"] = value;
        }

    }

    public DataTable ToolBarButtonsDataTable
    {
        get
        {
            return (DataTable)Session["_ToolBarButtonsDataTable"];
        }
        set
        {
            Session["_ToolBarButtonsDataTable"] = value;
        }

    }

    /// <summary>
    /// Despite the verb in its name this is a plain property. It fetches nothing and just returns
    /// what was last stored under "_GetPageInfo".
    /// </summary>
    public DataTable GetPageInfo
    {
        get
        {
            return (DataTable)Session["_GetPageInfo"];
        }
        set
        {
            Session["_GetPageInfo"] = value;
        }

    }

    public DataTable SearchData
    {
        get
        {
            return (DataTable)Session["_SearchData"];
        }
        set
        {
            Session["_SearchData"] = value;
        }

    }

    public DataTable SearchField
    {
        get
        {
            return (DataTable)Session["_SearchField"];
        }
        set
        {
            Session["_SearchField"] = value;
        }

    }

    public string UserPwd
    {
        get
        {

            if (Session["UserPwd"] == null)
            {
                Session["UserPwd"] = "";
            }

            return (Session["UserPwd"]).ToString();

        }

        set
        {

            Session["UserPwd"] = value;

        }

    }

    /// <summary>
    /// Returns the value under the "PageID" session entry as text, and the setter writes that same
    /// entry.
    /// </summary>
    public string MenuId
    {
        get
        {

            if (Session["PageID"] == null)
            {
                Session["PageId"] = "0";
            }

            return (Session["PageID"]).ToString();

        }

        set
        {

            Session["PageID"] = value;

        }

    }

}
