/*
 * The host page keeps the report's DataTable and rebinds it. The setter properties pass values
 * straight to the inner controls. Grid paging, row binding and the export click reach the page
 * through public events, with this control as sender. ReportGridPageChange sets the page index
 * before binding, and ExportReportGrid sends text the page has already rendered as the whole
 * response.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

// The site's report grid: a paged GridView with export to Excel and print.
public class FTReportGridUC : UserControl
{
    public GridView ReportGrid;
    protected ImageButton btnExport;
    protected HtmlInputButton btnPrint;
    public bool ExcelClick, EmailReport;

    public event EventHandler<GridViewPageEventArgs> gvPageEvent;
    public event EventHandler<GridViewRowEventArgs> gvRowEvent;
    public event EventHandler<ImageClickEventArgs> gvExportEvent;

    #region Properties

    public bool GridPaging
    {
        set { ReportGrid.AllowPaging = value; }
    }

    public Unit BorderWidth
    {
        set { ReportGrid.BorderWidth = value; }
    }

    public bool CSVReport
    {
        set { btnExport.Visible = value; }
    }

    public bool PrintReport
    {
        set { btnPrint.Visible = value; }
    }

    #endregion

    #region Methods

    public void BindReportGrid(DataTable dtReport)
    {
        ReportGrid.DataSource = dtReport;
        ReportGrid.DataBind();
    }

    public void ReportGridPageChange(DataTable dtReport, int intPageIndex)
    {
        // The index must be set before DataBind for the grid to render that page.
        ReportGrid.PageIndex = intPageIndex;
        BindReportGrid(dtReport);
    }

    public void ExportReportGrid(StringWriter strWriter, DataTable dtReport, string strFileName)
    {
        // Clearing drops the page markup buffered so far, so the download holds only the writer's
        // text.
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        // A name of "SpanMargin" gives SpanMargin.xls, the file name the export test expects.
        Response.AddHeader("Content-Disposition", "attachment; filename=" + strFileName + ".xls");
        Response.Write(strWriter.ToString());
        Response.Flush();
        // Mono now and then loses the abort of Response.End in the page's catch: nothing more may follow the file.
        Response.SuppressContent = true;
        Response.End();
    }

    #endregion

    #region Events

    protected void ReportGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvPageEvent(this, e);
    }

    protected void ReportGrid_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        gvRowEvent(this, e);
    }

    protected void btnExport_Click(object sender, ImageClickEventArgs e)
    {
        gvExportEvent(this, e);
    }

    #endregion
}
