/*
 * Runs a form that submits a new record and its uploaded files into a processing flow that goes
 * from the current user to a chosen approver. Page_Load builds a year/month upload folder, turns
 * the user's group names into permission keys, and on first load fills the combo boxes and a
 * default flow tree. Both the keys and the flow list are kept in session under keys suffixed with
 * a random page id held in ViewState. The combo change handlers rebind the signer and approver
 * lists and rebuild the tree, so the session flow always follows the current approver.
 * hlSubmit_Click validates the form, builds the record from the session flow, saves the files,
 * submits, then rewrites reply-link rows and closes the page through a client script.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Telerik.Web.UI;
using System.IO;

namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_ThemMoi : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load on every request and used by the bind and tree methods;
        /// hlSubmit_Click, bindRCBLDPhong and bindRcbLD each open their own local context instead.
        /// </summary>
        private DataClassesDataContext db;
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// The initializer runs when the page is constructed and needs HttpContext.Current; the
        /// result ends in a backslash so Page_Load can append the year and then "\" plus the month.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Page_Load extends this to "/Uploads/VanBanDinqtfile/{year}/{month}/" with no zero
        /// padding, matching the physical folder in des.
        /// </summary>
        public string resultPath = "/Uploads/";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Made only on first load and then carried in ViewState, so each open instance of
                // the page reads and writes its own "Quyen" and "LuongXuLy" session entries.
                ViewState["_PageID"] = new Random().Next().ToString();
            }

            // A page object is created for each request, so these appends start from the field
            // initializers every time instead of growing across postbacks.
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();

            // Both folders must exist before hlSubmit_Click saves uploads into them.
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Same year and month as des, so Server.MapPath("~" + resultPath) in hlSubmit_Click
            // resolves to the folder created above.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            clsSession session = new clsSession();
            List<Group> ListGroups = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> listQuy = new List<string>();
            // Each group name maps to one key and several names share a key; unknown names add
            // nothing, and a user in both "PCVP" and "CVP" gets "chanhvanphong" twice.
            foreach (Group group in ListGroups)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        listQuy.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        listQuy.Add("donvi");
                        break;
                    case "Văn thư":
                        listQuy.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        listQuy.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        listQuy.Add("chanhvanphong");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        listQuy.Add("truongphong");
                        break;
                    case "Lãnh đạo":
                        listQuy.Add("lanhdao");
                        break;
                    default:
                        break;
                }
            }
            // Written again on every request, postbacks included; hlSubmit_Click reads it back as
            // listQuyen.
            Session["Quyen" + ViewState["_PageID"]] = listQuy;
            // Binding happens only on first load; on postbacks the controls keep their state and
            // the change handlers rebind them.
            if (!IsPostBack)
            {
                // Order matters: loadDetail's bindRcbLD rebinds rcbLD (and rcbLDP in the "Lãnh đạo
                // phòng" case) after this call, so its binding wins.
                bindRCBLDPhong();
                loadDetail();
            }
        }

        private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi" && o.MoTaLoaiVanBan != "Đảng").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            // Sorted by descending ThuTu, which decides which signing level comes first; bindRcbLD
            // branches on the selected text.
            rcbCapKy.DataSource = db.DM_CapKies.OrderByDescending(o => o.ThuTu);
            rcbCapKy.DataValueField = "Id";
            rcbCapKy.DataTextField = "TenCapKy";
            rcbCapKy.DataBind();

            // Must come before bindRcbLD, because the department branch reads rcbPhongSoanThao's
            // selection.
            bindPhongSoanThao();

            bindRcbLD();
            loadTreeView(null);
        }

        /// <summary>
        /// With XML, rebuilds a saved flow; with null, builds the default root → sender → approver
        /// chain. Either way the list is bound to the tree and stored in session, where
        /// hlSubmit_Click reads it.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> listLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);
                // Every LuongXuLy element must hold all the child elements read below, even empty
                // ones, because each is dereferenced without a null check.
                XmlNodeList lstLuongxl = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode node in lstLuongxl)
                {
                    clsLuongXuLy itemLuong = new clsLuongXuLy();
                    itemLuong.NodeID = node["NodeID"].InnerText;
                    itemLuong.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                        itemLuong.ParentNode = node["ParentNode"].InnerText;
                    if (!node["RoleID"].IsEmpty)
                        itemLuong.RoleID = node["RoleID"].InnerText;
                    if (!node["Roles"].IsEmpty)
                        itemLuong.Roles = node["Roles"].InnerText;
                    // Each non-empty DaDoc, DaChoYKien, TrangThai or CongViec adds a child node
                    // whose id is the parent id plus the element name, e.g. ";u1;" gives
                    // ";u1;DaDoc". These children are added to the list before their parent.
                    if (!node["DaDoc"].IsEmpty)
                    {
                        itemLuong.DaDoc = node["DaDoc"].InnerText;
                        clsLuongXuLy item = newItem(itemLuong.NodeID + "DaDoc", itemLuong.DaDoc, itemLuong.NodeID);
                        listLuongXuLy.Add(item);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        itemLuong.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy item = newItem(itemLuong.NodeID + "DaChoYKien", itemLuong.DaChoYKien, itemLuong.NodeID);
                        listLuongXuLy.Add(item);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        itemLuong.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy item = newItem(itemLuong.NodeID + "TrangThai", itemLuong.TrangThai, itemLuong.NodeID);
                        listLuongXuLy.Add(item);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        itemLuong.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy item = newItem(itemLuong.NodeID + "CongViec", itemLuong.CongViec, itemLuong.NodeID);
                        listLuongXuLy.Add(item);
                    }
                    listLuongXuLy.Add(itemLuong);
                }
            }
            else
            {
                clsLuongXuLy root = new clsLuongXuLy();
                // Node ids wrap account names in semicolons; hlSubmit_Click joins them and
                // collapses the doubled separators.
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                listLuongXuLy.Add(root);

                clsLuongXuLy no = new clsLuongXuLy();
                no.NodeID = ";" + this.User.Identity.Name + ";";
                no.ParentNode = ";root;";
                // Needs a Users row for the current account, since Name is read without a null
                // check.
                User NgoiGui = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                no.Title = NgoiGui.Name + "(Người gửi)";
                listLuongXuLy.Add(no);

                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = ";" + rcbLDP.SelectedValue + ";";
                item.ParentNode = ";" + this.User.Identity.Name + ";";
                // ";ct;" marks the node that hlSubmit_Click turns into NguoiChuTri and that
                // NodeDataBound draws with the chutri icon.
                item.RoleID = ";ct;";
                item.Roles = ";" + "Phê duyệt" + ";";
                // With no approver selected, only root and sender are added, so the submitted
                // record gets no NguoiChuTri.
                if (rcbLDP.Items.Count > 0 && rcbLDP.SelectedItem != null)
                {
                    item.Title = rcbLDP.SelectedItem.Text + "(Phê duyệt)";
                    listLuongXuLy.Add(item);
                }
            }
            rtvLuongXuLy.DataSource = listLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // The tree and the saved flow come from this same list, so every approver change must
            // go through here again.
            Session["LuongXuLy" + ViewState["_PageID"]] = listLuongXuLy;
        }

        private void bindPhongSoanThao()
        {
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai == true && (o.IsDang == null || o.IsDang == false)).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();

            // DanhBa.PhongBan holds ';'-separated "id#name" entries; the first entry whose name
            // matches a combo item is selected. E.g. "3#A;5#B;" tries "A", then "B"; the empty
            // trailing piece has no '#' and is skipped.
            DanhBa danhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            if (danhBa != null && danhBa.PhongBan != null)
            {
                string[] phongban = danhBa.PhongBan.Split(';');
                foreach (var item in phongban)
                {
                    if (item.Length > 0 && item.Contains("#"))
                    {
                        string TenPB = item.Split('#')[1];
                        RadComboBoxItem boxItem = rcbPhongSoanThao.FindItemByText(TenPB);
                        if (boxItem != null)
                        {
                            boxItem.Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used only when the signing level is "Lãnh đạo phòng": the same list of people with a
        /// matching department entry and title fills both the signer and approver combos.
        /// </summary>
        private void bindNguoiKyVaLanhDaoDuyetTheoPhong()
        {
            if (rcbPhongSoanThao.SelectedItem == null)
                return;
            // Rebuilds the "id#name;" entry format, e.g. "5#B;", so Contains matches a whole entry
            // as stored in PhongBan.
            string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            string PhongBan11 = "8#Lãnh đạo Cảng vụ;";
            List<DanhBa> ListDanhBa = db.DanhBas.Where(o => o.PhongBan != null && (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBan11)) && o.ChucVu != null &&
                (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc")
                || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn") || o.ChucVu.Contains("Trưởng Trạm")
                || o.ChucVu.Contains("Phụ trách phòng") || o.ChucVu.Contains("Phụ trách kế toán") || o.ChucVu.Contains("Bí thư") || o.ChucVu.Contains("Phó Bí thư"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu).ToList();

            rcbLD.DataSource = ListDanhBa;
            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";
            rcbLD.DataBind();

            rcbLDP.DataSource = ListDanhBa;
            rcbLDP.DataValueField = "MaDanhBa";
            rcbLDP.DataTextField = "HoVaTen";
            rcbLDP.DataBind();
            // A GhiChu longer than two characters is treated as a MaDanhBa and preselected in both
            // combos.
            DM_PhongBan phongban = db.DM_PhongBans.FirstOrDefault(p => p.Id == Convert.ToInt32(rcbPhongSoanThao.SelectedValue));

            if (phongban != null && phongban.GhiChu != null && phongban.GhiChu.Length > 2)
            {
                RadComboBoxItem item = rcbLD.FindItemByValue(phongban.GhiChu);
                if (item != null)
                    item.Selected = true;

                RadComboBoxItem item1 = rcbLDP.FindItemByValue(phongban.GhiChu);
                if (item1 != null)
                    item1.Selected = true;
            }
            // The approver list was just rebound, so the flow must be rebuilt from the new
            // selection.
            loadTreeView(null);
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy
            {
                NodeID = NodeID,
                Title = Title,
                ParentNode = ParentNode
            };
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập trích yếu";
                return;
            }

            if (rcbPhongSoanThao.SelectedValue == null || rcbPhongSoanThao.SelectedValue.Length == 0)
            {
                lblStatus.Text = "Chưa chọn phòng soạn thảo";
                lblStatus.Visible = true;
                return;
            }
            // Response.Redirect with its default arguments ends the request, so nothing below runs
            // once the session flow is gone.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }
            // Takes the raw posted value for this field in place of the TextBox's restored state.
            txtTraLoiCongVan.Text = Request.Form[txtTraLoiCongVan.UniqueID];
            if (chkIsTraLoiCongVan.Checked)
            {
                if (txtTraLoiCongVan.Text == null || txtTraLoiCongVan.Text.Length == 0)
                {
                    lblStatus.Text = "Bạn chưa nhập trả lời công văn nào!";
                    return;
                }
            }
            DataClassesDataContext db = new DataClassesDataContext();
            // Needs a DanhBa row for the account; a null PhongBan blocks the submission.
            DanhBa Nguoinhap = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(Page.User.Identity.Name));
            if (Nguoinhap.PhongBan == null)
            {
                lblStatus.Text = "Tài khoản này không thuộc phòng ban";
                lblStatus.Visible = true;
                return;
            }


            // The next Id is the current maximum plus one, or 1 on an empty table; e.g. max 41
            // gives 42. File rows below point at this Id.
            long gID_old = 0;
            if (db.VanBanDi_nqts.Count() > 0)
                gID_old = db.VanBanDi_nqts.Max(o => o.Id);
            VanBanDi_garlero vbdi = new VanBanDi_garlero();
            vbdi.Id = gID_old + 1;
            vbdi.TrichYeu = txtTrichYeu.Text;
            vbdi.NgayChuyen = DateTime.Now;
            vbdi.IsDang = false;
            vbdi.TrangThai = 99;
            vbdi.TrangThaiHienThi = 1;
            vbdi.TraLoiCongVan = txtTraLoiCongVan.Text;
            List<clsLuongXuLy> listLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsNhatKy itemNK = new clsNhatKy();
            // Every non-root node adds its id to NhomXuLyTiep and its title to the log entry; the
            // ";ct;" node also gives NguoiChuTri with the semicolons removed.
            foreach (clsLuongXuLy item in listLuongXuLy)
            {
                if (!item.NodeID.Contains("root"))
                {
                    if (item.RoleID == ";ct;")
                    {
                        vbdi.NguoiChuTri = item.NodeID.Replace(";", "");
                    }
                    if (!item.NodeID.Contains("root"))
                    {
                        vbdi.NhomXuLyTiep += item.NodeID;
                        itemNK.NhomXuLy += item.Title + ";";
                    }
                }
            }
            // Joined ids share separators, e.g. ";a;" + ";b;" = ";a;;b;" becomes ";a;b;". The
            // default flow always has the sender node, so the value is not null here.
            vbdi.NhomXuLyTiep = vbdi.NhomXuLyTiep.Replace(";;", ";");
            vbdi.NhomXem = this.User.Identity.Name + ";";
            vbdi.SoVanBanDi = null;
            vbdi.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            // Right after submission, everyone in the flow is counted as not yet having handled
            // the record.
            vbdi.DanhSachNguoiChuaXuLy = vbdi.NhomXuLyTiep;
            vbdi.CapKyId = Convert.ToInt32(rcbCapKy.SelectedValue);
            vbdi.NguoiKy = rcbLD.SelectedValue;
            vbdi.NguoiTao = this.User.Identity.Name;
            vbdi.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(listLuongXuLy);
            // The null-conditional leaves KyNhan null when the selected signer has no DanhBa row.
            vbdi.KyNhan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(rcbLD.SelectedValue))?.HoVaTen;
            vbdi.GhiChu = txtYKien.Text;

            vbdi.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vbdi.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);

            vbdi.Nam = DateTime.Now.Year;
            vbdi.Thang = DateTime.Now.Month;
            vbdi.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;

            // The log is parsed from the new object's vbdLog; its count sets the new entry's STT,
            // and the list is serialized back after the entry is added.
            List<clsNhatKy> listNhatKy = XuLy.Convert_NhatKy_toList(vbdi.vbdLog);
            // File row ids are also assigned by hand, starting after the current maximum and going
            // up by one per file.
            long iId = 0;
            if (db.VanBanDinqtfiles.Count() > 0)
                iId = db.VanBanDinqtfiles.Max(o => o.Id);
            foreach (Telerik.Web.UI.UploadedFile f in rauFiles.UploadedFiles)
            {
                int idx = 0;
                string destinationFolder = Server.MapPath("~" + resultPath);
                //Lay duong dan luu file
                string pathFileND = Path.Combine(destinationFolder, f.GetNameWithoutExtension() + f.GetExtension());
                //Lay ten file khong bao gom duong dan
                string duoiFile = (f.GetNameWithoutExtension() + f.GetExtension());
                // Adds a numeric suffix until the name is free, e.g. "a.pdf" → "a_1.pdf" →
                // "a_2.pdf". duoiFile changes in step, so the stored Name and Path match the file
                // on disk.
                while (File.Exists(pathFileND))
                {
                    idx++;
                    pathFileND = Path.Combine(destinationFolder,
                    f.GetNameWithoutExtension() + "_" + idx.ToString() + f.GetExtension());
                    duoiFile = (f.GetNameWithoutExtension() + "_" + idx.ToString() + f.GetExtension());
                }
                // Files are written to disk here, before SubmitChanges; their rows are only
                // queued.
                f.SaveAs(pathFileND);
                VanBanDinqtfile vbattd = new VanBanDinqtfile();
                vbattd.Id = ++iId;
                vbattd.Name = duoiFile;
                vbattd.VanBanFileId = vbdi.Id;
                vbattd.Path = resultPath + duoiFile;
                db.VanBanDinqtfiles.InsertOnSubmit(vbattd);
                // Attachment names build up comma-terminated, e.g. "a.pdf,a_1.pdf,".
                itemNK.ATT += duoiFile + ",";
            }

            itemNK.STT = (listNhatKy.Count() + 1).ToString();
            itemNK.ID = Guid.NewGuid().ToString();
            // Needs a Users row for the account, as in loadTreeView.
            itemNK.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            itemNK.UserName = this.User.Identity.Name;
            itemNK.Time = DateTime.Now;
            itemNK.Body = itemNK.Title = "Đề nghị phát hành";
            listNhatKy.Add(itemNK);

            vbdi.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);


            // The opinion list starts fresh with a single entry numbered "1".
            List<clsYKienXuLy> listYKienXuLy = new List<clsYKienXuLy>();
            clsYKienXuLy yKien = new clsYKienXuLy();
            yKien.STT = "1";
            yKien.Id = Guid.NewGuid().ToString();
            yKien.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            yKien.UserName = this.User.Identity.Name;
            yKien.Time = DateTime.Now;
            yKien.Body = yKien.Title = "Đề nghị phát hành";
            listYKienXuLy.Add(yKien);
            vbdi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKienXuLy);

            List<string> listQuyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            // One SubmitChanges inserts the record and all queued file rows together; the link
            // commands below run afterwards as separate statements.
            db.VanBanDi_nqts.InsertOnSubmit(vbdi);
            db.SubmitChanges();
            // Links are rewritten only when the hidden list differs from its old value. The ids
            // are split on ';', trimmed, parsed, dropped if not numeric and deduplicated, e.g.
            // "12; 7;abc;12;" gives 12 and 7.
            if (hdTraLoiCongVanListOld.Value != hdTraLoiCongVanList.Value)
            {
                if (hdTraLoiCongVanListOld.Value != null && hdTraLoiCongVanListOld.Value.Length > 0)
                {
                    db.ExecuteCommand("DELETE FROM VanBanDi_TraLoi_Link WHERE DiId = {0}", vbdi.Id);
                }
                if (hdTraLoiCongVanList.Value != null && hdTraLoiCongVanList.Value.Length > 0)
                {
                    foreach (var id in hdTraLoiCongVanList.Value
                        .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => long.TryParse(s.Trim(), out var v) ? (long?)v : null)
                        .Where(v => v.HasValue)
                        .Select(v => v.Value)
                        .Distinct()
                        .ToList())
                    {
                        db.ExecuteCommand("INSERT INTO VanBanDi_TraLoi_Link ([DenId],[DiId]) VALUES ({0},{1})", id, vbdi.Id);
                    }
                }
            }

            // Registers a startup call to the client function CloseAndRebind once the response
            // loads.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// Binds signer and approver from the user's own department. It picks the first PhongBan
        /// entry whose name matches a DM_PhongBan row with IsDang null or false, then lists the
        /// people whose PhongBan contains that entry. Nothing is bound unless PhongBan contains
        /// ';'.
        /// </summary>
        private void bindRCBLDPhong()
        {

            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> listUser = new List<clsUsers>();

            // Needs a DanhBa row for the current account.
            string phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name)).PhongBan;
            if (phongban == null)
            {
                lblStatus.Text = "Tài khoản này không thuộc phòng ban";
                lblStatus.Visible = true;
                return;
            }
            if (phongban.Contains(";"))
            {
                string GhiChuPB = null;

                foreach (string item in phongban.Split(';'))
                {
                    if (!item.Contains("#"))
                        continue;
                    string TenPB = item.Split('#')[1];
                    DM_PhongBan itemPB = db.DM_PhongBans.FirstOrDefault(p => p.TenPhongBan == TenPB && (p.IsDang == null || p.IsDang == false));
                    if (itemPB != null)
                    {
                        // Narrows the filter to this one entry, e.g. "5#B;", and keeps the
                        // department's GhiChu for preselection.
                        phongban = item + ";";
                        GhiChuPB = itemPB.GhiChu;
                        break;
                    }
                }
                // bind lãnh đạo
                List<DanhBa> ListDanhBa = db.DanhBas.Where(o => o.PhongBan.Contains(phongban)).OrderBy(o => o.ThuTu).ToList();

                System.Data.Linq.Table<DM_ChucVu> objChucvu = db.DM_ChucVus;
                foreach (DanhBa item in ListDanhBa)
                {
                    clsUsers itemUser = new clsUsers();
                    itemUser.UserName = item.MaDanhBa;
                    itemUser.TenTaiKhoan = item.HoVaTen;
                    string strChucVuView = "-";
                    // Each "id#name" in ChucVu is looked up by id in DM_ChucVu and its MaChucVu is
                    // joined, e.g. codes TP and BT give "-TP,BT," and then "-TP,BT" once the last
                    // character is cut. Without ';' the text stays "-" and the person is not
                    // added.
                    if (item.ChucVu != null && item.ChucVu.Contains(";"))
                    {
                        string[] mChuVu = item.ChucVu.Split(';');
                        foreach (string strChucVu in mChuVu)
                        {
                            if (strChucVu != null & strChucVu != "")
                                strChucVuView += (objChucvu.FirstOrDefault(o => o.Id == Convert.ToInt32(strChucVu.Split('#')[0])).MaChucVu) + ",";
                        }
                        strChucVuView = strChucVuView.Substring(0, strChucVuView.Length - 1);
                        itemUser.TenTaiKhoan += strChucVuView;
                    }
                    // Codes are matched as substrings of the joined text, so for example "PTP"
                    // also matches "TP".
                    if (strChucVuView.Contains("PCVP") || strChucVuView.Contains("CTT") || strChucVuView.Contains("PCTT") || strChucVuView.Contains("TB") || strChucVuView.Contains("TP")
                        || strChucVuView.Contains("PTP") || strChucVuView.Contains("CVP") || strChucVuView.Contains("GD") || strChucVuView.Contains("PGD") || strChucVuView.Contains("TDD") || strChucVuView.Contains("PTDD")
                        || strChucVuView.Contains("TT") || strChucVuView.Contains("PTrP") || strChucVuView.Contains("PTKT") || strChucVuView.Contains("BT") || strChucVuView.Contains("PBT"))
                        listUser.Add(itemUser);
                }
                rcbLD.DataSource = listUser;
                rcbLD.DataValueField = "UserName";
                rcbLD.DataTextField = "TenTaiKhoan";
                rcbLD.DataBind();

                if (GhiChuPB != null && GhiChuPB != null && GhiChuPB.Length > 2)
                {
                    RadComboBoxItem item = rcbLD.FindItemByValue(GhiChuPB);
                    if (item != null)
                        item.Selected = true;
                }

                rcbLDP.DataSource = listUser;
                rcbLDP.DataValueField = "UserName";
                rcbLDP.DataTextField = "TenTaiKhoan";
                rcbLDP.DataBind();
                
                loadTreeView(null);
            }
        }

        /// <summary>
        /// "Lãnh đạo phòng" hands off to the department method, which fills both combos and
        /// rebuilds the tree. Any other level rebinds only rcbLD from the fixed "8#Lãnh đạo Cảng
        /// vụ;" group and leaves rcbLDP and the tree as they are.
        /// </summary>
        private void bindRcbLD()
        {
            if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
            {
                bindNguoiKyVaLanhDaoDuyetTheoPhong();
                return;
            }
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> listUser = new List<clsUsers>();
            
            // bind lãnh đạo
            List<DanhBa> ListDanhBa = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu).ToList();

            System.Data.Linq.Table<DM_ChucVu> objChucvu = db.DM_ChucVus;
            foreach (DanhBa item in ListDanhBa)
            {
                clsUsers itemUser = new clsUsers();
                itemUser.UserName = item.MaDanhBa;
                itemUser.TenTaiKhoan = item.HoVaTen;
                string strChucVuView = "-";
                // A null ChucVu splits into one empty piece and adds no codes; cutting the last
                // character of "-" then leaves "", so the name gets no suffix. With code TP the
                // text goes "-TP," then "-TP".
                foreach (string strChucVu in (item.ChucVu ?? "").Split(';'))
                {
                    if (strChucVu != null & strChucVu != "")
                        strChucVuView += (objChucvu.FirstOrDefault(o => o.Id == Convert.ToInt32(strChucVu.Split('#')[0])).MaChucVu) + ",";
                }
                strChucVuView = strChucVuView.Substring(0, strChucVuView.Length - 1);
                itemUser.TenTaiKhoan += strChucVuView;
                listUser.Add(itemUser);
            }
            rcbLD.DataSource = listUser;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
        }

        protected void rcbCapKy_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRcbLD();
        }

        /// <summary>
        /// Shares bindRcbLD, so a new department changes the lists only when the signing level is
        /// "Lãnh đạo phòng".
        /// </summary>
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRcbLD();
        }

        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            // Keeps the partly filled form in session and redirects without saving anything; rcbLD
            // must have a selected item.
            VanBanDi_garlero vbdi = new VanBanDi_garlero();
            vbdi.TrichYeu = txtTrichYeu.Text;
            vbdi.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vbdi.KyNhan = rcbLD.SelectedItem.Text;
            vbdi.NguoiKy = rcbLD.SelectedValue;
            Session["CapKy"] = rcbCapKy.SelectedValue;
            Session["KhoiThaoVB"] = vbdi;
            Session["YKien"] = txtYKien.Text;
            Session["ChonLDP"] = rcbLDP.SelectedValue;
            Response.Redirect("TrinhLDPhong_ChonVB.aspx");
        }

        /// <summary>
        /// Rebuilding the flow here keeps the session copy used by hlSubmit_Click in step with the
        /// approver.
        /// </summary>
        protected void rcbLDP_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            loadTreeView(null);
        }
        protected void rcbLD_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // In this signing level the approver follows the signer, and the flow is rebuilt for
            // the new approver.
            if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
            {
                rcbLDP.SelectedValue = rcbLD.SelectedValue;
                loadTreeView(null);
            }
        }

        /// <summary>
        /// The icon depends on RoleID, and the root icon overrides it. Titles containing "Ý kiến:"
        /// get the orange class, TrangThai becomes the tooltip, and nodes whose id contains the
        /// current account are expanded up to the root.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy lxl = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (lxl.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png"; break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png"; break;
                case ";xlc;":
                case ";Kiểm tra;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png"; break;
                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png"; break;
                case ";Phê duyệt;":
                case ";Ký duyệt;":
                case ";cd;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                default: break;
            }
            if (lxl.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (lxl.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (lxl.TrangThai != null)
            {
                e.Node.ToolTip = lxl.TrangThai;
            }
            if (lxl.NodeID.Contains(this.User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Walks up through ParentNode until level 0, expanding each node so the user's node is
        /// visible.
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
