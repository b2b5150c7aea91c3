// Setup's entry point: the two checks (CheckNet, then CheckIIS; each window is closed to go on), then
// the install steps of Common, BaseCheck and Win2008 with the settings in App.config. Each step logs its
// own failures to errorlog.txt in the current folder; a failed schema script stops the install.
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using Setup.Code;

namespace Setup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new CheckNet());
            Application.Run(new CheckIIS());

            var s = ConfigurationManager.AppSettings;
            string app = Common.AppName, db = s["DbName"];
            string master = new SqlConnectionStringBuilder { DataSource = s["DbServer"], InitialCatalog = "master", UserID = s["SaUser"], Password = s["SaPassword"] }.ConnectionString;
            string dbSa = new SqlConnectionStringBuilder(master) { InitialCatalog = db }.ConnectionString;
            string site = new SqlConnectionStringBuilder(dbSa) { UserID = s["DbUser"], Password = s["DbPassword"] }.ConnectionString;

            if (!Common.CheckDb(master))
            {
                MessageBox.Show("数据库连接失败，详见 errorlog.txt");
                return;
            }
            Common.DeleteDatabase(master, db);
            if (Common.CreateDatabase(master, db) && !Common.RunSql(Common.SqlScript, dbSa))
            {
                MessageBox.Show("数据库脚本执行失败，详见 errorlog.txt");
                return;
            }
            BaseCheck.ChangeMSSQLSecurity(false);
            BaseCheck.SetDbUserNameAndPwd(master, db, s["DbUser"], s["DbPassword"]);
            Common.WriteWebConfig(Path.Combine(app, "web.config"), site);
            Common.SetPathRights(app);

            Win2008.EnableNet4();
            Win2008.DeleteVdir(app);
            Win2008.DeleteAppPool(app);
            Win2008.CreateAppPool(app);
            Win2008.CreateVdir(app, Path.GetFullPath(app));
            Win2008.AssignVDirToAppPool(app, app);
            MessageBox.Show("安装结束，错误见 errorlog.txt");
        }
    }
}
