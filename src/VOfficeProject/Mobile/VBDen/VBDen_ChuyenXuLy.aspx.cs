/*
 * Lets a mobile user forward an incoming document to other staff and, optionally, digitally sign
 * one of its PDF attachments through a remote signing web service. On the first load, Page_Load
 * makes a random page ID and keeps it in ViewState. That ID keys three Session entries: the
 * pending routing list, the current user's routing node and the staff tree source. Page_Load then
 * binds the staff tree and the PDF combo. Tree check events pass nodes through getSelectedCB and
 * checkNode, which add or remove role-tagged clsLuongXuLy entries in that pending list.
 * hlSubmit_Click merges the list into the document's stored routing XML, updates the status lists,
 * log and opinions, then saves and redirects. btnKySo_Click turns preview coordinates into page
 * coordinates and writes a "_signed" copy of the chosen PDF.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDen_ChuyenXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Data context created in Page_Load on every request; every handler below queries through
        /// it.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Physical upload folder under the site root. folderPath is static, so it is set before
        /// this instance initializer runs. Page_Load then appends the year and month subfolders.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";

        /// <summary>
        /// URL counterpart of des. Page_Load appends "/&lt;year&gt;/&lt;month&gt;/", and the month
        /// is not zero-padded, so May gives "/5/".
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanDennqtfile";
        /// <summary>
        /// Virtual path of the PDF currently chosen in rcbFilesLst. It is set on first load, on
        /// combo change and after signing, and is empty when "Không ký" is chosen.
        /// </summary>
        public string url = "";
        public string FileUploadHandler = "";

        public string AuthWS = "";
        public string SignerInfo = "";
        public string FileName = "";
        public string DocNumber = "";
        public string IssuedDate = "";
        public string urlx = "";
        /// <summary>
        /// Signature image path from the user's signing settings, set in Page_Load and cleared
        /// after a successful signing.
        /// </summary>
        public string sigImageurl = "";
        /// <summary>
        /// Ratio between preview coordinates and page coordinates. btnKySo_Click divides by it, so
        /// a preview value of 120 becomes 200.
        /// </summary>
        double scale;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        
            scale = 0.6;


            // Runs on every request, postbacks included. Page fields are fresh each time, so the
            // year and month suffixes are appended only once per request.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += @"\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }




            resultPath += "/" + DateTime.Now.Year + '/' + DateTime.Now.Month+"/"; 
            if (!IsPostBack)
            {
                // The random ID keys the Session entries, so two open copies of this page keep
                // separate lists. ViewState carries the ID across postbacks.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Starts the pending list of people to forward to; the tree check handlers fill
                // it.
                Session["LuongXuLy" + ViewState["_PageID"]] = new List<clsLuongXuLy>();
                // Default role for newly checked people is "Phối hợp".
                rdPH.Checked = true;
                // loadDetail redirects away when the user has no node in the document's routing.
                // The redirect does not end execution, so the lines below still run.
                loadDetail();

                bindrcbFilesLst();


                // After binding, the selection is the first PDF, or the "Không ký" item with value
                // 0 when there is none. Id 0 matches no row, so url stays empty.
                VanBanDennqtfile row = db.VanBanDennqtfiles.Where(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue))).FirstOrDefault();

                if (row != null)
                {
                    url = row.Path;
                }

            }
            // Without a signing configuration for the account, the page shows a notice and
            // sigImageurl stays empty.
            tblSignFilePDFModel xml = db.tblSignFilePDFModels.Where(o => o.MaDanhBa.Equals(User.Identity.Name)).FirstOrDefault();
            if (xml == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số.";
                lblStatus.Visible = true;
                return;
            }
            sigImageurl = xml.ImagePathKyDuyet;

        }
        /// <summary>
        /// Lists the attachments of the document given by the query Id whose names end in ".pdf".
        /// It then appends "Không ký" with value "0", which the signing and selection handlers
        /// treat as no file, and resets the signature position to 0,0.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            var lstFile = db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = lstFile;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }
        /// <summary>
        /// Accepts the stored previous page only as a local path: it must start with "/" but not
        /// "//", so protocol-relative URLs go to the default list instead. Redirect(..., false)
        /// plus CompleteRequest ends the request without a thread abort, so callers return
        /// themselves.
        /// </summary>
        private void RedirectPrePage()
        {
            string prePage = Session["PreviousPage"] as string;
            if (!string.IsNullOrWhiteSpace(prePage) &&
                prePage.StartsWith("/") &&
                !prePage.StartsWith("//"))
            {
                Response.Redirect(prePage, false);
                this.Context.ApplicationInstance.CompleteRequest();
            }
            else
            {
                Response.Redirect("/Mobile/VBDen/Default.aspx", false);
                this.Context.ApplicationInstance.CompleteRequest();
            }
        }
        /// <summary>
        /// Builds the staff tree and fills the header labels from the document named by the query
        /// Id. It also finds the current user's routing node, whose NodeID is either the bare
        /// account or ";account;". That node is kept in Session as the parent for every entry added
        /// on this page.
        /// </summary>
        private void loadDetail()
        {

            bindCanBoTree();

            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            VanBanDen_garlero detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();

            clsLuongXuLy currentNode = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";")).FirstOrDefault();
            if (currentNode != null)
            {
                Session["ParentNode" + ViewState["_PageID"]] = currentNode;
            }
            else
            {
                RedirectPrePage();
                return;
            }

            lblSoVanBanGoc.Text = detail.SoGhiSo;

            if (detail.TrichYeu != null)
                lblTrichYeu.Text = detail.TrichYeu;

            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.Where(o => o.Id == detail.LoaiVanBanId).FirstOrDefault();
            if (loaivanban != null)
            {
                lblPhanLoai.Text = loaivanban.TenLoaiVanBan;
            }

            // The tab strip appears only when the document is in state 7 and the current user is
            // its approver. The status text then reports whether it is unsigned (SignStatus null)
            // or already approved-signed (2, set by btnKySo_Click).
            RadTabStrip1.Visible = false;
            if (detail.TrangThai == 7 && detail.NguoiPheDuyet == User.Identity.Name)
            {
                RadTabStrip1.Visible = true;

                if(detail.SignStatus == null)
                {
                    lblStatus.Text = "Văn bản chưa ký số công văn bản đến";
                    lblStatus.Visible = true;
                }
                else
                {
                    if( Convert.ToInt32(detail.SignStatus) == 2)
                    {
                        lblStatus.Text = "Văn bản đã ký số phê duyệt";
                        lblStatus.Visible = true;
                    }
                }
            }

                // A stored IsDang of true selects "1". rbIsDang_SelectedIndexChanged rebuilds the
                // tree from that value.
                if (detail.IsDang != null)
            {
                if (detail.IsDang.Value == true)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }

        }


        /// <summary>
        /// Builds one flat node list: departments first, then users under them. The RadTreeView
        /// turns it into a hierarchy through NodeID and ParentNode. Department NodeIDs are numeric
        /// Ids and user NodeIDs are account names, so both share one ID space.
        /// </summary>
        private void bindCanBoTree()
        {


            var lstUser = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);

            Boolean isDang = rbIsDang.SelectedValue == "1" ? true : false;
            // With "1" chosen, only departments flagged IsDang are listed. Otherwise departments
            // with IsDang null or false are listed.
            var lstPhongBan = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu).ToList();

            List<clsCanBoXuLyTreeNode> lstSource = new List<clsCanBoXuLyTreeNode>();
            var lstPBId = new HashSet<int>(lstPhongBan.Select(o => o.Id));
            var lstNodePB = new List<clsCanBoXuLyTreeNode>();
            foreach (DM_PhongBan d in lstPhongBan)
            {

                clsCanBoXuLyTreeNode detail = new clsCanBoXuLyTreeNode();
                detail.NodeID = d.Id.ToString();
                detail.NodeTitle = d.TenPhongBan;
                detail.LienHe = d.TenNguoiLienHe;
                detail.IsPhongBan = true;

                // A parent is linked only when it passed the same filter. A department whose
                // parent was filtered out becomes a root node.
                if (d.ParentID != null && lstPBId.Contains(d.ParentID.Value))
                {

                    detail.ParentNode = d.ParentID.ToString();

                }
                lstSource.Add(detail);
            }

            var lstChucVu = db.DM_ChucVus;
            foreach (clsCanBoXuLyTreeNode cb in lstSource)
            {
                foreach (DanhBa du in lstUser)
                {

                    // Users are matched to departments by title inside their PhongBan string.
                    // "…#Phòng A;" places the user under the department titled "Phòng A", and
                    // under every department whose title appears in that form.
                    if (du.PhongBan != null && du.PhongBan.Contains('#' + cb.NodeTitle + ';'))
                    {
                        clsCanBoXuLyTreeNode detail = new clsCanBoXuLyTreeNode();
                        detail.NodeID = du.MaDanhBa;
                        detail.NodeTitle = du.HoVaTen;


                        if (du.ChucVu != null)
                        {
                            // Takes the first ';' segment of ChucVu and parses its part before '#'
                            // as a position Id. "12#x;" looks up position 12 and appends its
                            // MaChucVu to the name.
                            string[] arrCV = du.ChucVu.Split(';');
                            if (arrCV[0].Count() > 0)
                            {
                                string[] arrCV1 = arrCV[0].Split('#');
                                detail.NodeTitle += " - " + lstChucVu.Where(o => o.Id == Convert.ToInt32(arrCV1[0])).FirstOrDefault().MaChucVu;
                            }
                        }
                        detail.ParentNode = cb.NodeID.ToString();
                        lstNodePB.Add(detail);
                    }
                }

            }
            // User nodes are appended after all departments, so each parent comes before its
            // children in the list.
            foreach (clsCanBoXuLyTreeNode cb in lstNodePB)
            {
                lstSource.Add(cb);
            }


            rtvUserByPhongBan.DataSource = lstSource;

            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();

            // Kept in Session so getSelectedCB can read LienHe and IsPhongBan on later postbacks
            // without querying again.
            Session["UserByPhongBan" + ViewState["_PageID"]] = lstSource;
        }

        /// <summary>
        /// Merges the pending list into the stored routing. It moves the current user into the
        /// status list chosen in rcbTrangThaiXuLy and appends one log entry and one opinion entry,
        /// all saved by one SubmitChanges.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero row = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            List<clsLuongXuLy> xulysoDB = XuLy.Convert_LuongXuLy_toList(row.LuongXuLy);

            List<clsLuongXuLy> lstXL = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            String userChange = "";
            foreach (clsLuongXuLy item in lstXL)
            {

                var usernameRow = item.NodeID.Replace(";", "");
                // Pending entries for the current user are skipped.
                if (!item.NodeID.Contains(";" + User.Identity.Name + ";") && !item.NodeID.Equals(User.Identity.Name))
                {
                    // A person already in the routing, in either bare or ";account;" form, is not
                    // added again. userChange collects "account;" for each one that is new.
                    if (xulysoDB.Where(p => p.NodeID.Equals(";" + usernameRow + ";") || p.NodeID.Equals(usernameRow)).Count() == 0)
                    {
                        xulysoDB.Add(item);
                        userChange += item.NodeID.Replace(";", "") + ";";
                    }


                }

            }
            clsLuongXuLy currentNode = xulysoDB.Where(o => o.NodeID.Contains(User.Identity.Name)).FirstOrDefault();
            // The user's "account;" is first removed from all four status lists, then added back
            // to one of them by the switch. For example "a;b;" minus "a;" gives "b;".
            if (row.DanhSachNguoiDangXuLy != null)
                row.DanhSachNguoiDangXuLy = row.DanhSachNguoiDangXuLy.Replace(User.Identity.Name + ";", "");


            if (row.DanhSachNguoiChuaXuLy != null)
                row.DanhSachNguoiChuaXuLy = row.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");

            if (row.DanhSachNguoiDaXuLy != null)
                row.DanhSachNguoiDaXuLy = row.DanhSachNguoiDaXuLy.Replace(User.Identity.Name + ";", "");

            if (row.DanhSachNguoiKhongXuLy != null)
                row.DanhSachNguoiKhongXuLy = row.DanhSachNguoiKhongXuLy.Replace(User.Identity.Name + ";", "");

            // Matched on display text. "Đã giao xử lý" marks the node "Đã chuyển xử lý" but files
            // the user under DanhSachNguoiDangXuLy. Any other text leaves the user in no list.
            switch (rcbTrangThaiXuLy.SelectedItem.Text)
            {
                case "Đang xử lý":
                    {
                        if (currentNode != null)
                            currentNode.TrangThai = "Đang xử lý";
                        row.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                    }

                    break;
                case "Đã giao xử lý":
                    {
                        if (currentNode != null)
                            currentNode.TrangThai = "Đã chuyển xử lý";
                        row.DanhSachNguoiDangXuLy += User.Identity.Name + ";";
                    }

                    break;
                case "Đã xử lý":
                    {
                        row.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                        if (currentNode != null)
                            currentNode.TrangThai = "Đã xử lý";
                    }

                    break;
                case "Để biết":
                    {
                        row.DanhSachNguoiKhongXuLy += User.Identity.Name + ";";
                        if (currentNode != null)
                            currentNode.TrangThai = "Không xử lý";
                    }

                    break;
            }

            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0 && currentNode != null)
            {
                currentNode.DaChoYKien = txtYKienXuLy.Text;
                currentNode.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            // New recipients join the next-handler group and the not-yet-handled list. The current
            // user is then stripped from that list again.
            row.NhomXuLyTiep += userChange;
            row.DanhSachNguoiChuaXuLy += userChange;
            row.DanhSachNguoiChuaXuLy = row.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");
            row.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(xulysoDB);
            // Forwarding a document in state 7 moves it to state 2.
            if (row.TrangThai != null)
            {
                if (row.TrangThai.GetValueOrDefault() == 7 == true)
                {
                    row.TrangThai = 2;
                }
            }

          

            List<clsNhatKy> lstNK = XuLy.Convert_NhatKy_toList(row.vbdLog);
            clsNhatKy nk = new clsNhatKy();
            // Entry numbers continue from the existing count, so a log with 3 entries gets STT
            // "4". The display name comes from the Users row for the account.
            nk.STT = (lstNK.Count() + 1).ToString();
            nk.ID = Guid.NewGuid().ToString();
            nk.User = db.Users.Where(o => o.Account == User.Identity.Name).FirstOrDefault().Name;
            nk.UserName = User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Title = "Chuyển xử lý";
            nk.Body = txtYKienXuLy.Text;
            nk.NhomXuLy = userChange;
            lstNK.Add(nk);
            row.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);



            List<clsYKienXuLy> lstYk = XuLy.Convert_YKienXuLy_toList(row.YKienXuLy);
   
            clsYKienXuLy yk = new clsYKienXuLy();
            yk.STT = (lstYk.Count() + 1).ToString();
            yk.Id = Guid.NewGuid().ToString();
            yk.User = nk.User;
            yk.UserName = User.Identity.Name;
            yk.Time = DateTime.Now;
            yk.Title = "Chuyển xử lý";
            yk.Body = txtYKienXuLy.Text;
            lstYk.Add(yk);
            row.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYk);
            db.SubmitChanges();

            RedirectPrePage();
        }

        /// <summary>
        /// Maps a tree node to a routing entry. It returns null for an empty value, an unknown
        /// node, or a department with no contact. A node with LienHe set is replaced by its
        /// contact's node, so checking department 5 with contact "nva" yields NodeID ";nva;". User
        /// nodes never get LienHe in bindCanBoTree.
        /// </summary>
        private clsLuongXuLy getSelectedCB(RadTreeNode node)
        {
            List<clsCanBoXuLyTreeNode> lstUserByPB = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];

            if (string.IsNullOrEmpty(node.Value))
            {
                return null;
            }
            clsCanBoXuLyTreeNode canbo = lstUserByPB.Where(o => o.NodeID == node.Value).FirstOrDefault();
            if (canbo == null)
                return null;
            if (canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
            {
                return null;
            }
            if (canbo.LienHe != null && canbo.LienHe != "")
            {
                canbo = lstUserByPB.Where(o => o.NodeID == canbo.LienHe).FirstOrDefault();
                if (canbo == null)
                {
                    return null;
                }
            }
            return new clsLuongXuLy { NodeID = ";" + canbo.NodeID + ";", Title = canbo.NodeTitle };
        }



        /// <summary>
        /// Expands the chain of ancestors above the current user's own node, so that node is
        /// visible on load.
        /// </summary>
        protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            if (((clsCanBoXuLyTreeNode)(e.Node.DataItem)).NodeID == User.Identity.Name)
            {
                expandNodeByUser(e.Node);
            }
        }

        /// <summary>
        /// Climbs parent by parent until it reaches a root (Level 0).
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
        /// <summary>
        /// Check-all variant. A node checked here always gets the "Để biết" role, whatever the
        /// radio buttons say.
        /// </summary>
        private void checkNode(RadTreeNode node, bool isChecked = false)
        {
            clsLuongXuLy clsr = getSelectedCB(node);
            List<clsLuongXuLy> lstXL = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsLuongXuLy parentNode = (clsLuongXuLy)Session["ParentNode" + ViewState["_PageID"]];
            if (clsr == null)
                return;
            if (isChecked == true)
            {

                node.Checked = true;

                // The duplicate test uses Contains on the wrapped ";account;" form, so a person
                // already in the list is not added twice.
                if (lstXL.Where(o => o.NodeID.Contains(clsr.NodeID)).Count() < 1)
                {

                    node.ImageUrl = "/images/Tree/debiet.png";
                    node.ForeColor = Color.Green;

                    clsr.ParentNode = parentNode.NodeID;
                    clsr.Title += "(Để biết)";
                    clsr.RoleID = ";db;";
                    clsr.Roles = ";Để biết;";
                    lstXL.Add(clsr);
                }

            }
            else
            {
                node.Checked = false;
                node.ImageUrl = null;
                // When nothing matches, FirstOrDefault gives null and Remove changes nothing.
                lstXL.Remove(lstXL.Where(o => o.NodeID.Contains(clsr.NodeID)).FirstOrDefault());
                node.ForeColor = Color.Black;

            }
            Session["LuongXuLy" + ViewState["_PageID"]] = lstXL;
        }
        /// <summary>
        /// Applies the check state to the node and its direct children only; grandchildren are left
        /// as they are.
        /// </summary>
        protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {

            checkNode(e.Node);
            foreach (RadTreeNode rtn in e.Node.Nodes)
            {
                checkNode(rtn);
            }

       }

        /// <summary>
        /// Uses the selected node's Checked state. When checked, it adds an entry whose role comes
        /// from the radio buttons; when unchecked, it removes the matching entry and resets the
        /// node's look.
        /// </summary>
        private void checkNode(RadTreeNode selectedNode)
        {
            lblStatus.Visible = false;
            clsLuongXuLy clsr = getSelectedCB(selectedNode);
            List<clsLuongXuLy> lstXL = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsLuongXuLy parentNode = (clsLuongXuLy)Session["ParentNode" + ViewState["_PageID"]];
            if (clsr == null)
            {
                return;
            }
            if (selectedNode.Checked == true)
            {

                // Each radio test overwrites the previous one, so the last checked one wins: Chủ
                // trì, then Chỉ đạo, Xử lý chính, Phối hợp, and "Để biết" when none is checked.
                string role = "Để biết";
                if (rdPH.Checked == true)
                {
                    role = "Phối hợp";
                }
                if (rdXLC.Checked == true)
                {
                    role = "Xử lý chính";
                }

                if (rbCD.Checked == true)
                {
                    role = "Chỉ đạo";
                }
                if (rdCT.Checked == true)
                {
                    role = "Chủ trì";
                }


                if (lstXL.Where(o => o.NodeID.Contains(clsr.NodeID)).Count() < 1)
                {
                    switch (role)
                    {
                        // "Chỉ đạo", "Chủ trì" and "Xử lý chính" clear and disable their own radio
                        // after one use, so each is given to one person per page load. "Chủ trì"
                        // adds no title suffix.
                        case "Chỉ đạo":
                            selectedNode.ImageUrl = "/images/Tree/chidao.png";

                            clsr.ParentNode = parentNode.NodeID;
                            clsr.Title += "(Chỉ đạo)";
                            clsr.RoleID = ";cd;";
                            clsr.Roles = ";Chỉ đạo;";
                            rbCD.Checked = false;
                            rbCD.Enabled = false;
                            lstXL.Add(clsr);
                            selectedNode.ForeColor = Color.Cyan;
                            break;
                        case "Chủ trì":
                            selectedNode.ImageUrl = "/images/Tree/chutri.png";

                            clsr.ParentNode = parentNode.NodeID;
                            clsr.RoleID = ";ct;";
                            clsr.Roles = ";Chủ trì;";
                            lstXL.Add(clsr);
                            rdCT.Checked = false;
                            rdCT.Enabled = false;
                            selectedNode.ForeColor = Color.OrangeRed;
                            break;


                        case "Phối hợp":
                            selectedNode.ImageUrl = "/images/Tree/phoihop.png";

                            clsr.ParentNode = parentNode.NodeID;
                            clsr.Title += "(Phối hợp)";
                            clsr.RoleID = ";ph;";
                            clsr.Roles = ";Phối hợp;";
                            lstXL.Add(clsr);
                            selectedNode.ForeColor = Color.Blue;
                            break;
                        case "Xử lý chính":
                            selectedNode.ImageUrl = "/images/Tree/xuly.png";

                            clsr.ParentNode = parentNode.NodeID;
                            clsr.Title += "(Xử lý chính)";
                            clsr.RoleID = ";xlc;";
                            clsr.Roles = ";Xử lý chính;";
                            rdXLC.Checked = false;
                            rdXLC.Enabled = false;
                            // After the main handler is picked, the default moves to rdpDeBiet.
                            rdpDeBiet.Checked = true;
                            lstXL.Add(clsr);
                            selectedNode.ForeColor = Color.Red;
                            break;
                        case "Để biết":
                            selectedNode.ImageUrl = "/images/Tree/debiet.png";
                            selectedNode.ForeColor = Color.Green;
                            clsr.ParentNode = parentNode.NodeID;
                            clsr.Title += "(Để biết)";
                            clsr.RoleID = ";db;";
                            clsr.Roles = ";Để biết;";
                            lstXL.Add(clsr);
                            break;
                    }

                }

            }
            else
            {
                selectedNode.ImageUrl = null;
                lstXL.Remove(lstXL.Where(o => o.NodeID.Contains(clsr.NodeID)).FirstOrDefault());
                selectedNode.ForeColor = Color.Black;

            }
            Session["LuongXuLy" + ViewState["_PageID"]] = lstXL;
        }
        /// <summary>
        /// Rebuilds the tree for the new filter. The pending list in Session is kept.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindCanBoTree();
        }

       
        /// <summary>
        /// "0" is the "Không ký" item and clears the preview path.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {

                url = "";
            }
            else
            {
                VanBanDennqtfile row = db.VanBanDennqtfiles.Where(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue))).FirstOrDefault();

                url = row.Path;
            }
           
          

        }
        /// <summary>
        /// Signs the chosen PDF through the remote service and writes it beside the original with a
        /// "_signed" name. It then points the attachment row at the new file and reselects it.
        /// Every error, validation message included, goes to lblStatus.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {


                byte[] original = null;
                byte[] image = null;




                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDen_garlero vbletter = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();

                // Set before validation. It is saved only by the SubmitChanges after a successful
                // signing, because every early return skips that call.
                vbletter.SignStatus = 2;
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

                VanBanDennqtfile row = db.VanBanDennqtfiles.Where(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue))).FirstOrDefault();

                url = row.Path;



                int pagenum = Convert.ToInt32(txtPageNum.Text);
                // Preview values are divided by scale and made positive, so X 120 becomes 200.
                int xput = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                int yput = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);


                xput = Math.Abs(xput);
                yput = Math.Abs(yput);

                int height = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int width = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);


                tblSignFilePDFModel xml = db.tblSignFilePDFModels.Where(o => o.MaDanhBa.Equals(User.Identity.Name)).FirstOrDefault();



                string username = User.Identity.Name;
                DanhBa cb = db.DanhBas.Where(o => o.MaDanhBa == username).FirstOrDefault();




                // Fixed size of the signature box in page units.
                int signWidth = 188;
               int signHeight = 66;
                //đọc file pfd
                string orginalPath = url;
                orginalPath = orginalPath.Replace("/", "\\");
                string realPath = System.Web.HttpContext.Current.Server.MapPath("~") + orginalPath;
                // Any "_signed1.pdf" is first turned back into ".pdf", then "_signed" is added.
                // "a.pdf" and "a_signed1.pdf" both become "a_signed.pdf".
                string FileName = realPath.Replace("_signed1.pdf", ".pdf");
                FileName = FileName.Replace(".pdf", "_signed.pdf");
                // Drops the leading "/" so the image path joins the site root.
                string signPath = xml.ImagePathKyDuyet.Remove(0, 1);
                signPath = signPath.Replace("/", "\\");
                signPath = System.Web.HttpContext.Current.Server.MapPath("~") + signPath;
                int x = xput;
                // PDF y runs up from the bottom edge, so the top-down preview value is flipped and
                // the box height subtracted. Height 1400 and yput 200 give y = 1134.
                int y = height - yput - signHeight;

                // Clamps the box inside the page. x is raised to 0 last, so on a page narrower
                // than the box x ends at 0.
                if ((x + signWidth) > width)
                {
                    x = width - signWidth;
                }
                if (y < 0)
                {
                    y = 0;
                }
                if (y > (height - signHeight))
                {
                    y = (height - signHeight);
                }
                if (x < 0)
                {
                    x = 0;
                }

                int @as = signWidth;
                int imageHeigh = signHeight;

                original = System.IO.File.ReadAllBytes(realPath);



                if (!Path.GetExtension(realPath).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }


                image = System.IO.File.ReadAllBytes(signPath);


              

                // These ServicePointManager settings apply to the whole process, not just this
                // call.
                System.Net.ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Client certificate from App_Data, opened with a password from app settings and
                // attached to the service proxy for the signing call.
                X509Certificate2 cert = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);

                VOfficeProject.Old_App_Code.WSSignPDF.SignPDF pdfsigner = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF();
                pdfsigner.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];
                pdfsigner.ClientCertificates.Add(cert);

               
               
                // Sends the PDF and image bytes, PIN, the user's TaiKhoanKySo, opinion text, page
                // number, clamped position and box size, and receives the signed PDF bytes.
                var signedPDF = pdfsigner.Sign(original, image, txtPIN.Text, cb.TaiKhoanKySo, 1, txtYKienXuLy.Text, pagenum, x, y, @as, imageHeigh, "http://tsa.ca.gov.vn");
                // save
                File.WriteAllBytes(FileName, signedPDF);



                // The row gets the same renaming as the file, so the list now shows the signed
                // copy; the unsigned file stays on disk.
                row.Name = row.Name.Replace("_signed1.pdf", ".pdf");
                row.Name = row.Name.Replace(".pdf", "_signed.pdf");
                row.Path = row.Path.Replace("_signed1.pdf", ".pdf");
                row.Path = row.Path.Replace(".pdf", "_signed.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + row.Name;
                // Rebinding resets the signature position to 0,0, then the signed file is
                // reselected by name.
                bindrcbFilesLst();
                var item = rcbFilesLst.Items.FindItemByText(row.Name);
                if (item != null)
                {
                    item.Selected = true;
                    url = row.Path;
                    sigImageurl = "";

                }


                lblStatus.Visible = true;
            }
            catch (System.Exception ex)
            {

                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }

        }

        /// <summary>
        /// A FullPath with no "/" means a root node. Checking adds every unchecked root as "Để
        /// biết". Unchecking removes only checked roots shown in green, the "Để biết" colour.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!node.FullPath.Contains("/") && node.Checked == false)
                    {
                        checkNode(node,true);
                    }
                }
            }
            else
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!node.FullPath.Contains("/") && node.Checked == true && node.ForeColor == Color.Green)
                    {
                        checkNode(node, false);
                    }
                }
            }
        }
    }
}
