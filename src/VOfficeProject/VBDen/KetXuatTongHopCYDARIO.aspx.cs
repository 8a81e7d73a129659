/*
 * Builds a filtered summary report of incoming documents for a web page and renders it in a
 * ReportViewer. On first load the page fills its filter dropdowns from the database. When Search
 * is clicked, bindReport reads every filter control into a single LINQ query and limits the rows
 * to what the current user may see. It copies the results into a typed DataTable and binds that
 * table, plus a from/to date pair, to a local RDLC report. A static web method separately supplies
 * the sender autocomplete with matching agency names.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.VBDen
{
    public class KetXuatTongHopCYDARIO : Page
    {
        /// <summary>
        /// Data context created fresh on every request in Page_Load, so loadData and bindReport can
        /// rely on it being set before they run.
        /// </summary>
        private DataClassesDataContext db;
        protected RadCodeBlock RadCodeBlock2;
        protected RadComboBox rcbYear;
        protected RadDatePicker rdpTuNgay;
        protected RadDatePicker rdpDenNgay;
        protected TextBox txtSoVanBanDen;
        protected TextBox txtSoVanBanGoc;
        protected RadComboBox rcbThongKeTheo;
        protected RadComboBox rcbLoaiVanBan;
        protected RadComboBox rcbPhanLoai;
        protected RadAutoCompleteBox racNoiGui;
        protected RadComboBox rcbNguoiPheDuyet;
        protected RadComboBox rcbPhongXuLy;
        protected TextBox txtTrichYeu;
        protected LinkButton btnSearch;
        protected ReportViewer rpvMain;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Dropdowns are bound only on the first request, so the user's selections survive the
            // postback that triggers the search.
            if (!IsPostBack)
            {
                loadData();
            }
        }

        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            bindReport();
        }

        /// <summary>
        /// Callback for the sender autocomplete box; it is static, so it cannot use the page's db
        /// field and opens its own data context.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> itemsList = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData _objSearchResults = new AutoCompleteBoxData();
            DataClassesDataContext context1 = new DataClassesDataContext();

            itemsList = new List<AutoCompleteBoxItemData>();

            // Takes at most 10 agencies whose name contains the typed text; each item shows the
            // name and carries the Id as its value.
            foreach (var cq in context1.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
                item.Text = cq.TenCoQuanDonVi;
                item.Value = cq.Id.ToString();
                itemsList.Add(item);
            }

            _objSearchResults.Items = itemsList.ToArray();

            return _objSearchResults;
        }

        /// <summary>
        /// Every dropdown gets a placeholder at index 0 with value "0", which bindReport reads as
        /// "no filter" for that field.
        /// </summary>
        private void loadData()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataBind();
            rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));

            rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            rcbPhanLoai.DataValueField = "Id";
            rcbPhanLoai.DataTextField = "TenTheLoai";
            rcbPhanLoai.DataBind();
            rcbPhanLoai.Items.Insert(0, new RadComboBoxItem("Chọn phânloại", "0"));

            List<clsUsers> lstUser = new List<clsUsers>();
            // Approver candidates are the directory entries whose PhongBan text contains a fixed
            // leadership tag, kept in ThuTu order before the later re-sort.
            var lstDanhBa = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
            var lstChucVu = db.DM_ChucVus;
            foreach (var item in lstDanhBa)
            {
                clsUsers u = new clsUsers();
                u.UserName = item.MaDanhBa;
                u.TenTaiKhoan = item.HoVaTen;
                string chucvu = "-";
                // ChucVu holds entries like "id#name;" separated by semicolons; empty pieces such
                // as the one after a trailing ';' are skipped. For "3#x;5#y;" with position codes
                // A and B, chucvu grows from "-" to "-A,B,".
                string[] arr = item.ChucVu.Split(';');
                foreach (var cv in arr)
                {
                    if (cv != null && cv != "")
                    {
                        var mChuVu = cv.Split('#');
                        chucvu = chucvu + lstChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }
                // Drops the last character: "-A,B," becomes "-A,B", and with no positions "-"
                // becomes empty, so the name is shown alone.
                chucvu = chucvu.Substring(0, chucvu.Length - 1);
                u.TenTaiKhoan = u.TenTaiKhoan + chucvu;
                lstUser.Add(u);
            }

            // Sorted descending by the combined name-and-position text; the value kept for
            // filtering is the directory code (MaDanhBa).
            rcbNguoiPheDuyet.DataSource = lstUser.OrderByDescending(o => o.TenTaiKhoan);
            rcbNguoiPheDuyet.DataValueField = "UserName";
            rcbNguoiPheDuyet.DataTextField = "TenTaiKhoan";
            rcbNguoiPheDuyet.DataBind();
            rcbNguoiPheDuyet.Items.Insert(0, new RadComboBoxItem("Chọn người chỉ đạo", "0"));

            rcbPhongXuLy.DataSource = db.DM_PhongBans;
            rcbPhongXuLy.DataTextField = "TenPhongBan";
            // Department name serves as both text and value; bindReport uses that name to look up
            // the department record.
            rcbPhongXuLy.DataValueField = "TenPhongBan";
            rcbPhongXuLy.DataBind();
            rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));
            XuLy.bindYear(rcbYear);
        }
        /// <summary>
        /// Turns the filter controls into a query, fills the report's DataTable and rebinds the
        /// viewer with date-range parameters.
        /// </summary>
        private void bindReport()
        {
            // Empty first table of the typed dataset; its column names must match the ones written
            // below and the fields the RDLC expects.
            var temp = new DataSetVanBanDenCYDARIO().Tables[0];
            string searchS = null;
            if (txtTrichYeu.Text != null && txtTrichYeu.Text.Length > 0)
            {
                searchS = txtTrichYeu.Text;
            }

            // Maps the user's group names to role keys. Both "Phó trưởng phòng" and "LDP" map to
            // truongphong, and unknown groups add nothing.
            var lstGroups = new clsSession().getGroupsByUserName(Page.User.Identity.Name);
            var roles = new List<string>();
            bool viewALl = false;
            foreach (var group in lstGroups)
            {
                switch (group.Name)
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
                }
            }

            viewALl = false;
            // Only the vanthu and lanhdao roles lift the per-user visibility restriction in the
            // query below.
            if (roles.Where(o => o == "vanthu" || o == "lanhdao").Count() > 0)
            {
                viewALl = true;
            }
            clsExportFilterVBDen eFilter = new clsExportFilterVBDen();

            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                eFilter.Year = 0;
            }
            else
            {
                eFilter.Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }
            // "0" is the sentinel for "no document-number filter", so typing just "0" also
            // disables this filter.
            string SoVBDen = "0";
            if (txtSoVanBanDen.Text != null && txtSoVanBanDen.Text != "")
            {
                try
                {
                    SoVBDen = txtSoVanBanDen.Text;
                }
                catch (Exception) { txtSoVanBanDen.Text = ""; }
            }
            eFilter.SoVBDen = SoVBDen;
            int loaivb = 0;
            if (rcbLoaiVanBan.SelectedValue != null && rcbLoaiVanBan.SelectedValue != "0")
            {
                loaivb = eFilter.LoaiVB = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            }

            string SoVanBanGoc = "";
            if (txtSoVanBanGoc.Text != null && txtSoVanBanGoc.Text != "")
            {
                eFilter.SoVanBanGoc = txtSoVanBanGoc.Text;
                SoVanBanGoc = txtSoVanBanGoc.Text;
            }
            string NoiGui = "";
            // Sender text is later matched with Equals, so only an exact agency name filters;
            // partial text typed without choosing a suggestion usually matches nothing.
            if (racNoiGui.Text != null && racNoiGui.Text.Length > 0)
            {
                eFilter.NoiBanHanh = racNoiGui.Text;
                NoiGui = racNoiGui.Text;
            }
            int panloaiVB = 0;
            if (rcbPhanLoai.SelectedValue != null && rcbPhanLoai.SelectedValue != "0")
            {
                panloaiVB = eFilter.PhanLoai = Convert.ToInt32(rcbPhanLoai.SelectedValue);
            }

            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                eFilter.Year = 0;
            }
            else
            {
                eFilter.Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }
            string PheDuyet = "";
            if (rcbNguoiPheDuyet.SelectedValue != null && rcbNguoiPheDuyet.SelectedValue != "0")
            {
                eFilter.NguoiPheDuyet = rcbNguoiPheDuyet.SelectedValue;
                PheDuyet = rcbNguoiPheDuyet.SelectedValue;
            }
            if (rdpTuNgay.SelectedDate != null)
            {
                eFilter.TuNgay = rdpTuNgay.SelectedDate;
            }
            if (rdpDenNgay.SelectedDate != null)
            {
                eFilter.DenNgay = rdpDenNgay.SelectedDate;
            }
            int TrangThai = 0;
            // The selected status is parsed to a short, stored on the filter, then widened to int
            // for the query; "0" leaves status unfiltered.
            if (rcbThongKeTheo.SelectedValue != null && rcbThongKeTheo.SelectedValue != "0")
            {
                TrangThai = Convert.ToInt32(eFilter.TrangThai = Convert.ToInt16(rcbThongKeTheo.SelectedValue));
            }
            string PhongXuLyLienHe = null;
            if (rcbPhongXuLy.SelectedValue != null && rcbPhongXuLy.SelectedValue != "0")
            {
                // The dropdown value is a department name, but what is stored and compared with
                // vbd.PhongXuLy is that department's TenNguoiLienHe, not the name itself.
                eFilter.PhongXuLy = PhongXuLyLienHe = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(rcbPhongXuLy.SelectedValue)).TenNguoiLienHe;
            }
            // Each condition has an "unset" guard (0, "", "0" or null) that makes it always true,
            // so only filled-in fields narrow the result. Date bounds compare NgayDen's date part,
            // and when either bound is given, records without NgayDen are dropped.
            var vanbanden = db.VanBanDen_nqts.Where(vbd => (eFilter.Year == 0 || vbd.Nam == eFilter.Year) &&
                (loaivb == 0 || vbd.LoaiVanBanId == loaivb) &&
                (SoVBDen == "0" || vbd.SoVanBanDen.Contains(SoVBDen)) &&
                (SoVanBanGoc == "" || vbd.SoGhiSo.Contains(SoVanBanGoc)) &&
                (NoiGui == "" || vbd.NoiGui.Equals(NoiGui)) &&
                (panloaiVB == 0 || vbd.TheLoaiId == panloaiVB) &&
                (PheDuyet == "" || vbd.NguoiPhuTrach.Contains(PheDuyet)) &&
                (TrangThai == 0 || vbd.TrangThai == TrangThai) &&
                (PhongXuLyLienHe == null || vbd.PhongXuLy == PhongXuLyLienHe) &&
                (!rdpTuNgay.SelectedDate.HasValue || (vbd.NgayDen.HasValue && vbd.NgayDen.Value.Date >= rdpTuNgay.SelectedDate)) &&
                (!rdpDenNgay.SelectedDate.HasValue || (vbd.NgayDen.HasValue && vbd.NgayDen.Value.Date <= rdpDenNgay.SelectedDate)) &&
                (searchS == null || (searchS != null && (vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS)))) &&
                (viewALl || vbd.NguoiTao == User.Identity.Name ||
                    vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";") ||
                    vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";"))).
            OrderBy(vbd => vbd.NgayDen).Select(vbd => new {
                            vbd.Id,
                            vbd.SoVanBanDen,
                            vbd.SoGhiSo,
                            vbd.NoiGui,
                            vbd.NgayDen,
                            vbd.NgayVanBan,
                            vbd.NguoiChuTri,
                            vbd.TrichYeu,
                            vbd.PhongXuLy,
                            vbd.GhiChu
                        });
            // Each returned record becomes one report row. Dates are formatted dd/MM/yyyy, and a
            // missing date becomes an empty string.
            if (vanbanden != null && vanbanden.Count() > 0)
            {
                foreach (var item in vanbanden)
                {
                    DataRow row;
                    row = temp.NewRow();
                    row["NgayDen"] = item.NgayDen.HasValue ? item.NgayDen.Value.ToString("dd/MM/yyyy") : "";
                    row["SoVBDen"] = item.SoVanBanDen;
                    row["KyHieuVB"] = item.SoGhiSo;
                    row["NoiGui"] = item.NoiGui;
                    if(item.NgayVanBan != null)
                    {
                        row["NgayVB"] = ((DateTime)item.NgayVanBan).ToString("dd/MM/yyyy");
                    }
                    else
                    {
                        row["NgayVB"] = "";
                    }    
                    
                    row["TrichYeu"] = item.TrichYeu;
                    // The report's lead-unit column is filled from PhongXuLy, the same field the
                    // department filter compares against.
                    row["DonViChuTri"] = item.PhongXuLy;
                    row["GhiChu"] = item.GhiChu;
                    temp.Rows.Add(row);
                }
            }

            // Reset clears the previous report definition so that the path, data source and
            // parameters below apply cleanly on every search.
            rpvMain.Reset();
            rpvMain.LocalReport.ReportPath = "VBDen/rptTongHopVBdenCYDARIO.rdlc";
            rpvMain.LocalReport.DataSources.Clear();

            ReportDataSource rds = new ReportDataSource();
            // Must equal the dataset name declared in the RDLC, or the report has no data to
            // render.
            rds.Name = "DataSet1";//This refers to the dataset name in the RDLC file
            rds.Value = temp;
            rpvMain.LocalReport.DataSources.Add(rds);
            List<ReportParameter> prs = new List<ReportParameter>();
            string fd = "";
            string td = "";
            // Defaults for the header range are a fixed early start string and today's date, used
            // when the user gives no bound.
            if (eFilter.TuNgay != null)
            {
                fd = eFilter.TuNgay.Value.ToString("dd/MM/yyyy");
            }
            else
            {
                fd = "1/1/1990";
            }

            if (eFilter.DenNgay != null)
            {
                td = eFilter.DenNgay.Value.ToString("dd/MM/yyyy");
            }
            else
            {
                td = DateTime.Now.Date.ToString("dd/MM/yyyy");
            }

            // With no dates chosen but a specific year Y selected, the range becomes the whole
            // year: 01/01/Y to the day before 01/01/(Y+1), which is 31/12/Y.
            if (eFilter.TuNgay == null)
            {
                if (eFilter.DenNgay == null && eFilter.Year != 0)
                {
                    fd = new DateTime(eFilter.Year, 1, 1).ToString("dd/MM/yyyy");
                    td = new DateTime(eFilter.Year + 1, 1, 1).AddDays(-1).ToString("dd/MM/yyyy");
                }
            }

            // The third argument is the visibility flag, so both dates are passed as hidden
            // parameters for the report to display.
            prs.Add(new ReportParameter("TuNgay", fd, false));
            prs.Add(new ReportParameter("DenNgay", td, false));
            rpvMain.LocalReport.SetParameters(prs);
            rpvMain.DataBind();
        }
    }
}
