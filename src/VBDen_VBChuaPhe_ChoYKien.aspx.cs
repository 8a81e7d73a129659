/*
 * Shows an incoming document record and records the current user's opinion on it. Page_Load runs
 * on every request and builds the year/month upload folder and its matching URL prefix, which the
 * submit handler later relies on. The form is filled only on first load. On submit the record is
 * reloaded by the query-string Id, and the opinion text and time are stamped on the
 * processing-flow node named by the "node" query value. Uploaded files are saved and registered,
 * and the same entry is appended to both the log and the opinion list. XuLy converts each list to
 * and from the record's XML fields, and everything is saved in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBDen_VBChuaPhe_ChoYKien : System.Web.UI.Page
{
    DataClassesDataContext db;
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// Physical upload root ending in a backslash; Page_Load appends the year and then the month.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + VBDen_VBChuaPhe_ChoYKien.folderPath + "\\";
    public string resultPath = "/Uploads/" + VBDen_VBChuaPhe_ChoYKien.folderPath;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        des = des + DateTime.Now.Year.ToString();
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }
        // Month is not zero-padded, so month five gives a folder named "5". The year folder is
        // created first so that this level has a parent.
        des = des + "\\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        // URL prefix with a trailing slash that points at the same folder as des; stored file
        // paths are this prefix plus the file name.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        // Limited to first load so that a postback does not overwrite the opinion the user typed.
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    void loadDetail()
    {
        DataClassesDataContext _db = new DataClassesDataContext();

        List<clsUsers> usersFilteredList = new List<clsUsers>();

        // Each ChucVu is a ';'-separated list of "id#..." items; only the part before '#' is used
        // as a DM_ChucVu Id.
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
            // Drops the trailing comma. For ids 3 and 5 the text goes "-" to "-A,B," to "-A,B".
            // With no ids, "-" becomes "" and the name stays unchanged.
            ss = ss.Substring(0, ss.Length - 1);
            sItem.TenTaiKhoan = sItem.TenTaiKhoan + ss;
            usersFilteredList.Add(sItem);
        }

        // A missing Id parameter converts to 0.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = _db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        var LogLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;");

        // Only the approver gets their earlier note (GhiChu) prefilled.
        if (detail.NguoiPheDuyet != null && detail.NguoiPheDuyet.Equals(User.Identity.Name))
        {
            txtYKienXuLy.Text = detail.GhiChu;
        }

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        DM_LoaiVanBan LVB = _db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        // The type label keeps its markup value when no matching type exists.
        if (LVB != null) lblPhanLoai.Text = LVB.TenLoaiVanBan;
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {

        DataClassesDataContext _db = new DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDen_garlero detail = _db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        detail.NhomXem = null;
        var LogLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);

        string ActionName = Request.QueryString["node"];
        // Picks the first flow node whose Title contains the "node" query value. The opinion text
        // is stored immediately followed by the timestamp, with no separator.
        var nodeYKien = LogLuongXuLy.FirstOrDefault(o => o.Title.Contains((ActionName)));
        nodeYKien.DaChoYKien = txtYKienXuLy.Text + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        nodeYKien.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        //luồng xử lý
        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(LogLuongXuLy);
        //nhật ký
        var LogNhatKy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
       

        // For the approver, the opinion also replaces the record's note.
        if (detail.NguoiPheDuyet != null && detail.NguoiPheDuyet.Equals(User.Identity.Name))
        {
            detail.GhiChu = txtYKienXuLy.Text;
        }

        //luu file dinh kem
        //Add file vao folder
        long i = 0;
        // New file Ids are assigned here as current max + 1, 2, and so on; the Count check keeps
        // Max from running on an empty table.
        if (_db.VanBanDennqtfiles.Count() > 0)
            i = _db.VanBanDennqtfiles.Max(o => o.Id);

        var pr = new clsNhatKy();
        if (rauFiles.UploadedFiles.Count > 0)
        {
            foreach (UploadedFile file in rauFiles.UploadedFiles)
            {
                int j = 0;
                string path = Server.MapPath("~" + resultPath);
                string strFilePath = System.IO.Path.Combine(path, file.GetNameWithoutExtension() + file.GetExtension());
                string FileName = file.GetNameWithoutExtension() + file.GetExtension();
                // Adds a numeric suffix until the name is free, e.g. report.pdf, then
                // report_1.pdf, then report_2.pdf.
                while (System.IO.File.Exists(strFilePath))
                {
                    j++;
                    strFilePath = System.IO.Path.Combine(path, file.GetNameWithoutExtension() + "_" + j.ToString() + file.GetExtension());
                    FileName = file.GetNameWithoutExtension() + "_" + j.ToString() + file.GetExtension();
                }
                file.SaveAs(strFilePath);
                //Insert DB file dinh kem
                VanBanDennqtfile vanBanDenQuocTeFile = new VanBanDennqtfile();
                vanBanDenQuocTeFile.Id = ++i;
                vanBanDenQuocTeFile.Name = FileName;
                vanBanDenQuocTeFile.VanBanFileId = detail.Id;
                vanBanDenQuocTeFile.Path = resultPath + FileName;
                _db.VanBanDennqtfiles.InsertOnSubmit(vanBanDenQuocTeFile);
                // ATT collects comma-terminated names, e.g. "a.pdf,b.pdf,". It stays null when
                // nothing was uploaded.
                pr.ATT = pr.ATT + FileName + ",";
            }
        }
        // Sequence number is the existing entry count plus one.
        pr.STT = (LogNhatKy.Count() + 1).ToString();
        pr.ID = Guid.NewGuid().ToString();
        // The account is the node's NodeID with its semicolons removed, e.g. ";abc;" becomes
        // "abc".
        pr.User = _db.Users.FirstOrDefault(o => o.Account == nodeYKien.NodeID.Replace(";", "")).Name;
        pr.UserName = nodeYKien.NodeID;
        pr.Time = DateTime.Now;
        pr.Title = "Cho ý kiến";
        pr.Body = txtYKienXuLy.Text;
        LogNhatKy.Add(pr);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(LogNhatKy);

        // The opinion list gets a copy of the log entry, with its own STT and Id.
        var Yes = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
        var itemYKien = new clsYKienXuLy();
        itemYKien.STT = (Yes.Count() + 1).ToString();
        itemYKien.Id = Guid.NewGuid().ToString();
        itemYKien.User = pr.User;
        itemYKien.UserName = nodeYKien.NodeID;
        itemYKien.Time = DateTime.Now;
        itemYKien.Title = pr.Title;
        itemYKien.Body = pr.Body;
        itemYKien.ATT = pr.ATT;
        Yes.Add(itemYKien);
        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(Yes);
        detail.NhomXem = null;
        //cappnhat
        _db.SubmitChanges();
        // Runs the page's CloseAndRebind script once the changes are saved.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
