/*
 * Edits an incoming document record, chosen by the Id query string, and forwards it along its
 * processing flow. On first load it fills the lookup lists, copies the record into the form and
 * parses the record's XML flow into a tree. The node list is kept in Session under a key made from
 * a random id held in ViewState. Every request first builds a year/month upload folder, which the
 * submit handler later uses for attachments. Submitting validates the form, writes the values
 * back, takes the responsible accounts from the flow's role codes, may register a new sender,
 * saves uploads, appends a log entry and an opinion entry, then commits with one SubmitChanges
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.IO;
using Telerik.Web.UI;
using System.Data.Linq;

public partial class VBDen_VBDaPhe_ChuyenXuLy : System.Web.UI.Page
{
    /// <summary>
    /// Static, so it is shared by every request; it feeds both the physical folder in des and the
    /// URL prefix in resultPath.
    /// </summary>
    public static string folderPath = "VanBanDennqtfile";
    VOfficeProject.DataClassesDataContext db;
    /// <summary>
    /// Physical upload root, built when the page object is constructed; Page_Load appends the year
    /// and month folders to it once per request.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// URL form of the same folder; after Page_Load it ends in "/&lt;year&gt;/&lt;month&gt;/", so
    /// file names can be appended to it directly.
    /// </summary>
    public string resultPath = "/Uploads/" + folderPath;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Per-request context used by loadDetail and the attachment grid handlers; the submit
        // handler opens its own context instead.
        db = new VOfficeProject.DataClassesDataContext();

        this.des += DateTime.Now.Year.ToString();
        if (!Directory.Exists(this.des))
        {
            Directory.CreateDirectory(this.des);
        }
        this.des += "\\" + DateTime.Now.Month;
        if (!Directory.Exists(this.des))
        {
            Directory.CreateDirectory(this.des);
        }
        this.resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
        {
            // Set only on the first load and carried across postbacks by ViewState, so the Session
            // key built in loadTreeView stays stable for this page instance.
            ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();
        }
    }

    /// <summary>
    /// Static page method for the sender autocomplete box, so it cannot use the instance context
    /// and opens its own; each sender whose name contains the typed text becomes an item with the
    /// name as Text and the Id as Value.
    /// </summary>
    [System.Web.Services.WebMethod()]
    public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
    {
        List<AutoCompleteBoxItemData> items = new List<AutoCompleteBoxItemData>();
        AutoCompleteBoxData itemsTrasferObject = new AutoCompleteBoxData();
        VOfficeProject.DataClassesDataContext dbinit = new VOfficeProject.DataClassesDataContext();
        items = new List<AutoCompleteBoxItemData>();
        foreach (VOfficeProject.DM_CoQuanGuiVB item in dbinit.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)))
        {
            AutoCompleteBoxItemData i = new AutoCompleteBoxItemData();
            i.Text = item.TenCoQuanDonVi;
            i.Value = item.Id.ToString();
            items.Add(i);
        }

        itemsTrasferObject.Items = items.ToArray();

        return itemsTrasferObject;
    }

    private void loadDetail()
    {
        List<clsUsers> lstUsers = new List<clsUsers>();
        // Finds contacts whose department list holds the given entry, then builds a display label
        // for each from its position list.
        var ds = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));//Tìm lãnh đạo Cảng vụ
        Table<VOfficeProject.DM_ChucVu> lstdmcv = db.DM_ChucVus;

        foreach (VOfficeProject.DanhBa item in ds)
        {
            var tmpDeleteUser = new clsUsers();
            tmpDeleteUser.UserName = item.MaDanhBa;
            tmpDeleteUser.TenTaiKhoan = item.HoVaTen;
            string tmpName = "-";
            foreach (var tmpPB in item.ChucVu.Split(';'))
            {
                if (tmpPB != null && tmpPB != "")
                {
                    string[] mChuVu = tmpPB.Split('#');
                    tmpName += lstdmcv.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            // With no positions tmpName is just "-", which this trims to an empty string, so the
            // name is left unchanged.
            tmpName = tmpName.Substring(0, tmpName.Length - 1);
            tmpDeleteUser.TenTaiKhoan += tmpName;
            lstUsers.Add(tmpDeleteUser);
        }

        rblMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
        rblMucMat.DataValueField = "Id";
        rblMucMat.DataTextField = "TenDoMat";
        rblMucMat.DataBind();

        rblMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
        rblMucKhan.DataValueField = "Id";
        rblMucKhan.DataTextField = "TenDoKhan";
        rblMucKhan.DataBind();

        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();

        rdpNgayBanHanh.SelectedDate = DateTime.Now;

        // A missing Id parameter converts to 0.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

        loadTreeView(vb.LuongXuLy);
        txtSoVanBanGoc.Text = vb.SoGhiSo;
        rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
        // The stored sender is shown only as placeholder text, so racNoiGui.Text stays empty
        // unless the user enters a sender, and submit then keeps the stored value.
        racNoiGui.EmptyMessage = vb.NoiGui;
        rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId + "";
        txtTrichYeu.Text = vb.TrichYeu;
        txtNguoiKy.Text = vb.NguoiKy;
        txtChucDanh.Text = vb.ChucDanhHienThi;

        // A null DoMatId becomes an empty string that matches no item, so the first item is
        // selected instead; the same holds for DoKhanId below.
        var tmpMattmp = rblMucMat.Items.FindByValue(vb.DoMatId + "");
        if (tmpMattmp != null) tmpMattmp.Selected = true; else rblMucMat.Items[0].Selected = true;

        var tmpKhantmp = rblMucKhan.Items.FindByValue(vb.DoKhanId + "");
        if (tmpKhantmp != null) tmpKhantmp.Selected = true; else rblMucKhan.Items[0].Selected = true;

        rdpHanXuLy.SelectedDate = vb.HanXuLy;
        // Only a true value changes the radio list; otherwise its markup default stays selected.
        if (vb.IsDang != null && vb.IsDang.Value)
            rbIsDang.SelectedValue = "1";
        txtSoVanBanDen.Text =  vb.SoVanBanDen + "";
    }

    /// <summary>
    /// Builds the flow node list from XML rows under /DocumentElement/TableLuongXuLyVBDen, reading
    /// only NodeID, Title and ParentNode; a null string yields a single root node instead.
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
        if (xmlString != null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            foreach (XmlNode node in xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
            {
                clsLuongXuLy tmp = new clsLuongXuLy();
                tmp.NodeID = node["NodeID"].InnerText;
                tmp.Title = node["Title"].InnerText;
                // A self-closing ParentNode element is empty, so ParentNode stays null and the
                // node is bound without a parent.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                    tmp.ParentNode = node["ParentNode"].InnerText;
                lstLuongXuLy.Add(tmp);
            }
        }
        else
        {
            clsLuongXuLy tmp = new clsLuongXuLy();
            tmp.NodeID = ";root;";
            tmp.Title = "Luồng xử lý";
            lstLuongXuLy.Add(tmp);
        }

        rtvLuongXuLy.DataSource = lstLuongXuLy;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        // Keyed by the per-page id so two open copies of this page keep separate node lists.
        Session["LuongXuLy" + ViewState["_PageID"]] = lstLuongXuLy;
    }

    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy tmpItem = new clsLuongXuLy();
        tmpItem.NodeID = NodeID;
        tmpItem.Title = Title;
        tmpItem.ParentNode = ParentNode;

        return tmpItem;
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        // Checks run in order and the first failure shows its message and returns before any
        // database work.
        if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
        {
            lblStatus.Text = "Chưa nhập số văn bản đến"; lblStatus.Visible = true; return;
        }
        if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
        {
            lblStatus.Text = "Chưa nhập số văn bản gốc"; lblStatus.Visible = true; return;
        }

        if (rdpNgayBanHanh.SelectedDate == null)
        {
            lblStatus.Text = "Chưa nhập nhầp ngày văn bản"; lblStatus.Visible = true; return;
        }

        // Every change below is tracked on this context and written together by the SubmitChanges
        // call at the end.
        VOfficeProject.DataClassesDataContext dtc = new VOfficeProject.DataClassesDataContext();
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        // The update continues only when the query string carries edit=1; otherwise a status
        // message is shown and nothing is saved.
        if (Request.QueryString["edit"] == null || Request.QueryString["edit"] != "1")
        {
            lblStatus.Text = "Số văn bản này đã tồn tại"; lblStatus.Visible = true; return;
        }

        var vb = dtc.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
        vb.TrichYeu = txtTrichYeu.Text;
        vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
        vb.TrangThaiHienThi = 1;
        vb.HanXuLy = rdpHanXuLy.SelectedDate;
        // The category id depends only on whether a processing deadline was chosen.
        if (vb.HanXuLy != null)
        {
            vb.TheLoaiId = 4;
        }
        else
        {
            vb.TheLoaiId = 5;
        }
        vb.SoGhiSo = txtSoVanBanGoc.Text;
        vb.SoVanBanDen = txtSoVanBanDen.Text;

        vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;

        clsNhatKy nk = new clsNhatKy();
        // Works from the flow stored on the record, not from the Session list; accounts come from
        // NodeID with the semicolons removed, so ";abc;" becomes "abc".
        foreach (var item in XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy))
        {
            if (item.RoleID != null && item.NodeID != null)
            {
                if (item.RoleID == ";ct;")
                {
                    vb.NguoiChuTri = item.NodeID.Replace(";", "");

                    // The department is taken from the first "id#name" pair in the chair's
                    // PhongBan, so "8#X;9#Y;" gives "X".
                    string cds = dtc.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiChuTri))?.PhongBan;
                    if (cds != null && cds.Contains("#"))
                    {
                        var arraycds = cds.Split(';')[0].Split('#');
                        vb.PhongXuLy = arraycds[1];
                    }
                }

                // Unlike the chair check, these use Contains, so a node whose role string holds
                // several codes can fill more than one field.
                if (item.RoleID.Contains(";cd;"))//Phụ trách
                {
                    vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                }
                if (item.RoleID.Contains(";pd;"))
                {
                    vb.NguoiPheDuyet = item.NodeID.Replace(";", "");
                    var tmpUser = dtc.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                    if (tmpUser != null)
                    {
                        vb.PheDuyet = tmpUser.HoVaTen;
                    }
                }

                // This matches only when the chair was found at an earlier node, because
                // NguoiChuTri is read as it stands at this point of the loop; it replaces the
                // whole NguoiXuLyChinh value.
                if (item.RoleID == ";xlc;" && item.ParentNode.Replace(";", "") == vb.NguoiChuTri)
                {
                    vb.NguoiXuLyChinh = item.NodeID.Replace(";", "");
                }
            }

            // Every titled node except the root adds its title to the log entry's group list.
            if (!item.NodeID.Contains("root"))
            {
                nk.NhomXuLy += item.Title + ";";
            }

            // Wrapping both sides in semicolons makes the check match whole accounts: for a list
            // "a;b;" and node "b", ";a;b;;" contains ";b;", so nothing is appended.
            if (item.Title.Contains("Xử lý chính"))
            {
                // The node's account is appended when the list does not hold it yet.
                if (vb.NguoiXuLyChinh == null || !(";" + vb.NguoiXuLyChinh + ";").Contains(";" + item.NodeID.Replace(";", "") + ";"))
                {
                    vb.NguoiXuLyChinh += item.NodeID.Replace(";", "") + ";";
                }
            }
        }
        // After forwarding, the viewer group is reset to the current user alone and the viewer
        // list is cleared.
        vb.NhomXem = User.Identity.Name + ";";
        vb.DanhSachNguoiXem = null;

        if (racNoiGui.Text != null && racNoiGui.Text.Length > 0)
        {
            vb.NoiGui = racNoiGui.Text;
            // An exact-name miss inserts a new sender with Id one above the current maximum, or 1
            // for an empty table; the insert stays pending until SubmitChanges.
            if (dtc.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi == vb.NoiGui).Count() < 1)
            {
                int id = 1;
                if (dtc.DM_CoQuanGuiVBs.Count() > 0)
                {
                    id = dtc.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                }
                var vbb = new VOfficeProject.DM_CoQuanGuiVB() { Id = id, TenCoQuanDonVi = vb.NoiGui, MaDonVi = vb.NoiGui, ThuocTinhThanhId = dtc.DM_TinhThanhs.FirstOrDefault().Id };
                dtc.DM_CoQuanGuiVBs.InsertOnSubmit(vbb);
            }
        }
        vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        vb.NguoiKy = txtNguoiKy.Text;
        vb.DoMatId = Convert.ToInt32(rblMucMat.SelectedValue);
        vb.DoKhanId = Convert.ToInt32(rblMucKhan.SelectedValue);

        vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
        vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
        vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
        vb.ChucDanhHienThi = txtChucDanh.Text;

        //File dinh kem
        List<clsNhatKy> lstnhatky = XuLy.Convert_NhatKy_toList(vb.vbdLog);

        // File Ids are assigned here rather than by the database; each file takes the next number,
        // so with a maximum of 40 two uploads get 41 and 42.
        long IdFile = 0;
        if (dtc.VanBanDennqtfiles.Count() > 0)
            IdFile = dtc.VanBanDennqtfiles.Max(o => o.Id);

        foreach (UploadedFile file in rauFiles.UploadedFiles)
        {
            int i = 0;
            string resultAbPath = Server.MapPath("~" + resultPath);
            string path = Path.Combine(resultAbPath, file.GetNameWithoutExtension() + file.GetExtension());
            string name = file.GetNameWithoutExtension() + file.GetExtension();
            // An existing file name gets a numeric suffix: if "a.pdf" exists the next try is
            // "a_1.pdf", then "a_2.pdf", and so on.
            while (System.IO.File.Exists(path))
            {
                i++;
                path = System.IO.Path.Combine(resultAbPath, file.GetNameWithoutExtension() + "_" + i + file.GetExtension());
                name = file.GetNameWithoutExtension() + "_" + i + file.GetExtension();
            }
            // The file is written to disk immediately, before the database commit at the end of
            // the handler.
            file.SaveAs(path);
            VOfficeProject.VanBanDennqtfile tmpfile = new VOfficeProject.VanBanDennqtfile();
            tmpfile.Id = ++IdFile;
            tmpfile.Name = name;
            tmpfile.VanBanFileId = vb.Id;
            // The stored path is the URL form; the delete handler maps it back to disk with
            // Server.MapPath.
            tmpfile.Path = resultPath + name;
            dtc.VanBanDennqtfiles.InsertOnSubmit(tmpfile);
            nk.ATT += name + ",";
        }


        // Log entries are numbered from the existing count, so a log with three entries gets "4"
        // for the new one.
        nk.STT = (lstnhatky.Count() + 1) + "";
        nk.ID = Guid.NewGuid().ToString();
        nk.User = dtc.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        nk.UserName = User.Identity.Name;
        nk.Time = DateTime.Now;
        // States 2 and 6 both produce the same update title; any other state is logged as a
        // forward.
        if (vb.TrangThai == 2)
        {
            nk.Title = "Cập nhật nội dung VB";
            nk.Body = "Cập nhật nội dung VB";
        }
        else if (vb.TrangThai == 6)
        {
            nk.Title = "Cập nhật nội dung VB";
            nk.Body = "Cập nhật nội dung VB";
        }
        else
        {
            nk.Title = "Chuyển xử lý";
            nk.Body = "Chuyển xử lý";
        }

        lstnhatky.Add(nk);

        vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstnhatky);

        // The opinion history gets a parallel entry, numbered the same way, with text that depends
        // only on state 2.
        List<clsYKienXuLy> lstykienxuly = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
        clsYKienXuLy tmpykien = new clsYKienXuLy();
        tmpykien.STT = (lstykienxuly.Count + 1) + "";
        tmpykien.Id = Guid.NewGuid().ToString();
        tmpykien.User = dtc.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        tmpykien.UserName = User.Identity.Name;
        tmpykien.Time = DateTime.Now;
        if (vb.TrangThai == 2)
        {
            tmpykien.Title = "Cập nhật văn bản đã được phê duyệt";
            tmpykien.Body = "Cập nhật văn bản đã được phê duyệt";
        }
        else
        {
            tmpykien.Title = "Chuyển xử lý";
            tmpykien.Body = "Chuyển xử lý văn bản đã được phê duyệt";
        }

        lstykienxuly.Add(tmpykien);
        vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstykienxuly);

        dtc.SubmitChanges();

        // After the commit the browser runs the CloseAndRebind client function on load.
        ClientScript.RegisterStartupScript(Page.GetType(), "mykey", "CloseAndRebind();", true);
    }

    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Lists only attachments whose VanBanFileId equals the Id in the query string, using the
        // page-level context.
        rgDinhKem.DataSource = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
    }

    /// <summary>
    /// A Delete command removes the file from disk first, then removes its row and commits on the
    /// page-level context.
    /// </summary>
    protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            GridDataItem item = e.Item as GridDataItem;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var tmp = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id == Id);
            System.IO.File.Delete(Server.MapPath("~" + tmp.Path));
            db.VanBanDennqtfiles.DeleteOnSubmit(tmp);
            db.SubmitChanges();
        }
    }

    protected void rcbLD_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        // Resets the tree to the single root node and replaces the Session list with it.
        loadTreeView(null);
    }

    protected void hlCNLXL_CapNhatLuongXuLy(object sender, EventArgs e)
    {
        Response.Redirect("VBDaPhe_CapNhatLuongXuLy.aspx?Id=" + Request.QueryString["Id"]);
    }

    /// <summary>
    /// Picks an icon from the node's role code; root nodes always get the category icon, titles
    /// with "Ý kiến:" are styled orange, and the current user's own node is expanded with all its
    /// ancestors.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
    {
        var item = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;
        switch (item.RoleID)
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

        if (item.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";
        }

        if (item.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }

        e.Node.ToolTip = item.TrangThai;

        if (item.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }

    /// <summary>
    /// Walks upward one level per call until it reaches a top-level node at level 0, expanding each
    /// node on the way.
    /// </summary>
    void expandNodeByUser(RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
        {
            expandNodeByUser(rtn.ParentNode);
        }
    }
}
