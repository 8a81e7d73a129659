/*
 * Lets the current user digitally sign a PDF attached to an outgoing document on a mobile page,
 * then submit that document onward for issuing. On first load it reads the document Id from the
 * query string, shows the summary, lists the PDF attachments and builds a default processing flow,
 * which it keeps in Session under a key made from a random page id held in ViewState. Signing
 * turns on-screen coordinates into PDF units and sends the file, signature image and PIN to a
 * remote signing web service. Submitting reads the stored flow back, fills the next-handler
 * fields, appends log and opinion entries, saves and redirects.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code.WSSignPDF;


namespace VOfficeProject.Mobile.VBDi
{
    public class TrinhLDPhong_DeNghiPhatHanh : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload folder; Page_Load appends the year and month folders to it on each
        /// request, for example "...\Uploads\VanBanDinqtfile\2024\3" with no zero padding of the
        /// month.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Web-relative counterpart of des, completed in Page_Load as
        /// "/Uploads/VanBanDinqtfile/{year}/{month}/".
        /// </summary>
        public string resultPath = "/Uploads/";
        public string sigImageurl = "";
        public string url = "";
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Ratio between the on-screen page preview and real PDF units; btnKySo_Click divides every
        /// coordinate and size from the form by it.
        /// </summary>
        private double scale;
        private DataClassesDataContext db;
        private string _error = "";

        protected LinkButton hlSubmit;
        protected LinkButton hlClose;
        protected Label lblTrichYeu;
        protected Label lblStatus;
        protected RadComboBox rcbFilesLst;
        protected Button btnPrev;
        protected Button btnNext;
        protected TextBox txtPageNum;
        protected TextBox txtPIN;
        protected Button btnKySo;
        protected RadCodeBlock RadCodeBlock1;
        protected TextBox txtPageWidth;
        protected TextBox txtPageHeight;
        protected TextBox txtSigX;
        protected TextBox txtSigY;

        public string GetLastError()
        {
            return _error;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The data context is created on every request, postbacks included, because every
            // event handler here reads through this field except hlSubmit_Click.
            scale = 0.6;
            db = new DataClassesDataContext();
            resultPath += folderPath;
            // Creates the year folder before the month folder, because the month folder lives
            // inside it.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);

            }
            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!IsPostBack)
            {
                // The random id gives each opened copy of the page its own Session entry, so two
                // copies in one session do not overwrite each other's flow list.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
                bindrcbFilesLst();

                // Shows the file that is selected in the combo after binding; when no record has
                // that Id, url stays empty.
                VanBanDinqtfile VanBanDinqtfile =
                        db.VanBanDinqtfiles.FirstOrDefault(o =>
                            o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));

                if (VanBanDinqtfile != null)
                {
                    url = VanBanDinqtfile.Path;
                }
            }
            // Runs on postbacks as well, so the warning or the signature image path is refreshed
            // on every request.
            var signFile = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

            if (signFile == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số.";
                lblStatus.Visible = true;
            }
            else
            {
                sigImageurl = signFile.ImagePathKyDuyet;
            }
        }

        /// <summary>
        /// Binds only attachments of the query-string document whose name ends in ".pdf", then
        /// appends the "Không ký" item with value "0", which the other handlers treat as "no file
        /// chosen".
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var files = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            

            rcbFilesLst.DataSource = files;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
            // Resets the signature position fields to 0, so after each rebind, including the one
            // after signing, the position starts at the page corner again.
            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }

        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var obj = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // obj is used without a null check, so an Id with no matching row throws here.
            if (obj.TrichYeu != null)
            {
                lblTrichYeu.Text = obj.TrichYeu;
            }
            loadTreeView(null);
        }
        /// <summary>
        /// With XML the flow is read back from /DocumentElement/LuongXuLy nodes, and empty
        /// ParentNode, RoleID and Roles elements leave those properties unset. Without XML a
        /// default flow is built. Either way the list goes to the page-keyed Session entry read by
        /// hlSubmit_Click.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();

            if (xmlString != null)
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xmlString);
                XmlNodeList nodes = xmldoc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (XmlNode node in nodes)
                {
                    clsLuongXuLy obj = new clsLuongXuLy();
                    // NodeID and Title are required child elements; a node missing either throws a
                    // NullReferenceException here.
                    obj.NodeID = node["NodeID"].InnerText;
                    obj.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                        obj.ParentNode = node["ParentNode"].InnerText;
                    if (!node["RoleID"].IsEmpty)
                        obj.RoleID = node["RoleID"].InnerText;
                    if (!node["Roles"].IsEmpty)
                        obj.Roles = node["Roles"].InnerText;
                    lstLuongXuLy.Add(obj);
                }
            }
            else
            {
                clsLuongXuLy root = new clsLuongXuLy();
                // NodeIDs are wrapped in semicolons so that they can later be joined into a
                // ";a;b;" list; the root id contains "root", which hlSubmit_Click uses to leave it
                // out.
                root.NodeID = ";root;";
                root.Title = "Luồng xử lý";
                lstLuongXuLy.Add(root);

                clsLuongXuLy lvxl = new clsLuongXuLy();
                lvxl.NodeID = ";" + User.Identity.Name + ";";
                lvxl.ParentNode = ";root;";
                User u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                lvxl.Title = u.Name + "(Người gửi)";
                lstLuongXuLy.Add(lvxl);

                // Every member of the "Văn thư" group becomes a checking step under the sender;
                // when the group does not exist, the flow holds only the root and the sender.
                Group groupVT = db.Groups.FirstOrDefault(o => o.Name.Equals("Văn thư"));

                if (groupVT != null)
                {
                    var lstUserByGroup = (
                        from vt in db.Users
                        join ug in db.UsersGroups on vt.Id equals ug.UserId
                        where ug.GroupId == groupVT.Id
                        select new
                        {
                            Account = vt.Account,
                            Name = vt.Name
                        });

                    foreach (var obj in lstUserByGroup)
                    {
                        if (obj != null)
                        {
                            clsLuongXuLy node = new clsLuongXuLy();
                            node.NodeID = ";" + obj.Account + ";";
                            node.RoleID = ";Kiểm tra;";
                            node.Roles = "Kiểm tra";
                            node.Title = obj.Name + "(Kiểm tra)";
                            node.ParentNode = lvxl.NodeID;

                            lstLuongXuLy.Add(node);

                        }
                    }
                }
            }
            
            Session["LuongXuLy" + ViewState["_PageID"]] = lstLuongXuLy;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Uses its own data context; the entity is loaded, changed and saved through this
            // context only.
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero obj = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            // The sign check applies only when the setting is present and parses as a boolean; any
            // other text makes Convert.ToBoolean throw.
            if (System.Configuration.ConfigurationManager.AppSettings["EnableMobileSignCheck"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["EnableMobileSignCheck"]))
            {
                if (obj.SignStatus == null || obj.SignStatus < 1)
                {
                    lblStatus.Text = "Văn bản chưa có ký số";
                    // Restores url to the selected file before returning, so the page still points
                    // at that attachment while it shows the message.
                    VanBanDinqtfile VanBanDinqtfile =
                        db.VanBanDinqtfiles.FirstOrDefault(o =>
                            o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                    if (VanBanDinqtfile != null)
                        url = VanBanDinqtfile.Path;
                    return;
                }
            }
            obj.NhomTruoc = ";" + User.Identity.Name + ";";
            obj.NhomXuLyTiep = "";
            // The status becomes 3, the next-handler list is rebuilt from the flow, and the
            // current user becomes the previous group and the only viewer.
            obj.TrangThai = 3;
            obj.NhomXem = User.Identity.Name + ";";

            List<clsLuongXuLy> lstLuongXuLy =
                (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

            clsNhatKy NhatKy = new clsNhatKy();
            // Concatenates every non-root NodeID, for example ";a;" + ";b;" gives ";a;;b;", which
            // the Replace below turns into ";a;b;".
            foreach (clsLuongXuLy menu in lstLuongXuLy)
            {
                if (!menu.NodeID.Contains("root"))
                    obj.NhomXuLyTiep += menu.NodeID;

            }
            obj.NhomXuLyTiep = obj.NhomXuLyTiep.Replace(";;", ";");
            obj.DanhSachNguoiChuaXuLy = obj.NhomXuLyTiep;
            obj.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuongXuLy);
            List<clsNhatKy> lstNhatKy = XuLy.Convert_NhatKy_toList(obj.vbdLog);
            obj.DanhSachNguoiXem = User.Identity.Name + ";";


            clsNhatKy NK = new clsNhatKy();
            // The entry number continues the existing log, so a log of 4 entries gets STT "5".
            NK.STT = (lstNhatKy.Count() + 1).ToString();
            NK.ID = System.Guid.NewGuid().ToString();
            NK.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            NK.UserName = User.Identity.Name;
            NK.Time = DateTime.Now;
            NK.Title = "Đề nghị phát hành";
            NK.Body = "Đề nghị phát hành";
            lstNhatKy.Add(NK);

            obj.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKy);

            // The opinion list gets the same "Đề nghị phát hành" entry as the log, numbered from
            // its own count.
            List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(obj.YKienXuLy);
            clsYKienXuLy YKienXuLy = new clsYKienXuLy();
            YKienXuLy.STT = (lstYKienXuLy.Count() + 1).ToString();
            YKienXuLy.Id = System.Guid.NewGuid().ToString();
            YKienXuLy.User = NK.User;
            YKienXuLy.UserName = User.Identity.Name;
            YKienXuLy.Time = DateTime.Now;
            YKienXuLy.Title = "Đề nghị phát hành";
            YKienXuLy.Body = "Đề nghị phát hành";
            lstYKienXuLy.Add(YKienXuLy);
            obj.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);

            db.SubmitChanges();
            // Response.Redirect without a second argument ends the request here, so nothing after
            // the save runs.
            Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx");
        }

        /// <summary>
        /// Always unchecks index 0, because each uncheck drops that node from CheckedNodes; the
        /// loop ends only once the collection is empty.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {

            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }


        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        private void RedirectPrePage()
        {
            var previousPage = Session["PreviousPage"] as string;
            // Accepts only paths that start with a single "/". A leading "//" is rejected because
            // a browser reads it as a link to another host, and anything else falls back to the
            // list page.
            if (!string.IsNullOrWhiteSpace(previousPage) && previousPage.StartsWith("/") && !previousPage.StartsWith("//"))
            {
                // Redirect with false plus CompleteRequest ends the request without aborting the
                // thread.
                Response.Redirect(previousPage, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            Response.Redirect("/Mobile/VBDi/TrinhLDPhong.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }

        protected void rtvUserByPhongBan_NodeClick(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            e.Node.Checked = true;
        }
        protected void rcbFilesLst_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // "0" is the "Không ký" item, which has no file, so url is cleared; any other value
            // must match a record, or the next lookup returns null and reading Path throws.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
            }
            else
            {
                VanBanDinqtfile VanBanDinqtfile =
                        db.VanBanDinqtfiles.FirstOrDefault(o =>
                            o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = VanBanDinqtfile.Path;
            }

        }

        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] userPDF = null;
                byte[] userSigImage = null;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);

                VanBanDi_garlero vanBanDiGarlero = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // The flag is set on the tracked entity at once but is saved only by the
                // SubmitChanges after a successful signature; the early returns leave it unsaved.
                vanBanDiGarlero.SignStatus = 1;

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

                VanBanDinqtfile VanBanDinqtfile =
                        db.VanBanDinqtfiles.FirstOrDefault(o =>
                            o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = VanBanDinqtfile.Path;
                int pageNum = Convert.ToInt32(txtPageNum.Text);
                //Tính toán tọa độ ký dựa trên tỷ lệ pdf
                int llx = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / (scale));
                int lly = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / (scale));
                llx = Math.Abs(llx);
                lly = Math.Abs(lly);
                int pageHeight = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / (scale));
                int pageWidth = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / (scale));

                var userId = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                string name = User.Identity.Name;
                var userdonvi = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == name);

                // Signature box size in PDF units, used both to clamp the position and as the
                // image size sent to the service.
                int sigWidth = 132;
                int sigHeight = 66;
                string url1 = url;
                url1 = url1.Replace("/", "\\");
                string path = HttpContext.Current.Server.MapPath("~") + url1;
                string tmpPath = path.Replace(".pdf", "_signed1.pdf");

                // Drops the first character of the stored image path before mapping it under the
                // site root.
                string sigImagePath = userId.ImagePathKyDuyet.Remove(0, 1);
                sigImagePath = sigImagePath.Replace("/", "\\");
                sigImagePath = HttpContext.Current.Server.MapPath("~") + sigImagePath;
                //Điều chỉnh tọa độ ký sao cho nằm trong trang văn bản
                int sigX = llx;
                // The form's Y is measured from the top, while PDF coordinates start at the
                // bottom. For example, page height 842, lly 200 and box height 66 give sigY = 842
                // - 200 - 66 = 576.
                int sigY = pageHeight - lly - sigHeight;

                // Clamping keeps the box on the page: llx 500 on a 595-wide page gives 500 + 132 =
                // 632 > 595, so sigX becomes 463. Negative results are raised to 0.
                if (sigX + sigWidth > pageWidth)
                    sigX = pageWidth - sigWidth;

                if (sigY < 0)
                    sigY = 0;

                if (sigY > pageHeight - sigHeight)
                    sigY = pageHeight - sigHeight;

                if (sigX < 0)
                    sigX = 0;


                int sigImageWidth = sigWidth;
                int sigImageHeight = sigHeight;

                userPDF = File.ReadAllBytes(path);
                if (!Path.GetExtension(path).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }

                userSigImage = File.ReadAllBytes(sigImagePath);

                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Each click adds another handler that accepts a server certificate only when
                // there are no policy errors.
                ServicePointManager.ServerCertificateValidationCallback += (_sender, certificate, chain, policyErrors) => { return policyErrors == SslPolicyErrors.None; };

                // The client certificate for the signing service is loaded from App_Data, with its
                // password taken from the SignCertificatePassword setting.
                X509Certificate2 _certificate = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                SignPDF ws = new SignPDF();
                ws.Url = ConfigurationManager.AppSettings["SignMobileURL"];
                ws.ClientCertificates.Add(_certificate);

                // Sends the whole PDF, the signature image, the PIN, the user's signing account, a
                // "ký duyệt" caption, the page number, the clamped box and a timestamp server
                // address; the signed bytes come back in the reply.
                var signatureBytes = ws.Sign(userPDF, userSigImage, txtPIN.Text, userdonvi.TaiKhoanKySo, 0, userdonvi.HoVaTen + " ký duyệt", pageNum, sigX, sigY, sigImageWidth, sigImageHeight, "http://tsa.ca.gov.vn");
                // The signed copy is written beside the original with "_signed1" before ".pdf";
                // the original file stays on disk.
                File.WriteAllBytes(tmpPath, signatureBytes);

                // The record now points to the signed copy, and this save also stores SignStatus =
                // 1, which hlSubmit_Click checks.
                VanBanDinqtfile.Name = VanBanDinqtfile.Name.Replace(".pdf", "_signed1.pdf");
                VanBanDinqtfile.Path = VanBanDinqtfile.Path.Replace(".pdf", "_signed1.pdf");
                db.SubmitChanges();

                lblStatus.Text = "Đã ký tập tin: " + VanBanDinqtfile.Name;
                bindrcbFilesLst();

                // Selects the renamed file in the rebuilt list and clears sigImageurl once the
                // file is signed.
                RadComboBoxItem a = rcbFilesLst.Items.FindItemByText(VanBanDinqtfile.Name);
                if (a != null)
                {
                    a.Selected = true;
                    url = VanBanDinqtfile.Path;
                    sigImageurl = "";
                }
                lblStatus.Visible = true;
            }
            catch (Exception ex)
            {
                // Any failure, whether a missing file, a bad number in the form or a service
                // error, is shown as the exception message instead of reaching the page.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }
    }
}
