/*
 * Lets a user submit an outgoing document record, found by the Id query string, to a chosen leader
 * for signing, and separately stamp a digital signature onto one of its PDF attachments through a
 * remote signing web service. On first load it fills the leader combo, the detail labels, both
 * attachment combos and a processing-flow tree. The flow list is kept in Session under a key that
 * includes a random page id held in ViewState, so hlSubmit_Click reads back the list this page
 * built. Submitting rewrites the record's status, flow, log and opinion fields, saves uploads
 * under unique names, sends a notification and commits once. Signing reads the chosen PDF and the
 * user's signature image, clamps the placement box to the page, calls the service and repoints the
 * file row at the signed copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Xml;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;
using Telerik.Web.UI;
using System.IO;
using System.Configuration;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using VOfficeProject.Old_App_Code.WSSignPDF;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;

namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_TrinhKy : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload folder; it starts from the static folderPath, and Page_Load then appends
        /// the current year and month folders.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Web-relative twin of des; Page_Load extends it to
        /// "/Uploads/&lt;folderPath&gt;/&lt;year&gt;/&lt;month&gt;/", and hlSubmit_Click uses it
        /// both to map the save folder and to build each stored Path.
        /// </summary>
        public string resultPath = "/Uploads/";
        /// <summary>
        /// Path of the file picked for preview, set by bindPreviewPDF and by btnKySo_Click.
        /// </summary>
        public string url = "";
        /// <summary>
        /// Path of the file picked in the signing combo; it is empty when the "0" entry is chosen.
        /// </summary>
        public string urlx = "";
        /// <summary>
        /// Upload handler address built by bindPreviewPDF; it carries the id of the signing session
        /// row that method inserts.
        /// </summary>
        public string FileUploadHandler = "";
        public string AuthWS = "";
        public string SignerInfo = "";
        public string FileName = "";
        public string DocNumber = "";
        public string IssuedDate = "";
        public string sigImageurl = "";
        /// <summary>
        /// Default signature box size, replaced by 60px x 30px in Page_Load once the user has a
        /// signature record; that matches the 60 x 30 box sent to the signing service.
        /// </summary>
        public string signwidth = "220px";
        public string signheight = "110px";
        DataClassesDataContext db;
        /// <summary>
        /// Divisor for the coordinates posted from the page; Page_Load sets it to 1, so coordinates
        /// pass through unchanged apart from rounding.
        /// </summary>
        double scale;
        public static string folderPath = "VanBanDinqtfile";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The instance is new on every request, so resultPath and des start from their initial
            // values each time and these appends do not pile up across postbacks.
            scale = 1;
            resultPath += folderPath;
            // The month is appended without zero padding, so month 3 gives a folder named "3", and
            // resultPath ends in "/3/".
            des += DateTime.Now.Year.ToString();
            // The year and month folders must exist before hlSubmit_Click saves uploads into them.
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des = des + @"\" + DateTime.Now.Month.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath = resultPath + "/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/";
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // A random id per page instance keeps two open copies of this page in one Session
                // from overwriting each other's flow list.
                ViewState["_PageID"] = new Random().Next().ToString();
                loadDetail();

                // Fills the signing combo; when no stored file has the selected id, vb is null and
                // urlx stays empty.
                bindrcbFilesLst();
                VanBanDinqtfile vb = db.VanBanDinqtfiles
                    .FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                if (vb != null)
                {
                    urlx = vb.Path;
                }
            }
            // Runs on postbacks too. Without a signature record the status label is shown and the
            // method returns early, so the image URL, the reduced box size and the title are not
            // set.
            tblSignFilePDFModel chuKy = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
            if (chuKy == null)
            {
                lblStatus.Text = "Chưa cấu hình thông tin ký số trực tiếp.";
                lblStatus.Visible = true;
                return;
            }
            sigImageurl = chuKy.ImagePath;
            signwidth = "60px";
            signheight = "30px";
            Page.Title = "Trình ký văn bản";
        }
        private void loadDetail()
        {
            // Candidate signers are the directory entries whose PhongBan contains the leadership
            // department token, ordered by ThuTu.
            List<clsUsers> dsLst = new List<clsUsers>();
            var dsCanBo = db.DanhBas
                .Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
                .OrderBy(o => o.ThuTu);
            var pos = db.DM_ChucVus;
            foreach (var cb in dsCanBo)
            {
                clsUsers item = new clsUsers();
                item.UserName = cb.MaDanhBa;
                item.TenTaiKhoan = cb.HoVaTen;
                // ChucVu is a ';'-separated list of "id#..." entries. Each id is looked up in
                // DM_ChucVus and its code is appended with a comma; the last character is then cut
                // off. For example, ids mapping to codes A and B give "-A,B" after the name. With
                // no entries, cv stays "-" and Substring(0, 0) leaves an empty suffix.
                string cv = "-";
                string[] ListChucVu = cb.ChucVu.Split(';');
                foreach (var chucvu in ListChucVu)
                {
                    if (chucvu != null && chucvu != "")
                    {
                        string[] mChuVu = chucvu.Split('#');
                        cv += pos.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }

                }
                cv = cv.Substring(0, cv.Length - 1);
                item.TenTaiKhoan += cv;
                dsLst.Add(item);
            }
            rcbLD.DataSource = dsLst;
            rcbLD.DataValueField = "UserName";
            rcbLD.DataTextField = "TenTaiKhoan";
            rcbLD.DataBind();
            
            // A missing Id query value converts to 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            if (detail.TrichYeu != null && detail.TrichYeu != "")
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                lblLoaiVanBan.Text = lvb.TenLoaiVanBan;
            }
            var item_File = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            // The list starts as null, so a null value after the loop means no attachments and the
            // label shows "n/a". Otherwise each file is an HTML-encoded link followed by a comma.
            string lstItemList = null;
            foreach (var i in item_File)
            {
                lstItemList += "<a href='" + HttpUtility.HtmlEncode(i.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(i.Name) + "</a>,";
            }
            if (lstItemList != null)
            {
                lblDinhKem.Text = lstItemList;
            }
            else
            {
                lblDinhKem.Text = "n/a";
            }
            // Pre-selects the signer already stored on the record. loadTreeView(null) below uses
            // this selection for the leader node.
            rcbLD.SelectedValue = detail.NguoiKy;

            // Maps the user's group names to role keys. Unlisted groups add nothing, and several
            // groups can add several keys.
            List<Group> groups = new clsSession().getGroupsByUserName(Page.User.Identity.Name);
            List<string> gList = new List<string>();
            foreach (Group g in groups)
            {
                switch (g.Name)
                {
                    case "Chuyên viên":
                        {
                            gList.Add("chuyenvien");
                            break;
                        }
                    case "Đơn vị trực thuộc":
                        {
                            gList.Add("donvi");
                            break;
                        }
                    case "Văn thư":
                        {
                            gList.Add("vanthu");
                            break;
                        }
                    case "Tổng hợp":
                        {
                            gList.Add("tonghop");
                            break;
                        }

                    case "PCVP":
                    case "CVP":
                        {
                            gList.Add("chanhvanphong");
                            break;
                        }
                    case "Lãnh đạo":
                        {
                            gList.Add("lanhdao");
                            break;
                        }
                    case "Phó trưởng phòng":
                    case "TB":
                    case "LDP":
                        {
                            gList.Add("truongphong");
                            break;
                        }
                }
            }
            // A department head or clerk opening the page from the waiting-for-signature view gets
            // a fresh default flow instead of the stored one. The preview combo is filled, and a
            // signing session is created for its first PDF. Every other case shows the stored flow
            // XML.
            if (gList.Where(o => o == "truongphong" || o=="vanthu").Count() > 0 && Request.QueryString["pos"] != null && Request.QueryString["pos"] == "ChoTrinhKy")
            {
                loadTreeView(null);
                bindrcbFilesLst(Id);
                bindPreviewPDF(rcbFilesLst.SelectedValue);

                return;
            }
            loadTreeView(detail.LuongXuLy);
        }
        /// <summary>
        /// Fills the preview combo with this record's attachments whose names end in ".pdf".
        /// </summary>
        private void bindrcbFilesLst(long Id)
        {
            var pdfFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = pdfFiles;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
        }
        /// <summary>
        /// Builds the flat node list for the tree in one of two ways. With XML, each LuongXuLy
        /// element becomes a node; NodeID and Title are required, and any DaDoc, DaChoYKien,
        /// TrangThai or CongViec value also becomes a child node with id NodeID plus the element
        /// name. For example, ";u1;" with DaDoc gives a child ";u1;DaDoc". With null, it builds a
        /// three-level chain: root, then the current user as sender, then the selected leader as
        /// signer.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> LuongXL = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(xmlString);

                System.Xml.XmlNodeList rNodes = xmlDoc.SelectNodes("/DocumentElement/LuongXuLy");
                foreach (System.Xml.XmlNode xNode in rNodes)
                {
                    clsLuongXuLy temp = new clsLuongXuLy();
                    temp.NodeID = xNode["NodeID"].InnerText;
                    temp.Title = xNode["Title"].InnerText;
                    if (xNode["ParentNode"] != null && !xNode["ParentNode"].IsEmpty)
                    {
                        temp.ParentNode = xNode["ParentNode"].InnerText;
                    }
                    if (xNode["RoleID"] != null && !xNode["RoleID"].IsEmpty)
                    {
                        temp.RoleID = xNode["RoleID"].InnerText;
                    }
                    if (xNode["Roles"] != null && !xNode["Roles"].IsEmpty)
                    {
                        temp.Roles = xNode["Roles"].InnerText;
                    }
                    if (xNode["DaDoc"] != null && !xNode["DaDoc"].IsEmpty)
                    {
                        temp.DaDoc = xNode["DaDoc"].InnerText;
                        // Child items are added before their parent node, so the list order does
                        // not follow the tree order.
                        clsLuongXuLy tmp = newItem(temp.NodeID + "DaDoc", temp.DaDoc, temp.NodeID);
                        LuongXL.Add(tmp);
                    }
                    if (xNode["DaChoYKien"] != null && !xNode["DaChoYKien"].IsEmpty)
                    {
                        temp.DaChoYKien = xNode["DaChoYKien"].InnerText;
                        clsLuongXuLy tmpYKien = newItem(temp.NodeID + "DaChoYKien", temp.DaChoYKien, temp.NodeID);
                        LuongXL.Add(tmpYKien);
                    }
                    if (xNode["TrangThai"] != null && !xNode["TrangThai"].IsEmpty)
                    {
                        temp.TrangThai = xNode["TrangThai"].InnerText;
                        clsLuongXuLy tmpTT = newItem(temp.NodeID + "TrangThai", temp.TrangThai, temp.NodeID);
                        LuongXL.Add(tmpTT);
                    }
                    if (xNode["CongViec"] != null && !xNode["CongViec"].IsEmpty)
                    {
                        temp.CongViec = xNode["CongViec"].InnerText;
                        clsLuongXuLy temp1 = newItem(temp.NodeID + "CongViec", temp.CongViec, temp.NodeID);
                        LuongXL.Add(temp1);
                    }
                    LuongXL.Add(temp);
                }
            }
            else
            {
                clsLuongXuLy lxl1 = new clsLuongXuLy();
                lxl1.NodeID = ";root;";
                lxl1.Title = "Luồng xử lý";
                LuongXL.Add(lxl1);

                clsLuongXuLy lxl2 = new clsLuongXuLy();
                lxl2.NodeID = ";" + User.Identity.Name + ";";
                lxl2.ParentNode = ";root;";

                // The current account must exist in Users; its display name labels the sender
                // node.
                User uNguoiNhan = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

                lxl2.Title = uNguoiNhan.Name + "(Người gửi)";
                LuongXL.Add(lxl2);

                clsLuongXuLy lxl = new clsLuongXuLy();


                lxl.NodeID = ";" + rcbLD.SelectedValue + ";";
                lxl.ParentNode = ";" + User.Identity.Name + ";";

                // The ";ct;" role drives the icon chosen in rtvLuongXuLy_NodeDataBound.
                lxl.RoleID = ";ct;";
                lxl.Roles = ";Ký duyệt;";

                lxl.Title = rcbLD.SelectedItem.Text + "(Ký duyệt)";
                LuongXL.Add(lxl);
            }

            rtvLuongXuLy.DataSource = LuongXL;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();

            // hlSubmit_Click reads this list back and serialises it as the record's flow. Each
            // rebuild replaces the previous list for this page id.
            Session["LuongXuLy" + ViewState["_PageID"]] = LuongXL;
        }
        /// <summary>
        /// Builds a leaf node that hangs under the given parent id.
        /// </summary>
        clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            return new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // A local context shadows the field. Every change below, including the uploaded file
            // rows, is committed by the single SubmitChanges near the end.
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // Without the flow list built on load, for example after the session has expired, the
            // user is sent to the sorry page and nothing is saved.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
                return;
            }
            // Resets the display and status codes and clears the viewer and handler lists before
            // the new handler is set.
            vb.TrangThaiHienThi = 1;
            vb.TrangThai = 5;

            vb.DanhSachNguoiXem = "";
            vb.DanhSachNguoiDangXuLy = "";
            vb.DanhSachNguoiKhongXuLy = "";
            List<clsLuongXuLy> lxl = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];

            vb.NhomXuLyTiep = "";
            vb.NguoiKy = rcbLD.SelectedValue;

            DanhBa lanhdao = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiKy));

            vb.KyNhan = lanhdao.HoVaTen;


            clsNhatKy nhatky = new clsNhatKy();
            // The opinion text, stamped with the current time, is attached only to the current
            // user's node, and only when text was entered.
            foreach (clsLuongXuLy o in lxl)
            {
                if (o.NodeID.Equals(";" + User.Identity.Name + ";") && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                {
                    o.DaChoYKien = txtYKienXuLy.Text + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
            }
            // The next handler group is ";<leader>;". The replace collapses a doubled separator,
            // so an empty selection yields ";" rather than ";;".
            nhatky.NhomXuLy = vb.NhomXuLyTiep = ";" + rcbLD.SelectedValue + ";";
            vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
            vb.NhomXem = User.Identity.Name + ";";
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lxl);

            // File ids are assigned here instead of by the database: the current maximum is read
            // once and then incremented for each upload. For example, with a maximum of 41, two
            // uploads get 42 and 43.
            List<clsNhatKy> vbdLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            long max = 0;
            if (db.VanBanDinqtfiles.Count() > 0)
            {
                max = db.VanBanDinqtfiles.Max(o => o.Id);
            }

            foreach (Telerik.Web.UI.UploadedFile fileAsp in rauFiles.UploadedFiles)
            {


                // Finds a free name by appending a counter. For example, when "a.pdf" exists the
                // file becomes "a_1.pdf", then "a_2.pdf", and so on. The stored name and path use
                // the same final name.
                int count = 0;
                string Path_File = Server.MapPath("~" + resultPath);
                string fileName = System.IO.Path.Combine(Path_File, fileAsp.GetNameWithoutExtension() + fileAsp.GetExtension());
                string file = fileAsp.GetNameWithoutExtension() + fileAsp.GetExtension();
                while (File.Exists(fileName))
                {
                    count++;
                    fileName = System.IO.Path.Combine(Path_File, fileAsp.GetNameWithoutExtension() + "_" + count + fileAsp.GetExtension());
                    file = fileAsp.GetNameWithoutExtension() + "_" + count + fileAsp.GetExtension();

                }

                // The file is written to disk here, before the database rows are committed.
                fileAsp.SaveAs(fileName);
                VanBanDinqtfile vbdf = new VanBanDinqtfile();
                vbdf.Id = ++max;
                vbdf.Name = file;
                vbdf.VanBanFileId = vb.Id;
                vbdf.Path = resultPath + file;
                db.VanBanDinqtfiles.InsertOnSubmit(vbdf);
                // Each saved file name is added to the log entry's attachment list, followed by a
                // comma.
                nhatky.ATT += file + ",";

            }
            // The new log entry is numbered one past the existing log entries.
            nhatky.STT = (vbdLog.Count() + 1).ToString();
            nhatky.ID = Guid.NewGuid().ToString();
            nhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            nhatky.UserName = User.Identity.Name;
            nhatky.Time = DateTime.Now;
            nhatky.Title = "Trình ký";
            nhatky.Body = "Trình ký lãnh đạo " + rcbLD.SelectedItem.Text + "(Ký duyệt)";
            vbdLog.Add(nhatky);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(vbdLog);
            
            //Ý kiến
            
            List<clsYKienXuLy> ykienList = new List<clsYKienXuLy>();

            // The stored opinion XML is replaced by a list that holds only this entry, numbered
            // "1".
            clsYKienXuLy item = new clsYKienXuLy();
            item.STT = "1";
            item.Id = Guid.NewGuid().ToString();
            item.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            item.UserName = User.Identity.Name;
            item.Time = DateTime.Now;
            item.Title = "Trình duyệt";

            item.Body = "Trình ký lãnh đạo " + rcbLD.SelectedItem.Text + "(Ký duyệt)";
            ykienList.Add(item);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykienList);
            //end add ykien
            //call SMS + EMAIL
            string SMSEMAIL = "";

            SMSEMAIL = "VB đi: " + vb.TrichYeu + " xin được ký duyệt";
            // The notification is sent before SubmitChanges, and it goes to the chosen leader's
            // account.
            clsSMS_TNNB_Email xuly = new clsSMS_TNNB_Email();
            xuly.sendSMS_TNNB_Email(false, false, true, SMSEMAIL, lanhdao.MaDanhBa + ";", User.Identity.Name);
 
            db.SubmitChanges();
            // Runs the page's CloseAndRebind script on the client after the save.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // Changing the leader rebuilds the default flow and overwrites the Session list, so a
            // later submit uses the new leader.
            loadTreeView(null);
        }
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy object1 = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            // The icon is picked from the role id. Both the bare "ct" and the ";ct;" forms map to
            // the same image, and unlisted roles keep the default icon.
            switch (object1.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";xlc;":
                case ";Kiểm tra;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";cd;":
                case ";Ký duyệt;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Phê duyệt;":
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }

            // The root node's icon overrides any role icon.
            if (object1.NodeID == ";root;")
            {

                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (object1.Title.Contains("Ý kiến:"))
            {

                e.Node.CssClass = "orange";
            }

            if (object1.TrangThai != null)
            {
                e.Node.ToolTip = object1.TrangThai;
            }

            // Nodes whose id contains the current account name have their whole ancestor chain
            // expanded.
            if (object1.NodeID.Contains(User.Identity.Name))
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node itself, then climbs parent by parent until it reaches level 0.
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
            // The "0" value clears the preview path without creating a signing session.
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
        private void bindPreviewPDF(string FileId)
        {
            
            // The file id comes from the combo's current selection, not from the argument. An
            // empty combo leaves a "no pdf file" message.
            if (rcbFilesLst.Items.Count > 0)
            {
                //Hien thi tep tin PDF
                VanBanDinqtfile vbx = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = vbx.Path;
                FileName = ConfigurationManager.AppSettings["BaseURL"] + url;

                // Each call inserts a new session row with a fresh GUID, type 2 and status 1. The
                // row expires after the number of minutes in SignFileSession; a setting of 15, for
                // example, gives 15 minutes from now.
                string sessionID = Guid.NewGuid().ToString();
                tblKySoSession s = new tblKySoSession();
                s.SessionID = sessionID;
                s.LoaiVB = 2;
                s.FileId = vbx.Id;
                s.SignStatus = 1;
                s.EndTime = DateTime.Now.AddMinutes(Convert.ToInt32(ConfigurationManager.AppSettings["SignFileSession"]));
                db.tblKySoSessions.InsertOnSubmit(s);
                db.SubmitChanges();
                // The session id goes into the handler query string, which ties later uploads to
                // this row.
                FileUploadHandler = ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + sessionID;
                return;
            }
            lblStatus.Text = "Không có file pdf!";
        }

        protected void rcbFilesLstKySo_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {

            // The "Không ký" entry added by bindrcbFilesLst() has value "0" and clears the signing
            // path.
            if (rcbFilesLstKySo.SelectedValue.ToString().Equals("0"))
            {

                urlx = "";
                return;
            }
            VanBanDinqtfile vbx = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
            urlx = vbx.Path;
        }

        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] originalPdf = null;
                byte[] signature = null;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDi_garlero vbx = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                // This flag is saved only if the method reaches SubmitChanges below. Every early
                // return leaves it unsaved.
                vbx.SignStatus = 1;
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
                VanBanDinqtfile vb = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLstKySo.SelectedValue)));
                url = vb.Path;
                // Non-numeric coordinate or size text throws here; the catch at the end shows the
                // message.
                int pageNumber = Convert.ToInt32(txtPageNum.Text);
                int sigX = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                int sigY = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);
                // Negative offsets are turned positive before the box is placed.
                sigX = Math.Abs(sigX);
                sigY = Math.Abs(sigY);
                int pageHeight = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int pageWidth = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);

                tblSignFilePDFModel chuKy = db.tblSignFilePDFModels.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

                string aliasName = User.Identity.Name;
                var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == aliasName);
                int signWidth = 60;
                int signHeight = 30;

                // The stored web path is turned into a disk path. The signed copy gets
                // "_signed1.pdf" in place of every ".pdf" in the path, so "a.pdf" becomes
                // "a_signed1.pdf".
                string filePath = url;
                filePath = filePath.Replace("/", "\\");
                string originalFilePath = System.Web.HttpContext.Current.Server.MapPath("~") + filePath;
                string resultFilePath = originalFilePath.Replace(".pdf", "_signed1.pdf");
                // The first character of the stored image path is dropped before it is mapped to
                // disk.
                string signFilePath = chuKy.ImagePath.Remove(0, 1);
                signFilePath = signFilePath.Replace("/", "\\");
                signFilePath = System.Web.HttpContext.Current.Server.MapPath("~") + signFilePath;

                // The Y value is measured from the top of the page; it is turned into a value from
                // the bottom that places the box's lower edge. The box is then clamped inside the
                // page. For example, with pageHeight 842 and sigY 100, sigYY = 842 - 100 - 30 =
                // 712. With pageWidth 595 and sigX 580, sigXX becomes 595 - 60 = 535.
                int sigXX = sigX;
                int sigYY = pageHeight - sigY - signHeight;
                if (sigXX + signWidth > pageWidth)
                {
                    sigXX = pageWidth - signWidth;
                }
                if (sigYY < 0)
                {
                    sigYY = 0;
                }
                if (sigYY > pageHeight - signHeight)
                {
                    sigYY = pageHeight - signHeight;
                }
                if (sigXX < 0)
                {
                    sigXX = 0;
                }
                int width = signWidth;
                int height = signHeight;

                originalPdf = System.IO.File.ReadAllBytes(originalFilePath);
                // The file is read before its extension is checked, so a missing file throws, and
                // the catch reports it, before this message can appear.
                if (!Path.GetExtension(originalFilePath).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }
                signature = System.IO.File.ReadAllBytes(signFilePath);
                // These ServicePointManager settings apply to the whole process, not just this
                // call.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                // The client certificate for the signing service is loaded from App_Data with a
                // password from configuration and attached to the service proxy.
                var cert = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                VOfficeProject.Old_App_Code.WSSignPDF.SignPDF d = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF();
                d.Url = ConfigurationManager.AppSettings["SignMobileURL"];
                d.ClientCertificates.Add(cert);
                // Sends the PDF, the signature image, the PIN, the user's signing account and
                // name, the page and the clamped box, along with a timestamp service address, and
                // gets the signed PDF bytes back.
                byte[] signed = d.Sign(originalPdf, signature, txtPIN.Text, user.TaiKhoanKySo, 0, user.HoVaTen, pageNumber, sigXX, sigYY, width, height, "http://tsa.ca.gov.vn");
                System.IO.File.WriteAllBytes(resultFilePath, signed);
                // The file row now points at the signed copy, while the unsigned file stays on
                // disk. Signing the signed copy again yields a name ending in
                // "_signed1_signed1.pdf".
                vb.Name = vb.Name.Replace(".pdf", "_signed1.pdf");
                vb.Path = vb.Path.Replace(".pdf", "_signed1.pdf");
                db.SubmitChanges();

                lblStatus.Text = "Đã ký tập tin: " + vb.Name;
                // Rebinding resets the coordinate boxes to "0", then reselects the renamed file
                // and clears the signature image.
                bindrcbFilesLst();
                RadComboBoxItem foundItem = rcbFilesLstKySo.Items.FindItemByText(vb.Name);
                if (foundItem != null)
                {
                    foundItem.Selected = true;
                    urlx = vb.Path;
                    sigImageurl = "";
                }

                lblStatus.Visible = true;
            }
            catch (Exception e1)
            {
                // Any failure in the steps above is shown as its exception message in the status
                // label.
                lblStatus.Text = e1.Message;
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Fills the signing combo from the Id query string and adds a final "Không ký" item with
        /// value "0", which the handlers treat as no file chosen. It also resets the signature
        /// position to 0, 0.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var pdfFiles = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLstKySo.DataSource = pdfFiles;
            rcbFilesLstKySo.DataValueField = "Id";
            rcbFilesLstKySo.DataTextField = "Name";
            rcbFilesLstKySo.DataBind();
            rcbFilesLstKySo.Items.Add(new RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }
    }
}
