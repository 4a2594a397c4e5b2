/*
 * Drives the running site over HTTP the way a browser would, so every test is an ordered chain of
 * page loads and form posts. Open fetches a page, and when given fields it posts them together
 * with the hidden inputs scraped from the previous page. It then records the final URL and HTML,
 * and the next call and the assertions read that state. Post therefore needs an earlier Open.
 * EnabledButtons reads the toolbar from whatever page was loaded last.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The running site (start.sh), over HTTP with a cookie jar, as a browser uses it.
/// </summary>
public class SiteTests
{
    /// <summary>
    /// One jar per test instance keeps the sign-in cookie across requests; xUnit builds a new
    /// instance per test, so each test starts signed out.
    /// </summary>
    readonly CookieContainer cookies = new CookieContainer();
    string strUrl;
    string strHtml;

    void Open(string strPage, Dictionary<string, string> fields = null)
    {
        // A relative page such as "Default.aspx?FormNo=5" is resolved against the SiteUrl app
        // setting.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new System.Uri(new System.Uri(ConfigurationManager.AppSettings["SiteUrl"]), strPage));
        request.CookieContainer = cookies;
        request.Timeout = 120000;
        if (fields != null)
        {
            // Scraped hidden values overwrite same-named caller fields so the page's own state is
            // posted back; only inputs written in exactly this attribute order match.
            foreach (Match hidden in Regex.Matches(strHtml, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                fields[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            }
            byte[] body = Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.GetRequestStream().Write(body, 0, body.Length);
        }
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        {
            // ResponseUri follows redirects, so strUrl is the landing page, e.g. /Login.aspx after
            // an unauthenticated request.
            strUrl = response.ResponseUri.PathAndQuery;
            strHtml = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }
    }

    void Post(Dictionary<string, string> fields)
    {
        Open(strUrl, fields);
    }

    string[] EnabledButtons()
    {
        // Returns the middle of names like ctl00$SaveButton, giving "Save", in page order; a
        // submit only matches when id directly follows value.
        return Regex.Matches(strHtml, "<input type=\"submit\" name=\"ctl00\\$(\\w+)Button\" value=\"\\w+\" id=")
            .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    void SignIn(string strPage, string strPassword)
    {
        Open(strPage);
        Post(new Dictionary<string, string> { { "txtUserName", "admin" }, { "txtPassword", strPassword }, { "btnSignIn", "Sign in" } });
    }

    [Fact]
    public void SignInGuardsThePageAndTheToolbarFollowsRightsAndMode()
    {
        SignIn("Default.aspx", "wrong");
        Assert.Equal("/Login.aspx", strUrl);
        Assert.Contains("alert('The user name or password isn\\u0027t right.');", strHtml);
        // This post goes to the login page itself, which then redirects back to Default.aspx.
        Post(new Dictionary<string, string> { { "txtUserName", "admin" }, { "txtPassword", "admin" }, { "btnSignIn", "Sign in" } });
        Assert.Equal("/Default.aspx", strUrl);
        Assert.Contains("<title>\n\tService Forms\n</title>", strHtml.Replace("\r", ""));
        Assert.Equal(new[] { "Add", "Edit" }, EnabledButtons());
        Post(new Dictionary<string, string> { { "ctl00$AddButton", "Add" } });
        Assert.Equal(new[] { "Save", "Cancel" }, EnabledButtons());
        Post(new Dictionary<string, string> { { "ctl00$CancelButton", "Cancel" } });
        Assert.Equal(new[] { "Add", "Edit" }, EnabledButtons());
    }

    [Fact]
    public void SaveMailsTheRenderedFormToTheUserAndConfirmsIt()
    {
        // A random number of at least 1000 keeps this run's form and mail apart from earlier runs.
        int intFormNo = new System.Random().Next(1000, int.MaxValue);
        SignIn("Default.aspx?FormNo=" + intFormNo, "admin");
        Post(new Dictionary<string, string> { { "ctl00$AddButton", "Add" } });
        Post(new Dictionary<string, string> { { "ctl00$SaveButton", "Save" } });
        Assert.Equal("/ServicesConfirmationPage.aspx?FormNo=" + intFormNo + "&check=true", strUrl);
        Assert.Contains("Form No. " + intFormNo + " is saved", strHtml);
        string mail = MailTests.Delivered("<p>Form No. " + intFormNo + "</p>");
        Assert.Contains("Subject: Service Form\n", mail);
        Assert.Contains("X-RcptTo: admin@example.com\n", mail);
    }
}
