/*
 * Shows the full detail of one incoming interconnected document, chosen by the DocId the host sets
 * before calling bindData. bindData loads the record through the web service and resolves the
 * status name and urgency from local tables. It builds the attachment links and shows the
 * replacement or recall section depending on BussinessDocType. It then hands the recipient JSON to
 * loadTreeView and the log XML to bindNhatKy. Record text placed inside the HTML strings built
 * here is HTML-encoded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using EdXML102.Header;
using System.Web.Script.Serialization;
using System.Xml;
using System.Configuration;
using VOfficeProject.wsCuc;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.LienThongBo
{
    public partial class wsLienThongDetail : System.Web.UI.UserControl
    {
        private string _DocId = "";
        DataClassesDataContext db = null;
        public string DocId
        {
            get
            {
                return _DocId;
            }
            set
            {
                _DocId = value;
            }
        }
        public string TrangThaiHTML = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            TrangThaiHTML = "";
            if (!IsPostBack)
            {
                // A random id is stored in ViewState on first load, so it survives postbacks of
                // this page instance. It gives each instance its own Session key in bindData.
                this.ViewState["_PageID"] = new Random().Next().ToString();
            }
        }

        public void bindData()
        {
            // The key joins "DocId" and the page id, e.g. "DocId" + "815" gives "DocId815", so two
            // open detail views do not overwrite each other's value.
            Session["DocId" + this.ViewState["_PageID"]] = DocId;
            lblChucDanh.Text = "";
            lblTrichYeu.Text = "";
            lblSoVanBanGoc.Text = "";
            lblMa.Text = "";
            wsCuc.tblLienThongVBDen detail = wsCache.GetWebService().LT_getVBDenDetail(DocId);
            lblSoVanBanGoc.Text = detail.CodeNumber + "/" + detail.CodeNotation;
            //get trang thai detail
            lblTrangThai.Text = db.tblDMTrangThais.FirstOrDefault(o => o.MaTrangThai.Equals(detail.MaTrangThai)).TenTrangThai;
            lblTrangThai.Font.Bold = true;
            switch (lblTrangThai.Text)
            {
                case "Khởi tạo":
                    lblTrangThai.ForeColor = System.Drawing.Color.Black;
                    lblTrangThai.Font.Bold = true;
                    break;
                case "Đã đến":
                    lblTrangThai.ForeColor = System.Drawing.Color.Black;
                    lblTrangThai.Font.Bold = true;
                    break;
                case "Từ chối tiếp nhận":
                    lblTrangThai.ForeColor = System.Drawing.Color.Red;
                    break;

                case "Yêu cầu lấy lại":
                    lblTrangThai.ForeColor = System.Drawing.Color.Purple;
                    break;
                case "Đồng ý yêu cầu cập nhật, lấy lại":
                    lblTrangThai.ForeColor = System.Drawing.Color.Blue;
                    break;
                case "Từ chối yêu cầu cập nhật, lấy lại":
                    lblTrangThai.ForeColor = System.Drawing.Color.Red;
                    break;
                default:
                    lblTrangThai.ForeColor = System.Drawing.Color.Green;
                    break;
            }

            lblGhiChu.Text = detail.GhiChu;
            lblMa.Text = detail.DocumentId;
            lblNgayBanHanh.Text = detail.PromulgationDate.ToString("dd/MM/yyy");
            lblNgayNhan.Text = detail.CreateDate.ToString("dd/MM/yyy HH:mm");
            if (detail.DueDate != null)
            {
                lblHanXuLy.Text = detail.DueDate.Value.ToString("dd/MM/yyy");
            }
            else
            {
                lblHanXuLy.Text = "";
            }
            // When no sending organization is found, lblNoiBanHanh keeps its earlier text, and
            // that text also becomes the tree root title.
            var noigui = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(detail.FromOrganId);
            if (noigui != null && noigui.Count() > 0)
                lblNoiBanHanh.Text = noigui.FirstOrDefault().Title;
            lblTrichYeu.Text = detail.Subject;
            lblLoaiCongVan.Text = detail.DocumentTypeName;
            lblSteeringType.Text = LienThong.rfLienThongBo.getTenLoaiChiDao(detail.SteeringType);
            // Urgency is matched on MaLT against OtherPriority. With no match, lblMucKhan is left
            // unchanged.
            var doKhan = db.DM_DoKhans.FirstOrDefault(o => o.MaLT.Equals(detail.OtherPriority));
            if (doKhan != null)
                lblMucKhan.Text = doKhan.TenDoKhan;

            lblNguoiKy.Text = detail.SignerInfoFullName;
            lblChucDanh.Text = detail.SignerInfoPosition;

            lblDocumentReason.Text = detail.BussinessDocReason;
            //Tệp đính kèm
            var dsFileDK = wsCache.GetWebService().LT_getVBDenFilesByDocId(DocId);

            string DSFileDK = null;
            foreach (var fdk in dsFileDK)
            {
                // Each href is the CucVOffice_URL app setting followed by the file path,
                // attribute-encoded. Every anchor is followed by a comma, so two files give
                // "<a…>x</a>,<a…>y</a>,".
                DSFileDK += "<a href='" + HttpUtility.HtmlAttributeEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + fdk.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(fdk.Name) + "</a>,";
            }
            if (dsFileDK != null)
            {
                lblDinhKem.Text = DSFileDK;
            }
            else
            {
                lblDinhKem.Text = "";
            }
            //cac phan khac
            divThayThe.Visible = false;
            divThuHoi.Visible = false;
            if (detail.BussinessDocType == 3)
            {
                divThayThe.Visible = true;
                rlbChoiceThayThe.Items.Clear();
                if (detail.ReplacementInfoList != null)
                {
                    // ReplacementInfoList holds JSON whose ReplacementInfo entries each become one
                    // list item, with DocumentId as both text and value.
                    var replacementInfo = new JavaScriptSerializer().Deserialize<ReplacementInfoList>(detail.ReplacementInfoList);
                    foreach (var item in replacementInfo.ReplacementInfo)
                    {
                        RadListBoxItem boxItem = new RadListBoxItem(item.DocumentId, item.DocumentId);
                        rlbChoiceThayThe.Items.Add(boxItem);
                    }
                }
            }
            if (detail.BussinessDocType == 1)
            {
                divThuHoi.Visible = true;
                rlbThuHoi.Items.Clear();
                if (detail.ResponseFor != null)
                {
                    // ResponseFor is a JSON array. The FindItemByValue check keeps one item per
                    // DocumentId, so the ids A, B, A show as A and B.
                    var responseFor = new JavaScriptSerializer().Deserialize<List<ResponseFor>>(detail.ResponseFor);
                    foreach (var item in responseFor)
                    {
                        if (rlbThuHoi.FindItemByValue(item.DocumentId) == null)//đưa vào cho ĐƯợc ko trùng
                        {
                            RadListBoxItem boxItem = new RadListBoxItem(item.DocumentId, item.DocumentId);
                            rlbThuHoi.Items.Add(boxItem);
                        }
                    }
                }
            }
            rcbPaper.Checked = Convert.ToBoolean(detail.Paper);
            // lblNoiBanHanh.Text is read after it was set above, so the tree root carries the
            // sender name.
            loadTreeView(detail.ToList, lblNoiBanHanh.Text);
            bindNhatKy(detail.vbdLog);
        }
        /// <summary>
        /// Load Nhật Ký Ván Bản:
        /// </summary>
        /// <param name="vbdLog"></param>
        private void bindNhatKy(string vbdLog)
        {
            try
            {
                if (vbdLog != null)
                {
                    XmlDocument _XmlParamNode = new XmlDocument();
                    // With XmlResolver set to null, LoadXml does not fetch external DTDs or
                    // entities referenced by the log text.
                    _XmlParamNode.XmlResolver = null;
                    _XmlParamNode.LoadXml(vbdLog);
                    // Only Logs elements directly under the DocumentElement root are read. Each
                    // one needs STT, ID, User, UserName, Time, Title, Body, ATT and NhomXuLy
                    // children, and Time must parse as a date. Otherwise the exception leaves this
                    // method through the rethrow.
                    var logs = _XmlParamNode.SelectNodes("/DocumentElement/Logs");
                    List<clsNhatKy> lstlog = new List<clsNhatKy>();
                    foreach (XmlNode childrenNode1 in logs)
                    {
                        clsNhatKy nk = new clsNhatKy();
                        nk.STT = childrenNode1["STT"].InnerText;
                        nk.ID = childrenNode1["ID"].InnerText;
                        nk.User = childrenNode1["User"].InnerText;
                        nk.UserName = childrenNode1["UserName"].InnerText;
                        nk.Time = Convert.ToDateTime(childrenNode1["Time"].InnerText);
                        nk.Title = childrenNode1["Title"].InnerText;
                        nk.Body = childrenNode1["Body"].InnerText;
                        //Files đính kèm
                        if (childrenNode1["ATT"].IsEmpty == false)
                        {
                            // "@;#" is removed before ";#", because the other order would turn
                            // "@;#" into a stray "@". The stripped text is written back into the
                            // node and read again below.
                            childrenNode1["ATT"].InnerText = childrenNode1["ATT"].InnerText.Replace("@;#", "");
                            childrenNode1["ATT"].InnerText = childrenNode1["ATT"].InnerText.Replace(";#", "");
                            if (childrenNode1["ATT"].InnerText.Length > 0)
                            {
                                nk.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(childrenNode1["ATT"].InnerText) + "</td></tr>";

                            }
                        }

                        // The group block is built only when NhomXuLy has text. NguoiChuTri is
                        // then read too, and a self-closing NguoiChuTri shows as blank.
                        if (childrenNode1["NhomXuLy"].IsEmpty == false && childrenNode1["NhomXuLy"].InnerText.Length > 0)
                        {
                            nk.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\">" +
                                "<tbody> " +
                                    "<tr>" +
                                    " <td><b>Thông tin nhóm xử lý văn bản </b></td>" +
                                    "</tr>" +
                                        "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(childrenNode1["NhomXuLy"].InnerText) + "</td>" +
                                    " </tr>" +
                                    "<tr><td><b>Người chủ trì:</b>" + (childrenNode1["NguoiChuTri"].IsEmpty == false ? HttpUtility.HtmlEncode(childrenNode1["NguoiChuTri"].InnerText) : "") + "</td>" +
                                    " </tr>" +
                                " </tbody>" +
                            " </table>";
                        }

                        lstlog.Add(nk);
                    }
                    // When no Logs nodes exist, the list view's data source is left as it was.
                    if (lstlog.Count() > 0)
                        rlvNhatKy.DataSource = lstlog;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void loadTreeView(string toLst, string NoiGui)
        {
            // Both null and empty string go to the else branch, which still binds an empty list,
            // so the tree is cleared.
            if (toLst != null && toLst != "")
            {
                var dataTo = new JavaScriptSerializer().Deserialize<List<To>>(toLst);
                List<clsLuongXuLy> lstdv = new List<clsLuongXuLy>();
                clsLuongXuLy noigui = new clsLuongXuLy();
                // The sender is the single root, with id "root". Each recipient below is given
                // that id as ParentNode, so the tree is always two levels deep.
                noigui.NodeID = "root";
                noigui.ParentNode = null;
                noigui.RoleID = noigui.Roles = "Nơi gửi";
                noigui.Title = NoiGui + "(Nơi gửi)";
                lstdv.Add(noigui);
                foreach (var item in dataTo)
                {
                    clsLuongXuLy Organization = new clsLuongXuLy();
                    Organization.ParentNode = noigui.NodeID;
                    Organization.NodeID = item.OrganId;
                    Organization.Title = HttpUtility.HtmlEncode(item.OrganName);
                    // The contact line is added only when phone or email has more than one
                    // character. For example, phone "123" with no email gives "Điện thoại: 123, ",
                    // keeping the trailing comma.
                    if ((item.Telephone != null && item.Telephone.Length > 1) || (item.Email != null && item.Email.Length > 1))
                    {
                        Organization.Title += "<br /><i>";

                        if (item.Telephone != null && item.Telephone.Length > 1)
                            Organization.Title += "Điện thoại: " + HttpUtility.HtmlEncode(item.Telephone) + ", ";
                        if (item.Email != null && item.Email.Length > 1) Organization.Title += "Email: " + HttpUtility.HtmlEncode(item.Email);

                        Organization.Title += "</i>";
                    }
                    lstdv.Add(Organization);
                }
                rtvDonViNhan.DataSource = lstdv;

            }
            else
            {
                rtvDonViNhan.DataSource = new List<clsLuongXuLy>();
            }
            rtvDonViNhan.DataBind();
            // All nodes are expanded after binding, so recipients show without clicking.
            rtvDonViNhan.ExpandAllNodes();
        }

        protected void rtvDonViNhan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            var data = ((clsLuongXuLy)e.Node.DataItem);
            // The root is recognised by its NodeID containing "root". Every other node gets the
            // phoihop1 icon.
            if (data.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
                return;
            }
            else
            {
                e.Node.ImageUrl = "/images/Tree/phoihop1.png";


            }
        }
    }
}
