/*
 * Drives a search-and-list page over VanBanNoiBo_nqts records. On the first request it turns the
 * user's group names into role codes and stores them in Session under a key ending in a random id
 * kept in ViewState. It then fills the filter combo boxes, and later handlers read the role list
 * back with that same key. RadGrid1_NeedDataSource builds the result from the filters and the
 * roles. Row selection, the favourite command, the Ajax requests and the export handlers act on
 * those rows and rebind the grid, using the data context that Page_Load creates on every request.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using System.Web;
using System.Web.UI;


using Telerik.Web.UI;
using System.Xml;


namespace VOfficeProject.VBNoiBo
{
    public partial class VBTongHop : System.Web.UI.Page
    {
        /// <summary>
        /// Assigned only on the first request, so it is null during postbacks.
        /// </summary>
        clsSession sess;
        /// <summary>
        /// Created again on each request in Page_Load, before any event handler runs, so entities a
        /// handler loads are saved through this same context by SubmitChanges.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                sess = new clsSession();
                // The random id is carried in ViewState across postbacks, so each load of the page
                // in one session gets its own Session entry for the role list.
                this.ViewState.Add("_PageID", new Random().Next().ToString());
                List<Group> lstGroup = sess.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstQuyen = new List<string>();
                // Group names not listed here add nothing. "Phó trưởng phòng" and "LDP" both give
                // "truongphong", so a user in both groups has that code twice, which the later
                // Contains and Count checks tolerate.
                foreach (Group group in lstGroup)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lstQuyen.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstQuyen.Add("donvi");
                            break;
                        case "Văn thư":
                            lstQuyen.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstQuyen.Add("tonghop");
                            break;
                        case "CVP":
                            lstQuyen.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstQuyen.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                            lstQuyen.Add("truongphong");
                            break;
                        case "LDP":
                            lstQuyen.Add("truongphong");
                            break;
                        case "Quản trị":
                            lstQuyen.Add("quantri");
                            break;
                    }
                }
                // loadData and RadGrid1_NeedDataSource read this list back under the same key.
                Session["Quyen" + this.ViewState["_PageID"]] = lstQuyen;
                loadData();

            }

            
                
        }

        /// <summary>
        /// rcbPhongBan starts disabled. Users with "lanhdao" or "vanthu" get every active
        /// department ordered by ThuTu. Users with "truongphong" get only the departments in their
        /// own DanhBa entry. Anyone else keeps a disabled box holding only the placeholder.
        /// </summary>
        private void loadData()
        {
            rcbPhongBan.Enabled = false;
            List<string> lstquyen = (List<string>)Session["Quyen" + this.ViewState["_PageID"]];
            if (lstquyen.Count(o => o == "lanhdao" || o == "vanthu") > 0)
            {
                rcbPhongBan.Enabled = true;
                rcbPhongBan.DataSource = db.DM_PhongBans.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
                rcbPhongBan.DataTextField = "TenPhongBan";
                rcbPhongBan.DataValueField = "Id";
                rcbPhongBan.DataBind();
            }
            else
            {
                if (lstquyen.Count(o => o == "truongphong") > 0)
                {
                    rcbPhongBan.Enabled = true;
                    DanhBa dbEntity = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));

                    // PhongBan holds entries of the form id#name, separated by ';'. For "3#A;5#B;"
                    // the loop adds items "A" and "B". A value with no ';' adds nothing.
                    if (dbEntity.PhongBan != null && dbEntity.PhongBan.Contains(";"))
                    {
                        String[] phongBans = dbEntity.PhongBan.Split(';');
                        foreach (var phongBan in phongBans)
                        {
                            if (phongBan.Contains("#"))
                            {
                                string[] pbInfo = phongBan.Split('#');
                                // The value is left empty because rcbPhongBan_SelectedIndexChanged
                                // works from the item text, not the value.
                                var item = new RadComboBoxItem(pbInfo[1], "");
                                rcbPhongBan.Items.Insert(rcbPhongBan.Items.Count, item);
                            }
                        }
                    }

                }
            }
            // The placeholder goes in at index 0 after binding. Its value is "0", and its text is
            // what rcbPhongBan_SelectedIndexChanged compares against.
            rcbPhongBan.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));

            // Only types whose KieuLoaiVBValue equals this exact string are offered. The
            // placeholder value "0" later converts to 0, which means no type filter.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataBind();
            rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));

            // Binds every department, active or not. The search matches NoiGui against the chosen
            // item's text, not its Id.
            rcbNoiBanHanh.DataSource = db.DM_PhongBans;
            rcbNoiBanHanh.DataTextField = "TenPhongBan";
            rcbNoiBanHanh.DataValueField = "Id";
            rcbNoiBanHanh.DataBind();
            rcbNoiBanHanh.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));

            // Only active categories are offered, in ThuTu order. Value "0" means no category
            // filter.
            rcbPhanLoai.DataSource = db.DM_TheLoais.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            rcbPhanLoai.DataValueField = "Id";
            rcbPhanLoai.DataTextField = "TenTheLoai";
            rcbPhanLoai.DataBind();
            rcbPhanLoai.Items.Insert(0, new RadComboBoxItem("Chọn phânloại", "0"));


            List<clsUsers> lstUsers = new List<clsUsers>();
            foreach (var item in db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu))
            {
                clsUsers tk = new clsUsers();
                tk.UserName = item.MaDanhBa;
                tk.TenTaiKhoan = item.HoVaTen;
                string chuVu = "-";
                foreach (string cv in item.ChucVu.Split(';'))
                {
                    if (cv != null & cv != "")
                    {
                        string[] mChuVu = cv.Split('#');
                        chuVu += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }
                chuVu = chuVu.Substring(0, chuVu.Length - 1);
                tk.TenTaiKhoan += chuVu;
                lstUsers.Add(tk);
            }

            // Text and value are both TenPhongBan, because the search looks up the department's
            // TenNguoiLienHe by that name.
            rcbPhongXuLy.DataSource = db.DM_PhongBans;
            rcbPhongXuLy.DataTextField = "TenPhongBan";
            rcbPhongXuLy.DataValueField = "TenPhongBan";
            rcbPhongXuLy.DataBind();
            rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));

            XuLy.bindYear(rcbYear);
        }

        /// <summary>
        /// Lists the people whose PhongBan contains "#name;" for the chosen department. For "B", an
        /// entry "3#A;5#B;" matches, while a name not followed by ';' does not. Choosing the
        /// placeholder hides the list and the check-all box instead.
        /// </summary>
        protected void rcbPhongBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbPhongBan.SelectedItem.Text != "Chọn phòng ban")
            {
                
                this.cbCheckAllCDVNC.Visible = true;
                this.rlbUserByPhong.Visible = true;
                rlbUserByPhong.DataSource = null;
                var rtt = (from o in db.DanhBas where o.PhongBan.Contains("#" + rcbPhongBan.SelectedItem.Text + ";") select o);
                if (rtt != null)
                {
                    rlbUserByPhong.DataSource = rtt;
                    rlbUserByPhong.DataTextField = "HoVaTen";
                    rlbUserByPhong.DataValueField = "MaDanhBa";
                }
                rlbUserByPhong.DataBind();

            }
            else
            {
                this.rlbUserByPhong.Visible = false;
                this.cbCheckAllCDVNC.Visible = false;
            }

        }

        protected void cbCheckAllCDVNC_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box checks every listed person. Unchecking it clears only the items
            // that are currently checked.
            if (cbCheckAllCDVNC.Checked)
            {
                foreach (RadListBoxItem item in this.rlbUserByPhong.Items)
                {
                    item.Checked = true;
                }
            }
            else
            {
                foreach (var item in this.rlbUserByPhong.CheckedItems)
                {
                    item.Checked = false;
                }
            }
        }

        // The search: the documents that match every filter filled in. The clerk and
        // the leaders search all documents, the others those they sent or take part in.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string u = User.Identity.Name;
            // If the Session entry is gone, an empty role list is used, so the user gets the
            // restricted view instead of an exception.
            List<string> quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]] ?? new List<string>();
            bool all = quyen.Contains("vanthu") || quyen.Contains("lanhdao");
            // No selection, or "Tất cả", gives 0, which the query reads as any year.
            int nam = rcbYear.SelectedItem == null || rcbYear.SelectedItem.Text == "Tất cả" ? 0 : Convert.ToInt32(rcbYear.SelectedItem.Text);
            // The placeholder items have value "0", so each of these becomes 0 and that filter is
            // dropped.
            int loai = Convert.ToInt32(rcbLoaiVanBan.SelectedValue), phanLoai = Convert.ToInt32(rcbPhanLoai.SelectedValue), trangThai = Convert.ToInt32(rcbThongKeTheo.SelectedValue);
            string noiGui = rcbNoiBanHanh.SelectedValue == "0" ? null : rcbNoiBanHanh.SelectedItem.Text;
            // ?? binds tighter than ?:, so the placeholder gives null and no filter. A department
            // with no match or no TenNguoiLienHe gives "", which then matches only records whose
            // NguoiChuTri is "".
            string chuTri = rcbPhongXuLy.SelectedValue == "0" ? null : db.DM_PhongBans.Where(o => o.TenPhongBan == rcbPhongXuLy.SelectedValue).Select(o => o.TenNguoiLienHe).FirstOrDefault() ?? "";
            string soDen = txtSoVanBanDen.Text, soGoc = txtSoVanBanGoc.Text, trichYeu = txtTrichYeu.Text, xlc = (racNguoiXuLyChinh.Text ?? "").Trim();
            bool coTu = rdpTuNgay.SelectedDate.HasValue, coDen = rdpDenNgay.SelectedDate.HasValue;
            // One day is added to the end date, and the comparison uses <, so the end date is
            // inclusive. For an end date of 10/03, a record at 10/03 15:00 passes. The Today
            // defaults are never compared, because coTu and coDen guard them.
            DateTime tu = coTu ? rdpTuNgay.SelectedDate.Value.Date : DateTime.Today, den = (coDen ? rdpDenNgay.SelectedDate.Value.Date : DateTime.Today).AddDays(1);
            // Every condition up to ToList is part of the query sent to the database, and each
            // filter left empty is written as an always-true branch. In the xlc test && binds
            // tighter than ||. A record therefore passes when NguoiXuLyChinh contains the name, or
            // when LuongXuLy contains both the name followed by a space and the main-processing
            // marker. Results come newest Id first, and the Where after ToList runs in memory.
            var rows = db.VanBanNoiBo_nqts.Where(vbd => (nam == 0 || vbd.Nam == nam) && (loai == 0 || vbd.LoaiVanBanId == loai) && (phanLoai == 0 || vbd.TheLoaiId == phanLoai)
                    && (trangThai == 0 || vbd.TrangThai == trangThai) && (noiGui == null || vbd.NoiGui == noiGui) && (chuTri == null || vbd.NguoiChuTri == chuTri)
                    && (soDen == "" || vbd.SoVanBanDen.Contains(soDen)) && (soGoc == "" || vbd.SoGhiSo.Contains(soGoc))
                    && (trichYeu == "" || vbd.TrichYeu.Contains(trichYeu) || vbd.TrichYeuKhongDau.Contains(trichYeu))
                    && (xlc == "" || vbd.NguoiXuLyChinh.Contains(xlc) || vbd.LuongXuLy.Contains(xlc + " ") && vbd.LuongXuLy.Contains("(Xử lý chính)"))
                    && (!coTu || vbd.NgayDen >= tu) && (!coDen || vbd.NgayDen < den))
                .OrderByDescending(vbd => vbd.Id).ToList()
                .Where(vbd => (all || vbd.NguoiTao == u || new[] { vbd.DanhSachNguoiChuaXuLy, vbd.DanhSachNguoiDangXuLy, vbd.DanhSachNguoiDaXuLy, vbd.DanhSachNguoiKhongXuLy }.Any(l => VBNoiBoDanhSach.Trong(l, u)))
                    && (rlbUserByPhong.CheckedItems.Count == 0 || rlbUserByPhong.CheckedItems.Any(i => vbd.NguoiTao == i.Value || VBNoiBoDanhSach.Trong(vbd.NhomXuLyTiep, i.Value))));
            // ToList here enumerates rows and runs the in-memory filter. When people are checked
            // in rlbUserByPhong, a record must also have one of them as creator or in
            // NhomXuLyTiep. The projection keeps Id, which the selection and favourite handlers
            // read back with GetDataKeyValue.
            RadGrid1.DataSource = rows.Select(vbd => new { vbd.Id, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NgayDen, vbd.TrichYeu, vbd.NoiGui, vbd.NguoiKy, vbd.HanXuLy, vbd.VanBanDanhDau, vbd.DanhSachNguoiXem }).ToList();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {

            // Returning to page 0 keeps a smaller result set from leaving the grid on a page past
            // its end. Rebind raises NeedDataSource again.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        /// <summary>
        /// IgnorePaging exports every matching row, not just the current page. Columns are hidden
        /// by UniqueName before ExportToExcel, so they are left out of the file.
        /// </summary>
        protected void btnXuatExcel_Click(object sender, EventArgs e)
        {
            ConfigureExport();
            RadGrid1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
            RadGrid1.ExportSettings.IgnorePaging = true;
            RadGrid1.ExportSettings.ExportOnlyData = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            foreach (GridColumn column in RadGrid1.MasterTableView.RenderColumns)
            {
                if (column.UniqueName == "TheLoai" || column.UniqueName == "command2" || column.UniqueName == "ct"|| column.UniqueName== "Farvorite")
                {
                    column.Visible = false;
                }
            }
            RadGrid1.MasterTableView.ExportToExcel();
        }
        public void ConfigureExport()
        {
            RadGrid1.ExportSettings.ExportOnlyData = true;
            RadGrid1.ExportSettings.OpenInNewWindow = true;
            RadGrid1.ExportSettings.FileName = "ThongKe_VanBan";
            RadGrid1.ExportSettings.IgnorePaging = true;

        }
        /// <summary>
        /// Both arguments clear sorting and grouping before rebinding. "RebindAndNavigate" also
        /// moves to the last page, using PageCount from before the rebind. Any other argument does
        /// nothing.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e)
        {

            if (RadGrid1.SelectedItems.Count > 0)
            {
                int Id = Convert.ToInt32(((GridEditableItem)(RadGrid1.SelectedItems[0] as GridDataItem)).GetDataKeyValue("Id"));

                var vbHienTai = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(vbHienTai.YKienXuLy);
                XmlNodeList nodes = xmlDoc.SelectNodes("/DocumentElement/DSYKienXuLy");

                List<clsYKienXuLy> lstYKien = new List<clsYKienXuLy>();
                foreach (XmlNode node in nodes)
                {
                    clsYKienXuLy yk = new clsYKienXuLy();
                    yk.STT        = node["STT"].InnerText;
                    yk.Id         = node["ID"].InnerText;
                    yk.User       = node["User"].InnerText;
                    yk.UserName   = node["UserName"].InnerText;
                    yk.Time       = Convert.ToDateTime(node["Time"].InnerText);
                    yk.Title      = node["Title"].InnerText;
                    if (!node["Body"].IsEmpty)
                        yk.Body   = "  <tr> <td>Nội dung: </td><td>" + node["Body"].InnerText + " </td> </tr>";
                    if (!node["ATT"].IsEmpty)
                        yk.ATT    = "  <tr> <td>Tệp đính kèm: </td><td>" + node["ATT"].InnerText + " </td> </tr>";

                    lstYKien.Add(yk);
                }
            }

        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
        }
        /// <summary>
        /// VanBanDanhDau is a ';'-terminated list of user names, and a leading ';' is added so
        /// every entry matches as ";name;". For "an;binh;" and user "binh", ";an;binh;" becomes
        /// ";an;" and then Substring(1) leaves "an;". For user "an" and "tran;", there is no match,
        /// so the result is "tran;an;".
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                GridDataItem dataItem = (GridDataItem)e.Item;

                int Id = Convert.ToInt32(((GridEditableItem)(dataItem as GridDataItem)).GetDataKeyValue("Id"));
                var itemVB = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                if (itemVB.VanBanDanhDau != null && (";" + itemVB.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    itemVB.VanBanDanhDau = (";" + itemVB.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (itemVB.VanBanDanhDau != null)
                {
                    itemVB.VanBanDanhDau += this.User.Identity.Name + ";";
                }
                else
                {
                    itemVB.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                // The change is saved before Rebind so the rebuilt rows show the new
                // VanBanDanhDau.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// Unlike btnSearch_Click, this keeps the current page index.
        /// </summary>
        protected void btnSearch_Click1(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }
        /// <summary>
        /// The style is placed before "&lt;/head&gt;" in the Excel output. If that tag is missing,
        /// Replace leaves the output unchanged.
        /// </summary>
        protected void RadGrid1_GridExporting(object source, Telerik.Web.UI.GridExportingArgs e)
        {
            if (e.ExportType == Telerik.Web.UI.ExportType.Excel)
            {
                String style = "<style> body { border:solid 0.1pt #CCCCCC; }</style>";
                e.ExportOutput = e.ExportOutput.Replace("</head>", style + "</head>");
            }
        }
        protected void btnLamLai_Click(object sender, EventArgs e)
        {
            // The redirect makes a fresh GET, so IsPostBack is false. Page_Load then makes a new
            // page id and role list and rebuilds the filters in their default state.
            Response.Redirect("/VBNoiBo/VBTongHop.aspx");
        }

        /// <summary>
        /// Marks the selected record as read by the user. The flow in LuongXuLy is converted to a
        /// list, nodes whose NodeID contains the user name are stamped, and it is written back as
        /// XML. The user is then added to DanhSachNguoiXem if not already there.
        /// </summary>
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int Id = Convert.ToInt32(((GridEditableItem)(RadGrid1.SelectedItems[0] as GridDataItem)).GetDataKeyValue("Id"));
            var vb = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            if (vb != null)
            {
                Boolean daDoc = false;
                // When DanhSachNguoiXem is null, the flow update is skipped, and += on the null
                // string gives just "name;".
                if (vb.DanhSachNguoiXem != null)
                {
                    daDoc = vb.DanhSachNguoiXem.Contains(this.Page.User.Identity.Name + ";");

                    List<clsLuongXuLy> lstLuongCu = XuLy.Convert_LuongXuLy_toList(vb.LuongXuLy);
                    foreach (var node in lstLuongCu)
                    {
                        if (node.NodeID.Contains(this.Page.User.Identity.Name))
                        {
                            // A stamp of 3 or more characters is kept, so the first read time is
                            // not overwritten.
                            if (node.DaDoc == null || node.DaDoc.Length < 3)
                            {
                                node.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                            }
                        }
                    }
                    vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(lstLuongCu);


                    db.SubmitChanges();
                }
                if (!daDoc)
                {
                    vb.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                    db.SubmitChanges();
                }
            }
            // The item index is read before Rebind and used afterwards to select the row at the
            // same position in the rebuilt items.
            int itemIndexHierarchical = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            RadGrid1.Rebind();

            RadGrid1.MasterTableView.Items[itemIndexHierarchical].Selected = true;
        }
    }
}
