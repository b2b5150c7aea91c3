// Stand-in for EeekSoft's PopupWin ASP.NET control (a corner pop-up notice), which is not served on
// NuGet. Car/M/Default.aspx declares one as `popupWin`; the markup sets Title, Message, Text, Link and
// LinkTarget. It renders a plain div with the title, the message and a link when visible.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EeekSoft.Web
{
    public class PopupWin : WebControl
    {
        public string Title { get { return (string)ViewState["Title"] ?? ""; } set { ViewState["Title"] = value; } }
        public string Message { get { return (string)ViewState["Message"] ?? ""; } set { ViewState["Message"] = value; } }
        /// <summary>Text of the link; the message is shown when empty.</summary>
        public string Text { get { return (string)ViewState["Text"] ?? ""; } set { ViewState["Text"] = value; } }
        public string Link { get { return (string)ViewState["Link"] ?? ""; } set { ViewState["Link"] = value; } }
        public string LinkTarget { get { return (string)ViewState["LinkTarget"] ?? ""; } set { ViewState["LinkTarget"] = value; } }

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, "popupwin");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"popupwin-title\">" + HttpUtility.HtmlEncode(Title) + "</div>");
            writer.Write("<div class=\"popupwin-message\">" + HttpUtility.HtmlEncode(Message) + "</div>");
            if (Link.Length > 0)
            {
                string href = Link.StartsWith("~") ? ResolveClientUrl(Link) : Link;
                string target = LinkTarget.Length > 0 ? " target=\"" + HttpUtility.HtmlAttributeEncode(LinkTarget) + "\"" : "";
                writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"" + target + ">"
                    + HttpUtility.HtmlEncode(Text.Length > 0 ? Text : Message) + "</a>");
            }
        }
    }
}
