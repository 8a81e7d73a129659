using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject
{
    /// <summary>
    /// The TextBox of the pages (Web.config maps asp:TextBox to it): Mono's HtmlTextWriter puts the
    /// indentation of the page before the text of a multi-line box, which the browser then posts back as
    /// part of the value, a little longer at each save; this one writes the text unindented.
    /// </summary>
    public class MultiLineTextBox : TextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            int indent = writer.Indent;
            if (TextMode == TextBoxMode.MultiLine) writer.Indent = 0;
            base.Render(writer);
            writer.Indent = indent;
        }
    }
}
