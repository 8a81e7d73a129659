/*
 * The page loads an outgoing document named by the "Id" query value and fills combo boxes for
 * document type, signing level, drafting department and signer. It also builds a processing-flow
 * tree and keeps that tree in Session, under a key made from a random page ID held in ViewState.
 * On submit it checks the input, then writes the edited fields, next-handler list, status, log XML
 * and opinion XML back to the document row, and rewrites its reply links to incoming documents. A
 * separate signing path clamps a signature box to the page, sends a chosen PDF and signature image
 * to a remote signing web service, and stores the signed copy beside the original. Page_Load runs
 * first on every request and sets up the upload folder, the data context and the signer fields
 * that the other handlers read.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Linq;
using System.Data.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Configuration;
using System.Data.Linq.SqlClient;
using System.Net;

using VOfficeProject.Old_App_Code;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text.RegularExpressions;
namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_DeNghiPhatHanh : System.Web.UI.Page
    {
        
        /// <summary>
        /// Static, so one value serves every request. It names the subfolder used both in the
        /// physical path des and in the virtual path resultPath.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Evaluated when the page object is constructed, from the application root. Page_Load then
        /// appends the current year and month, giving a path of the form
        /// root\Uploads\VanBanDinqtfile\year\month with no trailing separator.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Virtual counterpart of des. Page_Load appends the folder, year and month, ending with a
        /// slash. The page object is new on each request, so these appends do not pile up across
        /// postbacks.
        /// </summary>
        public string resultPath = "/Uploads/";
        //PDF signapproval
        public string url = "";
        /// <summary>
        /// Path of the file selected in the signing combo rcbFilesLstKySo. It is set on first load,
        /// on selection change and after a successful signing, and cleared when the "0" item is
        /// picked.
        /// </summary>
        public string urlx = "";
        /// <summary>
        /// Built by bindPreviewPDF from the BaseURL setting plus the GUID of the tblKySoSession row
        /// it inserts.
        /// </summary>
        public string FileUploadHandler = "";
        public string AuthWS = "";
        /// <summary>
        /// Filled in Page_Load from TaiKhoanKySo of the current user's DanhBa row, when such a row
        /// exists.
        /// </summary>
        public string SignerInfo = "";
        public string FileName = "";
        /// <summary>
        /// Filled from SoVanBanDi only when that value is not null; otherwise it stays empty.
        /// </summary>
        public string DocNumber = "";
        public string IssuedDate = "";
        /// <summary>
        /// Chosen in Page_Load by button mode: ImagePath in "Đề nghị trình ký" mode,
        /// ImagePathKyDuyet otherwise. btnKySo clears it after signing.
        /// </summary>
        public string sigImageurl = "";
        /// <summary>
        /// The 220x110 default matches the npt_width/npt_height default in btnKySo. Page_Load
        /// switches both to 60x30 in "Đề nghị trình ký" mode, the same size btnKySo uses for that
        /// mode.
        /// </summary>
        public string signwidth = "220px";
        public string signheight = "110px";
        /// <summary>
        /// Created once per request in Page_Load and used by most handlers. hlSubmit_Click,
        /// bindRCBLDPhong and bindRcbLD create their own contexts instead.
        /// </summary>
        private DataClassesDataContext db;
        /// <summary>
        /// Divides the posted coordinates in btnKySo. Page_Load sets it to 1.0, so those values
        /// pass through with only rounding.
        /// </summary>
        private double scale;
        protected void Page_Load(object sender, EventArgs e)
        {
           // Must be set before any postback handler runs, because a zero scale would make the
           // divisions in btnKySo produce infinities.
           scale = 1.0;
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            // Creates the year folder and then the month folder inside it, so uploads for the
            // current month have a place to land.
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += @"\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            // Steps that run on first display only. On later postbacks the controls and ViewState
            // keep what was set here.
            if (!IsPostBack)
            {
                Page.Title = "Đề nghị phát hành";
                // A random page ID scopes the Session key, so two open copies of this page keep
                // separate flow lists.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;
                // loadDetail binds the preview combo and the default tree. bindrcbFilesLst then
                // binds the signing combo with the trailing "Không ký" item. The first item
                // becomes the selection, so when there is no PDF the selected value is "0", no
                // file row matches, and urlx stays empty.
                loadDetail();
                bindrcbFilesLst();
                VanBanDinqtfile pdffile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                if (pdffile != null)
                {
                    urlx = pdffile.Path;
                }

            }
            // Runs on every request. Without a signing configuration row only a status message is
            // shown, and the rest of the page still works.
            tblSignFilePDFModel SignInfoUser = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            if (SignInfoUser == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số trực tiếp.";
                lblStatus.Visible = true;
            }
            else
            {
                // The button text picks the mode. loadDetail sets it to "Đề nghị trình ký" when
                // the current user is not the document's signer; otherwise the markup's own text
                // stays.
                if (hlSubmit.Text.Equals("Đề nghị trình ký"))
                {
                    sigImageurl = SignInfoUser.ImagePath;
                    signwidth = "60px";
                    signheight = "30px";
                    Page.Title = "Đề nghị trình ký văn bản";
                }
                else
                {
                    Page.Title = "Đề nghị phát hành văn bản";
                    sigImageurl = SignInfoUser.ImagePathKyDuyet;
                }

            }
            // The page requires a numeric Id query value. Both this handler and loadDetail look
            // the document up by that value.
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vbdi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id.Equals(Id));
            AuthWS = ConfigurationManager.AppSettings["AuthWS"];
            DanhBa db_account = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
            if (db_account != null)
            {
                SignerInfo = db_account.TaiKhoanKySo;
            }


            if (vbdi.SoVanBanDi != null)
            {
                DocNumber = vbdi.SoVanBanDi.ToString();
            }

            // The vi-VN short date pattern "d" puts the day before the month, e.g. day/month/year.
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("vi-VN");
            if (vbdi.NgayVanBan.HasValue)
            {
                IssuedDate = vbdi.NgayVanBan.Value.ToString("d", provider);
            }
        }
        /// <summary>
        /// Fills the lookup combos, restores the saved fields of the document, rebuilds the signer
        /// list for the restored signing level and department, builds the default flow tree, and
        /// binds the preview file list. The order matters because bindRcbLD reads the selections
        /// made just before it.
        /// </summary>
        private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            // Sorted by ThuTu in descending order, so the item with the highest ThuTu is listed
            // first and is the default selection.
            rcbCapKy.DataSource = db.DM_CapKies.OrderByDescending(o => o.ThuTu);
            rcbCapKy.DataValueField = "Id";
            rcbCapKy.DataTextField = "TenCapKy";
            rcbCapKy.DataBind();

            // Load văn bản đi
            long Id_QL = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vanbandi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id_QL);
            txtTrichYeu.Text = vanbandi.TrichYeu;
            // Trả lời công văn

            IQueryable<VanBanDi_TraLoi_Link> liststl = db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id_QL);

            // Link rows, when present, are the source of truth. Their DenId values are joined with
            // ';' (rows 12 and 15 give "12;15"), and the old and current hidden fields get the
            // same string. hlSubmit_Click therefore rewrites links only if the user changes the
            // list.
            if (liststl.Count() > 0)
            {
                txtTraLoiCongVan.Text = vanbandi.TraLoiCongVan;
                string StrDenID = "";
                foreach (var item in liststl)
                {
                    StrDenID += item.DenId.ToString() + ";";
                }
                hdTraLoiCongVanListOld.Value = hdTraLoiCongVanList.Value = StrDenID.TrimEnd(';');
            }
            else
            {
                // Without link rows, the ids are parsed from the TraLoiCongVan text. This happens
                // only when that text contains ';', so "12;15;" yields 12 and 15, while a bare
                // "12" yields nothing.
                List<long> IdList = new List<long>();
                if (vanbandi.TraLoiCongVan != null && vanbandi.TraLoiCongVan.Contains(";"))
                {
                    foreach (var item in vanbandi.TraLoiCongVan.Split(';'))
                    {
                        if (item.Length > 0)
                        {
                            // Tokens that are not numbers are skipped silently, so "12;abc;15"
                            // still yields 12 and 15.
                            try
                            {
                                IdList.Add(Convert.ToInt32(item));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Shows the SoGhiSo numbers of the matching incoming documents and stores their
                // Ids. The old hidden field is left cleared, so a non-empty parsed list differs
                // from it on submit and gets inserted as link rows.
                var list = db.VanBanDen_nqts.Where(o => IdList.Contains(o.Id));
                String temp = "";
                String temp1 = "";
                hdTraLoiCongVanList.Value = hdTraLoiCongVanListOld.Value = null;
                foreach (var item in list)
                {
                    temp += item.SoGhiSo + ";";
                    temp1 += item.Id + ";";
                }
                temp1 = temp1.TrimEnd(';');
                temp = temp.TrimEnd(';');
                hdTraLoiCongVanList.Value = temp1;
                txtTraLoiCongVan.Text = temp;
                // With no matches the reply checkbox is cleared, so submit does not demand a reply
                // list.
                if (temp.Length == 0)
                {
                    chkIsTraLoiCongVan.Checked = false;
                }

            }
            // If the document's NguoiKy is not the current user, the page switches to "Đề nghị
            // trình ký" mode. This also changes the status, the log titles and the signature size.
            if (vanbandi.NguoiKy != User.Identity.Name)
            {
                hlSubmit.Text = "Đề nghị trình ký";
            }

            // Set before bindRcbLD, which branches on rcbCapKy.SelectedItem.Text.
            rcbLoaiVanBan.SelectedValue = vanbandi.LoaiVanBanId.ToString();
            rcbCapKy.SelectedValue = vanbandi.CapKyId.ToString();
            // bindPhongSoanThao preselects the user's own department. The document's saved
            // DonViSoanThao, matched by text, is then selected as well when it exists.
            bindPhongSoanThao();
            if (vanbandi.DonViSoanThao != null)
            {
                Telerik.Web.UI.RadComboBoxItem item = rcbPhongSoanThao.FindItemByText(vanbandi.DonViSoanThao);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
            // The signer list depends on the signing level and department chosen above. After it
            // is bound, the document's saved NguoiKy is selected by value.
            bindRcbLD();
            rcbLD.SelectedValue = vanbandi.NguoiKy;
            txtYKien.Text = vanbandi.GhiChu;
            loadTreeView(null);
            bindrcbFilesLst(Id_QL);
            // bindPreviewPDF ignores its argument and reads rcbFilesLst.SelectedValue itself.
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
        /// <summary>
        /// Binds the preview combo to this document's file rows whose Name ends in ".pdf". Unlike
        /// the overload without a parameter, it adds no "Không ký" item.
        /// </summary>
        private void bindrcbFilesLst(long Id)
        {
            var query = db.VanBanDinqtfiles.Where(o => (o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf")));
            rcbFilesLst.DataSource = query;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();

        }

        #region File dinh kem
        protected void rgDinhKem_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            // Deletes the physical file at the row's mapped Path first, then removes the row and
            // saves.
            if (e.CommandName == "Delete")
            {
                Telerik.Web.UI.GridDataItem item = e.Item as Telerik.Web.UI.GridDataItem;
                Int32 Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDinqtfile oF = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Id);
                System.IO.File.Delete(Server.MapPath(oF.Path));
                db.VanBanDinqtfiles.DeleteOnSubmit(oF);
                db.SubmitChanges();
            }
        }
        protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // The grid lists every attachment of the document, not only PDFs.
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
        #endregion

        #region Binding PLXL
        /// <summary>
        /// Builds the flow list either from an XML string or, when xmlString is null, as a default
        /// tree. It binds that list to the tree and stores it in Session, where hlSubmit_Click
        /// reads it back.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> dsXL = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                // The XML must be /DocumentElement/LuongXuLy elements, and each one must have
                // NodeID, Title, ParentNode, RoleID and Roles children. IsEmpty is true only for
                // the short form like <RoleID/>, so <RoleID></RoleID> assigns an empty string
                // instead of leaving null.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);
                XmlNodeList xmlLuongXuLy = doc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode node in xmlLuongXuLy)
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = node["NodeID"].InnerText;
                    item.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                    {
                        item.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (!node["RoleID"].IsEmpty)
                    {
                        item.RoleID = node["RoleID"].InnerText;
                    }
                    if (!node["Roles"].IsEmpty)
                    {
                        item.Roles = node["Roles"].InnerText;
                    }
                    dsXL.Add(item);
                }
            }
            else
            {
                // The default tree is a root node, the current user as sender under it, and each
                // member of the "Văn thư" group as a "Kiểm tra" child of the sender. Node IDs are
                // wrapped in ';' so that hlSubmit_Click can join them and collapse the doubled
                // separators.
                clsLuongXuLy pb_Nguoi = new clsLuongXuLy();
                pb_Nguoi.NodeID = ";root;";
                pb_Nguoi.Title = "Luồng xử lý";
                dsXL.Add(pb_Nguoi);
                clsLuongXuLy group_Nguoi = new clsLuongXuLy();
                group_Nguoi.NodeID = ";" + User.Identity.Name + ";";
                group_Nguoi.ParentNode = ";root;";
                // The current account must have a Users row, because its Name labels the sender
                // node.
                User tmp = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                group_Nguoi.Title = tmp.Name + "(Người gửi)";
                dsXL.Add(group_Nguoi);
                Group groupVT = db.Groups.FirstOrDefault(o => o.Name.Equals("Văn thư"));
                if (groupVT != null)
                {
                    var users = from vt in db.Users
                                join ug in db.UsersGroups on vt.Id equals ug.UserId
                                where ug.GroupId == groupVT.Id
                                select new { vt.Account, vt.Name };
                    foreach (var user in users)
                    {

                        if (user != null)
                        {
                            clsLuongXuLy nguoi = new clsLuongXuLy();
                            nguoi.NodeID = ";" + user.Account + ";";
                            nguoi.RoleID = ";Kiểm tra;";
                            nguoi.Roles = "Kiểm tra";
                            nguoi.Title = user.Name + "(Kiểm tra)";
                            nguoi.ParentNode = group_Nguoi.NodeID;
                            dsXL.Add(nguoi);
                        }
                    }
                }


            }
            // Binding tree
            rtvLuongXuLy.DataSource = dsXL;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // hlSubmit_Click reads this list back under the same key. If the key is lost, the
            // submit redirects to the apology page.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = dsXL;
        }
        #endregion

        #region Xử lý chính
        /// <summary>
        /// Checks the input, then loads the document through a fresh context and rewrites its
        /// workflow fields, log and opinions from the Session flow list and the form. It updates
        /// reply links when they changed, saves, and asks the client to close and rebind.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Check input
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

            if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
            {
                // Response.Redirect(string) ends the response, so nothing below runs when the flow
                // list is missing.
                Response.Redirect("/PopupSorry.aspx");
            }

           
            // Takes the raw posted value by the control's UniqueID, so the text reflects what the
            // browser sent.
            txtTraLoiCongVan.Text = Request.Form[txtTraLoiCongVan.UniqueID];
            if (chkIsTraLoiCongVan.Checked)
            {
                if (txtTraLoiCongVan.Text == null || txtTraLoiCongVan.Text.Length == 0)
                {
                    lblStatus.Text = "Bạn chưa nhập trả lời công văn nào!";
                    return;
                }

            }
            // A separate context tracks the document row until the SubmitChanges at the end. The
            // link statements further down run immediately through ExecuteCommand, apart from that
            // save.
            DataClassesDataContext mydb = new DataClassesDataContext();
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vanbandi = mydb.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            vanbandi.TrichYeu = txtTrichYeu.Text;
            vanbandi.NhomTruoc = ";" + User.Identity.Name + ";";
            vanbandi.NhomXuLyTiep = "";
            // 9 in "Đề nghị trình ký" mode, 3 otherwise.
            vanbandi.TrangThai = (byte)(hlSubmit.Text == "Đề nghị trình ký" ? 9 : 3);
            vanbandi.TraLoiCongVan = txtTraLoiCongVan.Text;

            List<clsLuongXuLy> luongxuly = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];

            #region Luong xu ly
            // Concatenates every non-root NodeID. A sender ";a;" and checker ";b;" give ";a;;b;",
            // which the Replace below turns into ";a;b;".
            foreach (clsLuongXuLy xl in luongxuly)
            {
                if (!xl.NodeID.Contains("root"))
                {
                    vanbandi.NhomXuLyTiep += xl.NodeID;
                }
            }
            vanbandi.NhomXuLyTiep = vanbandi.NhomXuLyTiep.Replace(";;", ";");
            #endregion
            vanbandi.NhomXem = User.Identity.Name + ";";


            vanbandi.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            // The pending-handler list starts as a copy of the next-handler list.
            vanbandi.DanhSachNguoiChuaXuLy = vanbandi.NhomXuLyTiep;
            vanbandi.CapKyId = Convert.ToInt32(rcbCapKy.SelectedValue);
            vanbandi.NguoiKy = rcbLD.SelectedValue;
            vanbandi.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(luongxuly);
            // KyNhan becomes the HoVaTen of the chosen signer, so a DanhBa row must exist for
            // rcbLD.SelectedValue.
            vanbandi.KyNhan = mydb.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(rcbLD.SelectedValue)).HoVaTen;
            // yêu cầu
            vanbandi.GhiChu = txtYKien.Text;
            // convert viet khong dau
            vanbandi.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            // Stores the department name as text, not its Id, which is why loadDetail restores it
            // with FindItemByText.
            vanbandi.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
            vanbandi.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);


            // Chọn Văn bản đến
            if (Session["VBDenSelected"] != null)
            {
                // When present, this Session value replaces both VanBanLienQuan and TraLoiCongVan.
                // The link rows below still come from the hidden field, not from this value.
                vanbandi.VanBanLienQuan = vanbandi.TraLoiCongVan = Session["VBDenSelected"].ToString();
            }

            #region Nhat ky
            // Parses the existing log XML, appends one entry numbered count + 1 (three entries
            // give STT "4"), and writes the XML back.
            List<clsNhatKy> listnhatky = XuLy.Convert_NhatKy_toList(vanbandi.vbdLog);
            clsNhatKy item = new clsNhatKy();
            item.STT = (listnhatky.Count() + 1).ToString();
            item.ID = Guid.NewGuid().ToString();
            item.User = User.Identity.Name;
            item.UserName = User.Identity.Name;
            item.Time = DateTime.Now;
            // Chon nhat ky
            if (hlSubmit.Text == "Đề nghị trình ký")
            {
                item.Body = item.Title = "Đề nghị trình ký";
            }
            else
            {
                item.Body = item.Title = "Đề nghị phát hành";
            }
            item.NhomXuLy = vanbandi.NhomXuLyTiep;
            listnhatky.Add(item);
            vanbandi.vbdLog = XuLy.Convert_NhatKy_ToXML(listnhatky);
            #endregion
            #region Y kien xu ly

            // Same append pattern for opinions, except that User holds the display Name from the
            // Users table.
            List<clsYKienXuLy> ykxuly = XuLy.Convert_YKienXuLy_toList(vanbandi.YKienXuLy);
            clsYKienXuLy item1 = new clsYKienXuLy();
            item1.STT = (ykxuly.Count() + 1).ToString();
            item1.Id = Guid.NewGuid().ToString();
            item1.User = mydb.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            item1.UserName = User.Identity.Name;
            item1.Time = DateTime.Now;
            if (hlSubmit.Text == "Đề nghị trình ký")
            {
                item1.Body = item1.Title = "Đề nghị trình ký";
            }
            else
            {
                item1.Body = item1.Title = "Đề nghị phát hành";
            }
            ykxuly.Add(item1);
            vanbandi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykxuly);
            #endregion
            
            // Links are rewritten only when the hidden list changed. Old links are deleted only if
            // an old list existed. New ids are split, trimmed, parsed and de-duplicated, so
            // "12;x;12; 15" inserts 12 and 15.
            if (hdTraLoiCongVanListOld.Value != hdTraLoiCongVanList.Value)
            {
                if (hdTraLoiCongVanListOld.Value != null && hdTraLoiCongVanListOld.Value.Length > 0)
                {
                    mydb.ExecuteCommand("DELETE FROM VanBanDi_TraLoi_Link WHERE DiId = {0}", vanbandi.Id);
                }
                if (hdTraLoiCongVanList.Value != null && hdTraLoiCongVanList.Value.Length > 0)
                {
                    var denIds = hdTraLoiCongVanList.Value
                                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                .Select(s => { long v; return (long.TryParse(s.Trim(), out v) ? (long?)v : (long?)null); })
                                .Where(v => v.HasValue).Select(v => v.Value).Distinct().ToList();

                    foreach (long denId in denIds)
                    {
                        mydb.ExecuteCommand(
                            "INSERT INTO VanBanDi_TraLoi_Link ([DenId],[DiId]) VALUES ({0},{1})",
                            denId, vanbandi.Id);
                    }
                }
            }

            mydb.SubmitChanges();
            // Runs the client function CloseAndRebind once the page reloads in the browser.
            ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// Binds active departments that are not flagged IsDang, ordered by ThuTu. It then reads
        /// the user's PhongBan, a ';'-separated list of "id#name" tokens, and selects the first
        /// department whose name is in the combo. For "5#Phòng A;8#Lãnh đạo Cảng vụ;" it tries
        /// "Phòng A" first and stops at the first match.
        /// </summary>
        private void bindPhongSoanThao()
        {
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai == true && (o.IsDang == null || o.IsDang == false)).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();
            DanhBa tmp = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            if (tmp != null && tmp.PhongBan != null)
            {
                foreach (string t in tmp.PhongBan.Split(';'))
                {
                    if (t.Length != 0 && t.Contains("#"))
                    {
                        string tempPhong = t.Split('#')[1];
                        var item = rcbPhongSoanThao.FindItemByText(tempPhong);
                        if (item != null)
                        {
                            item.Selected = true;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lists signers for the "Lãnh đạo phòng" level. It takes people whose PhongBan contains
        /// the selected department as "Id#Name;" (e.g. "5#Phòng A;") or the fixed leadership group,
        /// and whose ChucVu contains one of the listed titles, sorted by PhongBan descending and
        /// then ThuTu.
        /// </summary>
        private void bindNguoiKyTheoPhong()
        {
            if (rcbPhongSoanThao.SelectedItem == null)
            {
                return;
            }
            string query_pb = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            string query_pb1 = "8#Lãnh đạo Cảng vụ;";
            List<DanhBa> ldp = db.DanhBas.Where(o => o.PhongBan != null
                                                && (o.PhongBan.Contains(query_pb)
                                                || o.PhongBan.Contains(query_pb1))
                                                && (o.ChucVu != null
                                                        && (o.ChucVu.Contains("Phó Trưởng phòng")
                                                        || o.ChucVu.Contains("Trưởng phòng")
                                                        || o.ChucVu.Contains("Giám đốc")
                                                        || o.ChucVu.Contains("Phó Giám đốc")
                                                        || o.ChucVu.Contains("Trưởng Đại diện")
                                                        || o.ChucVu.Contains("Phó trưởng đại diện")
                                                        || o.ChucVu.Contains("Bí thư Đoàn")
                                                        || o.ChucVu.Contains("Trưởng Trạm")
                                                        || o.ChucVu.Contains("Phụ trách phòng")
                                                        || o.ChucVu.Contains("Phụ trách kế toán")
                                                        || o.ChucVu.Contains("Bí thư")
                                                        || o.ChucVu.Contains("Phó Bí thư")
                                                )
                                          )
                                 ).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu).ToList();

            rcbLD.DataSource = ldp;
            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";
            rcbLD.DataBind();
            // A department's GhiChu, when longer than two characters, is treated as a MaDanhBa and
            // preselected as the default signer if it is in the list.
            DM_PhongBan tmpPhong = db.DM_PhongBans.FirstOrDefault(p => p.Id == Convert.ToInt32(rcbPhongSoanThao.SelectedValue));
            if (tmpPhong != null && tmpPhong.GhiChu != null && tmpPhong.GhiChu.Length > 2)
            {
                var k = rcbLD.FindItemByValue(tmpPhong.GhiChu);
                if (k != null)
                {
                    k.Selected = true;
                }
            }
        }
        /// <summary>
        /// Uses the first token of the user's PhongBan whose department is explicitly not IsDang,
        /// lists the people in it, and keeps those whose position codes contain any of the listed
        /// codes. The codes come from DM_ChucVus ids in ChucVu.
        /// </summary>
        private void bindRCBLDPhong()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> listUSer = new List<clsUsers>();
            string phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name)).PhongBan;
            if (phongban.Contains(";"))
            {
                foreach (var item in phongban.Split(';'))
                {
                    string tempTenPB = item.Split('#')[1];
                    if (db.DM_PhongBans.Count(p => p.TenPhongBan == tempTenPB && (p.IsDang != null && p.IsDang.Value == false)) > 0)
                    {
                        phongban = item + ";";
                        break;
                    }
                }
                var query_user = db.DanhBas.Where(o => o.PhongBan.Contains(phongban));
                var db_ChucVu = db.DM_ChucVus;
                foreach (var item in query_user)
                {
                    clsUsers uitem = new clsUsers();
                    uitem.UserName = item.MaDanhBa;
                    uitem.TenTaiKhoan = item.HoVaTen;
                    string chucvu = "-";
                    foreach (string cv in item.ChucVu.Split(';'))
                    {
                        if (cv != null & cv != "")
                        {
                            string[] mChuVu = cv.Split('#');
                            chucvu += db_ChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                        }

                    }
                    chucvu = chucvu.Substring(0, chucvu.Length - 1);
                    uitem.TenTaiKhoan += chucvu;

                    if (chucvu.Contains("PCVP") || chucvu.Contains("CTT") || chucvu.Contains("PCTT") || chucvu.Contains("TB") || chucvu.Contains("TP") || chucvu.Contains("PTP") || chucvu.Contains("CVP") || chucvu.Contains("GD")
                    || chucvu.Contains("PGD") || chucvu.Contains("TDD") || chucvu.Contains("PTDD") || chucvu.Contains("TT") || chucvu.Contains("PTrP") || chucvu.Contains("PTKT") || chucvu.Contains("BT") || chucvu.Contains("PBT"))
                    {
                        listUSer.Add(uitem);
                    }
                }
                rcbLD.DataSource = listUSer.OrderByDescending(o => o.ThuTu);
                rcbLD.DataValueField = "UserName";
                rcbLD.DataTextField = "TenTaiKhoan";
                rcbLD.DataBind();
            }
        }
        /// <summary>
        /// For the "Lãnh đạo phòng" level, it defers to bindNguoiKyTheoPhong. Otherwise it lists
        /// every member of the fixed leadership group by ThuTu, each labelled with the name plus
        /// "-" and the position codes.
        /// </summary>
        private void bindRcbLD()
        {
            if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
            {
                bindNguoiKyTheoPhong();
                return;
            }

            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> listUSer = new List<clsUsers>();
            var query_user = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
            var db_ChucVu = db.DM_ChucVus;
            foreach (var item in query_user)
            {
                clsUsers uitem = new clsUsers();
                uitem.UserName = item.MaDanhBa;
                uitem.TenTaiKhoan = item.HoVaTen;
                string chucvu = "-";
                // A null ChucVu counts as empty, giving no codes.
                foreach (string cv in (item.ChucVu ?? "").Split(';'))
                {
                    if (cv != null & cv != "")
                    {
                        string[] mChuVu = cv.Split('#');
                        // Ids with no DM_ChucVus row are skipped rather than failing.
                        var cvItem = db_ChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                        if (cvItem != null)
                            chucvu += cvItem.MaChucVu + ",";
                    }

                }
                // Drops the trailing comma. Codes GD and PGD give "Name-GD,PGD", and with no codes
                // "-" is removed entirely, leaving the bare name.
                chucvu = chucvu.Substring(0, chucvu.Length - 1);
                uitem.TenTaiKhoan += chucvu;

                listUSer.Add(uitem);
            }
            rcbLD.DataSource = listUSer;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
        }
        protected void rcbCapKy_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Changing the signing level rebuilds the signer list, which clears the earlier signer
            // selection.
            bindRcbLD();
        }
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Changing the department also rebuilds the signer list, which matters for the "Lãnh
            // đạo phòng" branch.
            bindRcbLD();
        }
        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            // Stores the unsaved draft, signing level and opinion in Session, then moves to the
            // selection page, passing the same document Id.
            VanBanDi_garlero vbdi = new VanBanDi_garlero();
            vbdi.TrichYeu = txtTrichYeu.Text;
            vbdi.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vbdi.KyNhan = rcbLD.SelectedItem.Text;
            vbdi.NguoiKy = rcbLD.SelectedValue;
            Session["CapKy"] = rcbCapKy.SelectedValue;
            Session["KhoiThaoVB"] = vbdi;
            Session["YKien"] = txtYKien.Text;
            Response.Redirect("TrinhLDPhong_ChonVB.aspx?do=denghiphathanh&id=" + Request.QueryString["Id"]);
        }
        #endregion
        #region RCB luong xu ly
        protected void rcbLDP_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Rebuilds the default tree, discarding any tree that was loaded from XML.
            loadTreeView(null);
        }
        /// <summary>
        /// Picks the node icon from RoleID, gives the root its own icon, styles "Ý kiến:" titles
        /// orange, uses TrangThai as the tooltip, and expands the path to any node whose NodeID
        /// contains the current account.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy itemDtb = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (itemDtb.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            if (itemDtb.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (itemDtb.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            if (itemDtb.TrangThai != null)
            {
                e.Node.ToolTip = itemDtb.TrangThai;
            }
            if (itemDtb.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }

        }
        /// <summary>
        /// Walks up through the parents, expanding each node until it reaches level 0.
        /// </summary>
        private void expandNodeByUser(Telerik.Web.UI.RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        #endregion

        #region Ky pdf

        protected void rcbFilesLst_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // The value "0" clears url and skips the preview.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }

            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
        /// <summary>
        /// Uses the selected file, not FileId. It sets url and FileName, then inserts a
        /// tblKySoSession row with a new GUID, LoaiVB 2 and SignStatus 1. The row expires
        /// SignFileSession minutes from now, and FileUploadHandler carries the GUID in its Id. Each
        /// call inserts a new row.
        /// </summary>
        private void bindPreviewPDF(String FileId)
        {
            if (rcbFilesLst.Items.Count > 0)
            {
                VanBanDinqtfile pdffile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = pdffile.Path;
                FileName = ConfigurationManager.AppSettings["BaseURL"] + url;

                string SessionURL = Guid.NewGuid().ToString();
                tblKySoSession tblKySoSession = new tblKySoSession();
                tblKySoSession.SessionID = SessionURL;
                tblKySoSession.LoaiVB = 2;
                tblKySoSession.FileId = pdffile.Id;
                tblKySoSession.SignStatus = 1;
                tblKySoSession.EndTime = DateTime.Now.AddMinutes(Convert.ToInt32(ConfigurationManager.AppSettings["SignFileSession"]));
                db.tblKySoSessions.InsertOnSubmit(tblKySoSession);
                db.SubmitChanges();
                FileUploadHandler = ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + SessionURL;

            }
            else
            {
                lblStatus.Text = "Không có file pdf!";
            }
        }
        protected void rcbFilesLstKySo_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
            {
                urlx = "";
                return;
            }
            VanBanDinqtfile pdffile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            urlx = pdffile.Path;


        }
        /// <summary>
        /// Signs the PDF selected in rcbFilesLstKySo through the remote service. It writes the
        /// result as a "_signed1" copy and repoints the file row to it. Any exception is shown in
        /// lblStatus.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                Byte[] fileBytes = null;
                Byte[] imageBytes = null;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDi_garlero pb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // pb is tracked by db, so this status is saved only if the SubmitChanges after
                // signing runs. The early returns leave it unsaved.
                pb.SignStatus = 1;
                lblStatus.Text = "";
                if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
                {
                    lblStatus.Text = "Chưa  chọn tập tin pdf cần ký";
                    return;
                }

                if (txtPIN.Text.Length < 1)
                {
                    lblStatus.Text = "Tài khoản hoặc mã PIN chưa đúng";
                    return;
                }
                VanBanDinqtfile pdffile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                url = pdffile.Path;

                // Non-numeric page or coordinate text throws, and the catch below shows the
                // message.
                int _page = Convert.ToInt32(txtPageNum.Text);
                int _posx = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                int _posy = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);
                _posx = Math.Abs(_posx);
                _posy = Math.Abs(_posy);
                int _height_page = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int _width_page = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);
                tblSignFilePDFModel tblSignFilePDFModel = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                string username = User.Identity.Name;
                DanhBa db_account = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
                int npt_width = 220;
                int npt_height = 110;
                //Set kich thuoc image
                string filesource = url;
                filesource = filesource.Replace("/", "\\");
                string mapPath = System.Web.HttpContext.Current.Server.MapPath("~");

                String filedestination = System.Web.HttpContext.Current.Server.MapPath("~") + filesource;

                // Replaces every ".pdf" in the path, so "a.pdf" becomes "a_signed1.pdf", and
                // signing that file again gives "a_signed1_signed1.pdf".
                filedestination = filedestination.Replace(".pdf", "_signed1.pdf");
                // The approval image is the default. In "Đề nghị trình ký" mode the plain image
                // and a 60x30 box are used instead. Remove(0, 1) drops the leading character of
                // the stored path before it is mapped under the site root.
                string _strserverAddImg = tblSignFilePDFModel.ImagePathKyDuyet.Remove(0, 1);
                if (hlSubmit.Text.Equals("Đề nghị trình ký"))
                {
                    _strserverAddImg = tblSignFilePDFModel.ImagePath.Remove(0, 1);
                    npt_width = 60;
                    npt_height = 30;
                }
                _strserverAddImg = _strserverAddImg.Replace("/", "\\");
                _strserverAddImg = System.Web.HttpContext.Current.Server.MapPath("~") + _strserverAddImg;
                int signPosX = _posx;
                // Turns the top-measured y into a distance from the page bottom to the box's lower
                // edge, then clamps the box inside the page. With a page of 595x842, x 500 and y
                // 100 for a 220x110 box, y becomes 632 and x is pulled back to 375.
                int signPosY = _height_page - _posy - npt_height;
                if (signPosX + npt_width > _width_page)
                    signPosX = _width_page - npt_width;
                if (signPosY < 0)
                    signPosY = 0;
                if (signPosY > _height_page - npt_height)
                    signPosY = _height_page - npt_height;
                if (signPosX < 0)
                    signPosX = 0;
                int _width = npt_width;
                int _height = npt_height;
                fileBytes = File.ReadAllBytes(mapPath + filesource);


                if (!Path.GetExtension(filesource).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }
                imageBytes = File.ReadAllBytes(_strserverAddImg);
                //setup giao thuc truyen thong an toan
                ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are static, so they apply to every outgoing request
                // the application makes, not just this call.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback += delegate (object _sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
                {
                    return policyErrors == SslPolicyErrors.None;
                };
                // Loads a client certificate file from App_Data, using the password from the
                // SignCertificatePassword setting, and attaches it to the service proxy.
                X509Certificate2 clientcert = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                VOfficeProject.Old_App_Code.WSSignPDF.SignPDF signws = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF();

                signws.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];
                signws.ClientCertificates.Add(clientcert);
                // Sends the PDF bytes, the image bytes, the PIN, the user's signing account and
                // name, the page number, and the box position and size, along with a timestamp
                // service address.
                Byte[] signbytes = signws.Sign(
                    fileBytes, imageBytes, txtPIN.Text,
                    db_account.TaiKhoanKySo,
                    0, db_account.HoVaTen,
                    _page, signPosX, signPosY, _width, _height, "http://tsa.ca.gov.vn"
                );
                // The signed bytes go to a new file, and the original stays on disk.
                File.WriteAllBytes(filedestination, signbytes);

                // The file row now points to the signed copy, so lists and later signings use it.
                pdffile.Name = pdffile.Name.Replace(".pdf", "_signed1.pdf");
                pdffile.Path = pdffile.Path.Replace(".pdf", "_signed1.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + pdffile.Name;
                // Rebinds the signing combo, reselects the signed file by name, and clears
                // sigImageurl.
                bindrcbFilesLst();
                Telerik.Web.UI.RadComboBoxItem itemtmp = rcbFilesLstKySo.Items.FindItemByText(pdffile.Name);
                if (itemtmp != null)
                {
                    itemtmp.Selected = true;
                    urlx = pdffile.Path;
                    sigImageurl = "";

                }
                lblStatus.Visible = true;
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Binds the signing combo to this document's PDF rows, appends "Không ký" with value "0"
        /// as the last item, and resets the signature coordinates to "0".
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var query = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLstKySo.DataSource = query;
            rcbFilesLstKySo.DataValueField = "Id";
            rcbFilesLstKySo.DataTextField = "Name";
            rcbFilesLstKySo.DataBind();
            rcbFilesLstKySo.Items.Add(new Telerik.Web.UI.RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }
        #endregion
    }
}
