/*
 * Builds the segment list and the contract and SPAN margin queries for the Span Margin report,
 * each run through DataAccess.GetDataSet with positional parameters. In GetSpanMargin a segment id
 * of "A" stands for every segment, and "A" is the id of the ALL row that AllowedExchForSpanMargin
 * adds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FT.GenericBL;

namespace FT.TradingBL
{
    public static class CommonMethods
    {
        // The segments on which SPAN margin is charged: the derivatives segments.
        static readonly string[] arrSpanSegments = { "NSEFO", "NSECDS", "MCXSXFO" };

        /// <summary>
        /// Rows follow the order of the user's list, and segments are matched exactly and
        /// case-sensitively. Example: "NSEFO,NSECM,MCXSXFO" with an empty instrument list and
        /// blnAll true gives (ALL, A) and (NSEFO, NSEFO). NSECM isn't a SPAN segment, and MCXSXFO
        /// needs at least one instrument.
        /// </summary>
        public static DataTable AllowedExchForSpanMargin(string strExchangesAllowed, List<string> lstMCXSXFIMInstruments, bool blnAll)
        {
            DataTable dtExch = new DataTable();
            dtExch.Columns.Add("Exchange");
            dtExch.Columns.Add("SegmentId");
            if (blnAll)
            {
                dtExch.Rows.Add("ALL", "A");
            }
            foreach (string strSegment in strExchangesAllowed.Split(','))
            {
                if (Array.IndexOf(arrSpanSegments, strSegment) >= 0
                    && (strSegment != "MCXSXFO" || (lstMCXSXFIMInstruments != null && lstMCXSXFIMInstruments.Count > 0)))
                {
                    dtExch.Rows.Add(strSegment, strSegment);
                }
            }
            return dtExch;
        }

        public static string FormatNumber(double dblValue, int intDecimals)
        {
            // The N format uses the current culture's group separator, so 1234.5 with 2 decimals
            // gives "1,234.50" in an English culture.
            return dblValue.ToString("N" + intDecimals);
        }
    }

    public static class Scrip
    {
        /// <summary>
        /// It is appended after a WHERE condition, so it must follow one. It keeps instruments
        /// whose names start with FUT or OPT, such as FUTSTK.
        /// </summary>
        const string FUT_AND_OPT = " AND (Instrument LIKE 'FUT%' OR Instrument LIKE 'OPT%')";

        public static DataSet GetScripSymbolsForFutAndOptions(string strConString, string strSegmentId)
        {
            return DataAccess.GetDataSet(strConString, "SELECT DISTINCT Symbol FROM Contracts WHERE SegmentId = @p0" + FUT_AND_OPT + " ORDER BY Symbol", strSegmentId);
        }

        public static DataSet GetScripExpDateForFutAndOptions(string strConString, string strSegmentId, string strSymbol)
        {
            // Only an empty symbol skips the symbol filter, since '' = '' then holds.
            return DataAccess.GetDataSet(strConString, "SELECT DISTINCT ExpiryDate FROM Contracts WHERE SegmentId = @p0 AND (@p1 = '' OR Symbol = @p1)"
                + FUT_AND_OPT + " ORDER BY ExpiryDate", strSegmentId, strSymbol);
        }
    }

    public static class Reports
    {
        public static DataSet GetSpanMargin(string strConString, string strSegmentId, string strInstrumentType, bool blnSummary)
        {
            // Setting either parameter to 'A' drops its filter. The bracketed aliases become the
            // result's column names.
            return DataAccess.GetDataSet(strConString, "SELECT c.Symbol, c.Instrument, c.ExpiryDate, c.StrikePrice, c.OptionType,"
                + " s.InitialMarginLong AS [Initial Margin Long], s.InitialMarginShort AS [Initial Margin Short],"
                + " s.TotalMarginLong AS [Total Margin Long], s.TotalMarginShort AS [Total Margin Short],"
                + " s.FutureValueLong AS [Total Future Value Long], s.FutureValueShort AS [Total Future Value Short]"
                + " FROM SpanMargins s JOIN Contracts c ON c.Token = s.Token WHERE (@p0 = 'A' OR c.SegmentId = @p0) AND (@p1 = 'A' OR c.Instrument = @p1)", strSegmentId, strInstrumentType);
        }
    }
}
