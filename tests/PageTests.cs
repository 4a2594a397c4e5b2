/*
 * Runs helpers of BasePage, BaseUserControl, BaseForm, CommonProperties and DataAccess outside a
 * web server. NewContext fakes a request with an in-process session and sets it as
 * HttpContext.Current. ClientScripts renders the script blocks a page has registered. Dispose
 * undoes both after each test.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Xunit;

public class PageTests : IDisposable
{
    /// <summary>
    /// This is ConfigurationManager's private configSystem field. Each instance saves its value
    /// when built, and xUnit builds and disposes one instance per test, so each test ends with the
    /// tests' own configuration back in place.
    /// </summary>
    static readonly FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
    readonly object clientConfig = configSystem.GetValue(null);

    /// <summary>
    /// A page brings in ASP.NET's configuration, which doesn't see the tests' settings: the tests' own comes back.
    /// </summary>
    public void Dispose()
    {
        HttpContext.Current = null;
        configSystem.SetValue(null, clientConfig);
    }

    /// <summary>
    /// A request with a session, as ASP.NET hands one to a page.
    /// </summary>
    public static HttpContext NewContext()
    {
        // Sets the application's virtual root to /, as a hosted site would have.
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        HttpContext context = new HttpContext(new HttpRequest("Default.aspx", "http://127.0.0.1/Default.aspx", ""),
            new HttpResponse(new StringWriter()));
        // The session is in-process and cookie-based with a 20-minute timeout; once it is added,
        // context.Session reads and writes its item collection.
        SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test",
            new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
            HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        HttpContext.Current = context;
        return context;
    }

    static string ClientScripts(Page page)
    {
        StringWriter writer = new StringWriter();
        // WriteClientScriptBlocks is private to ClientScriptManager, so reflection calls it to
        // render the registered blocks without a page life cycle.
        typeof(ClientScriptManager).GetMethod("WriteClientScriptBlocks", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(page.ClientScript, new object[] { new HtmlTextWriter(writer) });
        return writer.ToString();
    }

    [Fact]
    public void SearchFiltersDropTheTrailingCommaAndJoinWithAnd()
    {
        BasePage page = new BasePage();
        BaseUserControl control = new BaseUserControl();
        // Setting csvRegions drops the trailing comma. Two values give a >= and <= pair joined by
        // AND with two spaces before the second field, and one value gives an equality.
        page.csvRegions = "1,5,6,";
        Assert.Equal("1,5,6", page.csvRegions);
        Assert.Equal("a AND b", control.RemoveLastChar("a AND b AND ", " AND "));
        Assert.Equal("x=1 AND y=2", page.MergeStringWithAnd(control.MergeStringWithAnd("", "x=1"), "y=2"));
        Assert.Equal("F >= 10 AND  F <= 20", page.SplitToBetweenClause("F", "10,20"));
        Assert.Equal("F = 10", control.SplitToBetweenClause("F", "10"));
    }

    [Fact]
    public void EnumFromStringKnowsEveryNameAndFallsBackToVariant()
    {
        DataAccess dal = new DataAccess();
        Assert.Equal(SqlDbType.DateTimeOffset, dal.EnumFromString("datetimeoffset"));
        Assert.Equal(SqlDbType.NVarChar, dal.EnumFromString("NVarChar"));
        // Names match whatever their case, and an unknown name falls back to Variant.
        Assert.Equal(SqlDbType.Variant, dal.EnumFromString("nothing"));
    }

    [Fact]
    public void SmallPageHelpersDecodeBase64AndFollowTheMode()
    {
        BasePage page = new BasePage();
        Assert.Equal("Zürich, 1,5", page.DecodeFrom64("WsO8cmljaCwgMSw1"));
        Assert.Equal(" --- Select --- ", page.GiveSelectItem().Text);
        // bolEnableDisable is false in the default mode and true once the mode is Edit.
        Assert.False(page.bolEnableDisable);
        page.frmMode = BasePage.FormMode.Edit;
        Assert.True(page.bolEnableDisable);
        // The context is created before MailPass is used, and the last assert shows the value is
        // kept out of ViewState.
        NewContext();
        page.MailPass = "secret";
        Assert.Equal("secret", page.MailPass);
        Assert.Null(((StateBag)typeof(Control).GetProperty("ViewState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page))["MailPass"]);
    }

    [Fact]
    public void CommonPropertiesDefaultsAreStoredInSession()
    {
        HttpContext context = NewContext();
        CommonProperties prop = new CommonProperties();
        Assert.Equal("", prop.UserName);
        Assert.Equal("0", prop.UserCode);
        Assert.Equal(0, prop.UnitID);
        Assert.Equal("", prop.UnitName);
        Assert.Null(prop.MenuDataTable);
        Assert.Equal("0", prop.MenuId);
        // A session value stored as the string 5 reads back as the number 5.
        context.Session["UnitID"] = "5";
        Assert.Equal(5, prop.UnitID);
    }

    [Fact]
    public void ToolBarButtonsByUserRightsKeepsTheRowsOfOneUserAndMenu()
    {
        NewContext();
        DataTable rights = new DataTable();
        rights.Columns.Add("UserId", typeof(int));
        rights.Columns.Add("MenuId", typeof(int));
        rights.Columns.Add("AddRights", typeof(int));
        rights.Rows.Add(1, 10, 1);
        rights.Rows.Add(1, 11, 0);
        rights.Rows.Add(2, 10, 0);
        new CommonProperties().UserRightsData = rights;
        // Only the row for user 1 and menu 10 is kept, and a user with no rows gives an empty
        // table, not null.
        DataTable found = new BaseForm().ToolBarButtonsByUserRights(1, 10);
        Assert.Equal(1, found.Rows.Count);
        Assert.Equal(1, found.Rows[0]["AddRights"]);
        Assert.Equal(0, new BaseForm().ToolBarButtonsByUserRights(3, 10).Rows.Count);
    }

    [Fact]
    public void GetRefNoGivesTheNumberAndTodayAsDayMonthYear()
    {
        BaseUserControl control = new BaseUserControl();
        string strRefNo = null, strRefDate = null;
        control.GetRefNo(ref strRefNo, ref strRefDate);
        // With nothing set, the number is empty and the date is today; once Ref_Date is set, only
        // its day, month and year are given.
        Assert.Equal("", strRefNo);
        Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), strRefDate);
        control.Ref_No = "R-7";
        control.Ref_Date = new DateTime(2024, 3, 5, 14, 0, 0);
        control.GetRefNo(ref strRefNo, ref strRefDate);
        Assert.Equal("R-7", strRefNo);
        Assert.Equal("05/03/2024", strRefDate);
    }

    [Fact]
    public void ClientScriptsEscapeQuotesAndAControlHandsThemToItsPage()
    {
        NewContext();
        BasePage page = new BasePage();
        page.FormName = "Orders";
        BaseUserControl pageControl = new BaseUserControl();
        pageControl.Page = page;
        pageControl.DisplayMessageBox("it's done");
        pageControl.CallJavaScriptFunction("go();");
        Assert.Contains("alert('it\\u0027s done');", ClientScripts(page));
        Assert.Contains("go();", ClientScripts(page));
        Assert.Equal("Orders", pageControl.FormName);
        Page plainPage = new Page();
        BaseUserControl control = new BaseUserControl();
        control.Page = plainPage;
        // On a plain Page the control registers the script itself, and a closing script tag in the
        // text is escaped as well.
        control.DisplayMessageBox("it's done</script>");
        Assert.Contains("alert('it\\u0027s done\\u003c/script\\u003e');", ClientScripts(plainPage));
    }
}
