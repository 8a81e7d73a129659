/*
 * Code-behind for a popup page where the signed-in user records an opinion and a processing status
 * on one incoming document, chosen by the Id query string. Page_Load builds this month's upload
 * folder, and on the first request loadDetail fills the labels and preselects the status from the
 * record's semicolon-delimited user lists. hlSubmit_Click removes the user from every status list
 * and appends them to the one matching the chosen status. It also updates the user's node in the
 * LuongXuLy flow, saves uploaded files, and appends entries to the XML log and opinion history. It
 * then submits once and runs CloseAndRebind() in the browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

using System.Web.UI.HtmlControls;

using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;

using ExcelDataReader;
using System.Data;
using ExcelDataReader.Log;
using System.Linq.Expressions;
using System.Web.UI.WebControls.WebParts;

using System.Data.Linq.SqlClient;
using VOfficeProject;

public class VBDen_VBChuaGiaoXuLy_ChoYKien : System.Web.UI.Page
{
    /// <summary>
    /// Data context opened on every request in Page_Load; loadDetail and hlSubmit_Click each create
    /// their own context.
    /// </summary>
    private DataClassesDataContext db;
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane1;
    protected LinkButton hlSubmit;
    protected RadPane Radpane2;
    protected Label lblPhanLoai;
    protected Label lblSoVanBanGoc;
    protected Label lblTrichYeu;
    protected RadComboBox rcbTrangThaiXuLy;
    protected TextBox txtYKienXuLy;
    protected RadAsyncUpload rauFiles;
    protected Label lblStatus;
    /// <summary>
    /// Physical root of the upload folder. Page_Load appends the year and month to it on each
    /// request, because field initialisers run again for every page instance.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + VBDen_VBChuaGiaoXuLy_ChoYKien.folderPath + "\\";
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// Virtual counterpart of des. Page_Load extends it to
    /// "/Uploads/&lt;folder&gt;/&lt;year&gt;/&lt;month&gt;/", and that value is stored in each file
    /// row's Path.
    /// </summary>
    public string resultPath = "/Uploads/" + VBDen_VBChuaGiaoXuLy_ChoYKien.folderPath;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();

        // The year folder is created before the month folder because CreateDirectory is called
        // level by level here. Month numbers are not zero-padded, so the path reads like
        // "...\2024\5".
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

        resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        // Fields are filled only on the first load, so a postback keeps the user's selected status
        // and typed opinion.
        if (!IsPostBack)
        {
            loadDetail();
        }

    }

    private void loadDetail()
    {
        var dbc = new DataClassesDataContext();
        var ps = new List<clsUsers>();

        // The display list is built from directory entries whose PhongBan contains the literal
        // department tag. Each name gets its position codes appended.
        var lists = dbc.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
        var lists_DM_ChucVu = dbc.DM_ChucVus;
        foreach (var itm in lists)
        {
            var u = new clsUsers();
            u.UserName = itm.MaDanhBa;
            u.TenTaiKhoan = itm.HoVaTen;

            var chuvu = "-";
            // ChucVu holds entries like "3#X;5#Y;". The empty piece after the final ';' is
            // skipped, and each id before '#' is looked up in DM_ChucVus. With codes A and B,
            // chuvu grows from "-" to "-A,B,".
            var splits = itm.ChucVu.Split(';');
            foreach (var splits_item in splits)
            {
                if (splits_item != null && splits_item != "")
                {
                    string[] mChuVu = splits_item.Split('#');
                    chuvu += lists_DM_ChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }

            }

            // Drops the trailing comma, giving "-A,B". With no positions, "-" is cut to an empty
            // string.
            chuvu = chuvu.Substring(0, chuvu.Length - 1);
            u.TenTaiKhoan += chuvu;
            ps.Add(u);
        }

        // Expects Id to name an existing VanBanDen_nqts row, because detail is dereferenced below
        // without a check.
        var Id = Convert.ToInt32(Request.QueryString["Id"]);

        var detail = dbc.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        var lsXL = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;");

        lblSoVanBanGoc.Text = detail.SoGhiSo;

        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }

        var loai = dbc.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (loai != null)
        {
            lblPhanLoai.Text = loai.TenLoaiVanBan;
        }

        // A ';' is prefixed so that a user at the start of the list also matches ";name;". The
        // checks run in order, so membership in the KhongXuLy list wins over DaXuLy, and any other
        // case falls back to the in-progress item.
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

        // Only the approver sees and edits GhiChu. hlSubmit_Click applies the same check before
        // writing it back.
        if (detail.NguoiPheDuyet != null && detail.NguoiPheDuyet.Equals(User.Identity.Name))
        {
            txtYKienXuLy.Text = detail.GhiChu;
        }

    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DataClassesDataContext dbc = new DataClassesDataContext();
        var Id = Convert.ToInt32(Request.QueryString["Id"]);
        var detail = dbc.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);


        if (detail.NguoiPheDuyet != null && detail.NguoiPheDuyet.Equals(User.Identity.Name))
        {
            detail.GhiChu = txtYKienXuLy.Text;
        }

        var user = dbc.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

        var lsXL = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);

        // Flow nodes are identified by ";username;". The user's node, if any, is the one whose
        // TrangThai and opinion fields are updated below.
        var nodeYKien = lsXL.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";");



        if (nodeYKien != null && nodeYKien.NodeID != null)
        {
            // For each child node of the user's node, the child's name is removed from
            // DanhSachNguoiXem. A leading "u1;..." becomes ";...", and an inner ";u1;" becomes
            // ";".
            var nodeCons = lsXL.Where(o => o.ParentNode != null && o.ParentNode.Equals(nodeYKien.NodeID));
            if (nodeCons != null && nodeCons.Count() > 0)
            {
                foreach (var item in nodeCons)
                {
                    if (detail.DanhSachNguoiXem != null)
                    {
                        if (detail.DanhSachNguoiXem.StartsWith(item.NodeID.Replace(";", "") + ";"))
                        {
                            detail.DanhSachNguoiXem = ";" + detail.DanhSachNguoiXem.Substring((item.NodeID.Replace(";", "") + ";").Length);
                        }
                        else if (detail.DanhSachNguoiXem.Contains(";" + item.NodeID.Replace(";", "")))
                        {
                            detail.DanhSachNguoiXem = detail.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";");
                        }
                    }
                }
            }

        }




        // Each of the four status lists is first normalised to start with ';'. The user is then
        // removed, so ";a;b;" becomes ";a;" for user b. A null list or one of length 1 or less is
        // reset to ";", so appending "b;" later yields ";b;". All four are cleared before the
        // switch, so the user ends up in exactly one list.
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


        // The selected item's text picks the target list. "Không xử lý" and "Để biết" both go to
        // DanhSachNguoiKhongXuLy with the same TrangThai text. Text that matches no case leaves
        // the user in no list.
        switch (rcbTrangThaiXuLy.SelectedItem.Text)
        {
            case "Đang xử lý":
                if (nodeYKien != null)
                {
                    nodeYKien.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                break;
            case "Đã giao xử lý":
                if (nodeYKien != null)
                {
                    nodeYKien.TrangThai = "Đã chuyển xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                break;
            case "Đã xử lý":
                if (nodeYKien != null)
                {
                    nodeYKien.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
                break;
            case "Không xử lý":
                if (nodeYKien != null)
                {
                    nodeYKien.TrangThai = "Không xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                break;
            case "Để biết":
                if (nodeYKien != null)
                {
                    nodeYKien.TrangThai = "Không xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                break;
        }


        // The opinion and its time are stored on the node only when text was entered and the user
        // has a node in the flow.
        if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0 && nodeYKien != null)
        {
            nodeYKien.DaChoYKien = txtYKienXuLy.Text;
            nodeYKien.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }

        var log = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        long IDFILE = 0;
        // New file ids continue from the current maximum, or from 1 when the table is empty. They
        // are assigned in upload order by pre-incrementing IDFILE.
        if (dbc.VanBanDennqtfiles.Count() > 0)
        {
            IDFILE = dbc.VanBanDennqtfiles.Max(o => o.Id);
        }

        var added = new clsNhatKy();
        foreach (UploadedFile postedFile in rauFiles.UploadedFiles)
        {
            int i = 0;
            string rootFolder = Server.MapPath("~" + resultPath);
            string strPath = Path.Combine(rootFolder, postedFile.GetNameWithoutExtension() + postedFile.GetExtension());
            string fileName = postedFile.GetNameWithoutExtension() + postedFile.GetExtension();
            // A numeric suffix is added until the name is free, so if report.pdf exists the file
            // becomes report_1.pdf, then report_2.pdf.
            while (System.IO.File.Exists(strPath))
            {
                i++;
                strPath = Path.Combine(
                    rootFolder, postedFile.GetNameWithoutExtension() + "_" + i + postedFile.GetExtension()
                    );
                fileName = postedFile.GetNameWithoutExtension() + "_" + i + postedFile.GetExtension();
            }
            postedFile.SaveAs(strPath);


            var fileAdded = new VanBanDennqtfile();

            fileAdded.Id = ++IDFILE;
            fileAdded.Name = fileName;
            fileAdded.VanBanFileId = detail.Id;
            fileAdded.Path = resultPath + fileName;

            dbc.VanBanDennqtfiles.InsertOnSubmit(fileAdded);

            // ATT collects the saved names, each followed by a comma, and is reused for the
            // opinion-history entry below.
            added.ATT += fileName + ",";
        }

        // STT is the one-based position in the log. The new entry is always logged, even with no
        // text and no files.
        added.STT = (log.Count() + 1).ToString();
        added.ID = Guid.NewGuid().ToString();
        // user is the directory entry for the signed-in name and must exist, or these assignments
        // throw.
        added.User = user.HoVaTen;
        added.UserName = user.MaDanhBa;
        added.Time = DateTime.Now;
        added.Title = "Cho ý kiến";
        added.Body = txtYKienXuLy.Text;

        log.Add(added);

        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(log);

        // An opinion-history entry is added only when text was entered. Its STT counts from that
        // list's own length.
        if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
        {
            var logYK = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            var addedYK = new clsYKienXuLy();
            addedYK.STT = (logYK.Count() + 1).ToString();
            addedYK.Id = Guid.NewGuid().ToString();
            addedYK.User = added.User;
            addedYK.UserName = user.HoVaTen;
            addedYK.Time = DateTime.Now;
            addedYK.Title = "Cho ý kiến";
            addedYK.Body = txtYKienXuLy.Text;
            addedYK.ATT = added.ATT;
            logYK.Add(addedYK);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(logYK);
        }


        // The flow list, edited through nodeYKien and lsXL, is serialised back before the single
        // SubmitChanges. That call writes the record and the new file rows together.
        detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lsXL);
        dbc.SubmitChanges();
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }

}
