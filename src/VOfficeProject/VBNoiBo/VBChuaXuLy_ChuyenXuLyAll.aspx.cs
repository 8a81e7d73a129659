/*
 * Forwards a batch of internal documents, given as comma-separated ids in the AllId query string,
 * to other staff in one step. On the first request it builds a department-and-staff tree and a
 * processing-flow list that starts with a root node and the sender. The flow list is kept in
 * Session under a key ending in a random page id held in ViewState. The user then checks staff,
 * picks a role and adds them under a selected flow node. On submit, each listed document's stored
 * flow, status lists, log and opinions are merged with that session flow, and all changes are
 * saved in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Telerik.Web.UI;
using System.Web.Configuration;
using System.IO;

namespace VOfficeProject.VBNoiBo
{

    public class VBChuaXuLy_ChuyenXuLyAll : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload folder. folderPath is static, so it is already set when this instance
        /// initializer runs. Page_Load then appends year and month subfolders and creates them if
        /// missing. Month is appended as an unpadded int, so March gives "3", not "03".
        /// </summary>
        public String des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Web-relative form of des; Page_Load appends "/year/month/" with the same unpadded month.
        /// </summary>
        public String resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Created in Page_Load and used by rgVBList_NeedDataSource; loadDetail and hlSubmit_Click
        /// create their own contexts instead.
        /// </summary>
        DataClassesDataContext db;

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected Label lblStatus;
        protected RadPane Radpane2;
        protected RadGrid rgVBList;
        protected TextBox txtYKienXuLy;
        protected RadComboBox rcbTrangThaiXuLy;
        protected CheckBox cbCheckAllLXL;
        protected RadTreeView rtvUserByPhongBan;
        protected RadButton rbCD;
        protected RadButton rdCT;
        protected RadButton rdXLC;
        protected RadButton rdPH;
        protected RadButton rdpDeBiet;
        protected LinkButton hlThemCB;
        protected LinkButton hlLamLai;
        protected LinkButton hlXoaCB;
        protected RadTreeView rtvLuongXuLy;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        /// <summary>
        /// Runs on every request, so the folder checks and the path suffixes are applied each time
        /// to fresh field values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Tao thu muc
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
                // add
                ViewState["_PageID"] = new Random().Next().ToString();
                // Must be cleared before loadDetail: loadTreeView(null) builds a new list, but the
                // following loadTreeView(row) reads this key and appends to it.
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();

                rbCD.Enabled = true;
                rdCT.Enabled = true;
                hlXoaCB.Visible = false;
                clsSession db_clsSecsion = new clsSession();
                List<Group> groups = db_clsSecsion.getGroupsByUserName(Page.User.Identity.Name);
                List<string> listRole = new List<string>();
                // Maps group names to role tokens; one group can add two tokens, and a token can
                // repeat, e.g. "Văn thư đến" and "Văn thư" both add "vanthu".
                foreach (Group g in groups)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            listRole.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            listRole.Add("donvi");
                            break;
                        case "Văn thư đến":
                            listRole.Add("vanthuden");
                            listRole.Add("vanthu");
                            break;
                        case "Văn thư đi":
                            listRole.Add("vanthudi");
                            break;
                        case "Văn thư":
                            listRole.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            listRole.Add("tonghop");
                            break;
                        // Trưởng phòng 
                        case "Phó trưởng phòng":
                        case "LDP":
                            listRole.Add("truongphong");
                            break;
                        case "CVP":
                            listRole.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            listRole.Add("lanhdao");
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a flat list of department nodes plus staff nodes linked by ParentNode, binds it
        /// to rtvUserByPhongBan, and stores it for getSelectedCB. It then seeds the flow with the
        /// root and the current user as sender.
        /// </summary>
        private void loadDetail()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> rootNodes = new List<clsUsers>();
            var danhbas = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.HoVaTen);
            // The later OrderBy makes ThuTu the sort key of the staff list; only entries with
            // TrangThai true are included.
            var ListuserByRole = danhbas.OrderBy(o => o.ThuTu).ToList();

            List<DM_PhongBan> dmPhongBanDB = db.DM_PhongBans.ToList();
            // The current user is searched only among active entries, so an inactive or unlisted
            // account takes the early-return path below.
            DanhBa dbUser = ListuserByRole.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

            //Kiem tra phogn ban
            if (dbUser == null || dbUser.PhongBan == null)
            {
                lblStatus.Text = "Tài khoản này không thuộc phòng ban nào";
                lblStatus.Visible = true;
                // Returning here leaves the flow Session key null, so hlSubmit_Click will redirect
                // instead of saving.
                return;
            }
            List<clsCanBoXuLyTreeNode> ListuserByPhongBan = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> ListuserByPhongBan2 = new List<clsCanBoXuLyTreeNode>();
            foreach (DM_PhongBan dmpb in dmPhongBanDB)
            {
                clsCanBoXuLyTreeNode treenode = new clsCanBoXuLyTreeNode();
                treenode.NodeID = dmpb.Id + "";
                treenode.NodeTitle = dmpb.TenPhongBan;
                treenode.LienHe = dmpb.TenNguoiLienHe;
                // Key in the form "Id#Name;" that is matched as a substring of each user's
                // PhongBan text. A user whose PhongBan is "3#A;5#B;" appears under both department
                // 3 and department 5.
                treenode.PhongBan = dmpb.Id + "#" + dmpb.TenPhongBan + ";";
                treenode.IsPhongBan = true;
                ListuserByPhongBan.Add(treenode);
            }
            
            var nodeIds = new HashSet<string>(ListuserByPhongBan.Select(o => o.NodeID));
            foreach (DM_PhongBan item in dmPhongBanDB)
            {
                var parentNode = ListuserByPhongBan.FirstOrDefault(o => o.NodeID == item.Id.ToString());
                if (parentNode != null)
                {
                    // A parent link is set only when the parent id is itself a listed department;
                    // otherwise ParentNode stays null and the department shows at the top level.
                    if (item.ParentID != null && nodeIds.Contains(item.ParentID.Value + ""))
                    {
                        parentNode.ParentNode = item.ParentID.Value + "";
                    }
                }
            }

           

            var tbChucVu = db.DM_ChucVus;
            foreach (clsCanBoXuLyTreeNode item in ListuserByPhongBan)
            {
                foreach (DanhBa user in ListuserByRole)
                {
                    if (user.PhongBan != null && user.PhongBan.Contains(item.PhongBan))
                    {
                        clsCanBoXuLyTreeNode userNode = new clsCanBoXuLyTreeNode();
                        userNode.NodeID = user.MaDanhBa;
                        userNode.NodeTitle = user.HoVaTen;
                        if (user.ChucVu != null)
                        {
                            // ChucVu holds "id#name;" entries; only the first entry's id is used
                            // to look up MaChucVu, giving titles like "Full Name - CODE".
                            String[] cv = user.ChucVu.Split(';');
                            if (cv[0].Count() > 0)
                            {
                                String[] arrCV = cv[0].Split('#');
                                // Each user with a position triggers its own lookup against
                                // DM_ChucVus.
                                userNode.NodeTitle += " - " + tbChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }

                        // Staff nodes use MaDanhBa as NodeID, so a user in two departments gets
                        // two nodes with the same NodeID under different parents.
                        userNode.ParentNode = item.NodeID.ToString();
                        ListuserByPhongBan2.Add(userNode);
                    }
                }
            }

          

            foreach (clsCanBoXuLyTreeNode item in ListuserByPhongBan2)
            {
                // Staff are appended after departments; RadTreeView builds the hierarchy from
                // DataFieldID and DataFieldParentID rather than from list order.
                ListuserByPhongBan.Add(item);
            }
            rtvUserByPhongBan.DataSource = ListuserByPhongBan;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();

            // getSelectedCB reads this list to turn checked tree nodes back into staff records.
            Session["UserByPhongBan" + ViewState["_PageID"]] = ListuserByPhongBan;

            //Bind Tree view Luong Xu Ly
            loadTreeView(null);

            //add Nguoi tao
            clsLuongXuLy row = new clsLuongXuLy();
            // The sender row sits under the root; its title suffix is what bindTreeView and
            // hlThemCB_Click search for when no "Chỉ đạo" row exists.
            row.Title = dbUser.HoVaTen + "(Người gửi)";
            row.NodeID = ";" + dbUser.MaDanhBa + ";";
            row.ParentNode = ";root;";
            // Roles and RoleID are both set to the same marker, which rtvLuongXuLy_NodeDataBound
            // uses for the icon.
            row.Roles = row.RoleID = ";Giao việc;";

            loadTreeView(row);
        }

        /// <summary>
        /// Parses AllId, dropping blanks, non-numbers and repeats, e.g. "5, 7,,5,x" becomes [5, 7].
        /// The grid is bound to a query of Id, SoGhiSo and TrichYeu for those ids; the query runs
        /// only when the grid enumerates it.
        /// </summary>
        protected void rgVBList_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            String AllId = Request.QueryString["AllId"];
            if (!string.IsNullOrWhiteSpace(AllId))
            {
                // parse và loại trùng
                List<int> idLst = new List<int>();
                foreach (var raw in AllId.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int id;
                    if (int.TryParse(raw.Trim(), out id) && !idLst.Contains(id))
                        idLst.Add(id);
                }

                // chọn thẳng Id + SoGhiSo + TrichYeu
                var items = db.VanBanNoiBo_nqts
                              .Where(vbd => idLst.Contains((int)vbd.Id))
                              .Select(vbd => new {
                                  vbd.Id,
                                  vbd.SoGhiSo,
                                  vbd.TrichYeu
                              });

                rgVBList.DataSource = items;
            }
            else
            {
                // With no AllId the grid is empty, so hlSubmit_Click has no rows to process.
                rgVBList.DataSource = null;
            }
        }


        // Load lại Tree view khi thêm mới
        private void loadTreeView(clsLuongXuLy row)
        {
            List<clsLuongXuLy> vblist;
            if (row == null)
            {
                //add Luong Xu Ly
                vblist = new List<clsLuongXuLy>();
                row = new clsLuongXuLy();
                row.NodeID = ";root;";
                row.Title = "Luồng xử lý";
                vblist.Add(row);
            }
            else
            {
                //add
                vblist = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                vblist.Add(row);
            }

            bindTreeView(vblist);
        }

        /// <summary>
        /// Binds the flow, writes it back to Session, and preselects a node so hlThemCB_Click has a
        /// parent: the first "Chỉ đạo" row, else the sender.
        /// </summary>
        private void bindTreeView(List<clsLuongXuLy> LXLList)
        {
            rtvLuongXuLy.DataSource = LXLList;
            rtvLuongXuLy.DataBind();
            Session["LuongXuLy" + ViewState["_PageID"]] = LXLList;

            //Select Luowng Xu Ly
            clsLuongXuLy node = LXLList.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
            if (node == null)
            {
                node = LXLList.FirstOrDefault(o => o.Title.Contains("Người gửi"));
            }
            if (node != null)
            {
                // Nodes are found by text, so row titles act as keys and must be unique for the
                // right node to be selected.
                RadTreeNode rtn = rtvLuongXuLy.FindNodeByText(node.Title);
                if (rtn != null)
                {
                    rtn.Selected = true;
                }
            }
        }

        /// <summary>
        /// For each document in the grid, merges the session flow into the stored flow, updates the
        /// person and status lists, and appends log and opinion entries. It then saves all
        /// documents together.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // The flow key is null when loadDetail returned early or the session no longer
                // holds it.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                    return;
                }
                DataClassesDataContext db = new DataClassesDataContext();
                var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                foreach (GridDataItem row in rgVBList.MasterTableView.Items)
                {
                    // Relies on Id being a data key of the grid.
                    int Id = Convert.ToInt32(row.GetDataKeyValue("Id"));
                    var VBN = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                    if (VBN == null)
                        continue;
                    //Luowng xử lý
                    List<clsLuongXuLy> LXLList = XuLy.Convert_LuongXuLy_toList(VBN.LuongXuLy) ?? (new List<clsLuongXuLy>());
                    List<clsLuongXuLy> vblist = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                    string NhomXuLyTiep = ""; //Lưu lại nhóm xử lý tiếp
                    // Add LXL vao VBDen
                    foreach (clsLuongXuLy item in vblist)
                    {
                        // Rows are read in insertion order, so a "Chủ trì" row added before an "Xử
                        // lý chính" row sets NguoiChuTri in time for the parent check below.
                        if (item.RoleID != null)
                        {
                            //Cập nhật lại chủ trì, xử lý chính, phụ trách vào VBden
                            if (item.RoleID == ";ct;")
                            {
                                VBN.NguoiChuTri = item.NodeID.Replace(";", "");
                            }

                            // The ";xlc;" row sets NguoiXuLyChinh only when its parent, with
                            // semicolons stripped, equals the NguoiChuTri value at this point.
                            if (item.RoleID == ";xlc;" && item.ParentNode.Replace(";", "") == VBN.NguoiChuTri)//Sửa thêm ParentNode là chủ trì
                            {
                                VBN.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                            }
                            //Fix lỗi phụ trách
                            if (item.RoleID.Contains(";cd;"))
                            {
                                VBN.NguoiPhuTrach = item.NodeID.Replace(";", "");
                            }
                        }

                        //Cập nhật số Xử lý chính mới
                        if (item.Title.Contains("Xử lý chính"))
                        {
                            // Membership test on a ";"-separated list: the name either opens the
                            // list or appears between semicolons.
                            if (VBN.NguoiXuLyChinh == null || (!VBN.NguoiXuLyChinh.StartsWith(User.Identity.Name + ";") && !VBN.NguoiXuLyChinh.Contains(";" + User.Identity.Name + ";")))
                            {
                                VBN.NguoiXuLyChinh += item.NodeID.Replace(";", "") + ";";
                            }
                        }

                        //Không lưu người gửi, luồng xử lý
                        if (item.NodeID.Contains(User.Identity.Name) == false && item.Title.Contains("Luồng xử lý") == false)
                        {
                            // Không lưu những người đã có trong DS veè đường dẫn và quyền
                            if (!LXLList.Any(o => o != null && o.NodeID == item.NodeID && o.RoleID == item.RoleID))
                            {
                                LXLList.Add(item);
                                //Nhom xu ly tiep

                                NhomXuLyTiep += item.NodeID.Replace(";", "") + ";";
                            }
                        }
                    }

                    // Stored flows may hold the user's NodeID with or without the surrounding
                    // semicolons, so both forms are matched.
                    clsLuongXuLy LXLUser = LXLList.FirstOrDefault(o => o.NodeID == (";" + User.Identity.Name + ";") || o.NodeID == (User.Identity.Name));

                    //Xử lý nếu là đang xử lý hoặc chuyển xử lý
                    if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
                    {
                        //Nguowif dang xu ly
                        if (LXLUser != null)
                        {
                            LXLUser.TrangThai = "Đang xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        }
                        // Concatenating onto a null list string yields just "name;", since C#
                        // string concatenation treats null as empty.
                        VBN.DanhSachNguoiDangXuLy = VBN.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                    }
                    else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                    {
                        VBN.DanhSachNguoiDaXuLy = VBN.DanhSachNguoiDaXuLy + User.Identity.Name + ";";

                        VBN.DanhSachNguoiChoYKien = VBN.DanhSachNguoiChoYKien + User.Identity.Name + ";";
                        if (LXLUser != null)
                        {
                            LXLUser.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        }
                        //trả về người xử lý đang xử lý
                        if (VBN.DanhSachNguoiDangXuLy != null)
                        {
                            // Replace removes every occurrence of "name;", including one that ends
                            // a longer name.
                            VBN.DanhSachNguoiDangXuLy = VBN.DanhSachNguoiDangXuLy.Replace(User.Identity.Name + ";", "");
                        }
                    }
                    else
                    {
                        VBN.DanhSachNguoiKhongXuLy = VBN.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                    }

                    //XuLy Y Kien
                    if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0 && LXLUser != null)
                    {
                        LXLUser.DaChoYKien = txtYKienXuLy.Text;
                        LXLUser.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }

                    VBN.NhomXuLyTiep += NhomXuLyTiep;

                    // trạng thái văn bản chuyển thành đang xử lý nếu người chủ trì gửi văn bản
                    if (VBN.TrangThai == 7 && VBN.NguoiChuTri != null && VBN.NguoiChuTri == User.Identity.Name)
                    {
                        VBN.TrangThai = 2;// chuyển thành  đang sử lý
                    }

                    //Danh sach người chưa xủ lý
                    VBN.DanhSachNguoiChuaXuLy = VBN.DanhSachNguoiChuaXuLy + NhomXuLyTiep;

                    // update người xem văn bản
                    bool exits = false;
                    if (VBN.DanhSachNguoiXem != null)
                    {
                        // Same start-or-";name;" membership test as above, so the viewer list
                        // gains each user once.
                        exits = VBN.DanhSachNguoiXem.StartsWith(Page.User.Identity.Name + ";") || VBN.DanhSachNguoiXem.Contains(";" + Page.User.Identity.Name + ";"); ;
                    }

                    if (exits == false)
                    {
                        VBN.DanhSachNguoiXem = VBN.DanhSachNguoiXem + Page.User.Identity.Name + ";";
                    }

                    //remove user xull lys
                    if (!String.IsNullOrEmpty(VBN.DanhSachNguoiChuaXuLy))
                    {
                        VBN.DanhSachNguoiChuaXuLy = VBN.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");
                    }


                    //Convert Luowng xu ly to xml
                    VBN.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(LXLList);


                    //ThemNhatKy
                    List<clsNhatKy> nhatky = XuLy.Convert_NhatKy_toList(VBN.vbdLog);
                    clsNhatKy newNhatKt = new clsNhatKy();
                    // Log numbering is one-based: an empty log gives the new entry STT "1".
                    newNhatKt.STT = (nhatky.Count() + 1).ToString();
                    newNhatKt.ID = Guid.NewGuid().ToString();
                    newNhatKt.User = (user == null ? User.Identity.Name : user.Name);
                    newNhatKt.UserName = User.Identity.Name;
                    newNhatKt.Time = DateTime.Now;
                    newNhatKt.Title = "Chuyển xử lý";
                    // Body starts null, so += leaves it holding just the opinion text.
                    newNhatKt.Body += txtYKienXuLy.Text;
                    newNhatKt.NhomXuLy = NhomXuLyTiep;
                    nhatky.Add(newNhatKt);
                    VBN.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatky);

                    //thêm ý kiến
                    List<clsYKienXuLy> loaiykiens = XuLy.Convert_YKienXuLy_toList(VBN.YKienXuLy);
                    clsYKienXuLy loaiykien = new clsYKienXuLy();
                    // Opinion numbering uses the current count, so the first opinion gets STT "0".
                    loaiykien.STT = (loaiykiens.Count()).ToString();
                    loaiykien.Id = Guid.NewGuid().ToString();
                    loaiykien.User = newNhatKt.User;
                    loaiykien.UserName = User.Identity.Name;
                    loaiykien.Time = DateTime.Now;
                    loaiykien.Title = "Chuyển xử lý";
                    loaiykien.Body = txtYKienXuLy.Text;
                    loaiykiens.Add(loaiykien);
                    VBN.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(loaiykiens);

                }
                // All documents are saved in one call; an exception before this point saves none
                // of them, and its message is shown in lblStatus.
                db.SubmitChanges();
                // Registers a startup call to CloseAndRebind after a successful save.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }

        /// <summary>
        /// Lấy danh sách người xử lý đã được check
        /// </summary>  
        /// <returns></returns>
        private List<clsLuongXuLy> getSelectedCB()
        {
            List<clsLuongXuLy> vblist = new List<clsLuongXuLy>();
            List<clsCanBoXuLyTreeNode> listUser = (List<clsCanBoXuLyTreeNode>)Session["UserByPhongBan" + ViewState["_PageID"]];
            foreach (RadTreeNode node in rtvUserByPhongBan.CheckedNodes)
            {
                // This fixed label expands to every entry whose ParentNode is "DVTT", then skips
                // the normal handling.
                if (node.Text == "Các đơn vị trực thuộc cục IXVORIA")
                {
                    var ListDVTT = listUser.Where(o => o.ParentNode == "DVTT");
                    foreach (clsCanBoXuLyTreeNode item in ListDVTT)
                    {
                        clsLuongXuLy row = new clsLuongXuLy();
                        row.NodeID = ";" + item.NodeID + ";";
                        row.Title = item.NodeTitle;
                        vblist.Add(row);

                    }
                    continue;
                }
                // Khong lay phong ban 
                if (!String.IsNullOrEmpty(node.Value))
                {
                    // Duplicate NodeIDs resolve to the first match; for a user listed under two
                    // departments both nodes carry the same NodeID.
                    clsCanBoXuLyTreeNode canbo = listUser.FirstOrDefault(o => o.NodeID == node.Value);

                    if (canbo == null)
                    {
                        continue;
                    }
                    //Kiem tra node phòng ban, không có người đại diện thì không thêm vào
                    if (canbo.IsPhongBan == true && String.IsNullOrEmpty(canbo.LienHe))
                    {
                        continue;
                    }

                    //Kiem tra node phòng ban, không có người đại diện , có lien he thì lien he thay
                    if (canbo.LienHe != null && canbo.LienHe != "")
                    {
                        clsCanBoXuLyTreeNode ct = listUser.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                        if (ct == null)
                        {
                            continue;
                        }
                        canbo = ct;
                    }

                    clsLuongXuLy row = new clsLuongXuLy();
                    if (canbo.NodeID != User.Identity.Name)
                    {
                        row.NodeID = ";" + canbo.NodeID + ";";
                        row.Title = canbo.NodeTitle;
                        vblist.Add(row);
                    }
                }

            }
            return vblist;
        }

        //remove checked
        public void clear(RadTreeView mTreeView)
        {
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }

        /// <summary>
        /// Adds the checked staff under the selected flow node with the chosen role, then rebinds
        /// the flow and unchecks the staff tree.
        /// </summary>
        protected void hlThemCB_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                List<clsLuongXuLy> vblist = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
                List<clsLuongXuLy> addRows = getSelectedCB();
                // Nothing checked (or everything filtered out) ends the click with no message.
                if (addRows.Count < 1)
                {
                    // Lỗi người chưa chọn đơn vị để chuyển xử lý
                    return;
                }
                // With no selection it only restores the default selection and returns; the user
                // must click again to add.
                if (rtvLuongXuLy.SelectedNode == null || rtvLuongXuLy.SelectedNode.Text.Length <= 0)
                {
                    clsLuongXuLy node = vblist.FirstOrDefault(o => o.Title.Contains("Chỉ đạo"));
                    if (node == null)
                    {
                        node = vblist.FirstOrDefault(o => o.Title.Contains("Người gửi"));
                    }
                    if (node != null)
                    {
                        RadTreeNode rtn = rtvLuongXuLy.FindNodeByText(node.Title);
                        if (rtn != null)
                        {
                            rtn.Selected = true;
                        }
                    }
                    return;
                }

                string lxlParentText = rtvLuongXuLy.SelectedNode.Text;
                // The parent is found by title, so titles must be unique in the flow.
                clsLuongXuLy lxlParentObject = vblist.FirstOrDefault(o => o.Title == lxlParentText);

                // Checks run in order and later ones override earlier ones, so if several radios
                // are checked the priority is Xử lý chính, Phối hợp, Chủ trì, Chỉ đạo, with "Để
                // biết" as the fallback.
                string role = "Để biết";
                if (rbCD.Checked)
                {
                    role = "Chỉ đạo";
                }

                if (rdCT.Checked)
                {
                    role = "Chủ trì";
                }

                if (rdPH.Checked)
                {
                    role = "Phối hợp";
                }

                if (rdXLC.Checked)
                {
                    role = "Xử lý chính";
                }
                //Xác định vai trò
                switch (role)
                {
                    case "Chỉ đạo":
                        //Thêm ý kiến chỉ đạo
                        clsLuongXuLy CD = addRows.FirstOrDefault();
                        CD.ParentNode = lxlParentObject.NodeID;
                        if (vblist.Where(o => o.NodeID.Equals(CD.NodeID)).Count() > 0)
                        {
                            //Nếu người chỉ đạo tồn tại luồng xử lý rồi thì không cho chọn tiếp vai trò khác
                            return;
                        }
                        CD.Title += "(Chỉ đạo)";
                        CD.Roles = ";Chỉ đạo;";
                        CD.RoleID = ";cd;";
                        vblist.Add(CD);
                        rbCD.Checked = false;
                        // After one Chỉ đạo is added the radio is disabled for the rest of the
                        // page's life, until hlLamLai reloads it.
                        rbCD.Enabled = false;
                        break;
                    case "Chủ trì":
                        clsLuongXuLy ChuTri = addRows.FirstOrDefault();
                        ChuTri.ParentNode = lxlParentObject.NodeID;

                        // Check nếu tồn tại là người chủ trì rồi thì không chọn vai trò tiếp theo
                        if (vblist.Where(o => o.NodeID.Equals(ChuTri.NodeID)).Count() <= 0)
                        {
                            ChuTri.Title += "(Chủ trì)";
                            ChuTri.Roles = ";Chủ trì;";
                            ChuTri.RoleID = ";ct;";
                            vblist.Add(ChuTri);
                            rdCT.Checked = false;
                            rdCT.Enabled = false;
                        }
                        else
                        {
                            return;
                        }
                        break;

                    case "Phối hợp":
                        // Check nếu tồn tại là người chủ trì và đang ở mode phối hợp phòng nào thì add phòng đấy
                        foreach (clsLuongXuLy item in addRows)
                        {
                            // Every checked person is added; those already anywhere in the flow
                            // are skipped without notice.
                            item.ParentNode = lxlParentObject.NodeID;
                            // Check nếu chủ trì phối hợp đã tồn tại thì không add nữa
                            if (vblist.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
                            {
                                item.Title += "(Phối hợp)";
                                item.RoleID = ";ph;";
                                item.Roles = ";Phối hợp;";
                                vblist.Add(item);
                            }
                        }
                        break;

                    case "Xử lý chính":
                        clsLuongXuLy XLC = addRows.FirstOrDefault();
                        if (XLC == null)
                        {
                            rdXLC.Enabled = false;
                            break;
                        }
                        XLC.ParentNode = lxlParentObject.NodeID;

                        // Check nếu là người xử lý chính  rồi thì không chọn vai trò tiếp theo
                        if (vblist.Where(o => o.NodeID.Equals(XLC.NodeID)).Count() <= 0)
                        {

                            XLC.Title += "(Xử lý chính)";
                            XLC.RoleID = ";xlc;";
                            XLC.Roles = ";Xử lý chính;";
                            vblist.Add(XLC);
                        }
                        else
                        {
                            return;
                        }
                        // Only one Xử lý chính can be added; the radio is disabled afterwards.
                        rdXLC.Enabled = false;
                        break;

                    case "Để biết":
                        foreach (clsLuongXuLy item in addRows)
                        {
                            item.ParentNode = lxlParentObject.NodeID;
                            if (vblist.Where(o => o.NodeID.Equals(item.NodeID)).Count() <= 0)
                            {
                                item.Title += "(Để biết)";
                                item.RoleID = ";db;";
                                item.Roles = ";Để biết;";
                                vblist.Add(item);
                            }
                        }
                        break;
                    default:
                        //Cac vai tro khac



                        break;
                }
                // Rebinding also stores the updated flow in Session and reselects the default
                // node.
                bindTreeView(vblist);
                clear(rtvUserByPhongBan); // xoa cc da chon
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }

        protected void hlLamLai_Click(object sender, EventArgs e)
        {
            // Reloading with the same ids is a fresh first request: it gets a new page id,
            // rebuilds the trees, and re-enables the radios.
            Response.Redirect("VBChuaXuLy_ChuyenXuLyAll.aspx?AllId=" + Request.QueryString["AllId"]);
        }

        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked == true)
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    // FullPath without "/" identifies top-level nodes, so only the root
                    // departments are checked; unchecking clears every node.
                    if (node.FullPath.Contains("/") == false)
                    {
                        node.Checked = true;
                    }

                }
            }
            else
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    node.Checked = false;
                }
            }
        }

        /// <summary>
        ///  xóa nút trên luồng xử lý
        /// </summary>
        private void delNodeLuongXuLy(RadTreeNode selectedNode)
        {
            // lay luồng xử lý
            List<clsLuongXuLy> vblist = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            // xóa nutd con trước
            foreach (RadTreeNode childNode in selectedNode.GetAllNodes())
            {
                vblist.Remove(vblist.FirstOrDefault(o => o.Title == childNode.Text));
            }
            // xóa nút cha
            vblist.Remove(vblist.FirstOrDefault(o => o.Title == selectedNode.Text));

            // Rebinds directly rather than through bindTreeView, so no default node is reselected
            // after a delete.
            rtvLuongXuLy.DataSource = vblist;
            rtvLuongXuLy.DataBind();
            Session["LuongXuLy" + ViewState["_PageID"]] = vblist;
        }

        protected void hlXoaCB_Click(object sender, EventArgs e)
        {
            // The delete button is shown only after rtvLuongXuLy_NodeClick, which sets a
            // selection.
            delNodeLuongXuLy(rtvLuongXuLy.SelectedNode);
        }

        protected void rdCT_Click(object sender, EventArgs e)
        {

        }

        protected void hlDoiXuLy_Click(object sender, EventArgs e)
        {

        }
        protected void rtvLuongXuLy_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            // Hides delete for the root and its direct children, such as the sender; the ||
            // short-circuits on the root, so the root's null ParentNode is never read.
            if (rtvLuongXuLy.SelectedNode.Text.Contains("Luồng xử lý") || rtvLuongXuLy.SelectedNode.ParentNode.Text.Contains("Luồng xử lý"))
            {
                hlXoaCB.Visible = false;
            }
            else
            {
                hlXoaCB.Visible = true;
            }

        }

        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {


            clsLuongXuLy lxl = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;

            // Picks the icon from the role marker. The root's icon is then forced, opinion rows
            // are styled orange, and the tooltip shows the row's TrangThai.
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
                //Giao viec
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png";
                    break;
            }
            // Root về thư mục
            if (lxl.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (lxl.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }

            e.Node.ToolTip = lxl.TrangThai;


            // Nodes holding the current user are expanded together with all their ancestors.
            if (lxl.NodeID == ";" + User.Identity.Name + ";")
            {
                // mo nhng node của tôi
                expandNodeByUser(e.Node);
            }
        }
        //Expand menu chưa user
        void expandNodeByUser(RadTreeNode rtn)
        {
            // Recursion climbs ParentNode until level 0, expanding each node on the way to the
            // root.
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }

        }
    }
}
