/*
 * Replaces one year's monthly mileage records in car_km from a flat comma-separated list posted by
 * an operator. The list is read in blocks of 13 values: a car id followed by its twelve monthly
 * readings. All rows for the year are deleted first, then one insert is batched for every non-zero
 * reading and the batch runs in a single call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car;

namespace Car.Car.ajax
{
    public class savekm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Callers without the Operator role get an empty response and nothing is changed.
            if (!UserHelper.IsInAnyRoles(ConstVar.Operator))
            {
                return;
            }
            // 期初里程   13为  carid,   out1,out2,out3,    out4,out5,out6,   out7,out8,out9,   out10,out11,out12
            string year = int.Parse(Request["year"]).ToString();
            string kms = Helper.FormatIds(Request["kms"]);


            string[] kmarr = kms.Split(',');
            // Integer division drops a trailing partial block: 27 values give 2 cars, and the last
            // value is ignored.
            int carcount = kmarr.Length / 13;  // 循环

            string upsql = @" delete from car_km where year="+year;
            // The delete runs even when no readings follow, so an empty list clears the whole
            // year.
            DBHelper.Instance.ExeNonquery(upsql);
            upsql = "";

            int index = 0;
            string carid = "0";  // 车id
            int month = 1;  // 月

            int kmindex = 0;  // 值索引

            for (int i = 0; i < carcount; i++)
            {
                month = 1;
                index = i * 13;  // 取整数位取车id
                carid = kmarr[index]; // 车id
                kmindex = index + 1;  // 第一月
                // The foreach only bounds the loop; the month counter stops it after twelve
                // readings. For example, the second car's id is at index 13, and indices 14 to 25
                // become months 1 to 12.
                foreach (string km in kmarr)
                {
                    if (month <= 12)
                    {
                        // Zero readings are skipped, so that month gets no row at all.
                        if (kmarr[kmindex] != "0")
                        {
             upsql += @" insert into car_km(carid,year,month,km) values ("+carid+@","+year+@","+month+@","+kmarr[kmindex]+@") ;  ";
                        }
                        kmindex++;
                        month++;  // 月
                    }
                    else
                    {
                        break;
                    }
                   
                }
                
            }
            if (upsql != "")
            {
                DBHelper.Instance.ExeNonquery(upsql);
            }
            
        }
    }
}
