/*
 * Shared static helpers for the setup program: an append-only error log, system and working
 * directory paths, folder permission grants, SQL Server connection tests, database creation and
 * deletion, script execution, settings-based application paths, and rewriting the connection
 * string in a Web.config file. Almost every method catches its own exceptions, writes their
 * message with WriteLog and reports failure as false or not at all. RunSql splits a script into
 * batches at GO lines and runs them in order on one connection.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Xml;

namespace Setup
{
    /// <summary>
    /// Not declared static, but FillDatabaseInfo is its only instance member; every other member is
    /// used through the type.
    /// </summary>
    class Common
    {


        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLog(string msg)
        {
            try
            {
                // The relative name puts errorlog.txt in the current working directory; Append
                // creates it when missing and adds each entry at the end.
                FileStream fs = new FileStream("errorlog.txt", FileMode.Append);
                StreamWriter streamWriter = new StreamWriter(fs);

                streamWriter.WriteLine("****************************************************************");
                streamWriter.WriteLine("日期:" + DateTime.Now);
                streamWriter.WriteLine("日志：" + msg);
                streamWriter.WriteLine("****************************************************************");
                // Closing the writer flushes it and closes the file stream; any failure in this
                // method is swallowed, so logging never throws to its caller.
                streamWriter.Close();
            }
            catch
            {

            }
        }


        /// <summary>
        /// 获取系统根目录
        /// </summary>
        public static string Root
        {
            get
            {
                string r = Environment.SystemDirectory;
                // Only one trailing backslash is removed, so callers can append a part starting
                // with \ without doubling it; e.g. C:\Windows\System32\ becomes
                // C:\Windows\System32.
                if (r.EndsWith(@"\"))
                {
                    r = r.Substring(0, r.Length - 1);
                }
                return r;
            }
        }

        /// <summary>
        /// 所在目录
        /// </summary>
        public static string CurrentPath
        {
            get
            {

                string r = Environment.CurrentDirectory;
                // A working directory at a drive root, C:\, becomes C:, so appending a \-prefixed
                // part still gives one separator.
                if (r.EndsWith(@"\"))
                {
                    r = r.Substring(0, r.Length - 1);
                }
                return r;
            }
        }


        /// <summary>
        /// 设置文件夹的权限
        /// </summary>
        /// <param name="pathname"></param>
        /// <returns></returns>
        public static bool SetPathRights(string pathname)
        {
            try
            {
                string user = "IIS_IUSRS";
                System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(pathname);

                // Assigning Normal replaces the whole attribute set, so flags such as Hidden are
                // cleared together with ReadOnly.
                if ((dInfo.Attributes & FileAttributes.ReadOnly) != 0)
                {
                    dInfo.Attributes = FileAttributes.Normal;
                }

                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // No Windows ACLs here: the same rights as file modes, for the folder and everything below it
                    // (read and write for its owner and group, no write for other accounts).
                    System.Diagnostics.Process.Start("chmod", "-R ug+rwX,o-w \"" + pathname + "\"").WaitForExit();
                    // True is returned once chmod has exited, whatever its exit code.
                    return true;
                }

                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                // This grants the IIS worker processes' group modify rights (read, write, delete; no
                // change of rights or owner), inherited by files and subfolders.
                // AddAccessRule merges the rule with the existing ones rather than replacing them.
                dSecurity.AddAccessRule(new FileSystemAccessRule(user, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                // The rule added above exists only in memory until SetAccessControl writes the
                // merged list back to the folder.
                dInfo.SetAccessControl(dSecurity);
                return true;

            }
            catch (Exception e)
            {
                // A missing folder, or a caller without rights to change the access list, ends
                // here with false.
                WriteLog(e.Message);
                return false;
            }
        }

        /// <summary>
        /// 测试数据库连接是否正确
        /// </summary>
        /// <param name="conn">连接字串</param>
        /// <returns></returns>
        public static bool CheckDb(string conn)
        {
            try
            {
                SqlConnection db = new SqlConnection(conn);
                // Success means only that Open worked, which checks server, credentials and any
                // database named in the string; no query is sent.
                db.Open();
                db.Close();
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return false;

            }
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        public static string EscapeSqlLiteral(string value)
        {
            // For text placed between single quotes: null becomes an empty string and O'Neil
            // becomes O''Neil.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 转义SQL方括号标识符中的右括号
        /// </summary>
        public static string EscapeSqlIdentifier(string value)
        {
            // For names placed between square brackets, where only ] needs doubling: a]b becomes
            // a]]b.
            return (value ?? "").Replace("]", "]]");
        }

        /// <summary>
        /// 删除某个数据库
        /// </summary>
        /// <param name="conn">连接字串</param>
        /// <param name="dbname">数据库名称</param>
        public static void DeleteDatabase(string conn, string dbname)
        {
            // One batch uses the name twice, escaped as a literal for the backup history procedure
            // and as an identifier for the database; SINGLE_USER WITH ROLLBACK IMMEDIATE ends
            // other sessions' work so their open connections do not block the DROP.
            string sql = string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = '{0}'; ALTER DATABASE [{1}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{1}]", EscapeSqlLiteral(dbname), EscapeSqlIdentifier(dbname));
            try
            {

                using SqlConnection db = new SqlConnection(conn);
                SqlCommand command = new SqlCommand(sql);
                command.Connection = db;
                db.Open();
                command.ExecuteNonQuery();
                db.Close();
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }
        }


        /// <summary>
        /// 创建一个数据库
        /// </summary>
        /// <param name="conn">连接地址</param>
        /// <param name="dbname">数据名称</param>
        /// <returns></returns>
        public static bool CreateDatabase(string conn, string dbname)
        {
            // Only the name is given, so the server's default file locations and settings apply; a
            // name already in use makes CREATE DATABASE fail and the method return false.
            string sql = string.Format(@"CREATE DATABASE [{0}] ", EscapeSqlIdentifier(dbname));
            try
            {

                using SqlConnection db = new SqlConnection(conn);
                SqlCommand command = new SqlCommand(sql);
                command.Connection = db;
                db.Open();
                command.ExecuteNonQuery();
                db.Close();
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 应用程序的名称
        /// </summary>
        public static string AppName
        {
            // A missing AppName key makes AppSettings return null, and the ToString call then
            // throws out of this getter.
            get { return ConfigurationManager.AppSettings["AppName"].ToString(); }
        }

        /// <summary>
        /// 数据库脚本名称
        /// </summary>
        public static string SqlScript
        {
            // E.g. AppName Shop gives Shop\app_data\Shop.sql, relative to the working directory
            // unless AppName is rooted.
            get { return Path.Combine(AppName, "app_data", AppName + ".sql"); }
        }


        /// <summary>
        /// 替换Web.config中的数据库连接字串
        /// </summary>
        /// <param name="FileName">文件名称</param>
        /// <param name="conn">链接地址</param>
        /// <returns></returns>
        public static bool WriteWebConfig(string FileName, string conn)
        {
            try
            {
                bool ret = false;
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched during Load.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(FileName);
                // A file without configuration/connectionStrings makes this indexer chain fail;
                // the exception is logged and false returned without saving.
                foreach (XmlNode node in xmlDocument["configuration"]["connectionStrings"].ChildNodes)
                {

                    if (node.Name == "add")
                    {
                        // The name match ignores case, and only the first matching add element is
                        // changed before the loop stops.
                        if (node.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            node.Attributes["connectionString"].Value = conn;
                            ret = true;
                            break;
                        }
                    }
                }

                // The file is saved even when no entry matched; the return value, not the save,
                // tells the caller whether the string was replaced.
                xmlDocument.Save(FileName);

                return ret;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return false;
            }
        }

        public void FillDatabaseInfo(string connectionstring)
        {
            try
            {
                string[] parts;
                parts = connectionstring.Split(';');
                string server;
                string database;


                foreach (string part in parts)
                {

                    if (part.ToLower().IndexOf("server") >= 0)
                    {

                        server = part.Split('=')[1].Trim();

                    }
                    else if (part.ToLower().IndexOf("database") >= 0)
                    {

                        database = part.Split('=')[1].Trim();

                    }

                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);

            }
        }



        /// <summary>
        /// 执行数据库脚本
        /// </summary>
        /// <param name="sqlpath">脚本地址</param>
        /// <param name="con">连接地址</param>
        public static bool RunSql(string sqlpath, string con)
        {

            // Declared outside try so the finally block can close it whatever happened.
            SqlConnection con1 = null;

            try
            {
                using (StreamReader sr = new StreamReader(sqlpath))
                {
                    con1 = new SqlConnection(con);
                    con1.Open();
                    // Each pass of the outer loop builds one batch from the lines up to the next
                    // GO line, which is dropped; e.g. lines A, go, B give batches A and B, and the
                    // last batch needs no trailing GO.
                    while (!sr.EndOfStream)
                    {
                        StringBuilder sb = new StringBuilder();
                        SqlCommand cmd = con1.CreateCommand();
                        while (!sr.EndOfStream)
                        {
                            string newline = sr.ReadLine();
                            // The whole trimmed line must be GO in any letter case, so GO 5 or a
                            // GO followed by a comment stays part of the script text.
                            if (newline != null && newline.ToUpper().Trim().Equals("GO"))
                                break;
                            sb.AppendLine(newline);
                        }
                        cmd.CommandText = sb.ToString();
                        // CommandTimeout is in seconds, so 30000 allows each batch about 8.3
                        // hours.
                        cmd.CommandTimeout = 30000;
                        // A failing batch ends the whole run, because the catch is outside the
                        // loop, and the run returns false. Batches before it stay applied.
                        cmd.ExecuteNonQuery();
                    }

                }
                return true;
            }
            catch (Exception ex)
            {

                WriteLog(ex.Message);
                return false;
            }
            finally
            {

                // Runs on success and on failure; exceptions while closing are ignored so they
                // cannot replace the method's result.
                if (con1 != null)
                {
                    try
                    {
                        con1.Close();
                        con1.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }



    }
}
