/*
 * Reads and writes users, departments and roles in the users_users, users_dept, users_roles and
 * users_usersinroles tables through DBHelper with parameters. Login compares the MD5 hex of the
 * password. Both login paths issue a non-persistent forms-auth cookie whose name is the uid, which
 * UserHelper later parses back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

/// <summary>
/// 用户、部门、角色的读写
/// </summary>
public class UsersHelper
{
    // 返回用户id，失败返回0
    public static int Login(string username, string password)
    {
        object obj = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username and password=@password",
            new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)) });
        // No matching row gives null, so the result is 0 and no cookie is issued.
        int uid = obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        if (uid > 0) FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        return uid;
    }

    // 域验证通过后登录，本地没有该用户时新建
    public static int LoginAd(string username)
    {
        SqlParameter[] paras = new SqlParameter[] { new SqlParameter("@username", username) };
        object obj = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username", paras);
        if (obj == null || obj == DBNull.Value)
        {
            // The new row's password is '', which never equals a 32-character hash, so this user
            // cannot sign in through Login. SCOPE_IDENTITY returns a decimal, which
            // Convert.ToInt32 accepts.
            obj = DBHelper.Instance.ExeScalar("insert into users_users(username,displayname,password) values(@username,@username,'');select SCOPE_IDENTITY()",
                new SqlParameter[] { new SqlParameter("@username", username) });
        }
        int uid = Convert.ToInt32(obj);
        // No password is checked here; it only maps the name to a uid and signs in.
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        return uid;
    }

    public static void Logout()
    {
        FormsAuthentication.SignOut();
        // Session.Abandon discards session state once the request ends.
        HttpContext.Current.Session.Abandon();
    }

    public static DataTable GetUserInfoById(int uid)
    {
        // Returns an empty table when the uid has no row.
        return DBHelper.Instance.ExeDataSet("select * from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
    }

    // 密码为空时不修改密码
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel, string fax,
        string office, string title, string staffcode, string avtor, string sex, string intro, string mobile, string other)
    {
        // Only "" skips the password column, and the @password parameter is still passed but
        // unused. A null password is not "", so it stores the hash of "".
        string sql = "update users_users set username=@username,email=@email,department=@department,displayname=@displayname,tel=@tel,fax=@fax,office=@office,"
            + "title=@title,staffcode=@staffcode,avtor=@avtor,sex=@sex,intro=@intro,mobile=@mobile" + (password == "" ? "" : ",password=@password") + " where uid=@uid";
        DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] {
            new SqlParameter("@username", username), new SqlParameter("@email", email), new SqlParameter("@department", department),
            new SqlParameter("@displayname", displayname), new SqlParameter("@tel", tel), new SqlParameter("@fax", fax), new SqlParameter("@office", office),
            new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@avtor", avtor), new SqlParameter("@sex", sex),
            new SqlParameter("@intro", intro), new SqlParameter("@mobile", mobile), new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@uid", uid) });
    }

    public static void BindDept(DropDownList ddl, bool showAll)
    {
        ddl.Items.Clear();
        // The optional first item has an empty value; department items use the name as both text
        // and value.
        if (showAll) ddl.Items.Add(new ListItem("全部", ""));
        foreach (DataRow dr in DBHelper.Instance.ExeDataSet("select catname from users_dept order by catname").Tables[0].Rows)
        {
            ddl.Items.Add(dr["catname"].ToString());
        }
    }

    public static DataTable GetAllRoles()
    {
        return DBHelper.Instance.ExeDataSet("select rolename from users_roles order by rolename").Tables[0];
    }

    // 分号分隔的角色名
    public static string GetUserRolesString(int uid)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet("select rolename from users_usersinroles where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
        string roles = "";
        // Each role is followed by ";", e.g. "admin;driver;"; IsInRole skips the empty last piece.
        foreach (DataRow dr in dt.Rows) roles += dr["rolename"] + ";";
        return roles;
    }

    public static void UpdateUserRoles(int uid, string[] roles)
    {
        // All memberships are deleted first, so an empty array clears every role. Each non-empty
        // name is then inserted as given, duplicates included.
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", uid) });
        foreach (string role in roles)
        {
            if (role == "") continue;
            DBHelper.Instance.ExeNonquery("insert into users_usersinroles(uid,rolename) values(@uid,@rolename)",
                new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@rolename", role) });
        }
    }
}
