/*
 * Changes IIS configuration through Microsoft.Web.Administration: it allows the ASP.NET v4.0.30319
 * ISAPI restriction entry, adds and removes applications under the site named Default Web Site,
 * creates and removes application pools, and moves an application to a pool. Each method opens its
 * own ServerManager, edits, and calls CommitChanges, so changes persist one call at a time, and
 * any exception is logged rather than thrown. AssignVDirToAppPool needs the application to exist
 * already, as CreateVdir makes it.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;

namespace Setup
{
    public class Win2008
    {

        /// <summary>
        /// 开启4.0的ISAPI
        /// </summary>
        public static void EnableNet4()
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {

                    Configuration config = serverManager.GetApplicationHostConfiguration();

                    ConfigurationSection isapiCgiRestrictionSection = config.GetSection("system.webServer/security/isapiCgiRestriction");

                    ConfigurationElementCollection isapiCgiRestrictionCollection = isapiCgiRestrictionSection.GetCollection();



                    foreach (ConfigurationElement element in isapiCgiRestrictionCollection)
                    {

                        string path = element["path"].ToString();
                        string allowed = element["allowed"].ToString();
                        string description = element["description"].ToString();
                        string groupId = element["groupId"].ToString();

                        // The match is on the exact description text. Only allowed is changed, and
                        // errors are logged.
                        if (description == "ASP.NET v4.0.30319")
                        {
                            element["allowed"] = true;
                        }

                    }

                    // Without CommitChanges the edit stays in memory and applicationHost.config is
                    // left unchanged.
                    serverManager.CommitChanges();

                }
            }
            catch (Exception ex)
            {
                Common.WriteLog(ex.Message);
            }
        }






        public static bool DeleteVdir(string vDirName)
        {
            try
            {

                using ServerManager manager = new ServerManager();

                // The site is looked up by this exact name; a server where it is renamed or absent
                // makes the call fail, log the error and return false.
                Site site = manager.Sites["Default Web Site"];

                // Application paths are site-relative with a leading slash: vDirName shop gives
                // /shop.
                Application app = site.Applications["/" + vDirName];

                site.Applications.Remove(app);
                manager.CommitChanges();

                return true;
            }
            catch (Exception ex)
            {
                Common.WriteLog(ex.Message);
                return false;
            }

        }


        public static bool CreateVdir(string vdir, string phydir)
        {

            try
            {

                using ServerManager manager = new ServerManager();

                Site site = manager.Sites["Default Web Site"];

                // Adds an application whose root virtual directory maps to phydir; a path already
                // present throws, which is logged and gives false.
                site.Applications.Add("/" + vdir, phydir);
                manager.CommitChanges();
                return true;

            }
            catch (Exception ex)
            {
                Common.WriteLog(ex.Message);
                return false;
            }


        }


        public static void DeleteAppPool(string appPoolName)
        {
            try
            {
                using ServerManager manager = new ServerManager();

                ApplicationPool pool = manager.ApplicationPools[appPoolName];

                // If lookup or removal throws, the exception is logged and nothing is committed.
                manager.ApplicationPools.Remove(pool);
                manager.CommitChanges();
            }
            catch (Exception ex)
            {
                Common.WriteLog(ex.Message);

            }

        }

        public static void CreateAppPool(string appPoolName)
        {
            try
            {
                using ServerManager manager = new ServerManager();
                // Add throws when the name already exists, so the settings below are applied only
                // to a new pool, which is then fetched again by name.
                manager.ApplicationPools.Add(appPoolName);
                ApplicationPool pool = manager.ApplicationPools[appPoolName];
                // These settings are all saved by the single CommitChanges that follows.
                pool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                pool.Enable32BitAppOnWin64 = true;//开启32位兼容模式
                pool.ManagedRuntimeVersion = "v4.0";//指定.Net版号
                manager.CommitChanges();
                // Recycle comes after the commit, so if it throws the new pool is already saved
                // and only the log shows the error.
                pool.Recycle();//回收
            }
            catch (Exception ex)
            {

                Common.WriteLog(ex.Message);
            }
        }

        /// <summary>
        /// 将虚拟目录指定到指定的应用程序池
        /// </summary>
        /// <param name="vdir">虚拟目录</param>
        /// <param name="appPoolName">创建的应用程序池</param>
        public static void AssignVDirToAppPool(string vdir, string appPoolName)
        {

            try
            {
                using ServerManager manager = new ServerManager();

                Site site = manager.Sites["Default Web Site"];

                // The application must already exist; the pool name is written as given, without
                // checking that such a pool exists.
                site.Applications["/" + vdir].ApplicationPoolName = appPoolName;

                manager.CommitChanges();
            }
            catch (Exception ex)
            {

                Common.WriteLog(ex.Message);
            }
        }

    }
}
