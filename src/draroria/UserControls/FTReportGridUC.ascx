<%@ Control Language="C#" CodeBehind="FTReportGridUC.ascx.cs" Inherits="FTReportGridUC" %>
<div class="ReportTools">
    <asp:ImageButton ID="btnExport" runat="server" ImageUrl="~/Images/Excel.svg" AlternateText="Export to Excel" Visible="false" OnClick="btnExport_Click" />
    <input id="btnPrint" type="button" runat="server" value="Print" visible="false" onclick="window.print();" />
</div>
<asp:GridView ID="ReportGrid" runat="server" CssClass="Grid" AllowPaging="true" OnPageIndexChanging="ReportGrid_PageIndexChanging" OnRowDataBound="ReportGrid_RowDataBound" />
