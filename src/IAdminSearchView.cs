using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DBTransaction;


public interface IAdminSearchView
{
    string csvRegions { get; set; }
    string csvStatus { get; set; }
    /// <summary>
    /// Csv values hold comma-separated entries such as "1,5,6".
    /// </summary>
    string csvFromTo { get; set; }//Common for All Csv there format 1,5,6 so thtis will be fine.
    /// <summary>
    /// FromTo values are ranges; the comma form suits SplitToBetweenClause.
    /// </summary>
    string csvActivationNoFromTo { get; set; }//Range From0002-ZAMBIA-0013
    
    string csvActivationDateFromTo { get; set; }//Range
    string csvDocumentNoFromTo { get; set; }//Range
    string csvAccountCodeFromTo { get; set; }//Range
    string csvMarketingCodeFromTo { get; set; }//Range

    string csvHall { get; set; }//Range
    string csvCategory { get; set; }//Range

    //Strings
    string strSrchCountry { get; set; }
    string strSrchCompanyName { get; set; }
    string strSrchUserName { get; set; }
    /// <summary>
    /// Gathers the current search inputs into these properties.
    /// </summary>
    void SearchValues();
}
public interface IAdminUCtl
{
    /// <summary>
    /// Identifies the record the control shows; ReloadControl refreshes it.
    /// </summary>
    int KeyId { get; set; }
    void ReloadControl();


}
