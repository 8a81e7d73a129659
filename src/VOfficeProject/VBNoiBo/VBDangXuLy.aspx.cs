/*
 * Lists the internal documents that the logged-in account is currently handling and lets the user
 * act on them. RadGrid1 gets its rows from VBNoiBoDanhSach.Rows: documents with TrangThai 2 and
 * TrangThaiHienThi 1 whose DanhSachNguoiDangXuLy holds the account. Account lists are
 * ";"-terminated strings such as "an;binh;", so membership is tested with StartsWith(name + ";")
 * or Contains(";" + name + ";"). The bulk-complete handler moves the account between these lists,
 * updates the XML flow, log and opinion fields, and saves once. Selecting a row feeds vDetail
 * through bindSelected. Row binding sets icons, and a row command toggles the favourite mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using VOfficeProject.Old_App_Code;
using System.Web.Security;
using System.Text.RegularExpressions;
using System.Globalization;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBDangXuLy : System.Web.UI.Page
    {
        public String mnuString = "";
        /// <summary>
        /// Created anew in every Page_Load, postbacks included, so the grid and button handlers
        /// later in the same request share this one context and its change tracking.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {            
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                //Xác định đơn vị của cán bộ đang đăng nhập
                clsSession roles = new clsSession();                
                // Maps each group name to a role key. "Phó trưởng phòng" and "LDP" both give
                // "truongphong", names not listed add nothing, and a user in several groups gets
                // several keys.
                List<Group> userGroups = roles.getGroupsByUserName(Page.User.Identity.Name);
                List<string> Role = new List<string>();
                foreach (Group g in userGroups)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            Role.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            Role.Add("donvi");
                            break;
                        case "Văn thư":
                            Role.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            Role.Add("tonghop");
                            break;
                        case "CVP":
                            Role.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            Role.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            Role.Add("truongphong");
                            break;
                    }
                }
            }
        }
              
        // The documents the user is handling.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Example with u = "an": "an;binh;" matches through StartsWith and "binh;an;" through
            // Contains(";an;"), but "bian;" matches neither. A name at the very start has no
            // leading ";", so only StartsWith can catch it.
            string u = User.Identity.Name;
            RadGrid1.DataSource = VBNoiBoDanhSach.Rows(db, vbd => vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiDangXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + u + ";")), txtSearchKey.Text, chkUuTienChuaDoc.Checked, u);
        }
        protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
        {
            // searchS stays null for an empty box, which makes the search clause below true, so
            // every document the user is handling is completed.
            string searchS = null;
            if (this.txtSearchKey.Text != null && this.txtSearchKey.Text.Length > 0)
                searchS = this.txtSearchKey.Text;
            // This repeats the grid's filter but does the text search itself. ToList loads the
            // rows once, so the loop edits entities that db tracks for SubmitChanges.
            List<VanBanNoiBo_garlero> listVbd = db.VanBanNoiBo_nqts.Where(vbd => vbd.TrangThai == 2
                    && vbd.TrangThaiHienThi == 1
                    && (vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";"))
                    && (searchS == null || searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS)
                        || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))).ToList();
            // The display name from Users goes into the log and opinion entries. Account names go
            // into the lists.
            var UserName = db.Users.Where(o => o.Account == (this.User.Identity.Name)).FirstOrDefault().Name;
            foreach (var v in listVbd)
            {
                // The account is added to DanhSachNguoiXem only if absent. With a null list, +=
                // gives just "name;", because C# concatenation treats null as empty.
                if (!(v.DanhSachNguoiXem != null && (v.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || v.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";"))))
                    v.DanhSachNguoiXem += this.User.Identity.Name + ";";
                //Cập nhật luong xử lý
                var listLXL = XuLy.Convert_LuongXuLy_toList(v.LuongXuLy);
                // The flow node may store the account with or without surrounding semicolons, so
                // both forms are tried.
                var LXL = listLXL.FirstOrDefault(o => (o.NodeID == ";" + this.User.Identity.Name + ";" || o.NodeID == this.User.Identity.Name));
                if (LXL != null)
                    if (LXL.DaDoc == null || LXL.DaDoc.Length < 3)
                        LXL.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                if (v.DanhSachNguoiChuaXuLy != null)
                    v.DanhSachNguoiChuaXuLy = RemoveAccount(v.DanhSachNguoiChuaXuLy, this.User.Identity.Name);
                if (v.DanhSachNguoiDangXuLy != null)
                    v.DanhSachNguoiDangXuLy = RemoveAccount(v.DanhSachNguoiDangXuLy, this.User.Identity.Name);
                if (v.DanhSachNguoiKhongXuLy != null)
                    v.DanhSachNguoiKhongXuLy = RemoveAccount(v.DanhSachNguoiKhongXuLy, this.User.Identity.Name);
                // Same membership test as above, so the account is added to DanhSachNguoiDaXuLy at
                // most once.
                if (v.DanhSachNguoiDaXuLy == null || !(v.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";") || v.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";")))
                    v.DanhSachNguoiDaXuLy += this.User.Identity.Name + ";";
                // Node edits, including the DaDoc change above, are written back to LuongXuLy only
                // here. When no node matches, the XML stays as loaded.
                if (LXL != null)
                {
                    LXL.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    v.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(listLXL);
                }
                //Cập nhật Nhật ký
                List<clsNhatKy> listNhatKy = XuLy.Convert_NhatKy_toList(v.vbdLog);
                clsNhatKy NhatKyXL = new clsNhatKy();
                // The log STT is count + 1, while the opinion STT below is count. With 3 existing
                // entries in each, they get "4" and "3".
                NhatKyXL.STT = (listNhatKy.Count() + 1).ToString();
                NhatKyXL.ID = Guid.NewGuid().ToString();
                NhatKyXL.User = UserName;
                NhatKyXL.UserName = this.User.Identity.Name;
                NhatKyXL.Time = DateTime.Now;
                NhatKyXL.Title = "Hoàn thành tất cả";
                listNhatKy.Add(NhatKyXL);
                v.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);
                //Cập nhật Ý kiến xử lý
                List<clsYKienXuLy> listYKien = XuLy.Convert_YKienXuLy_toList(v.YKienXuLy);
                clsYKienXuLy YKienXL = new clsYKienXuLy();
                YKienXL.STT = listYKien.Count().ToString();
                YKienXL.Id = Guid.NewGuid().ToString();
                YKienXL.User = UserName;
                YKienXL.UserName = this.User.Identity.Name;
                YKienXL.Time = DateTime.Now;
                YKienXL.Title = "Hoàn thành tất cả";
                listYKien.Add(YKienXL);
                v.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKien);
                
            }
            // One SubmitChanges writes every edited document together. The rebind then runs
            // NeedDataSource again, and the completed documents drop out because the account was
            // removed from DanhSachNguoiDangXuLy.
            db.SubmitChanges();
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void hlXoa_Click(object sender, EventArgs e)
        {

            // For each selected row, the Id is read from the "Id" cell text. The file rows linked
            // through VanBanFileId are queued for deletion first, then the document itself, and
            // one SubmitChanges sends them all.
            foreach (GridDataItem dataItem in RadGrid1.SelectedItems)
            {
                Int32 fileID = Convert.ToInt32(((GridEditableItem)dataItem)["Id"].Text);

                var detail = db.VanBanNoiBo_nqts.Where(o => o.Id == fileID).FirstOrDefault();

                db.VanBanNoiBonqtfiles.DeleteAllOnSubmit(db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == detail.Id));

                db.VanBanNoiBo_nqts.DeleteOnSubmit(detail);
            }

            db.SubmitChanges();

            RadGrid1.Rebind();
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // On first load only, the first grid row is selected and its detail shown, so the
            // detail pane is not empty.
            if (!IsPostBack)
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
            // Needs at least one selected row. Idx is set before bindData so the detail binds the
            // chosen document, and the row is then un-bolded to show it as read.
            int selectedId = Convert.ToInt32(((GridDataItem)(RadGrid1.SelectedItems[0])).GetDataKeyValue("Id"));
            vDetail.Idx = selectedId;
            vDetail.bindData();
            vDetail.showTrangThai(1);
            var gridItem = (GridDataItem)RadGrid1.SelectedItems[0];
            int i = gridItem.ItemIndex;
            ((WebControl)RadGrid1.MasterTableView.Items[i]).Font.Bold = false;
        }
        /// <summary>
        /// Splits on ";" and drops exact matches only. "an;binh;" without "an" splits to
        /// ["an","binh",""], then keeps ["binh",""] and joins back to "binh;", keeping the trailing
        /// separator.
        /// </summary>
        private static string RemoveAccount(string list, string account)
        {
            return String.Join(";", list.Split(';').Where(s => s != account));
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Back to the first page, since a narrower search can leave fewer pages than the
            // current index.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            #region Rebind Grid
            // "Rebind" clears sorting and grouping and rebinds. "RebindAndNavigate" also jumps to
            // the last page, using the page count from before the rebind. Other arguments do
            // nothing.
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            #endregion
            #region Navigate to last page of grid
            else
            {
                if (e.Argument == "RebindAndNavigate")
                {
                    RadGrid1.MasterTableView.SortExpressions.Clear();
                    RadGrid1.MasterTableView.GroupByExpressions.Clear();
                    RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                    RadGrid1.Rebind();
                }
            }
            #endregion
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                ((ImageButton)((GridEditableItem)dataItem)["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)dataItem).GetDataKeyValue("Id") + ");return false;");
                Label lbTheLoai = (Label)((GridEditableItem)dataItem)["MaTheLoai"].FindControl("Labelx");
                // "A" and "B" get their own type images, and any other value, empty included, gets
                // type_c.
                switch (lbTheLoai.Text)
                {
                    case "A":
                        lbTheLoai.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;

                    case "B":
                        lbTheLoai.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;

                    default:
                        lbTheLoai.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }

                DateTime? hanXuLy = null;
                // Only text longer than 8 characters is parsed, strictly as dd/MM/yyyy. Shorter
                // text leaves no deadline and the default icon. Examples: a deadline of yesterday
                // shows red; today, or up to two days ahead, shows yellow; five days ahead keeps
                // mailOutbox.
                if (((GridEditableItem)dataItem)["HanXuLy"].Text.Length > 8)
                    hanXuLy = DateTime.ParseExact(((GridEditableItem)dataItem)["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
                if (hanXuLy != null && (DateTime)hanXuLy < DateTime.Now.Date)
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                }
                else
                    if (hanXuLy != null && (DateTime)hanXuLy <= DateTime.Now.Date.AddDays(2))
                    {
                        ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                    }
                // Flag if the account is NguoiChuTri, red flag if it is in the NguoiXuLyChinh
                // list, otherwise the icon is hidden.
                if (((GridEditableItem)dataItem)["NguoiChuTri"].Text == this.User.Identity.Name)
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                else if (((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || ((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                else
                    ((GridEditableItem)dataItem)["ct"].Controls[0].Visible = false;

                // Bold marks the row unread: an empty DanhSachNguoiXem or one lacking "name;"
                // shows bold.
                if (((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Length > 0)
                    ((WebControl)dataItem).Font.Bold = !((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                else
                    ((WebControl)dataItem).Font.Bold = true;

                // A lit star means VanBanDanhDau contains "name;".
                if (((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Length > 0 && (((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Contains(this.User.Identity.Name+";")))
                    ((System.Web.UI.WebControls.ImageButton)((GridEditableItem)dataItem)["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                else
                    ((System.Web.UI.WebControls.ImageButton)((GridEditableItem)dataItem)["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Shows the detail of the row that is now selected.
            if (e.CommandName == "MyClick1")
            {
                bindSelected();
            }
            if (e.CommandName == "Farvorite")
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridEditableItem)dataItem).GetDataKeyValue("Id"));
                var vbd = db.VanBanNoiBo_nqts.Where(o => o.Id == Id).FirstOrDefault();
                // A ";" is prefixed so that the first entry also matches the ";name;" form, and
                // Substring(1) drops it again. Removing "an" from "an;binh;" gives ";an;binh;",
                // then ";binh;", then "binh;". Otherwise "name;" is appended, or starts the list
                // when it is null.
                if (vbd.VanBanDanhDau != null && (";" + vbd.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                    vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                else if (vbd.VanBanDanhDau != null)
                    vbd.VanBanDanhDau += this.User.Identity.Name + ";";
                else vbd.VanBanDanhDau = this.User.Identity.Name + ";";
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
    }
}
