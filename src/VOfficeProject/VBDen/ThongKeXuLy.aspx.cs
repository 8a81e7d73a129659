/*
 * Builds a grid of incoming documents received within a chosen date range, showing for each one
 * the handling unit, opinions and completion dates taken from its processing workflow. Page_Load
 * sets a default 30-day range, and the grid's NeedDataSource handler maps the signed-in user's
 * groups to role keys. It then calls bindLanhDao for leaders or bindTruongPhong for department
 * heads; each queries the data context in db and fills a list of clsThongKeXuLy rows. PreRender
 * repeats the role mapping to retitle columns for non-leaders, and the export button sends the
 * same grid data to Excel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
namespace VOfficeProject.VBDen
{
    public partial class ThongKeXuLy : System.Web.UI.Page
    {

        /// <summary>
        /// Created anew in Page_Load on every request and read by both bind methods, so it must
        /// exist before the grid asks for data.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Date only, so the range runs from midnight 30 days ago through today; both ends
                // are compared inclusively against the arrival date's Date part.
                DateTime now = DateTime.Now.Date;
                rdpTuNgay.SelectedDate = now.AddDays(-30);
                rdpDenNgay.SelectedDate = now;
            }
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Either picker can be cleared by the user; an empty list keeps the grid rendering
            // rather than reading Value on a null date below.
            if (!rdpTuNgay.SelectedDate.HasValue || !rdpDenNgay.SelectedDate.HasValue)
            {
                RadGrid1.DataSource = new List<clsThongKeXuLy>();
                return;
            }
            clsSession session = new clsSession();
            var DsNhom = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lstRole = new List<string>();
            // A user can belong to several groups, so lstRole may hold several keys, including
            // "truongphong" twice for someone in both of the last two groups.
            foreach (var nhom in DsNhom)
            {
                switch (nhom.Name)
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
                        lstRole.Add("truongphong");
                        break;
                    case "LDP":
                        lstRole.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
           
            // Leader takes precedence: a user who is both leader and department head sees the
            // leader view; a user in neither role gets no data source assigned here.
            if (lstRole.Where(o => o == "lanhdao").Count() > 0)
            {
                bindLanhDao();
            }
            else if (lstRole.Where(o => o == "truongphong").Count() > 0)
            {
                bindTruongPhong();
            }
        }
        void bindTruongPhong()
        {
            var tungay = rdpTuNgay.SelectedDate.Value;
            var dengay = rdpDenNgay.SelectedDate.Value;
            // A document qualifies when the user's name followed by ";" appears in any of the four
            // handler lists (not yet, in progress, done, or declined), e.g. "abc;" inside
            // "xyz;abc;".
            var qVB = (from vbd in db.VanBanDen_nqts
                       where (vbd.NgayDen.Value.Date >= tungay && vbd.NgayDen.Value.Date <= dengay)
                                 && (vbd.DanhSachNguoiChuaXuLy.Contains(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
                       select new { vbd.Id, vbd.SoGhiSo, vbd.NgayDen, vbd.HanXuLy, vbd.NguoiChuTri, vbd.TrichYeu, vbd.DanhSachNguoiDaXuLy, vbd.LuongXuLy }).OrderBy(o => o.NgayDen);
            var lstVB = new List<clsThongKeXuLy>();
            var stt = 0;
            // STT numbers the rows 1, 2, 3 in arrival-date order, independent of the document Id.
            for (var i = 0; i < qVB.Count(); i++)
            {
                var item = qVB.ToList()[i];
                clsThongKeXuLy v_item = new clsThongKeXuLy();
                v_item.SoVB = item.SoGhiSo;


                v_item.STT = ++stt;
                v_item.NgayGiao = item.NgayDen.Value.ToString("dd/MM/yyyy");
                v_item.TrichYeu = item.TrichYeu;
                try
                {
                    // The workflow is parsed into nodes; the user's own node is the first whose
                    // NodeID contains the user name, a substring test rather than an exact NodeID
                    // comparison.
                    var urs = XuLy.Convert_LuongXuLy_toList(item.LuongXuLy);
                    var luong = urs.FirstOrDefault(o => o.NodeID.Contains(User.Identity.Name));
                    if (luong != null)
                    {
                        // Among that node's direct children, only those marked ";xlc;" in RoleID
                        // or Roles count as the main handler; if several exist, the first one is
                        // shown.
                        var childrens = urs.Where(o => o.ParentNode == luong.NodeID && (o.RoleID == ";xlc;" || o.Roles == ";xlc;"));
                        if (childrens.Count() > 0)
                        {
                            var children = childrens.FirstOrDefault();
                            v_item.PhongBanChuTri = children.Title;
                            // NodeID is stored wrapped in semicolons, e.g. ";abc;" becomes "abc",
                            // which is then looked up as "abc;" in the done list to choose the
                            // done or in-progress columns.
                            var user = children.NodeID.Replace(";", "");
                            if (item.DanhSachNguoiDaXuLy != null && item.DanhSachNguoiDaXuLy.Contains(user + ";"))
                            {
                                v_item.YKienDaXL = children.DaChoYKien;
                                v_item.NgayHoanThanhDaXL = children.ThoiGianChoYKien;
                            }
                            else
                            {
                                v_item.YKienDangXL = children.DaChoYKien;
                                v_item.NgayHoanThanhDangXL = children.ThoiGianChoYKien;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                if (item.HanXuLy != null)
                {
                    v_item.ThoiHanXuLy = item.HanXuLy.Value.ToString("dd/MM/yyyy");
                }
                lstVB.Add(v_item);
            }
            RadGrid1.DataSource = lstVB;
        }
        void bindLanhDao()
        {
            var tungay = rdpTuNgay.SelectedDate.Value;
            var dengay = rdpDenNgay.SelectedDate.Value;
            // Only documents whose person in charge is exactly the user, either bare or wrapped as
            // ";name;", are listed for leaders.
            var qVB = (from vbd in db.VanBanDen_nqts
                       where vbd.NgayDen.Value.Date >= tungay && vbd.NgayDen.Value.Date <= dengay && (vbd.NguoiPhuTrach == User.Identity.Name || vbd.NguoiPhuTrach == ";" + User.Identity.Name + ";")
                       select new { vbd.Id, vbd.SoGhiSo, vbd.NgayDen, vbd.HanXuLy, vbd.NguoiChuTri, vbd.TrichYeu, vbd.DanhSachNguoiDaXuLy, vbd.LuongXuLy }).OrderBy(o => o.NgayDen);
            var lstVB = new List<clsThongKeXuLy>();
            var stt = 0;
            for (var i = 0; i < qVB.Count(); i++)
            {
                var item = qVB.ToList()[i];
                clsThongKeXuLy v_item = new clsThongKeXuLy();
                v_item.SoVB = item.SoGhiSo;


                v_item.STT = ++stt;
                v_item.NgayGiao = item.NgayDen.Value.ToString("dd/MM/yyyy");
                v_item.TrichYeu = item.TrichYeu;
                // Values of three characters or fewer, including null, skip the directory lookup
                // and are shown as they are.
                if (item.NguoiChuTri != null && item.NguoiChuTri.Length > 3)
                {
                    try
                    {
                        // Directory codes may be stored bare or wrapped in semicolons, so both
                        // forms are matched against NguoiChuTri.
                        var macd = db.DanhBas.FirstOrDefault(o => (o.MaDanhBa == item.NguoiChuTri || ";" + o.MaDanhBa + ";" == item.NguoiChuTri));
                        if (macd != null && macd.PhongBan != null && macd.PhongBan.Contains("#"))
                        {
                            // The department is the part after the first "#", with semicolons
                            // removed, e.g. "x#;PB1;" gives "PB1"; without a "#" the raw code is
                            // displayed instead.
                            var phongBan = macd.PhongBan.Split('#')[1];
                            phongBan = phongBan.Replace(";", "");
                            v_item.PhongBanChuTri = phongBan;
                        }
                        else
                        {
                            v_item.PhongBanChuTri = item.NguoiChuTri;
                        }
                        // The workflow node for the main handler is found by substring match on
                        // NguoiChuTri; if none matches, the opinion and date columns stay empty.
                        var luong = XuLy.Convert_LuongXuLy_toList(item.LuongXuLy).FirstOrDefault(o => o.NodeID.Contains(item.NguoiChuTri));
                        // Membership in the done list decides whether the node's opinion and time
                        // fill the done or the in-progress columns.
                        if (item.DanhSachNguoiDaXuLy != null && item.DanhSachNguoiDaXuLy.Contains(item.NguoiChuTri + ";"))
                        {
                            if (luong != null)
                            {
                                v_item.YKienDaXL = luong.DaChoYKien;
                                v_item.NgayHoanThanhDaXL = luong.ThoiGianChoYKien;
                            }
                        }
                        else
                        {
                            if (luong != null)
                            {
                                v_item.YKienDangXL = luong.DaChoYKien;
                                v_item.NgayHoanThanhDangXL = luong.ThoiGianChoYKien;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    
                }else
                {
                    v_item.PhongBanChuTri = item.NguoiChuTri;
                }
                
                if (item.HanXuLy != null)
                {
                    v_item.ThoiHanXuLy = item.HanXuLy.Value.ToString("dd/MM/yyyy");
                }
                lstVB.Add(v_item);
            }
            RadGrid1.DataSource = lstVB;
        }

        protected void btnXuatExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // ConfigureExport sets the file name; the lines after repeat some of its settings
                // and add a solid border before the export is written.
                ConfigureExport();
                RadGrid1.BorderStyle = BorderStyle.Solid;
                RadGrid1.ExportSettings.ExportOnlyData = true;
                // IgnorePaging makes the export include every row, not just the current page.
                RadGrid1.ExportSettings.IgnorePaging = true;
                RadGrid1.ExportSettings.OpenInNewWindow = true;
                RadGrid1.MasterTableView.ExportToExcel();
            }
            catch (Exception)
            {


            }
        }
        /// <summary>
        /// Runs on every render, so the header text is reapplied after each postback and rebind.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            clsSession session = new clsSession();
            var DsNhom = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> lstRole = new List<string>();
            foreach (var nhom in DsNhom)
            {
                switch (nhom.Name)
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
                        lstRole.Add("truongphong");
                        break;
                    case "LDP":
                        lstRole.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            // Leaders keep the header captions from the markup; everyone else sees captions
            // describing the specialist's handling, since their rows come from the ";xlc;" child
            // node.
            if (lstRole.Where(o => o == "lanhdao").Count() == 0)
            {
                // Assumes a header row exists and that the columns use these unique names; a
                // missing column name makes the indexer fail.
                var master = RadGrid1.MasterTableView.GetItems(GridItemType.Header)[0] as GridHeaderItem;
                master["PhongBanChuTri"].Text = "Xử lý chính";
                master["YKienDaXL"].Text = "Ý kiên đã XL của chuyên viên";
                master["NgayHoanThanhDaXL"].Text = "Ngày hoàn thành XL của chuyên viên";
                master["YKienDangXL"].Text = "Ý kiên đang XL của chuyên viên";
                master["NgayHoanThanhDangXL"].Text = "Ngày hoàn thành đang XL của chuyên viên";
            }

        }
        protected void btnHienThi_Click(object sender, EventArgs e)
        {
            // Rebind raises NeedDataSource, which reads the current picker dates and reruns the
            // role-based query.
            RadGrid1.Rebind();
        }
        public void ConfigureExport()
        {
            RadGrid1.ExportSettings.ExportOnlyData = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            // Telerik adds the file extension for the Excel format to this name.
            RadGrid1.ExportSettings.FileName = "ThongKe_TinhHinhXuLyVanBan";
            RadGrid1.ExportSettings.IgnorePaging = true;
        }
    }
}
