/*
 * Backs a page where a leader reviews an outgoing document, digitally signs one of its PDF
 * attachments and then marks it approved. Page_Load runs on every request: it builds today's
 * upload folder and reads the record named by the query-string Id. On first load it fills
 * read-only metadata controls, the processing-flow tree and two PDF lists, one for preview and one
 * for signing. Binding the preview list inserts a signing-session row and builds an upload-handler
 * URL for client-side script. btnKySo_Click sends the chosen PDF and the signer's image to the
 * SignPDF service and saves the result as a new file. hlSubmit_Click sets the record's status and
 * appends opinion and log entries to its XML columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Telerik.Web.UI;
using System.Xml;
using System.Web;
using VOfficeProject.Old_App_Code;
using VOfficeProject.Old_App_Code.WSSignPDF;
using System.Security.Cryptography.X509Certificates;
using System.Configuration;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Globalization;
namespace VOfficeProject.VBDi
{
    public partial class VBChoKy_Sign : System.Web.UI.Page
    {
        /// <summary>
        /// Field initializers run before Page_Load, and the static folderPath is already set by
        /// then, so this starts as the site root plus Uploads\VanBanDinqtfile\; Page_Load then
        /// appends the year and month.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/";
        public string url = "";
        public string urlx = "";
        public string FileUploadHandler = "";
        public string AuthWS = "";
        public string SignerInfo = "";
        public string FileName = "";
        public string DocNumber = "";
        public string IssuedDate = "";        
        /// <summary>
        /// Static, so it is shared by every request and by both des and resultPath.
        /// </summary>
        public static String folderPath = "VanBanDinqtfile";
        public string sigImageurl = "";
        public string signwidth = "220px";
        public string signheight = "110px";
        /// <summary>
        /// Created in Page_Load and used by most handlers; hlSubmit_Click and bindRcbLD open their
        /// own contexts instead.
        /// </summary>
        private DataClassesDataContext db;

        /// <summary>
        /// Divisor for the client coordinates in btnKySo_Click; Page_Load sets it to 1, so a
        /// txtSigX of 150 stays 150.
        /// </summary>
        double scale;

        protected void Page_Load(object sender, EventArgs e)
        {            
            // Runs on every request, including postbacks; each page instance starts from the field
            // initializers, so the paths are rebuilt rather than appended to twice.
            scale = 1;
            resultPath = resultPath + folderPath;
            des = des + DateTime.Now.Year;
            if (!Directory.Exists(des))
                Directory.CreateDirectory(des);
            // Months are not zero-padded; for month 3 of year Y the folder is
            // ...\Uploads\VanBanDinqtfile\Y\3 and resultPath becomes
            // /Uploads/VanBanDinqtfile/Y/3/.
            des = des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
                Directory.CreateDirectory(des);
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();

            if (!IsPostBack)
            {                
                // A random id per page instance keys the session's flow list, so two copies of
                // this page in one session keep separate lists.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + this.ViewState["_PageID"]] = null;
                // The metadata is shown read-only; this page only signs and approves.
                txtTraLoiCongVan.Enabled = false;
                txtTrichYeu.Enabled = false;
                rcbCapKy.Enabled = false;
                rcbLD.Enabled = false;
                rcbLoaiVanBan.Enabled = false;
                txtYKien.Enabled = false;

                loadDetail();
                bindrcbFilesLst();
                // urlx starts as the path of whichever file the sign list selects after binding.
                VanBanDinqtfile vbf = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                if (vbf != null)
                {
                    urlx = vbf.Path;
                }
                // Restores values another page left in Session; it expects YKien and CapKy to be
                // set whenever KhoiThaoVB is, because both are read with ToString.
                if (Session["KhoiThaoVB"] != null)
                {
                    var obj = (VanBanDi_garlero)Session["KhoiThaoVB"];
                    txtYKien.Text = Session["YKien"].ToString();
                    txtTrichYeu.Text = obj.TrichYeu;
                    rcbLoaiVanBan.SelectedValue = obj.LoaiVanBanId.ToString();
                    rcbCapKy.SelectedValue = Session["CapKy"].ToString();
                    rcbLD.SelectedValue = obj.NguoiKy;
                    if (Session["VBDenSelected"] != null)
                    {
                        List<long> idList = new List<long>();
                        // Ids are read only when the string contains ';', so "12;15;" gives [12,
                        // 15], but a lone "12" gives an empty list and no reply numbers.
                        if (Session["VBDenSelected"].ToString().Contains(";"))
                        {
                            foreach (string id in Session["VBDenSelected"].ToString().Split(';'))
                            {
                                if (id.Length > 0)
                                {
                                    idList.Add(Convert.ToInt32(id));
                                }
                            }
                        }
                        var vbden = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                        foreach (var o in vbden)
                        {
                            txtTraLoiCongVan.Text += o.SoGhiSo + ";";
                        }
                    }

                    // Cleared so the restored draft applies to this first load only.
                    Session["CapKy"] = null;
                    Session["KhoiThaoVB"] = null;
                    Session["ChonLDP"] = null;
                    Session["YKien"] = null;
                }
            }
            
            // Checked on every request; without a signing configuration for the user, the status
            // label says so and sigImageurl stays empty.
            tblSignFilePDFModel model = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            if (model == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số trực tiếp.";
                lblStatus.Visible = true;                                
            }
            else
            {                            
                sigImageurl = model.ImagePathKyDuyet;
            }
                // The query-string Id is required; a missing or non-numeric value throws here.
                long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
                VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id.Equals(Id));
                AuthWS = System.Configuration.ConfigurationManager.AppSettings["AuthWS"];

                DanhBa danhBa = this.db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
                if (danhBa != null)
                {
                    SignerInfo = danhBa.TaiKhoanKySo;
                }
                if (vb.SoVanBanDi != null)
                    DocNumber = vb.SoVanBanDi.ToString();
                // The "d" format with vi-VN culture gives the short day/month/year date used in
                // IssuedDate.
                CultureInfo vn = new CultureInfo("vi-VN");

                if (vb.NgayVanBan.HasValue)
                {
                    IssuedDate = (vb.NgayVanBan.Value).ToString("d", vn);                    
                }
        }

                /// <summary>
                /// Order matters: rcbCapKy must be bound and selected before bindRcbLD, because
                /// that method branches on the selected item's text.
                /// </summary>
                private void loadDetail()
        {
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue.Equals("Loại văn bản đi"));
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbCapKy.DataSource = db.DM_CapKies.OrderByDescending(o => o.ThuTu);
            rcbCapKy.DataValueField = "Id";
            rcbCapKy.DataTextField = "TenCapKy";
            rcbCapKy.DataBind();

            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());


            VanBanDi_garlero obj = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            txtTrichYeu.Text = obj.TrichYeu;
            string traloi = obj.VanBanLienQuan;
            // The part of VanBanLienQuan before the "vbden;" marker holds incoming-document ids;
            // for "12; 15;vbden;..." the spaces are removed, leaving "12;15;". It is copied to
            // Session only when nothing is stored there yet.
            if (traloi != null && traloi.Contains("vbden;"))
            {
                traloi = traloi.Substring(0, traloi.IndexOf("vbden;"));
                traloi = traloi.Replace(" ", "");
                if (Session["VBDenSelected"] == null)
                {
                    Session["VBDenSelected"] = traloi;
                }
            }

            // Without the marker, the whole string is parsed; pieces that are not numbers are
            // skipped by the empty catch, so "abc;7;" gives [7].
            if (traloi != null)
            {
                List<long> idList = new List<long>();
                if (traloi.Contains(";"))
                {
                    foreach (string id in traloi.Split(';'))
                    {
                        if (id.Length > 0)
                        {
                            try
                            {
                                idList.Add(Convert.ToInt32(id));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                var vbden = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                foreach (var o in vbden)
                {
                    txtTraLoiCongVan.Text += o.SoGhiSo + ";";
                }
            }

            rcbLoaiVanBan.SelectedValue = obj.LoaiVanBanId.ToString();
            rcbCapKy.SelectedValue = obj.CapKyId.ToString();

            bindRcbLD();
            rcbLD.SelectedValue = obj.NguoiKy;
            txtYKien.Text = obj.GhiChu;
            loadTreeView(obj.LuongXuLy);
            // The preview list is bound first, and then bindPreviewPDF creates a signing session
            // for its selected file.
            bindrcbFilesLst(Id);
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }

        /// <summary>
        /// Fills the preview list with this document's attachments whose names end in .pdf.
        /// </summary>
        private void bindrcbFilesLst(long Id)
        {
            IQueryable<VanBanDinqtfile> fileList;
            fileList = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));

            rcbFilesLst.DataSource = fileList;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
           
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // The attachment grid lists every file for the document, with no PDF filter.
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        /// <summary>
        /// Each /DocumentElement/LuongXuLy row becomes one node, and every row must contain NodeID,
        /// Title, ParentNode, RoleID and Roles elements. Empty optional elements leave their
        /// property unset. With null XML, a two-node default of root plus the current user as
        /// sender is built. Either way, the list is saved in Session under the page id.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(xmlString);


                XmlNodeList items = xdoc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode row in items)
                {
                    clsLuongXuLy dsLuongXuLy = new clsLuongXuLy();
                    dsLuongXuLy.NodeID = row["NodeID"].InnerText;
                    dsLuongXuLy.Title = row["Title"].InnerText;
                    // IsEmpty is true for a self-closing element such as <ParentNode />, so the
                    // node then has no parent and binds at the top level.
                    if (!row["ParentNode"].IsEmpty)
                    {
                        dsLuongXuLy.ParentNode = row["ParentNode"].InnerText;
                    }
                    if (!row["RoleID"].IsEmpty)
                    {
                        dsLuongXuLy.RoleID = row["RoleID"].InnerText;
                    }
                    if (!row["Roles"].IsEmpty)
                    {
                        dsLuongXuLy.Roles = row["Roles"].InnerText;
                    }

                    lstLuongXuLy.Add(dsLuongXuLy);
                }
            }
            else
            {
                //Tạo luồng xử lý mặc định
                clsLuongXuLy lxuly = new clsLuongXuLy();
                lxuly.NodeID = ";root;";
                lxuly.Title = "Luồng xử lý";
                lstLuongXuLy.Add(lxuly);

                lxuly = new clsLuongXuLy();
                // Node ids wrap the account in semicolons, the same way as ";root;".
                lxuly.NodeID = (";" + User.Identity.Name + ";");
                lxuly.ParentNode = ";root;";
                var usr = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                lxuly.Title = usr.Name + "(Người gửi)";
                lstLuongXuLy.Add(lxuly);
            }

            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();

            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
        }

        /// <summary>
        /// Builds a bare node with no role or status.
        /// </summary>
        private clsLuongXuLy newItem(string nodeID, string title, string parentID)
        {
            clsLuongXuLy lxl = new clsLuongXuLy();
            lxl.NodeID = nodeID;
            lxl.Title = title;
            lxl.ParentNode = parentID;
            return lxl;
        }

        
        /// <summary>
        /// The summary must be non-empty. Status 3 and the cleared pending list are saved even when
        /// no flow node has a title containing "Ký duyệt"; only then are the flow stamp, the
        /// opinion and the log entry skipped.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập trích yếu";
                return;
            }

            DataClassesDataContext _db = new DataClassesDataContext();
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero vb = _db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            vb.TrangThai = 3;
            vb.DanhSachNguoiChuaXuLy = null;

            List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(vb.LuongXuLy);
            var ldduyet = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Ký duyệt"));
            if (ldduyet != null)
            {
                ldduyet.DaChoYKien = "Đã ký duyệt văn bản " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                ldduyet.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuongXuLy);

                // opinionUser is the designated signer (NguoiKy), while the entry's User below is
                // whoever is logged in.
                String opinionUser = _db.Users.FirstOrDefault(u => u.Account == vb.NguoiKy).Name;

                List<clsYKienXuLy> lstChat = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                clsYKienXuLy chat = new clsYKienXuLy();
                // The sequence number is the existing count plus one, as text; with 4 entries the
                // new one is "5".
                chat.STT = (lstChat.Count() + 1).ToString();
                chat.Id = Guid.NewGuid().ToString();
                chat.User = _db.Users.FirstOrDefault(u => u.Account == User.Identity.Name).Name;
                chat.UserName = User.Identity.Name;
                chat.Time = DateTime.Now;
                chat.Title = "Lãnh đạo ký duyệt văn bản";
                chat.Body = "Lãnh đạo " + opinionUser + " ký duyệt văn bản";
                lstChat.Add(chat);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstChat);


                List<clsNhatKy> lstLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                clsNhatKy log = new clsNhatKy();
                log.STT = (lstLog.Count() + 1).ToString();
                log.ID = Guid.NewGuid().ToString();
                log.User = _db.Users.FirstOrDefault(u => u.Account == User.Identity.Name).Name;
                log.UserName = User.Identity.Name;
                log.Time = DateTime.Now;
                log.Title = "Lãnh đạo ký duyệt";
                log.Body = "Lãnh đạo " + opinionUser + " đã ký duyệt văn bản";
                lstLog.Add(log);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstLog);
            }            
            _db.SubmitChanges();

            // Registers a call to the client function CloseAndRebind after the postback renders.
            this.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// Uses the first department segment of the current user plus ';'. For "A;B;" it matches
        /// employees whose PhongBan contains "A;". If the value has no ';', rcbLD is left unbound.
        /// </summary>
        private void bindRCBLDPhong()
        {
            string phongban = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name)).PhongBan;
            if (phongban.Contains(";"))
            {
                phongban = phongban.Split(';')[0];
                phongban += ";";
                var emps = db.DanhBas.Where(o => o.PhongBan.Contains(phongban));

                List<clsUsers> lst = new List<clsUsers>();
                foreach (var emp in emps)
                {
                    clsUsers item = new clsUsers();
                    item.UserName = emp.MaDanhBa;
                    item.TenTaiKhoan = emp.HoVaTen;
                    // Each ChucVu entry has the form id#...; the id before '#' is looked up for
                    // its code. The codes are joined after "-", so codes TP and PTP give
                    // "-TP,PTP", and the Substring drops the trailing comma.
                    string cvu = "-";
                    foreach (string cv in emp.ChucVu.Split(';'))
                    {
                        if (cv != null && cv != "")
                        {
                            string[] mChuVu = cv.Split('#');
                            cvu += db.DM_ChucVus.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                        }
                    }
                    cvu = cvu.Substring(0, cvu.Length - 1);
                    item.TenTaiKhoan += cvu;
                    // These are substring checks, so any code containing one of the listed texts
                    // passes, and "-PTP" matches "TP" as well as "PTP".
                    if (cvu.Contains("PCVP") || cvu.Contains("CTT") || cvu.Contains("PCTT")
                        || cvu.Contains("TB") || cvu.Contains("TP") || cvu.Contains("PTP") || cvu.Contains("CVP")
                        || cvu.Contains("GD") || cvu.Contains("PGD") || cvu.Contains("PCVP IMO"))
                    {
                        lst.Add(item);
                    }
                }
                // Sorted by the display text (name plus codes), in descending order.
                rcbLD.DataSource = lst.OrderByDescending(o => o.TenTaiKhoan);
                rcbLD.DataValueField = "UserName";
                rcbLD.DataTextField = "TenTaiKhoan";
                rcbLD.DataBind();
            }
        }

        /// <summary>
        /// Branches on the sign level's display text; any other level lists employees whose
        /// department string contains the leadership entry, ordered by ThuTu.
        /// </summary>
        private void bindRcbLD()
        {
            if (rcbCapKy.SelectedItem.Text == "Lãnh đạo phòng")
            {
                bindRCBLDPhong();
                return;
            }
            var _db = new DataClassesDataContext();
            List<clsUsers> lst = new List<clsUsers>();
            var emps = _db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
            foreach (var emp in emps)
            {
                clsUsers item = new clsUsers();
                item.UserName = emp.MaDanhBa;
                item.TenTaiKhoan = emp.HoVaTen;

                string cvu = "-";
                foreach (string cv in emp.ChucVu.Split(';'))
                {
                    if (cv != null && cv != "")
                    {
                        string[] mChuVu = cv.Split('#');
                        cvu += _db.DM_ChucVus.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                    }
                }
                // With no position entries, cvu is just "-", and removing the last character
                // leaves an empty suffix.
                cvu = cvu.Substring(0, cvu.Length - 1);
                item.TenTaiKhoan += cvu;
                lst.Add(item);
            }
            rcbLD.DataSource = lst;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
        }

        protected void rcbCapKy_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRcbLD();            
        }
        /// <summary>
        /// Switching the leader rebuilds the default two-node tree and replaces the stored flow
        /// list.
        /// </summary>
        protected void rcbLDP_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            loadTreeView(null);
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            
            clsLuongXuLy lXuLy = (clsLuongXuLy)e.Node.DataItem;

            e.Node.EnableContextMenu = false;
            // Picks an icon by role; several roles share the same image, and unlisted roles keep
            // the default.
            switch (lXuLy.RoleID)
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
                case ";ct;":
                case "ct":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";cd;":
                case ";Ký duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Phê duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;

            }

            // The root icon is applied after the role switch, so it wins over any role icon.
            if (lXuLy.NodeID == ";root;")
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }

            if (lXuLy.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            if (lXuLy.TrangThai != null)
            {
                e.Node.ToolTip = lXuLy.TrangThai;
            }


            // This is a substring match on the node id, so any node containing the account name is
            // expanded together with its ancestors.
            if (lXuLy.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Walks up the tree and expands each parent until it reaches a level-0 node.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // The value "0" clears the preview URL instead of loading a file.
            if(rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }

        /// <summary>
        /// Works from the list's current selection. Each call inserts a new session row with LoaiVB
        /// 2 and SignStatus 2, expiring SignFileSession minutes from now (a setting of 30 gives now
        /// plus 30 minutes). The row's GUID becomes the Id in the FileUploadHandler URL.
        /// </summary>
        private void bindPreviewPDF(String FileId)
        {
        
            if(rcbFilesLst.Items.Count() > 0)
            {
                var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = file.Path;
                FileName = ConfigurationManager.AppSettings["BaseURL"] + url;
                string sessionID = Guid.NewGuid().ToString();
                tblKySoSession sess = new tblKySoSession();
                sess.SessionID = sessionID;
                sess.LoaiVB = 2;
                sess.FileId = file.Id;
                sess.SignStatus = 2;
                sess.EndTime = DateTime.Now.AddMinutes(Convert.ToInt32(ConfigurationManager.AppSettings["SignFileSession"]));
                db.tblKySoSessions.InsertOnSubmit(sess);
                db.SubmitChanges();
                FileUploadHandler = ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + sessionID;
            }
            else
            {
                lblStatus.Text = "Không có file pdf!";
            }
        }

        protected void rcbFilesLstKySo_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // "0" is the "Không ký" entry that bindrcbFilesLst appends.
            if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
            {
                urlx = "";
                return;
            }

            var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            urlx = file.Path;
        }

        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try {  
                byte[] files = null;
                byte[] image = null;
                int id = Convert.ToInt32(Request.QueryString["Id"]);
                // The record's SignStatus is changed in the shared context, but it is saved only
                // if the SubmitChanges after signing is reached.
                db.VanBanDi_nqts.FirstOrDefault(o => o.Id == id).SignStatus = 2;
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
                var file = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                url = file.Path;
                // Non-numeric page, coordinate or size text throws and ends up in the catch below,
                // which shows the message.
                int pageNum = Convert.ToInt32(txtPageNum.Text);
                int sigX = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / (scale), 0);
                int sigY = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / (scale), 0);
                sigX = Math.Abs(sigX);
                sigY = Math.Abs(sigY);

                int pageH2 = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int pageW2 = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);
                tblSignFilePDFModel model = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                String username = User.Identity.Name;
                DanhBa danhBa = this.db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
                int W = 220;
                int H = 110;
                // The stored web path, with '/' turned into '\', is appended to the application
                // root to get the disk path.
                string driveLetter = url;
                driveLetter = driveLetter.Replace("/", @"\");
                string sourceFile = HttpContext.Current.Server.MapPath("~") + driveLetter;
                // Every ".pdf" in the path is replaced, so "a.pdf" becomes "a_signed2.pdf", and
                // signing that file again gives "a_signed2_signed2.pdf".
                string destFile = sourceFile.Replace(".pdf", "_signed2.pdf");

                // Drops the first character of the image path (the leading slash) before mapping
                // it to disk.
                string img = model.ImagePathKyDuyet.Remove(0, 1);
                img = img.Replace("/", @"\");
                img = HttpContext.Current.Server.MapPath("~") + img;

                int X = sigX;
                // Turns the top-based offset from the client into a bottom-based one: with a page
                // height of 842, sigY 100 and H 110, Y = 842 - 100 - 110 = 632.
                int Y = pageH2 - sigY - H;
                // Keeps the 220×110 box on the page: with a page width of 595 and sigX 500, X
                // becomes 375. Y is held within 0 to pageH2 - H, and X is held at 0 or more.
                if (X + W > pageW2)
                {
                    X = pageW2 - W;
                }
                if (Y < 0)
                {
                    Y = 0;
                }
                if (Y > pageH2 - H)
                    Y = pageH2 - H;
                if (X < 0)
                    X = 0;
                int resizeW2 = W;
                int resizeH2 = H;

                // The bytes are read before the extension check, and the check is case-sensitive,
                // so ".PDF" is rejected.
                files = File.ReadAllBytes(sourceFile);
                if (!Path.GetExtension(sourceFile).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }
                String tsaURL = "http://tsa.ca.gov.vn";

                image = File.ReadAllBytes(@img);                                

                // ServicePointManager settings are static and affect every outgoing connection in
                // the process, not just this call.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The web-service client authenticates with a certificate loaded from App_Data;
                // its password and the service URL come from appSettings.
                SignPDF signPDF = new SignPDF();
                X509Certificate2 cert = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                signPDF.Url = ConfigurationManager.AppSettings["SignMobileURL"];
                signPDF.ClientCertificates.Add(cert);
                string signerName = danhBa.HoVaTen;
                // Passes the PDF, the signature image, the PIN, the signing account, the signer's
                // name, the page, the box position and size, and the timestamp URL; the returned
                // bytes are written as the new file.
                byte[] hashSigned = signPDF.Sign(files, image, txtPIN.Text, danhBa.TaiKhoanKySo, 0, signerName, pageNum, X, Y, resizeW2, resizeH2, tsaURL);
                
                File.WriteAllBytes(destFile, hashSigned);

                // The record is pointed at the signed copy; the unsigned file stays on disk under
                // its old name.
                file.Name = file.Name.Replace(".pdf", "_signed2.pdf");
                file.Path = file.Path.Replace(".pdf", "_signed2.pdf");
                
                db.SubmitChanges();

                lblStatus.Text = "Đã ký tập tin: " + file.Name;
                // Rebinding also resets txtSigX and txtSigY to "0". The signed file is then
                // reselected by name, and the image URL is cleared for the client.
                bindrcbFilesLst();
                var item = rcbFilesLstKySo.Items.FindItemByText(file.Name);
                if (item != null)
                {
                    item.Selected = true;
                    urlx = file.Path;
                    sigImageurl = "";                    
                }
                lblStatus.Visible = true;
            }
            catch (Exception ex)
            {
                // Any failure, including service errors, is shown as the raw exception message.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// The "Không ký" entry with value "0" is appended after the data bind, so it is always the
        /// last item, and the handlers treat it as "no file chosen".
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            IQueryable<VanBanDinqtfile> fileList;
            fileList = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLstKySo.DataSource = fileList;
            rcbFilesLstKySo.DataValueField = "Id";
            rcbFilesLstKySo.DataTextField = "Name";
            rcbFilesLstKySo.DataBind();
            rcbFilesLstKySo.Items.Add(new RadComboBoxItem("Không ký", "0"));

            txtSigX.Text = "0";
            txtSigY.Text = "0";

        }        
        
    }
}
