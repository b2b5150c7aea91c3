/*
 * Draws a one-day timetable of car bookings into tbl_cal: a header row of time labels, then one
 * row per car with a cell per time slot marked busy or free. Bind loads all cars and the chosen
 * day's bookings, then CountWeekAndDay filters the bookings in memory for each cell with a
 * DataView. TimeColReation maps a column index to its slot start time; slot bounds and the free
 * cells' data-time attribute both come from it. The date box starts at today, and the go button
 * redraws for the typed date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Car.Car
{
    public partial class dayview : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                txt_day.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Bind();

            }
        }
        protected void go_Click(object sender, EventArgs e)
        {
            Bind();
        }

        public void Bind()
        {
            // The date text feeds both the SQL day filter and the DataView filters, so both must
            // be able to parse it.
            CountWeekAndDay(txt_day.Text, GetCarData(), GetData(txt_day.Text));
        }
        public DataTable GetCarData()
        {
            // Every car, labelled with its driver's name; num is shown after the name as a number
            // of people.
            string selectSql = " select  carname+'('+dusername+')' as carname, num,id from car_lists   ";
            return DBHelper.Instance.ExeDataSet(selectSql).Tables[0];
        }
        public DataTable GetData(string dt)
        {
            string safeDt = (dt ?? "").Replace("'", "''");
            // Only bookings whose begintime falls on that day (DateDiff in days is 0) and whose
            // process is not 2 and below 4. Single quotes in the text are doubled before it is
            // placed into the query.
            string selectSql = " select contactname,contactdept,contacttel,from1,to1,from2,to2,carid,reason, begintime,endtime  from car_booklists where DateDiff(DAY, begintime,'" + safeDt + "') =0 and process<>2 and process<4 ";
            return DBHelper.Instance.ExeDataSet(selectSql).Tables[0];
        }
        /// <summary>
        /// The header row has 14 cells: the corner, an earlier column, eleven hour headers for 8 to
        /// 18 each spanning two columns, and a later column. That makes 25 columns in all, matching
        /// the 25 cells of each car row. Car rows are built for i from 1 to the car count, each
        /// reading car i-1, so an empty car table yields only the header.
        /// </summary>
        private void CountWeekAndDay(string dt, DataTable room, DataTable bookData)
        {
            string right = "";
            int row = room.Rows.Count;
            int col = 14;
            string weekday = "";
            int day = 0;
            string text = "";
            string cellhtml = "";
            string cs = "";
            string carid = "";
            string colend = "";
            string colstart = "";

            for (int i = 0; i <= row; i++)
            {
                HtmlTableRow htmltr = new HtmlTableRow();
                if (i == 0)
                {
                    for (int j = 0; j < col; j++)
                    {
                        if (j == 0)
                        {
                            HtmlTableCell htmltc = new HtmlTableCell();
                            htmltc.Attributes.Add("class", "header");

                            htmltc.Controls.Add(new LiteralControl("车辆\\时间"));
                            htmltr.Cells.Add(htmltc);
                        }
                        else
                        {
                            HtmlTableCell htmltc = new HtmlTableCell();
                            if (j == 1)
                            {
                                weekday = "更早";
                            }
                            else if (j == 13)
                            {
                                weekday = "更晚";
                            }
                            else
                            {
                                // Columns 2 to 12 become hours 8 to 18. Hours up to 12 get the
                                // morning prefix and are zero-padded below 10; later hours get the
                                // afternoon prefix. Each header spans the two half-hour cells
                                // below it.
                                day = j + 6;
                                if (day <= 12)
                                {
                                    if (day < 10)
                                    {
                                        weekday = "上午0" + day + "点 " + "<br><span class=ss>" + "0" + day + ":30</span>";
                                    }
                                    else
                                    {
                                        weekday = "上午" + day + "点" + "<br><span class=ss>" + day + ":30</span>";
                                    }

                                }
                                else
                                {
                                    weekday = "下午" + day + "点" + "<br><span class=ss>" + day + ":30</span>";
                                }
                                htmltc.ColSpan = 2;
                            }
                            htmltc.Attributes.Add("class", "headerT");
                            htmltc.Controls.Add(new LiteralControl(weekday));
                            htmltr.Cells.Add(htmltc);
                        }

                    }
                }
                else
                {
                    for (int j = 0; j < 25; j++)
                    {
                        if (j == 0)
                        {
                            HtmlTableCell htmltc = new HtmlTableCell();
                            htmltc.Attributes.Add("class", "roomheader");
                            htmltc.Attributes.Add("roomid", room.Rows[i - 1]["id"].ToString());
                            htmltc.Controls.Add(new LiteralControl(room.Rows[i - 1]["carname"].ToString() + " (" + room.Rows[i - 1]["num"].ToString() + "人)"));
                            htmltr.Cells.Add(htmltc);
                        }
                        else
                        {
                            carid = room.Rows[i - 1]["id"].ToString();
                            if (j == 1)
                            {
                                // The first slot collects bookings that start at or before 8:00,
                                // and the last slot those that end at or after 19:00, whatever
                                // their other end.
                                cs = " begintime <= #" + dt + " 8:00:00#";
                            }
                            else if (j >= 24)
                            {
                                cs = " endtime >= #" + dt + " 19:00:00#";
                            }
                            else
                            {
                                // Middle columns 2 to 23 are half-hour slots from
                                // TimeColReation(j) to TimeColReation(j+1). A booking is in a slot
                                // when it starts before the slot ends and ends after it starts.
                                // For j=2 the slot is 8:00–8:30, so an 8:15–9:00 booking marks it
                                // busy, while one ending exactly at 8:00 does not.
                                colstart = dt + " " + TimeColReation(j);
                                colend = dt + " " + TimeColReation(j + 1);
                                cs = "begintime < #" + colend + "#  And endtime > #" + colstart + "#";
                            }
                            HtmlTableCell htmltc = new HtmlTableCell();
                            htmltc.Attributes.Add("class", "cell free");
                            // RowFilter uses DataView expression syntax, where #...# encloses a
                            // date literal.
                            DataView dataView = new DataView(bookData);
                            dataView.RowFilter = " carid=" + carid + " and  " + cs;
                            text = "";
                            right = "";
                            if (dataView.Count > 0)
                            {
                                int cnt = dataView.Count;
                                for (int n = 0; n < cnt; n++)
                                {
                                    // All bookings in the slot are joined into the tooltip, and
                                    // single quotes are stripped so they cannot end the title
                                    // attribute.
                                    text += dataView[n]["contactname"] + " " + dataView[n]["contactdept"] + " " + dataView[n]["contacttel"] + " " + dataView[n]["reason"].ToString() + " ";

                                }
                                cellhtml = "<div class=contleave title='" + text.Replace("'", "") + "'>&nbsp;</div>";
                                htmltc.Controls.Add(new LiteralControl(cellhtml));
                                // Replaces the free class set above with busy.
                                htmltc.Attributes.Add("class", "cell busy");
                                htmltr.Cells.Add(htmltc);
                            }
                            else
                            {
                                // Free cells carry their slot start time in data-time. Column 1
                                // reports 8:00, the same as column 2, and column 24 reports 19:00.
                                string booktime = TimeColReation(j);
                                htmltc.Controls.Add(new LiteralControl("&nbsp;"));
                                htmltc.Attributes.Add("data-time", booktime);
                                htmltr.Cells.Add(htmltc);
                            }
                        }

                    }
                }

                tbl_cal.Rows.Add(htmltr);
            }
        }
        /// <summary>
        /// Indexes 1 and 2 both map to 8:00. From 2 to 25 each step adds half an hour, so index j
        /// gives 8:00 plus (j-2)×30 minutes; for example, 10 gives 12:00. Any other index returns
        /// 00:00:00.
        /// </summary>
        public string TimeColReation(int colIndex)
        {
            string tstr = "00:00:00";
            switch (colIndex)
            {
                case 1:
                    tstr = "8:00:00";
                    break;
                case 2:
                    tstr = "8:00:00";
                    break;
                case 3:
                    tstr = "8:30:00";
                    break;
                case 4:
                    tstr = "9:00:00";
                    break;
                case 5:
                    tstr = "9:30:00";
                    break;
                case 6:
                    tstr = "10:00:00";
                    break;
                case 7:
                    tstr = "10:30:00";
                    break;
                case 8:
                    tstr = "11:00:00";
                    break;
                case 9:
                    tstr = "11:30:00";
                    break;
                case 10:
                    tstr = "12:00:00";
                    break;
                case 11:
                    tstr = "12:30:00";
                    break;
                case 12:
                    tstr = "13:00:00";
                    break;
                case 13:
                    tstr = "13:30:00";
                    break;
                case 14:
                    tstr = "14:00:00";
                    break;
                case 15:
                    tstr = "14:30:00";
                    break;
                case 16:
                    tstr = "15:00:00";
                    break;
                case 17:
                    tstr = "15:30:00";
                    break;
                case 18:
                    tstr = "16:00:00";
                    break;
                case 19:
                    tstr = "16:30:00";
                    break;
                case 20:
                    tstr = "17:00:00";
                    break;
                case 21:
                    tstr = "17:30:00";
                    break;
                case 22:
                    tstr = "18:00:00";
                    break;
                case 23:
                    tstr = "18:30:00";
                    break;
                case 24:
                    tstr = "19:00:00";
                    break;
                case 25:
                    tstr = "19:30:00";
                    break;
            }
            return tstr;
        }
    }
}
