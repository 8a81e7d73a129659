/*
 * Shows an outgoing document's number, summary and type, looked up by the Id query parameter, and
 * records the current user's opinion on submit. On submit the page marks the user's entry in the
 * processing flow and adds them to the opinion-giver list. It saves the uploaded attachments into
 * a year/month folder and appends both a log entry and an opinion entry. Page_Load prepares des
 * and resultPath on each request, and hlSubmit_Click relies on them to place files. Every database
 * change is committed by a single SubmitChanges, and then the client script CloseAndRebind runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.VBDi
{
    public class VBTrinhLDPhong_ChoYKien : System.Web.UI.Page
    {
        public static string folderPath = "VanBanDinqtfile";
        DataClassesDataContext db;
        /// <summary>
        /// Field initializers run for each new page instance, so the appends in Page_Load start
        /// from this base on every request rather than piling up.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/";

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected Label lblPhanLoai;
        protected Label lblSoVanBanGoc;
        protected Label lblTrichYeu;
        protected TextBox txtYKienXuLy;
        protected RadAsyncUpload rauFiles;
        protected Label lblStatus;

        protected void Page_Load(object sender, EventArgs e)
        {
            // For example, resultPath goes from "/Uploads/" to
            // "/Uploads/VanBanDinqtfile/<year>/<month>/", with the month unpadded (3, not 03). des
            // becomes the matching physical folder.
            resultPath += folderPath;
            des += System.DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            des += "\\" + System.DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";

            // Because this runs on postbacks too, the upload folder exists before hlSubmit_Click
            // saves into it.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                loadDetail();
            }

        }

        private void loadDetail()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> res = new List<clsUsers>();
            // Each contact's display name gets its position codes appended. For example, ChucVu
            // "3#x;5#y;" splits into "3#x", "5#y" and "", and the empty part is skipped. strCV
            // builds up as "-A,B," and the last character is then cut, giving "-A,B", where A and
            // B are the MaChucVu values for Ids 3 and 5. With no entries, "-" itself is cut to "".
            var danhbas =
                (from dm in db.DanhBas where dm.PhongBan.Contains("8#Lãnh đạo Cảng vụ;") select dm)
                .Distinct()
                .ToList();
            var tbl = db.DM_ChucVus;
            foreach (var dm in danhbas)
            {
                clsUsers r = new clsUsers();
                r.UserName = dm.MaDanhBa;
                r.TenTaiKhoan = dm.HoVaTen;
                string strCV = "-";
                foreach (var s in dm.ChucVu.Split(';'))
                {
                    if (s != null && s != "")
                    {
                        // The number before '#' is looked up as a DM_ChucVus Id.
                        strCV = strCV + tbl.FirstOrDefault(o => o.Id == Convert.ToInt32(s.Split('#')[0])).MaChucVu + ",";
                    }
                }
                strCV = strCV.Substring(0, strCV.Length - 1);
                r.TenTaiKhoan = r.TenTaiKhoan + strCV;
                res.Add(r);
            }
            // A missing Id gives 0, because Convert.ToInt32 of null returns 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }

            var ldv = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (ldv != null)
            {
                lblPhanLoai.Text = ldv.TenLoaiVanBan;
            }

        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {

            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            var ldPhong = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

            // The first flow entry whose Title contains the user's full name gets the opinion text
            // and a timestamp, but only when the text is non-empty. The flow is re-serialized
            // whenever an entry matches, even if the text is empty.
            List<clsLuongXuLy> luongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
            if (luongXuLy != null && luongXuLy.Count() > 0)
            {
                var itemXL = luongXuLy.FirstOrDefault(o => o.Title.Contains(ldPhong.HoVaTen));
                if (itemXL != null)
                {
                    if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                    {
                        itemXL.DaChoYKien = txtYKienXuLy.Text;
                        itemXL.ThoiGianChoYKien = System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongXuLy);
                }
            }
            // Null lists become "" so the appends below yield "user;". DanhSachNguoiChoYKien grows
            // with each submit, while DanhSachNguoiXem is overwritten with only the current user.
            if (detail.DanhSachNguoiChoYKien == null)
            {
                detail.DanhSachNguoiChoYKien = "";
            }
            if (detail.DanhSachNguoiDangXuLy == null)
            {
                detail.DanhSachNguoiDangXuLy = "";
            }
            detail.DanhSachNguoiChoYKien = detail.DanhSachNguoiChoYKien + User.Identity.Name + ";";
            detail.DanhSachNguoiXem = User.Identity.Name + ";";
            var lstNK = XuLy.Convert_NhatKy_toList(detail.vbdLog);

            // New file Ids continue from the current maximum and go up by one for each saved file.
            // An empty table starts them at 1.
            long idMaxFile = 0;
            if (db.VanBanDinqtfiles.Count() > 0)
            {
                idMaxFile = db.VanBanDinqtfiles.Max(o => o.Id);
            }

            var logThem = new clsNhatKy();
            foreach (UploadedFile f in rauFiles.UploadedFiles)
            {
                int count = 0;
                string appPath = Server.MapPath("~" + resultPath);
                string uploadedName = System.IO.Path.GetFileName(f.GetNameWithoutExtension() + f.GetExtension());
                string baseName = System.IO.Path.GetFileNameWithoutExtension(uploadedName);
                string extension = System.IO.Path.GetExtension(uploadedName);
                string fullpathNew = System.IO.Path.Combine(appPath, baseName + extension);
                string nameFileNew = baseName + extension;
                // A name clash picks the next free suffix: if "a.pdf" exists, it tries "a_1.pdf",
                // then "a_2.pdf", and so on.
                while (System.IO.File.Exists(fullpathNew))
                {
                    count++;
                    fullpathNew = System.IO.Path.Combine(appPath,
                        baseName + "_" + count + extension);
                    nameFileNew = baseName + "_" + count + extension;
                }
                // A file whose base name is empty, or whose resolved path lies outside the upload
                // folder, is neither saved nor logged. The trailing separator stops a sibling
                // folder with the same prefix from matching.
                string appRoot = System.IO.Path.GetFullPath(appPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                if (string.IsNullOrEmpty(baseName) || !System.IO.Path.GetFullPath(fullpathNew).StartsWith(appRoot, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // The file is written to disk at once, while its database row waits for
                // SubmitChanges.
                f.SaveAs(fullpathNew);
                var file = new VanBanDinqtfile();
                file.Id = ++idMaxFile;
                file.Name = nameFileNew;
                file.VanBanFileId = detail.Id;
                file.Path = resultPath + nameFileNew;
                db.VanBanDinqtfiles.InsertOnSubmit(file);

                // ATT collects the saved names with a trailing comma, for example
                // "a.pdf,a_1.pdf,".
                logThem.ATT = logThem.ATT + nameFileNew + ",";

            }

            // The sequence number is one past the current entry count, stored as a string.
            logThem.STT = lstNK.Count() + 1 + "";
            logThem.ID = Guid.NewGuid() + "";
            logThem.User = ldPhong.HoVaTen;
            logThem.UserName = ldPhong.MaDanhBa;
            logThem.Time = System.DateTime.Now;
            logThem.Title = "Cho ý kiến";
            logThem.Body = txtYKienXuLy.Text;
            lstNK.Add(logThem);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);

            // The same opinion text is also stored in the separate YKienXuLy list, which keeps its
            // own sequence numbering.
            var lstYKX = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            var ykienXLyThem = new clsYKienXuLy();

            ykienXLyThem.STT = lstYKX.Count() + 1 + "";
            ykienXLyThem.Id = Guid.NewGuid() + "";
            ykienXLyThem.User = logThem.User;
            ykienXLyThem.UserName = ldPhong.HoVaTen;
            ykienXLyThem.Time = System.DateTime.Now;
            ykienXLyThem.Title = "Cho ý kiến";
            ykienXLyThem.Body = txtYKienXuLy.Text;
            lstYKX.Add(ykienXLyThem);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKX);
            // This single call commits the changes to detail together with all the new file rows.
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
