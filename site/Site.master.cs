/*
 * The site's shared frame. On a first load it binds the signed-in user's menu from session. Pages
 * can reach its toolbar buttons and show or hide its toolbar, menu and search panels. It turns
 * each toolbar command into a call on the content page's IButtonEvents handlers, and a page that
 * doesn't implement them is ignored.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using AlravanMVP.General;
using DBTransaction;

/// <summary>
/// The master page: the signed-in user's menu, the toolbar and the search area.
/// </summary>
public partial class SiteMaster : MasterPage, BaseMasterPage, IAdminMaster
{
    Button BaseMasterPage.AddButton { get { return AddButton; } set { AddButton = value; } }
    Button BaseMasterPage.EditButton { get { return EditButton; } set { EditButton = value; } }
    Button BaseMasterPage.DeleteButton { get { return DeleteButton; } set { DeleteButton = value; } }
    Button BaseMasterPage.SaveButton { get { return SaveButton; } set { SaveButton = value; } }
    Button BaseMasterPage.CancelButton { get { return CancelButton; } set { CancelButton = value; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            rptMenu.DataSource = CurrentUser.MenuDataTable;
            rptMenu.DataBind();
        }
    }

    /// <summary>
    /// FindControl searches pnlToolbar only. A name not found there gives null and a
    /// NullReferenceException, and a control that isn't a Button fails the cast.
    /// </summary>
    public void SetButtonOnClientClick(string strButtonName, string strJavascriptFunctionName)
    {
        ((Button)pnlToolbar.FindControl(strButtonName)).OnClientClick = strJavascriptFunctionName;
    }

    public void MakeToolbarisible(bool BolIsVisible)
    {
        pnlToolbar.Visible = BolIsVisible;
    }

    public void SetMenuVisible(bool bolIsVisible)
    {
        pnlMenu.Visible = bolIsVisible;
    }

    public void SetSearchVisible(bool bolIsVisible)
    {
        pnlSearch.Visible = bolIsVisible;
    }

    /// <summary>
    /// Hands the click on to the page; when it went ahead, the page takes the button's mode.
    /// </summary>
    protected void Toolbar_Command(object sender, CommandEventArgs e)
    {
        IButtonEvents objEvents = Page as IButtonEvents;
        if (objEvents == null)
        {
            return;
        }
        bool bolDone;
        // Any command name not listed, Cancel among them, goes to CancelButtonClicked.
        switch (e.CommandName)
        {
            case "Add": bolDone = objEvents.AddButtonClicked(); break;
            case "Edit": bolDone = objEvents.EditButtonClicked(); break;
            case "Delete": bolDone = objEvents.DeleteButtonClicked(); break;
            case "Save": bolDone = objEvents.SaveButtonClicked(); break;
            default: bolDone = objEvents.CancelButtonClicked(); break;
        }
        // The mode changes only when the handler returned true. CommandArgument must match a
        // FormMode name in the same case or Enum.Parse throws, and the cast fails on a page that
        // isn't a BasePage.
        if (bolDone)
        {
            ((BasePage)Page).frmMode = (BasePage.FormMode)Enum.Parse(typeof(BasePage.FormMode), e.CommandArgument.ToString());
        }
    }
}
