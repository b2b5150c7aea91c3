// Stand-in for the DayPilot WebForms controls (DayPilotCalendar, DayPilotScheduler, DayPilotNavigator),
// which are not served on NuGet. Only what the project's pages call, plus the properties their markup
// sets. The controls render plain HTML tables of the bound events and raise Command and
// VisibleRangeChanged from ordinary post-backs: "navigate:2026-12-14" or "refresh" posted to a
// calendar/scheduler, "day:…"/"month:…" posted by the navigator's own links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui.Events.Navigator;

namespace DayPilot.Web.Ui.Enums
{
    public enum WeekStartsEnum { Sunday, Monday, Auto }
    public enum ViewTypeEnum { Days, Week, WorkWeek }
}

namespace DayPilot.Web.Ui.Events
{
    /// <summary>Values posted with a command; a missing key reads as null.</summary>
    public class CommandData
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public object this[string key]
        {
            get { return values.TryGetValue(key, out var v) ? v : null; }
            set { values[key] = value; }
        }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command, CommandData data) { Command = command; Data = data; }
        public string Command { get; }
        public CommandData Data { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}

namespace DayPilot.Web.Ui.Events.Navigator
{
    public class VisibleRangeChangedEventArgs : EventArgs
    {
        public VisibleRangeChangedEventArgs(DateTime start, DateTime end) { Start = start; End = end; }
        public DateTime Start { get; }
        public DateTime End { get; }
    }

    public delegate void VisibleRangeChangedEventHandler(object sender, VisibleRangeChangedEventArgs e);
}

namespace DayPilot.Web.Ui.Events.Scheduler
{
    /// <summary>Present so that <c>using DayPilot.Web.Ui.Events.Scheduler;</c> (DailyView) resolves.</summary>
    public static class SchedulerEvents { }
}

namespace DayPilot.Web.Ui
{
    public class Resource
    {
        public Resource(string name, string id) { Name = name; Id = id; }
        public string Name { get; }
        public string Id { get; }
    }

    public class ResourceCollection : List<Resource>
    {
        public void Add(string name, string id) { Add(new Resource(name, id)); }
    }

    /// <summary>Data binding, view state and post-back handling shared by the three controls.</summary>
    public abstract class DayPilotControl : System.Web.UI.WebControls.WebControl, IPostBackEventHandler
    {
        protected class Ev { public DateTime Start, End; public string Text, Id, Resource; }
        protected List<Ev> BoundEvents = new List<Ev>();

        protected T VS<T>(string key, T fallback) { object v = ViewState[key]; return v == null ? fallback : (T)v; }

        public object DataSource { get; set; }
        public string DataStartField { get; set; } = "start";
        public string DataEndField { get; set; } = "end";
        public string DataTextField { get; set; } = "text";
        public string DataValueField { get; set; } = "id";
        public string DataIdField { get { return DataValueField; } set { DataValueField = value; } }
        public string DataResourceField { get; set; } = "resource";
        public string HeaderDateFormat { get; set; } = "yyyy-MM-dd ddd";

        public DateTime StartDate
        {
            get { return VS("StartDate", DateTime.Today); }
            set { ViewState["StartDate"] = value.Date; }
        }

        public virtual int Days
        {
            get { return VS("Days", 1); }
            set { ViewState["Days"] = value; }
        }

        public WeekStartsEnum WeekStarts
        {
            get { return VS("WeekStarts", WeekStartsEnum.Auto); }
            set { ViewState["WeekStarts"] = value; }
        }

        public override void DataBind()
        {
            base.DataBind();
            BoundEvents.Clear();
            IEnumerable rows = DataSource is DataSet ds ? ds.Tables[0].DefaultView
                : DataSource is DataTable dt ? dt.DefaultView : DataSource as IEnumerable;
            if (rows == null) return;
            foreach (object row in rows)
            {
                BoundEvents.Add(new Ev
                {
                    Start = Convert.ToDateTime(DataBinder.Eval(row, DataStartField)),
                    End = Convert.ToDateTime(DataBinder.Eval(row, DataEndField)),
                    Text = Field(row, DataTextField),
                    Id = Field(row, DataValueField),
                    Resource = Field(row, DataResourceField),
                });
            }
        }

        private static string Field(object row, string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            try { return Convert.ToString(DataBinder.Eval(row, name), CultureInfo.CurrentCulture); }
            catch (Exception) { return ""; } // the source has no such column
        }

        /// <summary>Events overlapping [from, to), optionally of one resource.</summary>
        protected IEnumerable<Ev> EventsIn(DateTime from, DateTime to, string resource = null)
        {
            foreach (Ev e in BoundEvents)
                if (e.Start < to && (e.End > from || e.Start >= from) && (resource == null || e.Resource == resource))
                    yield return e;
        }

        protected DayOfWeek FirstDayOfWeek
        {
            get
            {
                if (WeekStarts == WeekStartsEnum.Monday) return DayOfWeek.Monday;
                if (WeekStarts == WeekStartsEnum.Sunday) return DayOfWeek.Sunday;
                return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            }
        }

        /// <summary>A link that posts <paramref name="argument"/> back to <paramref name="target"/>.</summary>
        protected string PostBackLink(Control target, string argument, string text)
        {
            string href = Page == null ? "#" : Page.ClientScript.GetPostBackClientHyperlink(target, argument);
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\">" + HttpUtility.HtmlEncode(text) + "</a>";
        }

        protected static string Iso(DateTime d) { return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

        protected static bool TryParseArgument(string argument, out string command, out DateTime date)
        {
            int colon = (argument ?? "").IndexOf(':');
            command = colon < 0 ? argument ?? "" : argument.Substring(0, colon);
            string value = colon < 0 ? "" : argument.Substring(colon + 1);
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        public abstract void RaisePostBackEvent(string eventArgument);

        protected override object SaveViewState()
        {
            var flat = new List<string>();
            foreach (Ev e in BoundEvents)
                flat.AddRange(new[] { e.Start.ToString("o"), e.End.ToString("o"), e.Text, e.Id, e.Resource });
            return new Pair(base.SaveViewState(), flat.ToArray());
        }

        protected override void LoadViewState(object savedState)
        {
            if (!(savedState is Pair pair)) { base.LoadViewState(savedState); return; }
            base.LoadViewState(pair.First);
            var flat = (string[])pair.Second;
            BoundEvents.Clear();
            for (int i = 0; i + 4 < flat.Length; i += 5)
                BoundEvents.Add(new Ev
                {
                    Start = DateTime.Parse(flat[i], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    End = DateTime.Parse(flat[i + 1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    Text = flat[i + 2], Id = flat[i + 3], Resource = flat[i + 4],
                });
        }

        protected string EventHtml(Ev e)
        {
            return "<div class=\"dp-event\" data-id=\"" + HttpUtility.HtmlAttributeEncode(e.Id) + "\">"
                + e.Start.ToString("MM-dd HH:mm") + "–" + e.End.ToString("MM-dd HH:mm") + " "
                + HttpUtility.HtmlEncode(e.Text) + "</div>";
        }
    }

    /// <summary>Calendar/scheduler part: the Command event and the "command[:date]" post-back.</summary>
    public abstract class DayPilotCommandControl : DayPilotControl
    {
        public event CommandEventHandler Command;

        /// <summary>Every post-back renders afresh, so there is nothing extra to send.</summary>
        public void Update() { }

        public override void RaisePostBackEvent(string eventArgument)
        {
            var data = new CommandData();
            data["start"] = TryParseArgument(eventArgument, out string command, out DateTime date) ? date : StartDate;
            Command?.Invoke(this, new CommandEventArgs(command, data));
        }

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Table;
    }

    /// <summary>Columns of days (ViewType or Days), each listing that day's events.</summary>
    public class DayPilotCalendar : DayPilotCommandControl
    {
        public ViewTypeEnum ViewType { get; set; } = ViewTypeEnum.Days;

        public override int Days
        {
            get { return ViewType == ViewTypeEnum.Week ? 7 : ViewType == ViewTypeEnum.WorkWeek ? 5 : base.Days; }
            set { base.Days = value; }
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<tr>");
            // Columns start at StartDate itself for every ViewType, while DayPilot's Week and
            // WorkWeek views begin on the first day of the week containing StartDate.
            for (int i = 0; i < Days; i++) w.Write("<th>" + HttpUtility.HtmlEncode(StartDate.AddDays(i).ToString(HeaderDateFormat)) + "</th>");
            w.Write("</tr><tr>");
            // This stub writes one cell per day listing its events as text; DayPilot's calendar
            // draws a grid of time slots and places and sizes each event by its start and end.
            for (int i = 0; i < Days; i++)
            {
                w.Write("<td valign=\"top\">");
                foreach (Ev e in EventsIn(StartDate.AddDays(i), StartDate.AddDays(i + 1))) w.Write(EventHtml(e));
                w.Write("</td>");
            }
            w.Write("</tr>");
        }
    }

    /// <summary>A row per resource, a column per cell (CellDuration minutes) over Days days.</summary>
    public class DayPilotScheduler : DayPilotCommandControl
    {
        public ResourceCollection Resources { get; } = new ResourceCollection();
        public int CellDuration { get; set; } = 60;
        public int BusinessBeginsHour { get { return VS("BusinessBeginsHour", 9); } set { ViewState["BusinessBeginsHour"] = value; } }
        public int BusinessEndsHour { get { return VS("BusinessEndsHour", 18); } set { ViewState["BusinessEndsHour"] = value; } }
        public bool ShowNonBusiness { get { return VS("ShowNonBusiness", true); } set { ViewState["ShowNonBusiness"] = value; } }

        private IEnumerable<DateTime> Cells()
        {
            for (DateTime c = StartDate; c < StartDate.AddDays(Days); c = c.AddMinutes(Math.Max(CellDuration, 1)))
                if (ShowNonBusiness || (c.Hour >= BusinessBeginsHour && c.Hour < BusinessEndsHour))
                    yield return c;
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<tr><th>" + HttpUtility.HtmlEncode(StartDate.ToString(HeaderDateFormat)) + "</th>");
            foreach (DateTime c in Cells()) w.Write("<th>" + c.ToString(Days > 1 ? "MM-dd HH:mm" : "HH:mm") + "</th>");
            w.Write("</tr>");
            foreach (Resource r in Resources)
            {
                w.Write("<tr><th>" + HttpUtility.HtmlEncode(r.Name) + "</th>");
                var shown = new HashSet<Ev>();
                foreach (DateTime c in Cells())
                {
                    bool business = c.Hour >= BusinessBeginsHour && c.Hour < BusinessEndsHour;
                    w.Write(business ? "<td>" : "<td class=\"dp-nonbusiness\">");
                    // An event spanning several cells is written once, in its first shown cell,
                    // then as a busy marker in the rest; DayPilot draws one bar stretched across
                    // those cells.
                    foreach (Ev e in EventsIn(c, c.AddMinutes(CellDuration), r.Id))
                        w.Write(shown.Add(e) ? EventHtml(e) : "<div class=\"dp-busy\">&#9632;</div>");
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
        }

        protected override object SaveViewState()
        {
            var flat = new List<string>();
            foreach (Resource r in Resources) { flat.Add(r.Name); flat.Add(r.Id); }
            return new Pair(base.SaveViewState(), flat.ToArray());
        }

        protected override void LoadViewState(object savedState)
        {
            if (!(savedState is Pair pair)) { base.LoadViewState(savedState); return; }
            base.LoadViewState(pair.First);
            var flat = (string[])pair.Second;
            Resources.Clear();
            for (int i = 0; i + 1 < flat.Length; i += 2) Resources.Add(flat[i], flat[i + 1]);
        }
    }

    /// <summary>A month of days; days holding events are bold. A day link selects the day, raises
    /// VisibleRangeChanged and sends "navigate:day" to the control named by BoundDayPilotID.</summary>
    public class DayPilotNavigator : DayPilotControl
    {
        public event VisibleRangeChangedEventHandler VisibleRangeChanged;
        public string BoundDayPilotID { get; set; }

        public DateTime SelectionStart
        {
            get { return VS("SelectionStart", StartDate); }
            set { ViewState["SelectionStart"] = value.Date; }
        }

        private DateTime MonthStart => new DateTime(StartDate.Year, StartDate.Month, 1);

        public override void RaisePostBackEvent(string eventArgument)
        {
            if (!TryParseArgument(eventArgument, out string command, out DateTime date)) return;
            StartDate = date;
            if (command == "day") SelectionStart = date;
            VisibleRangeChanged?.Invoke(this, new VisibleRangeChangedEventArgs(MonthStart, MonthStart.AddMonths(1)));
            if (command == "day" && !string.IsNullOrEmpty(BoundDayPilotID)
                && NamingContainer?.FindControl(BoundDayPilotID) is IPostBackEventHandler bound)
                bound.RaisePostBackEvent("navigate:" + Iso(date));
        }

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Table;

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<tr><th>" + PostBackLink(this, "month:" + Iso(MonthStart.AddMonths(-1)), "<") + "</th><th colspan=\"5\">"
                + MonthStart.ToString("yyyy-MM") + "</th><th>" + PostBackLink(this, "month:" + Iso(MonthStart.AddMonths(1)), ">") + "</th></tr>");
            DateTime day = MonthStart.AddDays(-(((int)MonthStart.DayOfWeek - (int)FirstDayOfWeek + 7) % 7));
            while (day < MonthStart.AddMonths(1))
            {
                w.Write("<tr>");
                for (int i = 0; i < 7; i++, day = day.AddDays(1))
                {
                    bool busy = EventsIn(day, day.AddDays(1)).GetEnumerator().MoveNext();
                    string link = PostBackLink(this, "day:" + Iso(day), day.Day.ToString());
                    w.Write((day == SelectionStart ? "<td class=\"dp-selected\">" : "<td>") + (busy ? "<b>" + link + "</b>" : link) + "</td>");
                }
                w.Write("</tr>");
            }
        }
    }
}
