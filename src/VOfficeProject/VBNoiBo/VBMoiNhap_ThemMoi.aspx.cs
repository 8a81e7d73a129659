/*
 * Lets a signed-in user register a new internal document. On first load it fills the lookup combo
 * boxes and builds a default processing-flow tree. That tree's node list is kept in Session under
 * a random per-page key held in ViewState. On submit the same list supplies the lead, supervising
 * and pending-handler fields, and uploaded files are saved into a year/month folder. Log and
 * opinion entries are written as XML, the document and its file rows are inserted together, and
 * the user is redirected to the flow-update page for the new Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.IO;
using System.Linq;
using System.Web;
using Telerik.Web.UI;
using System.Web.UI;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap_ThemMoi : System.Web.UI.Page
    {
        /// <summary>
        /// Created fresh in every Page_Load and used by the binding methods; hlSubmit_Click opens
        /// its own local context instead.
        /// </summary>
        private DataClassesDataContext db;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // des starts as the upload root ending in a backslash, so appending the year and then
            // "\" plus the month gives folders like ...\VanBanNoiBonqtfile\Y\3 (month not
            // zero-padded). A new Page instance is built per request, so these appends never pile
            // up across postbacks.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                DirectoryInfo di = System.IO.Directory.CreateDirectory(des);
            }
            des = des + @"\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                DirectoryInfo di = System.IO.Directory.CreateDirectory(des);
            }
            // resultPath is the web-relative twin of des; the trailing slash lets saved file names
            // be appended directly when building stored paths.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // The random id gives each open copy of the page its own Session slot, so two tabs
                // don't overwrite each other's flow list; ViewState carries the id across
                // postbacks.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
            }
        }
        public static string folderPath = "VanBanNoiBonqtfile";
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/" + folderPath;
        private void loadDetail()
        {
            rcbNoiGui.DataSource = db.DM_PhongBans.OrderBy(o => o.ThuTu);
            rcbNoiGui.DataValueField = "Id";
            rcbNoiGui.DataTextField = "TenPhongBan";
            rcbNoiGui.DataBind();
            // Must run after rcbNoiGui is bound, because it builds its filter from rcbNoiGui's
            // selected item.
            bindRCbNguoiKy();
            // Only types whose KieuLoaiVBValue equals this exact string are offered.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbLoaiSoVB.DataSource = db.DM_LoaiSoVanBans.OrderBy(o => o.ThuTu);
            rcbLoaiSoVB.DataValueField = "Id";
            rcbLoaiSoVB.DataTextField = "TenLoaiSoVanBan";
            rcbLoaiSoVB.DataBind();

            rdpNgayBanHanh.SelectedDate = DateTime.Now;
            User ed101Arrival = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            // Passing null builds the default two-node tree instead of parsing XML.
            loadTreeView(null);
        }

        /// <summary>
        /// Builds a flat list of nodes linked by ParentNode for the tree to bind. Each XML row
        /// becomes a node, and its non-empty DaDoc, DaChoYKien, TrangThai and CongViec values
        /// become child nodes. For example, node ";a;" with DaDoc "x" adds child ";a;DaDoc" titled
        /// "x". The NodeID, Title and the six optional elements must be present, or the element
        /// indexer returns null and the access throws.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode node in nodes)
                {
                    clsLuongXuLy o = new clsLuongXuLy();
                    o.NodeID = node["NodeID"].InnerText;
                    o.Title = node["Title"].InnerText;
                    // XmlElement.IsEmpty is true only for the short form <X/>, so <X></X> still
                    // passes and assigns an empty string.
                    if (!node["ParentNode"].IsEmpty)
                    {
                        o.ParentNode = node["ParentNode"].InnerText;
                    }

                    if (!node["RoleID"].IsEmpty)
                    {
                        o.RoleID = node["RoleID"].InnerText;
                    }

                    if (!node["Roles"].IsEmpty)
                    {
                        o.Roles = node["Roles"].InnerText;
                    }

                    if (!node["DaDoc"].IsEmpty)
                    {
                        o.DaDoc = node["DaDoc"].InnerText;
                        clsLuongXuLy luongxuLy = newItem(o.NodeID+"DaDoc", o.DaDoc, o.NodeID);
                        lst.Add(luongxuLy);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        o.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy luongxuLy = newItem(o.NodeID + "DaChoYKien", o.DaChoYKien, o.NodeID);
                        lst.Add(luongxuLy);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        o.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy luongxuLy = newItem(o.NodeID + "TrangThai", o.TrangThai, o.NodeID);
                        lst.Add(luongxuLy);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        o.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy luongxuLy = newItem(o.NodeID + "CongViec", o.CongViec, o.NodeID);
                        lst.Add(luongxuLy);
                    }
                    lst.Add(o);
                }
            }
            else
            {
                clsLuongXuLy root = new clsLuongXuLy();
                // Later code detects the root with Contains("root") rather than comparing this
                // exact id.
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                lst.Add(root);
                clsLuongXuLy nguoigui = new clsLuongXuLy();
                nguoigui.NodeID = User.Identity.Name;
                nguoigui.ParentNode = ";root;";
                // The signed-in account must have a Users row; otherwise ut is null and reading
                // Name throws.
                var ut=db.Users.FirstOrDefault(o=>o.Account == User.Identity.Name);
                nguoigui.Title = ut.Name+ "(Người gửi)";
                lst.Add(nguoigui);
            }
            rtvLuongXuLy.DataSource = lst;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // This Session slot is the only place hlSubmit_Click gets the flow from.
            Session["LuongXuLy" + ViewState["_PageID"]] = lst;
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy luongxuLy = new clsLuongXuLy();
            luongxuLy.NodeID = NodeID;
            luongxuLy.Title = Title;
            luongxuLy.ParentNode = ParentNode;
            return luongxuLy;
        }

        /// <summary>
        /// Builds and saves the document from form fields plus the Session flow list, then hands
        /// off to the flow-update page.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                // An empty slot means the session expired or the page id changed, so the saved
                // flow cannot be recovered.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
                DateTime? ngayBanHanh = rdpNgayBanHanh.SelectedDate;
                if (!ngayBanHanh.HasValue)
                {
                    lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    lblStatus.Visible = true;
                    return;
                }
                DataClassesDataContext db = new DataClassesDataContext();
                long maxId = 0;
                // New Id is the current maximum plus one; an empty table gives Id 1.
                if (db.VanBanNoiBo_nqts.Count() > 0)
                {
                    maxId = db.VanBanNoiBo_nqts.Max(o => o.Id);
                }
                VanBanNoiBo_garlero vb = new VanBanNoiBo_garlero();
                vb.Id = maxId + 1;
                vb.TrichYeu = txtTrichYeu.Text;
                vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vb.NgayChuyen = vb.NgayDen = DateTime.Now;
                vb.HanXuLy = rdpHanXuLy.SelectedDate;
                // TheLoaiId depends only on whether a processing deadline was picked.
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
                vb.LoaiSoVanBanId = Convert.ToInt32(rcbLoaiSoVB.SelectedValue);
                vb.TrangThai = 2;
                vb.TrangThaiHienThi = 1;
                vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
                vb.GhiChu = txtGhiChu.Text;
                List<clsLuongXuLy> lst = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                clsNhatKy vbdLog = new clsNhatKy();
                // A RoleID exactly ";ct;" sets NguoiChuTri, and one containing ";cd;" sets
                // NguoiPhuTrach, with semicolons stripped; if several nodes match, the last one
                // wins. Every non-root NodeID is appended to NhomXuLyTiep, and concatenating onto
                // a null string starts from empty.
                foreach (clsLuongXuLy o in lst)
                {
                    if (o.RoleID != null)
                    {
                        if (o.RoleID == ";ct;")
                        {
                            vb.NguoiChuTri = o.NodeID.Replace(";", "");
                        }
                        if (o.RoleID.Contains(";cd;"))
                        {
                            vb.NguoiPhuTrach = o.NodeID.Replace(";", "");
                        }
                    }
                    if (!o.NodeID.Contains("root"))
                    {
                        vb.NhomXuLyTiep += o.NodeID;
                        vbdLog.NhomXuLy += o.Title + ";";
                    }
                }
                // Joins adjacent ids, for example ";a;" and ";b;" concatenate to ";a;;b;" and
                // become ";a;b;".
                vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
                vb.NhomXem = User.Identity.Name+ ";";
                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                // The entire list, detail child nodes included, is serialized back into the
                // document.
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lst);
                vb.NoiGui = rcbNoiGui.SelectedItem.Text;
                vb.NguoiKy = rcbNguoiKy.SelectedItem.Text;
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                vb.Nam = DateTime.Now.Year;
                vb.Thang = DateTime.Now.Month;
                vb.NguoiTao = User.Identity.Name;
                vb.GhiChu = txtGhiChu.Text;

                List<clsNhatKy> lstNhatkis = XuLy.Convert_NhatKy_toList(vb.vbdLog);

                // File ids continue from the current maximum, and each saved file pre-increments
                // it.
                long fileId = 0;
                if (db.VanBanNoiBonqtfiles.Count() > 0)
                {
                    fileId = db.VanBanNoiBonqtfiles.Max(o => o.Id);
                }
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string PathSave = Server.MapPath("~" + resultPath);
                    string path = System.IO.Path.Combine(PathSave, file.GetNameWithoutExtension() + file.GetExtension());
                    string fileName = file.GetNameWithoutExtension() + file.GetExtension();
                    // Appends a counter until the name is free: if report.pdf exists it tries
                    // report_1.pdf, then report_2.pdf, and so on.
                    while (System.IO.File.Exists(path))
                    {
                        count++;
                        path = System.IO.Path.Combine(PathSave, file.GetNameWithoutExtension() + "_" + count + file.GetExtension());
                        fileName = file.GetNameWithoutExtension() + "_" + count + file.GetExtension();
                    }
                    file.SaveAs(path);
                    VanBanNoiBonqtfile f = new VanBanNoiBonqtfile();
                    f.Id = ++fileId;
                    f.Name = fileName;
                    // Uses vb.Id before vb is inserted; this works because the document and its
                    // file rows go out in the single SubmitChanges below.
                    f.VanBanFileId = vb.Id;
                    f.Path = resultPath + fileName;
                    db.VanBanNoiBonqtfiles.InsertOnSubmit(f);
                    // Collects comma-terminated names such as "a.pdf,b.pdf," that the log and
                    // opinion entries share.
                    vbdLog.ATT += fileName + ",";
                }
                // The new log entry is numbered one past the entries already parsed.
                vbdLog.STT = (lstNhatkis.Count +1).ToString();
                vbdLog.ID = Guid.NewGuid().ToString();
                vbdLog.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                vbdLog.UserName = User.Identity.Name;
                vbdLog.Time = DateTime.Now;
                vbdLog.Body = vbdLog.Title = "Chuyển xử lý";
                lstNhatkis.Add(vbdLog);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatkis);

                // The opinion list starts fresh with a single entry numbered "1" carrying the same
                // attachments as the log entry.
                List<clsYKienXuLy> lstYKienXuLy = new List<clsYKienXuLy>();
                clsYKienXuLy yKienXuLy = new clsYKienXuLy();
                yKienXuLy.STT = "1";
                yKienXuLy.Id = Guid.NewGuid().ToString();
                yKienXuLy.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                yKienXuLy.UserName = User.Identity.Name;
                yKienXuLy.Time = DateTime.Now;
                yKienXuLy.ATT = vbdLog.ATT;
                yKienXuLy.Body = yKienXuLy.Title = "Chuyển xử lý";
                lstYKienXuLy.Add(yKienXuLy);

                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);

                db.VanBanNoiBo_nqts.InsertOnSubmit(vb);
                // Files were already written to disk in the loop above, so a failure here leaves
                // them on disk without rows.
                db.SubmitChanges();
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
                Response.Redirect("VBMoiNhap_CapNhatLuongXuLy.aspx?Id="+vb.Id);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends up here and is shown to the user as
                // text.
                lblStatus.Text = "Lỗi:" + ex.Message;
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// Picks each node's icon from its RoleID, gives titles containing "Ý kiến:" the orange
        /// class, and uses TrangThai as the tooltip.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy o = (clsLuongXuLy)e.Node.DataItem;

            e.Node.EnableContextMenu = false;
            switch (o.RoleID)
            {
                //Chủ trì chính
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                //Phối hợp chính
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                //Xử lý chính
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
                default:
                    break;

            }
            // Placed after the switch so the root icon always overrides any role icon.
            if (o.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (o.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = o.TrangThai;
            //expand theo user
            if (o.NodeID == ";" + User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Expands the given node and then walks up through its parents until level 0, so the
        /// matching user's node is visible.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        /// <summary>
        /// Lists signers whose PhongBan contains either the selected department token "Id#Name;" or
        /// the fixed token, and whose ChucVu contains one of the listed titles. Because matching is
        /// by substring, "Trưởng phòng" also matches "Phó Trưởng phòng". Results are sorted by
        /// PhongBan descending, then ThuTu.
        /// </summary>
        private void bindRCbNguoiKy()
        {
            string PhongBan = rcbNoiGui.SelectedValue + "#" + rcbNoiGui.SelectedItem.Text + ";";
            string PhongBanx = "8#Lãnh đạo Cảng vụ;";
            rcbNguoiKy.DataSource = db.DanhBas.Where(o => (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx))
            && (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc")
            || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện")
            || o.ChucVu.Contains("Bí thư Đoàn"))
            ).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);
            rcbNguoiKy.DataValueField = "MaDanhBa";
            rcbNguoiKy.DataTextField = "HoVaTen";
            rcbNguoiKy.DataBind();
        }

        /// <summary>
        /// Changing the sending department changes the signer filter, so the signer list is
        /// rebuilt.
        /// </summary>
        protected void rcbNoiGui_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRCbNguoiKy();
        }
    }
}
