/*
 * Moves a set of users into the department chosen from a dropdown. The users are named by
 * comma-separated ids in the query string. SafeIds reduces the ids to integers before they are
 * placed in the update, and the department goes in as a parameter.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car;

namespace Dotnet.Admin
{
    public class User_MoveDept : AdmBase
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList ddl_dept;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!this.Page.IsPostBack)
            {
                // The dropdown is filled only on first load, so the posted selection survives
                // postback.
                UsersHelper.BindDept(ddl_dept, false);
            }
        }

        // 提交数据
        protected void update_Click(object sender, EventArgs e)

        {
            // Nothing is updated when no uids are given in the query string.
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                string uids = SafeIds(Request.QueryString["uids"]);
                string sql = "" +
                    "  update users_users set " +
                    "   department=@department" + // 部门
                    "   where uid in (" + uids + ");";
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@department", ddl_dept.SelectedItem.Value) });
                Helper.Result(this, "操作成功");
            }
           
        }

        /// <summary>
        /// Keeps only the tokens that int.TryParse accepts and rejoins them. For example, "3,x,
        /// 5,-2" gives "3,5,-2"; duplicates stay.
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
