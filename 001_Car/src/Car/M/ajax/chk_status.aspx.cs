/*
 * Returns availability as JSON for the period given by the dt1 and dt2 request values. It lists
 * either in-use cars or users in the Drivers role, and marks each one idle or busy depending on
 * whether a qualifying booking overlaps the period. Each lookup loads the candidates once, then
 * runs one count query per row on a single shared connection.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Web.Mail;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Car.m.ajax
{
    /// <summary>
    /// Only name and status are data members, so id is filled in but left out of the JSON.
    /// </summary>
    [DataContract]
    public class Item
    {
        public string id = "";
        [DataMember]
        public string name = "";
        [DataMember]
        public string status = "";
    }
    
    public class chk_status : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string types = "car";
            string dt1 = "2018-5-10"; string dt2 = "2018-5-17";

            types = Request["types"];
            dt1 = Request["dt1"];
            dt2 = Request["dt2"];

            List<Item> items = new List<Item>();
            // Any types value other than "car", including a missing one, selects the driver list.
            if (types == "car")
            {
                items = GetCarAll(dt1, dt2);
            }
            else
            {
                items = GetAllDrivers(dt1, dt2);
            }

            // Serializes the list into a memory stream, rewinds it and reads it back as UTF-8
            // text. An entry looks like {"name":"Van(AB123)","status":"空闲"}.
            DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(List<Item>));
            MemoryStream stream = new MemoryStream();
            
            json.WriteObject(stream, items);
            stream.Position = 0;
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            string result = sr.ReadToEnd();
            sr.Close(); stream.Close();
            Response.Write(result);
        }

       

      
        public List<Item> GetCarAll(string _start, string _end)
        {
            // Only cars whose status is 在用 are listed. The display name is carname followed by
            // carnum in parentheses.
            string sql = @" select id, carname+'('+carnum+')' as name from car_lists where status='在用'; ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataTable dt = ds.Tables[0];
            
            List<Item> items = new List<Item>();

            SqlCommand cmd = new SqlCommand();
            using SqlConnection cnn = new SqlConnection(Helper.GetCon());
            cmd.Connection = cnn; cnn.Open();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Item item = new Item();
                item.id = dr["id"].ToString();
                item.name = dr["name"].ToString();
                
                // A booking overlaps unless it starts at or after the period end, or ends at or
                // before the period start. A 9:00 to 11:00 booking is not counted for an 11:00 to
                // 12:00 period but is counted for 10:00 to 12:00. Only bookings with process 1, 3
                // or 5 and audit3status 1 count.
                cmd.CommandText = @"select count(*)  from car_booklists   where  not (@end<=begintime   or @start>=endtime )   and   (process=1 or process=3 or process=5) and   audit3status=1 and carid=" + dr["id"];
                // The command is reused for every row, so its parameters are cleared before each
                // count. Missing request values are sent as empty strings.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@end", _end ?? "");
                cmd.Parameters.AddWithValue("@start", _start ?? "");
                string chk = Convert.ToString(cmd.ExecuteScalar());
                // A zero count marks the item 空闲 (idle), and any other count marks it 繁忙 (busy).
                if (chk == "0")
                {
                    item.status = "空闲";
                }
                else
                {
                    item.status = "繁忙";
                }


                items.Add(item);
            }

            cnn.Close();
            return items;
        }

        public  List<Item> GetAllDrivers(string _start, string _end)
        {
            string sql = @" select users_users.uid id, displayname+'('+tel+')' as name from users_users inner  join
 users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='Drivers'
 order by displayname asc ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataTable dt = ds.Tables[0];
            
            List<Item> items = new List<Item>();

            SqlCommand cmd = new SqlCommand();
            using SqlConnection cnn = new SqlConnection(Helper.GetCon());
            cmd.Connection = cnn; cnn.Open();


            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Item item = new Item();
                item.id = dr["id"].ToString();
                item.name = dr["name"].ToString();

                // Uses the same overlap count as for cars, matched on duid against the driver's
                // user id.
                cmd.CommandText = @"select count(*)  from car_booklists   where  not (@end<=begintime   or @start>=endtime )   and   (process=1 or process=3 or process=5) and   audit3status=1 and duid=" + dr["id"];
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@end", _end ?? "");
                cmd.Parameters.AddWithValue("@start", _start ?? "");
                string chk = Convert.ToString(cmd.ExecuteScalar());
                if (chk == "0")
                {
                    item.status = "空闲";
                }
                else
                {
                    item.status = "繁忙";
                }


                items.Add(item);
            }

            cnn.Close();

            return items;
        }

        
    }
}
