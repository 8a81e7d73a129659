// Stands in for RadComboBox, RadListBox, RadDropDownList and RadListView of Telerik UI for ASP.NET AJAX
// (Telerik.Web.UI). The item lists live in view state; a combo box renders as a <select> (or, with
// AllowCustomText/EnableLoadOnDemand, as a text box with a list of suggestions), a list box as check boxes
// (CheckBoxes) or a multiple <select>. Selection and checks come back with the posted form as item indexes.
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
    /// Items keep a back reference to their collection, so selecting one in a single-choice list
    /// clears the others. The abstract list base handles binding, saving and restoring items in
    /// view state, and turning a posted index into a selection. Each subclass decides how it
    /// renders, whether the first item counts as selected by default, and which events fire. The
    /// list view instead rebuilds its item containers from a saved count. It binds only when data
    /// is given, or when data is still pending at prerender.
    /// </summary>
    public enum RadComboBoxFilter { None, Contains, StartsWith }

    public abstract class ControlItem
    {
        string text = "", value = "";
        public string Text { get { return text; } set { text = value ?? ""; } }
        public string Value { get { return value; } set { this.value = value ?? ""; } }
        bool selected;
        // In a list that holds one selection, selecting an item unselects the others.
        public bool Selected
        {
            get { return selected; }
            set { if (value && SingleSelection && Owner != null) foreach (ControlItem i in Owner) i.selected = false; selected = value; }
        }
        internal virtual bool SingleSelection { get { return false; } }
        public bool Checked { get; set; }
        public object DataItem { get; internal set; }
        internal System.Collections.IList Owner;
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
        public void Remove() { if (Owner != null) Owner.Remove(this); }
    }

    public class RadComboBoxItem : ControlItem
    {
        public RadComboBoxItem() { }
        public RadComboBoxItem(string text) { Text = text; }
        public RadComboBoxItem(string text, string value) { Text = text; Value = value; }
        internal override bool SingleSelection { get { return true; } }
    }

    public class RadListBoxItem : ControlItem
    {
        public RadListBoxItem() { }
        public RadListBoxItem(string text) { Text = text; }
        public RadListBoxItem(string text, string value) { Text = text; Value = value; }
        public object DataKey { get; internal set; }
    }

    public class DropDownListItem : ControlItem
    {
        public DropDownListItem() { }
        public DropDownListItem(string text, string value) { Text = text; Value = value; }
        internal override bool SingleSelection { get { return true; } }
    }

    public class ControlItemCollection<T> : Collection<T> where T : ControlItem, new()
    {
        public void Add(string text) { Add(new T { Text = text }); }
        public T FindItemByText(string text) { return this.FirstOrDefault(i => i.Text == text); }
        public T FindItemByValue(string value) { return this.FirstOrDefault(i => i.Value == value); }
        internal int IndexWhere(Func<T, bool> match) { for (int i = 0; i < Count; i++) if (match(this[i])) return i; return -1; }

        protected override void InsertItem(int index, T item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }
    }

    public class RadComboBoxItemEventArgs : EventArgs
    {
        public RadComboBoxItemEventArgs(RadComboBoxItem item) { Item = item; }
        public RadComboBoxItem Item { get; private set; }
    }

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs { }

    public class RadComboBoxItemsRequestedEventArgs : EventArgs
    {
        public RadComboBoxItemsRequestedEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class RadListBoxItemEventArgs : EventArgs
    {
        public RadListBoxItemEventArgs(RadListBoxItem item) { Item = item; }
        public RadListBoxItem Item { get; private set; }
    }

    public class DropDownListEventArgs : EventArgs { }

    [ParseChildren(true), PersistChildren(false)]
    public abstract class RadListControl<T> : WebControl, IPostBackDataHandler where T : ControlItem, new()
    {
        readonly ControlItemCollection<T> items = new ControlItemCollection<T>();
        string cachedValue;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ControlItemCollection<T> Items { get { return items; } }
        public object DataSource { get; set; }
        public string DataTextField { get { return Rad.State(ViewState, "DataTextField", ""); } set { ViewState["DataTextField"] = value; } }
        public string DataValueField { get { return Rad.State(ViewState, "DataValueField", ""); } set { ViewState["DataValueField"] = value; } }
        public bool AppendDataBoundItems { get { return Rad.State(ViewState, "AppendDataBoundItems", false); } set { ViewState["AppendDataBoundItems"] = value; } }
        public bool AutoPostBack { get { return Rad.State(ViewState, "AutoPostBack", false); } set { ViewState["AutoPostBack"] = value; } }
        public event EventHandler DataBound;

        public int SelectedIndex
        {
            get { int s = items.IndexWhere(i => i.Selected); return s < 0 && FirstByDefault && items.Count > 0 ? 0 : s; }
            set { for (int i = 0; i < items.Count; i++) items[i].Selected = i == value; }
        }

        public T SelectedItem { get { int i = SelectedIndex; return i < 0 ? null : items[i]; } }

        // A value no item has yet is kept and applied by the next DataBind.
        public string SelectedValue
        {
            get { T i = SelectedItem; return i == null ? "" : i.Value; }
            set
            {
                int i = items.IndexWhere(x => x.Value == value);
                SelectedIndex = i;
                cachedValue = i < 0 ? value : null;
                OnSelectionSet();
            }
        }

        public T FindItemByText(string text) { return items.FindItemByText(text); }
        public T FindItemByValue(string value) { return items.FindItemByValue(value); }

        // A list that shows its first item when none is selected (as a plain combo box does) counts it as selected.
        internal virtual bool FirstByDefault { get { return false; } }
        internal virtual void OnSelectionSet() { }
        internal abstract void OnItemDataBound(T item, object dataItem);
        internal abstract void OnSelectedIndexChanged();

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (!AppendDataBoundItems) items.Clear();
            foreach (object d in Rad.Items(DataSource))
            {
                var item = new T { Text = Rad.Text(d, DataTextField), Value = Rad.Text(d, DataValueField), DataItem = d };
                items.Add(item);
                OnItemDataBound(item, d);
            }
            if (cachedValue != null && items.Any(i => i.Value == cachedValue)) SelectedValue = cachedValue;
            if (DataBound != null) DataBound(this, EventArgs.Empty);
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), items.Select(i => new object[] { i.Text, i.Value, i.Selected, i.Checked }).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            var s = (object[])savedState;
            base.LoadViewState(s[0]);
            items.Clear();
            foreach (object[] i in (object[])s[1])
                items.Add(new T { Text = (string)i[0], Value = (string)i[1], Selected = (bool)i[2], Checked = (bool)i[3] });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Register(this);
        }

        public abstract bool LoadPostData(string postDataKey, NameValueCollection postCollection);

        public virtual void RaisePostDataChangedEvent() { OnSelectedIndexChanged(); }

        // Selects the item whose index was posted; reports whether the selection moved. With nothing
        // selected, a <select> shows (and posts) its first item, so that counts as no change.
        internal bool SelectPosted(string value)
        {
            int old = SelectedIndex < 0 && items.Count > 0 ? 0 : SelectedIndex, i;
            SelectedIndex = int.TryParse(value, out i) && i < items.Count ? i : -1;
            return SelectedIndex != old;
        }

        internal void RenderSelect(HtmlTextWriter writer, bool multiple, string onchange)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (multiple) writer.AddAttribute("multiple", "multiple");
            if (onchange != null) writer.AddAttribute("onchange", onchange);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            int selected = SelectedIndex;
            foreach (T item in items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Index.ToString());
                // A single choice shows the item SelectedIndex reports, the first of several marked.
                if (multiple ? item.Selected : item.Index == selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    public class RadComboBox : RadListControl<RadComboBoxItem>
    {
        bool requested;

        public event EventHandler<RadComboBoxItemEventArgs> ItemDataBound;
        public event EventHandler<RadComboBoxSelectedIndexChangedEventArgs> SelectedIndexChanged;
        public event EventHandler<RadComboBoxItemsRequestedEventArgs> ItemsRequested;

        public bool AllowCustomText { get { return Rad.State(ViewState, "AllowCustomText", false); } set { ViewState["AllowCustomText"] = value; } }
        public bool EnableLoadOnDemand { get { return Rad.State(ViewState, "EnableLoadOnDemand", false); } set { ViewState["EnableLoadOnDemand"] = value; } }
        /// <summary>
        /// Filter is only stored here and nothing in rendering or posted-data handling reads it,
        /// whereas Telerik's RadComboBox uses it to narrow the shown items to the typed text.
        /// </summary>
        public RadComboBoxFilter Filter { get { return Rad.State(ViewState, "Filter", RadComboBoxFilter.None); } set { ViewState["Filter"] = value; } }

        // The text shown in the box: the selected item's text unless other text was typed or set.
        public string Text
        {
            get { var t = (string)ViewState["Text"]; return t ?? (SelectedItem == null ? "" : SelectedItem.Text); }
            set { ViewState["Text"] = value; }
        }

        bool Typed { get { return AllowCustomText || EnableLoadOnDemand; } }

        internal override bool FirstByDefault { get { return !Typed; } }

        internal override void OnSelectionSet() { ViewState["Text"] = null; }

        internal override void OnItemDataBound(RadComboBoxItem item, object dataItem)
        {
            if (ItemDataBound != null) ItemDataBound(this, new RadComboBoxItemEventArgs(item));
        }

        internal override void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, new RadComboBoxSelectedIndexChangedEventArgs());
        }

        // Typed text that names no item asks a load-on-demand box for items (ItemsRequested).
        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (!Typed) { ViewState["Text"] = null; return SelectPosted(posted); }
            string old = Text;
            int oldIndex = SelectedIndex;
            Text = posted;
            SelectedIndex = Items.IndexWhere(i => i.Text == posted);
            // Load on demand here posts the whole page when the text changes and raises
            // ItemsRequested among the postback events, whereas Telerik's RadComboBox fetches
            // items through a client callback without a full postback.
            requested = EnableLoadOnDemand && SelectedIndex < 0 && posted != old;
            return requested || SelectedIndex != oldIndex;
        }

        public override void RaisePostDataChangedEvent()
        {
            if (!requested) { OnSelectedIndexChanged(); return; }
            if (ItemsRequested != null) ItemsRequested(this, new RadComboBoxItemsRequestedEventArgs(Text));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string post = AutoPostBack || EnableLoadOnDemand ? Rad.PostBack(this, "") : null;
            if (!Typed) { RenderSelect(writer, false, post); return; }
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.AddAttribute("list", ClientID + "_list");
            if (post != null) writer.AddAttribute("onchange", post);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.Write("<datalist id=\"" + ClientID + "_list\">");
            foreach (var item in Items) writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(item.Text) + "\"></option>");
            writer.Write("</datalist>");
        }
    }

    public class RadDropDownList : RadListControl<DropDownListItem>
    {
        public event EventHandler<DropDownListEventArgs> SelectedIndexChanged;

        internal override void OnItemDataBound(DropDownListItem item, object dataItem) { }

        internal override void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, new DropDownListEventArgs());
        }

        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            return SelectPosted(postCollection[postDataKey]);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderSelect(writer, false, AutoPostBack ? Rad.PostBack(this, "") : null);
        }
    }

    public class RadListBox : RadListControl<RadListBoxItem>
    {
        public event EventHandler<RadListBoxItemEventArgs> ItemDataBound;

        public bool CheckBoxes { get { return Rad.State(ViewState, "CheckBoxes", false); } set { ViewState["CheckBoxes"] = value; } }
        public string DataKeyField { get { return Rad.State(ViewState, "DataKeyField", ""); } set { ViewState["DataKeyField"] = value; } }
        public IList<RadListBoxItem> CheckedItems { get { return Items.Where(i => i.Checked).ToList(); } }

        internal override void OnItemDataBound(RadListBoxItem item, object dataItem)
        {
            if (DataKeyField.Length > 0) item.DataKey = Rad.Eval(dataItem, DataKeyField);
            if (ItemDataBound != null) ItemDataBound(this, new RadListBoxItemEventArgs(item));
        }

        /// <summary>
        /// No selection-change event ever fires for this list box: this body is empty and
        /// LoadPostData always reports no change, whereas Telerik's RadListBox raises
        /// SelectedIndexChanged.
        /// </summary>
        internal override void OnSelectedIndexChanged() { }

        // A hidden field named after the box is always posted, so unchecking every item is seen too.
        public override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = postCollection.GetValues(postDataKey) ?? new string[0];
            foreach (var item in Items)
                if (CheckBoxes) item.Checked = posted.Contains(item.Index.ToString()); else item.Selected = posted.Contains(item.Index.ToString());
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!CheckBoxes) { RenderSelect(writer, true, null); return; }
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"\" />");
            foreach (var item in Items)
                writer.Write("<label><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + item.Index + "\""
                    + (item.Checked ? " checked=\"checked\"" : "") + (IsEnabled ? "" : " disabled=\"disabled\"") + " /> "
                    + HttpUtility.HtmlEncode(item.Text) + "</label><br />");
            writer.RenderEndTag();
        }
    }

    public class RadListViewNeedDataSourceEventArgs : EventArgs { }

    public class RadListViewDataItem : Control, INamingContainer, IDataItemContainer
    {
        internal RadListViewDataItem(int index, object dataItem) { DataItemIndex = index; DataItem = dataItem; }
        public object DataItem { get; private set; }
        public int DataItemIndex { get; private set; }
        public int DisplayIndex { get { return DataItemIndex; } }
    }

    // Repeats ItemTemplate over the data; the items are rebuilt from view state on postback. A DataSource
    // set and not bound yet is bound before rendering, as ASP.NET's data-bound controls do.
    [ParseChildren(true), PersistChildren(false)]
    public class RadListView : WebControl, INamingContainer
    {
        bool bound, pending;
        object dataSource;

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadListViewDataItem))]
        public ITemplate ItemTemplate { get; set; }
        public object DataSource { get { return dataSource; } set { dataSource = value; pending = true; } }
        public event EventHandler<RadListViewNeedDataSourceEventArgs> NeedDataSource;

        public void Rebind()
        {
            if (NeedDataSource != null) NeedDataSource(this, new RadListViewNeedDataSourceEventArgs());
            DataBind();
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            List<object> rows = Rad.Items(DataSource);
            pending = false;
            ViewState["Count"] = rows.Count;
            CreateItems(rows.Count, rows);
            ChildControlsCreated = true;
            bound = true;
        }

        protected override void CreateChildControls()
        {
            CreateItems(Rad.State(ViewState, "Count", 0), null);
        }

        void CreateItems(int count, List<object> rows)
        {
            Controls.Clear();
            for (int i = 0; i < count; i++)
            {
                var item = new RadListViewDataItem(i, rows == null ? null : rows[i]) { ID = "i" + i };
                Controls.Add(item);
                if (ItemTemplate != null) ItemTemplate.InstantiateIn(item);
                if (rows != null) item.DataBind();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack && !bound) Rebind();
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (pending) DataBind();
            else if (!bound && ViewState["Count"] == null) Rebind();
            base.OnPreRender(e);
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }
}
