/*
 * Builds the form for registering an incoming document, then saves the document with its
 * attachments and processing flow. On first load, Page_Load fills the lookup combos and
 * loadTreeView seeds a flow tree holding only a root and the current user. That list is stored in
 * Session under a key built from a random per-form id kept in ViewState. hlSubmit_Click reads the
 * list back, checks the inputs and writes uploaded files to a year/month folder. It then queues
 * the document, its file rows, a log entry and possibly a new sender organization for a single
 * SubmitChanges call. rtvLuongXuLy_NodeDataBound sets each tree node's icon, style and tooltip as
 * it binds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using System.Xml;
namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_ThemMoi : System.Web.UI.Page
    {
        /// <summary>
        /// Created fresh in every Page_Load, so each request uses its own data context; the static
        /// web method cannot reach it and opens its own.
        /// </summary>
        private DataClassesDataContext db;
        /// <summary>
        /// Physical base folder for uploads, to which Page_Load appends the year and month on each
        /// request. It reads folderPath while the instance is being built, which works because the
        /// static field is initialized before any instance exists.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Virtual counterpart of des. After Page_Load it reads like
        /// "/Uploads/VanBanDennqtfile/&lt;year&gt;/&lt;month&gt;/" and serves both as the save
        /// location and as the prefix stored in each file row.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanDennqtfile";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Creates the year folder and then the month folder, one level at a time. The month is
            // not zero-padded, so month 3 gives folder "3", which matches the segment added to
            // resultPath below.
            des = des + DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // A random id per form instance keys the session copy of the flow tree, so two
                // forms open in one session keep separate lists; ViewState carries it across
                // postbacks.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Cleared here and refilled by loadDetail through loadTreeView(null);
                // hlSubmit_Click treats a missing list as a page that was never seeded.
                Session["LuongXuLy" + ViewState["_PageID"].ToString()] = null;
                loadDetail();

            }
        }
        /// <summary>
        /// Page method behind the sender autocomplete. It returns at most 10 sender organizations
        /// whose name contains the typed text, with the name as Text and the Id as Value. Being
        /// static it has no page instance, so it builds its own data context.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static Telerik.Web.UI.AutoCompleteBoxData GetCoQuanGuiVB(Telerik.Web.UI.RadAutoCompleteContext context)
        {
            //constract object for item list
            List<AutoCompleteBoxItemData> myitemList = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData result = new AutoCompleteBoxData();
            DataClassesDataContext tdb = new DataClassesDataContext();
            myitemList = new List<AutoCompleteBoxItemData>();

            //query to db
            var filteredItems = (from coQuan in tdb.DM_CoQuanGuiVBs
                                 where coQuan.TenCoQuanDonVi.Contains(context.Text)
                                 select coQuan).Take(10);

            foreach (var coQuan in filteredItems)
            {
                //child item
                AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
                item.Text = coQuan.TenCoQuanDonVi;
                item.Value = coQuan.Id.ToString();
                myitemList.Add(item);
            }
            result.Items = myitemList.ToArray();
            return result;


        }
        /// <summary>
        /// Binds the document type, urgency and confidentiality lists and preselects the "Thường"
        /// urgency when that item exists. It also defaults the issue date to today and the incoming
        /// number to "0", and seeds the flow tree with no XML.
        /// </summary>
        private void loadDetail()
        {
            #region Lấy tham số
            // Only types whose KieuLoaiVBValue equals this exact string are offered.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();


            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();
            RadComboBoxItem item = rcbMucKhan.FindItemByText("Thường");
            if (item != null)
                item.Selected = true;

            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();

            #endregion
            rdpNgayBanHanh.SelectedDate = DateTime.Now;
            User user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

            loadTreeView(null);
            txtSoVanBanDen.Text = "0";

        }
        /// <summary>
        /// Builds the flat node list behind rtvLuongXuLy and stores it in Session for
        /// hlSubmit_Click. With XML, each TableLuongXuLyVBDen row becomes a node, and each of
        /// DaDoc, DaChoYKien, TrangThai and CongViec that has content adds a detail child. With
        /// null, the list is just a root and the current user.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> list = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xmlString);
                XmlNodeList nl = doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");
                // Every row must contain NodeID, Title and the other seven elements, because the
                // indexer returns null for a missing one and reading it throws. IsEmpty is true
                // only for short-form elements such as <Roles/>, and those are skipped.
                foreach (XmlNode nod in nl)
                {
                    clsLuongXuLy node = new clsLuongXuLy();
                    node.NodeID = nod["NodeID"].InnerText;
                    node.Title = nod["Title"].InnerText;
                    if (!nod["ParentNode"].IsEmpty)
                        node.ParentNode = nod["ParentNode"].InnerText;
                    if (!nod["RoleID"].IsEmpty)
                        node.RoleID = nod["RoleID"].InnerText;
                    if (!nod["Roles"].IsEmpty)
                        node.Roles = nod["Roles"].InnerText;
                    if (!nod["DaDoc"].IsEmpty)
                    {
                        node.DaDoc = nod["DaDoc"].InnerText;
                        // Example: a row with NodeID ";u1;" and DaDoc text "x" adds child
                        // ";u1;DaDoc" titled "x" under ";u1;". Children are added to the list
                        // before their parent row.
                        clsLuongXuLy childnode = newItem(node.NodeID + "DaDoc", node.DaDoc, node.NodeID);
                        list.Add(childnode);
                    }
                    if (!nod["DaChoYKien"].IsEmpty)
                    {
                        node.DaChoYKien = nod["DaChoYKien"].InnerText;
                        clsLuongXuLy childnode = newItem(node.NodeID + "DaChoYKien", node.DaChoYKien, node.NodeID);
                        list.Add(childnode);
                    }
                    if (!nod["TrangThai"].IsEmpty)
                    {
                        node.TrangThai = nod["TrangThai"].InnerText;
                        clsLuongXuLy childnode = newItem(node.NodeID + "TrangThai", node.TrangThai, node.NodeID);
                        list.Add(childnode);
                    }
                    if (!nod["CongViec"].IsEmpty)
                    {
                        node.CongViec = nod["CongViec"].InnerText;
                        clsLuongXuLy childnode = newItem(node.NodeID + "CongViec", node.CongViec, node.NodeID);
                        list.Add(childnode);
                    }
                    list.Add(node);
                }

            }
            else
            {
                clsLuongXuLy node = new clsLuongXuLy();
                // NodeIDs carry surrounding semicolons, which hlSubmit_Click strips to get an
                // account and concatenates into NhomXuLyTiep. The root is recognised elsewhere
                // because its id contains "root".
                node.NodeID = ";root;";
                node.Title = "Luồng xử lý";
                list.Add(node);
                clsLuongXuLy childnode = new clsLuongXuLy();
                childnode.NodeID = ";" + User.Identity.Name + ";";
                childnode.ParentNode = ";root;";
                // Throws if the signed-in account has no User row, since user is dereferenced on
                // the next line.
                User user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                childnode.Title = user.Name + "(Người gửi)";
                list.Add(childnode);


            }

            rtvLuongXuLy.DataSource = list;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // This list, not the rendered tree, is what hlSubmit_Click reads, and the key must
            // match the one built from _PageID.
            Session["LuongXuLy" + ViewState["_PageID"].ToString()] = list;
        }
        /// <summary>
        /// Builds a detail child node that is shown under the flow node it describes.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy child = new clsLuongXuLy();
            child.NodeID = NodeID;
            child.Title = Title;
            child.ParentNode = ParentNode;
            return child;
        }
        /// <summary>
        /// Validates the inputs, then builds and saves the new document. Queries and writes happen
        /// only after all field checks pass. Errors from the later steps, including SubmitChanges,
        /// are shown as text in lblStatus.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                // No session list means the tree was never seeded under this _PageID, so the user
                // is sent to an error page.
                if (Session["LuongXuLy" + ViewState["_PageID"].ToString()] == null)
                 Response.Redirect("/PopupSorry.aspx");
                if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length == 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản gốc";
                    lblStatus.Visible = true;
                    return;
                }
                if (rdpNgayBanHanh.SelectedDate == null)
                {
                    lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    lblStatus.Visible = true;
                    return;
                }
                if (racNoiGui.Text.Length < 1)
                {
                    lblStatus.Text = "Chưa nhập nơi ban hành";
                    lblStatus.Visible = true;
                    return;
                }
              
                // Rejects an exact repeat: a record with the same original number, summary text
                // and issue date as an existing one.
                int CountVBDNew = db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) && o.TrichYeu.ToString().Equals(txtTrichYeu.Text) && o.NgayVanBan.Equals(rdpNgayBanHanh.SelectedDate.Value)).Count();
                if (CountVBDNew > 0)
                {
                    lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
                //Lưu văn bản đến
                long id = 0;

                // Ids are assigned here rather than by the database: the largest existing Id plus
                // one, or 1 for an empty table.
                if (db.VanBanDen_nqts.Count() > 0)
                {
                    id = db.VanBanDen_nqts.Max(o => o.Id);
                }
                VanBanDen_garlero vanbanden = new VanBanDen_garlero();
                vanbanden.Id = id + 1;
                vanbanden.TrichYeu = txtTrichYeu.Text;
                vanbanden.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vanbanden.NgayDen = vanbanden.NgayChuyen = DateTime.Now;
                vanbanden.HanXuLy = rdpHanXuLy.SelectedDate;
                // TheLoaiId is chosen only by whether a processing deadline was picked.
                if (vanbanden.HanXuLy != null)
                {
                    vanbanden.TheLoaiId = 4;
                }
                else
                {
                    vanbanden.TheLoaiId = 5;
                }
                vanbanden.SoGhiSo = txtSoVanBanGoc.Text;
                vanbanden.TrangThai = 66; // vb đến của đại địện
                vanbanden.TrangThaiHienThi = 1;

                List<clsLuongXuLy> listLuongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"].ToString()];
                clsNhatKy newnhatky = new clsNhatKy();

                // Walks the flow list to fill the role fields, so a later matching node overwrites
                // an earlier one. Stripping semicolons turns ";abc;" into the account "abc".
                foreach (clsLuongXuLy lxl in listLuongXuLy)
                {
                    if (lxl.RoleID != null && lxl.NodeID != null)
                    {
                        // The chair needs an exact RoleID match, while the other two roles use
                        // Contains, so a RoleID such as ";cd;pd;" sets both of them.
                        if (lxl.RoleID == ";ct;")
                            vanbanden.NguoiChuTri = lxl.NodeID.Replace(";", "");
                        if (lxl.RoleID.Contains(";cd;"))
                            vanbanden.NguoiPhuTrach = lxl.NodeID.Replace(";", "");

                        if (lxl.RoleID.Contains(";pd;"))
                        {
                            vanbanden.NguoiPheDuyet = lxl.NodeID.Replace(";", "");
                            // The approver's display name comes from DanhBa by MaDanhBa; if no
                            // entry matches, PheDuyet stays unset.
                            DanhBa dbObj = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vanbanden.NguoiPheDuyet));
                            if (dbObj != null)
                            {
                                vanbanden.PheDuyet = dbObj.HoVaTen;
                            }
                        }
                    }
                    // Every non-root node joins the next-processing group: ";u1;" followed by
                    // ";u2;" gives ";u1;;u2;", which the Replace below collapses to ";u1;u2;". The
                    // node titles go into the log entry's NhomXuLy.
                    if (!lxl.NodeID.Contains("root"))
                    {

                        vanbanden.NhomXuLyTiep += lxl.NodeID;
                        newnhatky.NhomXuLy += lxl.Title + ";";
                    }
                }
                vanbanden.NhomXuLyTiep = vanbanden.NhomXuLyTiep.Replace(";;", ";");
                // Only the creator is put in NhomXem, and likewise in DanhSachNguoiXem below.
                vanbanden.NhomXem = User.Identity.Name + ";";

                vanbanden.IsDang = rbIsDang.SelectedValue == "1";
                vanbanden.NoiGui = racNoiGui.Text;

                // A sender name typed freely and not yet in DM_CoQuanGuiVBs is added with Id max+1
                // (1 when the table is empty), with the name also used as its code and the first
                // DM_TinhThanhs row as its province. The row is only queued here and is stored by
                // the same SubmitChanges as the document.
                if (db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi == vanbanden.NoiGui).Count() < 1)
                {
                    int _max = 1;
                    if (db.DM_CoQuanGuiVBs.Count() > 0)
                    {
                        _max = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                    }
                    DM_CoQuanGuiVB cq = new DM_CoQuanGuiVB();
                    cq.Id = _max;
                    cq.MaDonVi = cq.TenCoQuanDonVi = vanbanden.NoiGui;
                    // Throws when DM_TinhThanhs is empty, since FirstOrDefault then returns null.
                    cq.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                    db.DM_CoQuanGuiVBs.InsertOnSubmit(cq);
                }

                vanbanden.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
                vanbanden.NguoiTao = User.Identity.Name;

                // The whole session list is serialized as the document's flow, including the root
                // and any detail child nodes.
                vanbanden.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(listLuongXuLy);
                vanbanden.NguoiKy = txtNguoiKy.Text;
                vanbanden.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
                vanbanden.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
                vanbanden.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vanbanden.NoiGuiKhongDau = XuLy.ConvertVN(vanbanden.NoiGui);
                vanbanden.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                vanbanden.ChucDanhHienThi = txtChucDanh.Text;
                vanbanden.Nam = System.DateTime.Now.Year;
                vanbanden.Thang = System.DateTime.Now.Month;


                //Lưu nhật ký
                List<clsNhatKy> vbnhatky = XuLy.Convert_NhatKy_toList(vanbanden.vbdLog);
                //Lưu file
                long idFile = 0;

                // File ids follow the same max-plus-one rule and are incremented per file inside
                // the loop, so several uploads get consecutive ids.
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    idFile = db.VanBanDennqtfiles.Max(o => o.Id);
                }

                // Each upload is written to disk at once, while its row is only queued and stored
                // together with the document. VanBanFileId uses vanbanden.Id, which is why the
                // document id is set before this loop.
                foreach (UploadedFile file in rauFiles.UploadedFiles)
                {
                    int nameIndex = 0;
                    string initpath = Server.MapPath("~" + resultPath);

                    string savepath = System.IO.Path.Combine(initpath, file.GetNameWithoutExtension() + file.GetExtension());
                    string fileName = file.GetNameWithoutExtension() + file.GetExtension();
                    // Fix trùng tên file
                    while (File.Exists(savepath))
                    {
                        // Collision rule: if "a.pdf" and "a_1.pdf" already exist in this month's
                        // folder, the upload is saved as "a_2.pdf", and fileName tracks the same
                        // name.
                        nameIndex++;
                        savepath = System.IO.Path.Combine(initpath, file.GetNameWithoutExtension() + "_" + nameIndex.ToString() + file.GetExtension());
                        fileName = file.GetNameWithoutExtension() + "_" + nameIndex.ToString() + file.GetExtension();

                    }

                    file.SaveAs(savepath);


                    VanBanDennqtfile vbdfile = new VanBanDennqtfile();
                    vbdfile.Id = ++idFile;

                    vbdfile.Name = fileName;
                    vbdfile.VanBanFileId = vanbanden.Id;
                    // The stored path is virtual, for example resultPath followed by "a_2.pdf".
                    vbdfile.Path = resultPath + fileName;

                    db.VanBanDennqtfiles.InsertOnSubmit(vbdfile);
                    // ATT becomes a comma-separated list with a trailing comma, and the opinion
                    // entry below reuses it.
                    newnhatky.ATT += fileName + ",";

                }
                //Lưu nhật ký
                newnhatky.STT = (vbnhatky.Count() + 1).ToString();
                // STT continues the existing log numbering, so with n prior entries the new one is
                // n+1.
                newnhatky.ID = Guid.NewGuid().ToString();
                newnhatky.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                newnhatky.UserName = User.Identity.Name;
                newnhatky.Time = System.DateTime.Now;
                newnhatky.Body = newnhatky.Title = "Chuyển xử lý";
                vbnhatky.Add(newnhatky);
                vanbanden.vbdLog = XuLy.Convert_NhatKy_ToXML(vbnhatky);
                //Y kiến xử lý
                List<clsYKienXuLy> yKienXuLyList = new List<clsYKienXuLy>();
                clsYKienXuLy newykienxuly = new clsYKienXuLy();
                // The new document starts its opinion history with this single entry numbered "1",
                // carrying the same attachment list as the log entry.
                newykienxuly.STT = "1";
                newykienxuly.Id = System.Guid.NewGuid().ToString();
                newykienxuly.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                newykienxuly.UserName = User.Identity.Name;
                newykienxuly.Time = System.DateTime.Now;
                newykienxuly.Body = newykienxuly.Title = "Văn thư đại diện nhập văn bản";
                newykienxuly.ATT = newnhatky.ATT;
                yKienXuLyList.Add(newykienxuly);
                vanbanden.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(yKienXuLyList);

                // Keeps whatever the user typed; loadDetail defaults this field to "0".
                vanbanden.SoVanBanDen = txtSoVanBanDen.Text;
                vanbanden.DanhSachNguoiXem = User.Identity.Name + ";";
                //Save
                this.db.VanBanDen_nqts.InsertOnSubmit(vanbanden);
                // One call inserts the document, its file rows and any new sender organization
                // together.
                this.db.SubmitChanges();
                // Runs the page's CloseAndRebind script on the client after a successful save.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception x)
            {
                lblStatus.Text = "Lỗi: " + x.Message;
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// Sets each node's icon from an exact RoleID match and gives titles containing "Ý kiến:"
        /// the orange class. It uses TrangThai as the tooltip and expands the current user's node
        /// along with its ancestors.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy list = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (list.RoleID)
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
            // Applied after the switch, so the root icon replaces any role icon.
            if (list.NodeID.Contains("root"))
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";

            if (list.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";

            }
            e.Node.ToolTip = list.TrangThai;
            if (list.NodeID == ";" + User.Identity.Name + ";") expandNodeByUser(e.Node);
        }
        /// <summary>
        /// Recurses up through ParentNode until it reaches the top level (Level 0), expanding each
        /// node on the way.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
    }
}
