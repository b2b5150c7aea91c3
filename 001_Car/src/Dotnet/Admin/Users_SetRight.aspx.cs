/*
 * Edits role membership either for one user (query id) or for a batch of users (query uids), using
 * a two-list mover of available and granted roles. On first load it fills the mover, and for a
 * single user it moves already-granted roles to the right list through a client script. Button1
 * saves the right list: for one user through UsersHelper.UpdateUserRoles, and for a batch by
 * adding missing roles while keeping existing ones. The reset button, shown only in batch mode,
 * deletes the batch's roles and grants exactly the right list.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Car;

namespace Dotnet.Admin
{
    public class Users_SetRight : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbl_username;
        protected Dotnetcms.Controls.xMover ctlRoles;
        protected Button Button1;
        protected Button reset;

        /// <summary>
        /// uid and uids are parsed from the query string on every request, including postbacks,
        /// because the click handlers depend on them.
        /// </summary>
        int uid = 0;
        string uids = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.Request.QueryString["id"]))
            {
                // int.Parse throws if id is present but not numeric.
                uid = int.Parse(this.Request.QueryString["id"]);
            }
            if (!string.IsNullOrEmpty(this.Request.QueryString["uids"]))
            {
                uids = SafeIds(this.Request.QueryString["uids"]);
            }

            if (!IsPostBack)
            {


                DataTable rolesdt = UsersHelper.GetAllRoles();
                // 可用所有角色
                ArrayList rolelist = new ArrayList();
                foreach (DataRow dr in rolesdt.Rows)
                {
                    rolelist.Add(dr["rolename"].ToString());
                }
                if (uid > 0)
                {
                    // Rows[0] assumes a user with this id exists.
                    lbl_username.Text = UsersHelper.GetUserInfoById(uid).Rows[0]["displayname"].ToString();
                    // Reset is hidden in single-user mode; it is shown again below only when uids
                    // is present.
                    reset.Visible = false;
                    // The stored role list is separated by semicolons. Empty pieces, such as the
                    // one after a trailing semicolon, are skipped below.
                    string[] rolestrs = UsersHelper.GetUserRolesString(uid).Split(';');
                    // 已经授予的角色
                    string script = "<script>";
                    foreach (string roletr in rolestrs)
                    {
                        if (roletr != "")
                        {
                            // Each granted role is added to the right list box on the client by
                            // AddListItem; the box's element id is the mover's ClientID plus
                            // _rightlstbox. The role is also removed from the available list so it
                            // appears on one side only.
                            script += "AddListItem( document.getElementById('" + ctlRoles.ClientID + "_rightlstbox') ,'" + roletr + "', '" + roletr + "');";
                            rolelist.Remove(roletr);
                        }
                    }
                    script += "</script>";
                    ctlRoles.LeftListDataSource = rolelist;
                    ctlRoles.RightListDataSource = rolestrs;
                    ctlRoles.DataBind();
                    Page.RegisterStartupScript("registerSelected", script);
                }

                if (!string.IsNullOrEmpty(uids))
                {
                    ctlRoles.LeftListDataSource = rolelist;
                    ctlRoles.DataBind();
                    // In batch mode, the confirm prompts warn that update keeps existing roles
                    // while reset removes them.
                    Button1.Attributes.Add("onclick", "return confirm('更新角色会保留原有角色');");
                    reset.Attributes.Add("onclick", "return confirm('重置角色会删除原有所有的角色');");
                    reset.Visible = true;
                }
            }

        }
        // 修改用户角色
        protected void Button1_Click(object sender, EventArgs e)
        {
            ArrayList newroles = new ArrayList();
            foreach (ListItem li in ctlRoles.RightItems)
            {
                newroles.Add(li.Text);
            }
            string[] newroleArray = (string[])newroles.ToArray(typeof(string));
            if (uid > 0)
            {
                UsersHelper.UpdateUserRoles(uid, newroleArray);
                Helper.ResultRefresh(this, "操作成功");
            }
            else if (uids != "")
            {
                string[] uidArray = uids.Split(',');
                string upsql = "";
                List<SqlParameter> paras = new List<SqlParameter>();
                foreach (string rl in newroleArray)
                {
                    // Parameter names are numbered from the list's current size, so roles a and b
                    // become @role0 and @role1. Each role's value is passed once and reused for
                    // every uid.
                    string roleParam = "@role" + paras.Count;
                    paras.Add(new SqlParameter(roleParam, rl));
                    foreach (string uidtmp in uidArray)
                    {
                        // Each uid and role pair is inserted only if absent, so a batch update
                        // never removes or duplicates roles. With uids 3,5 and two roles, four
                        // statements are built.
                        if (rl != "" && uidtmp != "")
                        {
                            upsql += @" if(not exists(select * from users_usersinroles where uid=" + uidtmp + " and rolename=" + roleParam + @" ))
                                    begin
                                     insert into users_usersinroles(uid,rolename) values(" + uidtmp + "," + roleParam + @" )
                                    end  ; ";
                        }
                    }
                }
                if (upsql != "")
                {
                    DBHelper.Instance.ExeNonquery(upsql, paras.ToArray());
                    // No message appears when the right list is empty, because no SQL is run.
                    Helper.ResultRefresh(this, "操作成功,您可以点击具体用户的角色来查看效果");
                }
            }
        }
        // 重置角色
        protected void reset_Click(object sender, EventArgs e)
        {
            if (uids != "")
            {
                // Existing roles are deleted first, so the inserts below need no existence check.
                DBHelper.Instance.ExeNonquery(@" delete from users_usersinroles where uid in (" + uids + ") ");
                string upsql = "";
                List<SqlParameter> paras = new List<SqlParameter>();
                string[] uidArray = uids.Split(',');
                foreach (ListItem li in ctlRoles.RightItems)
                {
                    if (li.Text != "")
                    {
                        string roleParam = "@role" + paras.Count;
                        paras.Add(new SqlParameter(roleParam, li.Text));
                        foreach (string uidtmp in uidArray)
                        {
                            upsql += @"  insert into users_usersinroles(uid,rolename) values("+uidtmp+"," + roleParam + @" );   ";

                        }
                    }
                }
                if (upsql != "")
                {
                    DBHelper.Instance.ExeNonquery(upsql, paras.ToArray());
                }
                // The message shows even when the right list is empty, which leaves the users with
                // no roles.
                Helper.ResultRefresh(this, "操作成功,您可以点击具体用户的角色来查看效果");
            }
        }

        /// <summary>
        /// Keeps only integer tokens, for example "7,a,9" gives "7,9". The joined result is what
        /// goes into the IN list and the insert statements above.
        /// </summary>
        private static string SafeIds(string ids)
        {
            List<string> idlist = new List<string>();
            foreach (string idtmp in ids.Split(','))
            {
                int idnum;
                if (int.TryParse(idtmp, out idnum))
                {
                    idlist.Add(idnum.ToString());
                }
            }
            return string.Join(",", idlist.ToArray());
        }
    }
}
