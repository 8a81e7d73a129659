/*
 * Shows an incoming-document record, chosen by the Id query-string value, and hands it to a leader
 * picked from a combo box. Page_Load builds the upload folder path for the current year and month.
 * On the first load, loadDetail fills the combo and the labels. On submit, hlSubmit_Click rewrites
 * the record's XML processing flow, saves the uploaded files and adds a log entry and an opinion
 * entry. All database changes are then committed in one SubmitChanges call, after which the
 * client-side CloseAndRebind script runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;


public partial class VBDen_VBChuaPhe_ChuyenXuLy : System.Web.UI.Page
{
    VOfficeProject.DataClassesDataContext db;
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// This is the physical folder root; Page_Load appends the year and month folders to it. The
    /// page object is created fresh for each request, so these appends never pile up.
    /// </summary>
    public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    public string resultPath = "/Uploads/" + folderPath;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        des += DateTime.Now.Year.ToString();

        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        // The month is not zero-padded, so month 5 gives the folder "5", not "05".
        des += "\\" + DateTime.Now.Month;

        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        // This URL path mirrors des. hlSubmit_Click maps it back to disk to save files and also
        // stores it as each file row's Path prefix.
        resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            loadDetail();
        }
    }
    void loadDetail()
    {
        VOfficeProject.DataClassesDataContext dtc = new VOfficeProject.DataClassesDataContext();
        List<clsUsers> userLst = new List<clsUsers>();
        // Only directory entries whose PhongBan text contains this exact department tag are
        // offered as leaders.
        var lstlds = from o in dtc.DanhBas
                     where
                  o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")
                     orderby o.ThuTu
                     select o;
        var arralCV = dtc.DM_ChucVus;
        foreach (var row in lstlds)
        {
            clsUsers u = new clsUsers();
            u.UserName = row.MaDanhBa;
            u.TenTaiKhoan = row.HoVaTen;
            var chucvu = "-";
            // ChucVu holds ';'-separated "id#..." entries, and each id is looked up in DM_ChucVus.
            // For example, "3#x;5#y;" builds "-A,B,", which is trimmed to "-A,B". With no entries,
            // "-" is trimmed to "", so the name stays bare.
            var arrChucVu = row.ChucVu.Split(';');
            foreach (var item in arrChucVu)
            {
                if (item != null)
                {
                    if (item != "")
                    {
                        var mChuVu = item.Split('#');
                        chucvu += arralCV.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }

            }
            chucvu = chucvu.Substring(0, chucvu.Length - 1);
            u.TenTaiKhoan += chucvu;
            userLst.Add(u);
        }
        rcbLD.DataSource = userLst;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();

        // Every later field read uses the record with this Id.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VOfficeProject.VanBanDen_garlero detail = dtc.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }
        var LoaiVanBan = dtc.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (LoaiVanBan != null)
        {
            lblPhanLoai.Text = LoaiVanBan.TenLoaiVanBan;
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        VOfficeProject.DataClassesDataContext dtc = new VOfficeProject.DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        VOfficeProject.VanBanDen_garlero detail = dtc.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        detail.NhomXuLyTiep = ";" + rcbLD.SelectedValue + ";";
        detail.NhomXem = null;
        List<clsLuongXuLy> lxlLst = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);

        // The second flow node is dropped, so the former third node moves to index 1. That node is
        // relabelled as the directing node and hung from the root.
        lxlLst.Remove(lxlLst[1]);
        lxlLst[1].Title = lxlLst[1].Title.Replace("(Phê duyệt)", "(Chỉ đạo)");
        lxlLst[1].Roles = ";Chỉ đạo;";
        lxlLst[1].RoleID = ";ct;";
        lxlLst[1].ParentNode = ";root;";

        // The chosen leader becomes a new approving node, placed as a child of the node at index
        // 1.
        clsLuongXuLy lxl = new clsLuongXuLy();
        lxl.NodeID = ";" + rcbLD.SelectedValue + ";";
        lxl.ParentNode = lxlLst[1].NodeID;
        lxl.RoleID = ";pct;";
        lxl.Roles = ";Phê duyệt;";
        lxl.Title = rcbLD.SelectedItem.Text + "(Phê duyệt)";
        lxlLst.Add(lxl);

        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lxlLst);

        List<clsNhatKy> nkLst = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        long NId = 0;
        // Ids are assigned here rather than by the database: the current maximum plus one per
        // file. An empty table leaves 0, so the first file gets id 1.
        if (dtc.VanBanDennqtfiles.Count() > 0)
        {
            NId = dtc.VanBanDennqtfiles.Max(o => o.Id);
        }

        clsNhatKy nk = new clsNhatKy();
        foreach (Telerik.Web.UI.UploadedFile file in rauFiles.UploadedFiles)
        {

            int? i = 0;
            string resuilt = Server.MapPath("~" + resultPath);
            string path = System.IO.Path.Combine(resuilt, file.GetNameWithoutExtension() + file.GetExtension());
            string FileName = file.GetNameWithoutExtension() + file.GetExtension();
            // A clashing name gets a counter suffix, so a second "report.pdf" is saved as
            // "report_1.pdf", then "report_2.pdf".
            while (System.IO.File.Exists(path))
            {
                i++;
                path = System.IO.Path.Combine(resuilt, file.GetNameWithoutExtension() + "_" + i.ToString() + file.GetExtension());
                FileName = file.GetNameWithoutExtension() + "_" + i.ToString() + file.GetExtension();
            }
            file.SaveAs(path);
            VOfficeProject.VanBanDennqtfile fileOfWorks = new VOfficeProject.VanBanDennqtfile();
            fileOfWorks.Id = NId = NId + 1;
            fileOfWorks.Name = FileName;
            fileOfWorks.VanBanFileId = detail.Id;
            fileOfWorks.Path = resultPath + FileName;

            dtc.VanBanDennqtfiles.InsertOnSubmit(fileOfWorks);

            // One log entry is shared by all files, so ATT collects every name followed by a
            // comma, for example "a.pdf,b.pdf,".
            nk.ATT += FileName + ",";
        }

        nk.STT = (nkLst.Count() + 1).ToString();
        nk.ID = Guid.NewGuid().ToString();
        // The log names the account matching node 1's NodeID with its semicolons removed; UserName
        // keeps the semicolons.
        nk.User = dtc.Users.FirstOrDefault(o => o.Account == lxlLst[1].NodeID.Replace(";", "")).Name;
        nk.UserName = lxlLst[1].NodeID;
        nk.Time = DateTime.Now;
        nk.Title = "Chuyển xử lý";
        nk.Body = txtYKienXuLy.Text;
        nk.NguoiChuTri = lxl.Title;
        nkLst.Add(nk);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(nkLst);

        List<clsYKienXuLy> ykLst = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
        clsYKienXuLy yk = new clsYKienXuLy();
        yk.STT = (ykLst.Count() + 1).ToString();
        yk.Id = Guid.NewGuid().ToString();
        yk.User = nk.User;
        // Unlike User, this records the signed-in identity rather than the account from node 1.
        yk.UserName = User.Identity.Name;
        yk.Time = DateTime.Now;
        yk.Title = "Chuyển xử lý";
        yk.Body = txtYKienXuLy.Text;
        yk.ATT = nk.ATT;
        ykLst.Add(yk);
        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykLst);

        detail.NguoiChuTri = rcbLD.SelectedValue;
        detail.NhomXem = null;
        // Only the new leader node is left pending.
        detail.DanhSachNguoiChuaXuLy = lxl.NodeID;

        // The record changes and the new file rows are committed together here. The files
        // themselves were already written to disk in the loop above.
        dtc.SubmitChanges();

        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }


}
