/*
 * Lets the user choose which staff fields are marked as used. On first load, Page_Load binds every
 * entry of the full field XML to a checkbox list and ticks each entry whose value in the
 * used-field XML is non-empty. The update button writes each item back to that file under its
 * name. A ticked item is stored with its display text and an unticked one with an empty string, so
 * an empty value is what marks a field unused.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;

namespace profile.profile
{
public class staff_export_field : System.Web.UI.Page
{
    protected CheckBoxList cbl_fileds;
    protected Button btn_update;

    public string xmlpath = "~/app_data/profile_field_all.xml";

    public string xmlused = "~/app_data/profile_field_used.xml";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataTable dt_all = Helper.ReadConfigXml(xmlpath);
            cbl_fileds.DataSource = dt_all;
            cbl_fileds.DataTextField = "value";
            cbl_fileds.DataValueField = "name";
            cbl_fileds.DataBind();

            DataTable dt_used = Helper.ReadConfigXml(xmlused);
            foreach (DataRow dr_used in dt_used.Rows)
            {
                if (dr_used["value"].ToString() != "")
                {
                    // Items are matched by display text, not by name; a text no longer in the full
                    // list ticks nothing.
                    ListItem item = cbl_fileds.Items.FindByText(dr_used["value"].ToString());
                    if (item != null) item.Selected = true;

                }
            }
        }
    }




    protected void btn_update_Click(object sender, EventArgs e)
    {
        // Both lists are filled in item order, so index i in each list refers to the same
        // checkbox.
        List<string> named  = new List<string>();  //name
        List<string> valued = new List<string>();   //value
        foreach (ListItem li in cbl_fileds.Items)
        {
            named.Add(li.Value);
            if (li.Selected)
            {
                valued.Add(li.Text);
            }
            else
            {
                valued.Add("");
            }
        }
        //修改xml，默认的筛选字段
        DataTable dt_used = Helper.ReadConfigXml(xmlused);
        // The key lets Rows.Find look rows up by name; setting it throws if the file holds a
        // duplicate or missing name.
        dt_used.PrimaryKey = new DataColumn[] { dt_used.Columns["name"] };

        int coll_count = cbl_fileds.Items.Count;
        for (int i = 0; i < coll_count; i++)
        {
            DataRow dr = dt_used.Rows.Find(named[i]);
            // Fields absent from the used file are appended; rows in the file whose name matches
            // no checkbox are kept as they are.
            if (dr == null)
            {
                dr = dt_used.NewRow();
                dr["name"] = named[i];
                dr["value"] = valued[i];
                dt_used.Rows.Add(dr);
            }
            else
            {
                dr["value"] = valued[i];
            }
        }

        dt_used.WriteXml(System.Web.HttpContext.Current.Server.MapPath( xmlused));
        Helper.Result(this,"操作成功"); 

    }
}
}
