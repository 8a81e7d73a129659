/*
 * Lists incoming documents whose arrival date falls in a chosen range, in a Telerik grid that can
 * be exported to Excel. Page_Load creates a data context on every request, and on the first load
 * it sets the range to the last 30 days. The grid's NeedDataSource handler turns the user's groups
 * into role keys. Only users with the leader or clerk key get data: bindLanhDao queries the
 * records and builds numbered rows, with names looked up in the directory. The show button rebinds
 * the grid, and the export button sets export options and then exports every page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class ThongKeDaPhe : System.Web.UI.Page
    {
        /// <summary>
        /// A new context is made in each Page_Load, so every handler that runs later in the same
        /// request shares it.
        /// </summary>
        DataClassesDataContext db = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            if (!IsPostBack)
            {
                var ngayhienthi = DateTime.Now.Date;
                // The start date is today minus 30 days, so the default range covers 31 calendar
                // days with both ends included.
                rdpTuNgay.SelectedDate = ngayhienthi.AddDays(-30);
                rdpDenNgay.SelectedDate = ngayhienthi;
            }
        }

        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            clsSession session = new clsSession();
            List<Group> gr = session.getGroupsByUserName(Page.User.Identity.Name);
            // A user in several groups gets several keys. Groups that are not listed add nothing,
            // and both deputy-head names map to the same key.
            List<string> lstRole = new List<string>();

            foreach (Group item in gr)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        lstRole.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lstRole.Add("donvi");
                        break;
                    case "Văn thư":
                        lstRole.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lstRole.Add("tonghop");
                        break;
                    case "CVP":
                        lstRole.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lstRole.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        lstRole.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }

            // A leader whose directory ChucVu contains the marker sees every record in the range.
            // Other leaders see only the records they approved. A user with neither the leader nor
            // the clerk key never gets a DataSource.
            if (lstRole.Where(o => o == "lanhdao").Count() > 0)
            {
                var currentUserInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(Page.User.Identity.Name));
                if (currentUserInfo != null && currentUserInfo.ChucVu != null && currentUserInfo.ChucVu.Contains("11#Giám đốc;"))
                {
                    bindLanhDao(true);
                }
                else
                {
                    bindLanhDao(false);
                }
            }

            // A user with both keys is bound twice. This second call passes true, so it replaces
            // the list from the first call with the unfiltered one.
            if (lstRole.Where(o => o == "vanthu").Count() > 0)
            {
                bindLanhDao(true);
            }
        }

        /// <summary>
        /// Passing true drops the approver filter, and passing false keeps only the rows whose
        /// NguoiPheDuyet matches the login name. Both date pickers must hold a value, because
        /// SelectedDate.Value is read directly. The dates are compared on their date part only, so
        /// the range includes both ends.
        /// </summary>
        private void bindLanhDao(bool isVanThu = false)
        {
            var tungay = rdpTuNgay.SelectedDate.Value;
            var dengay = rdpDenNgay.SelectedDate.Value;
            var query = db.VanBanDen_nqts.Where(vbd => vbd.NgayDen.Value.Date >= tungay && vbd.NgayDen.Value.Date <= dengay && (isVanThu == true || vbd.NguoiPheDuyet == Page.User.Identity.Name)).Select(vbd => new { vbd.Id, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NgayVanBan, vbd.NgayDen, vbd.HanXuLy, vbd.NoiGui, vbd.NguoiChuTri, vbd.NguoiPheDuyet, vbd.NguoiPhuTrach, vbd.TrichYeu, vbd.GhiChu }).OrderBy(o => o.NgayDen);

            List<clsThongKeDaPhe> lstThongKe = new List<clsThongKeDaPhe>();
            int cout = 0;
            foreach (var item in query)
            {
                clsThongKeDaPhe tk = new clsThongKeDaPhe();
                tk.SoVBDen = item.SoVanBanDen;
                tk.SoVB = item.SoGhiSo;
                // Rows are numbered from 1 in NgayDen order, so the third row gets STT 3.
                tk.STT = ++cout;
                tk.NgayGiao = item.NgayDen.Value.ToString("dd/MM/yyyy");
                tk.NgayVanBan = item.NgayVanBan.HasValue ? item.NgayVanBan.Value.ToString("dd/MM/yyyy") : null;
                tk.TrichYeu = item.TrichYeu;
                tk.YKienNguoiPhe = item.GhiChu;
                tk.NoiGui = item.NoiGui;

                // Each name is a separate directory query for each row. If any lookup throws, the
                // names after it stay null, but the row is still added.
                try
                {
                    if (item.NguoiPheDuyet != null)
                    {
                        var nguoiPhe = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == item.NguoiPheDuyet);
                        if (nguoiPhe != null)
                        {
                            tk.NguoiPhe = nguoiPhe.HoVaTen;
                        }
                    }
                    if (item.NguoiPhuTrach != null)
                    {
                        var nguoiChiDao = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == item.NguoiPhuTrach);
                        if (nguoiChiDao != null)
                        {
                            tk.NguoiChiDao = nguoiChiDao.HoVaTen;
                        }
                    }
                    if (item.NguoiChuTri != null)
                    {
                        var nguoiChuTri = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == item.NguoiChuTri);
                        if (nguoiChuTri != null)
                        {
                            tk.NguoiChuTri = nguoiChuTri.HoVaTen;
                        }
                    }
                }
                catch (Exception)
                {
                }

                lstThongKe.Add(tk);
            }

            RadGrid1.DataSource = lstThongKe;
        }

        protected void btnXuatExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // ConfigureExport repeats the settings below and also sets the file name. Any
                // error during the export is swallowed.
                this.ConfigureExport();
                RadGrid1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                RadGrid1.ExportSettings.IgnorePaging = true;
                RadGrid1.ExportSettings.ExportOnlyData = true;
                RadGrid1.ExportSettings.OpenInNewWindow = true;

                RadGrid1.MasterTableView.ExportToExcel();
            }
            catch (Exception)
            {

            }
        }

        protected void btnHienThi_Click(object sender, EventArgs e)
        {
            // Rebind raises NeedDataSource again, which reads the current picker values.
            RadGrid1.Rebind();
        }

        public void ConfigureExport()
        {
            RadGrid1.ExportSettings.ExportOnlyData = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.FileName = "ThongKe_VBDaPhe";
            RadGrid1.ExportSettings.IgnorePaging = true;

        }
    }
}
