/*
 * Checks whether a car booking's time span is free, and loads a car's bookings. GetOutlookCalendar
 * returns a car's future, non-cancelled bookings with begintime and endtime columns, which is the
 * shape ValidDateIsOk reads when it tests a span against every row. IsRoomFree handles an edit of
 * an existing booking by passing only the parts of the new span that lie outside the old one to
 * ValidDateIsOk. CreateDataTable builds an empty calendar table and stands apart from the other
 * methods.
 */
using Forms.DAL;
using System;
using System.Data;
using System.Web;


namespace Car.BLL
{
    /// <summary>
    /// 预定时间选择
    /// </summary>
    public class MOService
    {
        /// <summary>
        /// A span is free only if it overlaps no row, and touching ends count as free. For example,
        /// against 09:00–11:00 a request for 11:00–12:00 passes because dtstart &gt;= endtime. An
        /// empty table gives true, a null table gives false, and the first overlapping row returns
        /// false at once.
        /// </summary>
        public static bool ValidDateIsOk(DateTime dtstart, DateTime dtend, DataTable dt)
        {
            if (dt != null)
            {
                bool bresult = true;

                foreach (DataRow row in dt.Rows)
                {

                    if (dtstart >= Convert.ToDateTime(row["endtime"]) || dtend <= Convert.ToDateTime(row["begintime"]))
                    {

                        bresult = true;
                    }
                    else
                    {
                        return false;
                    }


                }



                return bresult;

            }

            return false;
        }
        /// <summary>
        /// This overload is for a plain time change: isRoomChange is false, so a new span wholly
        /// inside the old one is accepted without consulting the table.
        /// </summary>
        public static bool IsRoomFree(DateTime oStart, DateTime oEnd, DateTime nStart, DateTime nEnd, DataTable datatable)
        {
            return IsRoomFree(oStart, oEnd, nStart, nEnd, datatable, false);
        }

        /// <summary>
        /// oStart/oEnd is the span before the edit and nStart/nEnd is the requested one, so time
        /// the booking already held is not tested again. The branches are tried in order, the first
        /// match decides, and a span that matches none returns false.
        /// </summary>
        public static bool IsRoomFree(DateTime oStart, DateTime oEnd, DateTime nStart, DateTime nEnd, DataTable datatable, bool isRoomChange)
        {

            if (nEnd <= oStart)
            {
                return ValidDateIsOk(nStart, nEnd, datatable);
            }
            else if (nStart >= oEnd)
            {
                return ValidDateIsOk(nStart, nEnd, datatable);
            }
            else if (nEnd >= oStart && nEnd <= oEnd && nStart <= oStart)
            {
                return ValidDateIsOk(nStart, oStart, datatable);
            }
            else if (nStart >= oStart && nStart <= oEnd && nEnd >= oEnd)
            {
                return ValidDateIsOk(oEnd, nEnd, datatable);
            }
            else if (nStart >= oStart && nEnd <= oEnd)
            {
                if (isRoomChange)
                {
                    return ValidDateIsOk(nStart, nEnd, datatable);
                }
                else
                {
                    return true;
                }

            }
            else if (nStart <= oStart && oEnd <= nEnd)
            {
                return ValidDateIsOk(nStart, oStart, datatable) && ValidDateIsOk(oEnd, nEnd, datatable);
            }
            return false;
        }

        /// <summary>
        /// Loads the bookings of car carid that end after dt, excluding process codes 2 and 4,
        /// which are the codes FormatEnum labels as cancelled. The title column reads like name(3人)
        /// reason.
        /// </summary>
        public static DataTable GetOutlookCalendar(int carid, DateTime dt)
        {
            //获取查询的开始日期
            string startdate = dt.ToString("yyyy-MM-dd HH:mm:ss");

            string str = "";
            str = @" select 
                    car_booklists.id, 
                    car_booklists.begintime, 
                    car_booklists.endtime, 
                    car_booklists.contactname + '(' + car_booklists.numbers + '人) ' + car_booklists.reason  AS title ";

            str += " from car_booklists   where endtime>'" + startdate + "' and carid=" + carid + " and process<>2 and process<>4   ";

            DataSet ds = DBHelper.Instance.ExeDataSet(str);


            return ds.Tables[0];
        }

        /// <summary>
        /// This instance method builds an empty table named calendar. It has a read-only
        /// auto-increment id as primary key, then string columns subject, location, dtstart, dtend,
        /// busystatus and instancetype, so start and end times are held as text.
        /// </summary>
        public DataTable CreateDataTable()
        {
            //This table stores data for individual personal Outlook appointments.
            DataTable table = new DataTable("calendar");

            // Create an auto-increment column for the table.

            DataColumn column;
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "id";
            column.AutoIncrement = true;
            column.ReadOnly = true;
            column.Unique = true;


            table.Columns.Add(column);

            // Create first column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "subject";
            column.AutoIncrement = false;
            column.Caption = "subject";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "location";
            column.AutoIncrement = false;
            column.Caption = "location";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // Create basic column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "dtstart";
            column.AutoIncrement = false;
            column.Caption = "dtstart";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);


            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "dtend";
            column.AutoIncrement = false;
            column.Caption = "dtend";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // Create third column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");

            column.ColumnName = "busystatus";
            column.AutoIncrement = false;
            column.Caption = "busystatus";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");

            column.ColumnName = "instancetype";
            column.AutoIncrement = false;
            column.Caption = "instancetype";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // Make the ID column the primary key column.

            DataColumn[] PrimaryKeyColumns = new DataColumn[1];

            PrimaryKeyColumns[0] = table.Columns["id"];
            table.PrimaryKey = PrimaryKeyColumns;

            return table;
        }




    }
}
