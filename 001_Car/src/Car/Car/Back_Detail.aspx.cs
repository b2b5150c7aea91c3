/*
 * Shows one booking's return record read-only. It loads the row whose id is in the query string
 * and works out the distance driven. It then copies each matching column into the Label and
 * TextBox controls of pl_cnt, using each control's ID as the column name.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class Back_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Distance driven, km2 minus km1, with at most two decimals. For example, km1 1200 and km2
        /// 1350.5 give "150.5".
        /// </summary>
        public string _totalkm = "0";


        protected void Page_Load(object sender, EventArgs e)
        {

            string sql = " select  id, carname+'('+carnum+')' carinfo,isback,backdate,oil,oilfee,km1,km2,wxfee,wxcontent,wxtype,backname,backnote,backdate from car_booklists where id=" + int.Parse(Request.QueryString["id"]);
            var ds = DBHelper.Instance.ExeDataSet(sql);

            _totalkm = (float.Parse(ds.Tables[0].Rows[0]["km2"].ToString()) - float.Parse(ds.Tables[0].Rows[0]["km1"].ToString())).ToString("0.##");
            // Every Label and TextBox ID in pl_cnt must name a column of the query. An ID that
            // names no column makes the row indexer throw.
            foreach (Control c in pl_cnt.Controls)
            {
                if (c is Label)
                {
                    ((Label)c).Text = ds.Tables[0].Rows[0][c.ID].ToString();
                }


                if (c is TextBox)
                {
                    // The query returns no totalkm column, so that box is skipped; the distance is
                    // held in _totalkm instead.
                    if (c.ID != "totalkm")
                    {
                        ((TextBox)c).Text = ds.Tables[0].Rows[0][c.ID].ToString();
                    }
                }


            }









        }
    }
}
