/*
 * Imports one kind of staff history from an uploaded Excel sheet into hr_6, then links the new
 * rows to staff profiles. The types query value sets the template name on each load. On submit,
 * lowercased, it picks which Import method reads the sheet. Every Import method writes the same
 * hr_6 columns, fills school, majorin, company and degree from its own four sheet headers, and
 * stores the sheet's employee number in staffid with isfix=0. fixData runs after the import and
 * rewrites staffid to the matching profile's staffid with isfix=1, so it only acts on rows the
 * Import methods left at isfix=0.
 */
using DotNet.Utilities;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace profile.profile
{
    public partial class staff_history_import : System.Web.UI.Page
    {
        /// <summary>
        /// Set on every load from the raw types query value with its letter case kept, so types=Edu
        /// gives History_Template_Edu, while the import itself uses the lowercased value.
        /// </summary>
        public string templte_name = "";
        /// <summary>
        /// There is no IsPostBack check, so the template name is rebuilt on the submit postback as
        /// well.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
           templte_name = "History_Template_" + Request.QueryString["types"];
        }
        /// <summary>
        /// Refuses the request when no file is posted or its extension is not Excel, then saves the
        /// file, reads it into a DataTable and hands it to one Import method. A types value
        /// matching none of the six cases inserts nothing, yet fixData still runs and success is
        /// still reported.
        /// </summary>
        protected void btn_submit_Click(object sender, EventArgs e)
        {
            // Lowercasing lets EDU and edu choose the same case, and the lowercased value is what
            // each Import method stores in hr_6.types.
            string types = Request.QueryString["types"].ToLower();
            string filePath = "";
            if (!FileUpload1.HasFile)
            {
                Helper.Result(this, "请选择文件");
                return;
            }
            // GetExtension keeps the dot, so report.XLSX yields .XLSX, which the case-insensitive
            // check accepts.
            string extension = System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
            if (!IsExcelExtension(extension))
            {
                Helper.Result(this, "请选择Excel文件");
                return;
            }
            // The name is the current second and a new guid, so two uploads in the same second
            // get their own files.
            filePath = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N") + extension;
            // MapPath turns the relative temp path into a disk path; this method does not delete
            // the saved file afterwards.
            FileUpload1.SaveAs(Server.MapPath(filePath));
            // ExcelToTable gets the relative path, not the mapped one, and the Import methods then
            // index the table's columns by header text, so a sheet lacking any header its method
            // reads makes that row access throw.
            System.Data.DataTable dt = ExcelHelper.ExcelToTable(filePath);
            switch (types)
            {
                case "edu":
                    ImportEdu(dt, types);
                    break;
                case "works":
                    ImportWorks(dt, types);
                    break;
                case "tech":
                    ImportTech(dt, types);
                    break;
                case "promote":
                    ImportPromote(dt, types);
                    break;
                case "jc":
                    ImportJc(dt, types);
                    break;
                case "other":
                    ImportOther(dt, types);
                    break;
            }
            
            // fixData is not limited to this upload: it relinks every hr_6 row still at isfix=0,
            // including rows left unmatched by earlier imports.
            fixData();
            Helper.Result(this, "操作成功");
            return;
        }
        /// <summary>
        /// True only for .xls or .xlsx in any letter case; a file with no extension gives an empty
        /// string, which matches neither and is refused.
        /// </summary>
        private static bool IsExcelExtension(string extension)
        {
            return string.Equals(extension, ".xls", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Collects one update per hr_6 row whose stored code matches a profile staffcode and sends
        /// them all in a single call. For example, an hr_6 row with id 7 and staffid E001, joined
        /// to a profile with staffcode E001 and staffid 42, adds "update hr_6 set
        /// staffid=42,isfix=1 where id=7 ;".
        /// </summary>
        public void fixData()
        {
            // The inner join drops hr_6 rows whose code has no profile, so they keep isfix=0 and
            // are tried again on the next run.
            string qsql = " select hr_profiles.staffid, A.id  from hr_profiles inner join  (select id,staffid from hr_6 where isfix=0) A\r\n"
                    + "on hr_profiles.staffcode=A.staffid ";
            DataSet ds = DBHelper.Instance.ExeDataSet(qsql);
            qsql = "";
            string staffid = "";
            string tableid = "";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                staffid = dr["staffid"].ToString();
                tableid = dr["id"].ToString();
                // A profile with an empty staffid adds no statement, so its hr_6 row stays
                // unfixed.
                if (staffid != "")
                {
                    qsql = qsql + " update hr_6 set staffid=" + staffid + ",isfix=1 where id=" + tableid + " ; ";
                   }
            }
            // With no matches the batch stays empty and no database call is made.
            if (qsql != "")
            {
                DBHelper.Instance.ExeNonquery(qsql);

            }
        }

        /// <summary>
        /// Inserts one hr_6 row per sheet row, reusing one open connection and one command. Each
        /// insert runs by itself with no transaction, so a failing row stops the loop and leaves
        /// the earlier rows in hr_6.
        /// </summary>
        public void ImportEdu(System.Data.DataTable table,string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            // The 900-second timeout applies to each single insert, not to the whole loop.
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            // The "0" start value is overwritten by every row before use, so it never reaches the
            // insert.
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["所在学校"].ToString().Trim();
                dept = dr["院系"].ToString().Trim();
                level = dr["班级"].ToString().Trim();
                body = dr["专业"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell is stored as 1900-1-1 instead of an empty string;
                // both dates are passed as text.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                // The command is reused, so without clearing, the second row would add the same
                // parameter names again.
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                // This is the sheet's employee number, not a profile id; fixData later swaps it
                // for the profile's staffid.
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close(); 
        }

        /// <summary>
        /// Same flow as ImportEdu. Only the four headers read into title, dept, level and body
        /// differ, and they still land in school, company, degree and majorin.
        /// </summary>
        public void ImportWorks(System.Data.DataTable table, string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["所在公司"].ToString().Trim();
                dept = dr["部门"].ToString().Trim();
                level = dr["上级领导"].ToString().Trim();
                body = dr["职务"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell becomes 1900-1-1, as in ImportEdu.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Same flow as ImportEdu, reading four skill-related headers into the shared school,
        /// company, degree and majorin columns.
        /// </summary>
        public void ImportTech(System.Data.DataTable table, string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["具有技能"].ToString().Trim();
                dept = dr["技能类型"].ToString().Trim();
                level = dr["主攻方向"].ToString().Trim();
                body = dr["技能等级"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell becomes 1900-1-1, as in ImportEdu.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Same flow as ImportEdu; the former position goes into degree and the new one into
        /// majorin.
        /// </summary>
        public void ImportPromote(System.Data.DataTable table, string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["所在公司"].ToString().Trim();
                dept = dr["所在部门"].ToString().Trim();
                level = dr["原职务"].ToString().Trim();
                body = dr["新职务"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell becomes 1900-1-1, as in ImportEdu.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Same flow as ImportEdu; the reward or penalty amount is stored as trimmed text in the
        /// company column, whatever number format the sheet shows.
        /// </summary>
        public void ImportJc(System.Data.DataTable table, string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["奖惩类别"].ToString().Trim();
                dept = dr["奖惩金额"].ToString().Trim();
                level = dr["其他"].ToString().Trim();
                body = dr["奖惩原因"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell becomes 1900-1-1, as in ImportEdu.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }
        /// <summary>
        /// Same flow as ImportEdu, reading four check-up headers into the shared columns. A types
        /// value of other therefore always stores this layout in hr_6.
        /// </summary>
        public void ImportOther(System.Data.DataTable table, string types)
        {
            using System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 900;
            conn.Open();
            string start_date = "";
            string end_date = "";
            string title = "";
            string body = "";
            string dept = "";
            string level = "";
            string staffcode = "0";

            foreach (System.Data.DataRow dr in table.Rows)
            {
                start_date = dr["开始日期"].ToString().Trim();
                end_date = dr["结束日期"].ToString().Trim();
                staffcode = dr["员工号"].ToString().Trim();
                title = dr["体检结果"].ToString().Trim();
                dept = dr["体检医院"].ToString().Trim();
                level = dr["说明"].ToString().Trim();
                body = dr["医生建议"].ToString().Trim();
                string note = dr["备注"].ToString().Trim();

                // An empty start or end cell becomes 1900-1-1, as in ImportEdu.
                if (start_date == "") start_date = "1900-1-1";
                if (end_date == "") end_date = "1900-1-1";
                cmd.Parameters.Clear();
                cmd.CommandText = " insert into hr_6 (staffid,from1,to1,school,majorin,note,types,company,degree,isfix) values (@staffid,@from1,@to1,@school,@majorin,@note,@types,@company,@degree,0);";
                cmd.Parameters.AddWithValue("@staffid", staffcode);
                cmd.Parameters.AddWithValue("@from1", start_date);
                cmd.Parameters.AddWithValue("@to1", end_date);
                cmd.Parameters.AddWithValue("@school", title);
                cmd.Parameters.AddWithValue("@majorin", body);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.Parameters.AddWithValue("@types", types);
                cmd.Parameters.AddWithValue("@company", dept);
                cmd.Parameters.AddWithValue("@degree", level);
                cmd.ExecuteNonQuery();
            }
            conn.Close();
        }
    }
}
