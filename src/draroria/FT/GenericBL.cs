/*
 * Shared helpers for the site: settings read once from appSettings, an error log appended to a
 * text file, user-agent and markup helpers, and the signed-in user. Every query goes through
 * DataAccess.GetDataSet, which binds its arguments in order as @p0, @p1 and so on. GetLoggedinUser
 * uses it to turn the session's UserID into a User, whose UserInfo holds the same connection
 * string. Static readonly fields are read when their class is first used.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        public static readonly string SINGLEINTERFACE_ACTIVE_STATUS = ConfigurationManager.AppSettings["SINGLEINTERFACE_ACTIVE_STATUS"];
        /// <summary>
        /// Convert.ToBoolean gives false for a missing key. Any text other than true or false, in
        /// any case, throws during type initialization, so every later use of this class fails.
        /// </summary>
        public static readonly bool EXCEPTION_STACKTRACE_STATUS = Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, bool blnStackTrace, Exception ex)
        {
            // For strPage "SpanMargin.aspx" and strMethod "Page_Load" this appends a line like
            // "<local time> SpanMargin.aspx Page_Load: <message>". The file is created if absent,
            // but App_Data must exist.
            File.AppendAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data/ErrorLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": " + ex.Message
                + (blnStackTrace ? Environment.NewLine + ex.StackTrace : "") + Environment.NewLine);
        }
    }

    public static class Utility
    {
        public static bool IsMobileDevice()
        {
            string strAgent = HttpContext.Current.Request.UserAgent ?? string.Empty;
            return strAgent.Contains("Mobi") && !strAgent.Contains("iPad");
        }

        /// <summary>
        /// This check and IsMobileDevice are never both true. iPad agents and Android agents
        /// without "Mobi" count as tablets, other agents with "Mobi" count as phones, and all the
        /// rest are neither.
        /// </summary>
        public static bool IsTabletDevice()
        {
            string strAgent = HttpContext.Current.Request.UserAgent ?? string.Empty;
            return strAgent.Contains("iPad") || (strAgent.Contains("Android") && !strAgent.Contains("Mobi"));
        }

        public static string IncludeCSS(string strName)
        {
            return "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + VirtualPathUtility.ToAbsolute("~/CSS/" + strName + ".css") + "\" />";
        }
    }

    public static class ResourceManager
    {
        public static string GetCultureSpecificNames(string strName)
        {
            return (HttpContext.GetGlobalResourceObject("Resource", strName) as string) ?? strName;
        }
    }

    public static class SessionManager
    {
        public static User GetLoggedinUser
        {
            get
            {
                // Convert.ToString turns a missing session value into an empty string, which
                // matches no row, so nobody signed in yields null. Every read of this property
                // queries the database again.
                DataTable dtUser = DataAccess.GetDataSet(DataAccess.OMConnection.ConnectionString,
                    "SELECT UserId, GroupId, ExchangesAllowed, MCXSXFIMInstruments FROM Users WHERE UserId = @p0", Convert.ToString(HttpContext.Current.Session["UserID"])).Tables[0];
                if (dtUser.Rows.Count == 0)
                {
                    return null;
                }

                DataRow drUser = dtUser.Rows[0];
                User objUser = new User();
                objUser.UserId = drUser["UserId"].ToString();
                objUser.GroupId = drUser["GroupId"].ToString();
                objUser.ExchangesAllowed = drUser["ExchangesAllowed"].ToString();
                // Empty entries are dropped, so "A,,B," gives [A, B], and an empty or NULL column
                // gives an empty list.
                objUser.LstMCXSXFIMInstruments = new List<string>(drUser["MCXSXFIMInstruments"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                objUser.UserInfo = new UserInfo(objUser.UserId, objUser.GroupId, GenericConfigManager.SINGLEINTERFACE_ACTIVE_STATUS, null);
                return objUser;
            }
        }
    }

    public class User
    {
        public string UserId, GroupId, ExchangesAllowed;
        public List<string> LstMCXSXFIMInstruments;
        public UserInfo UserInfo;
    }

    public class UserInfo
    {
        public string OMConString = DataAccess.OMConnection.ConnectionString;

        public UserInfo(string strUserId, string strGroupId, string strStatus, object objSettings)
        {
        }
    }

    internal static class DataAccess
    {
        internal static readonly ConnectionStringSettings OMConnection = ConfigurationManager.ConnectionStrings["OMConString"];

        internal static DataSet GetDataSet(string strConString, string strQuery, params string[] arrParams)
        {
            // The provider always comes from the OMConString entry, so any connection string
            // passed in must suit that provider.
            DbProviderFactory objFactory = DbProviderFactories.GetFactory(OMConnection.ProviderName);
            DataSet dsResult = new DataSet();
            using (DbConnection objCon = objFactory.CreateConnection())
            {
                objCon.ConnectionString = strConString;
                DbDataAdapter objAdapter = objFactory.CreateDataAdapter();
                objAdapter.SelectCommand = objCon.CreateCommand();
                objAdapter.SelectCommand.CommandText = strQuery;
                // The first argument binds to @p0 and the second to @p1. A query may name one
                // parameter more than once.
                for (int i = 0; i < arrParams.Length; i++)
                {
                    DbParameter objParam = objAdapter.SelectCommand.CreateParameter();
                    objParam.ParameterName = "@p" + i;
                    objParam.Value = arrParams[i];
                    objAdapter.SelectCommand.Parameters.Add(objParam);
                }
                objAdapter.Fill(dsResult);
            }
            return dsResult;
        }
    }
}
