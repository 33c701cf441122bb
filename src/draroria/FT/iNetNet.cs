using System;
using System.Data;
using FT.GenericBL;

namespace FT.iNetNet
{
    public static class CommonMethods
    {
        public static string GetSessionId(string strUserId, string strGroupId, int intInterface)
        {
            // Only a non-empty key counts, and the first matching row wins if several match.
            DataTable dtKey = DataAccess.GetDataSet(DataAccess.OMConnection.ConnectionString,
                "SELECT SessionKey FROM Users WHERE UserId = @p0 AND GroupId = @p1 AND SessionKey <> ''", strUserId, strGroupId).Tables[0];

            // A user who isn't found, or has no key, has no session: no key passed equals a new Guid.
            return dtKey.Rows.Count > 0 ? dtKey.Rows[0]["SessionKey"].ToString() : Guid.NewGuid().ToString();
        }
    }
}
