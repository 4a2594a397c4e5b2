/*
 * Lets a page show or hide the admin master page's menu and search areas.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public interface IAdminMaster
{
    void SetMenuVisible(bool bolIsVisible);
    void SetSearchVisible(bool bolIsVisible);
}
