/*
 * Lists the internal documents that arrived within a chosen date range, with processing status for
 * the signed-in user, in a Telerik grid that can be exported to Excel. Page_Load opens the data
 * context and, on the first request only, presets the range to the last 30 days. When the grid
 * asks for data, the user's group names are mapped to role keys, and either bindLanhDao or
 * bindTruongPhong builds clsThongKeXuLy rows into RadGrid1.DataSource; a user with neither role
 * gets no data source. PreRender repeats the same mapping to relabel the headers for users who are
 * not leaders.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Linq;
using VOfficeProject.Old_App_Code;
using System.Net.Mail;
using System.Security.Principal;

namespace VOfficeProject.VBNoiBo
{
    public partial class ThongKeXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Created fresh on every request in Page_Load; both bind methods query through it, so it
        /// must be set before the grid requests data.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Defaults are applied only on the first request so that dates the user picks survive
            // postbacks; for example, on 15 March the range starts as 14 February to 15 March, and
            // both bind methods need both pickers to hold a date.
            if (!IsPostBack)
            {
                var now = DateTime.Now.Date;
                rdpTuNgay.SelectedDate = now.AddDays(-30);
                rdpDenNgay.SelectedDate = now;
            }

        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            clsSession s = new clsSession();
            List<Group> list = s.getGroupsByUserName(Page.User.Identity.Name);
            List<string> userGroups = new List<string>();
            foreach (Group g in list)
            {
                // Group names not listed here add nothing, and both "Phó trưởng phòng" and "LDP"
                // map to the same "truongphong" key.
                switch (g.Name)
                {
                    case "Chuyên viên":
                        userGroups.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        userGroups.Add("donvi");
                        break;
                    case "Văn thư":
                        userGroups.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        userGroups.Add("tonghop");
                        break;
                    case "CVP":
                        userGroups.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        userGroups.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        userGroups.Add("truongphong");
                        break;
                }
            }
            // The leader role wins: a user in both "Lãnh đạo" and "LDP" gets the bindLanhDao query
            // and never the department-head one.
            if (userGroups.Where(o => o == "lanhdao").Count() > 0)
            {
                bindLanhDao();
            }
            else if (userGroups.Where(o => o == "truongphong").Count() > 0)
            {
                bindTruongPhong();
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            clsSession s = new clsSession();
            List<Group> list = s.getGroupsByUserName(Page.User.Identity.Name);
            List<string> userGroups = new List<string>();
            foreach (Group g in list)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        userGroups.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        userGroups.Add("donvi");
                        break;
                    case "Văn thư":
                        userGroups.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        userGroups.Add("tonghop");
                        break;
                    case "CVP":
                        userGroups.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        userGroups.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        userGroups.Add("truongphong");
                        break;
                }
            }
            // Uses the same role test as RadGrid1_NeedDataSource, so the relabelled headers appear
            // exactly when the department-head rows were bound; it reads the first header item of
            // the master table.
            if (userGroups.Where(o => o == "lanhdao").Count() == 0)
            {
                GridHeaderItem h = (GridHeaderItem)RadGrid1.MasterTableView.GetItems(GridItemType.Header)[0];
                h["PhongBanChuTri"].Text = "Xử lý chính";
                h["YKienDaXL"].Text = "Ý kiên đã XL của chuyên viên";
                h["NgayHoanThanhDaXL"].Text = "Ngày hoàn thành XL của chuyên viên";
                h["YKienDangXL"].Text = "Ý kiên đang XL của chuyên viên";
                h["NgayHoanThanhDangXL"].Text = "Ngày hoàn thành đang XL của chuyên viên";
            }
        }

        private void bindTruongPhong()
        {
            // Both bind methods compare on the date part of NgayDen and include both ends of the
            // range.
            DateTime tungay = rdpTuNgay.SelectedDate.Value;
            DateTime dengay = rdpDenNgay.SelectedDate.Value;
            // A row is included when the user name appears as a whole entry in any of the four
            // handler lists, so each entry in those lists must end with ';'.
            var data = db.VanBanNoiBo_nqts
                                .Where(vbd => vbd.NgayDen.Value.Date >= tungay
                                && vbd.NgayDen.Value.Date <= dengay
                                && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";")
                                        || vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";"))
                                )
                                .Select(vbd => new
                                {
                                    vbd.Id,
                                    vbd.SoGhiSo,
                                    vbd.NgayDen,
                                    vbd.HanXuLy,
                                    vbd.NguoiChuTri,
                                    vbd.TrichYeu,
                                    vbd.DanhSachNguoiDaXuLy,
                                    vbd.LuongXuLy
                                })
                                .OrderBy(o => o.NgayDen);
            var lstResult = new List<clsThongKeXuLy>();
            // The row number restarts at 1 on every bind and follows the NgayDen ordering of the
            // query.
            int stt = 0;
            foreach (var o in data)
            {
                clsThongKeXuLy vbI = new clsThongKeXuLy();
                vbI.SoVB = o.SoGhiSo;
                vbI.STT = ++stt;
                vbI.NgayGiao = o.NgayDen.Value.ToString("dd/MM/yyyy");
                vbI.TrichYeu = o.TrichYeu;
                // Any failure while parsing the flow or reading a node leaves the handler and
                // opinion columns empty, but the row is still added.
                try
                {
                    // The first flow node whose NodeID contains the user name as a substring is
                    // taken as the user's own node.
                    List<clsLuongXuLy> lstLuong = XuLy.Convert_LuongXuLy_toList(o.LuongXuLy);
                    var luong = lstLuong.FirstOrDefault(o1 => o1.NodeID.Contains(this.User.Identity.Name));
                    if (luong != null)
                    {
                        // Among that node's direct children, a node marked ";xlc;" in either
                        // RoleID or Roles is the main handler, and only the first such node is
                        // used.
                        var xlc = lstLuong.Where(o1 => o1.ParentNode == luong.NodeID && (o1.RoleID == ";xlc;" || o1.Roles == ";xlc;"));
                        if (xlc.Count() > 0)
                        {
                            var xl = xlc.FirstOrDefault();
                            vbI.PhongBanChuTri = xl.Title;
                            // The semicolons are stripped from the node ID to get the handler
                            // code, then matched as "code;" in the done list; for example, NodeID
                            // ";abc;" becomes "abc", and a list "x;abc;" contains "abc;", so the
                            // opinion goes to the done columns; otherwise it goes to the
                            // in-progress columns.
                            string nodeId = xl.NodeID.Replace(";", "");
                            if (o.DanhSachNguoiDaXuLy != null && o.DanhSachNguoiDaXuLy.Contains(nodeId + ";"))
                            {
                                vbI.YKienDaXL = xl.DaChoYKien;
                                vbI.NgayHoanThanhDaXL = xl.ThoiGianChoYKien;
                            }
                            else
                            {
                                vbI.YKienDangXL = xl.DaChoYKien;
                                vbI.NgayHoanThanhDangXL = xl.ThoiGianChoYKien;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                // The deadline is optional, and with none the column stays empty.
                if (o.HanXuLy != null)
                {
                    vbI.ThoiHanXuLy = o.HanXuLy.Value.ToString("dd/MM/yyyy");
                }
                lstResult.Add(vbI);
            }
            this.RadGrid1.DataSource = lstResult;
        }

        private void bindLanhDao()
        {
            DateTime tungay = rdpTuNgay.SelectedDate.Value;
            DateTime dengay = rdpDenNgay.SelectedDate.Value;
            // The responsible-person field is matched either as the bare user name or wrapped in
            // semicolons, and no other form matches.
            var data = db.VanBanNoiBo_nqts
                                .Where(vbd => vbd.NgayDen.Value.Date >= tungay
                                && vbd.NgayDen.Value.Date <= dengay
                                && (vbd.NguoiPhuTrach == User.Identity.Name
                                        || vbd.NguoiPhuTrach == ";" + User.Identity.Name + ";")
                                )
                                .Select(vbd => new
                                {
                                    vbd.Id,
                                    vbd.SoGhiSo,
                                    vbd.NgayDen,
                                    vbd.HanXuLy,
                                    vbd.NguoiChuTri,
                                    vbd.TrichYeu,
                                    vbd.DanhSachNguoiDaXuLy,
                                    vbd.LuongXuLy
                                })
                                .OrderBy(o => o.NgayDen);
            var lstResult = new List<clsThongKeXuLy>();
            int stt = 0;
            foreach (var o in data)
            {
                clsThongKeXuLy vbI = new clsThongKeXuLy();
                vbI.SoVB = o.SoGhiSo;
                vbI.STT = ++stt;
                vbI.NgayGiao = o.NgayDen.Value.ToString("dd/MM/yyyy");
                vbI.TrichYeu = o.TrichYeu;
                // A chair value longer than three characters is treated as a directory code and
                // resolved to its department; shorter or null values are shown unchanged.
                if (o.NguoiChuTri != null && o.NguoiChuTri.Length > 3)
                {

                    try
                    {
                        // If no entry matches, .PhongBan throws, and the catch leaves the row
                        // without a department or opinion.
                        var phongban = db.DanhBas.FirstOrDefault(o1 => o1.MaDanhBa == o.NguoiChuTri).PhongBan;
                        // Only the text between the first and second '#' is kept, and semicolons
                        // are then removed; for example, "x#Name;" becomes "Name".
                        if (phongban.Contains("#"))
                        {
                            phongban = phongban.Split('#')[1];
                        }
                        phongban = phongban.Replace(";", "");

                        vbI.PhongBanChuTri = phongban;

                        // The opinion shown is the chair's. Whether it counts as done depends on
                        // the chair appearing in DanhSachNguoiDaXuLy.
                        clsLuongXuLy luong = XuLy.Convert_LuongXuLy_toList(o.LuongXuLy).FirstOrDefault(o1 => o1.NodeID.Contains(o.NguoiChuTri));
                        if (o.DanhSachNguoiDaXuLy != null && o.DanhSachNguoiDaXuLy.Contains(o.NguoiChuTri + ";"))
                        {
                            // When the chair is in the done list but has no flow node, all four
                            // opinion columns stay empty.
                            if (luong != null)
                            {
                                vbI.YKienDaXL = luong.DaChoYKien;
                                vbI.NgayHoanThanhDaXL = luong.ThoiGianChoYKien;
                            }
                        }
                        else if (luong != null)
                        {
                            vbI.YKienDangXL = luong.DaChoYKien;
                            vbI.NgayHoanThanhDangXL = luong.ThoiGianChoYKien;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    // Copies the raw value, which may be null, into the department column.
                    vbI.PhongBanChuTri = o.NguoiChuTri;
                }
                if (o.HanXuLy != null)
                {
                    vbI.ThoiHanXuLy = o.HanXuLy.Value.ToString("dd/MM/yyyy");
                }

                lstResult.Add(vbI);
            }
            this.RadGrid1.DataSource = lstResult;
        }

        /// <summary>
        /// Exceptions during export are discarded, so a failed export leaves the page without any
        /// message.
        /// </summary>
        protected void btnXuatExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // ConfigureExport supplies the file name; with IgnorePaging, every bound row is
                // exported rather than only the current page.
                ConfigureExport();
                RadGrid1.BorderStyle = BorderStyle.Solid;
                this.RadGrid1.ExportSettings.IgnorePaging = true;
                this.RadGrid1.ExportSettings.ExportOnlyData = true;
                this.RadGrid1.ExportSettings.OpenInNewWindow = true;
                RadGrid1.MasterTableView.ExportToExcel();
            }
            catch (Exception ex)
            { }
        }

        protected void btnHienThi_Click(object sender, EventArgs e)
        {
            // Rebind raises RadGrid1_NeedDataSource again, which rereads the current picker dates
            // and the user's groups.
            this.RadGrid1.Rebind();
        }

        /// <summary>
        /// Sets the export options, including the workbook file name, so it must run before
        /// ExportToExcel.
        /// </summary>
        public void ConfigureExport()
        {
            RadGrid1.ExportSettings.ExportOnlyData = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.FileName = "ThongKe_TinhHinhXuLyVanBanNoiBo";
            RadGrid1.ExportSettings.IgnorePaging = true;
        }
    }
}
