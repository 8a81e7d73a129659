// Stands in for RadGrid of Telerik UI for ASP.NET AJAX (Telerik.Web.UI): MasterTableView with bound, template,
// button, image and client-select columns, NeedDataSource binding, paging, sorting, row selection kept across
// postbacks, data keys, item events and commands, and the Excel export (an HTML table sent as .xls).
// Rows are rebuilt from view state on postback, so their cells, template controls and data keys are there
// for the event handlers; grouping and column filtering are not rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType { Header, Item, AlternatingItem }

    public enum ExportType { Excel }

    public enum GridButtonColumnType { LinkButton, PushButton, ImageButton }

    public class GridNeedDataSourceEventArgs : EventArgs { }

    public class GridItemEventArgs : EventArgs
    {
        public GridItemEventArgs(GridItem item) { Item = item; }
        public GridItem Item { get; private set; }
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, object commandSource, CommandEventArgs args) : base(args)
        {
            Item = item;
            CommandSource = commandSource;
        }
        public GridItem Item { get; private set; }
        public object CommandSource { get; private set; }
    }

    public class GridExportingArgs : EventArgs
    {
        public GridExportingArgs(ExportType exportType, string output) { ExportType = exportType; ExportOutput = output; }
        public ExportType ExportType { get; private set; }
        public string ExportOutput { get; set; }
    }

    public class GridSelectingSettings
    {
        public bool AllowRowSelect { get; set; }
    }

    public class GridClientEvents
    {
        public string OnRowDblClick { get; set; }
    }

    [ParseChildren(true)]
    public class GridClientSettings
    {
        readonly GridSelectingSettings selecting = new GridSelectingSettings();
        readonly GridClientEvents clientEvents = new GridClientEvents();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridSelectingSettings Selecting { get { return selecting; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientEvents ClientEvents { get { return clientEvents; } }
        public bool EnablePostBackOnRowClick { get; set; }
    }

    public class GridExportSettings
    {
        public string FileName { get; set; }
        public bool IgnorePaging { get; set; }
        public bool ExportOnlyData { get; set; }
        public bool OpenInNewWindow { get; set; }
    }

    public class GridSortExpressionCollection
    {
        readonly RadGrid owner;
        internal GridSortExpressionCollection(RadGrid owner) { this.owner = owner; }
        public void Clear() { owner.SortField = null; }
    }

    public abstract class GridColumn
    {
        string uniqueName;
        bool visible = true, display = true;
        public string UniqueName { get { return uniqueName ?? DefaultName; } set { uniqueName = value; } }
        public string HeaderText { get; set; }
        public bool Visible { get { return visible; } set { visible = value; } }
        public bool Display { get { return display; } set { display = value; } }
        internal virtual string DefaultName { get { return GetType().Name; } }
        internal virtual string SortField { get { return null; } }
        internal virtual bool IsData { get { return true; } }
        internal virtual void InitializeCell(TableCell cell, GridItem item, int index) { }
        internal virtual void BindCell(TableCell cell, GridItem item) { }
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }
        public string DataFormatString { get; set; }
        internal override string DefaultName { get { return DataField; } }
        internal override string SortField { get { return DataField; } }

        internal override void BindCell(TableCell cell, GridItem item)
        {
            object v = Rad.Eval(item.DataItem, DataField);
            string s = string.IsNullOrEmpty(DataFormatString) ? Convert.ToString(v, CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, DataFormatString, v);
            cell.Text = v == null || s.Length == 0 ? "&nbsp;" : s;
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridDataItem))]
        public ITemplate ItemTemplate { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item, int index)
        {
            if (ItemTemplate != null) ItemTemplate.InstantiateIn(cell);
        }
    }

    public class GridButtonColumn : GridColumn
    {
        public GridButtonColumnType ButtonType { get; set; }
        public string CommandName { get; set; }
        public string Text { get; set; }
        public string ImageUrl { get; set; }
        internal override bool IsData { get { return false; } }

        internal override void InitializeCell(TableCell cell, GridItem item, int index)
        {
            IButtonControl b = ButtonType == GridButtonColumnType.ImageButton ? new ImageButton { ImageUrl = ImageUrl ?? "", AlternateText = Text ?? "" }
                : ButtonType == GridButtonColumnType.PushButton ? (IButtonControl)new Button() : new LinkButton();
            b.Text = Text ?? "";
            b.CommandName = CommandName ?? "";
            var c = (WebControl)b;
            c.ID = "b" + index;
            cell.Controls.Add(c);
        }
    }

    // Its cell holds an image whose ImageUrl the item events set.
    public class GridImageColumn : GridColumn
    {
        internal override bool IsData { get { return false; } }

        internal override void InitializeCell(TableCell cell, GridItem item, int index)
        {
            // Nothing sets the image's URL here; RadGrid's GridImageColumn binds it from its
            // ImageUrl or DataImageUrlFields.
            cell.Controls.Add(new Image { ID = "m" + index });
        }
    }

    // Its cell gets the row's selection check box.
    public class GridClientSelectColumn : GridColumn
    {
        internal override bool IsData { get { return false; } }
    }

    public class GridColumnCollection : List<GridColumn> { }

    public class GridItem : TableRow, INamingContainer, IDataItemContainer
    {
        internal GridItem(RadGrid grid, GridItemType type, int index)
        {
            Grid = grid;
            ItemType = type;
            ItemIndex = index;
        }

        internal RadGrid Grid { get; private set; }
        public GridItemType ItemType { get; private set; }
        public int ItemIndex { get; private set; }
        public object DataItem { get; internal set; }
        public bool Selected { get; set; }
        int IDataItemContainer.DataItemIndex { get { return ItemIndex; } }
        int IDataItemContainer.DisplayIndex { get { return ItemIndex; } }

        public TableCell this[string columnUniqueName]
        {
            get
            {
                int i = Grid.RenderColumnList.FindIndex(c => c.UniqueName == columnUniqueName);
                if (i < 0) throw new ArgumentException("No column named '" + columnUniqueName + "' in " + Grid.ID);
                return Cells[i];
            }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var ce = args as CommandEventArgs;
            if (ce == null || args is GridCommandEventArgs) return false;
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, source, ce));
            return true;
        }
    }

    public class GridEditableItem : GridItem
    {
        internal object[] Keys;
        internal GridEditableItem(RadGrid grid, GridItemType type, int index) : base(grid, type, index) { }

        public object GetDataKeyValue(string keyName)
        {
            int i = Array.IndexOf(Grid.MasterTableView.DataKeyNames, keyName);
            return i < 0 || Keys == null ? null : Keys[i];
        }
    }

    public class GridDataItem : GridEditableItem
    {
        internal GridDataItem(RadGrid grid, int index)
            : base(grid, index % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem, index) { }
    }

    public class GridHeaderItem : GridItem
    {
        internal GridHeaderItem(RadGrid grid) : base(grid, GridItemType.Header, -1) { }
    }

    public class GridDataItemCollection : List<GridDataItem> { }

    [ParseChildren(true)]
    public class GridTableView
    {
        readonly RadGrid owner;
        readonly GridColumnCollection columns = new GridColumnCollection();
        internal GridTableView(RadGrid owner)
        {
            this.owner = owner;
            SortExpressions = new GridSortExpressionCollection(owner);
            GroupByExpressions = new ArrayList();
            DataKeyNames = new string[0];
            ClientDataKeyNames = new string[0];
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridColumnCollection Columns { get { return columns; } }
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; }
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] ClientDataKeyNames { get; set; }
        public int CurrentPageIndex { get { return owner.CurrentPageIndex; } set { owner.CurrentPageIndex = value; } }
        public int PageCount { get { return Rad.State(owner.State, "PageCount", 1); } }
        public GridSortExpressionCollection SortExpressions { get; private set; }
        // Grouping is not rendered, so the list stays empty.
        public ArrayList GroupByExpressions { get; private set; }
        public GridDataItemCollection Items { get { owner.Ensure(); return owner.DataItems; } }
        /// <summary>
        /// Only the declared columns, or the generated ones; RadGrid's RenderColumns also holds its
        /// expand and row-indicator columns first, so an index into it differs from one here.
        /// </summary>
        public GridColumn[] RenderColumns { get { return owner.RenderColumnList.ToArray(); } }

        public GridColumn GetColumn(string columnName)
        {
            return owner.RenderColumnList.FirstOrDefault(c => c.UniqueName == columnName);
        }

        public GridItem[] GetItems(GridItemType itemType)
        {
            owner.Ensure();
            return owner.Controls.OfType<GridItem>().Where(i => i.ItemType == itemType).ToArray();
        }

        public void ExportToExcel() { owner.ExportPending = true; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
    {
        public const string DeleteCommandName = "Delete";
        readonly GridTableView master;
        readonly GridClientSettings clientSettings = new GridClientSettings();
        readonly GridExportSettings exportSettings = new GridExportSettings();
        readonly RadContextMenu filterMenu = new RadContextMenu();
        internal readonly GridDataItemCollection DataItems = new GridDataItemCollection();
        internal bool ExportPending;
        bool bound, ignorePaging;

        public RadGrid() { master = new GridTableView(this); }

        public event EventHandler<GridNeedDataSourceEventArgs> NeedDataSource;
        public event EventHandler<GridItemEventArgs> ItemDataBound;
        public event EventHandler<GridCommandEventArgs> ItemCommand;
        public event EventHandler<GridCommandEventArgs> DeleteCommand;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler<GridExportingArgs> GridExporting;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return master; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientSettings ClientSettings { get { return clientSettings; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridExportSettings ExportSettings { get { return exportSettings; } }
        public RadContextMenu FilterMenu { get { return filterMenu; } }
        public object DataSource { get; set; }
        // A data source control of the page (SqlDataSource ...) that Rebind selects from when no NeedDataSource handler is set.
        public string DataSourceID { get; set; }
        public bool AutoGenerateColumns { get { return Rad.State(ViewState, "AutoGenerateColumns", true); } set { ViewState["AutoGenerateColumns"] = value; } }
        public bool AllowPaging { get { return Rad.State(ViewState, "AllowPaging", false); } set { ViewState["AllowPaging"] = value; } }
        public bool AllowSorting { get { return Rad.State(ViewState, "AllowSorting", false); } set { ViewState["AllowSorting"] = value; } }
        public bool AllowMultiRowSelection { get { return Rad.State(ViewState, "AllowMultiRowSelection", false); } set { ViewState["AllowMultiRowSelection"] = value; } }
        public int PageSize { get { return Rad.State(ViewState, "PageSize", 10); } set { ViewState["PageSize"] = value; } }
        public int CurrentPageIndex { get { return Rad.State(ViewState, "CurrentPageIndex", 0); } set { ViewState["CurrentPageIndex"] = value; } }
        public GridDataItemCollection SelectedItems
        {
            get { var r = new GridDataItemCollection(); r.AddRange(MasterTableView.Items.Where(i => i.Selected)); return r; }
        }

        internal StateBag State { get { return ViewState; } }
        /// <summary>
        /// One sort column only; RadGrid keeps a list of sort expressions, which grows to several
        /// columns under AllowMultiColumnSorting.
        /// </summary>
        internal string SortField { get { return (string)ViewState["SortField"]; } set { ViewState["SortField"] = value; } }
        bool SortDescending { get { return Rad.State(ViewState, "SortDesc", false); } set { ViewState["SortDesc"] = value; } }

        internal List<GridColumn> RenderColumnList
        {
            get
            {
                var cols = new List<GridColumn>(MasterTableView.Columns);
                var auto = (string[])ViewState["AutoColumns"];
                if (auto != null) cols.AddRange(auto.Select(n => new GridBoundColumn { DataField = n, HeaderText = n }));
                return cols;
            }
        }

        internal void Ensure() { EnsureChildControls(); }

        public void Rebind()
        {
            if (NeedDataSource != null) NeedDataSource(this, new GridNeedDataSourceEventArgs());
            else if (!string.IsNullOrEmpty(DataSourceID))
                ((IDataSource)NamingContainer.FindControl(DataSourceID)).GetView("").Select(DataSourceSelectArguments.Empty, data => DataSource = data);
            DataBind();
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            List<object> rows = Rad.Items(DataSource);
            // Columns are generated only when none are declared, and only for the first row's
            // properties of primitive, value or string type; RadGrid also generates them when
            // columns are declared, after those.
            if (AutoGenerateColumns && MasterTableView.Columns.Count == 0 && rows.Count > 0)
                ViewState["AutoColumns"] = TypeDescriptor.GetProperties(rows[0]).Cast<PropertyDescriptor>()
                    .Where(p => p.PropertyType.IsPrimitive || p.PropertyType.IsValueType || p.PropertyType == typeof(string))
                    .Select(p => p.Name).ToArray();
            if (SortField != null)
            {
                Func<object, object> key = r => Rad.Eval(r, SortField);
                rows = (SortDescending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default)).ToList();
            }
            int size = PageSize > 0 ? PageSize : 10;
            bool paged = AllowPaging && !ignorePaging;
            int pages = paged ? Math.Max(1, (rows.Count + size - 1) / size) : 1;
            ViewState["PageCount"] = pages;
            if (CurrentPageIndex >= pages) CurrentPageIndex = pages - 1;
            if (CurrentPageIndex < 0) CurrentPageIndex = 0;
            if (paged) rows = rows.Skip(CurrentPageIndex * size).Take(size).ToList();
            string[] keyNames = MasterTableView.DataKeyNames;
            var keys = rows.Select(r => keyNames.Select(k => Rad.Eval(r, k)).ToArray()).ToArray();
            ViewState["Keys"] = keys;
            ViewState["Selected"] = null;
            CreateItems(rows, keys);
            ChildControlsCreated = true;
            bound = true;
        }

        protected override void CreateChildControls()
        {
            var keys = (object[][])ViewState["Keys"];
            if (keys != null) CreateItems(null, keys);
        }

        void CreateItems(List<object> rows, object[][] keys)
        {
            Controls.Clear();
            DataItems.Clear();
            List<GridColumn> cols = RenderColumnList;
            var selected = (int[])ViewState["Selected"] ?? new int[0];
            var header = new GridHeaderItem(this) { ID = "h" };
            for (int c = 0; c < cols.Count; c++) header.Cells.Add(new TableHeaderCell { Text = cols[c].HeaderText ?? "" });
            Controls.Add(header);
            if (rows != null && ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(header));
            for (int i = 0; i < keys.Length; i++)
            {
                var item = new GridDataItem(this, i) { ID = "i" + i, Keys = keys[i], Selected = selected.Contains(i) };
                Controls.Add(item);
                DataItems.Add(item);
                for (int c = 0; c < cols.Count; c++)
                {
                    var cell = new TableCell();
                    item.Cells.Add(cell);
                    cols[c].InitializeCell(cell, item, c);
                }
                if (rows == null) continue;
                item.DataItem = rows[i];
                for (int c = 0; c < cols.Count; c++) cols[c].BindCell(item.Cells[c], item);
                item.DataBind();
                if (ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(item));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack && !bound) Rebind();
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var e = args as GridCommandEventArgs;
            if (e == null) return false;
            if (ItemCommand != null) ItemCommand(this, e);
            if (e.CommandName == DeleteCommandName && DeleteCommand != null) DeleteCommand(this, e);
            // As with Telerik's NeedDataSource binding, a grid rebinds itself after a delete.
            if (e.CommandName == DeleteCommandName && NeedDataSource != null) Rebind();
            if (e.CommandName == "Select") Select(e.Item);
            return true;
        }

        void Select(GridItem item)
        {
            if (!AllowMultiRowSelection) foreach (var i in MasterTableView.Items) i.Selected = false;
            item.Selected = true;
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] a = (eventArgument ?? "").Split('$');
            // Paging and sorting rebind without raising an event, where RadGrid raises
            // PageIndexChanged and SortCommand, and ItemCommand for both as well.
            if (a[0] == "Page") { CurrentPageIndex = int.Parse(a[1]); Rebind(); }
            else if (a[0] == "Sort")
            {
                // Each click on a header cycles the column through ascending, descending and unsorted.
                if (SortField != a[1]) { SortField = a[1]; SortDescending = false; }
                else if (!SortDescending) SortDescending = true;
                else SortField = null;
                Rebind();
            }
            else if (a[0] == "Select")
            {
                // A click on a row selects that row alone, as a plain click does in a multi-selection grid too.
                foreach (var i in MasterTableView.Items) i.Selected = false;
                Select(MasterTableView.Items[int.Parse(a[1])]);
            }
        }

        // The rows' check boxes (visible in a GridClientSelectColumn, hidden otherwise) post the selection.
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            EnsureChildControls();
            var posted = (postCollection.GetValues(postDataKey) ?? new string[0]).Where(v => v.Length > 0).Select(int.Parse).ToList();
            foreach (var item in DataItems) item.Selected = posted.Contains(item.ItemIndex);
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            if (ExportPending && ExportSettings.IgnorePaging) ignorePaging = true;
            if (ignorePaging || !bound && ViewState["Keys"] == null) Rebind();
            EnsureChildControls();
            Rad.Script(this, "__rad.grid([" + Rad.Js(ClientID) + "," + Rad.Js(ID) + "]," + Rad.Js(ClientID) + ");");
            base.OnPreRender(e);
        }

        // Selection and the columns' Visible/Display settings last across postbacks.
        protected override object SaveViewState()
        {
            ViewState["Selected"] = DataItems.Where(i => i.Selected).Select(i => i.ItemIndex).ToArray();
            ViewState["Shown"] = MasterTableView.Columns.SelectMany(c => new[] { c.Visible, c.Display }).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            var shown = (bool[])ViewState["Shown"];
            for (int c = 0; shown != null && c < MasterTableView.Columns.Count && 2 * c + 1 < shown.Length; c++)
            {
                MasterTableView.Columns[c].Visible = shown[2 * c];
                MasterTableView.Columns[c].Display = shown[2 * c + 1];
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (ExportPending) Export();
            List<GridColumn> cols = RenderColumnList;
            bool selectColumn = cols.Any(c => c is GridClientSelectColumn && c.Visible);
            bool rowSelect = ClientSettings.Selecting.AllowRowSelect, multi = AllowMultiRowSelection;
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"\" />");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            foreach (var item in Controls.OfType<GridItem>())
            {
                bool data = item is GridDataItem;
                if (data)
                {
                    // A row click posts Select$ and the index, which selects the row and raises
                    // SelectedIndexChanged alone; RadGrid with EnablePostBackOnRowClick raises
                    // ItemCommand with the command name RowClick.
                    string target = ClientSettings.EnablePostBackOnRowClick ? Rad.Js(UniqueID) + "," + Rad.Js("Select$" + item.ItemIndex) : "";
                    item.Attributes["onclick"] = "__rad.row(this,event," + (multi ? "1" : "0") + "," + (rowSelect ? "1" : "0") + (target.Length > 0 ? "," + target : "") + ")";
                    if (!string.IsNullOrEmpty(ClientSettings.ClientEvents.OnRowDblClick))
                        item.Attributes["ondblclick"] = "__rad.rowEvent(this," + Rad.Js(ClientSettings.ClientEvents.OnRowDblClick) + ")";
                    if (MasterTableView.ClientDataKeyNames.Length > 0)
                        item.Attributes["data-keys"] = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(
                            MasterTableView.ClientDataKeyNames.ToDictionary(k => k, k => ((GridDataItem)item).GetDataKeyValue(k)));
                    item.CssClass = item.Selected ? "rgSelectedRow" : "rgRow";
                }
                item.RenderBeginTag(writer);
                string box = data ? "<input type=\"checkbox\" data-sel=\"1\" name=\"" + UniqueID + "\" value=\"" + item.ItemIndex + "\"" + (item.Selected ? " checked=\"checked\"" : "") : null;
                if (data && !selectColumn) writer.Write("<td style=\"display:none\">" + box + " /></td>");
                if (!data && !selectColumn) writer.Write("<th style=\"display:none\"></th>");
                for (int c = 0; c < cols.Count; c++)
                {
                    GridColumn col = cols[c];
                    if (!col.Visible) continue;
                    TableCell cell = item.Cells[c];
                    if (!col.Display) cell.Style["display"] = "none";
                    if (col is GridClientSelectColumn)
                        cell.Text = data ? box + " />" : multi ? "<input type=\"checkbox\" onclick=\"__rad.all(this)\" />" : "&nbsp;";
                    else if (!data && AllowSorting && !string.IsNullOrEmpty(col.SortField))
                        cell.Text = "<a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(Rad.PostBack(this, "Sort$" + col.SortField)) + "\">" + cell.Text + "</a>"
                            + (SortField == col.SortField ? (SortDescending ? " &darr;" : " &uarr;") : "");
                    cell.RenderControl(writer);
                }
                item.RenderEndTag(writer);
            }
            if (DataItems.Count == 0) writer.Write("<tr><td colspan=\"" + (cols.Count + 1) + "\">No records to display.</td></tr>");
            writer.RenderEndTag();
            if (AllowPaging && MasterTableView.PageCount > 1) RenderPager(writer);
            writer.RenderEndTag();
        }

        void RenderPager(HtmlTextWriter writer)
        {
            int cur = CurrentPageIndex, last = MasterTableView.PageCount - 1;
            Action<int, string> link = (p, text) => writer.Write(p == cur || p < 0 || p > last ? "<span>" + text + "</span> "
                : "<a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(Rad.PostBack(this, "Page$" + p)) + "\">" + text + "</a> ");
            writer.Write("<div class=\"rgPager\">");
            link(0, "&laquo;");
            link(cur - 1, "&lsaquo;");
            for (int p = Math.Max(0, cur - 4); p <= Math.Min(last, cur + 5); p++) link(p, (p + 1).ToString());
            link(cur + 1, "&rsaquo;");
            link(last, "&raquo;");
            writer.Write("</div>");
        }

        // The export is an HTML table, which Excel opens; GridExporting may rewrite it before it is sent.
        // It is written while the page renders (template controls render only inside the form) and ends it.
        void Export()
        {
            List<GridColumn> cols = RenderColumnList;
            var sw = new StringWriter();
            var w = new HtmlTextWriter(sw);
            w.Write("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body><table border=\"1\">");
            foreach (var item in Controls.OfType<GridItem>())
            {
                w.Write("<tr>");
                // A column with Display false is left out, as a hidden one is; RadGrid's export
                // leaves out only columns with Visible false, so it still writes those with
                // Display false.
                for (int c = 0; c < cols.Count; c++)
                    if (cols[c].Visible && cols[c].Display && !(cols[c] is GridClientSelectColumn) && (cols[c].IsData || !ExportSettings.ExportOnlyData))
                        item.Cells[c].RenderControl(w);
                w.Write("</tr>");
            }
            w.Write("</table></body></html>");
            var args = new GridExportingArgs(ExportType.Excel, sw.ToString());
            if (GridExporting != null) GridExporting(this, args);
            HttpResponse r = Page.Response;
            r.Clear();
            r.ContentType = "application/vnd.ms-excel";
            r.Charset = "utf-8";
            r.AddHeader("Content-Disposition", (ExportSettings.OpenInNewWindow ? "attachment" : "inline") + "; filename="
                + HttpUtility.UrlPathEncode((string.IsNullOrEmpty(ExportSettings.FileName) ? "RadGridExport" : ExportSettings.FileName) + ".xls"));
            r.Write(args.ExportOutput);
            r.End();
        }
    }
}
