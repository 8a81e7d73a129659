/*
 * Code-behind for a Telerik RadGrid page that lists internal documents created by the signed-in
 * user and shows the selected one in the vDetail control. Row selection, the grid's row commands
 * and an AJAX request handler all lead back to rebinding the grid from RadGrid1_NeedDataSource. A
 * single LINQ data context, created fresh on every request in Page_Load, is shared by the handlers
 * for reads, deletes and the favourite toggle. Records whose NgayChuyen is at least three days old
 * are kept from deletion, and selecting one hides its update, forward and delete links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;
using Telerik.Web.UI;
using System.Data.Linq.SqlClient;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap : System.Web.UI.Page
    {   
        public String mnuString = "";
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {   
            // Created before any event handler runs, because the grid, delete and favourite
            // handlers all use it later in the same request.
            db = new DataClassesDataContext();
            // Maps the user's group names to short role keys on the first load; the resulting list
            // stays local to this block.
            if (!IsPostBack)
            {
                clsSession clsSS = new clsSession();
                List<Group> grous = clsSS.getGroupsByUserName(Page.User.Identity.Name);
                List<String> groupText = new List<String>();
                foreach (Group l in grous)
                {
                    switch (l.Name)
                    {

                        case "Chuyên viên":
                            groupText.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            groupText.Add("donvi");
                            break;
                        case "Văn thư":
                            groupText.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            groupText.Add("tonghop");
                            break;
                        case "CVP":
                            groupText.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            groupText.Add("lanhdao");
                            break;

                        case "LDP":
                        case "Phó trưởng phòng":
                            groupText.Add("truongphong");
                            break;
                    }
                }
            }
        }
        // The documents the user sent.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string u = User.Identity.Name;
            // The lambda keeps only rows whose NguoiTao equals the current user name; the search
            // text, the unread-priority checkbox and the user name are passed through to
            // VBNoiBoDanhSach.Rows.
            RadGrid1.DataSource = VBNoiBoDanhSach.Rows(db, vbd => vbd.NguoiTao == u, txtSearchKey.Text, chkUuTienChuaDoc.Checked, u);
        }
        protected void hlXoa_Click(object sender, EventArgs e)
        {   

            foreach (GridDataItem mdi in RadGrid1.SelectedItems)
            {
                // Reads the Id from the row's "Id" column cell text, not from the data key.
                int Id = Convert.ToInt32(((GridEditableItem)mdi)["Id"].Text);

                VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                // Skips rows forwarded on or before midnight three days ago. If today is day 10,
                // the cutoff is day 7 at 00:00, so a value of day 7 at 00:00 is skipped, but day 7
                // at 09:00 is later than the cutoff and is deleted.
                if (detail.NgayChuyen.HasValue && detail.NgayChuyen.Value <= DateTime.Now.Date.AddDays(-3))
                {
                    continue;
                }
                // Queues the record's attached file rows, matched by VanBanFileId, for deletion
                // together with the record.
                db.VanBanNoiBonqtfiles.DeleteAllOnSubmit(db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == detail.Id));
                db.VanBanNoiBo_nqts.DeleteOnSubmit(detail);               
            }

            // One submit sends every queued delete from the loop together.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            //Set Default Show - for grid1
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                // On the first load only, selects the top row so the detail pane and the link
                // visibility match a real record.
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
        private void bindSelected()
        {
            // Needs at least one selected row and takes the first one.
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            //Value in View
            vDetail.Idx = Id;
            vDetail.bindData();
            int i = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            hlCapNhat.Visible = true;
            hlChuyenXuLy.Visible = true;
            hlXoa.Visible = true;

            VanBanNoiBo_garlero ccxl = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            if (ccxl != null)
            {
                // Uses the same three-day cutoff as hlXoa_Click, so links are hidden for exactly
                // the records that delete would skip.
                if (ccxl.NgayChuyen.HasValue && ccxl.NgayChuyen.Value <= DateTime.Now.Date.AddDays(-3))
                {
                    hlCapNhat.Visible = false;
                    hlChuyenXuLy.Visible = false;
                    hlXoa.Visible = false;
                }

            }

            // Clears the bold "unread" styling on the row just opened.
            RadGrid1.MasterTableView.Items[i].Font.Bold = false;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {                
            // Returns to the first page so a narrower result set is not shown on a page index past
            // its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }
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
                // Goes to the last page as it is counted before the rebind, after sort and
                // grouping have been cleared.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                if (e.Item is Telerik.Web.UI.GridDataItem)
                {
                    ((ImageButton)((GridEditableItem)item)["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)item).GetDataKeyValue("Id") + ");return false;");
                }

                Label lblTrangThaiXuLy = ((Label)((GridEditableItem)item)["MaTheLoai"].FindControl("Labelx") as Label);

                // Replaces the code letter with an icon: "A" and "B" each get their own image, and
                // any other value gets type_c.
                switch (lblTrangThaiXuLy.Text)
                {
                    case "A":
                        lblTrangThaiXuLy.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        lblTrangThaiXuLy.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        lblTrangThaiXuLy.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;

                }
                //NguoiChuTri,DanhSachNguoiXem
                if (((GridEditableItem)item)["NguoiChuTri"].Text == User.Identity.Name)
                {
                    ((item["ct"].Controls[0] as Image).ImageUrl) = "/images/flag.png";
                }
                else
                {
                    ((GridEditableItem)item)["ct"].Controls[0].Visible = false;
                }

                // A row is bold when the user's name followed by ";" does not appear in
                // DanhSachNguoiXem, and it is also bold when that list is empty.
                if (((GridEditableItem)item)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    ((System.Web.UI.WebControls.WebControl)item).Font.Bold = !((GridEditableItem)item)["DanhSachNguoiXem"].Text.Contains(User.Identity.Name+";");
                }
                else
                {
                    ((System.Web.UI.WebControls.WebControl)item).Font.Bold = true;
                }



                // A lit star marks rows whose VanBanDanhDau contains the user name followed by
                // ";".
                if (((GridEditableItem)item)["VanBanDanhDau"].Text.Length > 0 && ((GridEditableItem)item)["VanBanDanhDau"].Text.Contains(User.Identity.Name+";"))
                {
                    ((item["Farvorite"].Controls[0] as ImageButton).ImageUrl) = "/images/star-lit4.png";
                }
                else
                {
                    ((item["Farvorite"].Controls[0] as ImageButton).ImageUrl) = "/images/star4.png";
                }

            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "MyClick1")
            {
                bindSelected();
            }
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32((item as GridEditableItem).GetDataKeyValue("Id"));
                VanBanNoiBo_garlero vanBan = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                // VanBanDanhDau is a list of names, each ending with ";". A leading ";" is added
                // so the first name can be matched as a whole entry. For "a;b;" and user "a",
                // ";a;b;" becomes ";b;", and Substring(1) gives "b;".
                if (vanBan.VanBanDanhDau != null && (";" + vanBan.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    vanBan.VanBanDanhDau = (";" + vanBan.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (vanBan.VanBanDanhDau != null)
                {
                    // Adds the name with its ending ";" so the list keeps its format.
                    vanBan.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    vanBan.VanBanDanhDau = User.Identity.Name + ";";
                }
                db.SubmitChanges();
                // Rebinds so the star image is recalculated from the saved list.
                RadGrid1.Rebind();
            }
        }
    }
}
