/*
 * Lists finished records (TrangThai 3, TrangThaiHienThi 1) in which the current user appears in
 * any of four semicolon-terminated user lists, and shows the chosen one in the vDetail control. On
 * first render PreRender selects the first row and binds its detail; after that the MyClick1
 * command does the same. Search, the unread-first checkbox and AJAX requests rebind the grid. Rows
 * can be deleted along with their file rows, and each user can toggle a favourite mark kept as
 * another semicolon list. ItemDataBound sets each row's icons and bold state, and
 * getLuongXLRestore builds a flow list from a ManualSettings entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBNoiBo
{
    public class VBDaKetThuc : System.Web.UI.Page
    {
        public string mnuString = "";
        DataClassesDataContext db;
        protected RadCodeBlock RadCodeBlock2;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow AddDialog;
        protected RadWindow RadWindow1;
        protected RadWindow ChoYKienDialog;
        protected RadWindow ChuyenXuLyDialog;
        protected RadWindow SinhNhatWinDialog;
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel LoadingPanel1;
        protected LinkButton hlXoa;
        protected CheckBox chkUuTienChuaDoc;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane4;
        protected RadGrid RadGrid1;
        protected RadSplitBar Radsplitbar4;
        protected RadPane Radpane5;
        protected wcVBNoiBoDetail vDetail;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                var groups = session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<String> groupName = new List<string>();
                foreach (VOfficeProject.Group group in groups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            groupName.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            groupName.Add("donvi");
                            break;
                        case "Văn thư":
                            groupName.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            groupName.Add("tonghop");
                            break;
                        case "CVP":
                            groupName.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            groupName.Add("lanhdao");
                            break;
                        case "LDP":
                        case "Phó trưởng phòng":
                            groupName.Add("truongphong");
                            break;
                    }
                }
            }
        }
        // The finished documents the user took part in.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string u = User.Identity.Name;
            // Membership means "u;" at the start or ";u;" anywhere, so the list "a;u;" matches
            // user u while "xu;" does not. The search text, the unread-first flag and the user are
            // passed on to VBNoiBoDanhSach.Rows.
            RadGrid1.DataSource = VBNoiBoDanhSach.Rows(db, vbd => vbd.TrangThai == 3 && vbd.TrangThaiHienThi == 1 && ((vbd.DanhSachNguoiChuaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + u + ";")) || (vbd.DanhSachNguoiDangXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + u + ";")) || (vbd.DanhSachNguoiDaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + u + ";")) || (vbd.DanhSachNguoiKhongXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + u + ";"))), txtSearchKey.Text, chkUuTienChuaDoc.Checked, u);
        }
        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in this.RadGrid1.SelectedItems)
            {
                int id = Convert.ToInt32(item["Id"].Text);
                VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == id);
                // File rows whose VanBanFileId equals the record Id are queued for deletion
                // together with the record itself.
                db.VanBanNoiBonqtfiles.DeleteAllOnSubmit(db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == detail.Id));
                db.VanBanNoiBo_nqts.DeleteOnSubmit(detail);
            }
            // One SubmitChanges commits every selected deletion, and the rebind removes the rows
            // from the grid.
            db.SubmitChanges();
            this.RadGrid1.Rebind();
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // The grid's items exist by PreRender, so the first row can be selected here. This
            // happens only on first load, so a later postback does not override the user's choice.
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;

                bindSelected();
            }
        }
        /// <summary>
        /// Requires at least one selected row; SelectedItems[0] supplies both the id given to
        /// vDetail and the index of the row to unbold. The unbolding changes only the display,
        /// since nothing is saved here.
        /// </summary>
        private void bindSelected()
        {
            int item_id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));


            vDetail.Idx = item_id;

            vDetail.bindData();

            int item_index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;

            RadGrid1.MasterTableView.Items[item_index].Font.Bold = false;
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returning to page 0 before rebinding keeps a smaller search result from being shown
            // at a page index past its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            this.RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Both arguments clear sorting and grouping. "RebindAndNavigate" also jumps to the
            // last page, using the PageCount from before the rebind, and any other argument does
            // nothing.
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
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// The list always starts with the ";root;" node, then a sender node whose NodeID is the
        /// current login but whose title comes from the user whose Account is name.
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            clsLuongXuLy rootNode = new clsLuongXuLy();
            rootNode.NodeID = ";root;";
            rootNode.Title = "Luồng xử lý";
            lst.Add(rootNode);
            clsLuongXuLy nguoiGui = new clsLuongXuLy();
            nguoiGui.NodeID = this.User.Identity.Name;
            nguoiGui.ParentNode = ";root;";
            var user = db.Users.FirstOrDefault(o => o.Account == name);
            nguoiGui.Title = user.Name + "(Người gửi)";
            lst.Add(nguoiGui);
            // The setting holds "title;account" entries separated by '#'. For "A;a#B;b#", ";a;"
            // becomes the lead (Chủ trì) node under the sender and ";b;" a coordinating node under
            // ";a;"; the trailing empty piece is skipped.
            var lst1 = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
            string mainNode = null;
            foreach (var c in lst1)
            {
                if (c != null && c != "")
                {
                    var arrUser = c.Split(';');
                    clsLuongXuLy user1 = new clsLuongXuLy();
                    user1.NodeID = ";" + arrUser[1] + ";";
                    if (mainNode == null)
                    {
                        user1.RoleID = ";ct;";
                        user1.Roles = ";Chủ trì;";
                        user1.Title = arrUser[0] + " -TH(Xử lý chính)";
                        mainNode = ";" + arrUser[1] + ";";
                        user1.ParentNode = this.User.Identity.Name;
                    }
                    else
                    {
                        user1.RoleID = ";ph;";
                        user1.Roles = ";Phối hợp;";
                        user1.Title = arrUser[0] + " -TH(Phối hợp)";
                        user1.ParentNode = mainNode;
                    }
                    lst.Add(user1);
                }
            }
            return lst;

        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem gdi = (GridDataItem)e.Item;
                System.Web.UI.WebControls.Label lb = ((System.Web.UI.WebControls.Label)gdi["MaTheLoai"].FindControl("Labelx"));
                // "A" and "B" get their own image, and every other type code falls back to the C
                // image.
                switch (lb.Text)
                {
                    case "A":
                        lb.Text = @"<img  src=""/Images/type_a.gif"" style=""border-width:0px;"" />";
                        break;
                    case "B":
                        lb.Text = @"<img  src=""/Images/type_b.gif"" style=""border-width:0px;"" />";
                        break;
                    default:
                        lb.Text = @"<img  src=""/Images/type_c.gif"" style=""border-width:0px;"" />";
                        break;
                }

                // The flag.png flag needs an exact match on NguoiChuTri, while the red flag needs
                // the user in the NguoiXuLyChinh list; otherwise the flag image is hidden.
                if (gdi["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    ((Image)gdi["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else if (gdi["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || gdi["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                {
                    ((Image)gdi["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    gdi["ct"].Controls[0].Visible = false;
                }
                // A row is bold until the viewer list contains "name;", and a row with an empty
                // viewer list is always bold.
                if (gdi["DanhSachNguoiXem"].Text.Length > 0)
                {
                    gdi.Font.Bold = !gdi["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                }
                else
                {
                    gdi.Font.Bold = true;
                }

                // The star is lit when the user is in the VanBanDanhDau list, using the same
                // start-or-";name;" test as the grid filter.
                if (gdi["VanBanDanhDau"].Text.Length > 0 && (gdi["VanBanDanhDau"].Text.StartsWith(this.User.Identity.Name + ";") || gdi["VanBanDanhDau"].Text.Contains(";" + this.User.Identity.Name + ";")))
                {
                    ((System.Web.UI.WebControls.ImageButton)gdi["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((System.Web.UI.WebControls.ImageButton)gdi["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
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
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanNoiBo_garlero vbdetail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                // The toggle removes the user if present and appends them if not.
                if (vbdetail.VanBanDanhDau != null && (vbdetail.VanBanDanhDau.StartsWith(this.User.Identity.Name + ";") || vbdetail.VanBanDanhDau.Contains(";" + this.User.Identity.Name + ";")))
                {
                    // Prefixing ";" lets a leading entry match ";name;" too: "u;x;" becomes
                    // ";u;x;", then ";x;", then "x;" after Substring(1).
                    vbdetail.VanBanDanhDau = (";" + vbdetail.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (vbdetail.VanBanDanhDau != null)
                {
                    vbdetail.VanBanDanhDau = vbdetail.VanBanDanhDau + this.User.Identity.Name + ";";
                }
                else
                {
                    vbdetail.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                // The change is saved at once and the grid is rebound so the star shows the new
                // state.
                db.SubmitChanges();
                this.RadGrid1.Rebind();
            }

        }

    }
}
