// Stands in for Telerik UI for ASP.NET AJAX (Telerik.Web.UI): the script, style sheet and ajax managers,
// RadWindowManager/RadWindow, the loading panel and the plain containers (RadCodeBlock, RadScriptBlock,
// RadSplitter, RadPane, RadSplitBar), plus helpers shared by the other controls. Ajax requests are plain full
// postbacks; the client functions the pages call come from Client.js, written once into each page. The
// managers take their inner markup (AjaxSettings, Scripts ...) as text and render nothing of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    internal static class Rad
    {
        static string script;

        // Writes Client.js once into the page and makes __doPostBack available.
        internal static void Register(Control c)
        {
            ClientScriptManager cs = c.Page.ClientScript;
            cs.GetPostBackEventReference(c, "");
            if (cs.IsClientScriptBlockRegistered(typeof(Rad), "client")) return;
            if (script == null)
                using (var r = new StreamReader(typeof(Rad).Assembly.GetManifestResourceStream("Telerik.Web.UI.Client.js")))
                    script = r.ReadToEnd();
            cs.RegisterClientScriptBlock(typeof(Rad), "client", script, true);
        }

        internal static void Script(Control c, string js)
        {
            Register(c);
            c.Page.ClientScript.RegisterClientScriptBlock(typeof(Rad), c.UniqueID, js, true);
        }

        internal static string Js(string s) { return HttpUtility.JavaScriptStringEncode(s ?? "", true); }

        internal static string PostBack(Control c, string arg)
        {
            return "__doPostBack(" + Js(c.UniqueID) + "," + Js(arg) + ")";
        }

        internal static List<object> Items(object dataSource)
        {
            var source = dataSource as IListSource;
            var list = source != null ? source.GetList() : dataSource as IEnumerable;
            return list == null ? new List<object>() : list.Cast<object>().ToList();
        }

        internal static object Eval(object item, string field)
        {
            if (string.IsNullOrEmpty(field)) return item;
            object v = DataBinder.Eval(item, field);
            return v == DBNull.Value ? null : v;
        }

        internal static string Text(object item, string field)
        {
            return Convert.ToString(Eval(item, field));
        }

        internal static T State<T>(StateBag vs, string key, T dflt)
        {
            object v = vs[key];
            return v == null ? dflt : (T)v;
        }
    }

    // Telerik's RadScriptManager is an ASP.NET ScriptManager: ScriptManager.RegisterStartupScript and the
    // other static members find it on the page.
    public class RadScriptManager : ScriptManager
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Register(this);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    [ParseChildren(false)]
    public class RadStyleSheetManager : WebControl
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    public class AjaxRequestEventArgs : EventArgs
    {
        public AjaxRequestEventArgs(string argument) { Argument = argument; }
        public string Argument { get; private set; }
    }

    // $find(id).ajaxRequest(arg) posts the page back with this control as the event target, raising AjaxRequest.
    [ParseChildren(false)]
    public class RadAjaxManager : WebControl, IPostBackEventHandler
    {
        public event EventHandler<AjaxRequestEventArgs> AjaxRequest;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Script(this, "__rad.ajax([" + Rad.Js(ClientID) + "," + Rad.Js(ID) + "]," + Rad.Js(UniqueID) + ");");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (AjaxRequest != null) AjaxRequest(this, new AjaxRequestEventArgs(eventArgument));
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    // Shown by the real control during ajax requests; postbacks here are full page loads, so it renders nothing.
    [ParseChildren(false), PersistChildren(true)]
    public class RadAjaxLoadingPanel : WebControl
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    public class RadCodeBlock : Control { }

    public class RadScriptBlock : Control { }

    [ParseChildren(false), PersistChildren(true)]
    public class RadSplitter : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class RadPane : WebControl
    {
        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }
    }

    public class RadSplitBar : WebControl
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    // radopen(url, name) opens the window named here; NavigateUrl is used when url is null.
    public class RadWindow : WebControl
    {
        public string NavigateUrl { get { return Rad.State(ViewState, "NavigateUrl", ""); } set { ViewState["NavigateUrl"] = value; } }
        public string Title { get { return Rad.State(ViewState, "Title", ""); } set { ViewState["Title"] = value; } }

        internal string Config(Control resolver)
        {
            return "__rad.win(" + Rad.Js(ID) + ",{url:" + Rad.Js(NavigateUrl.Length > 0 ? resolver.ResolveUrl(NavigateUrl) : "")
                + ",width:" + Rad.Js(Width.IsEmpty ? "" : Width.ToString()) + ",height:" + Rad.Js(Height.IsEmpty ? "" : Height.ToString())
                + ",title:" + Rad.Js(Title) + "});";
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Script(this, Config(this));
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadWindowManager : WebControl
    {
        readonly List<RadWindow> windows = new List<RadWindow>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<RadWindow> Windows { get { return windows; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Rad.Script(this, string.Concat(windows.Select(w => w.Config(this))));
        }

        protected override void Render(HtmlTextWriter writer) { }
    }
}
