/*
 * Drives the page over HTTP and checks its HTML with regular expressions: List gives a select's
 * option values and Rows gives the report's data rows. Get records the URL and page that Post
 * posts back to. Each Post replaces the page, so posts chain from the latest page. HttpClient
 * keeps cookies by default, so the ASP.NET session survives between requests. xUnit makes a new
 * instance for each test, and so a new client and session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// Drives the Span Margin page as a browser does, through the host that run.sh starts on 127.0.0.1:8080.
public class SpanMarginTests
{
    const string Trader1 = "?UserId=TRADER1&GroupId=GRP1&DealerCode=D1&GroupCode=GRP1&Key=K7F3A9";
    readonly HttpClient objClient = new HttpClient();
    string strUrl, strHtml;
    HttpResponseMessage objResponse;

    void Get(string strQuery)
    {
        strUrl = "http://127.0.0.1:8080/SpanMargin.aspx" + strQuery;
        strHtml = objClient.GetStringAsync(strUrl).Result;
    }

    // Posts the form back with its hidden fields, each list's selection and the given fields, as __doPostBack or a click does.
    void Post(string strTarget, params string[] arrFields)
    {
        Dictionary<string, string> dicForm = new Dictionary<string, string>();
        // Matches hidden inputs in the attribute order type, name, id, value that ASP.NET renders.
        // Entities are decoded so fields such as view state post back as they were sent.
        foreach (Match objInput in Regex.Matches(strHtml, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
            dicForm[objInput.Groups[1].Value] = WebUtility.HtmlDecode(objInput.Groups[2].Value);
        foreach (Match objSelect in Regex.Matches(strHtml, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
        {
            // A browser posts the option marked selected or, failing that, the first one. A select
            // with no options posts nothing.
            Match objOption = Regex.Match(objSelect.Value, "selected=\"selected\" value=\"([^\"]*)\"");
            if (!objOption.Success)
                objOption = Regex.Match(objSelect.Value, "value=\"([^\"]*)\"");
            if (objOption.Success)
                dicForm[objSelect.Groups[1].Value] = objOption.Groups[1].Value;
        }
        // An empty target stands for a button click, whose name and value come in arrFields.
        dicForm["__EVENTTARGET"] = strTarget;
        for (int i = 0; i < arrFields.Length; i += 2)
            dicForm[arrFields[i]] = arrFields[i + 1];
        objResponse = objClient.PostAsync(strUrl, new FormUrlEncodedContent(dicForm)).Result;
        strHtml = objResponse.Content.ReadAsStringAsync().Result;
    }

    string List(string strName)
    {
        return string.Join(",", Values(Regex.Match(strHtml, "<select name=\"" + strName + "\".*?</select>", RegexOptions.Singleline).Value, "<option.*?value=\"([^\"]*)\""));
    }

    // The report's rows, their cells joined by spaces.
    string Rows()
    {
        // The [^<] skips header rows and rows whose first cell starts with markup. Example:
        // "<tr><td>A</td><td>B</td></tr>" gives "A B", and rows are joined by ";".
        return string.Join(";", Values(strHtml, "<tr>\\s*<td>([^<].*?)</td>\\s*</tr>")).Replace("</td><td>", " ");
    }

    static List<string> Values(string strText, string strPattern)
    {
        List<string> lstValues = new List<string>();
        foreach (Match objMatch in Regex.Matches(strText, strPattern))
            lstValues.Add(objMatch.Groups[1].Value);
        return lstValues;
    }

    [Fact]
    public void LaunchOpensSpanMarginForm()
    {
        Get(Trader1);
        Assert.Equal("A,NSEFO,NSECDS", List("cmbExchange"));
        Assert.Equal("ALL", List("ddlSymbols"));
        Assert.Equal("ALL", List("ddlExpiryDate"));
        Assert.Contains("name=\"btnSubmit\"", strHtml);
        Assert.Equal(10, Regex.Matches(Rows(), "[^;]+").Count);
    }

    [Theory]
    [InlineData("WRONG")]
    [InlineData("")]
    public void RefusedKeyShowsNothingAndSignsNobodyIn(string strKey)
    {
        Get("?UserId=TRADER1&GroupId=GRP1&Key=" + strKey);
        Assert.Contains("Key passed is incorrect or blank", strHtml);
        Assert.Equal("", List("cmbExchange"));
        Assert.Equal("", Rows());
        // A new request in the same session still shows no rows, so the refused key signed nobody
        // in.
        Get("");
        Assert.Equal("", Rows());
    }

    [Fact]
    public void NobodySignedInShowsNoDataAndWritesErrorLog()
    {
        // Climbs from the test's output folder to the site's App_Data, so it depends on the usual
        // bin/Debug/<framework> layout.
        string strLog = Path.Combine(AppContext.BaseDirectory, "../../../../src/draroria/App_Data/ErrorLog.txt");
        // Only text appended after this length is searched, so earlier entries can't satisfy the
        // check.
        long lngBefore = File.Exists(strLog) ? new FileInfo(strLog).Length : 0;
        Get("");
        Assert.Equal("", List("cmbExchange"));
        Assert.Equal("", Rows());
        Assert.Contains("SpanMargin.aspx Page_Load", File.ReadAllText(strLog).Substring((int)lngBefore));
    }

    [Fact]
    public void SameSessionWithoutQueryStringShowsUsersSegmentsAndReport()
    {
        Get(Trader1);
        Get("");
        Assert.Equal("A,NSEFO,NSECDS,MCXSXFO", List("cmbExchange"));
        Assert.Equal(10, Regex.Matches(Rows(), "[^;]+").Count);
        // A second launch in the same client replaces the session's user, so the next empty query
        // lists TRADER2's segments.
        Get("?UserId=TRADER2&GroupId=GRP1&Key=Q2M8Z4");
        Get("");
        Assert.Equal("A,NSEFO", List("cmbExchange"));
    }

    [Fact]
    public void ChoosingSegmentAndSymbolListsTheirSymbolsAndExpiryDates()
    {
        Get(Trader1);
        Post("cmbExchange", "cmbExchange", "NSECDS");
        Assert.Equal("ALL,EURINR,USDINR", List("ddlSymbols"));
        Assert.Equal("2026-12-29,2027-01-27", List("ddlExpiryDate"));
        Post("ddlSymbols", "ddlSymbols", "EURINR");
        Assert.Equal("2026-12-29,ALL", List("ddlExpiryDate"));
    }

    [Fact]
    public void SubmitShowsChosenContractsWithMarginsToTwoDecimals()
    {
        Get(Trader1);
        Post("cmbExchange", "cmbExchange", "NSEFO");
        Post("ddlSymbols", "ddlSymbols", "RELIANCE");
        // An empty target with btnSubmit among the fields is what a click on the submit button
        // posts.
        Post("", "ddlExpiryDate", "2027-01-28", "btnSubmit", "Submit");
        Assert.Equal("RELIANCE FUTSTK 2027-01-28 0 XX 112,751.38 126,505.50 140,252.75 154,009.63 1,086,419.75 964,197.53", Rows());
    }

    [Fact]
    public void PageTwoShowsNextRowsOfSameFilterSortedBySymbol()
    {
        Get(Trader1);
        Post("cmbExchange", "cmbExchange", "NSEFO");
        Post("", "btnSubmit", "Submit");
        string strRows = Rows();
        // The grid's unique name as target and Page$2 as argument are what the GridView pager
        // posts.
        Post("ftrSpMar$ReportGrid", "__EVENTARGUMENT", "Page$2");
        strRows += ";" + Rows();
        Assert.Equal(12, Regex.Matches(strRows, " 2026-12-31 ").Count);
        Assert.Matches("^(BANKNIFTY [^;]+;){3}(NIFTY [^;]+;){5}(RELIANCE [^;]+;){3}TCS [^;]+$", strRows);
    }

    [Fact]
    public void ExportSendsEveryRowOfFilterAsExcelFile()
    {
        Get(Trader1);
        Post("cmbExchange", "cmbExchange", "NSEFO");
        Post("", "btnSubmit", "Submit");
        // An image button click posts its click coordinates as .x and .y fields, which tells the
        // page it was clicked.
        Post("", "ftrSpMar$btnExport.x", "5", "ftrSpMar$btnExport.y", "5");
        Assert.Equal("application/vnd.ms-excel", objResponse.Content.Headers.ContentType.MediaType);
        Assert.Equal("SpanMargin.xls", objResponse.Content.Headers.ContentDisposition.FileName);
        // The file is an HTML table, so Rows reads it like the page, and all 12 rows of the filter
        // arrive in one file.
        Assert.Equal(12, Regex.Matches(Rows(), " 2026-12-31 ").Count);
        Assert.EndsWith("TCS FUTSTK 2026-12-31 0 XX 143,501.75 161,007.00 178,503.50 196,012.25 1,382,716.05 1,227,160.49", Rows());
    }
}
