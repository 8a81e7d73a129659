// Stands in for RadTreeView, RadTreeNode, RadTreeViewContextMenu, RadContextMenu and RadMenuItem of Telerik UI
// for ASP.NET AJAX (Telerik.Web.UI). The node tree lives in view state; check boxes and the selected node come
// back with the posted form; clicks, checks and context-menu picks post back when the page handles them.
// Nodes are addressed on the client by their index path ("0_2_1").
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Nodes link back to their parent and their owning collection. These links give each node its
    /// level, its full path and the index path used in rendered names and postback arguments. The
    /// whole tree, with attributes and colours, is saved to view state as nested arrays and rebuilt
    /// from them. Posted data sets the checks and the selection before any postback event runs. A
    /// postback argument names the action and the node path, and for menus also the item index.
    /// </summary>
    public class RadMenuItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadContextMenu : WebControl
    {
        readonly List<RadMenuItem> items = new List<RadMenuItem>();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadMenuItem> Items { get { return items; } }
    }

    public class RadTreeViewContextMenu : RadContextMenu { }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public class RadTreeViewContextMenuEventArgs : EventArgs
    {
        public RadTreeViewContextMenuEventArgs(RadTreeNode node, RadMenuItem menuItem) { Node = node; MenuItem = menuItem; }
        public RadTreeNode Node { get; private set; }
        public RadMenuItem MenuItem { get; private set; }
    }

    public class RadTreeNodeCollection : Collection<RadTreeNode>
    {
        readonly RadTreeNode owner;
        internal RadTreeNodeCollection(RadTreeNode owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadTreeNode node)
        {
            node.ParentNode = owner;
            node.Owner = this;
            base.InsertItem(index, node);
        }

        internal IList<RadTreeNode> All()
        {
            var r = new List<RadTreeNode>();
            foreach (var n in this) { r.Add(n); r.AddRange(n.Nodes.All()); }
            return r;
        }
    }

    [ParseChildren(true)]
    public class RadTreeNode
    {
        readonly RadTreeNodeCollection nodes;
        readonly AttributeCollection attributes = new AttributeCollection(new StateBag(true));
        bool enableContextMenu = true, visible = true;

        public RadTreeNode() { nodes = new RadTreeNodeCollection(this); Text = ""; Value = ""; }
        public RadTreeNode(string text) : this() { Text = text; }
        public RadTreeNode(string text, string value) : this() { Text = text; Value = value; }

        public string Text { get; set; }
        public string Value { get; set; }
        public bool Checked { get; set; }
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public bool Visible { get { return visible; } set { visible = value; } }
        public string ImageUrl { get; set; }
        public string ToolTip { get; set; }
        public string CssClass { get; set; }
        public Color ForeColor { get; set; }
        public bool EnableContextMenu { get { return enableContextMenu; } set { enableContextMenu = value; } }
        public string ContextMenuID { get; set; }
        public AttributeCollection Attributes { get { return attributes; } }
        public object DataItem { get; internal set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }
        public RadTreeNode ParentNode { get; internal set; }
        internal RadTreeNodeCollection Owner { get; set; }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public string FullPath { get { return GetFullPath("/"); } }

        public string GetFullPath(string separator)
        {
            return ParentNode == null ? Text : ParentNode.GetFullPath(separator) + separator + Text;
        }

        public IList<RadTreeNode> GetAllNodes() { return nodes.All(); }

        public RadTreeNode Clone()
        {
            var c = new RadTreeNode(Text, Value)
            {
                Checked = Checked, Expanded = Expanded, Visible = Visible, ImageUrl = ImageUrl, ToolTip = ToolTip, CssClass = CssClass, ForeColor = ForeColor,
                EnableContextMenu = EnableContextMenu, ContextMenuID = ContextMenuID, DataItem = DataItem
            };
            foreach (string k in attributes.Keys) c.attributes[k] = attributes[k];
            foreach (var n in nodes) c.nodes.Add(n.Clone());
            return c;
        }

        public void InsertAfter(RadTreeNode node)
        {
            Owner.Insert(Owner.IndexOf(this) + 1, node);
        }

        internal object Save()
        {
            return new object[] { Text, Value, Checked, Expanded, Selected, ImageUrl, ToolTip, CssClass, ForeColor.ToArgb(), EnableContextMenu, ContextMenuID, Visible,
                attributes.Keys.Cast<string>().SelectMany(k => new[] { k, attributes[k] }).ToArray(), nodes.Select(n => n.Save()).ToArray() };
        }

        internal static RadTreeNode Load(object state)
        {
            var s = (object[])state;
            var n = new RadTreeNode((string)s[0], (string)s[1])
            {
                Checked = (bool)s[2], Expanded = (bool)s[3], Selected = (bool)s[4], ImageUrl = (string)s[5], ToolTip = (string)s[6], CssClass = (string)s[7],
                ForeColor = (int)s[8] == 0 ? Color.Empty : Color.FromArgb((int)s[8]), EnableContextMenu = (bool)s[9], ContextMenuID = (string)s[10]
            };
            n.Visible = (bool)s[11];
            var a = (string[])s[12];
            for (int i = 0; i < a.Length; i += 2) n.attributes[a[i]] = a[i + 1];
            foreach (object c in (object[])s[13]) n.nodes.Add(Load(c));
            return n;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadTreeView : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        readonly RadTreeNodeCollection nodes = new RadTreeNodeCollection(null);
        readonly List<RadTreeViewContextMenu> contextMenus = new List<RadTreeViewContextMenu>();

        public event EventHandler<RadTreeNodeEventArgs> NodeDataBound;
        public event EventHandler<RadTreeNodeEventArgs> NodeClick;
        public event EventHandler<RadTreeNodeEventArgs> NodeCheck;
        public event EventHandler<RadTreeViewContextMenuEventArgs> ContextMenuItemClick;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadTreeNodeCollection Nodes { get { return nodes; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadTreeViewContextMenu> ContextMenus { get { return contextMenus; } }
        public object DataSource { get; set; }
        public string DataFieldID { get; set; }
        public string DataFieldParentID { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public bool CheckBoxes { get { return Rad.State(ViewState, "CheckBoxes", false); } set { ViewState["CheckBoxes"] = value; } }

        public IList<RadTreeNode> GetAllNodes() { return nodes.All(); }
        public IList<RadTreeNode> CheckedNodes { get { return GetAllNodes().Where(n => n.Checked).ToList(); } }
        public IList<RadTreeNode> SelectedNodes { get { return GetAllNodes().Where(n => n.Selected).ToList(); } }
        public RadTreeNode SelectedNode { get { return GetAllNodes().FirstOrDefault(n => n.Selected); } }
        public RadTreeNode FindNodeByText(string text) { return GetAllNodes().FirstOrDefault(n => n.Text == text); }
        public RadTreeNode FindNodeByValue(string value) { return GetAllNodes().FirstOrDefault(n => n.Value == value); }
        public void ExpandAllNodes() { foreach (var n in GetAllNodes()) n.Expanded = true; }

        // Rows whose parent ID is empty or names no row become root nodes.
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            Nodes.Clear();
            var rows = Rad.Items(DataSource);
            var made = rows.Select(d => new RadTreeNode(Rad.Text(d, DataTextField), Rad.Text(d, DataValueField)) { DataItem = d }).ToList();
            var byId = new Dictionary<string, RadTreeNode>();
            if (!string.IsNullOrEmpty(DataFieldID))
                for (int i = 0; i < rows.Count; i++) byId[Rad.Text(rows[i], DataFieldID)] = made[i];
            for (int i = 0; i < rows.Count; i++)
            {
                RadTreeNode parent;
                string pid = string.IsNullOrEmpty(DataFieldParentID) ? "" : Rad.Text(rows[i], DataFieldParentID);
                (pid.Length > 0 && byId.TryGetValue(pid, out parent) ? parent.Nodes : Nodes).Add(made[i]);
            }
            if (NodeDataBound != null) foreach (var n in GetAllNodes()) NodeDataBound(this, new RadTreeNodeEventArgs(n));
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), nodes.Select(n => n.Save()).ToArray() };
        }

        protected override void LoadViewState(object savedState)
        {
            var s = (object[])savedState;
            base.LoadViewState(s[0]);
            Nodes.Clear();
            foreach (object n in (object[])s[1]) Nodes.Add(RadTreeNode.Load(n));
        }

        RadTreeNode ByPath(string path)
        {
            RadTreeNodeCollection c = nodes;
            RadTreeNode n = null;
            foreach (var i in path.Split('_')) { n = c[int.Parse(i)]; c = n.Nodes; }
            return n;
        }

        static string PathOf(RadTreeNode n)
        {
            return (n.ParentNode == null ? "" : PathOf(n.ParentNode) + "_") + n.Owner.IndexOf(n);
        }

        // The hidden field named after the tree holds the selected node's path, the check boxes the checked ones.
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = postCollection.GetValues(postDataKey) ?? new string[0];
            foreach (var n in GetAllNodes())
            {
                string p = PathOf(n);
                if (CheckBoxes) n.Checked = posted.Skip(1).Contains(p);
                n.Selected = posted.Length > 0 && posted[0] == p;
            }
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] a = eventArgument.Split('$');
            RadTreeNode node = ByPath(a[1]);
            if (a[0] == "Click")
            {
                foreach (var n in GetAllNodes()) n.Selected = n == node;
                if (NodeClick != null) NodeClick(this, new RadTreeNodeEventArgs(node));
            }
            else if (a[0] == "Check" && NodeCheck != null) NodeCheck(this, new RadTreeNodeEventArgs(node));
            else if (a[0] == "Menu" && ContextMenuItemClick != null)
                ContextMenuItemClick(this, new RadTreeViewContextMenuEventArgs(node, Menu(node).Items[int.Parse(a[2])]));
        }

        RadTreeViewContextMenu Menu(RadTreeNode n)
        {
            return string.IsNullOrEmpty(n.ContextMenuID) ? contextMenus.FirstOrDefault() : contextMenus.FirstOrDefault(m => m.ID == n.ContextMenuID);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Register(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RadTreeNode sel = SelectedNode;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadTreeView " + CssClass).Trim());
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "_sel\" name=\"" + UniqueID + "\" value=\"" + (sel == null ? "" : PathOf(sel)) + "\" />");
            RenderNodes(writer, Nodes, true);
            for (int m = 0; m < contextMenus.Count; m++)
            {
                writer.Write("<div id=\"" + ClientID + "_m" + m + "\" style=\"display:none\">");
                for (int i = 0; i < contextMenus[m].Items.Count; i++)
                    writer.Write("<a href=\"#\" style=\"display:block\" onclick=\"return __rad.menuClick(this," + HttpUtility.HtmlAttributeEncode(Rad.Js(UniqueID)) + "," + i + ")\">"
                        + HttpUtility.HtmlEncode(contextMenus[m].Items[i].Text) + "</a>");
                writer.Write("</div>");
            }
            writer.RenderEndTag();
        }

        void RenderNodes(HtmlTextWriter w, RadTreeNodeCollection nodes, bool open)
        {
            w.Write(open ? "<ul>" : "<ul style=\"display:none\">");
            foreach (var n in nodes.Where(x => x.Visible))
            {
                string p = PathOf(n);
                w.Write("<li>");
                if (n.Nodes.Count > 0) w.Write("<span onclick=\"__rad.toggle(this)\">" + (n.Expanded ? "&minus;" : "+") + "</span> ");
                if (CheckBoxes)
                    w.Write("<input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + p + "\"" + (n.Checked ? " checked=\"checked\"" : "")
                        + (NodeCheck != null ? " onclick=\"" + HttpUtility.HtmlAttributeEncode(Rad.PostBack(this, "Check$" + p)) + "\"" : "") + " /> ");
                if (!string.IsNullOrEmpty(n.ImageUrl)) w.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(ResolveClientUrl(n.ImageUrl)) + "\" alt=\"\" /> ");
                RadTreeViewContextMenu menu = n.EnableContextMenu ? Menu(n) : null;
                w.Write("<a href=\"#\"" + (n.Selected ? " class=\"rtSelected\"" : "")
                    + (string.IsNullOrEmpty(n.ToolTip) ? "" : " title=\"" + HttpUtility.HtmlAttributeEncode(n.ToolTip) + "\"")
                    + (n.ForeColor.IsEmpty ? "" : " style=\"color:" + ColorTranslator.ToHtml(n.ForeColor) + "\"")
                    + (menu == null ? "" : " oncontextmenu=\"return __rad.menu(event," + HttpUtility.HtmlAttributeEncode(Rad.Js(ClientID + "_m" + contextMenus.IndexOf(menu))) + ",'" + p + "')\"")
                    + " onclick=\"" + (NodeClick != null ? HttpUtility.HtmlAttributeEncode(Rad.PostBack(this, "Click$" + p)) + ";return false"
                        : "return __rad.node(this," + HttpUtility.HtmlAttributeEncode(Rad.Js(ClientID + "_sel")) + ",'" + p + "')") + "\">"
                    + (string.IsNullOrEmpty(n.CssClass) ? "" : "<span class=\"" + HttpUtility.HtmlAttributeEncode(n.CssClass) + "\">")
                    + n.Text + (string.IsNullOrEmpty(n.CssClass) ? "" : "</span>") + "</a>");
                if (n.Nodes.Count > 0) RenderNodes(w, n.Nodes, n.Expanded);
                w.Write("</li>");
            }
            w.Write("</ul>");
        }
    }
}
