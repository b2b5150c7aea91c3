/*
 * Checks an account and password against the directory at the ad_path setting. Empty input fails
 * at once; otherwise a bind is forced, and any exception, such as rejected credentials, gives
 * false.
 */
using System;
using System.DirectoryServices;

/// <summary>
/// 域（LDAP）验证：用账号和密码绑定目录
/// </summary>
public class ADHelper
{
    public static bool LoginByAccount(string account, string password)
    {
        if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password)) return false;
        string user = string.Format(Helper.GetWebconfig("ad_user_format") ?? "{0}", account);
        try
        {
            using (DirectoryEntry entry = new DirectoryEntry(Helper.GetWebconfig("ad_path"), user, password))
            {
                entry.RefreshCache(); // 绑定目录（Mono 未实现 NativeObject）
                return true;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
