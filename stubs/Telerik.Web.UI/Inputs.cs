// Stands in for the input controls of Telerik UI for ASP.NET AJAX (Telerik.Web.UI): RadDatePicker (an
// <input type="date">), RadNumericTextBox, RadButton (push or toggle button), RadEditor (an editable HTML
// area), RadAsyncUpload (a plain file input; files are saved to TargetFolder when it is set) with
// UploadedFile, and RadAutoCompleteBox (a text box; entries are separated by "; ", suggestions come from the
// page method named in WebServiceSettings) with the types its page methods take and return.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public abstract class RadInput : WebControl, IPostBackDataHandler
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Register(this);
        }

        public abstract bool LoadPostData(string postDataKey, NameValueCollection postCollection);
        public virtual void RaisePostDataChangedEvent() { }

        internal void RenderInput(HtmlTextWriter writer, string type, string value)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, type);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (value != null) writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }

    public class RadDatePicker : RadInput
    {
        public DateTime? SelectedDate { get { return (DateTime?)ViewState["SelectedDate"]; } set { ViewState["SelectedDate"] = value; } }
        /// <summary>
        /// MinDate defaults to DateTime.MinValue in this stub, so no min attribute is rendered, and
        /// a posted date earlier than MinDate is still stored by LoadPostData. In Telerik, MinDate
        /// has a later default, and dates before it are rejected as invalid.
        /// </summary>
        public DateTime MinDate { get { return Rad.State(ViewState, "MinDate", DateTime.MinValue); } set { ViewState["MinDate"] = value; } }

        // The browser posts yyyy-MM-dd; dd/MM/yyyy is read too.
        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            DateTime d;
            string v = postCollection[postDataKey];
            SelectedDate = DateTime.TryParseExact(v, new[] { "yyyy-MM-dd", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (MinDate > DateTime.MinValue) writer.AddAttribute("min", MinDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            RenderInput(writer, "date", SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "");
        }
    }

    public class RadNumericTextBox : RadInput
    {
        public string Text { get { return Rad.State(ViewState, "Text", ""); } set { ViewState["Text"] = value; } }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The posted string is stored as Text just as it arrives, with no parsing or range
            // check. Telerik's RadNumericTextBox parses the input into a numeric Value and limits
            // it to its minimum and maximum.
            Text = postCollection[postDataKey];
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute("step", "any");
            RenderInput(writer, "number", Text);
        }
    }

    // Its content is HTML; when disabled it is shown, not edited.
    public class RadEditor : RadInput
    {
        public string Content { get { return Rad.State(ViewState, "Content", ""); } set { ViewState["Content"] = value; } }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Content = postCollection[postDataKey];
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (IsEnabled)
            {
                writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_content\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Content) + "\" />");
                writer.AddAttribute("contenteditable", "true");
                writer.AddAttribute("oninput", "document.getElementById('" + ClientID + "_content').value=this.innerHTML");
            }
            writer.AddStyleAttribute("border", "1px solid #888");
            writer.AddStyleAttribute("min-height", "8em");
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write(Content);
            writer.RenderEndTag();
        }
    }

    public enum ButtonToggleType { None, CheckBox, Radio }

    // A push button, or with ToggleType a check box or a radio button of GroupName; a toggle posts back
    // at once when the page handles Click.
    public class RadButton : RadInput, IPostBackEventHandler
    {
        public event EventHandler Click;
        public string Text { get { return Rad.State(ViewState, "Text", ""); } set { ViewState["Text"] = value; } }
        public ButtonToggleType ToggleType { get { return Rad.State(ViewState, "ToggleType", ButtonToggleType.None); } set { ViewState["ToggleType"] = value; } }
        public string GroupName { get { return Rad.State(ViewState, "GroupName", ""); } set { ViewState["GroupName"] = value; } }
        public bool Checked { get { return Rad.State(ViewState, "Checked", false); } set { ViewState["Checked"] = value; } }

        string PostName { get { return ToggleType == ButtonToggleType.Radio && GroupName.Length > 0 ? GroupName : UniqueID; } }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (ToggleType == ButtonToggleType.None) Page.RegisterRequiresRaiseEvent(this);
            else Checked = postCollection[PostName] == UniqueID;
            return false;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ToggleType != ButtonToggleType.None) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (ToggleType == ButtonToggleType.None)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
                AddAttributesToRender(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                return;
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Label);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, ToggleType == ButtonToggleType.Radio ? "radio" : "checkbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, PostName);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, UniqueID);
            if (Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            if (Click != null) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Rad.PostBack(this, ""));
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.WriteEncodedText(" " + Text);
            writer.RenderEndTag();
        }
    }

    public class UploadedFile
    {
        readonly HttpPostedFile file;
        internal UploadedFile(HttpPostedFile file) { this.file = file; }

        // Browsers that send a full path get it cut to the name.
        public string FileName { get { return file.FileName.Substring(file.FileName.LastIndexOfAny(new[] { '/', '\\' }) + 1); } }
        public long ContentLength { get { return file.ContentLength; } }
        public string ContentType { get { return file.ContentType; } }
        public Stream InputStream { get { return file.InputStream; } }
        public string GetName() { return FileName; }
        public string GetExtension() { return Path.GetExtension(FileName); }
        public string GetNameWithoutExtension() { return Path.GetFileNameWithoutExtension(FileName); }
        public void SaveAs(string fileName) { file.SaveAs(fileName); }
    }

    public class RadAsyncUpload : RadInput
    {
        readonly List<UploadedFile> files = new List<UploadedFile>();
        public string TargetFolder { get; set; }
        public IList<UploadedFile> UploadedFiles { get { return files; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.Form.Enctype = "multipart/form-data";
            Page.RegisterRequiresPostBack(this);
        }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            HttpFileCollection posted = Page.Request.Files;
            for (int i = 0; i < posted.Count; i++)
                if (posted.GetKey(i) == UniqueID && posted[i].FileName.Length > 0) files.Add(new UploadedFile(posted[i]));
            return files.Count > 0;
        }

        // Runs after Page_Load, so a TargetFolder set there is used; a file of the same name is replaced.
        public override void RaisePostDataChangedEvent()
        {
            if (string.IsNullOrEmpty(TargetFolder)) return;
            string folder = TargetFolder.StartsWith("~") ? Page.Server.MapPath(TargetFolder) : TargetFolder;
            foreach (var f in files) f.SaveAs(Path.Combine(folder, f.FileName));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute("multiple", "multiple");
            RenderInput(writer, "file", null);
        }
    }

    public class AutoCompleteBoxItemData
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    public class AutoCompleteBoxData
    {
        public AutoCompleteBoxItemData[] Items { get; set; }
    }

    // What the client sends to the page method: {"context":{"Text":"typed text", ...what OnClientRequesting adds}}.
    public class RadAutoCompleteContext : Dictionary<string, object>
    {
        public string Text { get { object t; return TryGetValue("Text", out t) ? Convert.ToString(t) : ""; } }
    }

    public class AutoCompleteBoxEntry
    {
        public AutoCompleteBoxEntry(string text, string value) { Text = text; Value = value; }
        public string Text { get; private set; }
        public string Value { get; private set; }
    }

    public class AutoCompleteBoxEntryCollection
    {
        readonly RadAutoCompleteBox owner;
        internal AutoCompleteBoxEntryCollection(RadAutoCompleteBox owner) { this.owner = owner; }
        /// <summary>
        /// Add only appends the entry's text to the owner's Text, using the "; " separator, and
        /// drops its Value. Telerik's entry collection keeps each entry object, with both its text
        /// and its value.
        /// </summary>
        public void Add(AutoCompleteBoxEntry entry) { owner.Text = owner.Text.Length > 0 ? owner.Text + "; " + entry.Text : entry.Text; }
    }

    public class AutoCompleteBoxWebServiceSettings
    {
        public string Path { get; set; }
        public string Method { get; set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadAutoCompleteBox : RadInput
    {
        readonly AutoCompleteBoxWebServiceSettings webService = new AutoCompleteBoxWebServiceSettings();
        public RadAutoCompleteBox() { Entries = new AutoCompleteBoxEntryCollection(this); }

        public string Text { get { return Rad.State(ViewState, "Text", ""); } set { ViewState["Text"] = value; } }
        public string EmptyMessage { get { return Rad.State(ViewState, "EmptyMessage", ""); } set { ViewState["EmptyMessage"] = value; } }
        public AutoCompleteBoxEntryCollection Entries { get; private set; }
        // A client function (sender, args) that may add entries to args.get_context() before the page method is called.
        public string OnClientRequesting { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AutoCompleteBoxWebServiceSettings WebServiceSettings { get { return webService; } }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Text = postCollection[postDataKey];
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (EmptyMessage.Length > 0) writer.AddAttribute("placeholder", EmptyMessage);
            if (!string.IsNullOrEmpty(webService.Method))
            {
                writer.AddAttribute("list", ClientID + "_list");
                writer.AddAttribute("oninput", "__rad.suggest(this," + Rad.Js(ResolveUrl(webService.Path ?? Page.AppRelativeVirtualPath)) + "," + Rad.Js(webService.Method) + "," + Rad.Js(OnClientRequesting) + ")");
            }
            RenderInput(writer, "text", Text);
            if (!string.IsNullOrEmpty(webService.Method)) writer.Write("<datalist id=\"" + ClientID + "_list\"></datalist>");
        }
    }
}

// Namespaces that using directives in the code name; nothing in them is used.
namespace Telerik.Web.UI.Calendar { internal class Unused { } }
namespace Telerik.Web.UI.GridExcelBuilder { internal class Unused { } }
namespace Telerik.Web.UI.ExportInfrastructure { internal class Unused { } }
