using System;
using System.Web.UI;
using System.Data;

public class BaseForm : System.Web.UI.Page
{
    // Member Variables
    CommonProperties comprop = new CommonProperties();

    DataAccess _Dal = new DataAccess("DBServer", "DBCredential");
    #region Properties

    /// <summary>
    /// Returns or sets the EntryMode for catches parameter
    /// It uses the ViewState as its backing store.
    /// </summary>
    public Char cEntryMode
    {
        get
        {
            // Convert.ToChar turns a missing ViewState entry (null) into '\0', so an unset mode
            // reads as '\0' rather than throwing.
            return Convert.ToChar(ViewState["EntryMode"]);
        }
        set
        {
            ViewState["EntryMode"] = value;
        }
    }

    /// <summary>
    /// Returns or sets the ApprovalMode parameter.
    /// It uses the ViewState as its backing store.
    /// </summary>
    public int iApprovalMode
    {
        get
        {
            // A missing entry converts to 0, so 0 is what an unset approval mode reads as.
            return Convert.ToInt32(ViewState["ApprovalMode"]);
        }
        set
        {
            ViewState["ApprovalMode"] = value;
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
            // On every read the query string wins over the stored value and is copied into
            // ViewState. If neither exists, -1 is stored and returned.
            if (Request.QueryString["FormId"] != null)
            {
                ViewState["FormId"] = Request.QueryString["FormId"];
            }
            else if (ViewState["FormId"] == null)
            {
                ViewState["FormId"] = -1;
            }
            return MVPClassLib.General.Util.String2Int(ViewState["FormId"].ToString());
        }
        set
        {
            ViewState["FormId"] = value;
        }
    }
    public string PageName
    {
        get
        {
            if (ViewState["Page"] == null)
            {
                // The "ERROR" default is also written back, so later reads see it as a stored
                // value.
                ViewState["Page"] = "ERROR";
            }
            return ViewState["Page"].ToString();
        }
        set
        {
            ViewState["Page"] = value;
        }
    }
    #endregion

    #region Event Handling
    private void Page_InitComplete()
    {
    }
    #endregion


    /// <summary>
    /// Returns the user's rights rows for one menu. With no matching rows, no rights data, or any
    /// exception, the result is an empty table with no columns.
    /// </summary>
    public DataTable ToolBarButtonsByUserRights(int UserId, int MenuId)
    {
        DataTable dtb = new DataTable();
        CommonProperties sp = new CommonProperties();
        try
        {

            if (sp.UserRightsData != null)
            {
                DataView dv = sp.UserRightsData.DefaultView;
                // Setting RowFilter changes the DefaultView of the table returned by
                // UserRightsData, not a copy.
                dv.RowFilter = "MENUID=" + MenuId + " and userid=" + UserId;
                if (dv.ToTable().Rows.Count > 0)
                {
                    dtb = dv.ToTable();
                    return dtb;
                }

            }
        }
        catch (Exception e)
        {
            e.Message.ToString();
        }
        return dtb;
    }

}
