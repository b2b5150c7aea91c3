/*
 * Builds the application's virtual root and saves uploaded files under it. SaveFile maps
 * uploads/yyyy-MM/ to disk, creating the folder when absent, and stores the file under a new GUID
 * name with its lower-cased extension. It returns a URL rooted at GetAppPath.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// 应用路径与上传文件
/// </summary>
public class AppHelper
{
    // 以 / 结尾的应用虚拟路径
    public static string GetAppPath()
    {
        string path = Helper.GetWebconfig("apppath");
        // An apppath setting takes precedence over the IIS virtual path; either way "/car" becomes
        // "/car/", so callers can append relative paths directly.
        if (string.IsNullOrEmpty(path)) path = HttpRuntime.AppDomainAppVirtualPath ?? "/";
        return path.EndsWith("/") ? path : path + "/";
    }

    // 保存到 uploads/年-月/，返回文件的网址
    public static string SaveFile(FileUpload f)
    {
        string dir = "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
        string physicalDir = HttpContext.Current.Server.MapPath("~/" + dir);
        if (!Directory.Exists(physicalDir)) Directory.CreateDirectory(physicalDir);
        string filename = Guid.NewGuid().ToString() + Path.GetExtension(f.FileName).ToLower();
        f.SaveAs(Path.Combine(physicalDir, filename));
        return GetAppPath() + dir + filename;
    }
}
