using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;
using ExcelDataReader;

namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDi_ChuyenXuLy : System.Web.UI.Page
    {
        public static string folderPath = "VanBanDinqtfile";//file path
        private DataClassesDataContext db;
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";  //dduong dan luu tru file      
        public string resultPath = "/Uploads/";  //string doc file
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            //Tao thu muc theo nam thang
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des = des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The month is not zero-padded: July gives ".../7/".
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            if (!IsPostBack)
            {
                // The random id makes the Session keys unique to this page instance, so two open
                // tabs keep separate selections. ViewState carries the id across postbacks, and
                // every Session lookup below depends on it.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = new List<clsLuongXuLy>();
                rdPH.Checked = true;
                loadDetail();
            }
        }
        #endregion
        #region Functions      
        private void loadDetail()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // The current user is matched either as a plain NodeID or inside a ";"-delimited group
            // id. Users who are not in the workflow are sent back before any label is filled.
            clsLuongXuLy myLuongXuLyRole = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy).FirstOrDefault(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";"));
            if (myLuongXuLyRole != null)
            {
                // This entry becomes the ParentNode of every recipient picked on this page.
                Session["ParentNode" + ViewState["_PageID"]] = myLuongXuLyRole;
            }
            else
            {
                RedirectPrePage();
                return;
            }
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null) lblTrichYeu.Text = detail.TrichYeu;
            DM_LoaiVanBan dmLVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (dmLVB != null) lblPhanLoai.Text = dmLVB.TenLoaiVanBan;
            if (detail.IsDang.HasValue)
            {
                if (detail.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }
            bindCanBoTree();
        }

        private void bindCanBoTree()
        {
            // Từ danh bạ, lọc tất cả những người active.            
            var listDanhBa = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);

            // "1" selects party departments (IsDang true); anything else selects departments with
            // IsDang null or false.
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            // Lấy những phòng ban active và không bị xóa
            List<DM_PhongBan> listPhongBan = db.DM_PhongBans.Where(o => o.TrangThai == true && (isDang == true && o.IsDang == true
                                                                    || isDang == false && (o.IsDang == null || o.IsDang != true))).OrderBy(o => o.ThuTu).ToList();
            // Tạo list phòng ban sẽ show ra tree
            List<clsCanBoXuLyTreeNode> listPhongBanNode = new List<clsCanBoXuLyTreeNode>();
            // Hashet cây phòng ban giúp tối ưu search dựa vào ID
            HashSet<int> hashSetPhongBan = new HashSet<int>(listPhongBan.Select(o => o.Id));
            List<clsCanBoXuLyTreeNode> listCanBoDaCoPhongBan = new List<clsCanBoXuLyTreeNode>();
            // Từ listPhongBan -> Tạo ra cây Node
            foreach (var phongBanRow in listPhongBan)
            {
                var itemPhongBan = new clsCanBoXuLyTreeNode();
                itemPhongBan.NodeID = phongBanRow.Id.ToString();
                itemPhongBan.NodeTitle = phongBanRow.TenPhongBan;
                itemPhongBan.LienHe = phongBanRow.TenNguoiLienHe;
                itemPhongBan.IsPhongBan = true;
                // Phòng ban có phòng ban bên trên cha và sẽ tồn tại trong cây phòng ban(listPhongBan-Tức là phòng ban bên trên chưa bị xóa hoặc chưa active)
                // Nếu không lọt điều kiện thì node này coi là node gốc Root                
                if (phongBanRow.ParentID != null && hashSetPhongBan.Contains(phongBanRow.ParentID.Value))
                    itemPhongBan.ParentNode = phongBanRow.ParentID != null ? phongBanRow.ParentID.Value.ToString() : null; //Nếu không có id phòng ban cha coi là phòng gốc
                listPhongBanNode.Add(itemPhongBan);
            }
            //Sau khi tạo ra cây phòng ban root và con, thì bi chèn người vào cây phòng ban này, cụ thể như sau
            System.Data.Linq.Table<DM_ChucVu> t = db.DM_ChucVus;
            //quét từng node phòng ban, đưa những người thuộc phòng ban đó vào 
            foreach (var nodeRow in listPhongBanNode)
            {
                foreach (var itemCanBoRow in listDanhBa)
                {
                    // Staff are placed by department name, not id: a person belongs under a
                    // department when their PhongBan text contains "#" + department title + ";". A
                    // person listed in several departments gets one node under each, and all of
                    // those nodes share the same NodeID.
                    if (itemCanBoRow.PhongBan != null && itemCanBoRow.PhongBan.Contains("#" + nodeRow.NodeTitle + ";"))
                    {
                        var itemCanBo = new clsCanBoXuLyTreeNode();
                        itemCanBo.NodeID = itemCanBoRow.MaDanhBa;
                        itemCanBo.NodeTitle = itemCanBoRow.HoVaTen;
                        //Ghép tên chức vụ
                        if (itemCanBoRow.ChucVu != null)
                        {
                            string[] arrCompose = itemCanBoRow.ChucVu.Split(';');
                            // An empty first segment, such as ChucVu starting with ';', leaves the
                            // title without a position suffix.
                            if (arrCompose[0].Count() > 0)
                            {
                                var arrCV = arrCompose[0].Split('#');                                
                                // The text before '#' in the first ';' segment is a DM_ChucVu id.
                                // For "12#x;..." the code of position 12 is appended as " - code".
                                itemCanBo.NodeTitle = itemCanBo.NodeTitle + " - " + t.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }

                        itemCanBo.ParentNode = nodeRow.NodeID.ToString();
                        listCanBoDaCoPhongBan.Add(itemCanBo);
                    }
                }
            }
            //Concat listPhong Ban + listCá nhân được xếp vào phòng ban
            foreach (var item in listCanBoDaCoPhongBan)
            {
                listPhongBanNode.Add(item);
            }
            // 2 mục tiêu chính kiểm soát đó là double click trên node/hoặc clickcheckbox sẽ kiểm tra thông tin session, coi như cây đông bộ với sesison giống nhau.
            rtvUserByPhongBan.DataSource = listPhongBanNode;
            rtvUserByPhongBan.DataTextField = "NodeTitle";
            rtvUserByPhongBan.DataFieldID = "NodeID";
            rtvUserByPhongBan.DataFieldParentID = "ParentNode";
            rtvUserByPhongBan.DataValueField = "NodeID";
            rtvUserByPhongBan.DataBind();
            // The flat node list is cached so getSelectedCB can resolve node values on later
            // postbacks without querying again.
            Session["UserByPhongBan" + ViewState["_PageID"]] = listPhongBanNode;

        }
        private clsLuongXuLy getSelectedCB(RadTreeNode node)
        {
            List<clsCanBoXuLyTreeNode> listCB = Session["UserByPhongBan" + ViewState["_PageID"]] as List<clsCanBoXuLyTreeNode>;
            // Nodes without a value, and departments that have no contact person, yield null, and
            // the callers then ignore the click.
            if (string.IsNullOrEmpty(node.Value)) return null;
            var canbo = listCB.FirstOrDefault(o => o.NodeID == node.Value);

            // Không tìm thấy/hoặc là phòng ban không có người liên hệ coi như cramp, tree bị thay đổi bất thường quá mới ko tìm thấy cán bộ
            if (canbo == null || (canbo.IsPhongBan && string.IsNullOrEmpty(canbo.LienHe))) return null;
            // Nếu là phòng ban lấy nguoiLienHe rồi gán lại canbo;
            if (canbo.LienHe != null && canbo.LienHe != "")
            {
                // LienHe holds a staff NodeID, so a checked department stands for its contact
                // person. Staff nodes have no LienHe and pass through unchanged. Because staff ids
                // repeat across departments, the first matching node supplies the title.
                canbo = listCB.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                if (canbo == null) return null;
            }
            // A new object is returned on every call, so the role fields the caller sets never
            // change the cached tree list.
            return new clsLuongXuLy
            {
                NodeID = canbo.NodeID,
                Title = canbo.NodeTitle,
            };
        }

        protected void rtvUserByPhongBan_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            // Expands the current user's own node and every ancestor up to the root, so the user's
            // department opens on first display.
            if (((clsCanBoXuLyTreeNode)e.Node.DataItem).NodeID == User.Identity.Name)
            {
                expandNodeByUser(e.Node);
            }
        }
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            // Level 0 is the root, so the recursion stops there.
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode); // Expand parent node to the up to Root node 
            }
        }
        //Nhiem vu dua thong tin cua node duoc chon vao session
        private void checkNode(RadTreeNode selectedNode)
        {
            lblStatus.Visible = false;
            //1.
            var selectedNodeRowID = getSelectedCB(selectedNode);

            // Kiem tra session ten Luong Xu ly neu khong ton tai thi tao moi           
            var listLuongXuLy = Session["LuongXuLy" + ViewState["_PageID"]] as List<clsLuongXuLy>;
            var myLXL = Session["ParentNode" + ViewState["_PageID"]] as clsLuongXuLy;
            // Tree treo hoặc cramp lên khi tree bị thay đổi bất thường..-> Doi code:("Bo qua hiện thị lên tree")
            if (selectedNodeRowID == null) return;
            //Kiem tra trang thai check tren node
            if (selectedNode.Checked == true)
            {
                // Each later test overrides the earlier ones. If several role buttons are checked,
                // the winner runs Chủ trì, Chỉ đạo, Xử lý chính, Phối hợp, then Để biết.
                string sQuyen = "Để biết";
                if (rdPH.Checked == true) sQuyen = "Phối hợp";
                if (rdXLC.Checked == true) sQuyen = "Xử lý chính";
                if (rbCD.Checked == true) sQuyen = "Chỉ đạo";
                if (rdCT.Checked == true) sQuyen = "Chủ trì";
                // An entry is added only when no existing NodeID equals this id.
                // Re-checking an already listed person changes nothing.
                if (listLuongXuLy.Where(o => o.NodeID == selectedNodeRowID.NodeID).Count() < 1)
                {
                    // Neu roleID chi tồn tại 1.(Xử lý chính)
                    
                    switch (sQuyen)
                    {
                        // Tạo session tên Luồng xử lý 
                        case "Xử lý chính": //Cán bộ nhận xử lý chính + phải năm bên dưới cây phòng ban của tôi
                            selectedNode.ImageUrl = "/images/Tree/xuly.png";
                            selectedNodeRowID.ParentNode = myLXL.NodeID;
                            selectedNodeRowID.Title = selectedNodeRowID.Title + "(Xử lý chính)";
                            selectedNodeRowID.RoleID = ";xlc;";
                            selectedNodeRowID.Roles = ";Xử lý chính;";
                            // At most one lead per workflow. A second lead pick is rejected and
                            // the node is unchecked. The entry already has lead fields set but is
                            // never added to the list.
                            if (listLuongXuLy.Any(o => !string.IsNullOrEmpty(o.RoleID) && o.RoleID.Contains(";xlc;")))
                            {
                                lblStatus.Visible = true;
                                lblStatus.Text = "Chỉ được chọn tối đa 1 người 'Xử lý chính'.";
                                selectedNode.Checked = false;
                            }
                            else
                            {
                                // After a lead is chosen, the lead button is disabled and the
                                // selection moves to "Để biết". The uncheck branch re-enables it
                                // once no ";xlc;" entry remains.
                                rdXLC.Checked = false;
                                rdXLC.Enabled = false;
                                rdpDeBiet.Checked = true;
                                listLuongXuLy.Add(selectedNodeRowID);
                                selectedNode.ForeColor = System.Drawing.Color.Red;
                            }
                            break;
                        case "Chỉ đạo": //Cán bộ nhận chỉ đạo + phải năm ngoài cây phòng ban của tôi
                            selectedNode.ImageUrl = "/images/Tree/chidao.png";
                            selectedNodeRowID.ParentNode = myLXL.NodeID;// Mặc định gán cho người thấp nhất
                            selectedNodeRowID.Title = selectedNodeRowID.Title + "(Chỉ đạo)";
                            selectedNodeRowID.RoleID = ";cd;";
                            selectedNodeRowID.Roles = ";Chỉ đạo;";
                            //check khong cho chon treo lai
                            rbCD.Checked = false;
                            rbCD.Enabled = false;
                            listLuongXuLy.Add(selectedNodeRowID);
                            selectedNode.ForeColor = System.Drawing.Color.Cyan;
                            break;
                        case "Chủ trì": //Cán bộ nhận chỉ đạo + phải năm ngoài cây phòng ban của tôi
                            selectedNode.ImageUrl = "/images/Tree/chutri.png";
                            selectedNodeRowID.ParentNode = myLXL.NodeID;// Mặc định gán cho người thấp nhất
                            selectedNodeRowID.RoleID = ";ct;";
                            selectedNodeRowID.Roles = ";Chủ trì;";
                            listLuongXuLy.Add(selectedNodeRowID);
                            //check khong cho chon treo lai
                            rdCT.Checked = false;
                            rdCT.Enabled = false;
                            selectedNode.ForeColor = System.Drawing.Color.OrangeRed;
                            break;
                        case "Phối hợp": //Cán bộ nhận phối hợp có nhiệm vụ phối hợp trên cùng(Cái này liên quan code VBDen_SaveSignSign)
                            selectedNode.ImageUrl = "/images/Tree/phoihop.png";
                            selectedNodeRowID.ParentNode = myLXL.NodeID;// Mặc định gán cho người thấp nhất
                            selectedNodeRowID.Title = selectedNodeRowID.Title + "(Phối hợp)";
                            selectedNodeRowID.RoleID = ";ph;";
                            selectedNodeRowID.Roles = ";Phối hợp;";
                            listLuongXuLy.Add(selectedNodeRowID);
                            selectedNode.ForeColor = System.Drawing.Color.Blue;
                            break;
                        case "Để biết":
                            selectedNode.ImageUrl = "/images/Tree/debiet.png";
                            selectedNode.ForeColor = System.Drawing.Color.Green;
                            selectedNodeRowID.ParentNode = myLXL.NodeID;
                            selectedNodeRowID.Title = selectedNodeRowID.Title + "(Để biết)";
                            selectedNodeRowID.RoleID = ";db;";
                            selectedNodeRowID.Roles = ";Để biết;";
                            listLuongXuLy.Add(selectedNodeRowID);

                            break;
                    }
                }
            }
            else
            {
                selectedNode.ImageUrl = null;
                //Loại bỏ Node trong cây root
                var t = listLuongXuLy.FirstOrDefault(o => o.NodeID == selectedNodeRowID.NodeID);
                if (t != null) listLuongXuLy.Remove(t);
                // Mở node trạng thái tich
                selectedNode.ForeColor = System.Drawing.Color.Black;
                //Kích hoạt checkbox săn sàng cho nhiệm vụ xử lý chính
                if (!listLuongXuLy.Any(o => !string.IsNullOrEmpty(o.RoleID) && o.RoleID.Contains(";xlc;")))
                {
                    try
                    {
                        rdXLC.Enabled = true;
                    }
                    catch { }
                }
            }
            // Gán lại Session["LuongXuLy"]
            Session["LuongXuLy" + ViewState["_PageID"]] = listLuongXuLy;

        }

        protected void rtvUserByPhongBan_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {
            checkNode(e.Node);
            // Only the node and its direct children are processed, and all of them get the role
            // currently selected. With the lead role, only the first of them is accepted.
            foreach (RadTreeNode node in e.Node.Nodes)
            {
                // Check recursive sub Node (load in js node expand event)
                checkNode(node);
            }
        }

        protected void rtvUserByPhongBan_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            e.Node.Checked = true;
            checkNode(e.Node);
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero curItem = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // The workflow is re-read from the database at submit time, so the user must still be
            // in it at this point, not only at page load.
            List<clsLuongXuLy> listLuongXuLyXML = XuLy.Convert_LuongXuLy_toList_VBD(curItem.LuongXuLy); // get data userdone.
            if (listLuongXuLyXML == null) listLuongXuLyXML = new List<clsLuongXuLy>();
            List<clsLuongXuLy> listLuongXuLy = Session["LuongXuLy" + ViewState["_PageID"]] as List<clsLuongXuLy>;//get data cán bộ mới.
            var currentUserer = listLuongXuLyXML.FirstOrDefault(o => o.NodeID.Equals(User.Identity.Name) || o.NodeID.Contains(";" + User.Identity.Name + ";"));
            if (currentUserer == null)
            {
                RedirectPrePage();
                return;
            }
            string nodeListTemp = "";
            foreach (var userItemRow in listLuongXuLy)
            {
                //nhomXuLyTiep tu ng giao viec (Được xoá bằng ở DonViXuLy.Edit  & DonViXuLy.Solve kể cả single or multi)
                var usernameRow = userItemRow.NodeID.Replace(";", "");

                // Khi both truong hop NodeID = ;NodeID; or NodeID, thì không được add, được add khi mà code user hiện tại code có quyền xử lý
                if (!userItemRow.NodeID.Contains(";" + User.Identity.Name + ";") && !userItemRow.NodeID.Equals(User.Identity.Name))
                {
                    // Added only when the stored workflow has no entry of that user yet, as ";name;" or "name".
                    if (!listLuongXuLyXML.Any(p => p.NodeID.Equals(";" + usernameRow + ";") || p.NodeID.Equals(usernameRow)) && currentUserer != null)
                    {
                        listLuongXuLyXML.Add(userItemRow);
                        // nodeListTemp collects only the ids actually added to the workflow, and
                        // feeds the pending list and the log entry below.
                        nodeListTemp = nodeListTemp + userItemRow.NodeID.Replace(";", "") + ";";
                    }
                }
            }
            // Set Trạng thái giá trl nodeListTemp (New usernames)
            {
                // The user is first removed from all four status lists and then re-added to the
                // one that matches the chosen status. If the status text matches no case, the user
                // ends up in none of the lists.
                if (curItem.DanhSachNguoiDangXuLy != null) curItem.DanhSachNguoiDangXuLy = curItem.DanhSachNguoiDangXuLy.Replace(User.Identity.Name + ";", "");
                if (curItem.DanhSachNguoiChuaXuLy != null) curItem.DanhSachNguoiChuaXuLy = curItem.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");
                if (curItem.DanhSachNguoiDaXuLy != null) curItem.DanhSachNguoiDaXuLy = curItem.DanhSachNguoiDaXuLy.Replace(User.Identity.Name + ";", "");
                if (curItem.DanhSachNguoiKhongXuLy != null) curItem.DanhSachNguoiKhongXuLy = curItem.DanhSachNguoiKhongXuLy.Replace(User.Identity.Name + ";", "");

                switch (rcbTrangThaiXuLy.SelectedItem.Text)
                {
                    case "Đang xử lý":
                        if (currentUserer != null) currentUserer.TrangThai = "Đang xử lý";
                        curItem.DanhSachNguoiDangXuLy = curItem.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                        break;
                    // This status text is stored in the workflow as "Đã chuyển xử lý", while the
                    // user stays in the in-progress list.
                    case "Đã giao xử lý": //sua lai code cu 
                        if (currentUserer != null) currentUserer.TrangThai = "Đã chuyển xử lý";
                        curItem.DanhSachNguoiDangXuLy = curItem.DanhSachNguoiDangXuLy + User.Identity.Name + ";";//nguoi xu ly hien tai
                        break;
                    case "Đã xử lý":
                        curItem.DanhSachNguoiDaXuLy = curItem.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
                        if (currentUserer != null) currentUserer.TrangThai = "Đã xử lý";
                        break;
                    // "Để biết" puts the user in the not-processing list.
                    case "Để biết":
                        //them khong xu ly
                        curItem.DanhSachNguoiKhongXuLy = curItem.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                        if (currentUserer != null) currentUserer.TrangThai = "Không xử lý";
                        break;
                }

                // The opinion and its timestamp are overwritten only when text was entered. An
                // empty box keeps the previous opinion.
                if (currentUserer != null && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                {
                    currentUserer.DaChoYKien = txtYKienXuLy.Text;
                    currentUserer.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
                //Add new node add new user in cây xử lý
                curItem.NhomXuLyTiep += nodeListTemp;
                curItem.DanhSachNguoiChuaXuLy += nodeListTemp;
                curItem.DanhSachNguoiChuaXuLy = curItem.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");
                curItem.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(listLuongXuLyXML);

                List<clsNhatKy> nk = XuLy.Convert_NhatKy_toList(curItem.vbdLog);
                clsNhatKy tam = new clsNhatKy();
                // The log number is 1-based: with 3 existing log entries the new one gets "4".
                tam.STT = (nk.Count() + 1).ToString();
                tam.ID = Guid.NewGuid().ToString();
                tam.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                tam.UserName = User.Identity.Name;
                tam.Time = DateTime.Now;
                tam.Title = "Chuyển xử lý";
                tam.Body = txtYKienXuLy.Text;
                tam.NhomXuLy = nodeListTemp;
                nk.Add(tam);
                curItem.vbdLog = XuLy.Convert_NhatKy_ToXML(nk);

                List<clsYKienXuLy> YKXL_NODForUpdate_List = XuLy.Convert_YKienXuLy_toList(curItem.YKienXuLy);
                clsYKienXuLy YKXLForUpdateNode = new clsYKienXuLy();
                // The opinion number is 1-based: with 3 existing opinions the new one gets "4".
                YKXLForUpdateNode.STT = (YKXL_NODForUpdate_List.Count() + 1).ToString();
                YKXLForUpdateNode.Id = Guid.NewGuid().ToString();
                YKXLForUpdateNode.User = tam.User;
                YKXLForUpdateNode.UserName = User.Identity.Name;
                YKXLForUpdateNode.Time = DateTime.Now;
                YKXLForUpdateNode.Title = "Chuyển xử lý";
                YKXLForUpdateNode.Body = txtYKienXuLy.Text;
                YKXL_NODForUpdate_List.Add(YKXLForUpdateNode);
                curItem.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKXL_NODForUpdate_List);
            }
            // One SubmitChanges writes the workflow, status lists, log and opinions together.
            db.SubmitChanges();
            RedirectPrePage();
        }
        public void clear(RadTreeView mTreeView)
        {
            // Always takes index 0, because an unchecked node drops out of CheckedNodes. The loop
            // ends when none remain.
            while (mTreeView.CheckedNodes.Count > 0)
            {
                mTreeView.CheckedNodes[0].Checked = false;
            }
        }
        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        private void RedirectPrePage()
        {
            var pageXCookie = Request.Cookies["pagex"];
            if (pageXCookie != null && !string.IsNullOrWhiteSpace(pageXCookie.Value))
            {
                string nextUrl = pageXCookie.Value;

                // ✅ Chỉ cho phép quay lại URL local trong site
                // Bắt buộc bắt đầu bằng "/" và không phải "//"
                if (nextUrl.StartsWith("/") && !nextUrl.StartsWith("//"))
                {
                    // Passing false avoids a ThreadAbortException. CompleteRequest skips the rest
                    // of the pipeline, but the page code still runs, so every caller returns right
                    // after this call.
                    Response.Redirect(nextUrl, false); // Không end request ngay
                    Context.ApplicationInstance.CompleteRequest(); // Dừng xử lý an toàn
                    return;
                }
            }

            // ✅ Fallback mặc định về trang văn bản đi nội bộ
            Response.Redirect("/Mobile/VBDi/TatCaVB.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }
        #endregion

       
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinding replaces the cached tree list, but the picks already in the LuongXuLy
            // Session list are kept.
            bindCanBoTree();
        }

        /// <summary>
        /// Check-all path: this overload sets Checked itself and always assigns the "Để biết" role.
        /// </summary>
        private void checkNode(RadTreeNode node, bool isChecked = false)
        {
            var selectedNodeRowID = getSelectedCB(node);

            // Kiem tra session ten Luong Xu ly neu khong ton tai thi tao moi           
            var listLuongXuLy = Session["LuongXuLy" + ViewState["_PageID"]] as List<clsLuongXuLy>;
            var myLXL = Session["ParentNode" + ViewState["_PageID"]] as clsLuongXuLy;
            // Tree treo hoặc cramp lên khi tree bị thay đổi bất thường..-> Doi code:("Bo qua hiện thị lên tree")
            if (selectedNodeRowID == null) return;
            //Kiem tra trang thai check tren node
            if (isChecked == true)
            {
                node.Checked = true;
                if (listLuongXuLy.Where(o => o.NodeID.Contains(selectedNodeRowID.NodeID)).Count() < 1)
                {
                    node.ImageUrl = "/images/Tree/debiet.png";
                    node.ForeColor = System.Drawing.Color.Green;
                    selectedNodeRowID.ParentNode = myLXL.NodeID;
                    selectedNodeRowID.Title = selectedNodeRowID.Title + "(Để biết)";
                    selectedNodeRowID.RoleID = ";db;";
                    selectedNodeRowID.Roles = ";Để biết;";
                    listLuongXuLy.Add(selectedNodeRowID);
                }
            }
            else
            {
                node.Checked = false;
                node.ImageUrl = null;
                //Loại bỏ Node trong cây root
                var t = listLuongXuLy.FirstOrDefault(o => o.NodeID.Contains(selectedNodeRowID.NodeID));
                if (t != null) listLuongXuLy.Remove(t);
                node.ForeColor = System.Drawing.Color.Black;
            }
            // Gán lại Session["LuongXuLy"]
            Session["LuongXuLy" + ViewState["_PageID"]] = listLuongXuLy;

        }

        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (node.Checked) continue;
                    // A FullPath without '/' means a top-level node, so check-all toggles only
                    // root departments, each resolved to its contact person. A root whose title
                    // contains '/' is skipped as well.
                    if (node.FullPath.Contains("/")) continue;
                    checkNode(node, true);
                }
            }
            else
            {
                foreach (RadTreeNode node in rtvUserByPhongBan.GetAllNodes())
                {
                    if (!node.Checked) continue;
                    if (node.FullPath.Contains("/")) continue;
                    // Only green nodes are unchecked, which are the ones added as "Để biết". Nodes
                    // given any other role stay selected.
                    if (node.ForeColor == System.Drawing.Color.Green) checkNode(node, false);
                }
            }
        }
    }
}
