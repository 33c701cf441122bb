    public partial class SpanMargin
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdClientId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGroupId;
        protected UserControls_PopupHeader PopupHeader1;
        protected FTWebControl.FTWebLabel FTWebLabel4;
        protected System.Web.UI.WebControls.DropDownList cmbExchange;
        protected FTWebControl.FTWebLabel lblSymbol;
        protected System.Web.UI.WebControls.DropDownList ddlSymbols;
        protected FTWebControl.FTWebLabel lblExpiryDate;
        protected System.Web.UI.WebControls.DropDownList ddlExpiryDate;
        protected FTWebControl.FTWebButton btnSubmit;
        protected FTWebControl.FTWebLabel lblMessage;
        protected FTReportGridUC ftrSpMar;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ocDiv;
        protected System.Web.UI.HtmlControls.HtmlForm frmSpanMargin;
    }
