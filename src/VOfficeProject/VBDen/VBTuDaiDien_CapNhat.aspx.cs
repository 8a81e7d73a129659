/*
 * Lets a staff member who files on behalf of others edit an incoming document and its processing
 * tree, then resubmit it for handling. On first load the record named by the Id query value fills
 * the form, and its stored tree XML is rebuilt into a node list. That list is bound to the tree
 * view and kept in session under a key unique to this page instance, and the submit handler later
 * reads it back. Submit copies the form into the record, derives the people and handler lists from
 * the tree roles, saves uploaded files and appends log and opinion entries. All of these changes
 * are committed in one SubmitChanges call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Xml;
using System.Data;

namespace VOfficeProject.VBDen
{
public partial class VBTuDaiDien_CapNhat : System.Web.UI.Page
{
    /// <summary>
    /// Disk folder for attachments; Page_Load appends the current year and month, giving a path
    /// such as Uploads\VanBanDennqtfile\year\month under the site root.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// Site-relative twin of des, extended in Page_Load with a trailing slash so that a file name
    /// can be appended directly.
    /// </summary>
    public string resultPath = "/Uploads/" + folderPath;
    public static string folderPath = "VanBanDennqtfile";
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {


        // One data context per request, shared by every handler below so that inserts, updates and
        // deletes all go through the same SubmitChanges.
        db = new DataClassesDataContext();
        #region Tao folder
        des = des + DateTime.Now.Year.ToString();
        // Each level is created only if missing, so the first upload of a new month creates that
        // month's folder.
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        des = des + "\\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }

        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        #endregion
        #region PageID
        if (!IsPostBack)
        {
            // A random id per page instance keeps the session tree list of one open window apart
            // from another window on the same session.
            ViewState["_PageID"] = new Random().Next().ToString();
            Session["LuongXuLy" + ViewState["_PageID"]] = null;

            loadDetail();
        }
        #endregion
    }

    #region Web methods

    /// <summary>
    /// Called by the sender autocomplete box; returns at most 10 units whose name contains the
    /// typed text, each with its name as text and its Id as value.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static Telerik.Web.UI.AutoCompleteBoxData GetCoQuanGuiVB(Telerik.Web.UI.RadAutoCompleteContext context)
    {
        List<Telerik.Web.UI.AutoCompleteBoxItemData> items = new List<Telerik.Web.UI.AutoCompleteBoxItemData>();
        Telerik.Web.UI.AutoCompleteBoxData result = new Telerik.Web.UI.AutoCompleteBoxData();

        var db = new DataClassesDataContext();
        items = new List<Telerik.Web.UI.AutoCompleteBoxItemData>();
        foreach (var item in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
        {
            var itemData = new Telerik.Web.UI.AutoCompleteBoxItemData();
            itemData.Text = item.TenCoQuanDonVi;
            itemData.Value = item.Id.ToString();
            items.Add(itemData);
        }
        result.Items = items.ToArray();
        return result;
    }
    #endregion
    
    private void loadDetail()
    {
        #region loadcate
        // Only document types whose kind value is the incoming-document kind are offered.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();

        rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
        rcbMucKhan.DataValueField = "Id";
        rcbMucKhan.DataTextField = "TenDoKhan";
        rcbMucKhan.DataBind();
        // The normal urgency is preselected when present; the record's own urgency chosen further
        // down replaces it.
        var item = rcbMucKhan.FindItemByText("Thường");
        if (item != null)
        {
            item.Selected = true;
        }

        rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
        rcbMucMat.DataValueField = "Id";
        rcbMucMat.DataTextField = "TenDoMat";
        rcbMucMat.DataBind();

        #endregion
        rdpNgayBanHanh.SelectedDate = DateTime.Now;

        var u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
        // The first call binds a default tree of root plus current user; the second call rebinds
        // from the record's stored XML and replaces the session list.
        loadTreeView(null);
        Int32 Id = Convert.ToInt32(Request.QueryString["Id"]);
        var cd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

       
        loadTreeView(cd.LuongXuLy);
        txtSoVanBanGoc.Text = cd.SoGhiSo;
        rdpNgayBanHanh.SelectedDate = cd.NgayVanBan;
        // The stored sender is shown only as the empty message, so if nothing is typed, submit
        // keeps the existing sender.
        racNoiGui.EmptyMessage = cd.NoiGui;
        rcbLoaiVanBan.SelectedValue = cd.LoaiVanBanId.ToString();
        txtTrichYeu.Text = cd.TrichYeu;
        txtNguoiKy.Text = cd.NguoiKy;
        txtChucDanh.Text = cd.ChucDanhHienThi;
        // If the record's secrecy or urgency id no longer exists in the list, the first item is
        // selected instead.
        var mm = rcbMucMat.Items.FindItemByValue(cd.DoMatId.ToString());
        if (mm != null)
        {
            mm.Selected = true;
        }
        else
        {
            rcbMucMat.Items[0].Selected = true;
        }
        var mk = rcbMucKhan.Items.FindItemByValue(cd.DoKhanId.ToString());
        if (mk != null)
        {
            mk.Selected = true;
        }
        else
        {
            rcbMucKhan.Items[0].Selected = true;
        }

        rdpHanXuLy.SelectedDate = cd.HanXuLy;
        // Only a true value selects option "1"; false or null leaves the radio list at its markup
        // default.
        if (cd.IsDang == true)
        {
            if (cd.IsDang.Value == true)
            {
                rbIsDang.SelectedValue = "1";
            }
        }
        txtSoVanBanDen.Text = cd.SoVanBanDen.ToString();
    }
    /// <summary>
    /// Builds the flat node list that drives the tree and the submit handler: from XML when given,
    /// otherwise a default root with the current user as sender beneath it.
    /// </summary>
    private void loadTreeView(String xmlString)
    {
        List<clsLuongXuLy> lstLuongCu = new List<clsLuongXuLy>();
        #region Load luong luu tru

        if (xmlString != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            // Each row is read through the element indexer, so every row must carry NodeID, Title,
            // ParentNode, RoleID, Roles, DaDoc, DaChoYKien, TrangThai and CongViec elements; a
            // self-closing element is treated as empty and skipped.
            foreach (XmlNode ln in doc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
            {
                clsLuongXuLy lxl = new clsLuongXuLy();
                lxl.NodeID = ln["NodeID"].InnerText;
                lxl.Title = ln["Title"].InnerText;
                if (!ln["ParentNode"].IsEmpty)
                {
                    lxl.ParentNode = ln["ParentNode"].InnerText;
                }
                if (!ln["RoleID"].IsEmpty)
                {
                    lxl.RoleID = ln["RoleID"].InnerText;
                }
                if (!ln["Roles"].IsEmpty)
                {
                    lxl.Roles = ln["Roles"].InnerText;
                }
                
                #region cac node phu
                // Each non-empty status element also becomes a child node whose id is the parent
                // id plus the element name, so a node ";an;" with DaDoc gets a child ";an;DaDoc"
                // titled with the DaDoc text.
                if (!ln["DaDoc"].IsEmpty)
                {
                    lxl.DaDoc = ln["DaDoc"].InnerText;
                    clsLuongXuLy lxlChil = newItem(lxl.NodeID + "DaDoc", lxl.DaDoc, lxl.NodeID);
                    lstLuongCu.Add(lxlChil);
                }
                if (!ln["DaChoYKien"].IsEmpty)
                {
                    lxl.DaChoYKien = ln["DaChoYKien"].InnerText;
                    clsLuongXuLy lxlChild = newItem(lxl.NodeID + "DaChoYKien", lxl.DaChoYKien, lxl.NodeID);
                    lstLuongCu.Add(lxlChild);
                }
                if (!ln["TrangThai"].IsEmpty)
                {
                    lxl.TrangThai = ln["TrangThai"].InnerText;
                    clsLuongXuLy lxlChild = newItem(lxl.NodeID + "TrangThai", lxl.TrangThai, lxl.NodeID);
                    lstLuongCu.Add(lxlChild);
                }
                if (!ln["CongViec"].IsEmpty)
                {
                    lxl.CongViec = ln["CongViec"].InnerText;
                    clsLuongXuLy lxlChil = newItem(lxl.NodeID + "CongViec", lxl.CongViec, lxl.NodeID);
                    lstLuongCu.Add(lxlChil);
                }
                #endregion
                // The parent is added after its children; the tree links nodes through ParentNode,
                // not through list order.
                lstLuongCu.Add(lxl);
            }
        }
        else
        {
            clsLuongXuLy lxlRoot = new clsLuongXuLy();
            lxlRoot.NodeID = ";root;";
            lxlRoot.Title = "Luồng xử lý";
            lstLuongCu.Add(lxlRoot);

            clsLuongXuLy lxlED = new clsLuongXuLy();
            // Node ids wrap the account in semicolons, the same form matched in the node-bound
            // handler and stripped on submit.
            lxlED.NodeID = ";" + User.Identity.Name + ";";
            lxlED.ParentNode = ";root;";
            var us = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            lxlED.Title = us.Name + "(Người gửi)";
            lstLuongCu.Add(lxlED);
        }
        #endregion

        rtvLuongXuLy.DataSource = lstLuongCu;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();

        // Stored under the per-page key so hlSubmit_Click can read the tree without parsing the
        // XML again.
        Session["LuongXuLy" + ViewState["_PageID"]] = lstLuongCu;

    }

    /// <summary>
    /// Small factory for the derived status child nodes created in loadTreeView.
    /// </summary>
    private clsLuongXuLy newItem(String NodeID, String Title, String ParentNode)
    {
        clsLuongXuLy lxlChild = new clsLuongXuLy();
        lxlChild.NodeID = NodeID;
        lxlChild.Title = Title;
        lxlChild.ParentNode = ParentNode;
        return lxlChild;
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            lblStatus.Visible = false;
            // A missing session list means the session expired or the page was opened without a
            // first load, so the user is sent to a notice page.
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }
            if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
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
            Int64 Id = Convert.ToInt64(Request.QueryString["Id"]);
            var vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            vb.TrichYeu = txtTrichYeu.Text;
            vb.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
            vb.NgayChuyen = vb.NgayDen = DateTime.Now;
            vb.HanXuLy = rdpHanXuLy.SelectedDate;
            // The category id depends only on whether a deadline is set: 4 with a deadline, 5
            // without.
            if (vb.HanXuLy != null)
            {
                vb.TheLoaiId = 4;
            }
            else
            {
                vb.TheLoaiId = 5;
            }

            vb.SoGhiSo = txtSoVanBanGoc.Text;

            vb.TrangThai = 66;
            vb.TrangThaiHienThi = 1;

            #region Luong xu ly + Phan loai + Luu bo
            //xu ly luong ngoài
            var lstluong = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsNhatKy nk = new clsNhatKy();
            foreach (var item in lstluong)
            {
                // ";ct;" must match the whole role, while ";cd;" and ";pd;" only need to appear
                // inside it, so one node can be both the steering and the approving person; the
                // semicolons are stripped, so ";an;" stores "an".
                if (item.RoleID != null && item.NodeID != null)
                {
                    if (item.RoleID == ";ct;")
                    {
                        vb.NguoiChuTri = item.NodeID.Replace(";", "");
                    }
                    if (item.RoleID.Contains(";cd;"))
                    {
                        vb.NguoiPhuTrach = item.NodeID.Replace(";", "");
                    }
                    if (item.RoleID.Contains(";pd;"))
                    {
                        vb.NguoiPheDuyet = item.NodeID.Replace(";", "");
                        // The approver's display name is copied from the directory only when a
                        // matching entry exists.
                        var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                        if (user != null)
                        {
                            vb.PheDuyet = user.HoVaTen;
                        }
                    }
                }
                #region Danh sách xử lý tiếp
                // Every non-root node, including the derived status children, is appended to the
                // existing handler string, and its title is added to the log entry's group.
                if (!item.NodeID.Contains("root"))
                {
                    vb.NhomXuLyTiep = vb.NhomXuLyTiep + item.NodeID;
                    nk.NhomXuLy = nk.NhomXuLy + item.Title + ";";
                }

                #endregion
            }

            #region gán bộ xử lý tiếp
            // Collapses the doubled separators produced by concatenation, for example ";a;" +
            // ";b;" gives ";a;;b;", which becomes ";a;b;".
            vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");

            #endregion
            vb.NhomXem = User.Identity.Name + ";";
            vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
            //Bổ xung CQGV vào DB
            if (racNoiGui.Text.Length > 0)
            {
                vb.NoiGui = racNoiGui.Text;
            }
            // A sender name not yet in the sender list is added, so it appears in later
            // autocomplete results.
            var c = db.DM_CoQuanGuiVBs.Count(o => o.TenCoQuanDonVi == vb.NoiGui);
            if (c < 1)
            {
                // The new id is the current maximum plus one, or 1 when the table is empty,
                // because ids are assigned here and not by the database.
                int maxVal = 1;
                int cntDN = db.DM_CoQuanGuiVBs.Count();
                if (cntDN > 0)
                {
                    maxVal = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                }
                DM_CoQuanGuiVB dmdn = new DM_CoQuanGuiVB();
                dmdn.Id = maxVal;
                dmdn.MaDonVi = dmdn.TenCoQuanDonVi = vb.NoiGui;
                // The new sender is tied to the first province row, so that table must not be
                // empty.
                dmdn.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                db.DM_CoQuanGuiVBs.InsertOnSubmit(dmdn);
            }

            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

            // At this stage the pending list equals the full handler list.
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;

            vb.NguoiKy = txtNguoiKy.Text;
            vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
            vb.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
            // Phan loai
            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);

            vb.ChucDanhHienThi = txtChucDanh.Text;

            vb.Nam = DateTime.Now.Year;
            vb.Thang = DateTime.Now.Month;
            #endregion

            #region Lưu file ATT
            List<clsNhatKy> lstnhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            Int64 mID = 0;
            // Attachment ids continue from the current maximum and are incremented per file in the
            // loop.
            if (db.VanBanDennqtfiles.Count() > 0)
            {
                mID = db.VanBanDennqtfiles.Max(o => o.Id);
            }
            foreach (Telerik.Web.UI.UploadedFile f in rauFiles.UploadedFiles)
            {
                int count = 0;
                String path = Server.MapPath("~" + resultPath);
                String resultFullPath = Path.Combine(path, f.GetNameWithoutExtension() + f.GetExtension());
                String namefile = f.GetNameWithoutExtension() + f.GetExtension();
                // Clashing names get a counter suffix: if report.pdf exists, it tries
                // report_1.pdf, then report_2.pdf, until a free name is found.
                while (System.IO.File.Exists(resultFullPath))
                {
                    count++;
                    resultFullPath = Path.Combine(path, f.GetNameWithoutExtension() + "_" + count.ToString() + f.GetExtension());
                    namefile = f.GetNameWithoutExtension() + "_" + count.ToString() + f.GetExtension();
                }
                // The file is written to disk before the database commit, so a later failure
                // leaves the file on disk without a row.
                f.SaveAs(resultFullPath);
                VanBanDennqtfile attFile = new VanBanDennqtfile();
                attFile.Id = ++mID;
                attFile.Name = namefile;
                attFile.VanBanFileId = vb.Id;
                attFile.Path = resultPath + namefile;
                db.VanBanDennqtfiles.InsertOnSubmit(attFile);
                // Saved names are collected comma-separated and reused as the opinion entry's
                // attachment list.
                nk.ATT = nk.ATT + namefile + ",";
            }
            #endregion
            #region Nhat ky
            // The sequence number is one past the entries already in the stored log.
            nk.STT = (lstnhatKy.Count() + 1).ToString();
            nk.ID = System.Guid.NewGuid().ToString();
            // Requires a Users row for the signed-in account.
            nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            nk.UserName = User.Identity.Name;
            nk.Time = DateTime.Now;
            nk.Body = nk.Title = "Chuyển xử lý";
            lstnhatKy.Add(nk);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstnhatKy);
            #endregion
            #region Y kien
            List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            clsYKienXuLy yk = new clsYKienXuLy();
            yk.STT = (lstYKien.Count() + 1).ToString();
            yk.Id = System.Guid.NewGuid().ToString();
            yk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            yk.UserName = User.Identity.Name;
            yk.Time = DateTime.Now;
            yk.Body = yk.Title = "Văn thư đại diện cập nhật nhập văn bản";
            yk.ATT = nk.ATT;
            lstYKien.Add(yk);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
            #endregion


            vb.SoVanBanDen = txtSoVanBanDen.Text;
            vb.DanhSachNguoiXem = User.Identity.Name + ";";

            // Commits the record update, any new sender and all attachment rows together.
            db.SubmitChanges();

         


            // Asks the client page to run its CloseAndRebind script once the response loads.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        catch (Exception ex)
        {
            // Any error, including a missing record, is shown in the status label rather than
            // thrown.
            lblStatus.Text = "Lỗi: " + ex.Message;
            lblStatus.Visible = true;
        }
    }

    /// <summary>
    /// Styles each tree node from its bound item: an icon by role, the root icon for root ids, an
    /// orange class for opinion nodes, the status text as tooltip, and expansion of the current
    /// user's branch.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
    {
        clsLuongXuLy cn = (clsLuongXuLy)e.Node.DataItem;
        e.Node.EnableContextMenu = false;
        switch (cn.RoleID)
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
        if (cn.NodeID.Contains("root"))
        {
            e.Node.ImageUrl = "/images/Tree/allCategories.gif";

        }
        if (cn.Title.Contains("Ý kiến:"))
        {
            e.Node.CssClass = "orange";
        }
        e.Node.ToolTip = cn.TrangThai;

        if (cn.NodeID == ";" + User.Identity.Name + ";")
        {
            expandNodeByUser(e.Node);
        }
    }

    /// <summary>
    /// Walks up from a node, expanding it and each ancestor until level 0, so the user's own node
    /// is visible.
    /// </summary>
    private void expandNodeByUser(Telerik.Web.UI.RadTreeNode rtn)
    {
        rtn.Expanded = true;
        if (rtn.Level > 0)
        {
            expandNodeByUser(rtn.ParentNode);
        }
    }

    #region Đính kèm
    protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        // Lists the attachment rows belonging to the record named in the query string.
        rgDinhKem.DataSource = db.VanBanDennqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
    }

    protected void rgDinhKem_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            Telerik.Web.UI.GridDataItem item = e.Item as Telerik.Web.UI.GridDataItem;
            Int32 Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var vbf = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id == Id);
            // Rows with a stored path are located from that path; older rows without one are
            // assumed to be in the current year and month folder.
            String filePath = vbf.Path != null ? Server.MapPath("~" + vbf.Path) : Path.Combine(des, vbf.Name);
            // The file is removed before the row, so a failed delete leaves the row in place.
            System.IO.File.Delete(filePath);
            db.VanBanDennqtfiles.DeleteOnSubmit(vbf);
            db.SubmitChanges();
        }
    }
    #endregion
}
}
