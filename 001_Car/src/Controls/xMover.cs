/*
 * Two multi-select list boxes whose options are moved between sides in the browser. On post-back
 * only the right list returns, through a hidden field named with UniqueID that holds its values
 * joined by ";". Each side's items live in the lists dictionary for the request and are rebuilt
 * lazily from view state, where SaveViewState keeps them as value arrays. DataBind refills a side
 * only when its source is set, and OnPreRender registers post-back handling and the client script.
 * LoadPostData replaces RightItems from the posted field; the left list keeps its last rendered
 * contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dotnetcms.Controls
{
    /// <summary>
    /// 左右两个列表框，选项可在两边移动；提交时右边列表的全部选项回传到 RightItems
    /// </summary>
    public class xMover : WebControl, IPostBackDataHandler
    {
        public IEnumerable LeftListDataSource { get; set; }
        public IEnumerable RightListDataSource { get; set; }

        public ListItemCollection LeftItems
        {
            get { return Items("left"); }
        }

        public ListItemCollection RightItems
        {
            get { return Items("right"); }
        }

        /// <summary>
        /// Per-request cache of each side's collection, keyed "left" or "right", so repeated
        /// LeftItems/RightItems reads return the same object that later changes go into.
        /// </summary>
        readonly Dictionary<string, ListItemCollection> lists = new Dictionary<string, ListItemCollection>();

        // view state keeps each list as its items' values (a ListItemCollection cannot be serialized)
        ListItemCollection Items(string side)
        {
            ListItemCollection items;
            if (!lists.TryGetValue(side, out items))
            {
                lists[side] = items = new ListItemCollection();
                // Only values survive view state, so restored items get text equal to value.
                foreach (string value in ViewState[side] as string[] ?? new string[0]) items.Add(value);
            }
            return items;
        }

        protected override object SaveViewState()
        {
            foreach (string side in new[] { "left", "right" })
            {
                // Runs at save time, so additions, removals and posted right-side values from this
                // request are all captured.
                ViewState[side] = Items(side).Cast<ListItem>().Select(li => li.Value).ToArray();
            }
            return base.SaveViewState();
        }

        public override void DataBind()
        {
            base.DataBind();
            // A null source leaves that side untouched, because Fill returns before clearing.
            Fill(LeftItems, LeftListDataSource);
            Fill(RightItems, RightListDataSource);
        }

        static void Fill(ListItemCollection items, IEnumerable source)
        {
            if (source == null) return;
            items.Clear();
            foreach (object o in source)
            {
                // Null entries and entries whose text is empty are skipped; each kept entry uses
                // its ToString as both text and value.
                if (o != null && o.ToString() != "") items.Add(o.ToString());
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Makes the page call LoadPostData for this control on the next post-back.
            Page.RegisterRequiresPostBack(this);
            // Registered once per page by type and key, so several movers share one script.
            // xMoverMove walks from the end so removals do not shift unvisited indexes.
            // AddListItem ignores a value already present. xMoverSave strips the
            // _leftlstbox/_rightlstbox suffix to find the control id, then writes the right list's
            // values to the hidden field.
            Page.ClientScript.RegisterClientScriptBlock(typeof(xMover), "xmover",
                "function AddListItem(lst,text,value){for(var i=0;i<lst.options.length;i++){if(lst.options[i].value==value)return;}lst.options.add(new Option(text,value));xMoverSave(lst);}\n" +
                "function xMoverMove(from,to){for(var i=from.options.length-1;i>=0;i--){var o=from.options[i];if(o.selected){from.remove(i);AddListItem(to,o.text,o.value);}}xMoverSave(from);}\n" +
                "function xMoverSave(lst){var id=lst.id.replace(/_(left|right)lstbox$/,'');var r=document.getElementById(id+'_rightlstbox'),v=[];for(var i=0;i<r.options.length;i++)v.push(r.options[i].value);document.getElementById(id+'_value').value=v.join(';');}\n", true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string left = ClientID + "_leftlstbox", right = ClientID + "_rightlstbox";
            writer.Write("<table id=\"" + ClientID + "\"><tr><td>");
            RenderList(writer, left, LeftItems);
            writer.Write("</td><td><input type=\"button\" value=\"&gt;&gt;\" onclick=\"xMoverMove(document.getElementById('" + left + "'),document.getElementById('" + right + "'))\" /><br />");
            writer.Write("<input type=\"button\" value=\"&lt;&lt;\" onclick=\"xMoverMove(document.getElementById('" + right + "'),document.getElementById('" + left + "'))\" /></td><td>");
            RenderList(writer, right, RightItems);
            string value = "";
            // Values a and b give "a;b;"; LoadPostData drops the empty piece after the last
            // separator.
            foreach (ListItem li in RightItems) value += li.Value + ";";
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_value\" name=\"" + UniqueID + "\" value=\"" + System.Web.HttpUtility.HtmlAttributeEncode(value) + "\" /></td></tr></table>");
        }

        static void RenderList(HtmlTextWriter writer, string id, ListItemCollection items)
        {
            writer.Write("<select id=\"" + id + "\" multiple=\"multiple\" size=\"12\" style=\"width:160px\">");
            foreach (ListItem li in items)
            {
                writer.Write("<option value=\"" + System.Web.HttpUtility.HtmlAttributeEncode(li.Value) + "\">" + System.Web.HttpUtility.HtmlEncode(li.Text) + "</option>");
            }
            writer.Write("</select>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string value = postCollection[postDataKey];
            // When the field is absent from the post, the right list keeps its view-state
            // contents.
            if (value == null) return false;
            RightItems.Clear();
            foreach (string s in value.Split(';'))
            {
                if (s != "") RightItems.Add(s);
            }
            // Returns false on every path, so the page never asks for RaisePostDataChangedEvent.
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
