/*
 * Installs the application from a web form that takes server, database name, login and password.
 * It refuses to run while lock.txt exists and checks both write access and a connection to master.
 * It then drops any database with the given name, creates it again, runs app_data/car.sql batch by
 * batch, writes the connection string and application path into web.config, and creates lock.txt
 * so it cannot run again until that file is deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace Helpdesk.Install
{
    public class _Default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox svr;
        protected System.Web.UI.WebControls.TextBox db;
        protected System.Web.UI.WebControls.TextBox uid;
        protected System.Web.UI.WebControls.TextBox pwd;
        protected System.Web.UI.WebControls.Button Button1;
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

        protected void Button1_Click(object sender, System.EventArgs e)
        {
            // ApplicationPath is "/" at a site root and, for example, "/car" under a virtual
            // directory. The slash is appended only in the second case, giving "/car/".
            string appname = Request.ApplicationPath;
            if (!appname.EndsWith("/"))
            {
                appname += "/";
            }
            string script = "car.sql";
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = svr.Text;
            csb.InitialCatalog = db.Text;
            csb.UserID = uid.Text;
            csb.Password = pwd.Text;
            // One builder yields two strings. conn targets the new database and is later saved to
            // web.config. conn1 points at master, so the database can be dropped and created
            // before it exists.
            string conn = csb.ConnectionString;
            csb.InitialCatalog = "master";
            string conn1 = csb.ConnectionString;

            if (svr.Text == "" || uid.Text == "" || pwd.Text == "")
            {
                Helper.Result(this, "参数无法为空");
                return;
            }

            bool isLock = System.IO.File.Exists(Server.MapPath("lock.txt"));
            if( isLock )
            {
                Helper.Result(this, "请先删除install下的lock.txt文件");
                return;
            }

            try
            {
                // Writing a throwaway file proves the install folder is writable, which lock.txt
                // needs later. The test file is left in place.
                System.IO.File.WriteAllText(Server.MapPath("test_right.txt"), "test");
            }
            catch
            {
                Helper.Result(this, "系统无权写入文件夹权限，请给予文件夹读写权限。");
                return;
            }

            if (!CheckDb(conn1))
            {
                Helper.Result(this, "系统无法连接数据库" );
                return;
            }

            //create database
            try
            {
                // Any existing database with this name is dropped first, so running against a live
                // database destroys its data. Errors are ignored so a first install can proceed.
                DeleteDatabase(conn1, db.Text);
            }
            catch
            {
            }
            try
            {
                if (!CreateDatabase(conn1, db.Text))
                {
                    Helper.Result(this, "系统无法创建数据库");
                    return;
                }
            }
            catch
            {

            }

            SqlConnection connection = null;
            try
            {
                using (StreamReader reader = new StreamReader(Server.MapPath("~/app_data/" + script)))
                {

                    // Attempt to open the database and create the connection object 
                    Response.Write("Connecting to SQL Server database...<BR>");
                    connection = new SqlConnection(conn);
                    connection.Open();

                    // Each outer pass collects one batch. It gathers lines up to a line that is
                    // only GO, in any case and ignoring surrounding spaces, and does not send that
                    // line. GO is a client-side separator, not T-SQL.
                    while (!reader.EndOfStream)
                    {
                        StringBuilder scriptEachGo = new StringBuilder();
                        SqlCommand cmd = connection.CreateCommand();

                        // appending strings with '+' is as slow as 'Sending snail on a drug.' 
                        // use String Builder instead and append line by line instead of reading all chars 

                        string scriptLine;
                        while (!reader.EndOfStream)
                        {
                            scriptLine = reader.ReadLine();
                            if (scriptLine != null && scriptLine.ToUpper().Trim().Equals("GO"))
                                break;
                            scriptEachGo.AppendLine(scriptLine);
                        }

                        cmd.CommandText = scriptEachGo.ToString();
                        // CommandTimeout is in seconds, so each batch may run for up to 3000
                        // seconds.
                        cmd.CommandTimeout = 3000;
                        cmd.ExecuteNonQuery();
                    }
                }
                Response.Write("T-SQL file executed successfully");

            }
            catch (Exception ex)
            {
                // A failing batch stops the install with earlier batches already applied,
                // web.config unchanged and no lock file. A rerun drops and recreates the database
                // again.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
                return;
            }
            finally
            {
                if (connection != null)
                {
                    try
                    {
                        connection.Close();
                        connection.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", ex.ToString()));
                    }

                }
            }

            if (!WriteWebConfig(Server.MapPath("~/web.config"), conn, appname))
            {
                Helper.Result(this, "系统无法写入web.config");
                return;
            }
            System.IO.File.WriteAllText(Server.MapPath("lock.txt"), "1");
            Response.Redirect("../");
             
        }


        /// <summary>
        /// Sets the connectionString of the connectionStrings entry named connectionstring and the
        /// value of the appSettings entry keyed apppath, both matched case-insensitively, then
        /// saves the file. It returns true if either entry was found and saves even when neither
        /// was. It returns false on any exception, such as a missing section or attribute.
        /// </summary>
        public static bool WriteWebConfig(string FileName, string conn, string appname)
        {
            try
            {
                bool Result = false;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(FileName);
                foreach (XmlNode xn in xmldoc["configuration"]["connectionStrings"].ChildNodes)
                {
                    if (xn.Name == "add")
                    {
                        if (xn.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            xn.Attributes["connectionString"].Value = conn;
                            Result = true;
                            break;
                        }
                    }
                }

                foreach (XmlNode xn in xmldoc["configuration"]["appSettings"].ChildNodes)
                {
                    if (xn.Name == "add")
                    {
                        if (xn.Attributes["key"].Value.ToLower() == "apppath")
                        {
                            xn.Attributes["value"].Value = appname;
                            Result = true;
                            break;
                        }
                    }
                }


                xmldoc.Save(FileName);
                return Result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether a connection can be opened with the given string. Any exception yields
        /// false.
        /// </summary>
        public static bool CheckDb(string conn)
        {
            try
            {
                SqlConnection sqlconn = new SqlConnection(conn);
                sqlconn.Open();
                sqlconn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the msdb backup history for the database, forces single-user mode with immediate
        /// rollback to disconnect other sessions, then drops it. Quotes are doubled for the string
        /// literal and closing brackets for the identifier, so a]b becomes [a]]b]. Any error,
        /// including a database that does not exist, is swallowed.
        /// </summary>
        public static void DeleteDatabase(string conn, string dbname)
        {
            string sql = String.Format(@"EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = '{0}'; ALTER DATABASE [{1}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{1}]", (dbname ?? "").Replace("'", "''"), (dbname ?? "").Replace("]", "]]"));
            try
            {
                using SqlConnection connection = new SqlConnection(conn);
                SqlCommand cmd = new SqlCommand(sql);
                cmd.Connection = connection;
                connection.Open();
                cmd.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs CREATE DATABASE with the name bracket-quoted as in DeleteDatabase. It returns true
        /// on success and false on any exception, such as a name that already exists.
        /// </summary>
        public static bool CreateDatabase(string conn, string dbname)
        {
            string sql = String.Format(@"CREATE DATABASE [{0}] ", (dbname ?? "").Replace("]", "]]"));
            try
            {
                using SqlConnection connection = new SqlConnection(conn);
                SqlCommand cmd = new SqlCommand(sql);
                cmd.Connection = connection;
                connection.Open();
                cmd.ExecuteNonQuery();
                connection.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
