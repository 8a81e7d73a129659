/*
 * Handles a mobile page that sends an outgoing document to a selected leader for signing and can
 * digitally sign one of its PDF attachments first. On first load the page fills the leader list
 * and the PDF list, then builds a processing-flow list and keeps it in Session under a key tied to
 * this page instance. The submit handler reads that list back to set the document's next handlers,
 * flow XML, activity log and comments. The signing handler converts the user's on-screen box
 * position into PDF coordinates, calls a remote signing service, saves the signed copy beside the
 * source and repoints the file record to it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.UI;
using System.Xml;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
using VOfficeProject.Old_App_Code.WSSignPDF;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class TrinhLDPhong_DeNghiTrinhKy : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload root. The static folderPath is initialised before any instance exists,
        /// so it is available here. Page_Load then appends year and month subfolders.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Web-relative counterpart of des. Page_Load extends it on every request to
        /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/", with the month not zero-padded.
        /// </summary>
        public string resultPath = "/Uploads/";
        /// <summary>
        /// Plain per-request fields that are not kept across postbacks, so each handler that needs
        /// them must assign them again.
        /// </summary>
        public string sigImageurl = "";
        public string url = "";

        /// <summary>
        /// Ratio between the on-screen page preview and real PDF units. Client-supplied coordinates
        /// and page sizes are divided by it, so at 0.6 a preview x of 120 becomes 200.
        /// </summary>
        private double scale;
        private DataClassesDataContext db;
        private string _error = "";
        public string GetLastError()
        {
            return _error;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            scale = 0.6;
            // A fresh data context is created for every request. Objects loaded through it are
            // saved by the SubmitChanges calls made on it.
            db = new DataClassesDataContext();
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            //Neu chua co thu muc thi tao moi
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Subfolders are created one level at a time, year first, so the month folder always
            // has an existing parent.
            des +=  "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!IsPostBack)
            {
                // Create a unique code for this page instance and save it to ViewState
                // The code will also be saved in a hidden field automatically
                ViewState["_PageID"] = new Random().Next().ToString();
                // Clears any flow list left under this page's key. The random _PageID keeps two
                // open copies of the page in one session from overwriting each other's list.
                Session["LuongXuLy" + ViewState["_PageID"]] = null;

                // loadDetail must run first because it binds rcbLD, and its fresh-flow branch
                // reads the selected leader from that list.
                loadDetail();
                bindrcbFilesLst();

                // The list always ends with the "0" placeholder item, so this lookup finds a
                // record only when a real PDF ends up selected.
                VanBanDinqtfile vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                if (vb != null)
                {
                    url = vb.Path;
                }
            }
            // Runs on every request so the signature image path and the missing-configuration
            // message are refreshed on postbacks too.
            var signFile = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            if (signFile == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số.";
                lblStatus.Visible = true;
            }
            else
            {
                sigImageurl = signFile.ImagePath;
            }
        }

        /// <summary>
        /// Lists the PDF attachments of the document given by the query-string Id, using the file
        /// name suffix as the filter. It appends a "0" item meaning no signing and resets the
        /// signature offsets to zero, so every rebind starts the box at the origin.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbs = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = vbs;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }

        /// <summary>
        /// Fills the leader combo with leader-department contacts in ThuTu order, shows the
        /// document summary, preselects the stored signer, and picks how the flow list is built
        /// from the user's group names.
        /// </summary>
        private void loadDetail()
        {
            var mList = new List<clsUsers>();
            var dbg = db.DanhBas.Where(o => o.PhongBan.Contains("#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
            foreach (var item in dbg)
            {
                var entity = new clsUsers();
                entity.UserName = item.MaDanhBa;
                entity.TenTaiKhoan = item.HoVaTen;
                // Builds a suffix of position codes. For ChucVu "3#a;5#b;" with codes A and B this
                // gives "-A,B," and then "-A,B". With no entries the lone "-" is cut to "",
                // leaving the name alone.
                string buildedStr = "-";
                foreach (var chucvu in item.ChucVu.Split(';'))
                {
                    if (chucvu != null && chucvu != "")
                    {
                        string[] arr = chucvu.Split('#');
                        // Only the numeric part before '#' is used, as the position Id.
                        buildedStr += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(arr[0])).MaChucVu + ",";
                    }

                }
                buildedStr = buildedStr.Substring(0, buildedStr.Length - 1);
                entity.TenTaiKhoan += buildedStr;
                mList.Add(entity);
            }
            rcbLD.DataSource = mList;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();

            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vbdi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            if (vbdi.TrichYeu != null)
            {
                lblTrichYeu.Text = vbdi.TrichYeu;
            }
            RadComboBoxItem item1 = rcbLD.FindItemByValue(vbdi.NguoiKy);
            {
                if (item1 != null)
                {
                    item1.Selected = true;
                }
            }
            var roles = new clsSession().getGroupsByUserName(this.Page.User.Identity.Name);
            var arrReturn = new List<string>();
            foreach (var item in roles)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        arrReturn.Add("chuyenvien");
                        break;

                    case "Đơn vị trực thuộc":
                        arrReturn.Add("donvi");
                        break;

                    case "Văn thư":
                        arrReturn.Add("vanthu");
                        break;

                    case "Tổng hợp":
                        arrReturn.Add("tonghop");
                        break;

                    case "PCVP":
                    case "CVP":
                        arrReturn.Add("chanhvanphong");
                        break;

                    case "Lãnh đạo":
                        arrReturn.Add("lanhdao");
                        break;

                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        arrReturn.Add("truongphong");
                        break;
                }
            }
            // Users who map to "truongphong" or "vanthu" always get a new three-node flow.
            // Everyone else continues from the flow XML already stored on the document.
            if (arrReturn.Where(o => o == "truongphong" || o == "vanthu").Count() > 0)
            {
                loadTreeView(null);
            }
            else
            {
                loadTreeView(vbdi.LuongXuLy);
            }
        }

        /// <summary>
        /// Turns the flow into a flat list of parent and child entries and stores it in Session for
        /// hlSubmit_Click. A null argument builds the default chain of root, then the current user,
        /// then the selected leader.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            var myList = new List<clsLuongXuLy>();

            if (xmlString != null)
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);

                var nodes = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode node in nodes)
                {
                    var entity = new clsLuongXuLy();
                    entity.NodeID = node["NodeID"].InnerText;
                    entity.Title = node["Title"].InnerText;
                    // Optional elements are copied only when present and not empty, so a missing
                    // element leaves the property at its default.
                    if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                    {
                        entity.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                    {
                        entity.RoleID = node["RoleID"].InnerText;
                    }
                    if (node["Roles"] != null && !node["Roles"].IsEmpty)
                    {
                        entity.Roles = node["Roles"].InnerText;
                    }
                    if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                    {
                        entity.DaDoc = node["DaDoc"].InnerText;
                        // Each status value becomes its own child entry. Its NodeID is the parent
                        // NodeID plus the element name, its title is the value, and it is added to
                        // the list before its parent.
                        var childNode = newItem(entity.NodeID + "DaDoc", entity.DaDoc, entity.NodeID);
                        myList.Add(childNode);
                    }
                    if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                    {
                        entity.DaChoYKien = node["DaChoYKien"].InnerText;
                        var childNode = newItem(entity.NodeID + "DaChoYKien", entity.DaChoYKien, entity.NodeID);
                        myList.Add(childNode);
                    }
                    if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                    {
                        entity.TrangThai = node["TrangThai"].InnerText;
                        var childNode = newItem(entity.NodeID + "TrangThai", entity.TrangThai, entity.NodeID);
                        myList.Add(childNode);
                    }
                    if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                    {
                        entity.CongViec = node["CongViec"].InnerText;
                        var childNode = newItem(entity.NodeID + "CongViec", entity.CongViec, entity.NodeID);
                        myList.Add(childNode);
                    }
                    myList.Add(entity); // add parent node
                }
            }
            else
            {
                var root = new clsLuongXuLy();
                // NodeIDs are account names wrapped in semicolons. hlSubmit_Click concatenates
                // them and then collapses the doubled separators.
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                myList.Add(root);
                var assigner = new clsLuongXuLy();
                assigner.NodeID = ";" + this.User.Identity.Name + ";";
                assigner.ParentNode = ";root;";
                var account = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                assigner.Title = account.Name + "(Người gửi)";
                myList.Add(assigner);

                var child = new clsLuongXuLy();
                child.NodeID = ";" + rcbLD.SelectedValue + ";";
                child.ParentNode = ";" + this.User.Identity.Name + ";";
                child.RoleID = ";ct;";
                child.Roles = ";Ký duyệt;";
                // Uses the leader currently selected in rcbLD, so this must run after that combo
                // is bound.
                child.Title = rcbLD.SelectedItem.Text + "(Ký duyệt)";
                myList.Add(child);
            }
            Session["LuongXuLy" + ViewState["_PageID"]] = myList;
        }

        /// <summary>
        /// Builds a child flow entry with only its id, title and parent set.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            var result = new clsLuongXuLy();
            result.NodeID = NodeID;
            result.Title = Title;
            result.ParentNode = ParentNode;
            return result;
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // This local context hides the page field, so the document loaded here and all its
                // changes are saved by this context's SubmitChanges.
                var db = new DataClassesDataContext();
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                var vbdi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                // When the EnableMobileSignCheck setting is true, submission stops until the
                // document's SignStatus is at least 1. btnKySo_Click sets that value after a
                // successful signing.
                if (ConfigurationManager.AppSettings["EnableMobileSignCheck"] != null && Convert.ToBoolean(ConfigurationManager.AppSettings["EnableMobileSignCheck"]))
                {

                    if (vbdi.SignStatus == null || vbdi.SignStatus < 1)
                    {
                        lblStatus.Text = "Văn bản chưa có ký số";
                        var vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                        url = vb.Path;
                        return;
                    }
                }

                vbdi.NguoiKy = rcbLD.SelectedValue;
                vbdi.NhomTruoc = ";" + this.User.Identity.Name + ";";
                vbdi.NhomXuLyTiep = "";
                vbdi.TrangThai = 5; // Đang trình ký
                vbdi.NhomXem = this.User.Identity.Name + ";";
                // This comes from the Session list written by loadTreeView under this page's key,
                // so it depends on that list having been stored earlier.
                var mLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                var log = new clsNhatKy();
                foreach (var item in mLuongXuLy)
                {
                    // Skips entries whose id contains "root". For ";user;" and ";ld;" the result
                    // is ";user;;ld;", which the next step collapses to ";user;ld;".
                    if (!item.NodeID.Contains("root"))
                    {
                        vbdi.NhomXuLyTiep = vbdi.NhomXuLyTiep + item.NodeID;
                    }
                }
                vbdi.NhomXuLyTiep = vbdi.NhomXuLyTiep.Replace(";;", ";");
                vbdi.DanhSachNguoiChuaXuLy = vbdi.NhomXuLyTiep;
                vbdi.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(mLuongXuLy);
                vbdi.KyNhan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(rcbLD.SelectedValue)).HoVaTen;
                var logDatas = XuLy.Convert_NhatKy_toList(vbdi.vbdLog);

                // Add them luog xem
                vbdi.DanhSachNguoiXem = this.User.Identity.Name + ";";

                // Add thong tin theo doi
                var entity = new clsNhatKy();
                // Log entries are numbered one past the current count. This number comes from the
                // list, not from any stored counter.
                entity.STT = (logDatas.Count() + 1).ToString();
                entity.ID = Guid.NewGuid().ToString();
                entity.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                entity.UserName = this.User.Identity.Name;
                entity.Time = DateTime.Now;
                entity.Title = "Trình ký";
                log.Body = "Trình ký lãnh đạo " + rcbLD.SelectedItem.Text + "(Ký duyệt)";

                entity.Body = log.Body;
                logDatas.Add(entity);

                // add log user
                vbdi.vbdLog = XuLy.Convert_NhatKy_ToXML(logDatas);
                // add y kien xu ly
                var myCmtList = XuLy.Convert_YKienXuLy_toList(vbdi.YKienXuLy);
                var oComment = new clsYKienXuLy();

                // Comments are numbered the same way as log entries, one past the existing comment
                // count.
                oComment.STT = (myCmtList.Count() + 1).ToString();
                oComment.Id = Guid.NewGuid().ToString();
                oComment.User = entity.User;
                oComment.UserName = this.User.Identity.Name;
                oComment.Time = DateTime.Now;
                oComment.Title = "Đề nghị trình ký";
                oComment.Body = "Trình ký lãnh đạo " + rcbLD.SelectedItem.Text + "(Ký duyệt)";

                myCmtList.Add(oComment);

                vbdi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(myCmtList);
                db.SubmitChanges();
                Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx");
            }
            catch (Exception ex)
            {
                lblStatus.Visible = true;
                lblStatus.Text = ex.Message;
            }
        }

        /// <summary>
        /// Unchecks every checked node. It checks CheckedNodes again after each pass and stops only
        /// once it is empty.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            //while check all node remove then break
            while (true)
            {
                if (mTreeView.CheckedNodes.Count == 0)
                    break;
                else
                {
                    foreach (var item in mTreeView.CheckedNodes)
                    {
                        item.Checked = false;

                    }
                }
            }

        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();

        }

        private void RedirectPrePage()
        {
            string url = Session["PreviousPage"] as string;

            if (!string.IsNullOrWhiteSpace(url))
            {
                // cho phép chỉ chuyển hướng nguồn nội bộ (bắt đầu bằng "/")
                if (url.StartsWith("/") && !url.StartsWith("//"))
                {
                    // Redirecting with false and then calling CompleteRequest ends the request
                    // without aborting the thread.
                    Response.Redirect(url, false);
                    Context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }

            // Fallback mặc định
            Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }

        protected void rtvUserByPhongBan_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            e.Node.Checked = true;
        }

        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // "0" is the no-signing item added by bindrcbFilesLst, so the preview is cleared.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            VanBanDinqtfile vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = vb.Path;
        }

        /// <summary>
        /// Signs the selected PDF through the remote service and stores the result as
        /// "&lt;name&gt;_signed1.pdf". The file record's Name and Path are repointed to that copy.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] rpdffilesource = null;
                byte[] rsigimage = null;
                VanBanDi_garlero vb1 = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
                // This change is saved only by the SubmitChanges that runs after the signed file
                // is written. Any earlier return or exception leaves the stored status unchanged.
                vb1.SignStatus = 1;
                lblStatus.Text = "";
                if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
                {
                    lblStatus.Text = "Chưa  chọn tập tin pdf cần ký";
                    return;
                }
                if (txtPIN.Text.Length < 1)
                {
                    lblStatus.Text = "Tài khoản hoặc mã PIN chưa đúng";

                    return;
                }
                VanBanDinqtfile vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = vb.Path;

                // Page
                var pageNum = Convert.ToInt32(txtPageNum.Text);
                // Kich thuoc trang pdf
                var signX = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                var signY = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);
                signX = Math.Abs(signX);
                signY = Math.Abs(signY);
                var pHeight = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                var pWidth = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);

                // Noi dung ky
                var signImage = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
                var username = this.User.Identity.Name;
                var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
                // The signature box size in PDF units, used both for clamping and as the size
                // passed to the service.
                int width = 36; //kich thuoc anh
                int height = 18;
                string theFile = url;
                theFile = theFile.Replace(@"/", @"\");
                string sourcepath = HttpContext.Current.Server.MapPath("~") + theFile;
                // Replaces every ".pdf" in the path. Signing "a_signed1.pdf" again therefore
                // writes "a_signed1_signed1.pdf".
                string respath = sourcepath.Replace(".pdf", "_signed1.pdf");
                // Drops the first character of the stored image path so the remainder can be
                // joined to the site root after the slashes are converted.
                string imgPath = signImage.ImagePath.Remove(0, 1);
                imgPath = imgPath.Replace(@"/", @"\");
                imgPath = HttpContext.Current.Server.MapPath("~") + imgPath;

                int x = signX; // ke tu tren xuong
              // Moves the origin from the top to the bottom of the page. With pHeight 842, signY
              // 100 and height 18, y is 842 - 100 - 18 = 724.
              var    y = pHeight - signY - height; //ke từ dưới lên
                // Clamps the box inside the page. x is pulled back so the full width fits and then
                // floored at 0. y is kept between 0 and pHeight - height.
                if (x + width > pWidth)
                {
                    x = pWidth - width; //Bam ben trai
                }
                if (y < 0)
                {
                    y = 0;
                }
                if (y > pHeight - height)
                {
                    y = pHeight - height;
                }
                if (x < 0)
                {
                    x = 0;
                }
                int iwidth = width;
                int iheight = height;

                rpdffilesource = System.IO.File.ReadAllBytes(sourcepath);
                // The file is read before this extension check, so a missing file raises an
                // exception that the catch reports before the check runs.
                if (!Path.GetExtension(sourcepath).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }

                rsigimage = System.IO.File.ReadAllBytes(imgPath);

                ServicePointManager.Expect100Continue = true;
                // Allows TLS 1.0, 1.1 and 1.2 for the outgoing call. These are process-wide
                // settings, so they affect other outbound connections as well.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The service authenticates this application through a client certificate. It is
                // loaded from App_Data, with its password taken from app settings.
                X509Certificate2 cert = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                VOfficeProject.Old_App_Code.WSSignPDF.SignPDF sp = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF();
                sp.Url = ConfigurationManager.AppSettings["SignMobileURL"];
                sp.ClientCertificates.Add(cert);
                // Sends the PDF bytes, signature image, PIN, the user's signing account, a reason
                // label, the page number, the box position and size, and a timestamp server. It
                // returns the signed PDF bytes.
                var signatureByteString = sp.Sign(rpdffilesource, rsigimage, txtPIN.Text, user.TaiKhoanKySo, 0,
                    user.HoVaTen + " ký nháy", pageNum,
                   x, y, iwidth, iheight, "http://tsa.ca.gov.vn");
              
                System.IO.File.WriteAllBytes(respath, signatureByteString);


                vb.Name = vb.Name.Replace(".pdf", "_signed1.pdf");
                //// Replace .pdf -> _signed1.pdf
                vb.Path = vb.Path.Replace(".pdf", "_signed1.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + vb.Name;
                // Rebinding resets the signature offsets. The signed copy is then found by its new
                // name and selected, and the signature image overlay is hidden.
                bindrcbFilesLst();

                // Tim va chon
                var tmpItem = rcbFilesLst.Items.FindItemByText(vb.Name);
                if (tmpItem != null)
                {
                    tmpItem.Selected = true;
                    url = vb.Path;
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
        /// Changing the leader always rebuilds the default flow, whatever the user's role, so the
        /// stored flow is replaced with one that points at the new leader. The file list and
        /// preview are then refreshed.
        /// </summary>
        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            loadTreeView(null);

            bindrcbFilesLst();
            VanBanDinqtfile vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            if (vb != null)
            {
                url = vb.Path;
            }
        }


    }

}
