/*
 * Code-behind for a page that registers an incoming document and starts its processing flow.
 * Page_Load builds the year/month upload folder and, on first load, fills the lookup combos,
 * suggests the next incoming number from the QuanLy_SoVanBans counter and builds the starting
 * tree. That tree is kept in Session under a random per-page key. hlSubmit_Click validates the
 * form and reads that tree to set the handler fields. It saves the uploaded files, updates the
 * counter and commits everything in one SubmitChanges before redirecting.
 * rbIsDang_SelectedIndexChanged repeats the number suggestion when the book type changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using Telerik.Web.UI;
using System.Data;
using System.Data.Linq;
using System.Web.Services;
using VOfficeProject;


public partial class VBDen_VBChuaPhe_ThemMoi : System.Web.UI.Page
    {
    /// <summary>
    /// Shared by all requests; it names the sub-folder used both for the physical upload path and
    /// for the stored relative path.
    /// </summary>
    public static string folderPath = "VanBanDennqtfile";
    /// <summary>
    /// Evaluated when each page instance is constructed, so the year and month appended in
    /// Page_Load never accumulate across requests.
    /// </summary>
    public string des = System.Web.HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
    public string resultPath = "/Uploads/" + folderPath;
    /// <summary>
    /// Created in Page_Load, which runs before postback event handlers, so hlSubmit_Click and
    /// rbIsDang_SelectedIndexChanged can rely on it being set.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
        {
        db = new DataClassesDataContext();
        // Builds <root>\Uploads\VanBanDennqtfile\<year>\<month> one level at a time, creating each
        // missing directory, so uploads always have an existing target folder.
        this.des = des + DateTime.Now.Year;
        if (!System.IO.Directory.Exists(this.des))
            {
            System.IO.Directory.CreateDirectory(this.des);
            }
        this.des = this.des + @"\" + DateTime.Now.Month;
        if (!System.IO.Directory.Exists(this.des))
            {
            System.IO.Directory.CreateDirectory(this.des);
            }
        // Relative path with the same year/month layout as des and an unpadded month, so March
        // gives ".../<year>/3/"; file Path values are this prefix plus the file name.
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        if (!IsPostBack)
            {
            // A random key per page instance keeps the tree of one open form in Session apart from
            // forms in other tabs of the same session.
            ViewState["_PageID"] = new Random().Next().ToString();
            Session["LuongXuLy" + ViewState["_PageID"]] = null;
            // The mere presence of the "dang" query parameter selects the second radio item, which
            // the rest of the code treats as the IsDang book.
            if (Request.QueryString["dang"] != null)
                {
                this.rbIsDang.Items[1].Selected = true;
                }
            else
                {
                this.rbIsDang.Items[0].Selected = true;
                }

            loadDetail();
            }
        }

     /// <summary>
     /// Static page method serving the autocomplete box; it opens its own data context because the
     /// page instance and its db field do not exist for this call. It returns at most 10
     /// organisations whose name contains the typed text, with the Id as the value.
     /// </summary>
     [WebMethod]
    public static AutoCompleteBoxData GetCoQuanGuiVB(RadAutoCompleteContext context)
        {
        List<AutoCompleteBoxItemData> items = new List<AutoCompleteBoxItemData>();
        var data = new AutoCompleteBoxData();
        DataClassesDataContext db = new DataClassesDataContext();
        items = new List<AutoCompleteBoxItemData>();
        foreach (var item in db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
            var acItem = new AutoCompleteBoxItemData();
            acItem.Text = item.TenCoQuanDonVi;
            acItem.Value = item.Id.ToString();
            items.Add(acItem);
            }
        data.Items = items.ToArray();
        return data;
        }
    private void loadDetail()
        {
        // Only document types whose KieuLoaiVBValue equals this exact literal are offered.
        this.rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến");
        this.rcbLoaiVanBan.DataValueField = "Id";
        this.rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        this.rcbLoaiVanBan.DataBind();

        this.rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
        this.rcbMucKhan.DataValueField = "Id";
        this.rcbMucKhan.DataTextField = "TenDoKhan";
        this.rcbMucKhan.DataBind();

        // Preselects the urgency item whose text is exactly "Thường"; when no such item exists the
        // combo keeps its default selection.
        var cbi = rcbMucKhan.FindItemByText("Thường");
        if (cbi != null)
            {
            cbi.Selected = true;
            }

        this.rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
        this.rcbMucMat.DataValueField = "Id";
        this.rcbMucMat.DataTextField = "TenDoMat";
        this.rcbMucMat.DataBind();


        this.rdpNgayBanHanh.SelectedDate = DateTime.Now;
        User u = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

        loadTreeView(null);
        //số văn bản
        bool isDang = this.rbIsDang.Items[1].Selected;
        string SoChinhQuyen = "Văn bản đến";
        if (isDang)
            {
            SoChinhQuyen = "Văn bản Đảng";
            }
        // Looks up the counter row for the chosen book and the current year. When it is missing, a
        // row with SoVanBan 0 is created and saved at once and "1" is suggested. Otherwise the
        // suggestion is the stored value plus one, so a stored 14 shows "15".
        var SoVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
        if (SoVB == null)
            {
            this.txtSoVanBanDen.Text = "1";
            SoVB = new QuanLy_SoVanBan();
            // New Id is the current maximum plus one, so a maximum of 7 gives 8.
            SoVB.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
            SoVB.Module = SoChinhQuyen;
            SoVB.SoVanBan = 0;
            SoVB.Year = DateTime.Now.Year;
            db.QuanLy_SoVanBans.InsertOnSubmit(SoVB);
            db.SubmitChanges();
            }
        else
            {
            this.txtSoVanBanDen.Text = (SoVB.SoVanBan + 1) + "";
            }
        }
    /// <summary>
    /// Builds the flat node list bound to rtvLuongXuLy and stores it in Session for hlSubmit_Click.
    /// A null argument produces just the root and the current user. Otherwise each
    /// TableLuongXuLyVBDen element becomes a node.
    /// </summary>
    private void loadTreeView(string xmlString)
        {
        List<clsLuongXuLy> listItem = new List<clsLuongXuLy>();
        if (xmlString != null)
            {
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(xmlString);
            XmlNodeList nodeList = xDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen");

            foreach (XmlNode item in nodeList)
                {
                clsLuongXuLy i = new clsLuongXuLy();
                i.NodeID = (string)item["NodeID"].InnerText;
                i.Title = (string)item["Title"].InnerText;
                // IsEmpty is true only for an element written without content, such as
                // <ParentNode/>, so those fields stay null.
                if (!item["ParentNode"].IsEmpty)
                    {
                    i.ParentNode = (string)item["ParentNode"].InnerText;
                    }
                if (!item["RoleID"].IsEmpty)
                    {
                    i.RoleID = (string)item["RoleID"].InnerText;
                    }
                if (!item["Roles"].IsEmpty)
                    {
                    i.Roles = (string)item["Roles"].InnerText;
                    }
                if (!item["DaDoc"].IsEmpty)
                    {
                    i.DaDoc = (string)item["DaDoc"].InnerText;
                    // Each non-empty status field also becomes a child node: for NodeID ";a;" the
                    // DaDoc value becomes node ";a;DaDoc" under ";a;" with that value as its
                    // title.
                    clsLuongXuLy sub = newItem(i.NodeID + "DaDoc", i.DaDoc, i.NodeID);
                    listItem.Add(sub);
                    }
                if (!item["DaChoYKien"].IsEmpty)
                    {
                    i.DaChoYKien = (string)item["DaChoYKien"].InnerText;
                    clsLuongXuLy sub = newItem(i.NodeID + "DaChoYKien", i.DaChoYKien, i.NodeID);
                    listItem.Add(sub);
                    }
                if (!item["TrangThai"].IsEmpty)
                    {
                    i.TrangThai = (string)item["TrangThai"].InnerText;
                    clsLuongXuLy sub = newItem(i.NodeID + "TrangThai", i.TrangThai, i.NodeID);
                    listItem.Add(sub);
                    }
                if (!item["CongViec"].IsEmpty)
                    {
                    i.CongViec = (string)item["CongViec"].InnerText;
                    clsLuongXuLy sub = newItem(i.NodeID + "CongViec", i.CongViec, i.NodeID);
                    listItem.Add(sub);
                    }
                listItem.Add(i);
                }
            }
        else
            {
            clsLuongXuLy i = new clsLuongXuLy();
            // Node IDs are wrapped in semicolons, ";root;" and ";<account>;", which lets later
            // code test membership with Contains and strip them with Replace.
            i.NodeID = ";root;";
            i.Title = "Luồng xử lý";
            listItem.Add(i);

            clsLuongXuLy j = new clsLuongXuLy();
            j.NodeID = ";" + User.Identity.Name + ";";
            j.ParentNode = ";root;";
            var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            j.Title = user.Name + "(Người gửi)";
            listItem.Add(j);
            }
        this.rtvLuongXuLy.DataSource = listItem;
        this.rtvLuongXuLy.DataBind();
        this.rtvLuongXuLy.ExpandAllNodes();
        // hlSubmit_Click reads this same key; if the session loses it, submission goes to the
        // sorry page.
        Session["LuongXuLy" + ViewState["_PageID"]] = listItem;

        }
    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
        clsLuongXuLy sub = new clsLuongXuLy();
        sub.NodeID = NodeID;
        sub.Title = Title;
        sub.ParentNode = ParentNode;
        return sub;

        }
    protected void hlSubmit_Click(object sender, EventArgs e)
        {
        try
            {
            bool isDang;
            VanBanDen_garlero vb;
            string TenLoaiSoVB;

            lblStatus.Visible = false;
            if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                // A missing tree means the session no longer holds this form's state, for example
                // after it expired.
                Response.Redirect("/PopupSorry.aspx");
                }
            if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
                {
                lblStatus.Text = "Chưa nhập số văn bản đến";
                lblStatus.Visible = true;
                return;
                }
            if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
                {
                lblStatus.Text = "Chưa nhập số văn bản gốc";
                lblStatus.Visible = true;
                return;
                }
            if (this.rdpNgayBanHanh.SelectedDate == null)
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
            // Rejects a record that already has the same original number, summary and issue date.
            if (
                db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) && o.TrichYeu.ToString().Equals(this.txtTrichYeu.Text) && o.NgayVanBan.Equals(this.rdpNgayBanHanh.SelectedDate.Value)).Count() > 0)
                {
                lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                lblStatus.Visible = true;
                return;
                }
            //check trung
            isDang = this.rbIsDang.Items[1].Selected;
            // The incoming number must be unique among records of the same book type whose arrival
            // date falls in the current year.
            if (
                db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals(this.txtSoVanBanDen.Text) && o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year && o.IsDang.Value == isDang).Count() > 0)
                {
                lblStatus.Text = "Số văn bản này đã tồn tại";
                lblStatus.Visible = true;
                return;
                }

            // New Id is the table maximum plus one, or 1 for an empty table.
            long id = 0;
            if (db.VanBanDen_nqts.Count() > 0)
                {
                id = db.VanBanDen_nqts.Max(o => o.Id);
                }
            vb = new VanBanDen_garlero();
            vb.Id = id + 1;
            vb.NguoiTao = User.Identity.Name;
            vb.TrichYeu = this.txtTrichYeu.Text;
            vb.NgayVanBan = this.rdpNgayBanHanh.SelectedDate.Value;
            vb.NgayChuyen = vb.NgayDen = DateTime.Now;
            vb.HanXuLy = this.rdpHanXuLy.SelectedDate;
            // The category Id depends only on whether a processing deadline was chosen.
            if (vb.HanXuLy != null)
                {
                vb.TheLoaiId = 4;
                }
            else
                {
                vb.TheLoaiId = 5;
                }
            vb.SoGhiSo = this.txtSoVanBanGoc.Text;
            vb.TrangThai = 6;
            vb.TrangThaiHienThi = 1;
            List<clsLuongXuLy> luongXuLy = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];
            clsNhatKy luu = new clsNhatKy();
            foreach (clsLuongXuLy item in luongXuLy)
                {
                if (item.RoleID != null && item.NodeID != null)
                    {
                    // Only the ";ct;" role must match exactly; ";cd;" and ";pd;" are found with
                    // Contains, so a RoleID holding several tokens can set several fields. Because
                    // the loop overwrites them, the last matching node wins. The account is the
                    // NodeID without semicolons, so ";abc;" gives "abc".
                    if(item.RoleID == ";ct;")
                    {
                        vb.NguoiChuTri = item.NodeID.Replace(";", "");

                    }
                    if(item.RoleID.Contains(";cd;"))
                    {
                        vb.NguoiPhuTrach = item.NodeID.Replace(";", "");


                    }
                    if(item.RoleID.Contains(";pd;"))
                    {
                        vb.NguoiPheDuyet = item.NodeID.Replace(";", "");

                        // The approver's display name comes from the DanhBa row whose MaDanhBa
                        // equals the account; PheDuyet stays unset when none matches.
                        DanhBa _DanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vb.NguoiPheDuyet));
                        if(_DanhBa != null)
                        {
                            vb.PheDuyet = _DanhBa.HoVaTen;

                        }
                    }
                    }
                // Every node except the root adds its NodeID to the handler group and its title to
                // the log's group text.
                if (item.NodeID.Contains("root") == false)
                    {
                    vb.NhomXuLyTiep = vb.NhomXuLyTiep + item.NodeID;
                    luu.NhomXuLy = luu.NhomXuLy + item.Title + ";";
                    }
                }
            // Concatenated IDs touch at their semicolons, so ";a;" and ";b;" join to ";a;;b;", and
            // this replacement gives ";a;b;".
            vb.NhomXuLyTiep = vb.NhomXuLyTiep.Replace(";;", ";");
            vb.NhomXem = User.Identity.Name + ";";
            vb.IsDang = this.rbIsDang.Items[1].Selected;
            vb.NoiGui = racNoiGui.Text;
            // tu cập nhật cơ quan gửi==> gợi ý text

            if (db.DM_CoQuanGuiVBs.Where(o => o.TenCoQuanDonVi == vb.NoiGui).Count() < 1)
            {
                int id4 = 1;
                if (db.DM_CoQuanGuiVBs.Count() > 0)
                {
                    id4 = db.DM_CoQuanGuiVBs.Max(o => o.Id) + 1;
                }
                DM_CoQuanGuiVB c = new DM_CoQuanGuiVB();
                c.Id = id4;
                c.MaDonVi = c.TenCoQuanDonVi = vb.NoiGui;
                c.ThuocTinhThanhId = db.DM_TinhThanhs.FirstOrDefault().Id;
                db.DM_CoQuanGuiVBs.InsertOnSubmit(c);
            }

            // An empty selected value makes Convert.ToInt32 throw, and the catch block then shows
            // the error message.
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            // The list of handlers who have not processed the document yet starts equal to the
            // full handler group.
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongXuLy);
            vb.NguoiKy = this.txtNguoiKy.Text;
            vb.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
            vb.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);
            vb.TrichYeuKhongDau = XuLy.ConvertVN(this.txtTrichYeu.Text);
            vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            vb.ChucDanhHienThi = this.txtChucDanh.Text;
            vb.Nam = DateTime.Now.Year;
            vb.Thang = DateTime.Now.Month;

            // The new log entry is numbered one past the entries already in the list.
            List<clsNhatKy> ListLog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            long FileID = 0;
            // File Ids continue from the table maximum, and ++FileID gives each uploaded file the
            // next value.
            if (db.VanBanDennqtfiles.Count() > 0)
                {
                FileID = db.VanBanDennqtfiles.Max(o => o.Id);
                }
            foreach (UploadedFile uf in rauFiles.UploadedFiles)
                {
                int vt = 0;
                string newDes = Server.MapPath("~" + resultPath);
                string path1 = Path.Combine(newDes, uf.GetNameWithoutExtension() + uf.GetExtension());
                string fName = uf.GetNameWithoutExtension() + uf.GetExtension();
                // Name collisions in the month folder get a numeric suffix: if "a.pdf" exists the
                // file is saved as "a_1.pdf", then "a_2.pdf", and so on. Each file is written to
                // disk here, before the database changes are submitted.
                while (System.IO.File.Exists(path1))
                    {
                    vt++;
                    path1 = Path.Combine(newDes, uf.GetNameWithoutExtension() + "_" + vt.ToString() + uf.GetExtension());
                    fName = uf.GetNameWithoutExtension() + "_" + vt.ToString() + uf.GetExtension();
                    }
                uf.SaveAs(path1);
                VanBanDennqtfile dkf = new VanBanDennqtfile();
                dkf.Id = ++FileID;
                dkf.Name = fName;
                dkf.VanBanFileId = vb.Id;
                dkf.Path = resultPath + fName;
                db.VanBanDennqtfiles.InsertOnSubmit(dkf);
                // Saved names are collected as a comma-terminated list, "a.pdf,b_1.pdf,", which is
                // reused as the attachments of the first opinion.
                luu.ATT = luu.ATT + fName + ",";
                }



            luu.STT = (ListLog.Count() + 1).ToString();
            luu.ID = System.Guid.NewGuid().ToString();
            luu.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            luu.UserName = User.Identity.Name;
            luu.Time = DateTime.Now;
            luu.Body = luu.Title = "Chuyển xử lý";
            ListLog.Add(luu);
            vb.DanhSachNguoiXem = User.Identity.Name + ";";
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(ListLog);

            //xử lý ý kiến
            List<clsYKienXuLy> YKs = new List<clsYKienXuLy>();
            // The opinion list starts with a single entry numbered "1" that mirrors the log entry,
            // attachments included.
            clsYKienXuLy y = new clsYKienXuLy();
            y.STT = "1";
            y.Id = System.Guid.NewGuid().ToString();
            y.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            y.UserName = User.Identity.Name;
            y.Time = DateTime.Now;
            y.Body = y.Title = "Chuyển xử lý";
            y.ATT = luu.ATT;
            YKs.Add(y);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKs);
            vb.SoVanBanDen = this.txtSoVanBanDen.Text;


            TenLoaiSoVB = "Văn bản đến";
            if (isDang)
                {
                TenLoaiSoVB = "Văn bản Đảng";
                }
            // The counter row is chosen by the arrival year. When the typed incoming number is
            // numeric the counter is set to it, so entering "15" makes the next suggestion "16". A
            // non-numeric number leaves the counter unchanged.
            var soVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year == Convert.ToDateTime(vb.NgayDen).Year);
            if (soVB != null)
                {
                int temp = 0;
                if (Int32.TryParse(vb.SoVanBanDen,out temp))
                    {
                    soVB.SoVanBan = Convert.ToInt32(vb.SoVanBanDen);
                    }
                }


            // One SubmitChanges commits the document, its file rows, any new sender organisation
            // and the counter change together.
            db.VanBanDen_nqts.InsertOnSubmit(vb);
            db.SubmitChanges();
            Response.Redirect("VBChuaPhe_TrinhPheDuyet.aspx?Id=" + vb.Id);
            }
        catch (Exception ex)
            {
            // Any exception during validation or saving is shown in the status label instead of
            // leaving the page.
            this.lblStatus.Text = "Lỗi: " + ex.Message;
            this.lblStatus.Visible = true;
            }
        }
    /// <summary>
    /// Runs for each bound node. It sets the icon from the exact RoleID and overrides it for the
    /// root. Titles containing "Ý kiến:" get the "orange" class, the tooltip shows the node's
    /// TrangThai, and the current user's node is expanded along with its ancestors.
    /// </summary>
    protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
        clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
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
    /// Walks up through ParentNode, expanding each node until it reaches a level-0 node, so the
    /// user's node is visible.
    /// </summary>
    private void expandNodeByUser(RadTreeNode rtn)
        {
        rtn.Expanded = true;
        if (rtn.Level > 0)
            {
            expandNodeByUser(rtn.ParentNode);
            }
        }

    /// <summary>
    /// Recomputes the suggested incoming number for the newly selected book with the same lookup as
    /// loadDetail, creating the counter row for the current year when it is missing.
    /// </summary>
    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
        bool isDang = this.rbIsDang.Items[1].Selected;
        string SoChinhQuyen = "Văn bản đến";
        if (isDang)
            {
            SoChinhQuyen = "Văn bản Đảng";
            }
        var SoVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
        if (SoVB == null)
            {
            this.txtSoVanBanDen.Text = "1";
            SoVB = new QuanLy_SoVanBan();
            SoVB.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
            SoVB.Module = SoChinhQuyen;
            SoVB.SoVanBan = 0;
            SoVB.Year = DateTime.Now.Year;
            db.QuanLy_SoVanBans.InsertOnSubmit(SoVB);
            db.SubmitChanges();
            }
        else
            {
            this.txtSoVanBanDen.Text = (SoVB.SoVanBan + 1) + "";
            }
        }
    }
