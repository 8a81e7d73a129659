/*
 * Marks a document as handled or for-information for the signed-in user, and records that choice
 * on the document. Page_Load opens the data context and prepares year/month upload folders on
 * every request, and on first load fills the labels for the document whose Id is in the query
 * string. hlSubmit_Click reloads that document and checks access. It then moves the user between
 * the four semicolon-separated status lists, updates the workflow node, appends entries to the log
 * and the opinion list, and saves everything in one SubmitChanges call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Telerik.Web.UI;
using Telerik.Web.UI.ExportInfrastructure;
using VOfficeProject;

public class VBDi_VBDuocGiaoXuLy_CapNhatTrangThai : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected System.Web.UI.WebControls.LinkButton hlSubmit;
    protected System.Web.UI.WebControls.Label lblPhanLoai;
    protected System.Web.UI.WebControls.Label lblSoVanBanGoc;
    protected System.Web.UI.WebControls.Label lblTrichYeu;
    protected RadComboBox rcbTrangThaiXuLy;
    protected System.Web.UI.WebControls.Label lblStatus;
    public static string folderPath = "VanBanDinqtfile";
    /// <summary>
    /// Evaluated when the page instance is built, so HttpContext.Current must exist at that point;
    /// Page_Load then appends the year and month folders to it.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    public string resultPath = "/Uploads/";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        // For year Y and month M the result is "/Uploads/VanBanDinqtfile/Y/M/". The month is not
        // zero-padded, so March gives "3", matching the folder created below.
        resultPath += folderPath;
        des += DateTime.Now.Year.ToString();
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        des += "\\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        resultPath += "/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    private void loadDetail()
    {
        List<clsUsers> lstUsers = new List<clsUsers>();
        var users = from o in db.DanhBas where o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;") select o;
        var cvs = db.DM_ChucVus;
        foreach (var item in users)
        {
            clsUsers c = new clsUsers();
            c.UserName = item.MaDanhBa;
            c.TenTaiKhoan = item.HoVaTen;
            // Builds a suffix such as "-GD,PGD" from ChucVu entries of the form "id#...;". The
            // trailing comma is then cut off, and a user with no entries ends with an empty
            // suffix, because the lone "-" is removed.
            string chucvu = "-";
            foreach (var cv in item.ChucVu.Split(';'))
            {
                if (cv != null && cv != "")
                {
                    string[] mChuVu = cv.Split('#');
                    chucvu += (cvs.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                }
            }
            chucvu = chucvu.Substring(0, chucvu.Length - 1);
            c.TenTaiKhoan += chucvu;
            lstUsers.Add(c);
        }

        // A missing Id converts to 0; FirstOrDefault then yields null and the next use of detail
        // throws.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

        List<clsLuongXuLy> llx = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy).Where(o => o.NodeID != ";root;").ToList();

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        DM_LoaiVanBan LoaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (LoaiVanBan != null)
        {
            lblPhanLoai.Text = LoaiVanBan.TenLoaiVanBan;
        }
        // Pre-selects "Để biết" when the current user already appears in the not-processed list.
        if ((detail.DanhSachNguoiKhongXuLy != null) && detail.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
        {
            rcbTrangThaiXuLy.SelectedValue = "Để biết";

        }
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Uses its own context; every change below is tracked on it and written by the single
        // SubmitChanges at the end.
        DataClassesDataContext db = new DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        string u = User.Identity.Name;
        // Only the creator, anyone listed in one of the four status lists, or a member of the "Văn
        // thư" group may go on. A list matches either when it starts with "user;" or when it
        // contains ";user;".
        if (detail.NguoiTao != u && !new[] { detail.DanhSachNguoiChuaXuLy, detail.DanhSachNguoiDangXuLy, detail.DanhSachNguoiDaXuLy, detail.DanhSachNguoiKhongXuLy }.Any(l => l != null && (l.StartsWith(u + ";") || l.Contains(";" + u + ";")))
            && !new clsSession().getGroupsByUserName(u).Any(g => g.Name == "Văn thư"))
        {
            // Response.Redirect ends the response here by default, so nothing below runs for a
            // refused user.
            Response.Redirect("/NotPermission.html");
        }

        // Each list is given a leading ";" so the user token is always ";name;", then that token
        // is collapsed to ";". For example, with user b, "a;b;c;" becomes ";a;b;c;" and then
        // ";a;c;". Null or one-character lists are reset to ";".
        if (detail.DanhSachNguoiChuaXuLy != null && detail.DanhSachNguoiChuaXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiChuaXuLy.StartsWith(";"))
            {
                detail.DanhSachNguoiChuaXuLy = ";" + detail.DanhSachNguoiChuaXuLy;
            }
            detail.DanhSachNguoiChuaXuLy = detail.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiChuaXuLy = ";";
        }
        if (detail.DanhSachNguoiDangXuLy != null && detail.DanhSachNguoiDangXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiDangXuLy.StartsWith(";"))
            {
                detail.DanhSachNguoiDangXuLy = ";" + detail.DanhSachNguoiDangXuLy;
            }
            detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiDangXuLy = ";";
        }
        if (detail.DanhSachNguoiDaXuLy != null && detail.DanhSachNguoiDaXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiDaXuLy.StartsWith(";"))
            {
                detail.DanhSachNguoiDaXuLy = ";" + detail.DanhSachNguoiDaXuLy;
            }
            detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiDaXuLy = ";";
        }
        if (detail.DanhSachNguoiKhongXuLy != null && detail.DanhSachNguoiKhongXuLy.Length > 1)
        {
            if (!detail.DanhSachNguoiKhongXuLy.StartsWith(";"))
            {
                detail.DanhSachNguoiKhongXuLy = ";" + detail.DanhSachNguoiKhongXuLy;
            }
            detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
        {
            detail.DanhSachNguoiKhongXuLy = ";";
        }

        // Only the exact text "Đã xử lý" counts as processed; any other choice puts the user in
        // the not-processed list.
        if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
        {
            detail.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
        }
        else
        {
            detail.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
        }

        List<clsLuongXuLy> llx = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
        DanhBa UserInfo = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
        // Takes the first workflow node whose Title contains the user's full name. If the
        // directory has no entry for the login, UserInfo is null and this throws.
        clsLuongXuLy item = llx.FirstOrDefault(o => o.Title.Contains(UserInfo.HoVaTen));
        // Processed nodes get a timestamped status. Any other choice clears the status and turns
        // the node into a for-information role.
        if (item != null)
        {
            item.TrangThai = "";
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                item.TrangThai = "Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
            }
            else
            {
                item.RoleID = ";db;";
                item.Roles = "Để biết";
            }
        }

        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(llx);

        //update nhật ký xử lý 
        List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        clsNhatKy NhatKy = new clsNhatKy();
        // Log numbering is one-based: with 3 existing entries the new one gets "4".
        NhatKy.STT = (lstNhatKy.Count() + 1).ToString();
        NhatKy.ID = Guid.NewGuid().ToString();
        NhatKy.User = UserInfo.HoVaTen;
        NhatKy.UserName = UserInfo.MaDanhBa;
        NhatKy.Time = DateTime.Now;
        NhatKy.Title = rcbTrangThaiXuLy.SelectedItem.Text + " (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
        lstNhatKy.Add(NhatKy);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);


        //update nội dung ý kiến xử lý
        List<clsYKienXuLy> lstYKXL = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
        clsYKienXuLy YKiXL = new clsYKienXuLy();
        // The opinion entry takes the current count, so with 3 existing entries it gets "3".
        YKiXL.STT = (lstYKXL.Count()).ToString();
        YKiXL.Id = Guid.NewGuid().ToString();
        YKiXL.User = NhatKy.User;
        YKiXL.UserName = UserInfo.MaDanhBa;
        YKiXL.Time = DateTime.Now;
        YKiXL.Title = rcbTrangThaiXuLy.SelectedItem.Text + " (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
        lstYKXL.Add(YKiXL);
        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKXL);


        db.SubmitChanges();
        // Queues a client-side CloseAndRebind() call that runs after the save.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
