/*
 * Defines what a master page must offer content pages: five toolbar buttons, client-side click
 * handlers attached by button name, and toolbar visibility.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public interface BaseMasterPage
{
    Button AddButton { get; set; }
    Button EditButton { get; set; }
    Button DeleteButton { get; set; }
    Button SaveButton { get; set; }
    Button CancelButton { get; set; }

    void SetButtonOnClientClick(string strButtonName, string strJavascriptFunctionName);
    void MakeToolbarisible(bool BolIsVisible);
}
