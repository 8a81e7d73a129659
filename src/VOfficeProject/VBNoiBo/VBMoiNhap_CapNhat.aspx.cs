/*
 * Loads an existing internal document record by the query-string Id into an edit form, saves the
 * edited fields and new attachments, and shows its processing flow as a tree. On first load the
 * dropdowns are bound and filled from the record; the signer list is rebuilt from the selected
 * sender department. The flow tree is built from XML on the record, bound to a RadTreeView and
 * kept in Session under a per-page random key. Submit saves uploads into a year/month folder under
 * Uploads, adds attachment rows, and appends one entry each to the record's log XML and opinion
 * XML before a single SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using System.Xml;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap_CapNhat : System.Web.UI.Page
    {
        #region Prop
        /// <summary>
        /// Context created in Page_Load on every request; the submit handler uses its own local
        /// context instead.
        /// </summary>
        private DataClassesDataContext db;
        /// <summary>
        /// Instance initializer reads the static folderPath, which is already set because static
        /// initializers run before any instance is built; Page_Load then appends the year and
        /// month.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Virtual path matching des; Page_Load turns it into
        /// "/Uploads/VanBanNoiBonqtfile/{year}/{month}/", with an unpadded month such as "3".
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanNoiBonqtfile";
        #endregion

        #region Event
        /// <summary>
        /// Runs on every request, postbacks included, so the upload folder always exists before the
        /// submit handler saves into it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // A new page object is built for each request, so des starts from the base folder each
            // time and gains only one year and month.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += @"\" + (DateTime.Now.Month);
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Must stay in step with des: the submit handler maps this path back to disk and also
            // stores it on each attachment row.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // The key is set only on the first request and kept in ViewState, so later
                // postbacks of this page reuse the same Session entry for the tree.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                loadDetail();
            }
        }

        /// <summary>
        /// Binds the lookup dropdowns first so that SelectedValue and FindItemByText below have
        /// items to match, then copies the record's fields into the form.
        /// </summary>
        private void loadDetail()
        {
            List<clsUsers> lst = new List<clsUsers>();
            var v = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo"));
            foreach (var item in v)
            {
                clsUsers user = new clsUsers();
                user.UserName = item.MaDanhBa;
                user.TenTaiKhoan = item.HoVaTen;
                // Builds a suffix from each position code; for ChucVu "3#..;5#..;" with codes A
                // and B it becomes "-A,B" after the trailing comma is cut, and stays empty when no
                // position is listed.
                string r = "-";
                foreach (var item2 in item.ChucVu.Split(';'))
                {
                    if (item2 != null && item2 != "")
                    {
                        string[] mChuVu = item2.Split('#');
                        // FirstOrDefault returns null when no matching DM_ChucVus row exists, so
                        // each Id in ChucVu must have one or MaChucVu throws.
                        r += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }
                r = r.Substring(0, r.Length - 1);
                user.TenTaiKhoan += r;
                lst.Add(user);
            }

            #region Combo
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbNoiGui.DataSource = db.DM_PhongBans.OrderBy(o => o.ThuTu);
            rcbNoiGui.DataValueField = "Id";
            rcbNoiGui.DataTextField = "TenPhongBan";
            rcbNoiGui.DataBind();

            rcbLoaiSoVB.DataSource = db.DM_LoaiSoVanBans.OrderBy(o => o.ThuTu);
            rcbLoaiSoVB.DataValueField = "Id";
            rcbLoaiSoVB.DataTextField = "TenLoaiSoVanBan";
            rcbLoaiSoVB.DataBind();
            #endregion

            rdpNgayBanHanh.SelectedDate = DateTime.Now;
            // The Id must match a stored record, since vb is used below without a null check.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanNoiBo_garlero vb = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            loadTreeView(vb.LuongXuLy);

            txtSoVanBanGoc.Text = vb.SoGhiSo;
            rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
            rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();
            txtTrichYeu.Text = vb.TrichYeu;
            txtGhiChu.Text = vb.GhiChu;
            if (vb.NoiGui != null)
            {
                // NoiGui and NguoiKy are stored as display text, not as Id, so they are matched by
                // item text; an unmatched text leaves the default selection.
                RadComboBoxItem i = rcbNoiGui.FindItemByText(vb.NoiGui);
                if (i != null)
                {
                    i.Selected = true;
                }
            }
            rdpHanXuLy.SelectedDate = vb.HanXuLy;

            // Must run after the sender department is selected, because the signer list is
            // filtered by that selection.
            bindRCbNguoiKy();
            if (vb.NguoiKy != null)
            {
                RadComboBoxItem i = rcbNguoiKy.FindItemByText(vb.NguoiKy);
                if (i != null)
                {
                    i.Selected = true;
                }
            }
            rcbLoaiSoVB.SelectedValue = vb.LoaiSoVanBanId.ToString();
            txtSoVanBanDen.Text = vb.SoVanBanDen.ToString();
            // Only a true value changes the radio list; false or null keep the markup default.
            if (vb.IsDang != null)
            {
                if ((bool)vb.IsDang)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }

        }

        /// <summary>
        /// Turns the stored flow XML into a flat list of nodes linked by ParentNode, or a root-only
        /// list when the XML is null, binds it to the tree and saves it in Session.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            #region Luong Xu Ly
            List<clsLuongXuLy> lstLxl = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(xmlString);
                // Each TableLuongXuLyVBDen row must contain NodeID, Title, ParentNode, RoleID,
                // Roles, DaDoc, DaChoYKien, TrangThai and CongViec elements, because a missing one
                // returns null and throws.
                XmlNodeList nodelist = xdoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode xn in nodelist)
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = xn["NodeID"].InnerText;
                    item.Title = xn["Title"].InnerText;
                    // XmlElement.IsEmpty is true only for a self-closing tag such as
                    // <ParentNode/>, so an element written as an open and close pair with no text
                    // still gets its value read as an empty string.
                    if (!xn["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = xn["ParentNode"].InnerText;
                    }
                    if (!xn["RoleID"].IsEmpty)
                    {
                        item.RoleID = xn["RoleID"].InnerText;
                    }
                    if (!xn["Roles"].IsEmpty)
                    {
                        item.Roles = xn["Roles"].InnerText;
                    }
                    if (!xn["DaDoc"].IsEmpty)
                    {
                        item.DaDoc = xn["DaDoc"].InnerText;
                        // Each non-empty status field also becomes a child node whose Id is the
                        // row's NodeID plus the field name, so a row "A" with DaDoc set adds a
                        // node "ADaDoc" under "A".
                        clsLuongXuLy item1 = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        lstLxl.Add(item1);
                    }
                    if (!xn["DaChoYKien"].IsEmpty)
                    {
                        item.DaChoYKien = xn["DaChoYKien"].InnerText;
                        clsLuongXuLy item2 = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        lstLxl.Add(item2);
                    }
                    if (!xn["TrangThai"].IsEmpty)
                    {
                        item.TrangThai = xn["TrangThai"].InnerText;
                        clsLuongXuLy item3 = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        lstLxl.Add(item3);
                    }
                    if (!xn["CongViec"].IsEmpty)
                    {
                        item.CongViec = xn["CongViec"].InnerText;
                        clsLuongXuLy item4 = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        lstLxl.Add(item4);
                    }
                    lstLxl.Add(item);
                }
            }
            else
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = ";root;";
                item.Title = "Luồng xử lý";
                lstLxl.Add(item);

                clsLuongXuLy item2 = new clsLuongXuLy();
                item2.NodeID = ";" + this.User.Identity.Name + ";";
                item2.ParentNode = ";root;";
            }
            rtvLuongXuLy.DataSource = lstLxl;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // Overwrites the entry for this page's key each time the tree is rebuilt.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLxl;
            #endregion
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy() { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops before any file or database change when the document date is empty.
                if (rdpNgayBanHanh.SelectedDate == null)
                {
                    lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    return;
                }
                DataClassesDataContext db = new DataClassesDataContext();
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanNoiBo_garlero vb = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                vb.TrichYeu = txtTrichYeu.Text;
                vb.GhiChu = txtGhiChu.Text;
                vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vb.HanXuLy = rdpHanXuLy.SelectedDate;
                // The category depends only on whether a processing deadline is set: 4 with a
                // deadline, 5 without.
                if (vb.HanXuLy != null)
                {
                    vb.TheLoaiId = 4;
                }
                else
                {
                    vb.TheLoaiId = 5;
                }
                vb.SoGhiSo = txtSoVanBanGoc.Text;
                vb.SoGhiSo = txtSoVanBanGoc.Text;
                vb.SoVanBanDen = txtSoVanBanDen.Text;
                clsNhatKy log = new clsNhatKy();
                // Resets the viewer group to the current user alone, ending with ";", and clears
                // the viewer list.
                vb.NhomXem = this.User.Identity.Name + ";";
                    vb.DanhSachNguoiXem = null;
				// SelectedItem must not be null here, as the item text is read directly.
				vb.NoiGui = rcbNoiGui.SelectedItem.Text;
				vb.NguoiKy = rcbNguoiKy.SelectedItem.Text;
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
                vb.LoaiSoVanBanId = Convert.ToInt32(rcbLoaiSoVB.SelectedValue);
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.NoiGuiKhongDau= XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;




                List<clsNhatKy> lstLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                // New attachment Ids are assigned by hand: y starts at the current maximum Id, or
                // 1 when the table is empty, and each file takes ++y, so with a maximum of 10 two
                // uploads get 11 and 12, and on an empty table the first gets 2.
                long y = 1;
                if (db.VanBanNoiBonqtfiles.Count() > 0)
                {
                    y = db.VanBanNoiBonqtfiles.Max(o => o.Id);
                }
                foreach (UploadedFile item in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string des = Server.MapPath("~" + resultPath);
                    string targetFile = System.IO.Path.Combine(des, item.GetNameWithoutExtension() + item.GetExtension());
                    string name = item.GetNameWithoutExtension() + item.GetExtension();
                    // Adds _1, _2 and so on until the name is free, so with "a.pdf" and "a_1.pdf"
                    // on disk an upload named a.pdf is saved as "a_2.pdf".
                    while (File.Exists(targetFile))
                    {
                        count++;
                        targetFile = System.IO.Path.Combine(des, item.GetNameWithoutExtension() + "_" + count.ToString() + item.GetExtension());
                        name = item.GetNameWithoutExtension() + "_" + count.ToString() + item.GetExtension();
                    }
                    // The file is written to disk at once, before SubmitChanges; its row is
                    // inserted only when the whole submit succeeds.
                    item.SaveAs(targetFile);
                    //Save to database
                    VanBanNoiBonqtfile file1 = new VanBanNoiBonqtfile();
                    file1.Id = ++y;
                    file1.Name = name;
                    file1.VanBanFileId = vb.Id;
                    file1.Path = resultPath + name;
                    db.VanBanNoiBonqtfiles.InsertOnSubmit(file1);
                    // Collects the saved names, each followed by a comma, and the opinion entry
                    // below copies this list.
                    log.ATT += name + ",";
                }
                // The sequence number is one more than the number of existing log entries.
                log.STT = (lstLog.Count() + 1).ToString();
                log.ID = Guid.NewGuid().ToString();
                // FirstOrDefault on Users must find the current account, because Name is read from
                // the result without a check.
                log.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                log.UserName = this.User.Identity.Name;
                log.Time = DateTime.Now;
                // The title is chosen from the status as read before the 7-to-2 change below, so a
                // record in status 7 is logged as "Chuyển xử lý".
                if (vb.TrangThai == 2)
                {
                    log.Body = log.Title = "Cập nhật nội dung VB";
                }
                else
                {
                    log.Body = log.Title = "Chuyển xử lý";
                }
                lstLog.Add(log);

                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstLog);

                List<clsYKienXuLy> lstYkNote = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                clsYKienXuLy noteYk = new clsYKienXuLy();
                noteYk.STT = (lstYkNote.Count() + 1).ToString();
                noteYk.Id = Guid.NewGuid().ToString();
                noteYk.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                noteYk.UserName = this.User.Identity.Name;
                noteYk.Time = DateTime.Now;
                if (vb.TrangThai == 2)
                {
                    noteYk.Body = noteYk.Title = "Cập nhật nội dung VB";
                }
                else
                {
                    noteYk.Body = noteYk.Title = "Chuyển xử lý";
                }
                noteYk.ATT = log.ATT;
                lstYkNote.Add(noteYk);

                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYkNote);

                // The status change from 7 to 2 is saved by the same SubmitChanges as the log and
                // the attachments.
                if (vb.TrangThai == 7)
                {
                    vb.TrangThai = 2;
                }
                db.SubmitChanges();
                // The client-side CloseAndRebind script is registered only after a successful
                // save; any exception leaves the page open with its message in lblStatus.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
            }
        }
        /// <summary>
        /// Lists the attachments of the record in the query string, using the field context created
        /// in Page_Load.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if(e.CommandName=="Delete")
            {
                GridDataItem item = e.Item as GridDataItem;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanNoiBonqtfile file = db.VanBanNoiBonqtfiles.FirstOrDefault(o=>o.Id== Id);
                // The file is removed from disk before its row, and the row is then deleted with
                // its own SubmitChanges.
                File.Delete(Server.MapPath(file.Path));
                db.VanBanNoiBonqtfiles.DeleteOnSubmit(file);
                db.SubmitChanges();
            }
        }
        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Rebuilds the tree from null XML, giving only the root node, and replaces the list
            // stored in Session.
            loadTreeView(null);
        }

        protected void hlCNLXL_CapNhatLuongXuLy(object sender, EventArgs e)
        {
            Response.Redirect("VBMoiNhap_CapNhatLuongXuLy.aspx?Id=" + Request.QueryString["Id"]);
        }

        private void bindRCbNguoiKy()
        {
            // Builds the "Id#Name;" form used in DanhBa.PhongBan, so a signer is listed when their
            // department string contains the selected department or the fixed entry, and their
            // position contains one of the listed titles.
            string PhongBan = rcbNoiGui.SelectedValue + "#" + rcbNoiGui.SelectedItem.Text + ";";
            string PhongBanx = "8#Lãnh đạo Cảng vụ;";
            // Results are ordered by PhongBan descending, then by ThuTu within each department.
            rcbNguoiKy.DataSource = db.DanhBas.Where(o => (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)) && (o.ChucVu.Contains("Phó Trưởng phòng")|| o.ChucVu.Contains("Trưởng phòng")|| o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);
            rcbNguoiKy.DataValueField = "MaDanhBa";
            rcbNguoiKy.DataTextField = "HoVaTen";
            rcbNguoiKy.DataBind();
        }

        protected void rcbNoiGui_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRCbNguoiKy();
        }

        /// <summary>
        /// Chooses the icon by role code; the root test runs after the switch, so a root node
        /// always gets the category icon.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy node = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (node.RoleID)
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
            if (node.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            // Nodes whose title contains "Ý kiến:" get the orange CSS class, and every node gets
            // its TrangThai as tooltip.
            if (node.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = node.TrangThai;
            // Opens the branch that leads to the current user's own node.
            if (node.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the given node, then calls itself on each parent until level 0, so every
        /// ancestor up to the top of the tree is open.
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
