/*
 * Lists legal documents in RadGrid1. On first load it turns the user's groups into role tokens,
 * saves them in session under a key tied to a random page id in view state, and shows the add,
 * edit and delete links to "tonghop" or "vanthu" users; the edit and delete handlers then act only
 * for "vanthu". Search, ajax requests and deletes all end by rebinding the grid, and the first row
 * is preselected on the first render.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using System.Collections.Generic;

namespace VOfficeProject.TaiLieu
{
    public class VanBanPhapQuy : System.Web.UI.Page

    {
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

        public string mnuString = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            // Opened on every request so the delete handler has a context on postback.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
              

                this.ViewState["_PageID"] = (new Random().Next()).ToString();

                clsSession s = new clsSession();

                List<Group> lstGroups = s.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstquyen = new List<string>();
                foreach (Group group in lstGroups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lstquyen.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstquyen.Add("donvi");
                            break;
                        case "Văn thư":
                            lstquyen.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstquyen.Add("tonghop");
                            break;
                        case "CVP":
                            lstquyen.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstquyen.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstquyen.Add("truongphong");
                            break;
                    }
                }
                Session["Quyen" + ViewState["_PageID"]] = lstquyen;

                // The links are only ever switched on here and never hidden, so other users keep
                // their starting visibility.
                if (lstquyen.Where(o => o == "tonghop" || o == "vanthu").Count() > 0)
                {

                    lnkThem.Visible = true;
                    klSua.Visible = true;
                    hlXoa.Visible = true;
                }
            }
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // Only "vanthu" users delete. A "tonghop" user also sees the delete link, but the
            // click just rebinds the grid.
            if (((List<string>)Session["Quyen" + ViewState["_PageID"]]).Where(o => o == "vanthu").Count() > 0)
            {
                foreach (GridDataItem s in RadGrid1.SelectedItems)
                {

                    int id = Convert.ToInt32(s["Id"].Text);
                    ThongTin tt = db.ThongTins.FirstOrDefault(o => o.Id == id);
                    // Attachment rows for the id are queued for removal before the record, and
                    // everything is saved in one SubmitChanges call after the loop.
                    db.ThongTinfiles.DeleteAllOnSubmit(db.ThongTinfiles.Where(o => o.ThongTinFileId.Equals(id)));
                    db.ThongTins.DeleteOnSubmit(tt);

                }
                db.SubmitChanges();

            }
            RadGrid1.Rebind();
        }


        protected void hlSua_Click(object sender, EventArgs e)
        {

            // Opens the update page for the first selected row. With no selection the index access
            // throws, and the empty catch leaves the page unchanged.
            if (((List<string>)Session["Quyen" + ViewState["_PageID"]]).Where(o => o == "vanthu").Count() > 0)
            {

                try
                {
                    string Id = ((GridDataItem)RadGrid1.SelectedItems[0])["Id"].Text;
                    Response.Redirect("/TaiLieu/VanBanPhapQuyDetailUpdate.aspx?Id=" + Id);
                }
                catch (Exception)
                {
                }

            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // On the first request only, the first grid row is selected so the list opens with a
            // current item.
            if (!IsPostBack)
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                }
        }
        private void bindSelected()
        {
          
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Going back to page 0 keeps a new search from opening on a page number beyond its
            // result count.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Both arguments clear sorting and grouping before rebinding; other arguments are
            // ignored.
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

                // Moves to the last page: for example, 45 rows at 20 per page give PageCount 3 and
                // index 2. PageCount is read before Rebind, so it reflects the previous binding.
                RadGrid1.MasterTableView.CurrentPageIndex =
                    RadGrid1.MasterTableView.PageCount - 1;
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
