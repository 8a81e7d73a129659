/*
 * Shows one incoming inter-agency document on a mobile page, using a cached web service for all
 * its data. On first load bindData fetches the document, its issuing agency and its file list, and
 * fills the labels. It then passes the recipient JSON to loadTreeView, which builds a one-level
 * tree under a sender root. It passes the log XML to bindNhatKy, which turns each log entry into a
 * list row. The back button returns to a session-stored local path, and the other button forwards
 * the same DocId to a follow-up page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;
using System.Configuration;
using Telerik.Web.UI;
using EdXML102;
using System.Data.Linq;
using System.Xml;

using System.Web.Script.Serialization;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongDetail : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Runs on every request, postbacks included, and keeps the full current URL in a
            // cookie for one day.
            Response.Cookies["pagex"].Value = HttpContext.Current.Request.Url.AbsoluteUri;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);
            if (!IsPostBack)
            {
                // The random id lives in ViewState, so it survives postbacks. It suffixes the
                // session key, giving each open page instance its own LuongXuLy slot, which is
                // reset here.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                bindData();
            }
        }

        void bindData()
        {
            string DocId = Request.QueryString["DocId"];
            wsCuc.tblLienThongVBDen vb = wsCache.GetWebService().LT_getVBDenDetail(DocId);
            lblSoVanBanGoc.Text = vb.Code;
            lblNgayBanHanh.Text = Convert.ToDateTime(vb.PromulgationDate).ToString("dd/MM/yyyy");
            lblNgayNhan.Text = Convert.ToDateTime(vb.CreateDate).ToString("dd/MM/yyyy");

            // Only the first matching agency's Title is used; if the lookup returns nothing, the
            // label keeps its markup default.
            wsCuc.tblAgency[] list = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(vb.FromOrganId);
            if (list != null && list.Count() > 0)
            {
                lblNoiBanHanh.Text = list.FirstOrDefault().Title;
            }

            if (vb.Subject != null && vb.Subject != "")
            {
                lblTrichYeu.Text = vb.Subject;
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            lblLoaiCongVan.Text = vb.DocumentTypeName;

            // Starts as null because C# concatenation treats null as empty. If the service returns
            // an empty array, no link is added, files stays null and the label ends up empty
            // rather than "n/a".
            String files = null;
            wsCuc.tblLienThongVBDenfile[] arrFiles = wsCache.GetWebService().LT_getVBDenFilesByDocId(DocId);

            foreach (wsCuc.tblLienThongVBDenfile item in arrFiles ?? new wsCuc.tblLienThongVBDenfile[0])
            {
                // Each link is followed by a comma, so two files give "<a…>A</a>,<a…>B</a>," with
                // a trailing comma. The href is the CucVOffice_URL setting joined with the file's
                // Path.
                files += "<a href='" + HttpUtility.HtmlAttributeEncode(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + item.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(item.Name) + "</a>,";
            }
            if (arrFiles != null)
            {
                lblDinhKem.Text = files;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }
            // The sender title is read back from the label, so it is whatever text the label
            // holds, including its markup default if no agency was found.
            loadTreeView(vb.ToList, lblNoiBanHanh.Text);
            bindNhatKy(vb.vbdLog);
        }

        /// <summary>
        /// Reads child elements by name without null checks, so a Logs element missing STT, ID,
        /// User, UserName, Time, Title, Body, ATT or NhomXuLy throws, and the exception is
        /// rethrown.
        /// </summary>
        private void bindNhatKy(String vbdLog)
        {
            try
            {
                if (vbdLog != null)
                {
                    XmlDocument docLuong = new XmlDocument();
                    docLuong.LoadXml(vbdLog);
                    System.Xml.XmlNodeList nodes = docLuong.SelectNodes("/DocumentElement/Logs");
                    List<clsNhatKy> list = new List<clsNhatKy>();
                    foreach (XmlNode itemnode in nodes)
                    {
                        clsNhatKy item = new clsNhatKy();
                        item.STT = itemnode["STT"].InnerText;
                        item.ID = itemnode["ID"].InnerText;
                        item.User = itemnode["User"].InnerText;
                        item.UserName = itemnode["UserName"].InnerText;
                        item.Time = Convert.ToDateTime(itemnode["Time"].InnerText);
                        item.Title = itemnode["Title"].InnerText;
                        item.Body = itemnode["Body"].InnerText;
                        if (!itemnode["ATT"].IsEmpty)
                        {
                            // Strips "@;#" before ";#". Done in the other order, "a@;#b;#" would
                            // leave "a@b" instead of "ab".
                            itemnode["ATT"].InnerText = itemnode["ATT"].InnerText.Replace("@;#", "");
                            itemnode["ATT"].InnerText = itemnode["ATT"].InnerText.Replace(";#", "");
                            if (itemnode["ATT"].InnerText.Length > 0)
                            {
                                item.ATT = "<tr><td><b>Tệp đính kèm</b>:" + itemnode["ATT"].InnerText + "</td></tr>";
                            }
                        }
                        // The group table is built only when NhomXuLy has text; an empty
                        // NguoiChuTri element leaves the chair field blank.
                        if (!itemnode["NhomXuLy"].IsEmpty && itemnode["NhomXuLy"].InnerText.Length > 0)
                        {
                            item.NhomXuLy = "<table  style=\"background-color: navajowhite; width: 100%\"><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(itemnode["NhomXuLy"].InnerText) + "</td> </tr><tr><td><b>Người chủ trì:</b>" + HttpUtility.HtmlEncode(!itemnode["NguoiChuTri"].IsEmpty ? itemnode["NguoiChuTri"].InnerText : "") + "</td> </tr> </tbody> </table>";
                        }

                        list.Add(item);
                    }
                    // The list view gets a source only when at least one entry was parsed.
                    if (list.Count() > 0)
                        rlvNhatKy.DataSource = list;
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// toLst is a JSON array of recipients. Each recipient becomes a child of a single "root"
        /// node titled with the sender, so the tree is always one level deep. A null or empty toLst
        /// still binds an empty list, clearing the tree.
        /// </summary>
        private void loadTreeView(string toLst, String NoiGui)
        {
            if (toLst != null && toLst != "")
            {
                List<EdXML102.Header.To> lstNodes = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(toLst);
                List<clsLuongXuLy> tlist = new List<clsLuongXuLy>();

                clsLuongXuLy nItem = new clsLuongXuLy();
                nItem.NodeID = "root";
                nItem.ParentNode = null;
                nItem.RoleID = nItem.Roles = "Nơi gửi";
                nItem.Title = NoiGui + "(Nơi gửi)";
                tlist.Add(nItem);
                foreach (EdXML102.Header.To item in lstNodes)
                {
                    clsLuongXuLy donViNode = new clsLuongXuLy();
                    donViNode.ParentNode = nItem.NodeID;
                    donViNode.NodeID = item.OrganId;
                    donViNode.Title = item.OrganName;
                    // A contact line is added only when the phone or email is longer than one
                    // character. For example, phone "0241" with no email gives "Name<br /><i>Điện
                    // thoại: 0241, </i>".
                    if ((item.Telephone != null && item.Telephone.Length > 1) || (item.Email != null && item.Email.Length > 1))
                    {
                        donViNode.Title += "<br /><i>";
                        if (item.Telephone != null && item.Telephone.Length > 1)
                        {
                            donViNode.Title += "Điện thoại: " + item.Telephone + ", ";
                        }
                        if (item.Email != null && item.Email.Length > 1)
                        {
                            donViNode.Title += "Email: " + item.Email;
                        }
                        donViNode.Title += "</i>";
                    }

                    tlist.Add(donViNode);
                }
                rtvLuongXuLy.DataSource = tlist;
            }
            else
            {
                rtvLuongXuLy.DataSource = new List<clsLuongXuLy>();
            }
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            // Matches by substring, so a recipient whose OrganId contains "root" also gets the
            // root icon.
            if (((clsLuongXuLy)e.Node.DataItem).NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            else
            {
                e.Node.ImageUrl = "/images/Tree/phoihop1.png";
            }
        }

        clsLuongXuLy newItem(String NodeID, String Title, String ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }

        private void RedirectPrePage()
        {
            var prePage = Session["PreviousPage"] as string;
            
            // Accepts only site-relative paths. "//" is rejected because browsers read it as a
            // protocol-relative URL pointing at another host.
            if (!string.IsNullOrWhiteSpace(prePage) && prePage.StartsWith("/") && !prePage.StartsWith("//"))
            {
                // Passing false with CompleteRequest ends the request without the thread abort
                // that Redirect(url) would raise.
                Response.Redirect(prePage, false);
                Context.ApplicationInstance.CompleteRequest();
            }
            else
            {
                Response.Redirect("/Mobile/VBDen/LienThong.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
            }
        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        protected void hlVaoSo_Click(object sender, EventArgs e)
        {
            // This overload ends the response immediately; DocId is forwarded unchanged as the Id
            // parameter.
            Response.Redirect("/Mobile/VBDen/LienThongVaoSo.aspx?Id=" + Request.QueryString["DocId"]);
        }
    }
}
