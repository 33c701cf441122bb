/*
 * Shows span margin rows for a chosen exchange segment, symbol and expiry date in the ftrSpMar
 * report grid control. On first load it wires the grid's page, row and export events and works out
 * the user. That user comes either from session or query-string values checked against a key, or
 * from the logged-in session user. It then fills the exchange list, cascades into the symbol and
 * expiry lists, and binds the grid. Each submit, page change or export calls BindDataGrid again,
 * which fetches the whole segment and filters it in memory. Data-row formatting relies on hdrRow,
 * which is stored when the header row is bound and read for each later row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;
using FT.iNetNet;
using FT.TradingBL;
using FT;
using System.Data;
using System.IO;

    public partial class SpanMargin : BasePage, System.Web.SessionState.IRequiresSessionState 
    {
        /// <summary>
        /// Filled either by GetSpanMarginViewParameters, when a query string is present, or from
        /// the logged-in session user.
        /// </summary>
        protected string strUserId = String.Empty, strGroupId = String.Empty, strDealerCode = String.Empty;
        protected string strGroupCode = String.Empty, strKey = String.Empty, strODINConn = String.Empty;
        protected string strRMSQSPath = String.Empty;
        /// <summary>
        /// Set in Page_Load only when there is no query string, so it is still null at the exchange
        /// binding in the query-string path; BindSymbols and BindExpiryDates reassign it from the
        /// session.
        /// </summary>
        User objUser;
        UserInfo userinfo = null;
        protected string strCSS = string.Empty;
        /// <summary>
        /// Holds the grid's header row during a single binding so ftrSpMar_gvRowEvent can find each
        /// data cell's column name by index; it is not kept between requests.
        /// </summary>
        GridViewRow hdrRow;


        #region Properties

        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)this.Context.Profile;
            }
        }
        protected ASP.global_asax ApplicationInstance
        {
            get
            {
                return (ASP.global_asax)this.Context.ApplicationInstance;
            }
        }
        protected bool IsMobileRequest;
        protected bool IsTabletRequest;



        #endregion



        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

                // Handlers are attached on every request, including postbacks, because event
                // wiring does not survive between requests; without it, paging and export
                // postbacks would not reach this page.
                ftrSpMar.gvPageEvent += new EventHandler<GridViewPageEventArgs>(ftrSpMar_gvPageEvent);
                ftrSpMar.gvRowEvent += new EventHandler<GridViewRowEventArgs>(ftrSpMar_gvRowEvent);
                ftrSpMar.gvExportEvent += new EventHandler<ImageClickEventArgs>(ftrSpMar_gvExportEvent);

                IsMobileRequest = Utility.IsMobileDevice();
                IsTabletRequest = Utility.IsTabletDevice();
                strCSS = Utility.IncludeCSS("Grid");

                //Grid attributes
                if (IsMobileRequest || IsTabletRequest)
                {
                    // BindDataGrid later sets PrintReport again from the row count, so this value
                    // holds only until the grid is bound.
                    ftrSpMar.EmailReport = false;
                    ftrSpMar.PrintReport = false;
                }

                if (!Page.IsPostBack)
                {

                    lblMessage.Text = "";
                    // A query string means the caller passes identity values that must match the
                    // key before anything is bound.
                    if (Request.QueryString.Count > 0)
                    {
                        GetSpanMarginViewParameters();
                        // The key must equal the session id computed from the user and group ids;
                        // on a mismatch UserID leaves the session and the page returns before any
                        // list or grid is bound.
                        if (FT.iNetNet.CommonMethods.GetSessionId(strUserId, strGroupId, 0) != strKey)
                        {

                            lblMessage.Text = "Key passed is incorrect or blank";
                            Session.Remove("UserID");
                            return;
                        }

                        // Built from the passed ids only to obtain the OM connection string.
                        userinfo = new UserInfo(strUserId, strGroupId, GenericConfigManager.SINGLEINTERFACE_ACTIVE_STATUS, null);

                        strODINConn = userinfo.OMConString;
                    }
                    else
                    {
                        objUser = SessionManager.GetLoggedinUser;
                        strUserId = objUser.UserId;
                        strGroupId = objUser.GroupId;

                        strODINConn = objUser.UserInfo.OMConString;
                    }

                    // Allowed exchanges come from the session's logged-in user in both paths; the
                    // instrument list is passed as null when objUser was not set above.
                    cmbExchange.DataSource = FT.TradingBL.CommonMethods.AllowedExchForSpanMargin(SessionManager.GetLoggedinUser.ExchangesAllowed, objUser == null ? null : objUser.LstMCXSXFIMInstruments, true);
                    cmbExchange.DataTextField = "Exchange";
                    cmbExchange.DataValueField = "SegmentId";
                    cmbExchange.DataBind();
                    cmbExchange.Focus();

                    // Runs after the exchange list is bound so it reads the first segment; it also
                    // binds expiry dates, so both filter values exist before BindDataGrid runs.
                    BindSymbols();

                    ftrSpMar.BindReportGrid(BindDataGrid());
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("SpanMargin.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }


        #endregion



        #region Methods


        private void GetSpanMarginViewParameters()
        {
            try
            {
                // Convert.ToString turns a missing Product entry into an empty string, so that
                // case takes the query-string branch; in the DIET branch a missing session entry
                // throws, and the catch leaves the remaining fields empty.
                if (Convert.ToString(Session["Product"]) == "DIET")
                {
                    strUserId = Session["UserID"].ToString();
                    strGroupId = Session["GroupId"].ToString();
                    strDealerCode = Session["DealerCode"].ToString();
                    strGroupCode = Session["GroupCode"].ToString();
                    strKey = Session["SessionID"].ToString();
                }
                else
                {
                    strUserId = Convert.ToString(Request.QueryString["UserId"]);
                    // Storing the id here is what the key check in Page_Load removes again when
                    // the key does not match.
                    Session["UserID"] = strUserId;
                    strGroupId = Convert.ToString(Request.QueryString["GroupId"]);
                    strDealerCode = Convert.ToString(Request.QueryString["DealerCode"]);
                    strGroupCode = Convert.ToString(Request.QueryString["GroupCode"]);
                    strKey = Convert.ToString(Request.QueryString["Key"]);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("FundsView.aspx", "GetFundsViewParameters", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }



        /// <summary>
        /// Header cells get nowrap in both branches and their text translated, except on tablets,
        /// which keep the raw text. Data cells in any of the six margin and value columns are
        /// parsed as double and formatted to two decimals. The match uses the header text after
        /// translation.
        /// </summary>
        protected void ftrSpMar_gvRowEvent(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.Header)
            {
                hdrRow = e.Row;

                for (int col = 0; col < e.Row.Cells.Count; col++)
                {
                    if (IsTabletRequest)
                    {
                        hdrRow.Cells[col].Style.Add("white-space", "nowrap");
                    }
                    else
                    {
                        hdrRow.Cells[col].Style.Add("white-space", "nowrap");
                    }
                    string str = ResourceManager.GetCultureSpecificNames(e.Row.Cells[col].Text);
                    if (IsTabletRequest)
                    {
                        str = e.Row.Cells[col].Text;
                    }
                    e.Row.Cells[col].Text = str;
                }
            }
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                for (int col = 0; col < e.Row.Cells.Count; col++)
                {
                    if (hdrRow.Cells[col].Text == "Initial Margin Long"
                        || hdrRow.Cells[col].Text == "Initial Margin Short"
                        || hdrRow.Cells[col].Text == "Total Margin Long"
                        || hdrRow.Cells[col].Text == "Total Margin Short"
                        || hdrRow.Cells[col].Text == "Total Future Value Long"
                        || hdrRow.Cells[col].Text == "Total Future Value Short")
                    {
                        e.Row.Cells[col].Text = FT.TradingBL.CommonMethods.FormatNumber(Convert.ToDouble(e.Row.Cells[col].Text), 2);
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds with the current exchange, symbol and expiry selections.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            ftrSpMar.BindReportGrid(BindDataGrid());
        }

        /// <summary>
        /// Fetches all span margin rows for the segment, then narrows them with a DataView
        /// RowFilter. For example, symbol NIFTY plus an expiry X gives "Symbol = 'NIFTY' and
        /// ExpiryDate = 'X'". An expiry alone gives " ExpiryDate = 'X'", and ALL for both gives an
        /// empty filter that keeps every row. A blank segment leaves dsSpMar null, so the Tables
        /// access throws, the catch logs it and null is returned.
        /// </summary>
        DataTable BindDataGrid()
        {
            DataTable dtSpMar = null;
            try
            {

                DataSet dsSpMar = null;
                DataView dvSpMar = null;

                string strSegmentId = cmbExchange.SelectedValue;
                string strSymbol = ddlSymbols.SelectedValue;
                string strExpiryDate = ddlExpiryDate.SelectedValue;
                string strSpanFilter = string.Empty;

                if (strSegmentId.Trim() != "")
                {
                    // The connection string is read from the session's logged-in user on every
                    // call, not from strODINConn.
                    dsSpMar = Reports.GetSpanMargin(SessionManager.GetLoggedinUser.UserInfo.OMConString, strSegmentId, "A", false);
                }

                if (dsSpMar.Tables.Count > 0)
                {
                    dtSpMar = dsSpMar.Tables[0];

                    dvSpMar = dtSpMar.DefaultView;

                    if (strSymbol != "ALL")
                    {
                        // Single quotes are doubled because the RowFilter expression uses
                        // quote-delimited string literals.
                        strSpanFilter = "Symbol = '" + strSymbol.Replace("'", "''") + "'";
                    }

                    if (strExpiryDate != "ALL" && strExpiryDate != "")
                    {
                        strSpanFilter = strSpanFilter != "" ? strSpanFilter + " and ExpiryDate = '" + strExpiryDate.Replace("'", "''") + "'" : " ExpiryDate = '" + strExpiryDate.Replace("'", "''") + "'";

                    }

                    dvSpMar.RowFilter = strSpanFilter;
                    dvSpMar.Sort = "Symbol ASC";

                    // ToTable copies the rows in the view's filtered and Symbol-sorted order, so
                    // the grid and the export see that order.
                    dtSpMar = dvSpMar.ToTable();

                    // CSV and print options are shown only when the filtered table has rows.
                    if (dtSpMar.Rows.Count > 0)
                    {
                        ftrSpMar.CSVReport = true;
                        ftrSpMar.PrintReport = true;
                    }
                    else
                    {
                        ftrSpMar.CSVReport = false;
                        ftrSpMar.PrintReport = false;
                    }

                }

                return dtSpMar;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("SpanMargin.aspx", "SubmitClick", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }

            return dtSpMar;

        }

        /// <summary>
        /// The table is not kept between requests, so it is fetched and filtered again before
        /// moving to the new page index.
        /// </summary>
        private void ftrSpMar_gvPageEvent(object sender, GridViewPageEventArgs e)
        {
            ftrSpMar.ReportGridPageChange(BindDataGrid(), e.NewPageIndex);
        }


        /// <summary>
        /// Turns paging off and sets Excel mode so the whole table renders at once. It renders the
        /// grid to a string and turns paging back on, then passes the HTML and the table to
        /// ExportReportGrid under the name SpanMargin.
        /// </summary>
        void ftrSpMar_gvExportEvent(object sender, ImageClickEventArgs e)
        {
            try
            {
                ftrSpMar.GridPaging = false;
                ftrSpMar.ExcelClick = true;
                ftrSpMar.BorderWidth = 1;

                DataTable dtSpMar = BindDataGrid();
                ftrSpMar.BindReportGrid(dtSpMar);


                StringWriter strWriter = new StringWriter();
                HtmlTextWriter htmlWriter = new HtmlTextWriter(strWriter);
                ftrSpMar.ReportGrid.RenderControl(htmlWriter);
                ftrSpMar.GridPaging = true;

                ftrSpMar.ExportReportGrid(strWriter, dtSpMar, "SpanMargin");
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("SpanMargin.aspx", "ftrSpMar_gvExportEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
        }


        /// <summary>
        /// Left empty so that rendering the grid outside the page's form render pass does not throw
        /// ASP.NET's server-form check.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }

        /// <summary>
        /// Reloads symbols for the selected segment and inserts ALL at index 0, which makes it the
        /// default selection. For segment A the list is locked to ALL. It ends by rebinding expiry
        /// dates so they match the new symbol; any exception is swallowed silently.
        /// </summary>
        void BindSymbols()
        {
            try
            {
                ddlSymbols.Items.Clear();

                string strSegment = Convert.ToString(cmbExchange.SelectedValue);
                objUser = SessionManager.GetLoggedinUser;

                DataSet dsContract = Scrip.GetScripSymbolsForFutAndOptions(objUser.UserInfo.OMConString, strSegment);

                if (dsContract.Tables.Count > 0)
                {
                    ddlSymbols.DataSource = dsContract.Tables[0];
                    ddlSymbols.DataTextField = "Symbol";
                    ddlSymbols.DataValueField = "Symbol";
                    ddlSymbols.DataBind();
                }

                ddlSymbols.Items.Insert(0, new ListItem("ALL", "ALL"));

                if (strSegment != "A")
                {
                    ddlSymbols.Enabled = true;
                }
                else
                {
                    ddlSymbols.SelectedValue = "ALL";
                    ddlSymbols.Enabled = false;
                }

                BindExpiryDates();
            }
            catch (Exception)
            {
            }
        }

        void BindExpiryDates()
        {
            try
            {
                ddlExpiryDate.Items.Clear();

                string strSegment = Convert.ToString(cmbExchange.SelectedValue);
                string strSymbol = Convert.ToString(ddlSymbols.SelectedValue);

                // An empty symbol makes the expiry query cover every symbol in the segment.
                if (strSymbol == "ALL")
                {
                    strSymbol = "";
                }

                objUser = SessionManager.GetLoggedinUser;
                DataSet dsContract = Scrip.GetScripExpDateForFutAndOptions(objUser.UserInfo.OMConString, strSegment, strSymbol);

                if (dsContract.Tables.Count > 0)
                {
                    ddlExpiryDate.DataSource = dsContract.Tables[0];
                    ddlExpiryDate.DataTextField = "ExpiryDate";
                    ddlExpiryDate.DataValueField = "ExpiryDate";
                    ddlExpiryDate.DataBind();
                }

                // ALL is appended after the dates only when a specific symbol is chosen or the
                // segment is A. With symbol ALL in another segment there is no ALL expiry, so the
                // first date is selected.
                if (strSymbol != string.Empty || strSegment == "A")
                {
                    ddlExpiryDate.Items.Add(new ListItem("ALL", "ALL"));
                }

                if (strSegment != "A")
                {
                    ddlExpiryDate.Enabled = true;
                }
                else
                {
                    // Segment A forces ALL, which BindDataGrid then treats as no expiry filter.
                    ddlExpiryDate.SelectedValue = "ALL";
                    ddlExpiryDate.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion



        #region Form Events

        /// <summary>
        /// Changing the exchange cascades to symbols and then to expiry dates.
        /// </summary>
        protected void cmbExchange_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindSymbols();
        }

        /// <summary>
        /// Changing the symbol reloads only the expiry dates.
        /// </summary>
        protected void ddlSymbols_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindExpiryDates();
        }





        #endregion




    }
