/*
 * Builds fixed menus as in-memory lists of clsMenuRow and returns the rows that match a role
 * string. The clsMenu constructor fills each list once; every row gets an Id from a counter local
 * to its list, a role tag in Quen, a label in Menu and a page in Path, and rows tagged "same" are
 * shared entries. Each get method filters one list by comparing Quen with the quyen argument using
 * ordinal string equality, and most of them also add the "same" rows unless quyen is one of the
 * roles that method excludes. Each call returns a new List, but the clsMenuRow objects in it are
 * the ones the instance holds, so changing a row's properties changes it for later calls too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Data.Linq;

/// <summary>
/// Holds one set of menu lists per instance; build it once and call the get methods, which only
/// read the lists.
/// </summary>
public class clsMenu
{
    /// <summary>
    /// Each list keeps rows in insertion order, and within a list Ids rise by one with each Add, so
    /// insertion order and Id order agree.
    /// </summary>
    List<clsMenuRow> VBDen = null;
    List<clsMenuRow> VBDi = null;
    List<clsMenuRow> VBNoiBo = null;
    List<clsMenuRow> VBTdoi = null;
    List<clsMenuRow> CongViec = null;
    List<clsMenuRow> MoRong = null;
    List<clsMenuRow> TNNB = null;

    public clsMenu()
    {
        VBDen = new List<clsMenuRow>();
        VBDi = new List<clsMenuRow>();
        VBNoiBo = new List<clsMenuRow>();
        VBTdoi = new List<clsMenuRow>();
        CongViec = new List<clsMenuRow>();
        MoRong = new List<clsMenuRow>();
        TNNB = new List<clsMenuRow>();
        // Pre-increment makes the first row's Id 1, not 0; the next three rows get 2, 3 and 4.
        int TnnbMenuId = 0;
        // This first TNNB row has an empty Path, so it carries a label with no page to open.
        TNNB.Add(new clsMenuRow(++TnnbMenuId, "same", "Tin nhắn nội bộ", ""));
        TNNB.Add(new clsMenuRow(++TnnbMenuId, "same", "Tin nhắn đã nhận", "/TNNB/TinNhanDaNhan.aspx"));
        TNNB.Add(new clsMenuRow(++TnnbMenuId, "same", "Tin nhắn đã gửi", "/TNNB/TinNhanDaGui.aspx"));
        TNNB.Add(new clsMenuRow(++TnnbMenuId, "same", "Tin nhắn nháp", "/TNNB/TinNhanNhap.aspx"));
        // Each list gets its own counter, so Ids are unique only within one list; VBDi and VBNoiBo
        // both start again at 1.
        int vbdiMenuId = 0;
        int vbnbMenuId = 0;
        // Văn bản nội bộ
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB đã gửi ", "/VBNoiBo/VBMoiNhap.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB đang xử lý  ", ""));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB chưa xử lý  ", "/VBNoiBo/VBChuaXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB đang xử lý   ", "/VBNoiBo/VBDangXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB đã xử lý  ", "/VBNoiBo/VBDaXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB không xử lý  ", "/VBNoiBo/VBKhongXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "VB đã kết thúc  ", "/VBNoiBo/VBDaKetThuc.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "lanhdao", "Tìm kiếm, thống kê   ", "/VBNoiBo/VBTongHop.aspx"));
        // The "same" rows reach every role except "lanhdao" and "donvi" through getVBNoiBoMenu.
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB đã gửi ", "/VBNoiBo/VBMoiNhap.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB đang xử lý  ", ""));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB chưa xử lý  ", "/VBNoiBo/VBChuaXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB đang xử lý   ", "/VBNoiBo/VBDangXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB đã xử lý  ", "/VBNoiBo/VBDaXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB không xử lý  ", "/VBNoiBo/VBKhongXuLy.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "VB đã kết thúc  ", "/VBNoiBo/VBDaKetThuc.aspx"));
        // The two "vanthu" rows take Ids 16 and 17, between the "same" rows, so a "vanthu" caller
        // sees them before the last "same" row, Id 18.
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "vanthu", "VB Nội bộ", "/VBNoiBo/VBNoiBo.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "vanthu", "VB ĐI ĐẢNG ỦY ", "/VBNoiBo/VBNBDang.aspx"));
        VBNoiBo.Add(new clsMenuRow(++vbnbMenuId, "same", "Tìm kiếm, thống kê   ", "/VBNoiBo/VBTongHop.aspx"));
        // VB Đi
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "VB chờ ký", "/VBDi/VBChoKy.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "vanthu", "VB đã ký", "/VBDi/VBDaKy.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "vanthu", "VB trình LĐ phòng", "/VBDi/TrinhLDPhong.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "vanthu", "VB trả lại ", "/VBDi/VBTraLai.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "chuyenvien", "VB trình LĐ phòng", "/VBDi/TrinhLDPhong.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "chuyenvien", "Đang trình ký", "/VBDi/ChuyenVPTrinhKy.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "chuyenvien", "Chờ ban hành", "/VBDi/ChoPhatHanh.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "chuyenvien", "VB trả lại", "/VBDi/VBTraLai.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "truongphong", "VB trình LĐ phòng", "/VBDi/TrinhLDPhong.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "truongphong", "Đang trình ký", "/VBDi/ChuyenVPTrinhKy.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "truongphong", "Chờ ban hành", "/VBDi/ChoPhatHanh.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "truongphong", "VB trả lại ", "/VBDi/VBTraLai.aspx"));
        // A "same" row placed mid-list; for "vanthu" the result lists Ids 2, 3, 4, 13, 14, 20, 21,
        // 22 and 23 in that order.
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "same", "VB ĐI CẢNG VỤ", "/VBDi/VBDaPhatHanh.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "vanthu", "Liên thông ", "/LienThong/LTBVBDi.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "VB đã ký", "/VBDi/VBDaKy.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "VB ĐI CẢNG VỤ", "/VBDi/VBDaPhatHanh.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "VB ĐI ĐẢNG ỦY", "/VBDi/VBDiDang.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "Tìm kiếm, thống kê VB đi", "/VBDi/VBTongHop.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "lanhdao", "VB ĐI CẢNG VỤ", "/VBDi/VBDaPhatHanh.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "vanthu", "VB ĐI ĐẢNG ỦY", "/VBDi/VBDiDang.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "same", "VB ĐI ĐẢNG ỦY", "/VBDi/VBDiDang.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "same", "Lưu trữ cá nhân ", "/VBDi/LuuTruCaNhanVBDi.aspx"));
        VBDi.Add(new clsMenuRow(++vbdiMenuId, "same", "Tìm kiếm, thống kê VB đi", "/VBDi/VBTongHop.aspx"));

        // VBDen Ids run from 1 to 50, one per Add below.
        int vbdenId = 0;
        //văn bản đến
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "Liên thông", "/LienThong/LTBVBDen.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "Trạng thái VB", "/LienThong/LTBLogs.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "donvi", "VB chưa xử lý", "/VBDen/VBChuaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "donvi", "VB đã xử lý", "/VBDen/VBDaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "donvi", "VB để biết", "/VBDen/VBDeBiet.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "donvi", "VB theo dõi", "/VBDen/VBTheoDoi.aspx"));
        // The "quantri" row has an empty label and an empty path; only a quyen of "quantri"
        // returns it, together with the 12 "same" rows.
        VBDen.Add(new clsMenuRow(++vbdenId, "quantri", "", ""));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB Cục chuyển", "/VBKetNoiCuc/VBCucChuyen.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB Cục gửi", "/VBKetNoiCuc/VBCucGui.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB từ Cục", ""));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthudaidien", "VB TỪ ĐẠI DIỆN", " /VBDen/VBTuDaiDien.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB TỪ ĐẠI DIỆN", "/VBDen/VBTuDaiDien.aspx"));
        // No other row uses the "chinhsuaLXL" tag, so it reaches this page only through this row,
        // while "vanthu" reaches the same path through the next row.
        VBDen.Add(new clsMenuRow(++vbdenId, "chinhsuaLXL", "VB ĐẾN CẢNG VỤ", "/VBDen/VBDaPhe.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB ĐẾN CẢNG VỤ", "/VBDen/VBDaPhe.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "QUÁ HẠN", "/VBDen/VBDaPhe_QuaHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB chưa xử lý", "/VBDen/VBChuaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "VB ĐẾN ĐẢNG ỦY", "/VBDen/VBDenDang.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "Thống kê Quá hạn", "/VBDen/ThongKeQuaHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "vanthu", "Thống kê đã phê", "/VBDen/ThongKeDaPhe.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "chuyenvien", "VB chưa xử lý", "/VBDen/VBChuaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "truongphong", "VB chưa xử lý", "/VBDen/VBChuaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "truongphong", "VB sắp quá hạn (phòng)", "/VBDen/VBSapQuaHanTheoPhong.aspx"));
        // Like the other empty-Path rows in these lists, this row holds a label with no page to
        // open.
        VBDen.Add(new clsMenuRow(++vbdenId, "truongphong", "VB đã giao xử lý", ""));
        VBDen.Add(new clsMenuRow(++vbdenId, "truongphong", "VB còn hạn", "/VBDen/VBDaGiaoXuLy_ConHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "truongphong", "VB quá hạn", "/VBDen/VBDaGiaoXuLy_QuaHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB chưa xử lý", "/VBDen/VBChuaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB đã giao xử lý", ""));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB còn hạn", "/VBDen/VBDaGiaoXuLy_ConHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB quá hạn", "/VBDen/VBDaGiaoXuLy_QuaHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "Tình hình xử lý VB", "/VBDen/TinhHinhXuLyVB.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB đã xử lý", "/VBDen/VBDaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB để biết", "/VBDen/VBDeBiet.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB đã kết thúc", "/VBDen/VBDaKetThuc.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "VB theo dõi", "/VBDen/VBTheoDoi.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "Lưu trữ cá nhân", "/VBDen/LuuTruCaNhanVBDen.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "Tất cả", "/VBDen/VBTatCa.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "lanhdao", "Tìm kiếm, thống kê", "/VBDen/VBTongHop.aspx"));
        // Only a quyen of "thongkedanguy" returns this row, along with the "same" rows, Ids 39 to
        // 50.
        VBDen.Add(new clsMenuRow(++vbdenId, "thongkedanguy", "VB ĐẾN ĐẢNG ỦY", "/VBDen/VBDenDang.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "Tình hình xử lý VB", "/VBDen/TinhHinhXuLyVB.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB đã giao xử lý", ""));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB còn hạn", "/VBDen/VBDaGiaoXuLy_ConHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB quá hạn", "/VBDen/VBDaGiaoXuLy_QuaHan.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB đang xử lý", "/VBDen/VBDangXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB đã xử lý", "/VBDen/VBDaXuLy.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB để biết", "/VBDen/VBDeBiet.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB đã kết thúc", "/VBDen/VBDaKetThuc.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "VB theo dõi", "/VBDen/VBTheoDoi.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "Lưu trữ cá nhân", "/VBDen/LuuTruCaNhanVBDen.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "Tất cả", "/VBDen/VBTatCa.aspx"));
        VBDen.Add(new clsMenuRow(++vbdenId, "same", "Tìm kiếm, thống kê", "/VBDen/VBTongHop.aspx"));

        // MoRong gets Ids 1 to 18: the four "donvi" rows first, then 14 "same" rows.
        int moRongId = 0;

        // Mở rộng
        MoRong.Add(new clsMenuRow(++moRongId, "donvi", "Quản lý nghiệp vụ", ""));
        MoRong.Add(new clsMenuRow(++moRongId, "donvi", "Danh bạ nhân viên", "/QuanLyNghiepVu/DanhBaNhanVien.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "donvi", "Lịch công tác", ""));
        MoRong.Add(new clsMenuRow(++moRongId, "donvi", "Lịch công tác của lãnh đạo", "/LichCongTac/Default.aspx"));
        
        
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Quản lý nghiệp vụ", ""));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Lịch phòng họp", "/QuanLyNghiepVu/LichPhongHop.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Lịch đặt phương tiện", "/QuanLyNghiepVu/LichXeCongTac.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Danh bạ nhân viên", "/QuanLyNghiepVu/DanhBaNhanVien.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Thông báo nội bộ", "/QuanLyNghiepVu/ThongBaoNoiBo.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Lịch công tác", ""));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Lịch công tác của lãnh đạo", "/LichCongTac/Default.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Lịch công tác các phòng", "/LichCongTac/LDPLichCongTac.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "VBQLNB đã ban hành", ""));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Còn hiệu lực", "/TaiLieu/VanBanPhapQuyHL.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Còn hiệu lực 1 phần", "/TaiLieu/VanBanPhapQuyHieuLuc1Phan.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Hết hiệu lực", "/TaiLieu/VanBanPhapQuyHieuLuc.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Tất cả   ", "/TaiLieu/VanBanPhapQuy.aspx"));
        MoRong.Add(new clsMenuRow(++moRongId, "same", "Tìm kiếm, thống kê ", "/TaiLieu/TimKiemThongKe.aspx"));

    }

    /// <summary>
    /// Returns the "same" rows of TNNB sorted by Id; quyen plays no part in the filter, so every
    /// caller gets all four rows.
    /// </summary>
    public List<clsMenuRow> getTNNBMenu(string quyen)
    {
        return TNNB.Where(o => o.Quen == "same").OrderBy(o => o.Id).ToList();
    }

    /// <summary>
    /// Returns rows whose Quen equals quyen, plus the "same" rows unless quyen is "donvi". Example:
    /// "donvi" gives Ids 1 to 4 only; "lanhdao" matches no tag in this list and gets Ids 5 to 18; a
    /// null quyen matches no tag, passes the != test, and also gets Ids 5 to 18.
    /// </summary>
    public List<clsMenuRow> getMoRongMenu(string quyen)
    {
        return MoRong.Where(o => o.Quen == quyen || (quyen != "donvi" && o.Quen == "same")).OrderBy(o => o.Id).ToList();
    }

    /// <summary>
    /// Same rule with two excluded roles, so "lanhdao" and "donvi" get only their own rows.
    /// Example: "donvi" gives Ids 3 to 6; "lanhdao" gives Ids 26 to 37; "truongphong" gives Ids 21
    /// to 25 followed by the "same" rows 39 to 50, since OrderBy sorts by Id.
    /// </summary>
    public List<clsMenuRow> getVBDenMenu(string quyen)
    {
        return VBDen.Where(o => o.Quen == quyen || (quyen != "lanhdao" && quyen != "donvi" && o.Quen == "same" )).OrderBy(o => o.Id).ToList();
    }

    /// <summary>
    /// Same filter as getVBDenMenu but with no OrderBy; Where keeps list order, which already
    /// follows Id. Example: "lanhdao" receives Ids 1, 15, 16, 17, 18 and 19 in that order.
    /// </summary>
    public List<clsMenuRow> getVBDiMenu(string quyen)
    {
        return VBDi.Where(o => o.Quen == quyen || (quyen != "lanhdao" && quyen != "donvi" && o.Quen == "same" )).ToList();
    }

    /// <summary>
    /// Same rule again without sorting. Example: "lanhdao" gets Ids 1 to 8 only; "vanthu" gets
    /// "same" rows 9 to 15, its own rows 16 and 17, then "same" row 18.
    /// </summary>
    public List<clsMenuRow> getVBNoiBoMenu(string quyen)
    {
        return VBNoiBo.Where(o => o.Quen == quyen || (quyen != "lanhdao" && quyen != "donvi" && o.Quen == "same" )).ToList();
    }

    /// <summary>
    /// Like getTNNBMenu: keeps only the "same" rows of VBTdoi, sorted by Id, and quyen does not
    /// affect the result.
    /// </summary>
    public List<clsMenuRow> getTheoDoiVB(string quyen)
    {
        return VBTdoi.Where(o => o.Quen == "same").OrderBy(o => o.Id).ToList();
    }

    /// <summary>
    /// Keeps only the "same" rows of CongViec, sorted by Id; quyen does not affect the result.
    /// </summary>
    public List<clsMenuRow> getCongViec(string quyen)
    {
        return CongViec.Where(o => o.Quen == "same").OrderBy(o => o.Id).ToList();
    }
}

/// <summary>
/// One menu entry: Id orders rows within a list, Quen is the tag the clsMenu filters compare
/// against, Menu is the label and Path the page; clsMenu never reads Icon or Total.
/// </summary>
public class clsMenuRow
{
    private int _total;
    private int _Id;
    private string _quen;
    /// <summary>
    /// Stays null unless the five-argument constructor or the Icon setter supplies a value.
    /// </summary>
    private string _icon;
    private string _menu;
    private string _path;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public string Quen
    {
        get { return _quen; }
        set { _quen = value; }
    }

    public string Icon
    {
        get { return _icon; }
        set { _icon = value; }
    }

    public string Menu
    {
        get { return _menu; }
        set { _menu = value; }
    }

    /// <summary>
    /// Sets Id to 0 and Quen and Menu to empty strings, but leaves Path and Icon null; Total keeps
    /// its default of 0.
    /// </summary>
    public clsMenuRow()
    {
        Id = 0;
        Quen = "";
        Menu = "";
    }

    public string Path
    {
        get { return _path; }
        set { _path = value; }
    }

    public int Total
    {
        get { return _total; }
        set { _total = value; }
    }

    /// <summary>
    /// The constructor clsMenu uses for every row; Icon is not set here and stays null.
    /// </summary>
    public clsMenuRow(int ma, string q, string m, string p)
    {
        Id = ma;
        Quen = q;
        Menu = m;
        Path = p;
        Total = 0;
    }

    /// <summary>
    /// Same as the four-argument form plus an icon value placed between the role tag and the label,
    /// so argument positions shift when switching between the two.
    /// </summary>
    public clsMenuRow(int ma, string quyen, string icon, string menu, string p)
    {
        Id = ma;
        Quen = quyen;
        Icon = icon;
        Menu = menu;
        Path = p;
        Total = 0;
    }


}
