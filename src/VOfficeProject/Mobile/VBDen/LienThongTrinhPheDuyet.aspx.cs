/*
 * Shows an incoming record's number, summary and type, lets the user pick an approver from a
 * combo, and submits the record for approval. On first load it fills the approver list, preselects
 * the current NguoiChuTri and builds a default three-node processing flow (root, current user as
 * sender, chosen approver). That flow is bound to the tree and kept in Session under a key made
 * from a random per-page id held in ViewState. Every combo change rebuilds the flow and the
 * Session entry. Submit reads the flow back, updates the record's handler fields, log, comment
 * list and flow XML, and saves them in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Security;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Telerik.Web.UI;
using System.Xml;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongTrinhPheDuyet : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load and used by loadDetail and loadTreeView; hlSubmit_Click opens its
        /// own local context instead.
        /// </summary>
        private DataClassesDataContext db;
        public static string folderPath = "VanBanDennqtfile";
        /// <summary>
        /// Field initializers run for each new page instance, so the year and month parts that
        /// Page_Load appends never pile up across requests.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Builds the folder path in two steps, so for year Y and month M des ends as
            // ...\Uploads\VanBanDennqtfile\Y\M.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The month is not zero-padded, so month 3 gives "/Uploads/VanBanDennqtfile/Y/3/",
            // matching the folder name created above.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // Set only on the first load and carried in ViewState across postbacks. Two open
                // copies of the page each get their own Session key for the flow list.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                loadDetail();
            }
        }
        private void loadDetail()
        {
            List<clsUsers> lstUser = new List<clsUsers>();
            // Approvers are DanhBa rows whose PhongBan contains that fixed entry, ordered by
            // ThuTu; each becomes a combo item valued by MaDanhBa.
            foreach (DanhBa item in db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu))
            {
                clsUsers ut = new clsUsers();
                ut.UserName = item.MaDanhBa;
                ut.TenTaiKhoan = item.HoVaTen;
                string mChucVu = "-";
                // ChucVu is a ';'-separated list of "id#..." entries, and the part before '#' is
                // looked up in DM_ChucVus. For example, "3#a;5#b;" turns "-" into "-X,Y,", where X
                // and Y are the two MaChucVu values.
                string[] mChuVu = item.ChucVu.Split(';');
                foreach (string cv in mChuVu)
                {
                    // Skips the empty piece left by a trailing ';' and the single empty piece from
                    // an empty ChucVu.
                    if (cv != null && cv != "")
                    {
                        string[] mChuVu1 = cv.Split('#');
                        mChucVu += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu1[0])).MaChucVu + ",";
                    }
                }
                // Drops the trailing comma. If no codes were added, "-" becomes "" and the name
                // gets no suffix.
                mChucVu = mChucVu.Substring(0, mChucVu.Length - 1);
                ut.TenTaiKhoan += mChucVu;
                lstUser.Add(ut);
            }
            rcbLD.DataSource = lstUser;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
            // A missing Id converts to 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            //chọn nguoi chu tri
            if (detail.NguoiChuTri != null)
            {
                // Preselects the stored NguoiChuTri before the flow is built, because loadTreeView
                // reads SelectedValue and SelectedItem. If that account is not in the list, the
                // combo keeps its default selection.
                RadComboBoxItem rcbi_ChuTri = rcbLD.FindItemByValue(detail.NguoiChuTri);
                if (rcbi_ChuTri != null)
                {
                    rcbi_ChuTri.Selected = true;
                }
            }
            //tải luồng xử lý
            loadTreeView(null);
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblPhanLoai.Text = lvb.TenLoaiVanBan;
            }
        }
        /// <summary>
        /// With XML it rebuilds the flow from serialized TableLuongXuLyVBDen elements; with null it
        /// builds the default three-node flow from the current user and the selected approver.
        /// Either way the list is bound, expanded and written to Session.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xmlString);
                // NodeID and Title are read from every element; ParentNode, RoleID and Roles stay
                // null when their element is empty.
                XmlNodeList xnl = document.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                foreach (XmlNode node in xnl)
                {
                    clsLuongXuLy lxl = new clsLuongXuLy();
                    lxl.NodeID = node["NodeID"].InnerText;
                    lxl.Title = node["Title"].InnerText;
                    if (!node["ParentNode"].IsEmpty)
                    {
                        lxl.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (!node["RoleID"].IsEmpty)
                    {
                        lxl.RoleID = node["RoleID"].InnerText;
                    }
                    if (!node["Roles"].IsEmpty)
                    {
                        lxl.Roles = node["Roles"].InnerText;
                    }
                    if (!node["DaDoc"].IsEmpty)
                    {
                        lxl.DaDoc = node["DaDoc"].InnerText;
                        // DaDoc, DaChoYKien, TrangThai and CongViec also become child nodes whose
                        // id is the parent id plus the field name. For example, ";abc;" with DaDoc
                        // gives the child ";abc;DaDoc" shown under it.
                        clsLuongXuLy nlxl = newItem(lxl.NodeID + "DaDoc", lxl.DaDoc, lxl.NodeID);
                        lstLuongXuLy.Add(nlxl);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        lxl.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy nlxl = newItem(lxl.NodeID + "DaChoYKien", lxl.DaChoYKien, lxl.NodeID);
                        lstLuongXuLy.Add(nlxl);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        lxl.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy nlxl = newItem(lxl.NodeID + "TrangThai", lxl.TrangThai, lxl.NodeID);
                        lstLuongXuLy.Add(nlxl);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        lxl.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy nlxl = newItem(lxl.NodeID + "CongViec", lxl.CongViec, lxl.NodeID);
                        lstLuongXuLy.Add(nlxl);
                    }
                    lstLuongXuLy.Add(lxl);
                }
            }
            else
            {
                clsLuongXuLy lxl1 = new clsLuongXuLy();
                // Node ids are wrapped in ';'. hlSubmit_Click strips them to get plain account
                // names.
                lxl1.NodeID = ";root;";
                lxl1.Title = "Luồng xử lý";
                lstLuongXuLy.Add(lxl1);
                clsLuongXuLy lxl2 = new clsLuongXuLy();
                // The sender node's id is the login name. rtvLuongXuLy_NodeDataBound matches this
                // exact form to expand the user's branch.
                lxl2.NodeID = ";" + User.Identity.Name + ";";
                lxl2.ParentNode = ";root;";
                User u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                lxl2.Title = u.Name + "(Người gửi)";
                // In this default flow DaChoYKien is stored on the node only and produces no child
                // node, unlike the XML branch.
                lxl2.DaChoYKien = "Trình duyệt lãnh đạo " + rcbLD.SelectedValue + " " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                lxl2.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                lstLuongXuLy.Add(lxl2);
                clsLuongXuLy lxl3 = new clsLuongXuLy();
                lxl3.NodeID = ";" + rcbLD.SelectedValue + ";";
                lxl3.ParentNode = ";" + User.Identity.Name + ";";
                // ";ct;" is the role hlSubmit_Click uses to set NguoiChuTri, and the one
                // NodeDataBound draws with chutri.png.
                lxl3.RoleID = ";ct;";
                lxl3.Roles = ";Phê duyệt;";
                lxl3.Title = rcbLD.SelectedItem.Text + "(Phê duyệt)";
                lstLuongXuLy.Add(lxl3);
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // Overwritten on every rebuild, so submit always saves the flow for the approver
            // selected at the last rebuild.
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
        }
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy _nlxl = new clsLuongXuLy();
            _nlxl.NodeID = NodeID;
            _nlxl.Title = Title;
            _nlxl.ParentNode = ParentNode;
            return _nlxl;
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // The record is loaded and saved through this local context only.
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Built by the last loadTreeView call for this page id. Changing the combo rebuilds it
            // through rcbLD_SelectedIndexChanged.
            List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            //create log tiếp nhân
            clsNhatKy nk = new clsNhatKy();
            foreach (clsLuongXuLy lxl in lstLuongXuLy)
            {
                // An exact ";ct;" role sets NguoiChuTri and any role containing ";cd;" sets
                // NguoiPhuTrach, both with ';' removed. A later match overwrites an earlier one.
                // The default flow has only ";ct;", so NguoiPhuTrach is left as it was.
                if (lxl.RoleID != null)
                {
                    if (lxl.RoleID == ";ct;")//chủ trì
                    {
                        vbd.NguoiChuTri = lxl.NodeID.Replace(";", "");
                    }
                    if (lxl.RoleID.Contains(";cd;"))//phụ trách
                    {
                        vbd.NguoiPhuTrach = lxl.NodeID.Replace(";", "");
                    }
                }
            }
            // The next-handler group is the selected account plus ';'. DanhSachNguoiChuaXuLy
            // copies it, and NhomXem is replaced by the current user alone.
            vbd.NhomXuLyTiep = rcbLD.SelectedItem.Value + ";";
            nk.NhomXuLy = rcbLD.SelectedItem.Text;
            //lãnh đạo ký duyệt
            vbd.NguoiPheDuyet = rcbLD.SelectedItem.Value;
            vbd.NhomXem = User.Identity.Name + ";";
            vbd.DanhSachNguoiChuaXuLy = vbd.NhomXuLyTiep;
            //end create log tiep nhan
            var logdi = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
            nk.STT = (logdi.Count() + 1).ToString();
            nk.ID = Guid.NewGuid().ToString();
            nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            nk.UserName = User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Title = "Trình duyệt";
            nk.Body = "Trình duyệt lãnh đạo " + rcbLD.SelectedItem.Text + "(Phê duyệt)";
            logdi.Add(nk);

            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(logdi);

            //create log comments
            List<clsYKienXuLy> ykxlList = new List<clsYKienXuLy>();
            // YKienXuLy is overwritten with a list holding only this entry, numbered "1", rather
            // than appended to.
            clsYKienXuLy ykxl = new clsYKienXuLy();
            ykxl.STT = "1";
            ykxl.Id = Guid.NewGuid().ToString();
            ykxl.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            ykxl.UserName = User.Identity.Name;
            ykxl.Time = DateTime.Now;
            ykxl.Title = "Trình duyệt";
            ykxl.Body = "Trình duyệt lãnh đạo " + rcbLD.SelectedItem.Text + "(Phê duyệt)";
            ykxl.ATT = nk.ATT;
            ykxlList.Add(ykxl);
            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykxlList);
            //end create log comment

            vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLy);

            // Status, flow, log and handler fields are all committed together by the single
            // SubmitChanges below.
            vbd.TrangThai = 7;


            db.SubmitChanges();
            // Only reached after a successful save; this Redirect overload ends the response.
            Response.Redirect("/Mobile/VBDen/Default.aspx");
        }
        /// <summary>
        /// Runs once per bound node. It picks the icon by RoleID, then overrides it for root nodes,
        /// colours nodes whose title contains "Ý kiến:", uses TrangThai as the tooltip, and expands
        /// the path to the current user's node.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy lxl = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            //============================================//
            ///hiển thị icon node roleid khác nhau       ///
            ///khi người xử lý thay đổi roleid            ///
            //============================================//
            switch (lxl.RoleID)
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
            }
            //=========================================//
            ///hiển thị icon node root khác nhau       ///
            //=========================================//
            if (lxl.NodeID.Contains("root"))
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            //=========================================//
            ///hiển thị text cho node comment          ///
            //=========================================//
            if (lxl.Title.Contains("Ý kiến:"))
                e.Node.CssClass = "orange";
            //=========================================//
            ///hiển thị tooltip node roleid khác nhau  ///
            //=========================================//
            e.Node.ToolTip = lxl.TrangThai;
            //=========================================//
            ///expand treeview của người xử lý luồng   ///
            //=========================================//
            if (lxl.NodeID == ";" + User.Identity.Name + ";")
                expandNodeByUser(e.Node);
        }
        /// <summary>
        /// Walks up through the parents, expanding each, until it reaches the top level (Level 0).
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
                expandNodeByUser(rtn.ParentNode);
        }
        /// <summary>
        /// Discards the current flow and builds the default one again for the new approver.
        /// </summary>
        protected void rcbLD_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            loadTreeView(null);
        }

        /// <summary>
        /// Goes back to the page stored in Session when it is a site-relative path, otherwise to
        /// the list page. Redirect(false) plus CompleteRequest ends the request without a thread
        /// abort.
        /// </summary>
        private void RedirectPrePage()
        {
            const string defaultUrl = "/Mobile/VBDen/Default.aspx";

            string previousPage = Session["PreviousPage"] as string;

            // Chỉ cho phép quay về đường dẫn nội bộ (bắt đầu bằng "/" nhưng không phải "//")
            if (!string.IsNullOrWhiteSpace(previousPage) && previousPage.StartsWith("/") && !previousPage.StartsWith("//"))
            {
                Response.Redirect(previousPage, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }

            Response.Redirect(defaultUrl, false);
            Context.ApplicationInstance.CompleteRequest();

        }

        /// <summary>
        /// Closing saves nothing and only leaves the page.
        /// </summary>
        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
    }
}
