/*
 * Shows one internal document, chosen by the Id query-string value, for viewing and editing, and
 * records the current account as a reader. On the first load, Page_Load prepares a year/month
 * upload folder and then calls bindSelected, which marks the reader in the document's reader list
 * and processing flow. After that, loadDetail fills the lists, the fields, the status label and
 * the flow tree. Both methods share the page's data context, so loadDetail gets the same tracked
 * document and sees the flow bindSelected just updated. hlSubmit_Click validates input and access,
 * then saves the edited fields, new attachment rows, a log entry and an opinion entry in one
 * SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Telerik.Web.UI;
using System.Xml;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBTongHop_Xem : System.Web.UI.Page
    {

        /// <summary>
        /// Created fresh in every Page_Load, so each request, including postbacks, uses its own
        /// context for the grid and delete handlers.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// folderPath is static, so it is already set when these instance initializers run.
        /// Page_Load then appends year and month to this physical path.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Virtual counterpart of des. It gets the same year/month suffix and is stored as the
        /// attachment Path, which the delete handler maps back to disk.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanNoiBonqtfile";

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // For month 3 of year Y, des ends up as "...\Uploads\VanBanNoiBonqtfile\Y\3" (month
            // not zero-padded) and resultPath as "/Uploads/VanBanNoiBonqtfile/Y/3/". Each level is
            // created if missing, so uploads land in the current month's folder.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            // Files uploaded through rauFiles are written into this folder. hlSubmit_Click only
            // records their names and paths.
            rauFiles.TargetFolder = des;
            if (!IsPostBack)
            {
                // Random key kept in ViewState across postbacks. It makes the Session entry
                // written by loadTreeView distinct for each open copy of the page.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Must run before loadDetail so the "read" mark it saves is already in the flow
                // XML that loadDetail renders.
                bindSelected();
                loadDetail();
            }
        }

        #region Ham
        private void loadDetail()
        {
            List<clsUsers> List_NhomLanhDao = new List<clsUsers>();
            // Selects contacts whose PhongBan list contains that exact "id#name;" entry.
            IQueryable<DanhBa> query_NhomLD = db.DanhBas.Where(o => o.PhongBan.Contains("8" + "#" + "Lãnh đạo Cảng vụ" + ";"));
            Table<DM_ChucVu> tableChucVu = db.DM_ChucVus;

            foreach (var item in query_NhomLD)
            {
                clsUsers objUser = new clsUsers();
                objUser.UserName = item.MaDanhBa;
                objUser.TenTaiKhoan = item.HoVaTen;
                String ChucVu = "-";
                // ChucVu holds ";"-separated "id#..." entries. Each id is looked up in DM_ChucVus
                // and its MaChucVu is appended with a trailing comma, starting after "-".
                foreach (var itemChucVuID in item.ChucVu.Split(';'))
                {
                    if (itemChucVuID != null && itemChucVuID != "")
                    {
                        string[] mChuVu = itemChucVuID.Split('#');
                        ChucVu = ChucVu + tableChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }
                // Drops the final character. For ids 3 and 5 with codes A and B, "-A,B," becomes
                // "-A,B". With no ids, "-" becomes an empty string.
                ChucVu = ChucVu.Substring(0, ChucVu.Length - 1);
                objUser.TenTaiKhoan += ChucVu;
                List_NhomLanhDao.Add(objUser);
            }

            rcbNoiGui.DataSource = db.DM_PhongBans;
            rcbNoiGui.DataValueField = "Id";
            rcbNoiGui.DataTextField = "TenPhongBan";
            rcbNoiGui.DataBind();

            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
            rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            rcbPhanLoai.DataValueField = "Id";
            rcbPhanLoai.DataTextField = "TenTheLoai";
            rcbPhanLoai.DataBind();

            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            User objUserDangNhap = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
            // Overwritten at the NoiGui assignment below once the document is loaded.
            rcbNoiGui.SelectedItem.Text = objUserDangNhap.Name;

            // A missing Id gives Convert.ToInt32(null), which is 0, so the lookup searches for Id
            // 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero objVB = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            loadTreeView(objVB.LuongXuLy);

            txtSoVanBanGoc.Text = objVB.SoGhiSo;
            rdpNgayBanHanh.SelectedDate = objVB.NgayVanBan;

            rcbNoiGui.SelectedItem.Text = objVB.NoiGui;
            rcbLoaiVanBan.SelectedValue = objVB.LoaiVanBanId.ToString();
            txtTrichYeu.Text = objVB.TrichYeu;
            txtNguoiKy.Text = objVB.NguoiKy;
            txtChucDanh.Text = objVB.ChucDanhHienThi;
            rdpHanXuLy.SelectedDate = objVB.HanXuLy;
            rcbPhanLoai.SelectedValue = objVB.TheLoaiId.ToString();

            txtSoVanBanDen.Text = objVB.SoVanBanDen.ToString();

            // The four lists are checked in fixed order, and the first list that contains the
            // account decides the label. A "for information" entry therefore wins over done, in
            // progress and not started. If no list matches, the label keeps its markup value.
            if (objVB.DanhSachNguoiKhongXuLy != null && objVB.DanhSachNguoiKhongXuLy.Contains(this.User.Identity.Name + ";"))
            {
                lblTrangThaiXuLy.Text = "Để biết";
                return;
            }

            if (objVB.DanhSachNguoiDaXuLy != null && objVB.DanhSachNguoiDaXuLy.Contains(this.User.Identity.Name + ";"))
            {
                lblTrangThaiXuLy.Text = "Đã xử lý";
                return;
            }

            if (objVB.DanhSachNguoiDangXuLy != null && objVB.DanhSachNguoiDangXuLy.Contains(this.User.Identity.Name + ";"))
            {
                lblTrangThaiXuLy.Text = "Đang xử lý";
                return;
            }

            if (objVB.DanhSachNguoiChuaXuLy != null && objVB.DanhSachNguoiChuaXuLy.Contains(this.User.Identity.Name + ";"))
            {
                lblTrangThaiXuLy.Text = "Chưa xử lý";
            }

        }

        /// <summary>
        /// Marks the current account as having read the document, only on its first visit. A later
        /// visit finds the account in DanhSachNguoiXem and changes nothing.
        /// </summary>
        private void bindSelected()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero objVB = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            bool chk = false;
            if (objVB.DanhSachNguoiXem != null)
            {
                // Matches a whole entry, either at the start or between separators, so the account
                // only counts if it appears exactly in the ";"-separated list.
                chk = objVB.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || objVB.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");
            }
            if (chk == false)
            {
                objVB.DanhSachNguoiXem += this.User.Identity.Name + ";";
                List<clsLuongXuLy> List_LXL = XuLy.Convert_LuongXuLy_toList(objVB.LuongXuLy);
                foreach (var item in List_LXL)
                {
                    // Flow nodes store the account either wrapped as ";name;" or bare, so both
                    // forms are accepted.
                    if (item.NodeID == ";" + this.User.Identity.Name + ";" || item.NodeID == this.User.Identity.Name)
                    {
                        // A read time that is already recorded is kept. Only an empty or very
                        // short value is replaced with the current timestamp.
                        if (item.DaDoc == null || item.DaDoc.Length < 3)
                        {
                            item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The whole flow is re-serialized and saved together with the extended reader
                // list.
                objVB.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(List_LXL);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Turns the flow XML into a flat parent/child list for rtvLuongXuLy and stores that list
        /// in Session under the page key. A null string produces only a root node.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> List = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xdoc = new XmlDocument();
                // Stops XmlDocument from resolving external resources referenced by the stored
                // XML.
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xmlString);

                XmlNodeList TableLuongXuLyVBDen = xdoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");

                foreach (XmlNode node in TableLuongXuLyVBDen)
                {
                    clsLuongXuLy objLuongXuLy = new clsLuongXuLy();
                    // NodeID and Title are read without a null check, so every row must contain
                    // both elements.
                    objLuongXuLy.NodeID = node["NodeID"].InnerText;
                    objLuongXuLy.Title = node["Title"].InnerText;
                    if (node["ParentNode"] != null && node["ParentNode"].IsEmpty == false)
                    {
                        objLuongXuLy.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (node["RoleID"] != null && node["RoleID"].IsEmpty == false)
                    {
                        objLuongXuLy.RoleID = node["RoleID"].InnerText;
                    }
                    if (node["Roles"] != null && node["Roles"].IsEmpty == false)
                    {
                        objLuongXuLy.Roles = node["Roles"].InnerText;
                    }

                    // Each non-empty detail (read time, opinion, status, task) becomes a child
                    // node whose id is the row's NodeID plus a suffix. For row ";u;" with DaDoc
                    // set, the child is ";u;DaDoc" with parent ";u;". These children are added to
                    // the list before the row itself.
                    if (node["DaDoc"] != null && node["DaDoc"].IsEmpty == false)
                    {
                        objLuongXuLy.DaDoc = node["DaDoc"].InnerText;
                        clsLuongXuLy cls = newItem(objLuongXuLy.NodeID + "DaDoc", objLuongXuLy.DaDoc, objLuongXuLy.NodeID);
                        List.Add(cls);
                    }
                    if (node["DaChoYKien"] != null && node["DaChoYKien"].IsEmpty == false)
                    {
                        objLuongXuLy.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy cls = newItem(objLuongXuLy.NodeID + "DaChoYKien", objLuongXuLy.DaChoYKien, objLuongXuLy.NodeID);
                        List.Add(cls);
                    }
                    if (node["TrangThai"] != null && node["TrangThai"].IsEmpty == false)
                    {
                        objLuongXuLy.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy cls = newItem(objLuongXuLy.NodeID + "TrangThai", objLuongXuLy.TrangThai, objLuongXuLy.NodeID);
                        List.Add(cls);
                    }
                    if (node["CongViec"] != null && node["CongViec"].IsEmpty == false)
                    {
                        objLuongXuLy.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy cls = newItem(objLuongXuLy.NodeID + "CongViec", objLuongXuLy.CongViec, objLuongXuLy.NodeID);
                        List.Add(cls);
                    }
                    List.Add(objLuongXuLy);
                }
            }
            else
            {
                clsLuongXuLy goc = new clsLuongXuLy();
                goc.NodeID = ";root;";
                goc.Title = "Luồng xử lý";
                List.Add(goc);

                clsLuongXuLy goc_user = new clsLuongXuLy();
                goc_user.NodeID = ";" + this.User.Identity.Name + ";";
                goc_user.ParentNode = ";root;";
            }
            // Expands every node right after binding. The per-user expansion in NodeDataBound
            // happens during DataBind itself.
            rtvLuongXuLy.DataSource = List;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + ViewState["_PageID"]] = List;
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy cls = new clsLuongXuLy();
            cls.NodeID = NodeID;
            cls.Title = Title;
            cls.ParentNode = ParentNode;
            return cls;
        }
        #endregion

        #region Event.
        /// <summary>
        /// The three required-field checks run first and stop with a message in lblStatus before
        /// any database work.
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

            // A local context that shadows the field, so this handler's load and SubmitChanges use
            // their own change tracking.
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero oVanBanDen = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            string u = User.Identity.Name;
            // Edits are allowed to the creator, to anyone listed as an exact entry in one of the
            // four processing lists, or to members of the "Văn thư" or "Lãnh đạo" groups. Anyone
            // else is redirected.
            if (oVanBanDen.NguoiTao != u && !new[] { oVanBanDen.DanhSachNguoiChuaXuLy, oVanBanDen.DanhSachNguoiDangXuLy, oVanBanDen.DanhSachNguoiDaXuLy, oVanBanDen.DanhSachNguoiKhongXuLy }.Any(l => l != null && (l.StartsWith(u + ";") || l.Contains(";" + u + ";")))
                && !new clsSession().getGroupsByUserName(u).Any(g => g.Name == "Văn thư" || g.Name == "Lãnh đạo"))
            {
                // Response.Redirect(string) ends the response, so the updates below are not
                // reached for a refused user.
                Response.Redirect("/NotPermission.html");
            }

            oVanBanDen.TrichYeu = txtTrichYeu.Text;
            oVanBanDen.NgayVanBan = (DateTime)rdpNgayBanHanh.SelectedDate;
            oVanBanDen.HanXuLy = rdpHanXuLy.SelectedDate;
            oVanBanDen.TheLoaiId = Convert.ToInt32(rcbPhanLoai.SelectedValue);
            oVanBanDen.SoGhiSo = txtSoVanBanGoc.Text;

            oVanBanDen.SoVanBanDen = txtSoVanBanDen.Text;

            clsNhatKy objNhatKy = new clsNhatKy();
            // Replaces the previous view group with only the current account.
            oVanBanDen.NhomXem = this.User.Identity.Name + ";";

            oVanBanDen.NoiGui = rcbNoiGui.SelectedItem.Text;
            oVanBanDen.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            oVanBanDen.NguoiKy = txtNguoiKy.Text;
            oVanBanDen.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            oVanBanDen.NoiGuiKhongDau = XuLy.ConvertVN(oVanBanDen.NoiGui);
            oVanBanDen.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            oVanBanDen.ChucDanhHienThi = txtChucDanh.Text;

            List<clsNhatKy> List_NhatKy = XuLy.Convert_NhatKy_toList(oVanBanDen.vbdLog);
            // Attachment ids are assigned by hand from the current maximum. With max 41 and two
            // uploads, the new ids are 42 and 43. With an empty table, numbering starts at 1.
            long maid = 0;
            if (db.VanBanNoiBonqtfiles.Count() > 0)
            {
                maid = db.VanBanNoiBonqtfiles.Max(o => o.Id);
            }
            foreach (UploadedFile f in rauFiles.UploadedFiles)
            {
                VanBanNoiBonqtfile f1 = new VanBanNoiBonqtfile();
                f1.Id = ++maid;
                f1.Name = f.FileName;
                // Collects the file names comma-separated, with a trailing comma, for the log
                // entry.
                objNhatKy.ATT += f.FileName + ",";
                f1.VanBanFileId = oVanBanDen.Id;
                f1.Path = resultPath + f.FileName;
                db.VanBanNoiBonqtfiles.InsertOnSubmit(f1);
            }

            // Sequence number is one more than the existing entry count. For 4 earlier entries it
            // is "5".
            objNhatKy.STT = (List_NhatKy.Count() + 1).ToString();
            objNhatKy.ID = Guid.NewGuid().ToString();
            objNhatKy.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            objNhatKy.UserName = this.User.Identity.Name;
            objNhatKy.Time = DateTime.Now;
            // The title depends on the status before the 7→2 change further down. A document in
            // status 7 is therefore logged as "Chuyển xử lý", then moved to status 2.
            if (oVanBanDen.TrangThai == 2)
            {
                objNhatKy.Body = objNhatKy.Title = "Cập nhật nội dung VB";
            }
            else
            {
                objNhatKy.Body = objNhatKy.Title = "Chuyển xử lý";
            }
            List_NhatKy.Add(objNhatKy);
            oVanBanDen.vbdLog = XuLy.Convert_NhatKy_ToXML(List_NhatKy);

            // The same entry is also appended to the opinion list, with its own count-based
            // sequence number and a new GUID.
            List<clsYKienXuLy> List_YKienXuLy = XuLy.Convert_YKienXuLy_toList(oVanBanDen.YKienXuLy);
            clsYKienXuLy objYKienXuLy = new clsYKienXuLy();
            objYKienXuLy.STT = (List_YKienXuLy.Count + 1).ToString();
            objYKienXuLy.Id = Guid.NewGuid().ToString();
            objYKienXuLy.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            objYKienXuLy.UserName = this.User.Identity.Name;
            objYKienXuLy.Time = DateTime.Now;
            if (oVanBanDen.TrangThai == 2)
            {
                objYKienXuLy.Body = objYKienXuLy.Title = "Cập nhật nội dung VB";
            }
            else
            {
                objYKienXuLy.Body = objYKienXuLy.Title = "Chuyển xử lý";
            }
            List_YKienXuLy.Add(objYKienXuLy);
            oVanBanDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(List_YKienXuLy);

            if (oVanBanDen.TrangThai == 7)
            {
                oVanBanDen.TrangThai = 2;
            }

            // Saves the document fields, the log, the opinions and the new attachment rows
            // together. The startup script then calls CloseAndRebind on the client.
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Lists the attachments whose VanBanFileId equals the document Id from the query
            // string.
            rgDinhKem.DataSource = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem item = e.Item as GridDataItem;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanNoiBonqtfile objfilevb = db.VanBanNoiBonqtfiles.FirstOrDefault(o => o.Id == Id);
                // Stored paths are virtual ("/Uploads/..."), so "~" is prefixed before MapPath.
                // The file on disk is removed before its row is deleted.
                System.IO.File.Delete(Server.MapPath("~" + objfilevb.Path));
                db.VanBanNoiBonqtfiles.DeleteOnSubmit(objfilevb);
                db.SubmitChanges();
            }
        }

        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Rebinds the tree with null, which leaves only the root node.
            loadTreeView(null);
        }

        protected void hlCNLXL_CapNhatLuongXuLy(object sender, EventArgs e)
        {
            Response.Redirect("VBDaPhe_CapNhatLuongXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            // Sets the icon from RoleID. The root check and the tooltip are applied after that, so
            // a root node always gets the category icon.
            clsLuongXuLy bound = ((clsLuongXuLy)e.Node.DataItem);

            e.Node.EnableContextMenu = false;

            switch (bound.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = @"/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = @"/images/Tree/phoihop1.png";
                    break;
                case ";xlc;":
                    e.Node.ImageUrl = @"/images/Tree/xuly.png";
                    break;
                case ";ct;":
                    e.Node.ImageUrl = @"/images/Tree/chutri.png";
                    break;
                case ";cd;":
                    e.Node.ImageUrl = @"/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                    e.Node.ImageUrl = @"/images/Tree/chidao.png";
                    break;
                default:
                    break;
            }

            if (bound.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = @"/images/Tree/allCategories.gif";
            }

            // Opinion nodes are recognised by the "Ý kiến:" prefix in their title and styled
            // orange.
            if (bound.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            e.Node.ToolTip = bound.TrangThai;

            // For the current account's own node, its ancestors are expanded so the node is
            // visible.
            if (bound.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up from the given node, expanding each ancestor, and stops at level 0, the
        /// top-level node.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        #endregion
    }
}
