using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml;
using Telerik.Web.UI;

namespace VOfficeProject
{
    public partial class VBDen_VBTongHop_Xem : System.Web.UI.Page
    {
        DataClassesDataContext db;
        /// <summary>
        /// Physical folder for uploaded attachments, built from the application root, "Uploads" and
        /// folderPath. The static folderPath is set before any instance field initializer runs, so
        /// this string already holds its value even though it is declared below. Page_Load then
        /// appends year and month subfolders on every request.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public static string folderPath = "VanBanDennqtfile";
        /// <summary>
        /// URL form of des. hlSubmit_Click stores it plus a file name as each attachment's Path,
        /// and rgDinhKem_ItemCommand maps it back to disk with Server.MapPath.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        /// <summary>
        /// Runs on every request, postbacks included, so the upload target always points at the
        /// folder for the current year and month. Each page instance starts from the initializer
        /// values again, so the appends below do not pile up across requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Context shared by the load methods, the read-marking in bindSelected and the grid
            // handlers. hlSubmit_Click uses its own context instead.
            db = new DataClassesDataContext();
            des = des + System.DateTime.Now.Year;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // Month is an int, so folders are named without padding, for example "5" rather than
            // "05".
            des = des + "\\" + System.DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The trailing slash lets hlSubmit_Click append the bare file name.
            resultPath = resultPath + "/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";
            // The upload control saves incoming files straight into the current month folder on
            // disk.
            rauFiles.TargetFolder = des;
            if (!IsPostBack)
            {
                // The random id is kept in ViewState and suffixes the Session key in loadTreeView,
                // so two open copies of this page keep separate flow lists.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                // bindSelected must run before loadDetail. It may add a read mark to LuongXuLy and
                // save it, and loadDetail then reads the same tracked record from this context, so
                // the tree already shows that mark.
                bindSelected();
                loadDetail();
            }
        }
        private void loadDetail()
        {
            // Builds display names for members of the leaders department, each with its position
            // codes. For ChucVu "3#a;5#b;" the name becomes "Name-X,Y", where X and Y are the
            // MaChucVu of ids 3 and 5.
            List<clsUsers> objResult = new List<clsUsers>();
            // PhongBan holds "id#name;" entries, so this matches one specific department entry by
            // its text.
            var dh = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
            var dm_chucvu = db.DM_ChucVus;
            foreach (var dt in dh)
            {
                clsUsers k = new clsUsers();
                k.UserName = dt.MaDanhBa;
                k.TenTaiKhoan = dt.HoVaTen;
                String r = "-";
                // The trailing ';' produces an empty last element, and the check below skips it.
                foreach (string val in dt.ChucVu.Split(';'))
                {
                    if (val != null & val != "")
                    {
                        string[] mChuVu = val.Split('#');
                        // Only the part before '#' is parsed, as the DM_ChucVu id.
                        r = r + dm_chucvu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + (",");
                    }
                }
                // Drops the trailing comma. With no positions, r is just "-", Substring(0, 0)
                // gives an empty string, and the name is left unchanged.
                r = r.Substring(0, r.Length - 1);
                k.TenTaiKhoan = k.TenTaiKhoan + r;
                objResult.Add(k);
            }
            rcbNoiGui.DataSource = db.DM_CoQuanGuiVBs;
            rcbNoiGui.DataValueField = "MaDonVi";
            rcbNoiGui.DataTextField = "TenCoQuanDonVi";
            rcbNoiGui.DataBind();

            // Only document types of the incoming kind are offered.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();

            // Only active categories are listed, in ThuTu order.
            rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            rcbPhanLoai.DataValueField = "Id";
            rcbPhanLoai.DataTextField = "TenTheLoai";
            rcbPhanLoai.DataBind();

            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();

            // This default is replaced below by the stored document date.
            rdpNgayBanHanh.SelectedDate = System.DateTime.Now;
            var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            rcbNoiGui.SelectedItem.Text = user.Name;

            // A missing Id converts to 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            loadTreeView(vbd.LuongXuLy);
            txtSoVanBanGoc.Text = vbd.SoGhiSo;
            rdpNgayBanHanh.SelectedDate = vbd.NgayVanBan;
            rcbNoiGui.SelectedItem.Text = vbd.NoiGui;
            // The combos take the stored foreign-key ids as strings, matching the "Id" value
            // fields bound above.
            rcbLoaiVanBan.SelectedValue = vbd.LoaiVanBanId.ToString();
            txtTrichYeu.Text = vbd.TrichYeu;
            txtNguoiKy.Text = vbd.NguoiKy;
            txtChucDanh.Text = vbd.ChucDanhHienThi;
            rcbMucMat.SelectedValue = vbd.DoMatId.ToString();
            rcbMucKhan.SelectedValue = vbd.DoKhanId.ToString();
            rdpHanXuLy.SelectedDate = vbd.HanXuLy;
            rcbPhanLoai.SelectedValue = vbd.TheLoaiId.ToString();
            txtSoVanBanDen.Text = vbd.SoVanBanDen.ToString();
        }

        /// <summary>
        /// Shows the current user's handling status and records the first view. The four lists hold
        /// account names each ending in ';'. They are checked in this order, so the first list that
        /// contains the user decides the label. If no list contains the user, the label keeps its
        /// markup text.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            if (vbd.DanhSachNguoiKhongXuLy != null && vbd.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
            {
                this.lblTrangThaiXuLy.Text = "Để biết";
            }
            else if (vbd.DanhSachNguoiDaXuLy != null && vbd.DanhSachNguoiDaXuLy.Contains(User.Identity.Name + ";"))
            {
                this.lblTrangThaiXuLy.Text = "Đã xử lý";
            }
            else if (vbd.DanhSachNguoiDangXuLy != null && vbd.DanhSachNguoiDangXuLy.Contains(User.Identity.Name + ";"))
            {
                this.lblTrangThaiXuLy.Text = "Đang xử lý";
            }
            else if (vbd.DanhSachNguoiChuaXuLy != null && vbd.DanhSachNguoiChuaXuLy.Contains(User.Identity.Name + ";"))
            {
                this.lblTrangThaiXuLy.Text = "Chưa xử lý";
            }

            Boolean check = false;
            if (vbd.DanhSachNguoiXem != null)
            {
                // The name has to match a whole entry, either at the start or after a ';'. For the
                // list "ab;cd;" and user "b", neither "b;" at the start nor ";b;" is found, so the
                // user counts as a new viewer.
                check = (vbd.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || vbd.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";"));
            }
            if (!check)
            {
                // Concatenating onto a null list gives just "name;".
                vbd.DanhSachNguoiXem = vbd.DanhSachNguoiXem + User.Identity.Name + ";";
                List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList(vbd.LuongXuLy);
                foreach (var item in lstLuongXuLy)
                {
                    // Flow node ids have the form ";account;", so a node belonging to the user
                    // contains the account name.
                    if (item.NodeID.Contains(User.Identity.Name))
                    {
                        // The timestamp is written only when no real read mark is present yet, so
                        // the first read time is kept.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + System.DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The flow is serialized back and saved only on a first view. Later visits leave
                // the record untouched.
                vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLy);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Converts the stored flow XML into a flat list for the tree. Each TableLuongXuLyVBD
        /// element becomes one node. Each non-empty DaDoc, DaChoYKien, TrangThai or CongViec value
        /// also becomes a leaf node whose id is NodeID plus the field name, whose title is the
        /// value, and whose parent is that node, so these details appear under it.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xDoc = new XmlDocument();
                // Malformed XML makes LoadXml throw, and the page load fails.
                xDoc.LoadXml(xmlString);
                XmlNodeList xNodeList = xDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode xn in xNodeList)
                {
                    clsLuongXuLy objTableLuongXuLyVBD = new clsLuongXuLy();
                    // NodeID and Title are read without a null check, so every element is expected
                    // to contain them.
                    objTableLuongXuLyVBD.NodeID = xn["NodeID"].InnerText;
                    objTableLuongXuLyVBD.Title = xn["Title"].InnerText;
                    // IsEmpty is true for a self-closing element, so elements such as
                    // <ParentNode/> leave the property null.
                    if (xn["ParentNode"] != null && !xn["ParentNode"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.ParentNode = xn["ParentNode"].InnerText;
                    };
                    if (xn["RoleID"] != null && !xn["RoleID"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.RoleID = xn["RoleID"].InnerText;
                    };
                    if (xn["Roles"] != null && !xn["Roles"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.Roles = xn["Roles"].InnerText;
                    };

                    if (xn["DaDoc"] != null && !xn["DaDoc"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.DaDoc = xn["DaDoc"].InnerText;
                        clsLuongXuLy objDaDoc = newItem(objTableLuongXuLyVBD.NodeID + "DaDoc", objTableLuongXuLyVBD.DaDoc, objTableLuongXuLyVBD.NodeID);
                        lstLuongXuLy.Add(objDaDoc);
                    };

                    if (xn["DaChoYKien"] != null && !xn["DaChoYKien"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.DaChoYKien = xn["DaChoYKien"].InnerText;
                        clsLuongXuLy objDaDoc = newItem(objTableLuongXuLyVBD.NodeID + "DaChoYKien", objTableLuongXuLyVBD.DaChoYKien, objTableLuongXuLyVBD.NodeID);
                        lstLuongXuLy.Add(objDaDoc);
                    };

                    if (xn["TrangThai"] != null && !xn["TrangThai"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.TrangThai = xn["TrangThai"].InnerText;
                        clsLuongXuLy objDaDoc = newItem(objTableLuongXuLyVBD.NodeID + "TrangThai", objTableLuongXuLyVBD.TrangThai, objTableLuongXuLyVBD.NodeID);
                        lstLuongXuLy.Add(objDaDoc);
                    };

                    if (xn["CongViec"] != null && !xn["CongViec"].IsEmpty)
                    {
                        objTableLuongXuLyVBD.CongViec = xn["CongViec"].InnerText;
                        clsLuongXuLy objDaDoc = newItem(objTableLuongXuLyVBD.NodeID + "CongViec", objTableLuongXuLyVBD.CongViec, objTableLuongXuLyVBD.NodeID);
                        lstLuongXuLy.Add(objDaDoc);
                    };

                    lstLuongXuLy.Add(objTableLuongXuLyVBD);
                }
            }
            else//New
            {
                // With no XML, which is what rcbLD_SelectedIndexChanged passes, the tree holds
                // only the ";root;" node.
                clsLuongXuLy objRoot = new clsLuongXuLy();
                objRoot.NodeID = ";root;";
                objRoot.Title = "Luồng xử lý";
                lstLuongXuLy.Add(objRoot);

                var item = new clsLuongXuLy();
                item.NodeID = ";" + User.Identity.Name + ";";
                item.ParentNode = ";root;";
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // The list is cached in Session under a key that includes this page's ViewState id.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
        }
        /// <summary>
        /// Creates a detail leaf node attached to the flow node given as ParentNode.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            var r = new clsLuongXuLy();
            r.NodeID = NodeID;
            r.Title = Title;
            r.ParentNode = ParentNode;
            return r;
        }

        /// <summary>
        /// Saves the edited document. It first checks the three required fields, then permissions,
        /// then copies the form values into the record. It also registers uploaded attachments,
        /// appends one log entry and one opinion entry, and saves everything in a single
        /// SubmitChanges. Finally it runs the client function CloseAndRebind.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập số văn bản đến";
                return;
            }
            if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập số văn bản gốc";
                return;
            }
            if (rdpNgayBanHanh.SelectedDate == null)
            {
                lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                return;
            }
            // The record is loaded again in a separate context, and only this context saves the
            // edit.
            DataClassesDataContext tempDb = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbDen = tempDb.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Văn thư, chánh văn phòng và trưởng phòng xử lý
            var nhom = new clsSession().getGroupsByUserName(User.Identity.Name);
            var canBo = tempDb.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            // Allowed users are those in the Văn thư, CVP or PCVP groups, plus LDP or Phó trưởng
            // phòng members whose PhongBan has an entry whose name equals PhongXuLy. For example,
            // "8#Lãnh đạo Cảng vụ;" matches PhongXuLy "Lãnh đạo Cảng vụ".
            if (!nhom.Any(o => o.Name == "Văn thư" || o.Name == "CVP" || o.Name == "PCVP")
                && !(nhom.Any(o => o.Name == "LDP" || o.Name == "Phó trưởng phòng") && canBo != null && canBo.PhongBan != null && canBo.PhongBan.Contains("#" + vbDen.PhongXuLy + ";")))
            {
                // Response.Redirect with one argument ends the response, so the update below does
                // not run for users who are not allowed.
                Response.Redirect("/NotPermission.html");
            }
            vbDen.TrichYeu = txtTrichYeu.Text;
            vbDen.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
            vbDen.HanXuLy = rdpHanXuLy.SelectedDate;
            vbDen.TheLoaiId = Convert.ToInt32(rcbPhanLoai.SelectedValue);
            vbDen.SoGhiSo = txtSoVanBanGoc.Text;
            vbDen.SoVanBanDen = txtSoVanBanDen.Text;
            var clsLog = new clsNhatKy();
            // The viewing group is replaced by the current user alone, not appended to.
            vbDen.NhomXem = User.Identity.Name + ";";
            vbDen.NoiGui = rcbNoiGui.SelectedItem.Text;
            vbDen.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vbDen.NguoiKy = txtNguoiKy.Text;
            vbDen.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
            vbDen.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
            vbDen.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vbDen.NoiGuiKhongDau = XuLy.ConvertVN(vbDen.NoiGui);
            vbDen.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            vbDen.ChucDanhHienThi = txtChucDanh.Text;
            List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(vbDen.vbdLog);

            // Attachment ids are assigned by hand, counting up from the table's current maximum.
            // With a maximum of 41, two uploads get 42 and 43. An empty table starts at 1.
            long fileid = 0;
            if (tempDb.VanBanDennqtfiles.Count() > 0)
            {
                fileid = tempDb.VanBanDennqtfiles.Max(o => o.Id);
            }
            foreach (UploadedFile fileUp in rauFiles.UploadedFiles)
            {
                var fileItem = new VanBanDennqtfile();
                fileItem.Id = ++fileid;
                fileItem.Name = fileUp.FileName;
                // The log's ATT field collects every uploaded file name, each followed by a comma.
                clsLog.ATT = clsLog.ATT + fileUp.FileName + ",";
                fileItem.VanBanFileId = vbDen.Id;
                // The file itself is already saved under des through TargetFolder. Path records
                // its matching URL.
                fileItem.Path = resultPath + fileUp.FileName;
                tempDb.VanBanDennqtfiles.InsertOnSubmit(fileItem);
            }

            // Log numbers are one-based and follow the existing entry count.
            clsLog.STT = (lstNhatKy.Count() + 1).ToString();
            clsLog.ID = Guid.NewGuid().ToString();
            clsLog.User = tempDb.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            clsLog.UserName = User.Identity.Name;
            clsLog.Time = System.DateTime.Now;
            // Status 2 is logged as a content update, and any other status as a transfer for
            // processing. Body and Title get the same text.
            if (vbDen.TrangThai == 2)
            {
                clsLog.Body = clsLog.Title = "Cập nhật nội dung VB";
            }
            else
            {
                clsLog.Body = clsLog.Title = "Chuyển xử lý";
            }
            lstNhatKy.Add(clsLog);
            vbDen.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);
            var lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(vbDen.YKienXuLy);
            var yKienXuLy = new clsYKienXuLy();
            yKienXuLy.STT = (lstYKienXuLy.Count + 1).ToString();
            yKienXuLy.Id = Guid.NewGuid().ToString();
            yKienXuLy.User = tempDb.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            yKienXuLy.UserName = User.Identity.Name;
            yKienXuLy.Time = System.DateTime.Now;
            if (vbDen.TrangThai == 2)
            {
                yKienXuLy.Body = yKienXuLy.Title = "Cập nhật nội dung VB";
            }
            else
            {
                yKienXuLy.Body = yKienXuLy.Title = "Chuyển xử lý";
            }
            lstYKienXuLy.Add(yKienXuLy);
            vbDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
            // Status 7 is reset to 2 only after the log and opinion texts were chosen, so those
            // entries reflect the status before this save.
            if (vbDen.TrangThai == 7)
            {
                vbDen.TrangThai = 2;
            }
            tempDb.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Binds the attachments of the record given by the query-string Id.
            rgDinhKem.DataSource = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem item = e.Item as GridDataItem;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                var vbDen = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id == Id);
                // The stored path is a URL starting with '/', so prefixing '~' maps it back to the
                // physical file. The file is deleted before its row is removed.
                System.IO.File.Delete(Server.MapPath("~" + vbDen.Path));
                db.VanBanDennqtfiles.DeleteOnSubmit(vbDen);
                db.SubmitChanges();
            }
        }
        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Resets the tree to the bare root node.
            loadTreeView(null);
        }

        protected void hlCNLXL_CapNhatLuongXuLy(object sender, EventArgs e)
        {
            Response.Redirect("VBDaPhe_CapNhatLuongXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }
        /// <summary>
        /// Decorates each bound node. The icon follows the role code, root nodes get their own
        /// icon, titles containing "Ý kiến:" get the orange class, and the tooltip shows TrangThai.
        /// The current user's own node is expanded up to the top.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (item.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            // This check runs after the switch, so a root node keeps the root icon whatever its
            // role.
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";

            }
            if (item.Title.Contains("Ý kiến:"))
            { e.Node.CssClass = "orange"; }
            e.Node.ToolTip = item.TrangThai;
            if (item.NodeID == (";" + User.Identity.Name + ";"))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Walks up from the node, expanding each level, and stops at level 0, so the user's node
        /// is visible when the tree renders.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
    }
}
