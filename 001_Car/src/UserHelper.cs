/*
 * Reads the signed-in user from the forms-authentication identity, whose name holds the numeric
 * uid. The user row is loaded through UsersHelper once per request and kept in HttpContext.Items,
 * while role checks query the role list on every call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// 当前登录用户（表单验证票据中的名称为 uid）
/// </summary>
public class UserHelper
{
    public static int GetUserId
    {
        get
        {
            HttpContext context = HttpContext.Current;
            int uid;
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated) return 0;
            // A non-numeric identity name counts as anonymous, giving 0.
            return int.TryParse(context.User.Identity.Name, out uid) ? uid : 0;
        }
    }

    static DataRow CurrentUser
    {
        get
        {
            HttpContext context = HttpContext.Current;
            int uid = GetUserId;
            if (uid <= 0) return null;
            string key = "current_user_" + uid;
            if (context.Items[key] == null)
            {
                DataTable dt = UsersHelper.GetUserInfoById(uid);
                // When the user has no row, null is stored, so the lookup is repeated on each
                // later read in the same request.
                context.Items[key] = dt.Rows.Count > 0 ? dt.Rows[0] : null;
            }
            return context.Items[key] as DataRow;
        }
    }

    public static string GetUserName
    {
        // The second CurrentUser read comes from context.Items, so this costs at most one query
        // per request.
        get { return CurrentUser == null ? "" : CurrentUser["displayname"].ToString(); }
    }

    public static string GetDeptname
    {
        get { return CurrentUser == null ? "" : CurrentUser["department"].ToString(); }
    }

    public static bool IsInRole(string role)
    {
        int uid = GetUserId;
        if (uid <= 0) return false;
        foreach (string r in UsersHelper.GetUserRolesString(uid).Split(';'))
        {
            // The match is case-insensitive and trims the requested role, so "Admin " matches a
            // stored "admin".
            if (r != "" && string.Equals(r, role.Trim(), StringComparison.OrdinalIgnoreCase)) return true;
        }
        return false;
    }

    // 分号分隔的角色，属于其一即可
    public static bool IsInAnyRoles(string roles)
    {
        foreach (string r in roles.Split(';'))
        {
            // Blank pieces are skipped. Each IsInRole call runs its own query, so "a;b;c" may
            // query up to three times.
            if (r.Trim() != "" && IsInRole(r)) return true;
        }
        return false;
    }
}
