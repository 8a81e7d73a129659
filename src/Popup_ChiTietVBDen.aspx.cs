/*
 * Shows the detail popup for one incoming document, chosen by the Id in the query string. It fills
 * the lookup combo boxes, copies the record's fields into the form, and builds a tree of the
 * record's processing flow from XML stored on the record. Opening the page also adds the current
 * user to the record's viewer list and stamps a read time on that user's flow nodes, saving both
 * through the data context. An attachment grid lists and deletes the record's files through the
 * page-level context. Page_Load must run first on every request, because it creates that context
 * and extends the upload paths with the current year and month.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Telerik.Web.UI;
using System.Xml;
using System.IO;

public partial class Popup_ChiTietVBDen : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request; the attachment grid handlers use it, while
    /// loadDetail works with its own local context.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        // des starts as the upload root ending in a backslash, so this appends the four-digit year
        // as a folder; the month folder added next is not zero-padded (March gives "3", not "03").
        des = des + DateTime.Now.Year.ToString();
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        des = des + "\\" + DateTime.Now.Month;
         if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
         // Builds the web-relative form of the same year/month folder, such as
         // "/Uploads/VanBanDennqtfile/<year>/<month>/".
         resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            // The random ID kept in ViewState becomes part of the Session key for the flow list,
            // so two popups open in one session keep separate lists.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            // Runs only on the first request; on postbacks the controls keep their values from
            // ViewState.
            loadDetail();
        }
    }
    //function mở cửa số chi tiết văn bản đến để xử lý về các đơn vị phòng ban
    //Trang/chức năng: Chi tiết văn bản đến
    //Form: Popup_ChiTietVBDen.aspx
    //Mã số mô đun: 6.1
    #region loadDetail

    private void loadDetail()
    {
        
        // This local context shadows the field, so the reads and saves below go through their own
        // context.
        VOfficeProject.DataClassesDataContext db = new VOfficeProject.DataClassesDataContext();
        rcbNoiGui.DataSource = db.DM_CoQuanNhanVBs;
        rcbNoiGui.DataValueField = "MaDonVi"; // Thuộc tính của lớp
        rcbNoiGui.DataTextField = "TenCoQuanDonVi"; // Cũng là thuộc tính của lớp nhưng là cái sẽ hiển thị
        rcbNoiGui.DataBind();// Thuc hien ket noi de lay du lieu hien thi len ListBox

        // Only document types whose KieuLoaiVBValue equals this exact label are offered.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
        rcbLoaiVanBan.DataValueField = "Id"; // Thuộc tính của lớp, ở đây là Id
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan"; // Cũng là thuộc tính của lớp nhưng là cái sẽ hiển thị
        rcbLoaiVanBan.DataBind();// Thuc hien ket noi de lay du lieu hien thi len ListBox

        rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
        rcbMucKhan.DataValueField = "Id"; // Thuộc tính của lớp, ở đây là Id
        rcbMucKhan.DataTextField = "TenDoKhan"; // Cũng là thuộc tính của lớp nhưng là cái sẽ hiển thị
        rcbMucKhan.DataBind();// Thuc hien ket noi de lay du lieu hien thi len ListBox

        rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        rcbPhanLoai.DataValueField = "Id"; // Thuộc tính của lớp, ở đây là Id
        rcbPhanLoai.DataTextField = "TenTheLoai"; // Cũng là thuộc tính của lớp nhưng là cái sẽ hiển thị
        rcbPhanLoai.DataBind();// Thuc hien ket noi de lay du lieu hien thi len ListBox


        rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
        rcbMucMat.DataValueField = "Id"; // Thuộc tính của lớp, ở đây là Id
        rcbMucMat.DataTextField = "TenDoMat"; // Cũng là thuộc tính của lớp nhưng là cái sẽ hiển thị
        rcbMucMat.DataBind();// Thuc hien ket noi de lay du lieu hien thi len ListBox

        rdpNgayBanHanh.SelectedDate = DateTime.Now;
        VOfficeProject.User user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
        rcbNoiGui.SelectedItem.Text = user.Name;

        // When Id is missing from the query string, Convert.ToInt32(null) returns 0.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);

        VOfficeProject.VanBanDen_garlero data = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        #region trangthaixuly

        bool isView = false;


        // Each list is a string of account names, each ending in ";". The lists are checked in
        // this fixed order and the first match sets the label: informational, done, in progress,
        // not yet processed. If no list holds the user, the label keeps its markup text.
        if (data.DanhSachNguoiKhongXuLy != null && data.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
        {
            lblTrangThaiXuLy.Text = "Để biết";

        }
        else if (data.DanhSachNguoiDaXuLy != null && data.DanhSachNguoiDaXuLy.Contains(User.Identity.Name + ";"))
        {
            lblTrangThaiXuLy.Text = "Đã xử lý";
        }
        else if (data.DanhSachNguoiDangXuLy != null && data.DanhSachNguoiDangXuLy.Contains(User.Identity.Name + ";"))
        {
            lblTrangThaiXuLy.Text = "Đang xử lý";
        }
        else if (data.DanhSachNguoiChuaXuLy != null && data.DanhSachNguoiChuaXuLy.Contains(User.Identity.Name + ";"))
        {
            lblTrangThaiXuLy.Text = "Chưa xử lý";
        }
        // The tree is built from LuongXuLy before the read stamps below are written, so it shows
        // the flow as it stood before this view.
        loadTreeView(data.LuongXuLy);
        #endregion
        #region luongXuLy
        if (data.DanhSachNguoiXem != null)
        {
            // Matches the user as the first entry or as an entry bracketed by semicolons. For
            // example, "an;binh;" matches "binh" through ";binh;".
            isView = data.DanhSachNguoiXem.StartsWith(this.Page.User.Identity.Name + ";") || data.DanhSachNguoiXem.Contains(";" + this.Page.User.Identity.Name + ";");

            List<clsLuongXuLy> lstLuongXuLys = XuLy.Convert_LuongXuLy_toList(data.LuongXuLy);
            foreach (var item in lstLuongXuLys)
            {
                // NodeIDs have the form ";account;", so every node whose ID contains the user's
                // name gets stamped.
                if (item.NodeID.Contains(this.Page.User.Identity.Name))
                {
                    // A DaDoc value shorter than 3 characters counts as unread. An existing stamp
                    // is kept, so the first read time is preserved.
                    if (item.DaDoc==null||item.DaDoc.Length<3)
                    {
                        item.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                    }
                }
            }
            // Writes the list back to XML on the record and saves it at once.
            data.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongXuLys);
            db.SubmitChanges();
        }
        #endregion
        // When DanhSachNguoiXem was null, isView stays false, and concatenating null with the name
        // gives just "name;".
        if (!isView)
        {
            data.DanhSachNguoiXem = data.DanhSachNguoiXem + this.Page.User.Identity.Name + ";";
            db.SubmitChanges();
        }
        txtSoVanBanGoc.Text = data.SoGhiSo;

        rdpNgayBanHanh.SelectedDate = data.NgayVanBan;
        rcbNoiGui.SelectedItem.Text = data.NoiGui;
        rcbLoaiVanBan.SelectedValue = data.LoaiVanBanId.ToString();
        txtTrichYeu.Text = data.TrichYeu;
        txtNguoiKy.Text = data.NguoiKy;
        txtChucDanh .Text = data.ChucDanhHienThi;
        rcbMucMat.SelectedValue = data.DoMatId.ToString();
        rcbMucKhan.SelectedValue = data.DoKhanId.ToString();
        rdpHanXuLy.SelectedDate = data.HanXuLy;
        // For Combobox PhanLoai:
        rcbPhanLoai.SelectedValue = data.TheLoaiId.ToString();

        // One counter row is kept per module and per current year. If it is missing, a row is
        // created with SoVanBan 0 and Id set to the highest Id plus 1, or 1 on an empty table.
        VOfficeProject.QuanLy_SoVanBan quanLy_SoVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == "Văn bản đến" && o.Year == DateTime.Now.Year);
        //Số văn bản
        if (quanLy_SoVanBan == null)
        {
            quanLy_SoVanBan = new VOfficeProject.QuanLy_SoVanBan();
            quanLy_SoVanBan.Id = (db.QuanLy_SoVanBans.Max(o => (int?)o.Id) ?? 0) + 1;
            quanLy_SoVanBan.Module = "Văn bản đến";
            quanLy_SoVanBan.SoVanBan = 0;
            quanLy_SoVanBan.Year = DateTime.Now.Year;
            db.QuanLy_SoVanBans.InsertOnSubmit(quanLy_SoVanBan);
            db.SubmitChanges();
        }
        // Shows the next number without incrementing the stored counter. A counter at 41 shows 42.
        txtSoVanBanDen.Text = (quanLy_SoVanBan.SoVanBan + 1).ToString();
    }

    /// <summary>
    /// Parses each TableLuongXuLyVBDen row into a flow node. For each non-empty DaDoc, DaChoYKien,
    /// TrangThai or CongViec element, it adds a child node whose NodeID is the parent's NodeID plus
    /// that element name and whose Title is the element's text, so these appear as leaves under the
    /// person. The list is then bound to the tree and kept in Session.
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();


        if (xmlString != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            foreach (XmlNode node in doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
            {
                clsLuongXuLy lxl = new clsLuongXuLy();
                // NodeID and Title are read without null checks, so a row lacking either element
                // throws a NullReferenceException.
                lxl.NodeID = node["NodeID"].InnerText;
                lxl.Title = node["Title"].InnerText;
                // IsEmpty is true for a self-closing element; in that case the property stays
                // unset.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    lxl.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    lxl.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    lxl.Roles = node["Roles"].InnerText;
                }

                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    lxl.DaDoc = node["DaDoc"].InnerText;
                    //Add thêm phần tử
                    clsLuongXuLy objDaDoc = newItem(lxl.NodeID + "DaDoc", lxl.DaDoc, lxl.NodeID);
                    lstLuongXuLy.Add(objDaDoc);
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    lxl.DaChoYKien = node["DaChoYKien"].InnerText;
                    clsLuongXuLy objDaChoYKien = newItem(lxl.NodeID + "DaChoYKien", lxl.DaChoYKien, lxl.NodeID);
                    lstLuongXuLy.Add(objDaChoYKien);
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    lxl.TrangThai = node["TrangThai"].InnerText;
                    clsLuongXuLy objTrangThai = newItem(lxl.NodeID + "TrangThai", lxl.TrangThai, lxl.NodeID);
                    lstLuongXuLy.Add(objTrangThai);
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    lxl.CongViec = node["CongViec"].InnerText;
                    clsLuongXuLy objCongViec = newItem(lxl.NodeID + "CongViec", lxl.CongViec, lxl.NodeID);
                    lstLuongXuLy.Add(objCongViec);
                }


                lstLuongXuLy.Add(lxl);
            }
        }
        else
        {
            // With no stored XML, the list bound to the tree holds only the root node titled
            // "Luồng xử lý".
            clsLuongXuLy objRoot = new clsLuongXuLy();
            objRoot.NodeID = ";root;";
            objRoot.Title = "Luồng xử lý";
            lstLuongXuLy.Add(objRoot);
            clsLuongXuLy obj = new clsLuongXuLy();
            obj.NodeID = ";" + User.Identity.Name + ";";
            obj.ParentNode = ";root;";
        }
        rtvLuongXuLy.DataSource = lstLuongXuLy;
        rtvLuongXuLy.DataBind();

        rtvLuongXuLy.ExpandAllNodes();
        // The key combines "LuongXuLy" with the per-page ID set in Page_Load.
        Session["LuongXuLy" + this.ViewState["_PageID"]] = lstLuongXuLy;
    }
    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy obj = new clsLuongXuLy { NodeID = NodeID, Title = Title, ParentNode = ParentNode };
        return obj;
    }

    #region grid chứ file garlero
    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Lists the attachment rows whose VanBanFileId equals the record Id from the query string.
        rgDinhKem.DataSource = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == (long)Convert.ToUInt32(Request.QueryString["Id"]));


    }
    protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
    {
        // Deletes the physical file first, then queues the row's deletion and saves it in the same
        // handler.
        if (e.CommandName == "Delete")
        {
            GridDataItem item = e.Item as GridDataItem;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VOfficeProject.VanBanDennqtfile des_ = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id == Id);
            // The file lies where its Path points (the folder of the month it was uploaded in).
            String ressultPath_ = Server.MapPath(des_.Path);
            File.Delete(ressultPath_);
            db.VanBanDennqtfiles.DeleteOnSubmit(des_);
            db.SubmitChanges();
        }
    }
    #endregion 
    /// <summary>
    /// folderPath is static, so it is initialized before this instance field initializer reads it,
    /// even though it is declared below.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\" + "Uploads" + "\\" + folderPath + "\\" ;

    
    public string resultPath = "/Uploads/" + folderPath;
    public static string folderPath = "VanBanDennqtfile";

    #endregion

    /// <summary>
    /// Sets the icon from RoleID, then applies the root icon so it wins over any role icon. Nodes
    /// whose title contains "Ý kiến:" get the orange CSS class, and the tooltip shows TrangThai.
    /// The chain of parents above the current user's own node is expanded.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        clsLuongXuLy clsLXL = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;
        switch (clsLXL.RoleID)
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
        if (clsLXL.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }
        if (clsLXL.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }

        e.Node.ToolTip = clsLXL.TrangThai;
        // Requires an exact match with ";account;", so the detail leaves whose IDs carry a suffix
        // are not expanded this way.
        if (clsLXL.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }
    /// <summary>
    /// Recursively expands each parent until it reaches a top-level node at level 0.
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
