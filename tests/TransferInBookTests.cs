/*
 * Checks the transfer-in book over HTTP, signing in through the login page first in each test. The
 * cookie container keeps the session cookie across requests, and Send records the final address
 * after redirects and the page body, which Post scrapes to rebuild the ASP.NET form for the next
 * postback. The row and cell helpers read the grid out of that HTML with regular expressions,
 * counting cells from zero.
 */
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Drives the running site as a browser does. SITE_URL overrides the start command's address.
public class TransferInBookTests
{
    static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty cookie
    /// container and no session.
    /// </summary>
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() });
    HttpResponseMessage last;
    string url, html;

    void Send(HttpRequestMessage request)
    {
        last = http.Send(request);
        // RequestMessage is the last request after redirects are followed, so this is where a
        // redirect becomes visible.
        url = last.RequestMessage.RequestUri.ToString();
        html = last.Content.ReadAsStringAsync().Result;
    }

    void SignIn(string userId)
    {
        // A signed-out request is sent to the sign-in page; the login form then posted back
        // redirects to the book, leaving the book's HTML in html.
        Send(new(HttpMethod.Get, Site + "/MF/frmTransferInBook.aspx"));
        Assert.Contains("/stubs/Login.aspx", url);
        Post(("txtUserId", userId), ("btnLogin", "Sign in"));
    }

    // Posts the form back with its hidden and text fields and selected options, then the given fields.
    void Post(params (string Name, string Value)[] fields)
    {
        var form = new Dictionary<string, string>();
        // Only hidden and text inputs are kept, as a browser sends buttons and checkboxes only
        // when clicked or ticked; Attr yields an empty string when the attribute is absent.
        foreach (Match input in Regex.Matches(html, "<input [^>]*>"))
        {
            string Attr(string name) => WebUtility.HtmlDecode(Regex.Match(input.Value, $" {name}=\"([^\"]*)\"").Groups[1].Value);
            if (Attr("type") is "hidden" or "text") form[Attr("name")] = Attr("value");
        }
        foreach (Match select in Regex.Matches(html, "<select name=\"([^\"]+)\"(.*?)</select>", RegexOptions.Singleline))
        {
            // Without a selected option the first option's value is sent, as a browser does; this
            // expects selected to come before value in the tag.
            var option = Regex.Match(select.Groups[2].Value, "selected=\"selected\" value=\"([^\"]*)\"");
            form[select.Groups[1].Value] = (option.Success ? option : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"")).Groups[1].Value;
        }
        // Given fields override scraped ones, and the form posts back to the current page's
        // address.
        foreach (var (name, value) in fields) form[name] = value;
        Send(new(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
    }

    /// <summary>
    /// Only rows holding a checkbox named ending in $chk count, which leaves out the header and
    /// pager rows.
    /// </summary>
    IEnumerable<string> Rows() =>
        Regex.Matches(html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Select(m => m.Value).Where(r => r.Contains("$chk\""));

    /// <summary>
    /// Inner tags are stripped but entities are kept, which is why an empty cell reads as
    /// &amp;nbsp;.
    /// </summary>
    static string Cell(string row, int index) =>
        Regex.Replace(Regex.Matches(row, "<td[^>]*>(.*?)</td>")[index].Groups[1].Value, "<[^>]*>", "");

    static bool BoxEnabled(string row) => !Regex.IsMatch(row, "\\$chk\"[^>]*disabled");

    IEnumerable<string> FormNos() => Rows().Select(r => Cell(r, 3));

    [Fact]
    public void OpenShowsTheClientsFirstPage()
    {
        SignIn("CLIENT1");
        // All options on the page are joined, so this also checks that a client's page shows no
        // other dropdown.
        Assert.Equal("All Received Pending Processed Rejected Cancelled",
            string.Join(" ", Regex.Matches(html, "<option[^>]*>([^<]*)").Select(m => m.Groups[1].Value)));
        // Five rows on the first page plus the two on page two make the seven rows the Excel test
        // expects.
        Assert.Equal(5, Rows().Count());
        Assert.All(Rows(), r => Assert.Equal("CLIENT1", Cell(r, 1)));
        Assert.Contains("id=\"divFilter\" style=\"display:none;\"", html);
        Assert.Contains("id=\"imgExcel\"", html);
        Assert.Contains("id=\"btnCancelOrders\"", html);
        Assert.Contains("value=\"Advance Search\"", html);
    }

    [Fact]
    public void SearchFiltersByStatusAndDates()
    {
        SignIn("CLIENT1");
        Post(("ddlOrderStatus", "4"), ("btnSubmit", "Search"));
        Assert.Equal(new[] { "TI1004" }, FormNos());
        Post(("ddlOrderStatus", "0"), ("txtFromDate$txtDate", "01/11/2026"), ("txtToDate$txtDate", "06/11/2026"), ("btnSubmit", "Search"));
        Assert.Equal(new[] { "TI1002", "TI1001" }, FormNos());
        // The from date posted before is still in its text box, so the range runs from 01/11/2026
        // back to 01/01/2020 and matches nothing.
        Post(("txtToDate$txtDate", "01/01/2020"), ("btnSubmit", "Search"));
        Assert.Contains("No transfer in orders found.", html);
    }

    [Fact]
    public void AdminSearchesOneClient()
    {
        SignIn("ADMIN1");
        Post(("ClientIdSearchUC$txtClientId", "CLIENT3"), ("ClientIdSearchUC$ddlGroupId", "G2"), ("btnSubmit", "Search"));
        Assert.Equal(new[] { "TI2001" }, FormNos());
        Post(("ClientIdSearchUC$txtClientId", "NOBODY"), ("btnSubmit", "Search"));
        Assert.Contains("Invalid client id.", html);
        Assert.DoesNotContain("id=\"grdTIBook\"", html);
    }

    [Fact]
    public void PagerShowsPageTwo()
    {
        SignIn("CLIENT1");
        // These two fields are what the pager link posts; Page$2 asks the grid for its second
        // page.
        Post(("__EVENTTARGET", "grdTIBook"), ("__EVENTARGUMENT", "Page$2"));
        Assert.Equal(new[] { "TI1002", "TI1001" }, FormNos());
    }

    [Fact]
    public void ViewOpensTheOrder()
    {
        SignIn("CLIENT1");
        string row = Rows().First();
        // The link's generated name, posted as the event target, fires its click, which redirects
        // to the order page.
        Post(("__EVENTTARGET", Regex.Match(row, "grdTIBook\\$ctl\\d+\\$lnkView").Value));
        Assert.EndsWith("/MF/frmTransferInOrder.aspx?Mode=VTIB&FormNo=" + Cell(row, 3), url);
        Assert.Contains(Cell(row, 5), html);
    }

    [Fact]
    public void CancelSetsTickedOrdersCancelled()
    {
        SignIn("CLIENT1");
        var statuses = Rows().Select(r => Cell(r, 9)).ToList();
        Post(("btnCancelOrders", "Cancel Orders"));
        // Cancelling with no box ticked leaves every status unchanged.
        Assert.Equal(statuses, Rows().Select(r => Cell(r, 9)));

        string pending = Rows().First(BoxEnabled);
        // A ticked checkbox posts the value on; afterwards the row shows status 5 with its box
        // disabled and no link.
        Post((Regex.Match(pending, "grdTIBook\\$ctl\\d+\\$chk").Value, "on"), ("btnCancelOrders", "Cancel Orders"));
        string row = Rows().Single(r => Cell(r, 3) == Cell(pending, 3));
        Assert.Equal("5", Cell(row, 9));
        Assert.False(BoxEnabled(row));
        Assert.DoesNotContain("href", row);
        Assert.Equal("&nbsp;", Cell(row, 14));
    }

    [Fact]
    public void AdvanceSearchShowsTheFilter()
    {
        SignIn("CLIENT1");
        Post(("btnBack", "Advance Search"));
        Assert.Contains("id=\"divFilter\" style=\"display:block;\"", html);
        Assert.DoesNotContain("id=\"grdTIBook\"", html);
    }

    [Fact]
    public void ClearResetsTheFilter()
    {
        SignIn("CLIENT1");
        Post(("ddlOrderStatus", "4"), ("btnSubmit", "Search"));
        Post(("btnClear", "Clear"));
        Assert.Contains("<option selected=\"selected\" value=\"0\">", html);
        // Both date boxes hold today's date after Clear.
        Assert.Equal(2, Regex.Matches(html, $"value=\"{DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)}\"").Count);
        Assert.DoesNotContain("id=\"grdTIBook\"", html);
    }

    [Fact]
    public void ExcelHoldsEveryMatchingRow()
    {
        SignIn("CLIENT1");
        // An image button click posts its name with .x and .y coordinates.
        Post(("imgExcel.x", "1"), ("imgExcel.y", "1"));
        Assert.Equal($"MFTransferInBook_{DateTime.Now.ToString("ddMMMyyyy", CultureInfo.InvariantCulture)}.xls",
            last.Content.Headers.ContentDisposition.FileName);
        // Seven cells over both pages show that the export is not limited to one page.
        Assert.Equal(7, Regex.Matches(html, ">CLIENT1<").Count);
        Assert.Contains(">AMC04<", html);
        Assert.Contains(">Existing Units<", html);
        foreach (string left in new[] { "Status Code", "Remarks", "checkbox", "lnkView" }) Assert.DoesNotContain(left, html);
    }

    // Category, activity, ACL 163 and status decide Excel, Cancel and the tick boxes; admins see client and group.
    [Theory]
    [InlineData("CLIENT3", false, null)]
    [InlineData("INACTIVE2", false, false)]
    [InlineData("ADMIN2", true, false)]
    [InlineData("ADMIN1", true, true)]
    public void CancelFollowsCategoryActivityAclAndStatus(string userId, bool admin, bool? cancelEnabled)
    {
        SignIn(userId);
        // The match is empty when the button is not rendered; a null cancelEnabled means neither
        // Cancel nor Excel should appear.
        string cancel = Regex.Match(html, "<input [^>]*id=\"btnCancelOrders\"[^>]*>").Value;
        Assert.Equal(cancelEnabled == null, cancel == "");
        Assert.Equal(cancelEnabled == null, !html.Contains("id=\"imgExcel\""));
        if (cancelEnabled != null) Assert.Equal(cancelEnabled, !cancel.Contains("disabled"));
        Assert.Equal(admin, html.Contains("<th scope=\"col\">Client Id</th>"));
        Assert.NotEmpty(Rows());
        // A box is enabled exactly when the row's status is 2, except for the inactive user, whose
        // boxes stay disabled.
        Assert.All(Rows(), r => Assert.Equal(Cell(r, 9) == "2" && userId != "INACTIVE2", BoxEnabled(r)));
    }
}
