/*
 * Shows one ThongTin record with its attachments and adds the current user to that record's list
 * of viewers. On the first load, Page_Load turns the user's group names into role keys and stores
 * that list in Session under a key built from a random id kept in ViewState. Only the "vanthu"
 * role reveals the update and delete links. An optional "tab" query value preselects a tab, and
 * then loadDetail fills the labels. Page_Load, loadDetail and the grid's data-source handler all
 * read the record id from the "Id" query string and share the db field.
 */
using Telerik.Web.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load replaces this context on every request, so loadDetail and
        /// rgDinhKem_NeedDataSource always use the context created for the current request.
        /// </summary>
        DataClassesDataContext db = new DataClassesDataContext();
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on postbacks too, and throws when "Id" is missing or not an integer.
            int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
            db = new DataClassesDataContext();
            clsSession cls = new clsSession();
            if (!IsPostBack)
            {
                // ViewState survives postbacks, so the session key stays fixed for this page
                // instance, while a separate load of the page gets a different key.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                List<Group> groups = cls.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> roles = new List<string>();
                foreach (var item in groups)
                {
                    // Group names must match exactly, and unknown names add nothing; a user in
                    // both "Phó trưởng phòng" and "LDP" gets "truongphong" twice.
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            roles.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            roles.Add("donvi");
                            break;
                        case "Văn thư":
                            roles.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            roles.Add("tonghop");
                            break;
                        case "CVP":
                            roles.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            roles.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            roles.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }
                Session["Quyen" + this.ViewState["_PageID"]] = roles;
                // This is the only role that unlocks the update and delete links, and both links
                // carry the same Id.
                if (roles.Where(o => o == "vanthu").Count() > 0)
                {
                    lnkCapNhat.Visible = true;
                    hlXoa.Visible = true;

                    lnkCapNhat.NavigateUrl = "/TaiLieu/VanBanPhapQuyDetailUpdate.aspx?Id=" + Id;
                    hlXoa.NavigateUrl = "/TaiLieu/VanBanPhapQuyDetailDelete.aspx?Id=" + Id;
                }
            }

            if (!IsPostBack && Request.QueryString["tab"] != null)
            {
                // The record's existence is checked here only when a "tab" value is given, and a
                // missing record redirects to the list page.
                var vb = db.ThongTins.FirstOrDefault(o => o.Id.Equals(Id));
                if (vb == null)
                {
                    Response.Redirect("~/TaiLieu/VanBanPhapQuy.aspx");
                }
                // Indexes 1 and 2 must follow the order of the views in RadMultiPage1; any other
                // "tab" value keeps the default selection.
                switch (Request.QueryString["tab"])
                {
                    case "NoiDungVB":
                        RadTabStrip1.FindTabByText("Nội dung").Selected = true;
                        RadMultiPage1.SelectedIndex = 1;
                        break;
                    case "VBLienQuan":
                        RadTabStrip1.FindTabByText("VB liên quan").Selected = true;
                        RadMultiPage1.SelectedIndex = 2;
                        break;
                    default:
                        break;
                }
            }
            if (!IsPostBack)
            {
                loadDetail();
            }

        }

        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());

            var vb = db.ThongTins.FirstOrDefault(o => o.Id == Id);
            lMain.Text = vb.NoiDung;

            lblSoHieu.Text = vb.SoHieuVanBan;
            // For example, day 5 of month 3 is shown as "05/03" followed by the four-digit year.
            string displayFormatDate = "dd/MM/yyyy";
            lblTrichYeu.Text = vb.TenThongTin;
            // When a lookup finds no row, its label keeps its markup text; the same holds for
            // unset dates below.
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == vb.LoaiVanBanId);
            if (lvb != null)
                lblLoaiVanBan.Text = lvb.TenLoaiVanBan;

            var lv = db.DM_LinhVucs.FirstOrDefault(o => o.Id == vb.LinhVucId);
            if (lv != null)
                lblLinhVuc.Text = lv.TenLinhVuc;

            lblNguoiKy.Text = vb.NguoiKy;

            if (vb.NgayBanHanh.HasValue)
            {
                lblNgayBanHanh.Text = vb.NgayBanHanh.Value.ToString(displayFormatDate);
            }

            if (vb.NgayHieuLuc.HasValue)
            {
                lblNgayApDung.Text = vb.NgayHieuLuc.Value.ToString(displayFormatDate);
            }

            if (vb.NgayHetHieuLuc.HasValue)
            {
                lblNgayHetHieuLuc.Text = vb.NgayHetHieuLuc.Value.ToString(displayFormatDate);
            }

            var hl = db.DM_ThongTinHieuLucs.FirstOrDefault(o => o.id == vb.Id_HieuLuc);
            if (hl != null)
            {
                lblTinhTrangHieuLuc.Text = hl.TenHieuLuc;
            }
            // Attachments are linked by ThongTinFileId equal to the record id; Path becomes each
            // item's value and Name its text.
            rblDinhKemLst.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
            rblDinhKemLst.DataValueField = "Path";
            rblDinhKemLst.DataTextField = "Name";
            rblDinhKemLst.DataBind();
            if (rblDinhKemLst.Items.Count > 0)
                rblDinhKemLst.Items[0].Selected = true;
            var isExists = false;
            // DanhSachNguoiXem holds user names, each ending in ";". Matching at the start or on
            // ";name;" avoids partial hits: in "an;binh;", the user "binh" matches through
            // ";binh;", while the user "in" matches nothing.
            if (vb.DanhSachNguoiXem != null)
                isExists = vb.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || vb.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
            if (!isExists)
            {
                // A null list concatenates as empty, so the first viewer produces "name;". This
                // runs only on a first load, because loadDetail is called only when the request is
                // not a postback.
                vb.DanhSachNguoiXem = vb.DanhSachNguoiXem + this.User.Identity.Name + ";";
                db.SubmitChanges();
            }

        }

        /// <summary>
        /// The grid rebinds with the same attachment filter that the radio list uses.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
    }
}
