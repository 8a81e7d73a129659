/*
 * Lets a leader digitally sign a PDF attachment of an outgoing document on a mobile page and then
 * mark the document as approved. Page_Load builds the year/month upload folder and, on first load,
 * fills the summary label and the PDF list and sets url from the selected file. It also reads the
 * user's approval signature image into sigImageurl. btnKySo_Click converts the on-screen signature
 * box into page points, sends the file, image and PIN to a remote SignPDF service, writes the
 * result as a _signed.pdf file and renames the record. hlSubmit_Click can require SignStatus 2
 * from that step before it sets the approved status and appends flow, opinion and log entries. The
 * fields url, sigImageurl, des and resultPath start fresh on every request, so each handler sets
 * url again for the rendered page.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code.WSSignPDF;

namespace VOfficeProject.Mobile.VBDi
{
    public class VBChoKy_KyDuyet : System.Web.UI.Page
    {
        /// <summary>
        /// Ratio between the preview and the real page; on-screen values are divided by it, so 60
        /// preview pixels become 100 page points.
        /// </summary>
        double scale;
        /// <summary>
        /// Physical upload folder built from the static folderPath when the page object is created;
        /// Page_Load appends the year and the month to it.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/";
        public string sigImageurl = "";
        public string url = "";
        DataClassesDataContext db;
        public static string folderPath = "VanBanDinqtfile";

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

        #region error handle
        private string _error = "";
        public string GetLastError()
        {
            return _error;
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            scale = 0.6;
            db = new DataClassesDataContext();
            resultPath += folderPath;
            // The year folder is created before the month folder because each CreateDirectory
            // check covers one level; year Y and month 3 give ...\Y\3, with no leading zero.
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

            // Virtual counterpart of des, with forward slashes, e.g.
            // /Uploads/VanBanDinqtfile/Y/3/.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // A random _PageID keys this page instance's session entries; the LuongXuLy entry
                // for it is reset on first load.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
                bindrcbFilesLst();
                // Looks up the file behind the current selection; the 'Không ký' entry has value
                // 0, and when nothing matches, url stays empty.
                VanBanDinqtfile vbFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                if (vbFile != null)
                {
                    url = vbFile.Path;
                }
            }
            // Runs on postbacks too; a user without a signature configuration gets a status
            // message and an empty sigImageurl, and only the rest of Page_Load is skipped, not the
            // event handlers.
            tblSignFilePDFModel sigObj = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            if (sigObj == null)
            {
                this.lblStatus.Text = "Chưa cấu hình thông tin ký số.";
                this.lblStatus.Visible = true;
                return;
            }
            sigImageurl = sigObj.ImagePathKyDuyet;



        }

        /// <summary>
        /// Lists only attachments of the query-string document whose name ends in .pdf, then
        /// appends a 'Không ký' entry with value 0 that the handlers read as "no file chosen". Both
        /// signature offsets are reset to 0. It is called again after signing so the renamed file
        /// shows up.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var qvbFile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = qvbFile;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();

            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";

        }
        /// <summary>
        /// Shows the summary (TrichYeu) of the document named by the Id query string; a null
        /// summary leaves the label unchanged.
        /// </summary>
        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            if (vb.TrichYeu != null)
                lblTrichYeu.Text = vb.TrichYeu;

        }

        /// <summary>
        /// Uses its own data context, so only the changes made through this local db are saved
        /// here.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                DataClassesDataContext db = new DataClassesDataContext();
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                // Kiểm tra tài liệu ký số chưa
                if (System.Configuration.ConfigurationManager.AppSettings["EnableMobileSignCheck"] != null &&
                    Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["EnableMobileSignCheck"]) &&
                    (vb.SignStatus == null || vb.SignStatus < 2))
                {
                    // When EnableMobileSignCheck is true and signing has not reached status 2,
                    // approval stops here; url is set again so the preview keeps showing the
                    // selected file.
                    lblStatus.Text = "Văn bản chưa có ký số";

                    VanBanDinqtfile vbFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                    url = vbFile.Path;
                    return;
                }

                // Records the approver as the previous group in ;name; form and clears who handles
                // the document next.
                vb.NhomTruoc = ";" + this.User.Identity.Name + ";";
                vb.NhomXuLyTiep = "";
                vb.TrangThai = 3; //trạng thái đã ký duyệt
                vb.DanhSachNguoiChuaXuLy = null;
                vb.DanhSachNguoiChuaXuLy = null;

                // Only a flow step whose title contains 'Ký duyệt' gets the approval text and time
                // in dd/MM/yyyy HH:mm:ss. The opinion and log entries below are added only when
                // such a step exists, but the status change is saved either way.
                List<clsLuongXuLy> arrLXL = XuLy.Convert_LuongXuLy_toList_VBD(vb.LuongXuLy);
                clsLuongXuLy objLXL = arrLXL.FirstOrDefault(o => o.Title.Contains("Ký duyệt"));
                if (objLXL != null)
                {
                    objLXL.DaChoYKien = "Đã ký duyệt văn bản " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    objLXL.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(arrLXL);

                    #region Y kien xu ly
                    // fullname is the signer stored in NguoiKy, which can differ from the current
                    // user recorded in User and UserName.
                    string fullname = db.Users.FirstOrDefault(o => o.Account == vb.NguoiKy).Name;
                    List<clsYKienXuLy> arrYKXL = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                    // STT is the next row number: with 2 existing opinions, the new one gets "3".
                    clsYKienXuLy objYKienXuLy = new clsYKienXuLy()
                    {
                        STT = (arrYKXL.Count() + 1).ToString(),// add row order
                        Id = Guid.NewGuid().ToString(),
                        User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name,
                        UserName = this.User.Identity.Name,
                        Time = DateTime.Now,
                        Title = "Lãnh đạo ký duyệt văn bản",
                        Body = "Lãnh đạo " + fullname + " ký duyệt văn bản",
                    };
                    arrYKXL.Add(objYKienXuLy);
                    vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(arrYKXL);
                    #endregion Y kien xu ly

                    #region vbdLog
                    List<clsNhatKy> arrlog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                    clsNhatKy logobj = new clsNhatKy()
                    {
                        STT = (arrlog.Count() + 1).ToString(),// add row order
                        ID = Guid.NewGuid().ToString(),
                        User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name,
                        UserName = this.User.Identity.Name,
                        Time = DateTime.Now,
                        Title = "Lãnh đạo ký duyệt",
                        Body = "Lãnh đạo " + fullname + " đã ký duyệt văn bản",
                    };
                    arrlog.Add(logobj);
                    vb.vbdLog = XuLy.Convert_NhatKy_ToXML(arrlog);
                    #endregion vbdLog
                }
                // Stores every change to vb in one call before leaving for the waiting list.
                db.SubmitChanges();

                Response.Redirect("/Mobile/VBDi/VBChoKy.aspx");
            }
            catch (Exception ex)
            {
                lblStatus.Visible = true;
                lblStatus.Text = ex.Message;
            }
        }
        #region treeview
        /// <summary>
        /// Unchecks nodes one at a time; CheckedNodes is read again on each pass, so index 0 is
        /// always a node that is still checked and the loop ends when none are left.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }

        #endregion
        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        /// <summary>
        /// Follows the session's PreviousPage only when it is a local path with a single leading
        /// slash, because a '//host' value would point to another site. Redirecting with false plus
        /// CompleteRequest ends the request without aborting the thread.
        /// </summary>
        private void RedirectPrePage()
        {
            var nextUrl = Session["PreviousPage"] as string;
            if (!string.IsNullOrWhiteSpace(nextUrl) && nextUrl.StartsWith("/") && !nextUrl.StartsWith("//"))
            {
                Response.Redirect(nextUrl, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            Response.Redirect("/Mobile/VBDi/VBChoKy.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }
        #region xử lý lãnh đạo
        protected void rtvUserByPhongBan_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            e.Node.Checked = true;
        }
        #endregion


        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Value 0 is the 'Không ký' entry, so the preview is cleared.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            VanBanDinqtfile vbFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = vbFile.Path;
        }
        /// <summary>
        /// Signs the selected PDF through the remote service, saves the result beside the original
        /// and points the file record at it.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] file_unsign;
                byte[] image_bytes;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);

                // Update SignStatus to indicate the process of signing has been run
                var doc = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // SignStatus 2 is set on the tracked record here, but it is stored only if the
                // SubmitChanges after a successful signing runs; the early returns and exceptions
                // skip it.
                doc.SignStatus = 2;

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
                VanBanDinqtfile vbFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = vbFile.Path;
                // With scale 0.6, a preview X of 120 becomes 200 points, and a preview height of
                // 505 becomes 842 (841.67 rounded).
                int page_sig = Convert.ToInt32(txtPageNum.Text);
                int sigX = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                int sigY = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);
                // Negative offsets are turned positive rather than rejected.
                sigX = Math.Abs(sigX);
                sigY = Math.Abs(sigY);
                int page_per_Height = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int page_per_Width = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);
                tblSignFilePDFModel tblSignFilePDFModel = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));

                string username = this.User.Identity.Name;
                DanhBa dsUser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
                // Kích thước ảnh chữ ký
                int sigZ = 220;
                // The signature box is sigZ = 220 wide and sigO = 110 high, in the same point
                // units as the page.
                int sigO = 110;

                // url is a virtual path; slashes become backslashes and the site root is prefixed
                // to reach the file on disk.
                string resultfilename = url;
                resultfilename = resultfilename.Replace("/", "\\");
                string fileEncrypt = HttpContext.Current.Server.MapPath("~") + resultfilename;

                // The output name first drops a _signed1 suffix and then turns every '.pdf' into
                // '_signed.pdf', so a.pdf and a_signed1.pdf both give a_signed.pdf.
                string resultEncrypt = fileEncrypt.Replace("_signed1.pdf", ".pdf");
                resultEncrypt = resultEncrypt.Replace(".pdf", "_signed.pdf");

                // Drops the first character of the stored virtual image path (its leading slash)
                // before mapping it under the site root.
                string image = tblSignFilePDFModel.ImagePathKyDuyet.Remove(0, 1);
                image = image.Replace("/", "\\");
                image = HttpContext.Current.Server.MapPath("~") + image;

                // Tọa lạc bắt đầu vẽ chữ ký, mới là điểm tính từ góc trái dưới lên, tính bằng Point
                int sigLLx = sigX; // tọa lạc x của chữ ký
                // The preview measures Y from the top, so Y is flipped and the box height
                // subtracted: page height 842 and sigY 100 give 842 - 100 - 110 = 632.
                int sigLLy = page_per_Height - sigY - sigO; // tọa lạc y của chữ ký

                // Xử lý lỗi chữ ký vượt ra ngoài trang
                if (sigLLx + sigZ > page_per_Width)
                {
                    // The clamps keep the box on the page: with width 595 and sigLLx 500, the box
                    // would end at 720, so it moves to 375. The later checks pull Y into
                    // 0..height-110 and raise a negative X to 0.
                    sigLLx = page_per_Width - sigZ;
                }
                if (sigLLy < 0)
                {
                    sigLLy = 0;
                }
                if (sigLLy > page_per_Height - sigO)
                {
                    sigLLy = page_per_Height - sigO;
                }
                if (sigLLx < 0)
                {
                    sigLLx = 0;
                }
                // Hết xử lý lỗi                

                int w = sigZ;
                int h = sigO;

                //Start to sign here
                file_unsign = System.IO.File.ReadAllBytes(fileEncrypt);
                // The comparison is case-sensitive, so a file ending in '.PDF' is refused; the
                // file has already been read at this point.
                if (!System.IO.Path.GetExtension(fileEncrypt).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }
                image_bytes = System.IO.File.ReadAllBytes(image);


                // These are process-wide settings for outgoing connections, set before the service
                // call so that TLS 1.0 to 1.2 can be negotiated.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                                                       SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // A client certificate from App_Data, opened with the SignCertificatePassword
                // setting, is attached to the service proxy whose address comes from
                // SignMobileURL.
                X509Certificate2 certificate = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);


                SignPDF service = new SignPDF();
                service.Url = ConfigurationManager.AppSettings["SignMobileURL"];
                service.ClientCertificates.Add(certificate);

                // The PIN and the user's signing account TaiKhoanKySo go with the file and image;
                // the position is in points from the bottom-left, and the returned bytes are the
                // signed PDF.
                byte[] a = service.Sign(file_unsign, image_bytes, txtPIN.Text, dsUser.TaiKhoanKySo, 0,
                                dsUser.HoVaTen + " ký duyệt",
                                /* Lý do ký */
                                page_sig,
                                /* Trang số mấy, tính theo dạng số học, 1,2,..  của số trang trong file PDF */
                                sigLLx,
                                /* Khoảng cách tính từ Bên trái trang giấy chứa tài liệu PDF, = x tọa lạc*/
                                sigLLy,
                                /* Khoảng cách tính từ dưới đáy trang giấy chứa tài liệu PDF, = y tọa lạc */
                                w,
                                /* Bề rộng chữ ký mong muốn  */
                                h,
                                "http://tsa.ca.gov.vn"
                    );

                // Overwrites any earlier file with the same _signed.pdf name; the unsigned file
                // stays on disk.
                System.IO.File.WriteAllBytes(resultEncrypt, a);

                // The same suffix rules applied to Name and Path make the record point to the file
                // just written; this SubmitChanges also stores SignStatus 2.
                vbFile.Name = vbFile.Name.Replace("_signed1.pdf", ".pdf");
                vbFile.Name = vbFile.Name.Replace(".pdf", "_signed.pdf");
                vbFile.Path = vbFile.Path.Replace("_signed1.pdf", ".pdf");
                vbFile.Path = vbFile.Path.Replace(".pdf", "_signed.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + HttpUtility.HtmlEncode(vbFile.Name);

                // Rebinds so the new name is listed, then selects it, shows the signed file and
                // clears sigImageurl.
                bindrcbFilesLst();
                RadComboBoxItem item = rcbFilesLst.Items.FindItemByText(vbFile.Name);
                if (item != null)
                {
                    item.Selected = true;
                    url = vbFile.Path;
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

    }
}
