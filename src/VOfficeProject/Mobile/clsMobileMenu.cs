/*
 * Holds fixed, role-tagged menu entries for the mobile incoming, outgoing and internal document
 * sections, and returns the subset that a given role string may see. The constructor fills each
 * list once and numbers its rows with a local counter. The three getters then only read these
 * lists and share one filter: a row matches when its tag equals the role, or when it is tagged
 * "same" and the role is neither "lanhdao" nor "donvi". Each getter returns a new list, so callers
 * can change the result without touching the stored rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace VOfficeProject.Mobile
{
    /// <summary>
    /// Instances carry no per-user state: every instance builds identical lists, and the role is
    /// supplied only when a getter is called.
    /// </summary>
    public class clsMobileMenu
    {
        /// <summary>
        /// These lists are filled only by the constructor and are not changed anywhere else in this
        /// class.
        /// </summary>
        List<clsMenuRow> VBDen;     // link vb den
        List<clsMenuRow> VBDi;     // link vb di
        List<clsMenuRow> VBNoiBo;    // link vb noi bo
        List<clsMenuRow> VBTdoi;

        #region khơi tạo
        /// <summary>
        /// The order of the Add calls matters, because getVBDiMenu and getVBNoiBoMenu do not sort
        /// and return matching rows in the order they were added.
        /// </summary>
        public clsMobileMenu()
        {
            VBDen = new List<clsMenuRow>();
            VBDi = new List<clsMenuRow>();
            VBNoiBo = new List<clsMenuRow>();
            VBTdoi = new List<clsMenuRow>();

            // i = i + 1 is an assignment expression, so successive rows receive 1, 2, 3 and so on,
            // and i keeps the last number for the next row.
            int i = 0;
            VBDi.Add(new clsMenuRow(i = i + 1, "lanhdao", "nav-icon fas fa-bell", "VB chờ ký", "/Mobile/VBDi/VBChoKy.aspx"));
            VBDi.Add(new clsMenuRow(i = i + 1, "vanthu", "nav-icon fas fa-list-ul", "VB đã ký", "/Mobile/VBDi/VBDaKy.aspx"));
            VBDi.Add(new clsMenuRow(i = i + 1, "vanthu", "nav-icon fas fa-list-ul", "VB đã phát hành", "/Mobile/VBDi/VBDaPhatHanh.aspx"));

            VBDi.Add(new clsMenuRow(i = i + 1, "truongphong", "nav-icon fas fa-bell", "VB trình LĐ phòng", "/Mobile/VBDi/TrinhLDPhong.aspx"));
            VBDi.Add(new clsMenuRow(i = i + 1, "truongphong", "nav-icon fas fa-list-ul", "VB đã phát hành", "/Mobile/VBDi/VBDaPhatHanh.aspx"));

            VBDi.Add(new clsMenuRow(i = i + 1, "lanhdao", "nav-icon fas fa-list-ul", "VB đã phát hành", "/Mobile/VBDi/VBDaPhatHanh.aspx"));
            VBDi.Add(new clsMenuRow(i = i + 1, "lanhdao", "nav-icon fas fa-search", "Tìm kiếm, thống kê VB đi", "/Mobile/VBDi/VBTongHop.aspx"));

            // Rows tagged "same" go to every role except "lanhdao" and "donvi". Example:
            // "truongphong" gets rows 4, 5, 8 and 9, so "VB đã phát hành" appears twice in its
            // menu.
            VBDi.Add(new clsMenuRow(i = i + 1, "same", "nav-icon fas fa-list-ul", "VB đã phát hành", "/Mobile/VBDi/VBDaPhatHanh.aspx"));
            VBDi.Add(new clsMenuRow(i = i + 1, "same", "nav-icon fas fa-search", "Tìm kiếm, thống kê VB đi", "/Mobile/VBDi/VBTongHop.aspx"));


            // Each list restarts its own counter, so numbers are unique only within one list; here
            // they run from 1 to 15.
            int d = 0;
            VBDen.Add(new clsMenuRow(d = d + 1, "vanthu", "nav-icon fas fa-map-signs", "Liên thông", "/Mobile/VBDen/LienThong.aspx"));
            VBDen.Add(new clsMenuRow(d = d + 1, "vanthu", "nav-icon fas fa-hourglass-start", "VB chưa xử lý", "/Mobile/VBDen/VBChuaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "tonghop", "nav-icon fas fa-hourglass-start", "VB chưa xử lý", "/Mobile/VBDen/VBChuaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "chuyenvien", "nav-icon fas fa-hourglass-start", "VB chưa xử lý", "/Mobile/VBDen/VBChuaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "truongphong", "nav-icon fas fa-hourglass-start", "VB chưa xử lý", "/Mobile/VBDen/VBChuaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "lanhdao", "nav-icon fas fa-hourglass-start", "VB chưa xử lý", "/Mobile/VBDen/VBChuaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "lanhdao", "nav-icon fas fa-hourglass-half", "VB đang xử lý", "/Mobile/VBDen/VBDangXuLy.aspx"));
            
            VBDen.Add(new clsMenuRow(d = d + 1, "lanhdao", "nav-icon fas fa-hourglass-end", "VB đã xử lý", "/Mobile/VBDen/VBDaXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "lanhdao", "nav-icon fas fa-hourglass-half", "VB đã chuyển xử lý", "/Mobile/VBDen/VBDaChuyenXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "lanhdao", "nav-icon fas fa-search", "Tìm kiếm, thống kê", "/Mobile/VBDen/VBTongHop.aspx"));

            // Example: getVBDenMenu("vanthu") returns rows 1 and 2 plus the "same" rows 11 to 15,
            // while getVBDenMenu("lanhdao") returns only rows 6 to 10.
            VBDen.Add(new clsMenuRow(d = d + 1, "same", "nav-icon fas fa-hourglass-half", "VB đang xử lý", "/Mobile/VBDen/VBDangXuLy.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "same", "nav-icon fas fa-hourglass-end", "VB đã xử lý", "/Mobile/VBDen/VBDaXuLy.aspx"));
            
            VBDen.Add(new clsMenuRow(d = d + 1, "same", "nav-icon fas fa-hourglass-end", "VB để biết", "/Mobile/VBDen/VBDeBiet.aspx"));
            VBDen.Add(new clsMenuRow(d = d + 1, "same", "nav-icon fas fa-hourglass-end", "VB đã kết thúc", "/Mobile/VBDen/VBDaKetThuc.aspx"));

            VBDen.Add(new clsMenuRow(d = d + 1, "same", "nav-icon fas fa-search", "Tìm kiếm, thống kê", "/Mobile/VBDen/VBTongHop.aspx"));

            // This counter runs from 1 to 11; rows 1 to 5 are tagged "lanhdao" and rows 6 to 11
            // are tagged "same".
            int j = 0;
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "lanhdao", "nav-icon fas fa-paper-plane", "VB chưa xử lý", "/Mobile/VBNoiBo/VBChuaXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "lanhdao", "nav-icon fas fa-paper-plane", "VB đang xử lý", "/Mobile/VBNoiBo/VBDangXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "lanhdao", "nav-icon fas fa-paper-plane", "VB đã xử lý", "/Mobile/VBNoiBo/VBDaXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "lanhdao", "nav-icon fas fa-paper-plane", "VB không xử lý", "/Mobile/VBNoiBo/VBKhongXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "lanhdao", "nav-icon fas fa-paper-plane", "Tìm kiếm, thống kê", "/Mobile/VBNoiBo/VBTongHop.aspx"));

            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "VB chưa xử lý", "/Mobile/VBNoiBo/VBChuaXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "VB đang xử lý", "/Mobile/VBNoiBo/VBDangXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "VB đã xử lý", "/Mobile/VBNoiBo/VBDaXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "VB không xử lý", "/Mobile/VBNoiBo/VBKhongXuLy.aspx"));
            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "VB đã kết thúc", "/Mobile/VBNoiBo/VBDaKetThuc.aspx"));

            VBNoiBo.Add(new clsMenuRow(j = j + 1, "same", "nav-icon fas fa-paper-plane", "Tìm kiếm, thống kê", "/Mobile/VBNoiBo/VBTongHop.aspx"));

        }
        #endregion


        #region phương thức
        // trả về danh sách menu cho quyền xem loại vb đến
        public List<clsMenuRow> getVBDenMenu(string quyen)
        {
            // && binds tighter than ||, so the test reads: tag equals role, or (role is not
            // "lanhdao", role is not "donvi", and tag is "same"). No row is tagged "donvi", so
            // that role gets an empty list, while a null or unknown role still gets the "same"
            // rows. Only this getter sorts by Id.
            return VBDen.Where(o=>o.Quen == quyen || ((quyen != "lanhdao") && (quyen != "donvi")) && o.Quen == "same").OrderBy(o => o.Id).ToList();
        }


        // trả về danh sách menu cho quyền xem loại vb đi
        public List<clsMenuRow> getVBDiMenu(string quyen)
        {
            // Uses the same filter as getVBDenMenu but does not sort, so rows come back in
            // insertion order.
            return VBDi.Where(o => o.Quen == quyen || ((quyen != "lanhdao") && (quyen != "donvi")) && o.Quen == "same").ToList();
        }


        // trả về danh sách menu cho quyền xem loại vb nội bộ
        public List<clsMenuRow> getVBNoiBoMenu(string quyen)
        {
            // No internal row carries a role other than "lanhdao" or "same", so any other role
            // except "donvi" gets exactly rows 6 to 11, and "donvi" gets an empty list.
            return VBNoiBo.Where(o => o.Quen == quyen || ((quyen != "lanhdao") && (quyen != "donvi")) && o.Quen == "same").ToList();
        }

        #endregion

    }
}
