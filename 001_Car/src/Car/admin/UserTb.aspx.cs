/*
 * Copies users and their roles from the appform database into this application's tables on demand.
 * The user copy replaces the whole table. The role copy only adds pairs that are missing and keeps
 * any extra local roles.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car;
using System.Data;

namespace Car.admin
{
    public class UserTb : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Button tb_user;
        protected Button btn_role;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        // 同步用户
        protected void tb_user_Click(object sender, EventArgs e)
        {
            // Truncate and copy run in one batch. select * requires both users_users tables to
            // have the same columns in the same order.
            string upsql = @"truncate table car.dbo.users_users;  insert into car.dbo.users_users select * from appform.dbo.users_users ";
            DBHelper.Instance.ExeNonquery(upsql);
            Helper.Result(this, "操作成功");
        } 

        // 同步角色
        protected void btn_role_Click(object sender, EventArgs e)
        {
            string upsql = @" select uid, rolename from appform.dbo.users_usersinroles ";
            DataSet ds = DBHelper.Instance.ExeDataSet(upsql);

            upsql = ""; 

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string uid = dr["uid"].ToString();
                // Single quotes are doubled so a role name forms a valid SQL string literal.
                string rolename = dr["rolename"].ToString().Replace("'", "''");
                // Each uid and role pair is inserted only if not already present, so repeated
                // syncs add no duplicates.
                upsql += @" if(not exists (select * from users_usersinroles where uid=" + uid + " and rolename='" + rolename + @"' )) ";
                upsql += @"begin insert into users_usersinroles(uid,rolename) values ("+uid+",'"+rolename+@"') end; ";
            }
            DBHelper.Instance.ExeNonquery(upsql);
            Helper.Result(this, "操作成功");
        }
    }
}
