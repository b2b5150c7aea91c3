/*
 * Static helpers for the car booking pages: cached driver and car lookups, HTML labels for status
 * codes, absolute URL building, and the lists of people who may approve a booking. GetAuditUser
 * finds the current user's department and returns four result tables in a fixed order.
 * BindAuditUser depends on that order, and on four header lines from audit_text_cn2.txt, to fill a
 * drop-down with labelled groups. GetAuditUser2 returns a three-table variant.
 */
using Forms.DAL;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class CarHelper
{
    public static DataSet GetDrivers()
    {
        string selsql = @" select users_users.uid, displayname, tel from users_users inner  join
 users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='Drivers'
 order by displayname asc ";
        // Helper.GetCache gets a cache key and the query, and the result is cast with as, so a
        // value that is not a DataSet comes back as null.
        var ds=Helper.GetCache("drivers",selsql) as DataSet;
        return ds;
    }
    public static DataSet GetCar()
    {
        // Each car is listed as carname(carnum), sorted by that combined text.
        string selsql = " select id,carname+'('+carnum+')' as carname from car_lists order by carname asc ";
        var ds = Helper.GetCache("car", selsql) as DataSet;
        return ds;
    }
    public static string ApiKey {
        get { 
            return Helper.GetWebconfig("apikey"); 
        }
    }
    /// <summary>
    /// Maps a status code to coloured HTML: 1 gives green normal, 2 or 4 gives red cancelled, and 3
    /// or 5 gives orange updated. Any other value, null included, gives an empty string.
    /// </summary>
    public static string FormatEnum(string status)
    {



        if (status == "1")
        {
            return "<font color=green>正常</font>";

        }
        if (status == "2" || status == "4")
        {
            return "<font color=red>已经取消</font>";

        }
        if (status == "3" || status == "5")
        {
            return "<font color=orange>已经更新</font>";

        }



        return "";
    }
    public static string GetFullUrl(string url)
    {
        var host = "";
        if (HttpContext.Current.Request.Url.IsDefaultPort)
        {
            host = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {
            host = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;

        }

        return host;
    }
    public static DataSet GetAdminOperateUser()
    {
        // GROUP BY collapses duplicate join rows, so each admin operator appears once, labelled
        // department-name.
        string selsql = @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin operator'  
group by displayname ,department  ,users_users.uid  

";
        return DBHelper.Instance.ExeDataSet(selsql);
    }
    //绑定审核人
    public static void BindAuditUser(DropDownList ddl_to)
    {



        string[] titles = System.IO.File.ReadAllLines(HttpContext.Current.Server.MapPath(@"~/app_data/audit_text_cn2.txt"));
        // Table 0 holds supervisors and managers of the user's own department, table 1 admin and
        // general managers, table 2 supervisors and managers of other departments, and table 3
        // audit users.
        DataSet ds = GetAuditUser(UserHelper.GetUserId);

        DataTable dtme = ds.Tables[0];
        DataTable dtadmin = ds.Tables[1];
        DataTable dtnotme = ds.Tables[2];
        DataTable dt_audit = ds.Tables[3];

        // Headers carry an empty value and an orange style, so choosing one submits an empty value
        // instead of a user id.
        ListItem pli = new ListItem(titles[0], "");
        pli.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(pli);
        foreach (DataRow r in dtme.Rows)
        {
            ddl_to.Items.Add(new ListItem(r["displayname"].ToString(), r["uid"].ToString()));

        }
        var li = new ListItem(titles[1], "");

        li.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(li);

        foreach (DataRow r in dtadmin.Rows)
        {
            ddl_to.Items.Add(new ListItem(r["displayname"].ToString(), r["uid"].ToString()));

        }


        var li3 = new ListItem(titles[2], "");

        li3.Attributes.Add("style", "color:orange");

        ddl_to.Items.Add(li3);
        foreach (DataRow r in dtnotme.Rows)
        {
            ddl_to.Items.Add(new ListItem(r["displayname"].ToString(), r["uid"].ToString()));

        }



        var li4 = new ListItem(titles[3], "");

        li4.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(li4);

        foreach (DataRow r in dt_audit.Rows)
        {
            ddl_to.Items.Add(new ListItem(r["displayname"].ToString(), r["uid"].ToString()));

        }

    }
    //获取自己部门和上级，以及部门经理，管理员
    public static DataSet GetAuditUser(int uid)
    {
        //取到自己的部门



        object depobj = "";

        depobj = DBHelper.Instance.ExeScalar(" select department from users_users where uid=" + uid);



        // A missing user or a NULL department becomes an empty department. The first query then
        // matches only users whose department is empty, and the third query matches everyone else.
        if (!(depobj != null && depobj != DBNull.Value))
        {
            depobj = "";

        }



        string selsql = "";
        // The four SELECTs run as one batch, so ExeDataSet returns four tables in this order. A
        // user holding both the Supervisor and manager roles still appears once per query because
        // of the GROUP BY.
        selsql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor' or rolename='manager') and department='"+depobj.ToString().Replace("'", "''")+@"'
group by displayname ,department  ,users_users.uid           
            ";
        selsql += @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin manager' or rolename='general manager'
group by displayname ,department  ,users_users.uid  

";

        selsql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor' or rolename='manager') and department<>'"+depobj.ToString().Replace("'", "''")+@"'
group by displayname ,department  ,users_users.uid           
            ";

        //audit
 selsql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='audit')  
group by displayname ,department  ,users_users.uid           
            ";
        return DBHelper.Instance.ExeDataSet(selsql);




    }
    //获取自己部门和其他部门的主管和经理，以及审计
    public static DataSet GetAuditUser2(int uid)
    {
        //取到自己的部门



        object depobj = "";

        depobj = DBHelper.Instance.ExeScalar(" select department from users_users where uid=" + uid);



        if (!(depobj != null && depobj != DBNull.Value))
        {
            depobj = "";

        }



        string selsql = "";
        // Uses the same department lookup as GetAuditUser but returns only three tables: own
        // department, other departments, and audit. There is no admin or general manager table, so
        // the table indexes differ from GetAuditUser's and this result does not fit BindAuditUser.
        selsql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor' or rolename='manager' ) and department='" + depobj.ToString().Replace("'", "''") + @"'
group by displayname ,department  ,users_users.uid           
            ";

            selsql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor' or rolename='manager') and department<>'" + depobj.ToString().Replace("'", "''") + @"'
group by displayname ,department  ,users_users.uid           
            ";
        //audit
        selsql += @" 
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='audit')  
group by displayname ,department  ,users_users.uid     ";
        return DBHelper.Instance.ExeDataSet(selsql);


    }
}
