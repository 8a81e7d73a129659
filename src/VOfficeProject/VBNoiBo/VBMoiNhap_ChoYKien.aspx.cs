/*
 * Lets the signed-in user record a status and an opinion on one VanBanNoiBo_nqts record, chosen by
 * the query-string Id. Page_Load prepares a year/month upload folder on disk and the matching URL
 * in resultPath. On the first load, loadDetail fills the labels and preselects a status.
 * hlSubmit_Click removes the user from every status list and adds them to the one that matches the
 * chosen status. It also updates the user's node in LuongXuLy and saves uploaded files with new
 * VanBanNoiBonqtfile rows. It then appends a log entry, and an opinion entry when text is given,
 * commits everything in one SubmitChanges and calls the CloseAndRebind client function.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using Telerik.Web.UI;

namespace VOfficeProject.VBNoiBo {
    public class VBMoiNhap_ChoYKien : Page {
        private DataClassesDataContext db;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected System.Web.UI.WebControls.LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected System.Web.UI.WebControls.Label lblPhanLoai;
        protected System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected System.Web.UI.WebControls.Label lblTrichYeu;
        protected RadComboBox rcbTrangThaiXuLy;
        protected System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected RadAsyncUpload rauFiles;
        protected System.Web.UI.WebControls.Label lblStatus;
        /// <summary>
        /// This value is shared by every instance; both des and resultPath are built from it.
        /// </summary>
        public static string folderPath = "VanBanNoiBonqtfile";
        /// <summary>
        /// This field is set when each page object is built. Page_Load then adds "\\" + year and
        /// "\\" + month; the month is not zero-padded, so month 3 becomes "3".
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// This is a site-relative URL. Page_Load adds "/year/month/" so it names the same folder
        /// as des, and file Path values are built from it.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, System.EventArgs e) {

            db = new DataClassesDataContext();
            // Every request, postbacks included, builds des again and creates any missing folders
            // before files are saved.
            des = des + DateTime.Now.Year.ToString();
            if (!Directory.Exists(des)) {
                Directory.CreateDirectory(des);
            }

            des = des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des)) {
                Directory.CreateDirectory(des);
            }

            // The submit handler maps this URL back with Server.MapPath, so it must stay in step
            // with the folders created above.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack) {
                loadDetail();
            }
        }

        private void loadDetail() {
            var db = new DataClassesDataContext();
            List<clsUsers> lstUsers = new List<clsUsers>();
            var listOffice = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo")).ToList();

            foreach (var Office in listOffice) {
                clsUsers acc = new clsUsers();
                acc.UserName = Office.MaDanhBa;
                acc.TenTaiKhoan = Office.HoVaTen;

                // ChucVu holds ';'-separated entries whose part before '#' is a DM_ChucVus Id. For
                // example, ids 3 and 5 with codes A and B build "-A,B,", and the trailing comma is
                // then cut to give "-A,B". With no entries ds stays "-", and the Substring cuts it
                // to "", so nothing is appended.
                var ChucVu = Office.ChucVu.Split(';');
                string ds = "-";

                foreach (string cv in ChucVu) {
                    if (cv != "" && cv != null) {
                        string[] mChuVu = cv.Split('#');
                        ds = ds + db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }

                ds = ds.Substring(0, ds.Length - 1);
                acc.TenTaiKhoan = acc.TenTaiKhoan + ds;
                lstUsers.Add(acc);
            }

            // A missing Id converts to 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbDetail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var LnodeRoot = XuLy.Convert_LuongXuLy_toList(vbDetail.LuongXuLy).Where(o => o.NodeID != ";root;");
            lblSoVanBanGoc.Text = vbDetail.SoGhiSo;
            if (vbDetail.TrichYeu != null) {
                lblTrichYeu.Text = vbDetail.TrichYeu;
            }

            var loaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == (vbDetail.LoaiVanBanId));
            if (loaiVanBan != null) {
                lblPhanLoai.Text = loaiVanBan.TenLoaiVanBan;
            }

            // The order of these checks decides the preselected status. Being in
            // DanhSachNguoiKhongXuLy wins, then DanhSachNguoiDaXuLy, and otherwise "Đang xử lý" is
            // selected. Each check is a substring test for the login name followed by ';'.
            if (vbDetail.DanhSachNguoiKhongXuLy != null) {
                if (vbDetail.DanhSachNguoiKhongXuLy.Contains(this.User.Identity.Name + ";")) {
                    rcbTrangThaiXuLy.FindItemByText("Để biết").Selected = true;
                    return;
                }
            }

            if (vbDetail.DanhSachNguoiDaXuLy != null) {
                if (vbDetail.DanhSachNguoiDaXuLy.Contains(this.User.Identity.Name + ";")) {
                    rcbTrangThaiXuLy.FindItemByText("Đã xử lý").Selected = true;
                    return;
                }
            }

            rcbTrangThaiXuLy.FindItemByText("Đang xử lý").Selected = true;
        }

        protected void hlSubmit_Click(object sender, System.EventArgs e) {
            var db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbDetail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == (this.User.Identity.Name));
            var luongxuly = XuLy.Convert_LuongXuLy_toList(vbDetail.LuongXuLy);
            // The user's node is the first one whose Title contains their full name; if none
            // matches, the node updates below are skipped.
            var nodeYKien = luongxuly.FirstOrDefault(o => o.Title.Contains(user.HoVaTen));

            if (nodeYKien != null) {
                if (nodeYKien.NodeID != null) {
                    // This selects the nodes whose ParentNode equals the user's NodeID and removes
                    // each one's id from DanhSachNguoiXem. For example, NodeID ";abc;" is stripped
                    // to "abc". A list "abc;def;" starts with "abc;" and becomes ";def;". A list
                    // "x;abc;y;" contains ";abc", so ";abc;" is replaced and it becomes "x;y;".
                    var listNodeCha = luongxuly.Where(o => o.ParentNode != null && o.ParentNode.Equals(nodeYKien.NodeID));
                    if (listNodeCha != null && listNodeCha.Count() > 0) {
                        foreach (var item in listNodeCha) {
                            if (vbDetail.DanhSachNguoiXem != null) {
                                if (vbDetail.DanhSachNguoiXem.StartsWith(item.NodeID.Replace(";", "") + ";")) {
                                    vbDetail.DanhSachNguoiXem = vbDetail.DanhSachNguoiXem.Replace(item.NodeID.Replace(";", "") + ";", ";");
                                } else if (vbDetail.DanhSachNguoiXem.Contains(";" + item.NodeID.Replace(";", ""))) {
                                    vbDetail.DanhSachNguoiXem = vbDetail.DanhSachNguoiXem.Replace(";" + item.NodeID.Replace(";", "") + ";", ";");
                                }
                            }
                        }
                    }
                }
            }

            // The user is first removed from all four lists, so a repeat submit moves them to one
            // list instead of adding a duplicate.
            if (vbDetail.DanhSachNguoiKhongXuLy != null) {
                vbDetail.DanhSachNguoiKhongXuLy = XoaTen(vbDetail.DanhSachNguoiKhongXuLy, this.User.Identity.Name);
            }

            if (vbDetail.DanhSachNguoiDangXuLy != null) {
                vbDetail.DanhSachNguoiDangXuLy = XoaTen(vbDetail.DanhSachNguoiDangXuLy, this.User.Identity.Name);
            }

            if (vbDetail.DanhSachNguoiChuaXuLy != null) {
                vbDetail.DanhSachNguoiChuaXuLy = XoaTen(vbDetail.DanhSachNguoiChuaXuLy, this.User.Identity.Name);
            }

            if (vbDetail.DanhSachNguoiDaXuLy != null) {
                vbDetail.DanhSachNguoiDaXuLy = XoaTen(vbDetail.DanhSachNguoiDaXuLy, this.User.Identity.Name);
            }

            // "Đã giao xử lý" adds the user to DanhSachNguoiDangXuLy but writes "Đã chuyển xử lý"
            // on the node. "Để biết" is handled the same as "Không xử lý". Any other text changes
            // no list.
            switch (rcbTrangThaiXuLy.SelectedItem.Text) {
                case "Đang xử lý":
                    if (nodeYKien != null) nodeYKien.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    // If the list is null, the concatenation yields just the login name plus ";".
                    vbDetail.DanhSachNguoiDangXuLy = vbDetail.DanhSachNguoiDangXuLy + this.User.Identity.Name + ";";
                    break;
                case "Đã giao xử lý":
                    if (nodeYKien != null) nodeYKien.TrangThai = "Đã chuyển xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    vbDetail.DanhSachNguoiDangXuLy = vbDetail.DanhSachNguoiDangXuLy + this.User.Identity.Name + ";";
                    break;
                case "Đã xử lý":
                    vbDetail.DanhSachNguoiDaXuLy = vbDetail.DanhSachNguoiDaXuLy + this.User.Identity.Name + ";";
                    if (nodeYKien != null) nodeYKien.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    break;
                case "Không xử lý":
                    vbDetail.DanhSachNguoiKhongXuLy = vbDetail.DanhSachNguoiKhongXuLy + this.User.Identity.Name + ";";
                    if (nodeYKien != null) nodeYKien.TrangThai = "Không xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    break;
                case "Để biết":
                    vbDetail.DanhSachNguoiKhongXuLy = vbDetail.DanhSachNguoiKhongXuLy + this.User.Identity.Name + ";";
                    if (nodeYKien != null) nodeYKien.TrangThai = "Không xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    break;
            }

            if (nodeYKien != null) {
                if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0) {
                    nodeYKien.DaChoYKien = txtYKienXuLy.Text;
                    nodeYKien.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
            }

            // The flow is written back after the node's status and opinion have been set.
            vbDetail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongxuly);
            var NhatKyXuly = XuLy.Convert_NhatKy_toList(vbDetail.vbdLog);
            // New file Ids count up from the table's current maximum, or from 0 if the table is
            // empty. For example, with a maximum of 41, two uploads get 42 and 43.
            long add = 0;
            if (db.VanBanNoiBonqtfiles.Count() > 0) {
                add = db.VanBanNoiBonqtfiles.Max(o => o.Id);
            }

            var vbNhatKy = new clsNhatKy();
            foreach (UploadedFile file in rauFiles.UploadedFiles) {
                int i = 0;
                var path = Server.MapPath("~" + resultPath);
                string savepath = Path.Combine(path, file.GetNameWithoutExtension() + file.GetExtension());
                string filename = file.GetNameWithoutExtension() + file.GetExtension();
                // Name clashes get a counter. If report.pdf exists, the file is saved as
                // report_1.pdf; if that exists too, report_2.pdf, and so on. The stored name
                // matches the saved name.
                while (File.Exists(savepath)) {
                    i++;
                    savepath = Path.Combine(path, file.GetNameWithoutExtension() + "_" + i.ToString() + file.GetExtension());
                    filename = file.GetNameWithoutExtension() + "_" + i.ToString() + file.GetExtension();
                }

                // The file is written to disk here, before SubmitChanges, so it stays on disk even
                // if the commit later throws.
                file.SaveAs(savepath);

                var FileVanBan = new VanBanNoiBonqtfile();
                FileVanBan.Id = ++add;
                FileVanBan.Name = filename;
                FileVanBan.VanBanFileId = vbDetail.Id;
                FileVanBan.Path = resultPath + filename;
                db.VanBanNoiBonqtfiles.InsertOnSubmit(FileVanBan);
                // ATT collects the saved names with a trailing comma, for example "a.pdf,b.pdf,".
                // It stays null when nothing is uploaded.
                vbNhatKy.ATT = vbNhatKy.ATT + filename + ",";
            }

            // The log sequence number is the number of existing entries plus one, stored as a
            // string.
            vbNhatKy.STT = (NhatKyXuly.Count() + 1).ToString();
            vbNhatKy.ID = Guid.NewGuid().ToString();
            vbNhatKy.User = user.HoVaTen;
            vbNhatKy.UserName = user.MaDanhBa;
            vbNhatKy.Time = DateTime.Now;
            vbNhatKy.Title = "Cho ý kiến";
            vbNhatKy.Body = txtYKienXuLy.Text;
            // A log entry is added on every submit, even with no text and no files.
            NhatKyXuly.Add(vbNhatKy);
            vbDetail.vbdLog = XuLy.Convert_NhatKy_ToXML(NhatKyXuly);

            // An opinion entry is added only when text was entered. It reuses the log entry's
            // attachment list.
            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0) {
                var YKienxuLy = XuLy.Convert_YKienXuLy_toList(vbDetail.YKienXuLy);
                var ykienMoi = new clsYKienXuLy();
                ykienMoi.STT = (YKienxuLy.Count() + 1).ToString();
                ykienMoi.Id = Guid.NewGuid().ToString();
                ykienMoi.User = vbNhatKy.User;
                ykienMoi.UserName = user.MaDanhBa;
                ykienMoi.Time = DateTime.Now;
                ykienMoi.Title = "Cho ý kiến";
                ykienMoi.Body = txtYKienXuLy.Text;
                ykienMoi.ATT = vbNhatKy.ATT;
                YKienxuLy.Add(ykienMoi);
                vbDetail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKienxuLy);
            }

            // A single SubmitChanges commits the document changes and the new file rows together.
            db.SubmitChanges();
            this.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// Removes every ";ten;" occurrence from a ';'-terminated list. The leading ';' lets the
        /// first entry match too. The loop is needed because Replace skips adjacent duplicates:
        /// "a;a;" becomes ";a;a;", then ";a;", then ";", and finally "". An empty list returns "".
        /// </summary>
        private static string XoaTen(string ds, string ten) {
            string s = ";" + ds;
            while (s.Contains(";" + ten + ";")) {
                s = s.Replace(";" + ten + ";", ";");
            }
            return s.Substring(1);
        }
    }
}
