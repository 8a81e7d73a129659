/*
 * Backs a search page over ThongTin records. On first load it maps the user's groups to role
 * tokens, stores them in session under a key unique to this page instance, and fills the filter
 * combo boxes from the lookup tables. Every load relabels the grid's filter menu in Vietnamese and
 * opens a fresh data context. Postbacks rebind RadGrid1, delete selected records when the role
 * list or authorship allows it, and add the current user as a viewer of the selected record.
 * hlXoa_Click reads the session role list, so Page_Load must first have run on a non-postback
 * request.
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
    public class TimKiemThongKe : System.Web.UI.Page
    {

        DataClassesDataContext db;

        protected Panel Panel1;
        protected RadCodeBlock RadCodeBlock2;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow AddDialog;
        protected RadWindow ChuyenXuLyDialog;
        protected RadWindow SinhNhatWinDialog;
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel LoadingPanel1;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane4;
        protected RadComboBox rcbLinhVuc;
        protected TextBox txtSoHieuVB;
        protected TextBox txtTenTaiLieu;
        protected TextBox txtNguoiKy;
        protected TextBox txtNoiDung;
        protected RadComboBox rcbLoaiVB;
        protected RadComboBox rcbNoiBanHanh;
        protected RadDatePicker rdpNgayBanHanhTu;
        protected RadDatePicker rdpNgayBanHanhDen;
        protected RadDatePicker rdpNgayHetHieuLucTu;
        protected RadDatePicker rdpNgayHetHieuLucDen;
        protected RadComboBox rcbTrangThai;
        protected LinkButton btnSearch;
        protected RadSplitBar Radsplitbar4;
        protected RadPane Radpane5;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, not only the first, and rewrites each filter menu item whose
            // text matches a known filter function name to a Vietnamese label; items with any
            // other text stay unchanged.
            foreach (RadMenuItem itm in RadGrid1.FilterMenu.Items)
            {
                switch (itm.Text)
                {
                    case "NoFilter":
                        itm.Text = "Không lọc";
                        break;
                    case "Contains":
                        itm.Text = "Có chứa";
                        break;
                    case "DoesNotContain":
                        itm.Text = "Không có";
                        break;
                    case "StartsWith":
                        itm.Text = "Bắt đầu với";
                        break;
                    case "EndsWith":
                        itm.Text = "Kết thúc với";
                        break;
                    case "IsEmpty":
                        itm.Text = "Rỗng";
                        break;
                    case "NotIsEmpty":
                        itm.Text = "Không rỗng";
                        break;
                    case "EqualTo":
                        itm.Text = "Bằng";
                        break;
                    case "NotEqualTo":
                        itm.Text = "Không bằng";
                        break;
                    case "GreaterThan":
                        itm.Text = "Lớn hơn";
                        break;
                    case "LessThan":
                        itm.Text = "Nhỏ hơn";
                        break;
                    case "GreaterThanOrEqualTo":
                        itm.Text = "Lớn hơn hoặc bằng";
                        break;
                    case "LessThanOrEqualTo":
                        itm.Text = "Nhỏ hơn hoặc bằng";
                        break;
                    case "Between":
                        itm.Text = "Trong khoảng";
                        break;
                    case "NotBetween":
                        itm.Text = "Ngoài khoảng";
                        break;
                    case "IsNull":
                        itm.Text = "Không tòn tại";
                        break;
                    case "NotIsNull":
                        itm.Text = "Tồn tại";
                        break;
                }
            }
            // Created on every request, before the postback event handlers run, so hlXoa_Click and
            // bindSelected can use this context.
            db = new DataClassesDataContext();

            clsSession s = new clsSession();
            if (!IsPostBack)
            {


                // A random number kept in view state tells page instances apart, so two open
                // copies of the page in one session keep separate role lists under different
                // session keys.
                this.ViewState["_PageID"] = (new Random().Next()).ToString();
                List<Group> lstGroups = s.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstquyen = new List<string>();
                // Each recognised group name adds one role token; unknown names add nothing, and a
                // user in no recognised group gets an empty list.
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
                        // Both group names give the same token, so a user in both groups gets it
                        // twice; the checks in this class only test for a count above zero, so
                        // duplicates change nothing.
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstquyen.Add("truongphong");
                            break;
                    }
                }
                // Stored under "Quyen" plus the page id, e.g. "Quyen123456789", which hlXoa_Click
                // rebuilds from the same view state value on postback.
                Session["Quyen" + ViewState["_PageID"]] = lstquyen;

                rcbTrangThai.DataSource
                   = db.DM_ThongTinHieuLucs
                   .Where(o => o.TrangThai == true)
                   .OrderBy(o => o.ThuTu)
                   ;
                rcbTrangThai.DataValueField = "Id";
                rcbTrangThai.DataTextField = "TenHieuLuc";
                rcbTrangThai.DataBind();
                // Inserted after DataBind so the binding does not drop it; as the first item it is
                // what the combo shows by default, with value "0".
                rcbTrangThai.Items.Insert(0, new RadComboBoxItem("Tất cả", "0"));

                // TrangThai is nullable on this table, so the query compares its .Value; the
                // status lookup above compares the column directly.
                rcbLinhVuc.DataSource
                    = db.DM_LinhVucs
                    .Where(o => o.TrangThai.Value == true)
                    .OrderBy(o => o.ThuTu)
                    ;
                rcbLinhVuc.DataValueField = "Id";
                rcbLinhVuc.DataTextField = "TenLinhVuc";
                rcbLinhVuc.DataBind();
                rcbLinhVuc.Items.Insert(0, new RadComboBoxItem("Chọn lĩnh vực", "0"));

                // Only document types of the one fixed category named here are offered.
                rcbLoaiVB.DataSource
                   = db.DM_LoaiVanBans
                   .Where(o => o.KieuLoaiVBValue == "Loại tài liệu tham khảo")
                   .OrderBy(o => o.ThuTu)
                   ;
                rcbLoaiVB.DataValueField = "Id";
                rcbLoaiVB.DataTextField = "TenLoaiVanBan";
                rcbLoaiVB.DataBind();
                rcbLoaiVB.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));

                // Every issuing agency is listed, ordered by name, with no status filter.
                rcbNoiBanHanh.DataSource
                   = db.DM_CoQuanGuiVBs
                   .OrderBy(o => o.TenCoQuanDonVi)
                   ;

                rcbNoiBanHanh.DataValueField = "Id";
                rcbNoiBanHanh.DataTextField = "TenCoQuanDonVi";
                rcbNoiBanHanh.DataBind();
                rcbNoiBanHanh.Items.Insert(0, new RadComboBoxItem("Chọn phòng chủ tri", "0"));

            }
        }
        /// <summary>
        /// Both recognised arguments do the same thing: drop any user sorting and rebind. Other
        /// arguments are ignored.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();

                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();

                RadGrid1.Rebind();
            }

        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {

        }
        protected void hlXoa_Click(object sender, EventArgs e)
        {
            List<string> lstquyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            foreach (GridDataItem s in RadGrid1.SelectedItems)
            {

                // The id is read from the rendered text of the "Id" column, so that column must
                // hold the plain number.
                int id = Convert.ToInt32(s["Id"].Text);
                ThongTin tt = db.ThongTins.FirstOrDefault(o => o.Id == id);
                // A record is deleted when the user holds the "vanthu" role or is its creator
                // (exact, case-sensitive name match); selected rows that fail both tests are
                // skipped without notice.
                if (lstquyen.Where(o => o == "vanthu").Count() > 0 || tt.NguoiLap.Equals(User.Identity.Name))
                {
                    System.Linq.IQueryable<ThongTinfile> fileattach = db.ThongTinfiles.Where(o => o.ThongTinFileId == id);
                    if (fileattach != null)
                        if (fileattach.Count() > 0)
                        {
                            // Attached file rows pointing at this record are queued for deletion
                            // before the record itself.
                            db.ThongTinfiles.DeleteAllOnSubmit(fileattach);
                        }
                    db.ThongTins.DeleteOnSubmit(tt);
                }
            }

            // All deletions queued in the loop reach the database in one SubmitChanges call, after
            // which the grid rebinds to drop the removed rows.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        /// <summary>
        /// Works on the first selected row only. It clears that row's bold font and adds the
        /// current user to the record's DanhSachNguoiXem, a list of user names each followed by
        /// ";".
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            int vtr = RadGrid1.SelectedItems[0].ItemIndex;

            RadGrid1.MasterTableView.Items[vtr].Font.Bold = false;


            ThongTin tl = db.ThongTins.FirstOrDefault(o => o.Id == Id);

            bool co = false;
            if (tl.DanhSachNguoiXem != null)
            {
                // Matching at the start or between ";" separators avoids partial hits. With the
                // list "binh;an;", user "an" is found through ";an;", while user "bin" is not,
                // since neither "bin;" at the start nor ";bin;" occurs.
                co = tl.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || tl.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
            }
            if (!co)
            {
                // When the list is null, appending gives just "name;", because C# string
                // concatenation treats null as empty. The save happens only when a name was added.
                tl.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Only rebinds the grid; no search criteria are read in this handler.
        /// </summary>
        protected void btnTraCuu_Click(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }
    }
}
