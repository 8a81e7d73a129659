/*
 * Builds a filtered summary report of outgoing documents on a ReportViewer page. On the first
 * request, the document-type and department combo boxes and the year list are filled from the data
 * context. Each search click then reads the filter controls and queries the outgoing documents the
 * current user may see. It copies selected fields into a typed table and binds that table to a
 * local RDLC report, with a date range as parameters. Both loadData and bindReport use the data
 * context that Page_Load creates on every request, so Page_Load must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using Microsoft.Reporting.WebForms;
using System.Web.Script.Serialization;
using EdXML102.Header;
namespace VOfficeProject.VBDi
{
    public class KetXuatTongHopCYDARIO : System.Web.UI.Page
    {
        /// <summary>
        /// Created again in Page_Load on every request, postbacks included, and shared by loadData
        /// and bindReport.
        /// </summary>
        DataClassesDataContext db;
        protected RadComboBox rcbYear;
        protected RadDatePicker rdpTuNgay;
        protected RadDatePicker rdpDenNgay;
        protected TextBox txtSoVanBanDen;
        protected RadComboBox rcbThongKeTheo;
        protected RadComboBox rcbLoaiVanBan;
        protected RadComboBox rcbPhongXuLy;
        protected TextBox txtNguoiKy;
        protected TextBox txtTrichYeu;
        protected TextBox txtTraLoiCongVan;
        protected LinkButton btnSearch;
        protected ReportViewer rpvMain;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Makes pressing Enter anywhere in the form trigger the search button.
            Form.DefaultButton = btnSearch.UniqueID;
            db = new DataClassesDataContext();
            // Controls are filled only on the first request. On postbacks, view state keeps their
            // items and selections, so rebinding here would reset the user's chosen filters.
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
        /// Document types are limited to those whose KieuLoaiVBValue equals the outgoing-type text,
        /// sorted by ThuTu. A placeholder with value "0" is inserted at index 0, and bindReport
        /// treats "0" as no filter.
        /// </summary>
        private void loadData()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataBind();
            rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));
            List<clsUsers> ListUsers = new List<clsUsers>();
            // Gathers contacts whose PhongBan contains the given department token and builds, for
            // each, a display name with their position codes appended.
            IQueryable<DanhBa> lddanhba = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
            var dscv = db.DM_ChucVus;
            foreach (var viewdanhba in lddanhba)
            {
                clsUsers U = new clsUsers();
                U.UserName = viewdanhba.MaDanhBa;
                U.TenTaiKhoan = viewdanhba.HoVaTen;
                string tencv = "-";
                // ChucVu holds ';'-separated entries of the form id#...; the part before '#' is
                // converted to an int and looked up among positions. For example, entries 3# and
                // 7# with codes X and Y give "-X,Y,".
                foreach (var t in viewdanhba.ChucVu.Split(';'))
                {

                    // Skips the empty piece that a trailing ';' leaves after Split.
                    if(t!=null && t!="")
                    {
                        var arrChuVu = t.Split('#');
                        var cv = dscv.FirstOrDefault(o => o.Id == Convert.ToInt32(arrChuVu[0]));
                        if (cv != null)
                        {
                            tencv += cv.MaChucVu + ",";
                        }

                    }

                }
                // Drops the last character. When any code matched, that is the trailing comma,
                // giving "-X,Y". When none matched, the lone "-" itself is removed, leaving an
                // empty suffix.
                tencv = tencv.Substring(0, tencv.Length - 1);
                U.TenTaiKhoan += tencv;
                ListUsers.Add(U);
            }
            

            // Both text and value are the department name, because bindReport matches the selected
            // name as text inside DonViSoanThao.
            rcbPhongXuLy.DataSource = db.DM_PhongBans;
            rcbPhongXuLy.DataTextField = "TenPhongBan";
            rcbPhongXuLy.DataValueField = "TenPhongBan";
            rcbPhongXuLy.DataBind();
            rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));
            // bindReport reads the selected year as text, where "Tất cả" means every year.
            XuLy.bindYear(rcbYear);
        }
        /// <summary>
        /// Reads each filter control, treating blank text or value "0" as filter off, then runs one
        /// query, fills the typed table and renders the report.
        /// </summary>
        private void bindReport()
        {
            // Uses the first table of a new typed dataset, so its columns match the ones the RDLC
            // report reads under the name DataSet1.
            DataTable data = new DataSetVanBanDiCYDARIO().Tables[0];
            string searchS = null;
            if (txtTrichYeu.Text != null && txtTrichYeu.Text.Length > 0)
            {
                searchS = txtTrichYeu.Text;
            }

            var ldphongban = db.DanhBas.Select(d => new { maDanhba = d.MaDanhBa, pb = d.PhongBan });
            // Maps the current user's group names to internal role keys. Unknown groups are
            // ignored, and two different group names both map to truongphong.
            List<string> gr = new clsSession().getGroupsByUserName(Page.User.Identity.Name).Select(o => o.Name).ToList();
            List<string> listGroup = new List<string>();
            foreach (var item in gr)
            {
                switch (item)
                {
                    case "Chuyên viên": listGroup.Add("chuyenvien"); break;
                    case "Đơn vị trực thuộc": listGroup.Add("donvi"); break;
                    case "Văn thư": listGroup.Add("vanthu"); break;
                    case "Tổng hợp": listGroup.Add("tonghop"); break;
                    case "CVP": listGroup.Add("chanhvanphong"); break;
                    case "Lãnh đạo": listGroup.Add("lanhdao"); break;
                    case "Phó trưởng phòng": listGroup.Add("truongphong"); break;
                    case "LDP": listGroup.Add("truongphong"); break;
                    default: break;
                }
            }

            // Holders of the vanthu or lanhdao role see every matching document; others see only
            // documents they created or appear in.
            bool viewALl = false;
           if(listGroup.Where(o=>o.Equals("vanthu") || o.Equals("lanhdao")).Count()>0)
            {
                viewALl = true;
            }
            clsExportFilterVBDen eFilter = new clsExportFilterVBDen();
            // "Tất cả" maps to Year 0, which the query treats as any year. Any other text must be
            // numeric, or Convert.ToInt32 throws.
            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                eFilter.Year =0;
            }
            else
            {
                eFilter.Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }
            string SoVBDi = "";
            if (txtSoVanBanDen.Text != null && txtSoVanBanDen.Text != "")
            {
                try
                {
                    SoVBDi = txtSoVanBanDen.Text;
                }
                catch (Exception ex)
                {
                    txtSoVanBanDen.Text = "";

                }
            }

            string NguoiKy = "";
            if (txtNguoiKy.Text != null && txtNguoiKy.Text != "")
            {
                eFilter.NguoiKy = txtNguoiKy.Text;
                NguoiKy = txtNguoiKy.Text;
            }
            string phongbanhanh = "";
            if (rcbPhongXuLy.SelectedValue != null && rcbPhongXuLy.SelectedValue != "0")
            {
                eFilter.PhongXuLy = rcbPhongXuLy.SelectedValue;
                phongbanhanh = rcbPhongXuLy.SelectedItem.Text;
            }
            int TrangThai = 0;
            if (rcbThongKeTheo.SelectedValue != null && rcbThongKeTheo.SelectedValue != "0")
            {
                TrangThai = eFilter.TrangThai = Convert.ToInt16(rcbThongKeTheo.SelectedValue);
            }
            int loaivb = 0;
            if (rcbLoaiVanBan.SelectedValue != null && rcbLoaiVanBan.SelectedValue != "0")
            {
                loaivb = eFilter.LoaiVB = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            }
            if (rdpTuNgay.SelectedDate.HasValue)
            {
                eFilter.TuNgay = rdpTuNgay.SelectedDate;
            }
            if (rdpDenNgay.SelectedDate.HasValue)
            {
                eFilter.DenNgay = rdpDenNgay.SelectedDate;
            }

            string searchSTraLai = null;
            if (txtTraLoiCongVan.Text != null && txtTraLoiCongVan.Text.Length > 0)
            {
                searchSTraLai = txtTraLoiCongVan.Text;
            }
            string tralaiS = "";
            // The reply-to text is resolved to the first visible incoming document whose number,
            // registered number or summary contains it. That document's Id plus ';' becomes the
            // token searched in TraLoiCongVan: Id 42 gives "42;". If nothing matches, tralaiS
            // stays empty and this condition is dropped.
            if (searchSTraLai != null)
            {
                var tralai = db.VanBanDen_nqts.FirstOrDefault(vbd => vbd.TrangThaiHienThi == 1 && searchSTraLai != null &&
                                                (vbd.SoVanBanDen.ToString().Contains(searchSTraLai) || vbd.SoGhiSo.Contains(searchSTraLai) || vbd.TrichYeu.Contains(searchSTraLai)));
                if (tralai != null)
                {
                    tralaiS = tralai.Id + ";";
                }
            }
            // Each (value empty || ...) pair switches a filter off when its control was left
            // blank, and the five listed TrangThai codes are always excluded. The date bounds
            // compare only the date part of NgayVanBan, so documents without it drop out once
            // either bound is set. Without viewALl, the user name must equal NguoiTao or be a
            // whole entry in one of four ';'-separated handler lists. The entry is checked at the
            // start or between semicolons, so "an" does not match "tran".
            var lVanBanDi = db.VanBanDi_nqts.Where(vbd => vbd.TrangThaiHienThi==1 &&
                                                              (eFilter.Year == 0 || vbd.Nam == eFilter.Year)
                                                              && (vbd.TrangThai != 99 && vbd.TrangThai != 5 && vbd.TrangThai != 3 && vbd.TrangThai != 9 && vbd.TrangThai != 8)
                                                              && (SoVBDi == "" || vbd.SoVanBanDi.ToString().Contains(SoVBDi))
                                                              && (NguoiKy == "" || vbd.NguoiKy.Equals(NguoiKy))
                                                              && (TrangThai == 0 || vbd.TrangThai == TrangThai)
                                                              && (loaivb == 0 || vbd.LoaiVanBanId == loaivb)
                                                              && (phongbanhanh == "" || vbd.DonViSoanThao.Contains(phongbanhanh))
                                                              && (rdpTuNgay.SelectedDate == null || (vbd.NgayVanBan.HasValue && vbd.NgayVanBan.Value.Date >= rdpTuNgay.SelectedDate))
                                                              && (rdpDenNgay.SelectedDate == null || (vbd.NgayVanBan.HasValue && vbd.NgayVanBan.Value.Date <= rdpDenNgay.SelectedDate))
                                                              && (viewALl || vbd.NguoiTao == Page.User.Identity.Name || vbd.DanhSachNguoiChuaXuLy.StartsWith(Page.User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + Page.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.StartsWith(Page.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + Page.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.StartsWith(Page.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + Page.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.StartsWith(Page.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + Page.User.Identity.Name + ";"))
                                                              && (searchS == null || (searchS != null && (vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS))))
                                                              && (tralaiS == "" || vbd.TraLoiCongVan.Contains(tralaiS))                                                           
                                                              )
                                                     .OrderBy(vbd => vbd.NgayChuyen);
                                                             DataRow newRow;
                                                              // Projects only the columns the report uses and adds
                                                              // one table row per document, in NgayChuyen order.
                                                              foreach (var item in lVanBanDi.Select(vbd => new { vbd.Id, vbd.SoGhiSo, vbd.SoVanBanDi, vbd.DonViSoanThao, vbd.NgayChuyen, vbd.NgayVanBan, vbd.TrichYeu, vbd.SoBan, vbd.KyNhan, vbd.DonViNhanHoSo, vbd.GhiChu, vbd.ToList }))
            {
                newRow = data.NewRow();
                newRow["SoKyHieuVB"] = item.SoGhiSo;
                if (item.NgayVanBan.HasValue)
                {
                    newRow["NgayThangVB"] = item.NgayVanBan.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    newRow["NgayThangVB"] = "";
                }
                newRow["TenLoaiVaTrichYeu"] = item.TrichYeu;
                newRow["NguoiKy"] = item.KyNhan;
                newRow["DonViHoacNguoiNhanBanLuu"] = "";
                newRow["SoBan"] = item.SoBan.ToString();
                newRow["GhiChu"] = item.GhiChu;
                // Recipients start from DonViNhanHoSo, then each OrganName from the JSON in ToList
                // is appended, followed by "; ". With DonViNhanHoSo empty and organs B and C, this
                // gives "B; C; ".
                var noinhanvb = item.DonViNhanHoSo;
                if (item.ToList != null)
                {
                    var tolist = (new JavaScriptSerializer()).Deserialize<List<To>>(item.ToList);
                    foreach (var to in tolist)
                    {
                        noinhanvb += to.OrganName+"; ";
                    }
                }
              
                newRow["NoiNhanVB"] = noinhanvb;
                data.Rows.Add(newRow);
            }
            // Resets the viewer before setting the path and source, so definitions and sources
            // from an earlier render do not carry over. The source name must be DataSet1 to match
            // the report definition.
            rpvMain.Reset();
            this.rpvMain.LocalReport.ReportPath = "VBDi/rptTongHopVBdiCYDARIO.rdlc";
            this.rpvMain.LocalReport.DataSources.Clear();
            ReportDataSource reportDataSource = new ReportDataSource();
            reportDataSource.Name = "DataSet1";
            reportDataSource.Value = data;
            rpvMain.LocalReport.DataSources.Add(reportDataSource);
            List<ReportParameter> parameters = new List<ReportParameter>();
            DateTime _exportDate = DateTime.Now;
            string tungay = "";
            string denngay = "";
            // With no dates picked, the shown range falls back to a fixed start date and today's
            // date.
            if (eFilter.TuNgay.HasValue)
            {
                tungay = eFilter.TuNgay.Value.ToString("dd/MM/yyyy");
            }
            else
            {
                tungay = "1/1/1990";
            }
            if (eFilter.DenNgay.HasValue)
            {
                denngay = eFilter.DenNgay.Value.ToString("dd/MM/yyyy");
            }
            else
            {
                denngay = DateTime.Now.Date.ToString("dd/MM/yyyy");
            }
            // When neither date is picked but a year is chosen, the range becomes that whole year.
            // Year Y gives 01/01/Y to 31/12/Y, the end being the next 1 January minus one day.
            if (!eFilter.TuNgay.HasValue)
            {

                if (!eFilter.DenNgay.HasValue)
                {
                    if (eFilter.Year != 0)
                    {
                        tungay = new DateTime(eFilter.Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(eFilter.Year + 1, 1, 1).AddDays(-1).ToString("dd/MM/yyyy");
                    }
                }
            }
            // Passed with visible set to false, so the viewer shows no prompt for them. These
            // strings only label the report; the rows are already filtered.
            parameters.Add(new ReportParameter("TuNgay", tungay, false));
            parameters.Add(new ReportParameter("DenNgay", denngay, false));
            rpvMain.LocalReport.SetParameters(parameters);
           
            this.rpvMain.DataBind();
        }
    }
}
