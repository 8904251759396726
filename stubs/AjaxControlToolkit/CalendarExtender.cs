// Stand-in for the AJAX Control Toolkit's CalendarExtender, which no package registry here serves.
// It carries the three properties that DateTimeField sets and renders one element naming the
// client ids of its target and popup button and its format; it draws no calendar.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }

        public string PopupButtonID { get; set; }

        private string _format = "d";
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("data-target", ResolveClientID(TargetControlID));
            writer.AddAttribute("data-popup-button", ResolveClientID(PopupButtonID));
            writer.AddAttribute("data-format", Format);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag();
        }

        private string ResolveClientID(string id)
        {
            Control found = string.IsNullOrEmpty(id) || NamingContainer == null ? null : NamingContainer.FindControl(id);
            return found == null ? id : found.ClientID;
        }
    }
}
