/*
 * Code-behind for a record list shown in a RadGrid, where users in the "vanthu" role can delete
 * the selected rows or open one in the update page. Page_Load turns group names into a rights list
 * on the first request and stores it in Session under a key built from a random page ID kept in
 * ViewState. The click handlers read it back with that key, falling back to an empty list when it
 * is gone. Search and AJAX requests adjust paging, sorting or grouping and then rebind the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace VOfficeProject.TaiLieu
{
    public class VanBanPhapQuyHieuLuc1Phan: System.Web.UI.Page
    {

        /// <summary>
        /// Recreated in Page_Load on each request, so handlers that run later in the same request
        /// use it.
        /// </summary>
        DataClassesDataContext db;

        protected RadCodeBlock RadCodeBlock2;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow ChoYKienDialog;
        protected RadWindow CapNhatTrangThaiDialog;
        protected RadWindow ChuyenXuLyDialog;
        protected RadWindow SinhNhatWinDialog;
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel LoadingPanel1;
        protected Panel Panel1;
        protected HtmlGenericControl mnu;
        protected LinkButton lnkThem;
        protected LinkButton klSua;
        protected LinkButton hlXoa;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                //Tạo pageID
                Random rnd = new Random();
                // Stored in ViewState so later postbacks rebuild the same session key, for example
                // "Quyen42" from ID "42".
                this.ViewState["_PageID"] = rnd.Next().ToString();
                clsSession sess = new clsSession();
                List<Group> Glist;
                Glist = sess.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> Quyen = new List<string>();
                // Only the listed group names add a token; "Phó trưởng phòng" and "LDP" both yield
                // "truongphong", so the list may hold duplicates.
                foreach (Group g in Glist)
                {
                    if (g.Name == "Chuyên viên")
                        Quyen.Add("chuyenvien");
                    else if (g.Name == "Đơn vị trực thuộc")
                        Quyen.Add("donvi");
                    else if (g.Name == "Văn thư")
                        Quyen.Add("vanthu");
                    else if (g.Name == "Tổng hợp")
                        Quyen.Add("tonghop");
                    else if (g.Name == "CVP")
                        Quyen.Add("chanhvanphong");
                    else if (g.Name == "Lãnh đạo")
                        Quyen.Add("lanhdao");
                    else if (g.Name == "Phó trưởng phòng" || g.Name == "LDP")
                        Quyen.Add("truongphong");
                }

                Session["Quyen" + (this.ViewState["_PageID"] as string)] = Quyen;
                // "tonghop" or "vanthu" reveals the add, edit and delete links; the handlers
                // themselves require "vanthu".
                if (Quyen.Where(o => o == "tonghop" || o == "vanthu").Count() > 0)
                {
                    lnkThem.Visible = true;
                    klSua.Visible = true;
                    hlXoa.Visible = true;
                }
            }
        }



        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // If the session entry is missing, the empty fallback list means no deletion, though
            // the grid still rebinds below.
            if ((Session["Quyen" + (this.ViewState["_PageID"] as string)] as List<string> ?? new List<string>()).Where(o => o == "vanthu").Count() > 0)
            {
                foreach (GridDataItem item in RadGrid1.SelectedItems)
                {
                    // The row's "Id" cell text is converted to an int; non-numeric text throws.
                    int pID = Convert.ToInt32((item as GridEditableItem)["Id"].Text);
                    ThongTin hoso = db.ThongTins.FirstOrDefault(o => o.Id == pID);
                    // Queues deletion of the file rows whose ThongTinFileId matches, before the
                    // record itself is queued.
                    db.ThongTinfiles.DeleteAllOnSubmit(db.ThongTinfiles.Where(o => o.ThongTinFileId.Equals(pID)));

                    db.ThongTins.DeleteOnSubmit(hoso);



                }
                // Sends every queued delete in one SubmitChanges once the loop has visited all
                // selected rows.
                db.SubmitChanges();

            }
            RadGrid1.Rebind();
        }

        protected void hlSua_Click(object sender, EventArgs e)
        {
            // Same rights check as the delete handler, with the same empty-list fallback.
            if ((Session["Quyen" + (this.ViewState["_PageID"] as string)] as List<string> ?? new List<string>()).Where(o => o == "vanthu").Count() > 0)
            {
                try
                {
                    // Only the first selected row is used; an exception here is caught and the
                    // page simply stays put.
                    string pID = (RadGrid1.SelectedItems[0] as GridEditableItem)["Id"].Text;
                    Response.Redirect("/TaiLieu/VanBanPhapQuyDetailUpdate.aspx?Id=" + pID);
                }
                catch (Exception)
                {
                }
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // First request only: after binding, the first grid row is selected so a row starts
            // out selected.
            if (!this.IsPostBack)
            {
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                    bindSelected();
                }
            }
        }


        private void bindSelected()
        {

        }


        public string mnuString = "";
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();

        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {


            // Starting from page 0 keeps the rebound results from opening at a stale page index.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }




        /// <summary>
        /// Two arguments from client script are recognised; anything else leaves the grid
        /// untouched.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // Jumps to the last page using the page count from before the rebind, for example
                // 6 pages give index 5.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {

        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {

        }

    }
}
