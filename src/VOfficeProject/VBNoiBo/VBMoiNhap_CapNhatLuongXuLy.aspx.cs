/*
 * Lets a user edit the processing flow of one internal document, picked by the Id query-string
 * value, as a tree of people with roles, and then save it together with a log entry, an opinion
 * entry, uploaded attachments and optional notifications. On first load the stored flow XML is
 * parsed into a list of clsLuongXuLy nodes, and a staff tree of departments and people is built.
 * Both lists are kept in Session under keys that end with a random page id held in ViewState. Each
 * postback handler for adding, deleting or resetting reads that session list, changes it and
 * rebinds rtvLuongXuLy from it, so the session list, not the rendered tree, holds the real state.
 * hlSubmit_Click turns the final list back into XML, derives the responsible-person fields from
 * the RoleID codes and makes one SubmitChanges call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Telerik.Web.UI;
using System.Xml;
using Telerik.Web.UI.Calendar;
using Telerik.Web.UI.GridExcelBuilder;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap_CapNhatLuongXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Subfolder name used both in the physical path des and in the virtual path resultPath;
        /// because it is static, one value serves every page instance.
        /// </summary>
        public static string folderPath = "VanBanNoiBonqtfile";
        /// <summary>
        /// Physical base folder for attachments. Page_Load appends the current year folder and then
        /// the month folder, and the month is not zero-padded, so the fifth month gives folder 5.
        /// The initializer runs for each page instance, so these appends do not build up across
        /// requests.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Virtual path stored in each attachment record; Page_Load extends it to
        /// /Uploads/VanBanNoiBonqtfile/year/month/ so that it names the same folder as des.
        /// </summary>
        public string resultPath = @"/Uploads/" + folderPath;
        /// <summary>
        /// Data context created in Page_Load on every request and used by bindCanBoTree, addToNode
        /// and hlLamLai_Click; loadDetail and hlSubmit_Click open their own.
        /// </summary>
        private DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The year and month folders are checked and created on every request, postbacks
            // included, before any upload is saved into them.
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des = des + @"\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The trailing slash lets hlSubmit_Click append a file name directly when it builds an
            // attachment Path.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {

                // Random key added to the end of the LuongXuLy and UserByPhongBan Session keys. It
                // lives in ViewState, so postbacks of this page find their own lists, while a
                // second open copy of the page in the same session draws a different key.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                loadDetail();
            }
        }
        /// <summary>
        /// Fills the page on first load: the flow tree, the document labels, the party flag and
        /// then the staff tree, which depends on that flag.
        /// </summary>
        private void loadDetail()
        {
            // Chỉ đạo is the role selected by default on first load.
            rbCD.Checked = true;
            DataClassesDataContext db = new DataClassesDataContext();

            List<clsUsers> lstUsers = new List<clsUsers>();
            var lstCanbo = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            // Convert.ToInt32 turns a missing Id into 0.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            // Seeds the session list with only the root, so a record with a null flow or the empty
            // <DocumentElement /> value still shows a tree; otherwise loadTreeViewFromXML replaces
            // the whole list.
            loadTreeView(null);
            if (detail.LuongXuLy != null && detail.LuongXuLy != "<DocumentElement />")
            {
                loadTreeViewFromXML(detail.LuongXuLy);
            }

            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }

            var LoaiVanBan = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (LoaiVanBan != null)
            {
                lblPhanLoai.Text = LoaiVanBan.TenLoaiVanBan;
            }
            // A null IsDang leaves rbIsDang at its markup default.
            if (detail.IsDang.HasValue)
            {
                if (detail.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }
            // Must run after rbIsDang is set, because the department filter reads its selected
            // value.
            bindCanBoTree();
        }

        #region Build Tree
        /// <summary>
        /// Bind User by phong ban to treeview
        /// </summary>
        private void bindCanBoTree()
        {
            // Builds a flat list of department and person nodes for rtvUserByPhongBan; the tree
            // shape comes from each node's ParentNode matching another node's NodeID.
            var lstCanBo = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            // With the party flag set, only departments whose IsDang is true are kept; otherwise
            // only those with IsDang null or false are kept.
            List<DM_PhongBan> dmPhongBan = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu).ToList();

            List<clsCanBoXuLyTreeNode> lstCanBoTreeNode = new List<clsCanBoXuLyTreeNode>();
            // A department whose parent was filtered out gets no ParentNode and shows at the top
            // level instead of disappearing.
            HashSet<int> myphongBanIDs = new HashSet<int>(dmPhongBan.Select(o => o.Id));
            List<clsCanBoXuLyTreeNode> listCanBo = new List<clsCanBoXuLyTreeNode>();
            foreach (DM_PhongBan dm in dmPhongBan)
            {
                clsCanBoXuLyTreeNode canBoTreeNode = new clsCanBoXuLyTreeNode();
                canBoTreeNode.NodeID = dm.Id.ToString();
                canBoTreeNode.NodeTitle = dm.TenPhongBan;
                // The department's contact (TenNguoiLienHe, a person code) is kept on the node so
                // getSelectedCB can map a checked department to that person.
                canBoTreeNode.LienHe = dm.TenNguoiLienHe;
                canBoTreeNode.IsPhongBan = true;
                if (dm.ParentID != null)
                {
                    if (myphongBanIDs.Contains(dm.ParentID.Value))
                    {
                        canBoTreeNode.ParentNode = dm.ParentID.Value.ToString();
                    }

                }
                lstCanBoTreeNode.Add(canBoTreeNode);
            }
            var lstDMChucVu = db.DM_ChucVus;
            foreach (clsCanBoXuLyTreeNode phongban in lstCanBoTreeNode)
            {
                foreach (DanhBa number in lstCanBo)
                {
                    // Membership is a text match on PhongBan, which holds entries of the form
                    // id#name;. A person listed as 3#Phòng A;8#Lãnh đạo Cảng vụ; therefore appears
                    // under each of those two departments, with the same NodeID both times.
                    if (number.PhongBan != null && number.PhongBan.Contains("#" + phongban.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode canBoTreeNode = new clsCanBoXuLyTreeNode();
                        canBoTreeNode.NodeID = number.MaDanhBa;
                        canBoTreeNode.NodeTitle = number.HoVaTen;
                        if (number.ChucVu != null)
                        {
                            // Only the first ChucVu entry counts. Its text before # is parsed as a
                            // DM_ChucVus Id, and that position's MaChucVu is appended to the name
                            // after " - ".
                            string[] arrChucVu = number.ChucVu.Split(';');
                            if (Enumerable.Count(arrChucVu[0]) > 0)
                            {
                                string[] arrCV = arrChucVu[0].Split('#');
                                canBoTreeNode.NodeTitle += " - " + lstDMChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }

                        // Person nodes point at the department's numeric id, while their own
                        // NodeID is the person code (MaDanhBa), so both kinds share one id space
                        // in the tree.
                        canBoTreeNode.ParentNode = phongban.NodeID.ToString();
                        listCanBo.Add(canBoTreeNode);

                    }
                }
            }
            foreach (clsCanBoXuLyTreeNode canbo in listCanBo)
            {
                lstCanBoTreeNode.Add(canbo);
            }
            rtvUserByPhongBan.DataSource = lstCanBoTreeNode;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();
            // Cached for getSelectedCB, which maps checked node values back to these objects.
            Session["UserByPhongBan" + this.ViewState["_PageID"]] = lstCanBoTreeNode;

        }
        /// <summary>
        /// Bind Luong xu ly to treeview
        /// </summary>
        /// <param name="row"></param>
        private void loadTreeView(clsLuongXuLy row)
        {
            // Either starts a new flow list holding only the root node (row null) or appends row
            // to the session list. It then rebinds rtvLuongXuLy and writes the list back to
            // Session. Callers that pass a row rely on the session list already existing.
            List<clsLuongXuLy> lstLuongXuLy;
            if (row == null)
            {
                lstLuongXuLy = new List<clsLuongXuLy>();
                row = new clsLuongXuLy();
                // hlSubmit_Click and rtvLuongXuLy_NodeDataBound recognise the root by the text
                // root inside this id.
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                lstLuongXuLy.Add(row);
            }
            else
            {

                lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
                lstLuongXuLy.Add(row);
            }

            if (rtvLuongXuLy.SelectedNode != null)
            {
                string a = rtvLuongXuLy.SelectedNode.Text;
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();

            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
            // After each bind, the first node whose title contains Chỉ đạo is selected, or failing
            // that the Người gửi node, so the next person added goes under the director or the
            // sender by default. FindNodeByText needs the exact title.
            var selectedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (selectedNode == null)
            {
                selectedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            }
            if (selectedNode != null)
            {
                var mySelectedNode = rtvLuongXuLy.FindNodeByText(selectedNode.Title);
                if (mySelectedNode != null)
                    mySelectedNode.Selected = true;
            }

        }

        /// <summary>
        /// Bind Luong xu ly from XML to treeview
        /// </summary>
        /// <param name="xmlString"></param>
        private void loadTreeViewFromXML(string xmlString)
        {
            // Replaces the session flow list with the nodes stored in the XML and drops exact
            // repeats.
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);

                // Each TableLuongXuLyVBDen row must carry NodeID, Title, RoleID and Roles
                // elements; only ParentNode may be missing.
                XmlNodeList nodes = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                HashSet<string> lstNodeParentNodeRoleId = new HashSet<string>();
                foreach (XmlNode myNode in nodes)
                {
                    clsLuongXuLy luongXuLy = new clsLuongXuLy();
                    luongXuLy.NodeID = myNode["NodeID"].InnerText;
                    luongXuLy.Title = myNode["Title"].InnerText;

                    if (myNode["ParentNode"] != null)
                    {
                        // XmlElement.IsEmpty is true only for the self-closing form such as
                        // <ParentNode />. That form leaves the property null, while
                        // <ParentNode></ParentNode> yields an empty string.
                        if (!myNode["ParentNode"].IsEmpty)
                        {
                            luongXuLy.ParentNode = myNode["ParentNode"].InnerText;
                        }
                    }
                    if (!myNode["RoleID"].IsEmpty)
                    {
                        luongXuLy.RoleID = myNode["RoleID"].InnerText;
                    }
                    // The duplicate key is NodeID|ParentNode|RoleID. The same person may appear
                    // under two parents or in two roles, but a row repeating all three is skipped
                    // together with its stamps.
                    string myKey = luongXuLy.NodeID + "|" + luongXuLy.ParentNode + "|" + luongXuLy.RoleID;
                    if (lstNodeParentNodeRoleId.Add(myKey))
                    {
                        if (!myNode["Roles"].IsEmpty)
                        {
                            luongXuLy.Roles = myNode["Roles"].InnerText;
                        }
                        // The read, opinion and state stamps stay with the people who stay in the flow.
                        var stamps = XuLy.Convert_LuongXuLy_toList("<DocumentElement>" + myNode.OuterXml + "</DocumentElement>")[0];
                        // Wrapping the single row as a one-row document lets
                        // XuLy.Convert_LuongXuLy_toList parse its DaDoc, DaChoYKien, TrangThai and
                        // CongViec fields, and index 0 takes that row.
                        luongXuLy.DaDoc = stamps.DaDoc; luongXuLy.DaChoYKien = stamps.DaChoYKien; luongXuLy.TrangThai = stamps.TrangThai; luongXuLy.CongViec = stamps.CongViec;
                        lstLuongXuLy.Add(luongXuLy);
                    }
                }
            }
            else
            {
                // With null XML the list ends up holding only the root node.
                clsLuongXuLy luongXuLy = new clsLuongXuLy();
                luongXuLy.NodeID = ";root;";
                luongXuLy.Title = "Luồng xử lý";
                lstLuongXuLy.Add(luongXuLy);
                clsLuongXuLy luongXuLy2 = new clsLuongXuLy();
                luongXuLy2.NodeID = ";" + this.User.Identity.Name + ";";
                luongXuLy2.ParentNode = ";root;";
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;

            var selectedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (selectedNode == null)
            {
                selectedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            }
            if (selectedNode != null)
            {
                // Unlike loadTreeView, if the chosen default title is not rendered, the root is
                // selected instead.
                var mySelectedNode = rtvLuongXuLy.FindNodeByText(selectedNode.Title);
                if (mySelectedNode != null)
                    mySelectedNode.Selected = true;
                else rtvLuongXuLy.FindNodeByText("Luồng xử lý").Selected = true;
            }

        }

        #endregion

        #region Nút lưu
        /// <summary>
        /// Saves the edited flow, the attachments, a log entry and an opinion entry to the record
        /// named by the Id query string, can send notifications, and asks the client to close the
        /// popup. Record changes are collected on one data context and written by the single
        /// SubmitChanges at the end, while files are written to disk as soon as they are read.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Cập nhật lưu nhật ký xử lý
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            // Response.Redirect ends the request here, so nothing below runs when the session list
            // is gone.
            if (Session["LuongXuLy" + this.ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }
            List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];

            // NhomXuLyTiep becomes ;id1;id2;... of every node except the root and the sender. For
            // example, ;root;, ;a; (Người gửi), ;b; (Chỉ đạo) and ;c; (Phối hợp) give ;b;c;.
            detail.NhomXuLyTiep = ";";
            foreach (clsLuongXuLy luongxuly in lstLuongXuLy)
            {
                if (!luongxuly.Title.Contains("Người gửi") && !luongxuly.NodeID.Contains("root"))
                    detail.NhomXuLyTiep += luongxuly.NodeID.Replace(";", "") + ";";
                if (luongxuly.RoleID != null && luongxuly.NodeID != null)
                {
                    // Roles are read from their RoleID codes, and a later match overwrites an
                    // earlier one. NguoiChuTri keeps its stored value unless a ;ct; node is
                    // present. NguoiXuLyChinh is set only for an ;xlc; node whose parent is the
                    // current NguoiChuTri, so the chủ trì node must come first in list order,
                    // which is the order nodes were added.
                    if (luongxuly.RoleID == ";ct;")
                    {
                        detail.NguoiChuTri = luongxuly.NodeID.Replace(";", "");
                    }
                    if (luongxuly.RoleID == ";xlc;" && luongxuly.ParentNode.Replace(";", "") == detail.NguoiChuTri)
                    {
                        detail.NguoiXuLyChinh = luongxuly.NodeID.Replace(";", "");
                    }
                    // Uses Contains rather than equality, so a combined code string holding ;cd;
                    // also counts.
                    if (luongxuly.RoleID.Contains(";cd;"))
                    {
                        detail.NguoiPhuTrach = luongxuly.NodeID.Replace(";", "");
                    }
                }
            }
            // Everyone in the next-processing group starts out as not yet processed.
            detail.DanhSachNguoiChuaXuLy = detail.NhomXuLyTiep;
            // The flow is written back as XML in its current list order.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLy);
            List<clsNhatKy> lstNhatKyXuLy = XuLy.Convert_NhatKy_toList(detail.vbdLog);
            detail.IsDang = rbIsDang.SelectedValue == "1" ? true : false;

            // Attachment ids are assigned here, not by the database: the highest existing Id, or 0
            // for an empty table, then plus one per file, so the first file into an empty table
            // gets Id 1.
            long inc = 0;
            if (db.VanBanNoiBonqtfiles.Count() > 0)
            {
                inc = db.VanBanNoiBonqtfiles.Max(o => o.Id);
            }
            clsNhatKy nhatky = new clsNhatKy();

            #region Code xử lý file đính kèm

            #region Lưu file đính kèm

            foreach (UploadedFile fileDK in this.rauFiles.UploadedFiles)
            {
                int PathCount = 0;
                var desServ = Server.MapPath("~" + resultPath);
                var path = Path.Combine(desServ, fileDK.GetNameWithoutExtension() + fileDK.GetExtension());
                var bbName = fileDK.GetNameWithoutExtension() + fileDK.GetExtension();
                // An existing file is never overwritten. If report.pdf is taken it tries
                // report_1.pdf, report_2.pdf and so on, and the chosen name becomes both the
                // stored Name and the end of Path.
                while (File.Exists(path))
                {
                    PathCount++;
                    path = Path.Combine(desServ, fileDK.GetNameWithoutExtension() + "_" + PathCount.ToString() + fileDK.GetExtension());
                    bbName = fileDK.GetNameWithoutExtension() + "_" + PathCount.ToString() + fileDK.GetExtension();
                }


                fileDK.SaveAs(path);
                VanBanNoiBonqtfile itemNew = new VanBanNoiBonqtfile();
                itemNew.Id = ++inc;
                itemNew.Name = bbName;
                itemNew.VanBanFileId = detail.Id;
                itemNew.Path = resultPath + bbName;
                db.VanBanNoiBonqtfiles.InsertOnSubmit(itemNew);
                // ATT collects the saved names with a trailing comma, for example a.pdf,b_1.pdf,
                nhatky.ATT += bbName + @",";


            }
            #endregion

            #endregion

            // STT is the 1-based position of the new entry: with three logged entries it becomes
            // 4.
            nhatky.STT = (lstNhatKyXuLy.Count() + 1).ToString();
            nhatky.ID = Guid.NewGuid().ToString();
            // The display name is found in Users by the login account; the same text fills the
            // opinion entry below.
            nhatky.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;


            nhatky.UserName = this.User.Identity.Name;
            nhatky.Time = DateTime.Now;
            nhatky.Title = "Cập nhật luồng xử lý";
            nhatky.Body = txtYKienXuLy.Text;
            lstNhatKyXuLy.Add(nhatky);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatKyXuLy);

            #region Lưu ý kiến xử lý và ngày xử lý

            // The same opinion text is stored a second time in the YKienXuLy list, with its own
            // Guid and sequence number.
            List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            clsYKienXuLy yKienXuLy = new clsYKienXuLy();
            yKienXuLy.STT = (lstYKienXuLy.Count() + 1).ToString();
            yKienXuLy.Id = Guid.NewGuid().ToString();
            yKienXuLy.User = nhatky.User;

            yKienXuLy.UserName = this.User.Identity.Name;
            yKienXuLy.Time = DateTime.Now;
            yKienXuLy.Title = "Cập nhật luồng xử lý";
            yKienXuLy.Body = txtYKienXuLy.Text;
            lstYKienXuLy.Add(yKienXuLy);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);



            #endregion

            string Message = "";
            Message = "Văn bản " + detail.SoGhiSo + " vừa được thêm mới/cập nhật";
            if (detail.NhomXuLyTiep != null)
            {
                // Notifications go to the NhomXuLyTiep group only when at least one of SMS, email
                // or internal message is ticked, and they are sent before SubmitChanges runs.
                if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
                {
                    clsSMS_TNNB_Email objclsSMS_TNNB_Email = new clsSMS_TNNB_Email();
                    objclsSMS_TNNB_Email.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked, Message, detail.NhomXuLyTiep, this.User.Identity.Name);
                }
            }
            db.SubmitChanges();
            // Runs the client function CloseAndRebind once the response loads; because of the key
            // mykey, a second registration with the same key is ignored.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }


        #endregion

        #region Luồng xử lý

        #region Người xử lý - Bulk Insert

        /// <summary>
        /// Turns the checked nodes of rtvUserByPhongBan into new flow nodes whose ids are wrapped
        /// as ;code; and whose titles have no role suffix yet. A checked department stands for its
        /// contact person, a department without a contact is ignored, and the signed-in user is
        /// always left out.
        /// </summary>
        private List<clsLuongXuLy> getSelectedCB()
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            List<clsCanBoXuLyTreeNode> checkedNodeList = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + this.ViewState["_PageID"]];
            foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
            {
                if (!string.IsNullOrEmpty(node.Value))
                {
                    // A person listed in two departments has two tree nodes with the same value;
                    // the lookup takes the first, which gives the same code and title in either
                    // case.
                    var canbo = checkedNodeList.FirstOrDefault(o => o.NodeID == node.Value);
                    if (canbo != null && canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))
                    {
                        canbo = null;
                    }
                    if (canbo != null)
                    {
                        // Only department nodes carry LienHe, so this swaps a department for its
                        // contact. A contact who is not in the staff tree becomes null and is
                        // skipped.
                        if (canbo.LienHe != null && canbo.LienHe != "")
                        {
                            canbo = checkedNodeList.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                        }
                    }

                    if (canbo != null)
                    {
                        // Compares the bare code with the login name, before the semicolons are
                        // added.
                        if (!canbo.NodeID.Equals(this.User.Identity.Name))
                        {
                            clsLuongXuLy selectedNodeObj = new clsLuongXuLy();
                            selectedNodeObj.NodeID = ";" + canbo.NodeID + ";";
                            selectedNodeObj.Title = canbo.NodeTitle;
                            lstLuongXuLy.Add(selectedNodeObj);
                        }

                    }
                }
            }
            return lstLuongXuLy;
        }

        /// <summary>
        /// Unchecks the first checked node until none remain, reading CheckedNodes again on each
        /// pass.
        /// </summary>
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }

        /// <summary>
        /// Places one person into the session flow under a parent chosen from that person's
        /// department, sets the role suffix and codes, and appends the node through loadTreeView.
        /// Returns false when the person is already in the flow, is unknown in DanhBas or has no
        /// department head in the flow, or when any exception occurs, including parentText not
        /// matching a node title.
        /// </summary>
        private bool addToNode(clsLuongXuLy row, string vaitro, string parentText)
        {
            try
            {
                List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
                var parentNode = lstLuongXuLy.FirstOrDefault(o => o.Title == parentText);

                row.ParentNode = parentNode.NodeID;
                // The duplicate test is a title substring match on the bare name, so a person
                // already present in any role is refused, as is anyone whose name is part of an
                // existing title.
                if (lstLuongXuLy.Where(o => o.Title.Contains(row.Title)).Count() > 0)
                {
                    return false;
                }

                DanhBa objDanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(row.NodeID.Replace(";", "")));
                if (objDanhBa == null)
                {
                    return false;
                }
                // Members of the 8#Lãnh đạo Cảng vụ; department keep parentText as their parent;
                // everyone else is placed by the rules below.
                if (!objDanhBa.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
                {
                    // A selected flow node wins, matched as the first title that contains its
                    // text.
                    if (rtvLuongXuLy.SelectedNode != null)
                    {
                        row.ParentNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains(rtvLuongXuLy.SelectedNode.Text)).NodeID;
                    }
                    else
                    {
                        // With nothing selected and no (Chỉ đạo) node in the flow, ParentNode
                        // stays at the parentText node.
                        var rootNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("(Chỉ đạo)"));
                        if (rootNode != null)
                        {
                            // This is an exact match on the whole PhongBan text, not on a single
                            // id#name entry.
                            if (objDanhBa.PhongBan.Equals("Các đơn vị trực thuộc cục IXVORIA"))
                            {
                                row.ParentNode = rootNode.NodeID;
                            }
                            else
                            {
                                // Uses only the first PhongBan entry: 5#Phòng A;2#Phòng B; gives
                                // the department name Phòng A, which is then looked up by exact
                                // TenPhongBan.
                                string[] arrPhongBan = objDanhBa.PhongBan.Split(';');
                                string[] PhongBanNguoiGui = arrPhongBan[0].Split('#');
                                string tenPhongBan = PhongBanNguoiGui[1];
                                DM_PhongBan myPhongBan = db.DM_PhongBans
                                        .FirstOrDefault(o => o.TenPhongBan.Equals(tenPhongBan));

                                // The department's contact person goes directly under the
                                // director. Other staff go under their contact's flow node, found
                                // by the contact's HoVaTen inside a title.
                                if (objDanhBa.MaDanhBa == myPhongBan.TenNguoiLienHe)
                                {
                                    row.ParentNode = rootNode.NodeID;
                                }
                                else
                                {
                                    string myTenTruongPhong = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == myPhongBan.TenNguoiLienHe).HoVaTen;
                                    var lstTruongPhong = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains(myTenTruongPhong));
                                    if (lstTruongPhong != null)
                                    {
                                        row.ParentNode = lstTruongPhong.NodeID;
                                    }
                                    else
                                    {
                                        // If the department head is not yet in the flow, the
                                        // person is not added and a status message is shown.
                                        lblStatus.Text = "Chưa chọn lãnh đạo phòng cho tài khoản này";
                                        lblStatus.Visible = true;
                                        return false;
                                    }
                                }
                            }

                        }
                    }
                }
                // Each role appends its label to the title, sets the RoleID and Roles codes and
                // moves the radio buttons on. After Chỉ đạo, rbCD is disabled and Chủ trì is
                // pre-selected if still enabled; after Chủ trì, the same happens for Xử lý chính;
                // after Xử lý chính, Phối hợp is checked. An unknown vaitro adds nothing yet still
                // returns true.
                switch (vaitro)
                {
                    case "Chỉ đạo":
                        row.Title += "(Chỉ đạo)";
                        row.RoleID = ";cd;";
                        row.Roles = ";Chỉ đạo;";
                        rbCD.Checked = false;
                        rbCD.Enabled = false;
                        if (rdCT.Enabled == true)
                        {
                            rdCT.Checked = true;
                        }
                        loadTreeView(row);
                        break;
                    case "Chủ trì":
                        row.Title += "(Chủ trì)";
                        row.RoleID = ";ct;";
                        row.Roles = ";Chủ trì;";
                        rdCT.Checked = false;
                        rdCT.Enabled = false;
                        if (rdXLC.Enabled == true)
                        {
                            rdXLC.Checked = true;
                        }
                        loadTreeView(row);
                        break;
                    case "Xử lý chính":
                        row.Title += "(Xử lý chính)";
                        row.RoleID = ";xlc;";
                        row.Roles = ";Xử lý chính;";
                        loadTreeView(row);
                        rdXLC.Checked = false;
                        rdXLC.Enabled = false;
                        rdPH.Checked = true;
                        break;
                    case "Phối hợp":
                        row.Title += "(Phối hợp)";
                        row.RoleID = ";ph;";
                        row.Roles = ";Phối hợp;";
                        loadTreeView(row);
                        break;
                    case "Để biết":
                        row.Title += "(Để biết)";
                        row.RoleID = ";db;";
                        row.Roles = ";Để biết;";
                        loadTreeView(row);
                        break;
                }
            }
            catch (Exception)
            {
                return false;
            }
            // Clearing the selection means the next add uses the department-based placement unless
            // the user selects a flow node again.
            rtvLuongXuLy.SelectedNodes.Clear();
            return true;

        }
        #endregion

        #region Chọn vai trò
        /// <summary>
        /// Thêm cán bộ đang được chọn vào node cha và vẽ treeview

        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void hlThemCB_Click(object sender, EventArgs e)
        {
            // Any exception, such as no flow node matching the selected text, is swallowed without
            // a message.
            try
            {

                lblStatus.Visible = false;
                List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
                List<clsLuongXuLy> selectedNodeList = getSelectedCB();
                if (selectedNodeList.Count < 1)
                {
                    lblStatus.Text = "Chưa chọn cán bộ cần thêm";
                    lblStatus.Visible = true;
                    return;
                }

                // The role is taken from the radios in the order Chỉ đạo, Chủ trì, Xử lý chính,
                // Phối hợp, a later checked one overriding an earlier one, with Để biết as the
                // default. A single-holder role that is already in the flow stops with a message.
                string lxlParentText = "Luồng xử lý";
                string vaitro = "Để biết";
                if (rbCD.Checked)
                {
                    if (lstLuongXuLy.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0)
                    {
                        lblStatus.Text = "Đã có người chỉ đạo";
                        lblStatus.Visible = true;
                        return;
                    }
                    vaitro = "Chỉ đạo";
                }
                if (rdCT.Checked)
                {
                    if (rdCT.Checked)
                    {
                        if (lstLuongXuLy.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
                        {
                            lblStatus.Text = "Đã có người chủ trì";
                            lblStatus.Visible = true;
                            return;
                        }
                        vaitro = "Chủ trì";
                    }
                    vaitro = "Chủ trì";
                }
                if (rdXLC.Checked)
                {
                    if (lstLuongXuLy.Where(o => o.Title.Contains("Xử lý chính")).Count() > 0)
                    {
                        lblStatus.Text = "Đã có người xử lý chính";
                        lblStatus.Visible = true;
                        return;
                    }
                    vaitro = "Xử lý chính";
                }
                if (rdPH.Checked)
                {
                    vaitro = "Phối hợp";

                }
                // Unlike addToNode, the parent here is always the selected flow node, found by
                // exact title.
                if (rtvLuongXuLy.SelectedNode == null)
                {
                    lblStatus.Text = "Chưa chọn nhánh nhân lực cần thêm";
                    lblStatus.Visible = true;
                    return;
                }
                lxlParentText = rtvLuongXuLy.SelectedNode.Text;
                var selectedNode = lstLuongXuLy.FirstOrDefault(o => o.Title == lxlParentText);


                switch (vaitro)
                {
                    // Single-holder roles take only the first checked person. If that person's id
                    // is already in the flow, the handler returns without a message and without
                    // clearing the checks.
                    case "Chỉ đạo":
                        clsLuongXuLy luongXuLyParent = selectedNodeList.FirstOrDefault();
                        luongXuLyParent.ParentNode = selectedNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(luongXuLyParent.NodeID)).Count() > 0)
                        {
                            return;
                        }
                        luongXuLyParent.Title += "(Chỉ đạo)";
                        luongXuLyParent.RoleID = ";cd;";
                        luongXuLyParent.Roles = ";Chỉ đạo;";

                        loadTreeView(luongXuLyParent);
                        clear(rtvUserByPhongBan);
                        rbCD.Checked = false;
                        rbCD.Enabled = false;
                        break;
                    case "Chủ trì":
                        clsLuongXuLy luongXuLyParent1 = selectedNodeList.FirstOrDefault();
                        luongXuLyParent1.ParentNode = selectedNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(luongXuLyParent1.NodeID)).Count() > 0)
                        {
                            return;
                        }
                        luongXuLyParent1.Title += "(Chủ trì)";
                        luongXuLyParent1.RoleID = ";ct;";
                        luongXuLyParent1.Roles = ";Chủ trì;";

                        loadTreeView(luongXuLyParent1);
                        clear(rtvUserByPhongBan);
                        rdCT.Checked = false;
                        rdCT.Enabled = false;
                        break;

                    case "Phối hợp":
                        // Multi-holder roles add each checked person whose id is not yet in the
                        // flow, skipping duplicates one by one.
                        foreach (clsLuongXuLy luongXuLyChild in selectedNodeList)
                        {
                            luongXuLyChild.ParentNode = selectedNode.NodeID;
                            if (lstLuongXuLy.Where(o => o.NodeID.Equals(luongXuLyChild.NodeID)).Count() == 0)
                            {
                                luongXuLyChild.Title += "(Phối hợp)";
                                luongXuLyChild.RoleID = ";ph;";
                                luongXuLyChild.Roles = ";Phối hợp;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(luongXuLyChild);
                            }
                        }
                        break;
                    case "Xử lý chính":
                        clsLuongXuLy luongXuLyParent2 = selectedNodeList.FirstOrDefault();
                        luongXuLyParent2.ParentNode = selectedNode.NodeID;
                        if (lstLuongXuLy.Where(o => o.NodeID.Equals(luongXuLyParent2.NodeID)).Count() > 0)
                        {
                            return;
                        }
                        luongXuLyParent2.Title += "(Xử lý chính)";
                        luongXuLyParent2.RoleID = ";xlc;";
                        luongXuLyParent2.Roles = ";Xử lý chính;";
                        clear(rtvUserByPhongBan);
                        loadTreeView(luongXuLyParent2);
                        rdXLC.Checked = false;
                        rdXLC.Enabled = false;
                        break;
                    case "Để biết":
                        foreach (clsLuongXuLy luongXuLyChild in selectedNodeList)
                        {
                            luongXuLyChild.ParentNode = selectedNode.NodeID;
                            if (lstLuongXuLy.Where(o => o.NodeID.Equals(luongXuLyChild.NodeID)).Count() == 0)
                            {
                                luongXuLyChild.Title += "(Để biết)";
                                luongXuLyChild.RoleID = ";db;";
                                luongXuLyChild.Roles = ";Để biết;";
                                clear(rtvUserByPhongBan);
                                loadTreeView(luongXuLyChild);
                            }
                        }
                        break;

                }


            }
            catch (Exception)
            {

            }

        }

        #endregion

        #region Làm lại
        /// <summary>
        /// ReLoad tree view from XML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void hlLamLai_Click(object sender, EventArgs e)
        {
            // Rebuilds the flow from the saved record and drops unsaved edits. It starts from a
            // root-only list; if a stored node's title contains Phê duyệt, the flow becomes the
            // root plus that node relabelled Người gửi under the root, and otherwise the full
            // stored flow is reloaded.
            loadTreeView(null);
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var luongChiDao = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).FirstOrDefault(o => o.Title.Contains("Phê duyệt"));
            if (luongChiDao != null)
            {
                // For example, a title ending in (Phê duyệt) becomes one ending in (Người gửi).
                luongChiDao.Title = luongChiDao.Title.Replace("Phê duyệt", "Người gửi");
                luongChiDao.ParentNode = ";root;";
                loadTreeView(luongChiDao);
            }
            else
            {
                loadTreeViewFromXML(detail.LuongXuLy);
            }
            // Only Chỉ đạo and Chủ trì are re-enabled; rdXLC keeps its current state.
            rbCD.Enabled = true;
            rdCT.Enabled = true;
        }
        #endregion

        #region xoa
        /// <summary>
        /// Hàm xóa Node
        /// </summary>
        /// <param name="selectedNode"></param>
        private void delNodeLuongXuLy(RadTreeNode selectedNode)
        {
            // Removes a node and, depth first, every descendant shown under it in the rendered
            // tree; each level reads and rewrites the session list and rebinds.
            List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]]; ;
            foreach (RadTreeNode item in selectedNode.Nodes)
            {
                delNodeLuongXuLy(item);
            }
            lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]]; ;


            // Removes the first list entry whose title equals the node's text exactly; List.Remove
            // ignores a null, so a text with no match changes nothing.
            lstLuongXuLy.Remove(lstLuongXuLy.FirstOrDefault(o => o.Title == selectedNode.Text));

            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;


            // After removal, both rbCD and rdCT are re-enabled if no Chỉ đạo remains; otherwise
            // only rdCT is, whether or not a Chủ trì still exists.
            var deletedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (deletedNode == null)
            {
                deletedNode = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                rbCD.Enabled = rdCT.Enabled = true;
            }
            else
            {
                rdCT.Enabled = true;
            }
            if (deletedNode != null)
            {
                var mySelectedNode = rtvLuongXuLy.FindNodeByText(deletedNode.Title);
                if (mySelectedNode != null)
                    mySelectedNode.Selected = true;
            }
        }
        /// <summary>
        /// Xóa nút lánh đạo, nút nhóm cán bộ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void hlXoaCB_Click(object sender, EventArgs e)
        {
            try
            {
                // Deleting the root removes all nodes including the root; with nothing selected,
                // the resulting exception is swallowed.
                delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        protected void hlDoiXuLy_Click(object sender, EventArgs e)
        {

        }
        #endregion

        #region UI
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            //"ph" = Phối hợp. ;ct; = Chủ trì. ;cd; = Chỉ đạo.
            clsLuongXuLy data = (clsLuongXuLy)e.Node.DataItem;
            // Icon by RoleID code. ;Giao việc; reuses the Chỉ đạo icon, and other codes get no
            // icon.
            e.Node.EnableContextMenu = false;
            #region Set Node icon

            switch (data.RoleID)
            {
                case ";db;":// để biết
                    e.Node.ImageUrl = "/images/Tree/chutri1.png";
                    break;
                case ";ph;":// phối hợp
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png";
                    break;
                case ";xlc;":// xử lý chính
                    e.Node.ImageUrl = "/images/Tree/xuly.png";
                    break;
                case ";ct;":// chủ trì
                    e.Node.ImageUrl = "/images/Tree/chutri.png";
                    break;
                case ";cd;":// chỉ đạo
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":// giao việc
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;

            }
            // The root keeps the folder icon whatever its RoleID is.
            if (data.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (data.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            // TrangThai from the stored flow is shown as the tooltip.
            e.Node.ToolTip = data.TrangThai;
            #endregion
            // The signed-in user's own node and all of its ancestors are expanded.
            if (data.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }

        private void expandNodeByUser(RadTreeNode rtn)
        {
            // Walks up through ParentNode until Level 0, the top of the tree.
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {
            // A person is added as soon as they are checked. The role is chosen as in
            // hlThemCB_Click, except that the Để biết radio, when checked, overrides all the
            // others.
            lblStatus.Visible = false;
            List<clsLuongXuLy> lstLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + this.ViewState["_PageID"]];
            List<clsLuongXuLy> selectedNodeList = getSelectedCB();

            if (selectedNodeList.Count < 1)
            {
                return;
            }
            string lxlParentText = "Luồng xử lý";
            string vaitro = "Để biết";
            if (rbCD.Checked)
            {
                if (lstLuongXuLy.Where(o => o.Title.Contains("Chỉ đạo")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người chỉ đạo";
                    lblStatus.Visible = true;
                    return;
                }
                vaitro = "Chỉ đạo";
            }
            if (rdCT.Checked)
            {
                if (rdCT.Checked)
                {
                    if (lstLuongXuLy.Where(o => o.Title.Contains("Chủ trì")).Count() > 0)
                    {
                        lblStatus.Text = "Đã có người chủ trì";
                        lblStatus.Visible = true;
                        return;
                    }
                    vaitro = "Chủ trì";
                }
                vaitro = "Chủ trì";
            }
            if (rdXLC.Checked)
            {
                if (lstLuongXuLy.Where(o => o.Title.Contains("Xử lý chính")).Count() > 0)
                {
                    lblStatus.Text = "Đã có người xử lý chính";
                    lblStatus.Visible = true;
                    return;
                }
                vaitro = "Xử lý chính";
            }

            if (rdPH.Checked)
            {
                vaitro = "Phối hợp";
            }
            if (rdpDeBiet.Checked)
            {
                vaitro = "Để biết";
            }
            // Checks are cleared after getSelectedCB has read them, so the staff tree has no
            // checks left whatever addToNode returns.
            clear(rtvUserByPhongBan);
            if (selectedNodeList.Count(o => o.NodeID == "DVTT") > 0)
            {
                foreach (clsLuongXuLy clsLuongXuLy in selectedNodeList)
                {
                    if (clsLuongXuLy.NodeID != "DVTT")
                    {
                        if (vaitro == "Phối hợp" || vaitro == "Để biết")
                            addToNode(clsLuongXuLy, vaitro, lxlParentText);
                    }
                }
            }
            else
            {
                // Only the first checked person is placed, through addToNode with the root title
                // as the default parent, so its department rules pick the real parent.
                addToNode(selectedNodeList.FirstOrDefault(), vaitro, lxlParentText);
            }

        }

        /// <summary>
        /// Each role radio clears the staff checks, so people checked under the previous role are
        /// not carried over.
        /// </summary>
        protected void rdPH_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdpDeBiet_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rbCD_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdXLC_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void rdCT_Click(object sender, EventArgs e)
        {
            clear(rtvUserByPhongBan);
        }

        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbCheckAllLXL.Checked)
            {
                foreach (var nodes in rtvUserByPhongBan.GetAllNodes())
                {
                    // FullPath has no / only on top-level nodes, so checking all ticks only the
                    // top-level departments; getSelectedCB then treats each one as its contact
                    // person.
                    if (!nodes.FullPath.Contains("/"))
                        nodes.Checked = true;
                }

            }
            else
            {
                // Unchecking clears every node at every level.
                foreach (var nodes in rtvUserByPhongBan.GetAllNodes())
                {

                    nodes.Checked = false;
                }
            }
        }
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching the party flag rebuilds the staff tree and its session copy; the flow tree
            // stays as it is.
            bindCanBoTree();
        }
        #endregion



    }
}
