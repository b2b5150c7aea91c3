/*
 * Imports staff profiles from an uploaded Excel sheet into hr_profiles in one bulk copy, then
 * resolves their departments. Button1_Click saves and reads the file and adds a guid column whose
 * default stamps every row with one batch id. It also turns empty date cells into nulls and passes
 * the table with a header-to-column map to BulkCopy. The shared batch id then lets a single update
 * touch only this import's rows when it swaps department paths for ids and names from hr_dept.
 */
using DotNet.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace profile.profile
{
    public partial class staff_staff_Import : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Steps run in a fixed order: save, read, add columns, clear empty dates, bulk copy, then
        /// the department update, which needs the rows already written.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string exel_url = "";
            // With no uploaded file the import is refused.
            if (FileUpload1.HasFile)
            {
                string extension = System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
                if (!IsExcelExtension(extension))
                {
                    Helper.Result(this, "请选择Excel文件");
                    return;
                }
                // The name is the current second plus a new guid, so two uploads in the same
                // second do not overwrite each other's file.
                exel_url = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N") + extension;
                FileUpload1.SaveAs(Server.MapPath(exel_url));
            }
            else
            {
                Helper.Result(this, "请选择文件");
                return;
            }

            // ExcelToTable receives the relative path; later code reads the columns by their
            // header text.
            System.Data.DataTable dt = ExcelHelper.ExcelToTable(exel_url);

            // One guid is shared by the whole upload rather than one per row, since the final
            // update filters on it.
            string strid = Guid.NewGuid().ToString();
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String"); //设置数据类型
            dc.ColumnName = "guid"; //设置列名
            dc.AutoIncrement = false;
            dc.Caption = "guid";
            dc.ReadOnly = false;
            dc.Unique = false;
            // Because the table already holds the sheet rows when this column is added, the
            // default fills every existing row with the same batch id.
            dc.DefaultValue = strid;
            dt.Columns.Add(dc);

            string username = UserHelper.GetUserName;
            DataColumn dcc = new DataColumn();
            dcc.DataType = System.Type.GetType("System.String"); //设置数据类型
            dcc.ColumnName = "opusername"; //设置列名
            dcc.AutoIncrement = false;
            dcc.Caption = "opusername";
            dcc.ReadOnly = false;
            dcc.Unique = false;
            // The current user name is set the same way on every row.
            dcc.DefaultValue = username;
            dt.Columns.Add(dcc);

            // Reading a header the sheet lacks throws here, before anything is written. An empty
            // cell is replaced with null, so the date column gets no value instead of an empty
            // string.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (dr["出生日期"].ToString() == "")
                {
                    dr["出生日期"] = null;
                }
                if (dr["入职日期"].ToString() == "")
                {
                    dr["入职日期"] = null;
                }
                if (dr["离职日期"].ToString() == "")
                {
                    dr["离职日期"] = null;
                }
                if (dr["试用开始日期"].ToString() == "")
                {
                    dr["试用开始日期"] = null;
                }
                if (dr["试用结束日期"].ToString() == "")
                {
                    dr["试用结束日期"] = null;
                }
                if (dr["转正日期"].ToString() == "")
                {
                    dr["转正日期"] = null;
                }
                if (dr["合同开始日期"].ToString() == "")
                {
                    dr["合同开始日期"] = null;
                }
                if (dr["合同结束日期"].ToString() == "")
                {
                    dr["合同结束日期"] = null;
                }
                if (dr["首次工作日期"].ToString() == "")
                {
                    dr["首次工作日期"] = null;
                }
            }
            // Commits the null edits so every row is in the unchanged state before the copy.
            dt.AcceptChanges();
            
            // Each entry is {database column, spreadsheet header}. BulkCopy maps from the header
            // to the column, so a header missing from the sheet makes the copy fail.
            List<string[]> list_sql_columns = new List<string[]>();
            list_sql_columns.Add(new string[] { "displayname", "中文姓名" });
            list_sql_columns.Add(new string[] { "staffcode", "员工号" });
            list_sql_columns.Add(new string[] { "enname", "英文名" });
            list_sql_columns.Add(new string[] { "title", "行政职务" });
            list_sql_columns.Add(new string[] { "dept", "员工部门" });
            list_sql_columns.Add(new string[] { "username", "系统登陆名" });
            list_sql_columns.Add(new string[] { "office", "办公地点" });
            list_sql_columns.Add(new string[] { "email", "邮件" });
            list_sql_columns.Add(new string[] { "tel", "办公电话" });
            list_sql_columns.Add(new string[] { "fax", "传真" });
            list_sql_columns.Add(new string[] { "sex", "性别" });
            list_sql_columns.Add(new string[] { "mobile", "手机" });
            list_sql_columns.Add(new string[] { "idcardtype", "证件类型" });
            list_sql_columns.Add(new string[] { "idcard", "证件号" });
            list_sql_columns.Add(new string[] { "status", "员工状态" });
            list_sql_columns.Add(new string[] { "prop", "用工性质" });
            list_sql_columns.Add(new string[] { "position", "岗位等级" });
            list_sql_columns.Add(new string[] { "rank", "员工职级" });
            list_sql_columns.Add(new string[] { "politics", "政治面貌" });
            list_sql_columns.Add(new string[] { "birthday", "出生日期" });
            list_sql_columns.Add(new string[] { "joinin", "入职日期" });
            list_sql_columns.Add(new string[] { "leavedate", "离职日期" });
            list_sql_columns.Add(new string[] { "shiyongstart", "试用开始日期" });
            list_sql_columns.Add(new string[] { "shiyongend", "试用结束日期" });
            list_sql_columns.Add(new string[] { "zzdate", "转正日期" });
            list_sql_columns.Add(new string[] { "htstart", "合同开始日期" });
            list_sql_columns.Add(new string[] { "htend", "合同结束日期" });
            list_sql_columns.Add(new string[] { "firstworkdate", "首次工作日期" });
            list_sql_columns.Add(new string[] { "graduate", "毕业院校" });
            list_sql_columns.Add(new string[] { "majorin", "专业" });
            list_sql_columns.Add(new string[] { "study", "学历" });
            list_sql_columns.Add(new string[] { "jianlisource", "简历来源" });
            list_sql_columns.Add(new string[] { "country", "国籍" });
            list_sql_columns.Add(new string[] { "province2", "籍贯" });
            list_sql_columns.Add(new string[] { "nation", "民族" });
            list_sql_columns.Add(new string[] { "marry", "婚姻" });
            list_sql_columns.Add(new string[] { "haschild", "是否已育" });
            list_sql_columns.Add(new string[] { "blood", "血型" });
            list_sql_columns.Add(new string[] { "privatemobile", "私人手机" });
            list_sql_columns.Add(new string[] { "privateemail", "私人邮件" });
            list_sql_columns.Add(new string[] { "qq", "QQ" });
            list_sql_columns.Add(new string[] { "weixin", "微信" });
            list_sql_columns.Add(new string[] { "address", "现居址" });
            list_sql_columns.Add(new string[] { "address2", "籍贯地址" });
            list_sql_columns.Add(new string[] { "urgentcontactpeople", "紧急联系人" });
            list_sql_columns.Add(new string[] { "urgentcontacttel", "紧急联系电话" });
            list_sql_columns.Add(new string[] { "urgentcontactpeople2", "紧急联系人2" });
            list_sql_columns.Add(new string[] { "urgentcontacttel2", "紧急联系电话2" });
            list_sql_columns.Add(new string[] { "shebaotype", "社保种类" });
            list_sql_columns.Add(new string[] { "shebaono", "社保号" });
            list_sql_columns.Add(new string[] { "yibaono", "医保号" });
            list_sql_columns.Add(new string[] { "gjjno", "公积金号" });
            list_sql_columns.Add(new string[] { "bankname", "工资开户行" });
            list_sql_columns.Add(new string[] { "bankcardno", "工资卡号" });
            list_sql_columns.Add(new string[] { "contractno", "合同编号" });
            list_sql_columns.Add(new string[] { "contractbelongto", "合同属地" });
            list_sql_columns.Add(new string[] { "profilecode", "档案编号" });
            list_sql_columns.Add(new string[] { "note", "备注" });
            list_sql_columns.Add(new string[] { "leavereason", "离职原因" });
            // guid is the only added column in the map, and copying it is how the update below
            // finds this batch.
            list_sql_columns.Add(new string[] { "guid", "guid" });
            // Inserts all rows in one operation; a mapping or conversion failure throws here, and
            // the department update below then does not run.
            BulkCopy("hr_profiles", dt, list_sql_columns);

            // After the insert, the dept text holds the full department path. This update looks it
            // up in hr_dept, stores the id in deptid and replaces dept with deptname. The left
            // join means rows with no matching department get a null deptid and keep their dept text.
            string qsql = " update hr_profiles set  dept=isnull(deptname, dept),  deptid=hr_dept.id  from hr_profiles left join hr_dept on hr_profiles.dept=hr_dept.fulldeptname where hr_profiles.guid='" + strid + "'";
            // For example, a row whose dept text equals an hr_dept fulldeptname gets that row's id
            // in deptid and its deptname in dept.
            DBHelper.Instance.ExeNonquery(qsql);
            Helper.Result(this, "操作成功");
        }
        /// <summary>
        /// Same rule as the history import page: only .xls or .xlsx in any letter case passes.
        /// </summary>
        private static bool IsExcelExtension(string extension)
        {
            return string.Equals(extension, ".xls", StringComparison.OrdinalIgnoreCase)
                || string.Equals(extension, ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Bulk inserts every row of dtData in one operation. Each list entry maps a source column
        /// (index 1) to a destination column (index 0). KeepIdentity writes identity values from
        /// the source instead of letting the server generate them.
        /// </summary>
        public void BulkCopy(string strTableName, DataTable dtData, List<string[]> list)
        {
            // The bulk copy opens its own connection from this string, separate from the DBHelper
            // call that follows it.
            string _connstr = Helper.GetCon("connectionString");
            using (System.Data.SqlClient.SqlBulkCopy bulkCopy = new System.Data.SqlClient.SqlBulkCopy(_connstr, System.Data.SqlClient.SqlBulkCopyOptions.KeepIdentity))
            {
                bulkCopy.DestinationTableName = strTableName;//The name of the target table on the server  服务端要copy的目标表的名称 

                // Mappings are added in list order; Add takes the source name first, which is
                // index 1 of each entry.
                for (int i = 0; i < list.Count; i++)
                {
                    bulkCopy.ColumnMappings.Add(list[i][1], list[i][0]);//table 1 里面的列名和table2里面的映射
                }
                bulkCopy.WriteToServer(dtData);
                bulkCopy.Close();
            }
        }
    }
}
