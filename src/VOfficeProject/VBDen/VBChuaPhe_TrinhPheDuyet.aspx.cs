/*
 * Lets the signed-in user forward one incoming document, chosen by the Id query string, to a
 * leader for approval. The first load fills the leader combo from the directory and builds a
 * default flow of root, sender and chosen leader. That flow is kept in Session under a key made
 * unique per page instance through ViewState. The first load also lists the record's PDF files and
 * opens a signing session for the selected one. Changing the leader rebuilds the flow. Submitting
 * reads the flow back from Session, sets the presiding and pending users, appends a log entry,
 * replaces the opinions with one entry, stores the flow as XML and commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Telerik.Web.UI;
using System.Data.Linq;
using System.Xml;
namespace VOfficeProject.VBDen
{
    public partial class VBChuaPhe_TrinhPheDuyet : System.Web.UI.Page
    {
        DataClassesDataContext db;
        public static string folderPath = "VanBanDennqtfile";

        /// <summary>
        /// Rebuilt from the initializer on every request, then extended with year and month folders
        /// in Page_Load.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + VOfficeProject.VBDen.VBChuaPhe_TrinhPheDuyet.folderPath + "\\";
        public string resultPath = "/Uploads/" + VOfficeProject.VBDen.VBChuaPhe_TrinhPheDuyet.folderPath;
        public string url = "";
        /// <summary>
        /// These public values are filled by bindPreviewPDF for the selected PDF; they stay empty
        /// when the document has no PDF file.
        /// </summary>
        public string FileUploadHandler = "";
        public string AuthWS = "";
        public string SignerInfo = "";
        public string FileName = "";
        public string DocNumber = "";
        public string IssuedDate = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            this.des += System.DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(this.des))
            {
                System.IO.Directory.CreateDirectory(this.des);
            }
            this.des = this.des + "\\" + (object)System.DateTime.Now.Month;
            if (!System.IO.Directory.Exists(this.des))
            {
                System.IO.Directory.CreateDirectory(this.des);
            }
            this.resultPath = this.resultPath + "/" + (object)System.DateTime.Now.Year + "/" + (object)System.DateTime.Now.Month + "/";
            if (this.IsPostBack)
                return;

            // Random id that separates this page instance's Session flow from other open
            // instances, kept across postbacks by ViewState. It must exist before loadDetail,
            // because loadTreeView writes Session with it.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();
        }
        private void loadDetail()
        {
            List<clsUsers> uLst = new List<clsUsers>();
            // Leaders are directory entries whose PhongBan contains this department token, in
            // ThuTu order.
            foreach (DanhBa dbInfo in (from o in db.DanhBas
                                       where o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")
                                       orderby o.ThuTu
                                       select o))
            {
                clsUsers u = new clsUsers();
                u.UserName = dbInfo.MaDanhBa;
                u.TenTaiKhoan = dbInfo.HoVaTen;
                var cvText = "-";

                // ChucVu holds ';'-separated "id#..." entries, and each id's MaChucVu is appended.
                // Example: "3#a;5#b;" with codes X and Y gives "-X,Y," and then "-X,Y" after the
                // trim. With no entries, "-" trims to empty and the name is shown alone.
                string[] roleLst = dbInfo.ChucVu.Split(';');
                foreach (string o in roleLst)
                {
                    if (o != null & o != "")
                    {
                        string[] cvInfo = o.Split('#');
                        // An id with no DM_ChucVus row, or a part that is not numeric, throws and
                        // stops the page load.
                        cvText += db.DM_ChucVus.FirstOrDefault(e => e.Id == Convert.ToInt32(cvInfo[0])).MaChucVu + ",";
                    }
                }
                cvText = cvText.Substring(0, cvText.Length - 1);

                u.TenTaiKhoan += cvText;

                uLst.Add(u);
            }
            rcbLD.DataSource = uLst;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();

            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Pre-selects the stored presiding user if that user is still listed. This must come
            // before loadTreeView, which builds the default flow from the combo's selection.
            if (detail.NguoiChuTri != null)
            {
                RadComboBoxItem existsItem = rcbLD.FindItemByValue(detail.NguoiChuTri);
                if (existsItem != null)
                    existsItem.Selected = true;
            }
            // Passing null always builds the default flow; stored LuongXuLy XML is not loaded
            // here.
            loadTreeView(null);

            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
                lblTrichYeu.Text = detail.TrichYeu;

            var loaivbq = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivbq != null)
                lblPhanLoai.Text = loaivbq.TenLoaiVanBan;
            bindrcbFilesLst(Id);
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
        private void bindrcbFilesLst(long Id)
        {
            // Only attachments of this record whose names end in ".pdf" are offered.
            var q = db.VanBanDennqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = q;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
        }
        /// <summary>
        /// Builds the flow list for the tree. With XML, each TableLuongXuLyVBDen row becomes an
        /// item. Each non-empty DaDoc, DaChoYKien, TrangThai or CongViec value is also added as a
        /// child leaf whose id is NodeID plus the field name, e.g. ";u1;TrangThai". Without XML,
        /// the list is root, then sender, then the selected leader. Either way, the result
        /// overwrites the Session copy that hlSubmit_Click saves.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> luongLst = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(xmlString);

                foreach (XmlNode node in xml.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = node["NodeID"].InnerText;
                    item.Title = node["Title"].InnerText;
                    // IsEmpty is true only for a self-closing element, which leaves that field
                    // unset; an absent element would throw on the null lookup.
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
                    if (!node["DaDoc"].IsEmpty)
                    {
                        item.DaDoc = node["DaDoc"].InnerText;
                        clsLuongXuLy tt = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        luongLst.Add(tt);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        item.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy tt = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        luongLst.Add(tt);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        item.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy tt = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        luongLst.Add(tt);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        item.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy cv = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        luongLst.Add(cv);
                    }
                    luongLst.Add(item);
                }
            }
            else
            {
                clsLuongXuLy item0 = new clsLuongXuLy();
                item0.NodeID = ";root;";
                item0.Title = "Luồng xử lý";
                luongLst.Add(item0);

                clsLuongXuLy item1 = new clsLuongXuLy();
                // Node ids are wrapped in semicolons; hlSubmit_Click strips them back to plain
                // account names.
                item1.NodeID = ";" + this.User.Identity.Name + ";";
                item1.ParentNode = ";root;";
                // If the account has no User row, u is null and the next line throws.
                User u = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
                item1.Title = u.Name + "(Người gửi)";
                item1.DaChoYKien = "Trình duyệt lãnh đạo " + rcbLD.SelectedValue + " " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                item1.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

                luongLst.Add(item1);

                clsLuongXuLy item2 = new clsLuongXuLy();
                item2.NodeID = ";" + rcbLD.SelectedValue + ";";
                item2.ParentNode = ";" + this.User.Identity.Name + ";";
                // hlSubmit_Click copies the account of a ";ct;" node to NguoiChuTri, and the tree
                // shows that node with chutri.png.
                item2.RoleID = ";ct;";
                item2.Roles = ";Phê duyệt;";
                item2.Title = rcbLD.SelectedItem.Text + "(Phê duyệt)";

                luongLst.Add(item2);
            }

            rtvLuongXuLy.DataSource = luongLst;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();

            Session["LuongXuLy" + this.ViewState["_PageID"]] = luongLst;
        }
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // A fresh context shadows the field, and every read and the commit in this handler use
            // it.
            DataClassesDataContext db = new DataClassesDataContext();

            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

            //lưu luồng xử lý
            List<clsLuongXuLy> luongLst = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            // If the Session copy is missing, for example after the session expires, the default
            // flow is rebuilt from the current leader choice.
            if (luongLst == null)
            {
                loadTreeView(null);
                luongLst = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            }
            foreach (clsLuongXuLy item in luongLst)
            {
                // ";ct;" must match RoleID exactly, while ";cd;" may sit among several roles. When
                // several nodes match, the last one wins. Example: NodeID ";u1;" is stored as
                // "u1".
                if (item.RoleID != null)
                {
                    if (item.RoleID == ";ct;")
                    {
                        vbd.NguoiChuTri = item.NodeID.Replace(";", "");
                    }
                    if (item.RoleID.Contains(";cd;"))
                    {
                        vbd.NguoiPhuTrach = item.NodeID.Replace(";", "");
                    }
                }
            }

            // The chosen leader, ';'-terminated, becomes both the next group and the sole pending
            // processor. This is the list format that RemoveEntry edits in the multi-document
            // handler.
            vbd.NhomXuLyTiep = rcbLD.SelectedItem.Value + ";";
            clsNhatKy nkGui = new clsNhatKy();
            nkGui.NhomXuLy = rcbLD.SelectedItem.Text;

            vbd.NguoiPheDuyet = rcbLD.SelectedItem.Value;

            //người được xem
            vbd.NhomXem = this.User.Identity.Name + ";";

            vbd.DanhSachNguoiChuaXuLy = vbd.NhomXuLyTiep;
            //cập nhật nhật ký
            List<clsNhatKy> nkLst = XuLy.Convert_NhatKy_toList(vbd.vbdLog);

            // Numbered from 1 after the existing log, so three prior entries give STT "4".
            nkGui.STT = (nkLst.Count() + 1).ToString();
            nkGui.ID = Guid.NewGuid().ToString();
            nkGui.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;

            nkGui.UserName = this.User.Identity.Name;
            nkGui.Time = DateTime.Now;

            nkGui.Title = "Trình duyệt";
            nkGui.Body = "Trình duyệt lãnh đạo " + rcbLD.SelectedItem.Text + "(Phê duyệt)";

            nkLst.Add(nkGui);
            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(nkLst);

            //ý kiến xử lý
            List<clsYKienXuLy> ykLst = new List<clsYKienXuLy>();
            clsYKienXuLy ykXuLy = new clsYKienXuLy();
            ykXuLy.STT = "1";
            ykXuLy.Id = Guid.NewGuid().ToString();
            ykXuLy.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            ykXuLy.UserName = this.User.Identity.Name;
            ykXuLy.Time = DateTime.Now;

            ykXuLy.Title = "Trình duyệt";
            ykXuLy.Body = "Trình duyệt lãnh đạo " + rcbLD.SelectedItem.Text + "(Phê duyệt)";
            ykXuLy.ATT = nkGui.ATT;

            ykLst.Add(ykXuLy);
            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykLst);

            vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongLst);

            //cập nhật trạng thái
            vbd.TrangThai = 7;

            // Everything above is committed at once, and only then does CloseAndRebind run.
            db.SubmitChanges();

            Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        /// <summary>
        /// Runs once per bound node. It picks an icon by RoleID, and unknown roles keep the
        /// default. Ids containing "root" get the root icon, and titles containing "Ý kiến:" are
        /// coloured orange. TrangThai becomes the tooltip, and the path to the current user's node
        /// is expanded.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy model = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (model.RoleID)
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
                default:
                    break;
            }
            if (model.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (model.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            e.Node.ToolTip = model.TrangThai;
            if (model.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node and then each ancestor, recursively, down to level 0.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Discards the current flow and rebuilds the default for the new leader, overwriting
            // the Session copy.
            loadTreeView(null);
        }

        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // The value "0" counts as no file chosen and leaves the preview unchanged.
            if (!rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                bindPreviewPDF(rcbFilesLst.SelectedValue);
            }
        }
        private void bindPreviewPDF(string FileId)
        {
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            var getItem = db.VanBanDen_nqts.FirstOrDefault(o => o.Id.Equals(Id));
            SignerInfo = System.Configuration.ConfigurationManager.AppSettings["KySoCongVanDen"];
            if (getItem.SoVanBanDen != null)
            {
                DocNumber = getItem.SoVanBanDen.ToString();
            }
            if (getItem.NgayVanBan != null)
            {
                // Keeps the date only and fixes the time at noon with a +07:00 offset, giving
                // yyyy-MM-ddT12:00:00+07:00.
                IssuedDate = getItem.NgayVanBan.Value.ToString("yyyy-MM-dd") + "T12:00:00+07:00";
            }
            // With no PDF files, FileName and FileUploadHandler stay empty and no signing session
            // is created.
            if (rcbFilesLst.Items.Count > 0)
            {
                var q = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                FileName = System.Configuration.ConfigurationManager.AppSettings["BaseURL"] + q.Path;
                string SessionID = System.Guid.NewGuid().ToString();
                // Every call inserts and commits a new signing-session row keyed by a fresh GUID,
                // valid for SignFileSession minutes from now. The GUID is passed as Id to
                // FileUploadHandler.aspx. The first load and each file change therefore create
                // separate rows.
                tblKySoSession newSession = new tblKySoSession();
                newSession.SessionID = SessionID;
                newSession.LoaiVB = 1;
                newSession.FileId = q.Id;
                newSession.SignStatus = 1;
                newSession.EndTime = System.DateTime.Now.AddMinutes(Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SignFileSession"]));
                db.tblKySoSessions.InsertOnSubmit(newSession);
                db.SubmitChanges();
                FileUploadHandler = System.Configuration.ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + SessionID;
            }
        }
    }
}
