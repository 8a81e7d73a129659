/*
 * Prefills a form from one existing document record chosen by the Id query string, then files it
 * into the yearly register when the user submits. Page_Load builds the dated upload folder and, on
 * the first request, makes a per-page key, fills the lookup combos, proposes the next register
 * number and rebuilds the processing tree from the record's LuongXuLy XML. That tree's flat list
 * is kept in Session under the key, and hlSubmit_Click reads it back. The submit handler validates
 * the form, updates the record, saves the uploaded files and appends a log entry and an opinion
 * entry. It also advances the yearly counter, commits everything with one SubmitChanges and
 * redirects. The grid lists and deletes attachment rows of the same record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Data;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Xml;
using System.IO;

namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_VaoSo : System.Web.UI.Page
    {
        /// <summary>
        /// One data context per request, created in Page_Load and shared by every handler and
        /// helper, so all inserts and edits queued during a request go out together at that
        /// handler's SubmitChanges.
        /// </summary>
        DataClassesDataContext db;

        #region load auto dang/ den/ noi gui
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();

            // des starts from its field initializer (site root + \Uploads\ + folderPath + \) and
            // gets year, then month appended, e.g. ...\Uploads\VanBanDennqtfile\<year>\<month>;
            // the month is not zero-padded. Fields are re-initialized on every request, so these
            // appends never pile up across postbacks.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            des += @"\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            // Same year/month folder as a URL path ending in "/", used both to MapPath the save
            // folder and as the stored Path prefix of each attachment row.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!Page.IsPostBack)
            {
                // A random key scopes the Session entry to this page instance, so two open tabs
                // keep separate flow lists; ViewState carries the key so postbacks find the same
                // entry, which loadTreeView later fills.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;

                loadDetail();
            }
        }

        /// <summary>
        /// Static page method for the autocomplete box: returns at most 10 DM_CoQuanGuiVBs whose
        /// TenCoQuanDonVi contains the typed text, with the name as Text and the Id as Value. Being
        /// static it cannot use the page's db, so it opens its own context.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> vbDuThaos = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData resultOrders = new AutoCompleteBoxData();
            DataClassesDataContext db = new DataClassesDataContext();
            vbDuThaos = new List<AutoCompleteBoxItemData>();
            foreach (var item in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                var vbDuThao = new AutoCompleteBoxItemData();
                vbDuThao.Text = item.TenCoQuanDonVi;
                vbDuThao.Value = item.Id.ToString();
                vbDuThaos.Add(vbDuThao);
            }
            resultOrders.Items = vbDuThaos.ToArray();
            return resultOrders;
        }

        /// <summary>
        /// Runs only on the first request; loads combos, proposes a register number, then
        /// overwrites the form with the stored record's values.
        /// </summary>
        private void loadDetail()
        {
            #region combo loai van ban
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
            #endregion
            #region combo do khan
            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();
            // "Thường" is only a default; the record's DoKhanId below replaces it when that value
            // is in the list.
            var itemdok = rcbMucKhan.FindItemByText("Thường");
            if (itemdok != null)
            {
                itemdok.Selected = true;
            }
            #endregion
            #region combo do mat
            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();
            #endregion
            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            var curUser = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);

            // A missing Id query string converts to 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            // Builds the default two-node tree; the call with the record's XML further down
            // rebinds the tree and replaces the Session list.
            loadTreeView(null);

            #region so van ban den
            // The proposed number is the yearly counter + 1. With no counter row for this year the
            // form shows "1" and a row is stored with counter 0 and Id = current max Id + 1.
            var soVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == "Văn bản đến" && o.Year == DateTime.Now.Year);
            if (soVanBan == null)
            {
                txtSoVanBanDen.Text = "1";

                soVanBan = new QuanLy_SoVanBan();
                soVanBan.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                soVanBan.Module = "Văn bản đến";
                soVanBan.SoVanBan = 0;
                soVanBan.Year = DateTime.Now.Year;
                db.QuanLy_SoVanBans.InsertOnSubmit(soVanBan);
                db.SubmitChanges();
            }
            else
            {
                // If counter + 1 is already used by a record whose NgayDen falls in this year, the
                // counter is bumped and saved and the page reloads itself. Each reload repeats the
                // test, e.g. counter 41 with 42 taken becomes 42, and the reload proposes 43 if
                // that is free.
                if (db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals((soVanBan.SoVanBan + 1).ToString()) && o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year).Count() > 0)
                {
                    soVanBan.SoVanBan += 1;
                    db.SubmitChanges();

                    #region reload
                    // Response.Redirect(string) ends the response here, so the text assignment
                    // below runs only when the number is free.
                    Response.Redirect("VBTuDaiDien_VaoSo.aspx?Id=" + Id);
                    #endregion
                }
                txtSoVanBanDen.Text = (soVanBan.SoVanBan + 1).ToString();
            }
            #endregion

            // The record named by the Id query string; its LuongXuLy XML rebuilds the tree and its
            // fields fill the form.
            VanBanDen_garlero doc = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

            loadTreeView(doc.LuongXuLy);

            txtSoVanBanGoc.Text = doc.SoGhiSo;
            rdpNgayBanHanh.SelectedDate = doc.NgayVanBan;
            // The stored sender goes in as placeholder text, not entered text, so a submit with
            // the box left empty keeps the record's NoiGui.
            racNoiGui.EmptyMessage = doc.NoiGui;
            rcbLoaiVanBan.SelectedValue = doc.LoaiVanBanId.ToString();

            txtTrichYeu.Text = doc.TrichYeu;
            txtNguoiKy.Text = doc.NguoiKy;
            txtChucDanh.Text = doc.ChucDanhHienThi;

            // When the record's DoMatId matches no item, the first item is selected instead; the
            // same rule follows for DoKhanId.
            var itemMatTin = rcbMucMat.Items.FindItemByValue(doc.DoMatId.ToString());
            if (itemMatTin != null)
                itemMatTin.Selected = true;
            else
                rcbMucMat.Items[0].Selected = true;

            var itemMucKhan = rcbMucKhan.Items.FindItemByValue(doc.DoKhanId.ToString());
            if (itemMucKhan != null)
                itemMucKhan.Selected = true;
            else
                rcbMucKhan.Items[0].Selected = true;

            rdpHanXuLy.SelectedDate = doc.HanXuLy;
            // The radio list is set only when IsDang is true; otherwise it keeps whatever the
            // markup selects.
            if (doc.IsDang != null)
            {
                if (doc.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }
            
        }
        #endregion
        #region load tree view
        /// <summary>
        /// Flattens the flow XML into a list where ParentNode links each item to its parent's
        /// NodeID. Each TableLuongXuLyVBDen row becomes a node. Every non-empty DaDoc, DaChoYKien,
        /// TrangThai or CongViec element also becomes a child item with NodeID = parent NodeID +
        /// element name and the element text as Title. Each row must contain all these elements.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> ListLuongXuLy = new List<clsLuongXuLy>();

            if (xmlString != null)
            {
                XmlDocument xmlDocVBDi = new XmlDocument();
                xmlDocVBDi.LoadXml(xmlString);
                XmlNodeList xmlElementList = xmlDocVBDi.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (System.Xml.XmlNode element in xmlElementList)
                {
                    clsLuongXuLy itemParent = new clsLuongXuLy();

                    itemParent.NodeID = element["NodeID"].InnerText;
                    itemParent.Title = element["Title"].InnerText;

                    // XmlElement.IsEmpty is true only for the short form <X/>; an element written
                    // as <X></X> is not IsEmpty and yields an empty string.
                    if (!element["ParentNode"].IsEmpty) itemParent.ParentNode = element["ParentNode"].InnerText;
                    if (!element["RoleID"].IsEmpty) itemParent.RoleID = element["RoleID"].InnerText;
                    if (!element["Roles"].IsEmpty) itemParent.Roles = element["Roles"].InnerText;
                    if (!element["DaDoc"].IsEmpty)
                    {
                        itemParent.DaDoc = element["DaDoc"].InnerText;
                        clsLuongXuLy item = newItem(itemParent.NodeID + "DaDoc", itemParent.DaDoc, itemParent.NodeID);
                        ListLuongXuLy.Add(item);
                    }
                    if (!element["DaChoYKien"].IsEmpty)
                    {
                        itemParent.DaChoYKien = element["DaChoYKien"].InnerText;
                        clsLuongXuLy item = newItem(itemParent.NodeID + "DaChoYKien", itemParent.DaChoYKien, itemParent.NodeID);

                        ListLuongXuLy.Add(item);
                    }

                    if (!element["TrangThai"].IsEmpty)
                    {
                        itemParent.TrangThai = element["TrangThai"].InnerText;
                        clsLuongXuLy item = newItem(itemParent.NodeID + "TrangThai", itemParent.TrangThai, itemParent.NodeID);

                        ListLuongXuLy.Add(item);
                    }

                    if (!element["CongViec"].IsEmpty)
                    {
                        itemParent.CongViec = element["CongViec"].InnerText;
                        clsLuongXuLy item = newItem(itemParent.NodeID + "CongViec", itemParent.CongViec, itemParent.NodeID);

                        ListLuongXuLy.Add(item);
                    }
                    ListLuongXuLy.Add(itemParent);
                }
            }
            else
            {
                // Without XML the tree is a ";root;" node plus one node for the signed-in user.
                // IDs are wrapped in semicolons so they can later be concatenated into
                // semicolon-separated lists.
                clsLuongXuLy itemroot = new clsLuongXuLy();
                itemroot.NodeID = ";root;";
                itemroot.Title = "Luồng xử lý";
                ListLuongXuLy.Add(itemroot);
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = ";" + this.User.Identity.Name + ";";
                item.ParentNode = ";root;";
                var curUser = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                item.Title = curUser.Name + "(Người gửi)";
                ListLuongXuLy.Add(item);
            }

            rtvLuongXuLy.DataSource = ListLuongXuLy;
            rtvLuongXuLy.DataBind();

            rtvLuongXuLy.ExpandAllNodes();

            // The Session entry holds the very list bound to the tree, which hlSubmit_Click walks
            // to fill the handler fields.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = ListLuongXuLy;
        }

        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }
        #endregion
        #region Submit
        /// <summary>
        /// Checks run in order and the first failure shows its message in lblStatus and stops,
        /// leaving the record unchanged.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {               
                lblStatus.Visible = false;

                // The Session list is gone when the session expired or the key no longer matches,
                // and the handler cannot build the flow fields without it.
                if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }

                if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản gốc";
                    lblStatus.Visible = true;
                    return;
                }

                if (rdpNgayBanHanh.SelectedDate == null)
                {
                    lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    lblStatus.Visible = true;
                    return;
                }

                if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản đến";
                    lblStatus.Visible = true;
                    return;
                }

                // Rejects a number already used by any record whose NgayDen lies in the current
                // year; the comparison is on the text value.
                if (db.VanBanDen_nqts.Count(o => o.SoVanBanDen.Equals(txtSoVanBanDen.Text) && o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year) > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }

                #region khoi tao van ban
                long idVanBan = Convert.ToInt64(Request.QueryString["Id"]);
                var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == idVanBan);
                vb.TrichYeu = txtTrichYeu.Text;
                vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vb.NgayDen = vb.NgayChuyen = DateTime.Now;
                vb.HanXuLy = rdpHanXuLy.SelectedDate;
                // TheLoaiId is 4 when a deadline is set and 5 when it is not.
                if (vb.HanXuLy != null)
                    vb.TheLoaiId = 4;
                else
                    vb.TheLoaiId = 5;

                vb.SoGhiSo = txtSoVanBanGoc.Text;
                vb.TrangThai = 6;
                vb.TrangThaiHienThi = 1;

                List<clsLuongXuLy> ListLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
                clsNhatKy nk = new clsNhatKy();

                // Role markers choose the handler fields: an exact ";ct;" sets NguoiChuTri, and
                // ";cd;" or ";pd;" anywhere in RoleID sets NguoiPhuTrach or NguoiPheDuyet.
                // Semicolons are stripped, and a later item with the same role overwrites an
                // earlier one. NguoiPheDuyet also pulls the matching DanhBa name into PheDuyet.
                foreach (clsLuongXuLy item in ListLuongXuLy)
                {
                    if (item.RoleID != null && item.NodeID != null)
                    {
                        if (item.RoleID == ";ct;") vb.NguoiChuTri = item.NodeID.Replace(";", "");
                        if (item.RoleID.Contains(";cd;")) vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                        if (item.RoleID.Contains(";pd;"))
                        {
                            vb.NguoiPheDuyet = item.NodeID.Replace(";", "");
                            DanhBa danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                            if (danhba != null)
                                vb.PheDuyet = danhba.HoVaTen;
                        }
                    }

                    // Every non-root item adds its NodeID to NhomXuLyTiep and its Title to the
                    // log's NhomXuLy, e.g. ";a;" then ";b;" gives ";a;;b;".
                    if (!item.NodeID.Contains("root"))
                    {
                        vb.NhomXuLyTiep += item.NodeID;
                        nk.NhomXuLy += item.Title + ";";
                    }
                }
                // One pass of Replace collapses the doubled separators, so ";a;;b;" becomes
                // ";a;b;".
                vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");

                vb.NhomXem = this.User.Identity.Name + ";";


                if (rbIsDang.SelectedValue == "1")
                    vb.IsDang = true;
                else vb.IsDang = false;

                if (racNoiGui.Text.Length > 0)
                {
                    vb.NoiGui = racNoiGui.Text;
                }
                // A sender name missing from the catalog is added with Id = max + 1 (1 for an
                // empty table), the name as both MaDonVi and TenCoQuanDonVi, and the first
                // DM_TinhThanhs row's Id; the insert waits for the final SubmitChanges.
                if (db.DM_CoQuanGuiVBs.Count(o => o.TenCoQuanDonVi == vb.NoiGui) < 1)
                {
                    int iD_DM_CoQuanGui = 1;
                    if (db.DM_CoQuanGuiVBs.Count() > 0)
                    {
                        iD_DM_CoQuanGui = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                    }
                    var cqgui = new DM_CoQuanGuiVB();
                    cqgui.Id = iD_DM_CoQuanGui;
                    cqgui.MaDonVi = cqgui.TenCoQuanDonVi = vb.NoiGui;
                    cqgui.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                    db.DM_CoQuanGuiVBs.InsertOnSubmit(cqgui);
                }

                vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
                // The pending-handler list starts equal to the whole processing group.
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.NguoiKy = txtNguoiKy.Text;
                vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
                vb.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                vb.ChucDanhHienThi = txtChucDanh.Text;
                vb.Nam = DateTime.Now.Year;
                vb.Thang = DateTime.Now.Month;
                #endregion

                #region luu file
                // The log is kept as XML on the record: it is parsed, extended by one entry and
                // serialized back further down.
                List<clsNhatKy> log = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                // New file Ids continue from the table's current max and increase by one per file;
                // an empty table starts at 0, so the first Id is 1.
                long id_file = 0;
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    id_file = db.VanBanDennqtfiles.Max(o => o.Id);
                }
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int count = 0;
                    string folder = Server.MapPath("~" + resultPath);
                    string targetPath = Path.Combine(folder, file.GetNameWithoutExtension() + file.GetExtension());
                    string fileName = file.GetNameWithoutExtension() + file.GetExtension();

                    // Finds the first free name on disk: if report.pdf exists, try report_1.pdf,
                    // then report_2.pdf and so on; the stored Name matches the saved file.
                    while(System.IO.File.Exists(targetPath))
                    {
                        count++;
                        targetPath = Path.Combine(folder, file.GetNameWithoutExtension() + "_" + count.ToString() + file.GetExtension());
                        fileName = file.GetNameWithoutExtension() + "_" + count.ToString() + file.GetExtension();
                    }
                    file.SaveAs(targetPath);

                    VanBanDennqtfile vbDK = new VanBanDennqtfile();
                    vbDK.Id = ++id_file;
                    vbDK.Name = fileName;
                    vbDK.VanBanFileId = vb.Id;
                    vbDK.Path = resultPath + fileName;
                    db.VanBanDennqtfiles.InsertOnSubmit(vbDK);
                    // File names are joined with trailing commas; the opinion entry below reuses
                    // this list.
                    nk.ATT += fileName + ",";
                }
                // STT is the next ordinal as text, e.g. 3 existing entries give "4".
                nk.STT = (log.Count() + 1).ToString();
                nk.ID = Guid.NewGuid().ToString();
                nk.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                nk.UserName = this.User.Identity.Name;
                nk.Time = DateTime.Now;
                nk.Body = nk.Title = "Vào sổ văn bản";
                log.Add(nk);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(log);

                // The opinion history follows the same parse, append and serialize pattern as the
                // log.
                List<clsYKienXuLy> yk = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);

                clsYKienXuLy yk_nk = new clsYKienXuLy();
                yk_nk.STT = (yk.Count() + 1).ToString();
                yk_nk.Id = Guid.NewGuid().ToString();
                yk_nk.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                yk_nk.UserName = this.User.Identity.Name;
                yk_nk.Time = DateTime.Now;
                yk_nk.Body = yk_nk.Title = "Vào sổ văn bản từ nguồn đại diện";
                yk_nk.ATT = nk.ATT;
                yk.Add(yk_nk);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yk);
                #endregion

                #region so van ban
                // The counter row is chosen by the year of NgayDen, which was set to now above. It
                // moves to the submitted number only when the number parses as an integer, e.g. a
                // manual 120 makes the next proposal 121.
                vb.SoVanBanDen = txtSoVanBanDen.Text;
                string TenLoaiSoVB = "Văn bản đến";
                var soVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year == Convert.ToDateTime(vb.NgayDen).Year);
                int temp;
                if (soVanBan != null && int.TryParse(vb.SoVanBanDen, out temp))
                {
                    soVanBan.SoVanBan = Convert.ToInt32(vb.SoVanBanDen);
                }
                #endregion

                vb.DanhSachNguoiXem = this.User.Identity.Name + ";";

                // Record edits, the new catalog entry, file rows and the counter change are all
                // committed here together.
                db.SubmitChanges();

                Response.Redirect("VBChuaPhe_TrinhPheDuyet.aspx?Id=" + vb.Id);
            }
            catch (Exception ex)
            {
                // Any exception thrown in the handler is shown to the user with the "Lỗi: " prefix
                // instead of propagating.
                lblStatus.Text = "Lỗi: " + ex.Message;
                lblStatus.Visible = true;
            }
        }
        #endregion

        #region Treeview
        /// <summary>
        /// Picks the icon by exact RoleID match, then overrides it for root nodes. Titles
        /// containing "Ý kiến:" get the orange class, TrangThai becomes the tooltip, and the
        /// signed-in user's own node is opened together with its ancestors.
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
                default:
                    break;
            }

            if (item.NodeID.Contains("root")) e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = item.TrangThai;
            if (item.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up through ParentNode and expands each node until it reaches a top-level node
        /// (Level 0).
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
        #region file dinh kem

        /// <summary>
        /// An instance initializer may read the static folderPath declared below, because static
        /// fields are set when the type initializes, before any page instance exists.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath(@"~") + @"\Uploads\" + VBTuDaiDien_VaoSo.folderPath + @"\";
        public string resultPath = @"/Uploads/" + folderPath;
        public static string folderPath = "VanBanDennqtfile";


        /// <summary>
        /// Lists the attachment rows whose VanBanFileId equals the Id query string, including files
        /// saved by earlier submits.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == (long)Convert.ToUInt32(Request.QueryString["Id"]));
        }

        /// <summary>
        /// Delete removes the file from disk first, then the row, and commits at once, independent
        /// of the submit button.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                int id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                var delItem = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id == id);

                System.IO.File.Delete(Server.MapPath(delItem.Path));

                db.VanBanDennqtfiles.DeleteOnSubmit(delItem);
                db.SubmitChanges();
            }
        }
        #endregion

    }
}
