/*
 * Shows the details of one outgoing linked document, fetched from the cached web service by DocId.
 * The host sets DocId and then calls bindData, because Page_Load only prepares the data context
 * and a per-page id. bindData fills HTML-encoded labels, builds attachment links, and shows the
 * replacement or recall list that fits the business type. It then hands the recipient JSON to
 * loadTreeView and the XML log to bindNhatKy. The per-page id keys a Session entry, so several
 * copies of the page keep separate DocId values.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Xml;
using VOfficeProject.wsCuc;
using System.Web.Script.Serialization;

namespace VOfficeProject.LienThong
{
public partial class wsLienThongDiDetail : System.Web.UI.UserControl
{
    DataClassesDataContext db;
    public string TrangThaiHTML;
    public string DocId
    {
        get { return _DocId; }
        set { _DocId = value; }
    }
    private string _DocId = "";
    /// <summary>
    /// A new data context is made on every request, postbacks included, because bindData reads
    /// urgency names through it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        TrangThaiHTML = "";
        if (!IsPostBack)
        {
            // The random id is made once per page instance and survives postbacks in ViewState. It
            // is the suffix of the Session key written in bindData.
            this.ViewState["_PageID"] = (new System.Random()).Next().ToString();


        }
    }
    /// <summary>
    /// Must run after DocId is set, because every web-service call and the Session entry use it.
    /// Page_Load must run first, as the urgency lookup needs the data context.
    /// </summary>
    public void bindData()
    {
        Session["DocId" + this.ViewState["_PageID"]] = this.DocId;

        lblChucDanh.Text = "";
        lblTrichYeu.Text = "";
        lblSoVanBanGoc.Text = "";
        lblMa.Text = "";
        tblLienThongVBDi detail = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiDetail(DocId);

        lblSoVanBanGoc.Text = HttpUtility.HtmlEncode(detail.CodeNumber + "/" + detail.CodeNotation);


        lblMa.Text = HttpUtility.HtmlEncode(detail.DocumentId);

        lblNgayBanHanh.Text = detail.PromulgationDate.ToString("dd/MM/yyy");

        lblNgayGui.Text = detail.CreateDate.ToString("dd/MM/yyy HH:mm");
        if (detail.DueDate != null)
            lblHanXuLy.Text = ((DateTime)detail.DueDate).ToString("dd/MM/yyy");
        else
            lblHanXuLy.Text = "";


        lblTrichYeu.Text = HttpUtility.HtmlEncode(detail.Subject);

        lblLoaiCongVan.Text = HttpUtility.HtmlEncode(detail.DocumentTypeName);
        lblSteeringType.Text = rfLienThongBo.getTenLoaiChiDao(detail.SteeringType);

        // The urgency label is matched on MaLT, the same code GuiVBDi sends as Priority; if no row
        // matches, lblMucKhan keeps its previous text.
        DM_DoKhan dokhan = db.DM_DoKhans.FirstOrDefault(o => o.MaLT.Equals(detail.OtherPriority));
        if (dokhan != null)
        {
            lblMucKhan.Text = dokhan.TenDoKhan;
        }
        lblNguoiKy.Text = HttpUtility.HtmlEncode(detail.SignerInfoFullName);
        lblChucDanh.Text = HttpUtility.HtmlEncode(detail.SignerInfoPosition);

        lblDocumentReason.Text = HttpUtility.HtmlEncode(detail.BussinessDocReason);




        tblLienThongVBDifile[] arrFile = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiFilesByDocId(DocId);
        string resultfiles = null;
        // A null file array is treated as empty. Each link points at CucVOffice_URL plus the
        // stored path, with the name encoded, and every link, the last included, is followed by a
        // comma.
        foreach (tblLienThongVBDifile row in arrFile ?? new tblLienThongVBDifile[0])
        {
            resultfiles += "<a href='" + HttpUtility.HtmlAttributeEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + row.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(row.Name) + "</a>,";
        }
        if (arrFile != null)
            lblDinhKem.Text = resultfiles;
        else
            lblDinhKem.Text = "";
        // Both panels start hidden, so only the panel for the current business type is shown: 3
        // for replacement and 1 for recall.
        divThayThe.Visible = false;
        divThuHoi.Visible = false;
        if (detail.BussinessDocType == 3)//Văn bản thay thế
        {
            divThayThe.Visible = true;
            rlbChoiceThayThe.Items.Clear();
            if (detail.ReplacementInfoList != null)
            {
                List<EdXML102.Header.ReplacementInfo> ListChoice = new JavaScriptSerializer().Deserialize<EdXML102.Header.ReplacementInfoList>(detail.ReplacementInfoList).ReplacementInfo;
                foreach (EdXML102.Header.ReplacementInfo row in ListChoice)
                {
                    RadListBoxItem newItem = new RadListBoxItem(row.DocumentId, row.DocumentId);
                    rlbChoiceThayThe.Items.Add(newItem);
                }
            }
        }
        if (detail.BussinessDocType == 1)
        {
            divThuHoi.Visible = true;
            rlbThuHoi.Items.Clear();
            if (detail.ResponseFor != null)
            {
                List<EdXML102.Header.ResponseFor> ListChoice = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.ResponseFor>>(detail.ResponseFor);
                foreach (EdXML102.Header.ResponseFor row in ListChoice)
                {
                    // Response targets with a DocumentId already in the list are skipped, so
                    // duplicates appear once; the replacement list above adds every entry.
                    if (rlbThuHoi.FindItemByValue(row.DocumentId) == null)
                    {
                        RadListBoxItem newItem = new RadListBoxItem(row.DocumentId, row.DocumentId);
                        rlbThuHoi.Items.Add(newItem);
                    }
                }
            }
        }
        rcbPaper.Checked = Convert.ToBoolean(detail.Paper);

        loadTreeView(detail.ToList, "");
        bindNhatKy(detail.vbdLog);
    }
    /// <summary>
    /// The tree is a flat list in which each recipient names "root" as ParentNode. Null or empty
    /// JSON binds an empty list, which clears the tree.
    /// </summary>
    private void loadTreeView(string toLst, string NoiGui)
    {
        if (toLst != null && toLst != "")
        {
            List<EdXML102.Header.To> Line = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(toLst);
            List<clsLuongXuLy> listTask = new List<clsLuongXuLy>();
            clsLuongXuLy root = new clsLuongXuLy();
            root.NodeID = "root";
            root.RoleID = root.Roles = "Nơi nhận";
            root.Title = "Nơi nhận";
            root.ParentNode = null;
            listTask.Add(root);
            foreach (var row in Line)
            {
                clsLuongXuLy child = new clsLuongXuLy();
                child.ParentNode = root.NodeID;
                child.NodeID = row.OrganId;
                child.Title = HttpUtility.HtmlEncode(row.OrganName);


                // OrganizationInCharge holds the recipient's processing status text. The known
                // statuses get fixed colours, and any other value is shown in green after HTML
                // encoding.
                switch (row.OrganizationInCharge)
                {
                    case "Khởi tạo":
                        child.Title += "(<font color='Black'><strong>Khởi tạo</strong></font>)<br /><i>";
                        break;
                    case "Từ chối tiếp nhận":
                        child.Title += "(<font color='Red'><strong>Từ chối tiếp nhận)</strong></font>)<br /><i>";
                        break;
                    case "Yêu cầu lấy lại":
                        child.Title += "(<font color='Purple'><strong>Yêu cầu lấy lại</strong></font>)<br /><i>";
                        break;
                    case "Đồng ý yêu cầu cập nhật, lấy lại":
                        child.Title += "(<font color='Blue'><strong>Đồng ý yêu cầu cập nhật, lấy lại</strong></font>)<br /><i>";
                        break;
                    case "Từ chối yêu cầu cập nhật, lấy lại":
                        child.Title += "(<font color='Red'><strong>Từ chối yêu cầu cập nhật, lấy lại</strong></font>)<br /><i>";
                        break;
                    default:
                        child.Title += "(<font color='Green'><strong>" + HttpUtility.HtmlEncode(row.OrganizationInCharge) + "</strong></font>)<br /><i>";
                        break;
                }
                // Email and address are shown only when longer than three characters, so short
                // placeholder values are left out.
                if (row.Email != null && row.Email.Length > 3)
                {
                    child.Title += HttpUtility.HtmlEncode(row.Email) + "<br />";
                }
                if (row.OrganAdd != null && row.OrganAdd.Length > 3)
                {
                    child.Title += HttpUtility.HtmlEncode(row.OrganAdd) + "<br />";
                }
                if (row.Website != null)
                {
                    child.Title += "<font color='red'>" + HttpUtility.HtmlEncode(row.Website) + "</font>";
                }
                // Closes the italic block opened by the status markup, around the email, address
                // and website lines.
                child.Title += "</i>";
               
                
                listTask.Add(child);
            }
            rtvDonViNhan.DataSource = listTask;

        }
        else
        {
            rtvDonViNhan.DataSource = new List<clsLuongXuLy>();
        }

        rtvDonViNhan.DataBind();
        rtvDonViNhan.ExpandAllNodes();
    }

    protected void rtvDonViNhan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        // Any NodeID containing "root" gets the category icon, so this test also matches a
        // recipient whose OrganId contains that text.
        if (((clsLuongXuLy)e.Node.DataItem).NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }
        else
        {
            e.Node.ImageUrl = "/images/Tree/phoihop1.png";
        }
    }
    void bindNhatKy(string log)
    {
        try
        {
            XmlDocument xd = new XmlDocument();
            // A null resolver stops LoadXml from fetching external DTDs or entities named in the
            // log text.
            xd.XmlResolver = null;
            xd.LoadXml(log);
            XmlNodeList xn = xd.SelectNodes("/DocumentElement/Logs");
            List<clsNhatKy> lst = new List<clsNhatKy>();

            foreach (XmlNode node in xn)
            {
                clsNhatKy ob = new clsNhatKy();
                // Each Logs element must contain every child read here. A missing child or an
                // unparsable Time throws into the catch, and then no log entries are bound at all.
                ob.STT = node["STT"].InnerText;
                ob.ID = node["ID"].InnerText;
                ob.User = node["User"].InnerText;
                ob.UserName = node["UserName"].InnerText;
                ob.Time = Convert.ToDateTime(node["Time"].InnerText);
                ob.Title = node["Title"].InnerText;
                ob.Body = node["Body"].InnerText;
                if (!node["ATT"].IsEmpty)
                {
                    // "@;#" is stripped before ";#", because removing ";#" first would leave a
                    // stray "@". For example, "a.pdf@;#" becomes "a.pdf".
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace("@;#", "");
                    node["ATT"].InnerText = node["ATT"].InnerText.Replace(";#", "");
                    if (node["ATT"].InnerText.Length > 0)
                        ob.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(node["ATT"].InnerText)+"</td></tr>";

                }
                // The handling-group table is built only when NhomXuLy has text; the chair line is
                // left blank when NguoiChuTri is empty.
                if (!node["NhomXuLy"].IsEmpty && node["NhomXuLy"].InnerText.Length>0)
                {
                    ob.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr>" +
                        "<tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(node["NhomXuLy"].InnerText) + "</td> </tr>" +
                        "<tr><td><b>Người chủ trì:</b>" + (!node["NguoiChuTri"].IsEmpty ? HttpUtility.HtmlEncode(node["NguoiChuTri"].InnerText) : "") + "</td> </tr> </tbody> </table>";
                }
                lst.Add(ob);
            }
            // The list view's source is replaced only when at least one entry was read, so an
            // empty log leaves the previous source in place.
            if (lst.Count() > 0)
                rlvNhatKy.DataSource = lst;
        }
        catch (Exception ex)
        {

        }

    }

}
}
