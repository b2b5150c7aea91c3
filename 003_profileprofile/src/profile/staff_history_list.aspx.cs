/*
 * Lists and exports one category of staff history records, taken from hr_6 joined to hr_profiles
 * and chosen by the types query string. Requests without types are redirected to the edu category.
 * Export builds a query in which the generic columns school, company, degree and majorin get
 * category-specific headings, adds text filters, runs it through DBHelper and sends the browser an
 * Excel file written under ../temp. GetActive marks the current category's tab, and
 * gv_edu_RowDataBound relabels the grid headers with the same headings Export uses.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace profile.profile
{
public class staff_history_list : System.Web.UI.Page
{
    protected TextBox txt_displayname;
    protected TextBox txt_dept;
    protected TextBox txt_key;
    protected Button btn_search;
    protected LinkButton lb_export;
    protected GridView gv_edu;
    protected SqlDataSource sds_edu;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This check also runs on postbacks, so any request missing types is redirected, including
        // a form post.
        if (Request.QueryString["types"] == null)
        { Response.Redirect("staff_history_list.aspx?types=edu"); }
    }

    /// <summary>
    /// Doubles single quotes so the text stays inside an SQL string literal, e.g. O'Neil becomes
    /// O''Neil; null yields an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    public void Export(object sender, EventArgs e)
    {
        string sql = "  ";
        string _types = Request.QueryString["types"] ;
        switch (_types)
        {
            case "edu":
                // All six categories read the same columns and differ only in their aliases, so
                // the Excel headings follow the category.
                sql = " select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 所在学校,company 院系,degree 班级,hr_6.majorin 专业, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;
            case "works":
                sql = " select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 原所在公司,company 原部门,degree 上级领导,hr_6.majorin 职务, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;
            case "tech":
                sql = " select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 技术职称,company 职称类型,degree 专业方向,hr_6.majorin 证书等级, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;
            case "promote":
                sql = "select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 原部门,company 新部门,degree 原职务,hr_6.majorin 新职务, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;
            case "jc":
                sql = "select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 奖惩类别,company 奖惩金额,degree 其他,hr_6.majorin 奖惩原因, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;
            case "other":
                sql = "select displayname as 姓名,dept 部门, status 状态,from1 开始时间,to1 结束时间,school 体检结果,company 体检医院,degree 其他,hr_6.majorin 体检说明, hr_6.note 备注  from hr_6 inner  join hr_profiles\r\non hr_6.staffid=hr_profiles.staffid  ";
                break;

        }
        sql += " where   types='" + SqlText(_types) + "' ";
        if (txt_displayname.Text != "")
        {
            sql += " and  displayname like '%" + SqlText(txt_displayname.Text) + "%'";
        }
        if (txt_dept.Text != "")
        {
            sql += "  and dept like '%" + SqlText(txt_dept.Text) + "%'";
        }
        if (txt_key.Text != "")
        {
            // Matches the key anywhere in the four columns joined together, so a match may span
            // two fields; under SQL Server's default null handling, a row with any of these
            // columns null never matches.
            sql += " and  company+school+degree+hr_6.majorin like '%" + SqlText(txt_key.Text) + "%'";
        }
        sql+=" order by id desc" ;
        DataSet ds = DBHelper.Instance. ExeDataSet(sql);
        // A new GUID gives each export its own file name under ../temp.
        string excelname=Guid.NewGuid()+".xlsx";
        ExcelHelper.TableToExcel(ds.Tables[0], "../temp/"+excelname);
        Response.Redirect("../temp/"+excelname);
    }

    public string GetActive(string _types)
    {
        // A missing or empty types counts as edu, the same default Page_Load redirects to.
        string types = Request.QueryString["types"] ?? "";
        if (types == "")
        {
            types = "edu";
        }
        if (types == _types)
        {
            return "active";
        }
        else
            return "";
    }

    protected void gv_edu_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            string types = Request.QueryString["types"];
            // Cells 5 to 8 are the sixth to ninth columns, which relies on the grid placing the
            // four generic columns after five leading ones, as in Export's query; an unknown types
            // leaves the headers unchanged.
            switch (types)
            {
                case "edu":
                    e.Row.Cells[5].Text = "所在学校";
                    e.Row.Cells[6].Text = "院系";
                    e.Row.Cells[7].Text = "班级";
                    e.Row.Cells[8].Text = "专业";
                    break;
                case "works":
                    e.Row.Cells[5].Text = "原所在公司";
                    e.Row.Cells[6].Text = "原部门";
                    e.Row.Cells[7].Text = "上级领导";
                    e.Row.Cells[8].Text = "职务";
                    break;
                case "tech":
                    e.Row.Cells[5].Text = "技术职称";
                    e.Row.Cells[6].Text = "职称类型";
                    e.Row.Cells[7].Text = "专业方向";
                    e.Row.Cells[8].Text = "证书等级";
                    break;
                case "promote":
                    e.Row.Cells[5].Text = "原部门";
                    e.Row.Cells[6].Text = "新部门";
                    e.Row.Cells[7].Text = "原职务";
                    e.Row.Cells[8].Text = "新职务";
                    break;
                case "jc":
                    e.Row.Cells[5].Text = "奖惩类别";
                    e.Row.Cells[6].Text = "奖惩金额";
                    e.Row.Cells[7].Text = "其他";
                    e.Row.Cells[8].Text = "奖惩原因";
                    break;
                case "other":
                    e.Row.Cells[5].Text = "体检结果";
                    e.Row.Cells[6].Text = "体检医院";
                    e.Row.Cells[7].Text = "其他";
                    e.Row.Cells[8].Text = "体检说明";
                    break;
            }
        }
    }
}
}
