<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SpanMargin.aspx.cs" Inherits="SpanMargin" Title="Span Margin" %>
<%@ Register Src="~/UserControls/PopupHeader.ascx" TagPrefix="uc" TagName="PopupHeader" %>
<%@ Register Src="~/UserControls/FTReportGridUC.ascx" TagPrefix="uc" TagName="FTReportGrid" %>
<%@ Register Assembly="draroria" Namespace="FTWebControl" TagPrefix="ft" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <%= strCSS %>
</head>
<body>
    <form id="frmSpanMargin" runat="server">
        <uc:PopupHeader ID="PopupHeader1" runat="server" />
        <input type="hidden" id="hdClientId" runat="server" />
        <input type="hidden" id="hdGroupId" runat="server" />
        <div class="Filter">
            <ft:FTWebLabel ID="FTWebLabel4" runat="server" Text="Exchange" />
            <asp:DropDownList ID="cmbExchange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExchange_SelectedIndexChanged" />
            <ft:FTWebLabel ID="lblSymbol" runat="server" Text="Symbol" />
            <asp:DropDownList ID="ddlSymbols" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSymbols_SelectedIndexChanged" />
            <ft:FTWebLabel ID="lblExpiryDate" runat="server" Text="Expiry Date" />
            <asp:DropDownList ID="ddlExpiryDate" runat="server" />
            <ft:FTWebButton ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        </div>
        <ft:FTWebLabel ID="lblMessage" runat="server" CssClass="Message" />
        <div id="ocDiv" runat="server">
            <uc:FTReportGrid ID="ftrSpMar" runat="server" />
        </div>
    </form>
</body>
</html>
