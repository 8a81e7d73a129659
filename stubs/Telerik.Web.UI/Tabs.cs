// Stands in for RadTabStrip, RadTab, RadMultiPage and RadPageView of Telerik UI for ASP.NET AJAX
// (Telerik.Web.UI). Tab i shows page view i of the strip's MultiPageID; the switch happens on the client
// unless the page handles TabClick (or sets AutoPostBack), which posts back. Both selected indexes come back
// in hidden fields.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// A tab's back reference to its collection lets selecting it clear its sibling tabs. The strip
    /// keeps its tabs in view state and reads the selected index back from its hidden field. A
    /// posted click also copies that index to the multipage named by MultiPageID in the same naming
    /// container, and does so before TabClick runs.
    /// </summary>
    public class RadTab
    {
        bool visible = true;
        internal RadTabCollection Owner;
        public RadTab() { Text = ""; }
        public RadTab(string text) { Text = text; }
        public string Text { get; set; }
        public bool Visible { get { return visible; } set { visible = value; } }

        // Selecting a tab unselects the others of its strip.
        public bool Selected
        {
            get { return IsSelected; }
            set { if (value && Owner != null) foreach (var t in Owner) t.IsSelected = false; IsSelected = value; }
        }
        internal bool IsSelected;
    }

    public class RadTabCollection : Collection<RadTab>
    {
        protected override void InsertItem(int index, RadTab tab) { tab.Owner = this; base.InsertItem(index, tab); }
    }

    public class RadTabStripEventArgs : EventArgs
    {
        public RadTabStripEventArgs(RadTab tab) { Tab = tab; }
        public RadTab Tab { get; private set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadTabStrip : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        readonly RadTabCollection tabs = new RadTabCollection();

        public event EventHandler<RadTabStripEventArgs> TabClick;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTabCollection Tabs { get { return tabs; } }
        public string MultiPageID { get; set; }
        public bool AutoPostBack { get; set; }
        public object DataSource { get; set; }
        // An index set before the tabs exist (in markup, ahead of a DataBind) is applied by the DataBind.
        int boundIndex = -1;
        public int SelectedIndex
        {
            get { return tabs.ToList().FindIndex(t => t.IsSelected); }
            set { if (tabs.Count == 0) boundIndex = value; for (int i = 0; i < tabs.Count; i++) tabs[i].IsSelected = i == value; }
        }
        public RadTab SelectedTab { get { int i = SelectedIndex; return i < 0 ? null : tabs[i]; } }
        public RadTab FindTabByText(string text) { return tabs.FirstOrDefault(t => t.Text == text); }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            tabs.Clear();
            // Each data item becomes a tab titled by its string form, with no field lookup,
            // whereas Telerik's RadTabStrip reads the tab text through DataTextField.
            foreach (object d in Rad.Items(DataSource)) tabs.Add(new RadTab(Convert.ToString(d)));
            SelectedIndex = boundIndex;
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), tabs.Select(t => new object[] { t.Text, t.Visible, t.IsSelected }).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            var s = (object[])savedState;
            base.LoadViewState(s[0]);
            tabs.Clear();
            foreach (object[] t in (object[])s[1])
                tabs.Add(new RadTab((string)t[0]) { Visible = (bool)t[1], IsSelected = (bool)t[2] });
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (int.TryParse(postCollection[postDataKey], out i)) SelectedIndex = i;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            SelectedIndex = int.Parse(eventArgument);
            var mp = MultiPage;
            if (mp != null) mp.SelectedIndex = SelectedIndex;
            if (TabClick != null) TabClick(this, new RadTabStripEventArgs(SelectedTab));
        }

        RadMultiPage MultiPage
        {
            get { return string.IsNullOrEmpty(MultiPageID) ? null : NamingContainer.FindControl(MultiPageID) as RadMultiPage; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Register(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var mp = MultiPage;
            bool post = TabClick != null || AutoPostBack;
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_index\" name=\"" + UniqueID + "\" value=\"" + SelectedIndex + "\" />");
            for (int i = 0; i < tabs.Count; i++)
            {
                if (!tabs[i].Visible) continue;
                string click = "return __rad.tab(" + Rad.Js(ClientID + "_index") + "," + i + "," + Rad.Js(mp == null ? "" : mp.ClientID)
                    + (post ? "," + Rad.Js(UniqueID) : "") + ")";
                writer.Write("<a href=\"#\" data-tab=\"" + i + "\"" + (tabs[i].IsSelected ? " class=\"rtsSelected\"" : "")
                    + " onclick=\"" + HttpUtility.HtmlAttributeEncode(click) + "\">" + HttpUtility.HtmlEncode(tabs[i].Text) + "</a> ");
            }
            writer.RenderEndTag();
        }
    }

    // Renders every page view and hides all but the selected one, so tabs can switch them on the client.
    [ParseChildren(false), PersistChildren(true)]
    public class RadMultiPage : WebControl, IPostBackDataHandler
    {
        public int SelectedIndex { get { return Rad.State(ViewState, "SelectedIndex", -1); } set { ViewState["SelectedIndex"] = value; } }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (int.TryParse(postCollection[postDataKey], out i)) SelectedIndex = i;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter writer)
        {
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_index\" name=\"" + UniqueID + "\" value=\"" + SelectedIndex + "\" />");
            var views = Controls.OfType<RadPageView>().ToList();
            for (int i = 0; i < views.Count; i++)
            {
                views[i].Shown = i == SelectedIndex;
                views[i].RenderControl(writer);
            }
            writer.RenderEndTag();
        }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class RadPageView : WebControl
    {
        internal bool Shown;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("data-pv", "1");
            if (!Shown) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }
    }
}
