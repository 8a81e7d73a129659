/*
 * Lets the current user set their handling status on an incoming document. On first load it shows
 * the document number, summary and type. It preselects "Để biết", "Đã xử lý" or "Đang xử lý"
 * according to which semicolon-delimited user list already holds the user's name. On submit the
 * user is removed from all four status lists and appended to the list for the chosen status. The
 * status and time are stamped on the flow node whose Title contains the user's full name. A log
 * entry is added, and one SubmitChanges saves the lists, the flow XML and the log XML together.
 * Page_Load builds the same year/month upload paths on every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VOfficeProject;

public partial class VBDen_VbChuaPheXuLy_CapNhatTrangThai : System.Web.UI.Page
{
    DataClassesDataContext db;
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// Physical upload root; Page_Load extends it with year and month folders and creates them if
    /// absent.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + VBDen_VbChuaPheXuLy_CapNhatTrangThai.folderPath + "\\";
    public string resultPath = "/Uploads/" + VBDen_VbChuaPheXuLy_CapNhatTrangThai.folderPath;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        des = des + DateTime.Now.Year.ToString();
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        des = des + "\\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        // URL prefix matching the year/month folder, with a trailing slash.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    void loadDetail()
    {
        DataClassesDataContext _db = new DataClassesDataContext();

        List<clsUsers> usersFilteredList = new List<clsUsers>();

        var a = _db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
        var chucVus = _db.DM_ChucVus;
        foreach (var item in a)
        {
            var sItem = new clsUsers();
            sItem.UserName = item.MaDanhBa;
            sItem.TenTaiKhoan = item.HoVaTen;
            string ss = "-";
            var itemChucVu = item.ChucVu.Split(';');
            foreach (var itemTen in itemChucVu)
            {
                if (itemTen != null && itemTen != "")
                {
                    int i = Convert.ToInt32(itemTen.Split('#')[0]);
                    ss += chucVus.FirstOrDefault(o => o.Id == i).MaChucVu + ",";
                }
            }
            ss = ss.Substring(0, ss.Length - 1);
            sItem.TenTaiKhoan = sItem.TenTaiKhoan + ss;
            usersFilteredList.Add(sItem);
        }

        // A missing Id parameter converts to 0.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = _db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        var LogLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;");

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        DM_LoaiVanBan LVB = _db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (LVB != null) lblPhanLoai.Text = LVB.TenLoaiVanBan;


        // Each list holds names wrapped in semicolons, such as ";a;b;". Prepending ";" also
        // matches the first name when the stored text lacks a leading one. "Để biết" wins over "Đã
        // xử lý", and any other case shows "Đang xử lý"; items with these texts must exist in the
        // combo.
        if (detail.DanhSachNguoiKhongXuLy != null && (";" + detail.DanhSachNguoiKhongXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            rcbTrangThaiXuLy.FindItemByText("Để biết").Selected = true;
        }
        else if (detail.DanhSachNguoiDaXuLy != null && (";" + detail.DanhSachNguoiDaXuLy).Contains(";" + User.Identity.Name + ";"))
        {
            rcbTrangThaiXuLy.FindItemByText("Đã xử lý").Selected = true;
        }
        else
        {
            rcbTrangThaiXuLy.FindItemByText("Đang xử lý").Selected = true;
        }
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {

        DataClassesDataContext _db = new DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = _db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        var LogLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);

        // Matches the signed-in name against MaDanhBa to get the full name used for the node match
        // and the log.
        var infoUser = _db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
        var Node = LogLuongXuLy.FirstOrDefault(o => o.Title.Contains(infoUser.HoVaTen));
        // The node's old status is cleared first, so it carries only the status set below.
        if (Node != null)
            Node.TrangThai = "";


        if (detail.DanhSachNguoiChuaXuLy != null && detail.DanhSachNguoiChuaXuLy.Length > 1)
        {
            // A leading ";" is ensured so the wrapped-name Replace also hits the first entry. For
            // ";a;u;" and user u the result is ";a;"; text of length 0 or 1 is reset to ";".
            if (!detail.DanhSachNguoiChuaXuLy.StartsWith(";")) detail.DanhSachNguoiChuaXuLy = ";" + detail.DanhSachNguoiChuaXuLy;
            detail.DanhSachNguoiChuaXuLy = detail.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiChuaXuLy = ";";
        }

        if (detail.DanhSachNguoiDangXuLy != null && detail.DanhSachNguoiDangXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiDangXuLy.StartsWith(";")) detail.DanhSachNguoiDangXuLy = ";" + detail.DanhSachNguoiDangXuLy;
            detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiDangXuLy = ";";
        }

        if (detail.DanhSachNguoiDaXuLy != null && detail.DanhSachNguoiDaXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiDaXuLy.StartsWith(";")) detail.DanhSachNguoiDaXuLy = ";" + detail.DanhSachNguoiDaXuLy;
            detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiDaXuLy = ";";
        }

        if (detail.DanhSachNguoiKhongXuLy != null && detail.DanhSachNguoiKhongXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiKhongXuLy.StartsWith(";")) detail.DanhSachNguoiKhongXuLy = ";" + detail.DanhSachNguoiKhongXuLy;
            detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiKhongXuLy = ";";
        }

        // Appending after every list was cleared leaves the user in only one of the three handled
        // lists, e.g. ";a;" becomes ";a;u;".
        if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
        {
            if (Node != null)
                Node.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            detail.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
        }
        else
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                detail.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                if (Node != null)
                    Node.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                if (Node != null)
                    Node.TrangThai = "Để biết " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                detail.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
            }

        //luồng xử lý
        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(LogLuongXuLy);


        //nhật ký
        var LogNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        var pr = new clsNhatKy();
        pr.STT = (LogNhatKy.Count() + 1).ToString();
        pr.ID = Guid.NewGuid().ToString();
        pr.User = infoUser.HoVaTen;
        pr.UserName = infoUser.MaDanhBa;
        pr.Time = DateTime.Now;
        // Without a matching node, the title is rebuilt from the combo text plus the current time,
        // in the same form as the node status.
        pr.Title = Node != null ? Node.TrangThai : rcbTrangThaiXuLy.SelectedItem.Text + " " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        LogNhatKy.Add(pr);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(LogNhatKy);
        // This one call saves all edits to the record.
        _db.SubmitChanges();
        // Runs the page's CloseAndRebind script once the changes are saved.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
