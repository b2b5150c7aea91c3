/*
 * Recomputes every user's pinyin column from the display name with Pinyin.GetFirst, writing all
 * users in one batch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNet.Control;
using DotNet.Components;
using Car;

namespace Dotnet.Admin
{
public class Users_Xfpinyin : AdmBase
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected Button btn_fix_pin;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void btn_fix_pin_Click(object sender, EventArgs e)
    {
        string sql = @" select uid, displayname, pinyin from users_users   ";
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        sql = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Quotes in the computed value are doubled for the SQL literal. One update per user is
            // appended, so a single call writes them all.
            sql += @" update users_users set pinyin='" + Pinyin.GetFirst(dr["displayname"].ToString()).Replace("'", "''") + @"' where uid=" + dr["uid"] + @" ; ";
        }
        DBHelper.Instance.ExeNonquery(sql);
        Helper.Result(this, "操作成功");
    }
}
}
