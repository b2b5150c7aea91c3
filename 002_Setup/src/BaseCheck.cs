/*
 * Setup helpers that check for IIS by looking for its manager executable, run a batch file from
 * the application's data folder to change SQL Server login security, and create or update a SQL
 * login and make it db_owner of a given database. Every method catches its own exceptions and
 * writes the message through Common.WriteLog, so callers see only a false result or nothing at
 * all. The login setup runs four statements in a fixed order, each on a fresh connection, so one
 * failing step does not stop the later ones.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Setup
{
    namespace Code
    {
        /// <summary>
        /// Holds only static methods and no fields.
        /// </summary>
        public class BaseCheck
        {
            /// <summary>
            /// 检测IIS是否安装完成
            /// </summary>
            /// <param name="lbl">需要显示检测路径的控件</param>
            /// <returns></returns>
            public static bool CheckIIS(Label lbl)
            {
                try
                {
                    lbl.Text = "";
                    // Common.Root has its trailing backslash removed, so a system directory of
                    // C:\Windows\System32 gives C:\Windows\System32\inetsrv\inetmgr.exe; the label
                    // shows this path before the test so the user sees what was probed.
                    string inetmgrPath = Common.Root + @"\inetsrv\inetmgr.exe";
                    lbl.Text = inetmgrPath;
                    // Only the presence of the manager executable is tested; nothing else about
                    // IIS is checked.
                    if (File.Exists(inetmgrPath) == true)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    Common.WriteLog(e.Message);
                }

                // Reached only after an exception was logged; the label may then still be empty
                // from the clearing above.
                return false;

            }

            /// <summary>
            /// 修改sql数据库允许sa账号登录
            /// </summary>
            public static void ChangeMSSQLSecurity(bool isSqlExpress)
            {
                try
                {
                    string batchFile = "";
                    // AppName comes from app settings, so the path is
                    // AppName\app_data\MSSQLEXPRESS.BAT or AppName\app_data\MSSQL.BAT; a relative
                    // AppName is resolved against the working directory.
                    if (isSqlExpress)
                    {
                        batchFile = Path.Combine(Common.AppName, "app_data", "MSSQLEXPRESS.BAT");
                    }
                    else
                    {
                        batchFile = Path.Combine(Common.AppName, "app_data", "MSSQL.BAT");
                    }
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.FileName = batchFile;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    // WaitForExit blocks the caller until the batch ends; its exit code is not
                    // read, so only failures to start, such as a missing file, reach the log.
                    proc.WaitForExit();
                    proc.Close();
                }
                catch (Exception e)
                {
                    Common.WriteLog(e.Message);
                }
            }

            /// <summary>
            /// 赋予sql数据库账号用户密码权限
            /// </summary>
            /// <param name="conn">sa账号用户链接串</param>
            /// <param name="db">要赋予的数据库</param>
            /// <param name="username">用户名</param>
            /// <param name="password">密码</param>
            public static void SetDbUserNameAndPwd(string conn, string db, string username, string password)
            {
                // Names go inside [...] and need only ] doubled, values go inside '...' and need
                // only ' doubled; e.g. username a]b'c becomes a]]b'c as identifier and a]b''c as
                // literal.
                string loginName = Common.EscapeSqlIdentifier(username);
                string loginLiteral = Common.EscapeSqlLiteral(username);
                string pwdLiteral = Common.EscapeSqlLiteral(password);
                string dbName = Common.EscapeSqlIdentifier(db);
                // Runs in master because logins are server-level; an existing login gets its
                // password reset instead of raising an error, so a second run with a new password
                // updates it.
                string createLoginSql = " \r\nUSE master \r\nIF NOT EXISTS (SELECT * FROM master.dbo.syslogins WHERE loginname = N'" + loginLiteral + "') \r\nBEGIN \r\n        create login [" + loginName + "] with password='" + pwdLiteral + "' \r\nEND  \r\nelse\r\nbegin\r\n alter login [" + loginName + "] with password='" + pwdLiteral + "' \r\nend\r\n \r\n";
                string enableLoginSql = " ALTER LOGIN [" + loginName + "] ENABLE ;   ";
                // The steps must run in this order: the login must exist before sp_grantdbaccess
                // maps it to a database user, and that user must exist before sp_addrolemember can
                // add it to db_owner.
                string grantAccessSql = " \r\nUSE [" + dbName + "] \r\nEXEC sp_grantdbaccess N'" + loginLiteral + "'";
                string addRoleSql = " \r\nUSE [" + dbName + "] \r\nEXEC sp_addrolemember N'db_owner', N'" + loginLiteral + "'  ";
                // Each statement has its own connection and try block, so a failure, such as a
                // database user that already exists on a repeat run, is logged and the following
                // steps still run.
                try
                {
                    using SqlConnection db1 = new SqlConnection(conn);
                    SqlCommand command1 = new SqlCommand(createLoginSql);
                    command1.Connection = db1;
                    db1.Open();
                    command1.ExecuteNonQuery();
                    db1.Close();
                }
                catch (Exception ex)
                {
                    Common.WriteLog(ex.Message);
                }
                try
                {
                    using SqlConnection db1 = new SqlConnection(conn);
                    SqlCommand command1 = new SqlCommand(enableLoginSql);
                    command1.Connection = db1;
                    db1.Open();
                    command1.ExecuteNonQuery();
                    db1.Close();
                }
                catch (Exception ex)
                {
                    Common.WriteLog(ex.Message);
                }
                try
                {
                    using SqlConnection db1 = new SqlConnection(conn);
                    SqlCommand command1 = new SqlCommand(grantAccessSql);
                    command1.Connection = db1;
                    db1.Open();
                    command1.ExecuteNonQuery();
                    db1.Close();
                }
                catch (Exception ex)
                {
                    Common.WriteLog(ex.Message);
                }

                try
                {
                    using SqlConnection db1 = new SqlConnection(conn);
                    SqlCommand command1 = new SqlCommand(addRoleSql);
                    command1.Connection = db1;
                    db1.Open();
                    command1.ExecuteNonQuery();
                    db1.Close();
                }
                catch (Exception ex)
                {
                    Common.WriteLog(ex.Message);
                }
            }
        }
    }
}
