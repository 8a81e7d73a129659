/*
 * Code-behind for an ASP.NET page where the signed-in user gives an opinion on one VanBanDi_nqts
 * record, chosen by the "Id" query-string value. Page_Load first makes sure a year/month upload
 * folder exists, and fills des and resultPath. On the first request, loadDetail shows the record
 * and binds its workflow nodes to a combo box. hlSubmit_Click then does the work. It updates the
 * user's workflow node and the semicolon-delimited user lists, saves uploaded files, and appends a
 * log entry and an opinion entry. It commits everything with one SubmitChanges call and then runs
 * the client-side CloseAndRebind script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using VOfficeProject;
using Telerik.Web.UI;
using System.IO;

public class VBDi_VBChuaGiaoXuLy_ChoYKien : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected System.Web.UI.WebControls.LinkButton hlSubmit;
    protected System.Web.UI.WebControls.Label lblPhanLoai;
    protected System.Web.UI.WebControls.Label lblSoVanBanGoc;
    protected System.Web.UI.WebControls.Label lblTrichYeu;
    protected RadComboBox rcbTrangThaiXuLy;
    protected System.Web.UI.WebControls.TextBox txtYKienXuLy;
    protected RadComboBox rcbGuiTinNhan;
    protected RadAsyncUpload rauFiles;
    protected System.Web.UI.WebControls.Label lblStatus;
    /// <summary>
    /// Static fields are initialized before instance fields, so folderPath is already set when this
    /// physical base path is built.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\" + @"Uploads\" + folderPath + "\\";
    public string resultPath = "/Uploads/";
    public static string folderPath = "VanBanDinqtfile";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each request gets a new page instance, so these appends start again from the initializer
        // values. resultPath becomes "/Uploads/VanBanDinqtfile/<year>/<month>/", with no leading
        // zero on the month, and des points to the matching folder on disk.
        resultPath += folderPath;
        des += DateTime.Now.Year.ToString();
        // Each level is created separately so that the year folder exists before the month folder
        // is made inside it.
        if (!System.IO.Directory.Exists(des))
            System.IO.Directory.CreateDirectory(des);
        des += "\\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(des))
            System.IO.Directory.CreateDirectory(des);
        resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            loadDetail();
        }
    }

    private void loadDetail()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        List<clsUsers> theo_doi_users = new List<clsUsers>();
        var qry_theo_doi_users = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
        var Chuc_vu = db.DM_ChucVus;
        foreach (var item in qry_theo_doi_users)
        {
            clsUsers a = new clsUsers();
            a.UserName = item.MaDanhBa;
            a.TenTaiKhoan = item.HoVaTen;

            string ChucVu = "-";
            // ChucVu is a ';'-separated list of "id#…" pieces. For each non-empty piece, the
            // number before '#' is looked up in DM_ChucVus and its MaChucVu is appended after the
            // starting "-". For example, "3#x;5#y;" gives "-A,B," and the Substring then trims it
            // to "-A,B".
            string[] mChuVu = item.ChucVu.Split(';');
            foreach (string c in mChuVu)
            {
                if (c != null && c != "")
                {
                    string[] psChucVu = c.Split('#');
                    ChucVu += Chuc_vu.FirstOrDefault(o => o.Id == Convert.ToInt32(psChucVu[0])).MaChucVu + ",";
                }
            }
            // This removes the trailing comma. If there were no pieces, "-" is cut down to an
            // empty string.
            ChucVu = ChucVu.Substring(0, ChucVu.Length - 1);
            a.TenTaiKhoan += ChucVu;
            theo_doi_users.Add(a);
        }

        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        //quan trọng
        var dsXuLyComboNodeID = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy).Where(o => o.NodeID != ";root;");
        rcbGuiTinNhan.DataSource = dsXuLyComboNodeID;
        rcbGuiTinNhan.DataValueField = "NodeID";
        rcbGuiTinNhan.DataTextField = "Title";
        rcbGuiTinNhan.DataBind();

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        DM_LoaiVanBan loai_van_ban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (loai_van_ban != null)
        {
            lblPhanLoai.Text = loai_van_ban.TenLoaiVanBan;
        }
        // The match is a substring test on "<user>;". When it matches, the status is preselected
        // as "Để biết".
        if (detail.DanhSachNguoiKhongXuLy != null && detail.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
        {
            rcbTrangThaiXuLy.SelectedValue = "Để biết";
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DataClassesDataContext db = new DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var temp = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        var u = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
        //luồng xử lý Xml
        List<clsLuongXuLy> dsXuLy = XuLy.Convert_LuongXuLy_toList_VBD(temp.LuongXuLy);
        //tìm node của người xử lý
        var nodeYKien = dsXuLy.FirstOrDefault(o => o.Title.Contains(u.HoVaTen));
        if (nodeYKien != null && nodeYKien.NodeID != null)
        {
            //tìm node của người ký
            var dsXuLyChildNode = dsXuLy.Where(o => o.ParentNode != null && o.ParentNode.Equals(nodeYKien.NodeID));
            if (dsXuLyChildNode != null && dsXuLyChildNode.Count() > 0)
            {
                foreach (var item in dsXuLyChildNode)
                {
                    //bỏ người ký ra khỏi danh sách xem
                    if (temp.DanhSachNguoiXem != null)
                    {
                        // The first branch handles an id at the very start of the list. For
                        // example, "12;34;" with child ";12;" becomes ";34;". The second branch
                        // replaces ";id;" in the middle of the list with a single ";".
                        if (temp.DanhSachNguoiXem.StartsWith(item.NodeID.Replace(";", "") + ";"))
                        {
                            temp.DanhSachNguoiXem = temp.DanhSachNguoiXem.Replace(item.NodeID.Replace(";", "") + ";", ";");
                        }
                        else if (temp.DanhSachNguoiXem.Contains(";" + item.NodeID.Replace(";", "")))
                        {
                            temp.DanhSachNguoiXem = temp.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";");
                        }
                    }
                }
            }
        }
        if (nodeYKien != null)
        {
            // The opinion text and its time are recorded only when text was entered. The status
            // change below happens either way.
            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                nodeYKien.DaChoYKien = txtYKienXuLy.Text;
                nodeYKien.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            // Choosing "Đã xử lý" stamps the node's TrangThai with the current time. Any other
            // choice changes the node's role to ";db;" / ";Để biết;".
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                nodeYKien.TrangThai = "Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
            }
            else
            {
                nodeYKien.RoleID = ";db;";
                nodeYKien.Roles = ";Để biết;";
            }
        }

        // The node changes made above are written back to the record by serializing dsXuLy into
        // LuongXuLy.
        temp.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(dsXuLy);

        // Each of the four lists gets the same treatment. It is given a leading ';' and then
        // ";<user>;" is removed from it. For example, "a;b;" for user a becomes ";a;b;" and then
        // ";b;". A null list, or one a single character long, is reset to ";".
        if (temp.DanhSachNguoiChuaXuLy != null && temp.DanhSachNguoiChuaXuLy.Length > 1)
        {
            if (!temp.DanhSachNguoiChuaXuLy.StartsWith(";"))
            {
                temp.DanhSachNguoiChuaXuLy = ";" + temp.DanhSachNguoiChuaXuLy;
            }
            temp.DanhSachNguoiChuaXuLy = temp.DanhSachNguoiChuaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
            temp.DanhSachNguoiChuaXuLy = ";";
        if (temp.DanhSachNguoiDangXuLy != null && temp.DanhSachNguoiDangXuLy.Length > 1)
        {
            if (!temp.DanhSachNguoiDangXuLy.StartsWith(";"))
            {
                temp.DanhSachNguoiDangXuLy = ";" + temp.DanhSachNguoiDangXuLy;
            }
            temp.DanhSachNguoiDangXuLy = temp.DanhSachNguoiDangXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
            temp.DanhSachNguoiDangXuLy = ";";
        if (temp.DanhSachNguoiDaXuLy != null && temp.DanhSachNguoiDaXuLy.Length > 1)
        {
            if (!temp.DanhSachNguoiDaXuLy.StartsWith(";"))
            {
                temp.DanhSachNguoiDaXuLy = ";" + temp.DanhSachNguoiDaXuLy;
            }
            temp.DanhSachNguoiDaXuLy = temp.DanhSachNguoiDaXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
            temp.DanhSachNguoiDaXuLy = ";";
        if (temp.DanhSachNguoiKhongXuLy != null && temp.DanhSachNguoiKhongXuLy.Length > 1)
        {
            if (!temp.DanhSachNguoiKhongXuLy.StartsWith(";"))
            {
                temp.DanhSachNguoiKhongXuLy = ";" + temp.DanhSachNguoiKhongXuLy;
            }
            temp.DanhSachNguoiKhongXuLy = temp.DanhSachNguoiKhongXuLy.Replace(";" + User.Identity.Name + ";", ";");
        }
        else
            temp.DanhSachNguoiKhongXuLy = ";";
        // Because each list now ends in ';', appending "<user>;" keeps the format. The user goes
        // into exactly one of DaXuLy or KhongXuLy, depending on the chosen status.
        if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
        {
            temp.DanhSachNguoiDaXuLy = temp.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
            temp.DanhSachNguoiChoYKien = temp.DanhSachNguoiChoYKien + User.Identity.Name + ";";
        }
        else
        {
            temp.DanhSachNguoiKhongXuLy = temp.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
        }
        //nhật ký
        var nhatKy = XuLy.Convert_NhatKy_toList(temp.vbdLog);
        // New file ids continue from the current largest Id, and fileId is incremented once per
        // uploaded file. An empty table starts at 1.
        long fileId = 0;
        if (db.VanBanDinqtfiles.Count() > 0)
        {
            fileId = db.VanBanDinqtfiles.Max(o => o.Id);
        }


        clsNhatKy ykien = new clsNhatKy();
        foreach (Telerik.Web.UI.UploadedFile f in rauFiles.UploadedFiles)
        {
            int count = 0;
            string physicalPath = Server.MapPath("~" + resultPath);
            string pathToCheck = Path.Combine(physicalPath, f.GetNameWithoutExtension() + f.GetExtension());
            string FName = f.GetNameWithoutExtension() + f.GetExtension();
            // A taken name gets "_1", "_2", and so on before the extension until a free one is
            // found. For example, "a.pdf" becomes "a_1.pdf". Files are written to disk here,
            // before SubmitChanges runs.
            while (File.Exists(pathToCheck))
            {
                count++;
                pathToCheck = Path.Combine(physicalPath, f.GetNameWithoutExtension() + "_" + count.ToString() + f.GetExtension());
                FName = f.GetNameWithoutExtension() + "_" + count.ToString() + f.GetExtension();
            }
            f.SaveAs(pathToCheck);
            VanBanDinqtfile item = new VanBanDinqtfile();
            item.Id = fileId = fileId + 1;
            item.Name = FName;
            item.VanBanFileId = temp.Id;
            item.Path = resultPath + FName;
            db.VanBanDinqtfiles.InsertOnSubmit(item);
            // ATT collects the saved names, each followed by a comma. The same string is copied
            // onto the opinion entry.
            ykien.ATT += FName + ",";
        }

        // The log entry's STT is the existing count plus one, while the opinion entry below uses
        // the count as it stands.
        ykien.STT = (nhatKy.Count() + 1).ToString();
        ykien.ID = Guid.NewGuid().ToString();
        ykien.User = u.HoVaTen;
        ykien.UserName = u.MaDanhBa;
        ykien.Time = DateTime.Now;
        ykien.Title = "Cho ý kiến";
        ykien.Body = txtYKienXuLy.Text;
        nhatKy.Add(ykien);
        temp.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatKy);
        //ý kiến
        List<clsYKienXuLy> YKien = XuLy.Convert_YKienXuLy_toList(temp.YKienXuLy);
        clsYKienXuLy ykienxuly = new clsYKienXuLy();
        ykienxuly.STT = YKien.Count().ToString();
        ykienxuly.Id = Guid.NewGuid().ToString();
        ykienxuly.User = ykien.User;
        ykienxuly.UserName = u.MaDanhBa;
        ykienxuly.Time = DateTime.Now;
        ykienxuly.Title = "Cho ý kiến";
        ykienxuly.Body = txtYKienXuLy.Text;
        ykienxuly.ATT = ykien.ATT;
        YKien.Add(ykienxuly);
        temp.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKien);
        // The record updates and the new file rows are saved in this single call.
        db.SubmitChanges();
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
