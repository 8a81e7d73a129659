/*
 * Lists incoming records for the signed-in account in a Telerik RadGrid, keeps it filtered by year
 * and search text, and lets the user star rows and close the ones they lead. Page_Load creates the
 * data context and sets up link visibility and the year combo, and NeedDataSource builds the query
 * from those inputs. ItemDataBound turns raw column text into icons, bold rows and a status label.
 * Selecting a row hands its Id to vDetail, and the command and click handlers write through the
 * same context and then rebind. Account lists are strings such as "a;b;c;", and a name matches
 * when the list starts with "name;" or contains ";name;".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class VBTatCa : System.Web.UI.Page
    {
        /// <summary>
        /// Created fresh on every request in Page_Load, which runs before any postback event
        /// handler, so every query and SubmitChanges below goes through this one instance.
        /// </summary>
        private DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Created outside the IsPostBack check so that grid events on postbacks also have a
            // context.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Each group name the user belongs to becomes a role key. Names not listed add
                // nothing, and repeated keys do no harm because only the count below is used.
                clsSession CLS = new clsSession();
                List<Group> lstGroups = CLS.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstTypes = new List<string>();
                foreach (Group g in lstGroups)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            lstTypes.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstTypes.Add("donvi");
                            break;
                        case "Văn thư":
                            lstTypes.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstTypes.Add("tonghop");
                            break;
                        case "CVP":
                            lstTypes.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstTypes.Add("lanhdao");
                            break;
                        // Both group names give the same key.
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstTypes.Add("truongphong");
                            break;
                    }
                }
                // Counts keys among the three roles. For example, groups "Văn thư" and "LDP" give
                // ["vanthu","truongphong"], so the count is 1 and both links become visible.
                int count = (from o in lstTypes
                             where o == "lanhdao" || o == "truongphong" || o == "chuyenvien"
                             select o).Count();
                if (count > 0)
                {
                    hlChuyenXuLy.Visible = true;
                    LinkButton1.Visible = true;
                }
                // NeedDataSource reads rcbYear.SelectedItem, so the combo needs a selected item.
                // If the current year is not in the list, bindYear's own default selection stays.
                XuLy.bindYear(rcbYear);
                var item = rcbYear.FindItemByText(DateTime.Now.Year.ToString());
                if (item != null) { item.Selected = true; }
            }
        }
        /// <summary>
        /// Runs only on the first render: it selects the top row and loads its detail so the detail
        /// pane is filled when the page opens.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;
                    bindSelected();
                }
        }

        private void bindSelected()
        {
            // Takes the Id data key of the first selected item, so callers must make sure a row is
            // selected: PreRender selects row 0, and SelectedIndexChanged fires after a selection.
            Int32 strKey = Convert.ToInt32(((RadGrid1.SelectedItems[0] as GridDataItem)).GetDataKeyValue("Id"));
            vDetail.Idx = strKey;
            vDetail.bindData();
            int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // Removes the unread bold from the viewed row on screen only. The viewer list in the
            // database is not changed here.
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {   
            // Goes back to the first page so a smaller result set does not leave the grid on a
            // page past its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();

        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            int Year = 0;
            // The "Tất cả" item sets Year to 0, which turns off the year condition in the query.
            // Any other item text must be numeric.
            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                Year = 0;
            }
            else
            {
                Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
            }
            // Empty search text leaves searchS null, which turns off the whole search condition.
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                searchS = txtSearchKey.Text;
            // A deferred LINQ to SQL query: TrangThai 2 or 3, TrangThaiHienThi 1, and the account
            // in any of four lists. For name "an": "an;binh;" matches by StartsWith, "binh;an;"
            // matches by ";an;", and "tuan;" matches neither. The search text is matched as a
            // substring of seven columns. Results are newest NgayDen first.
            var query = from vbd in db.VanBanDen_nqts
                        join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                        where (Year == 0 || vbd.Nam == Year)
                            && (vbd.TrangThai == 2 || vbd.TrangThai == 3)
                            && vbd.TrangThaiHienThi == 1
                            && ((vbd.DanhSachNguoiChuaXuLy != null && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";")))
                            || (vbd.DanhSachNguoiDangXuLy != null && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";")))
                            || (vbd.DanhSachNguoiDaXuLy != null && (vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";")))
                            || (vbd.DanhSachNguoiKhongXuLy != null && (vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";"))))
                            && (searchS == null || (searchS != null
                            && (vbd.SoVanBanDen.ToString().Contains(searchS)
                            || vbd.SoGhiSo.Contains(searchS)
                            || vbd.NoiGui.Contains(searchS)
                            || vbd.NoiGuiKhongDau.Contains(searchS)
                            || vbd.TrichYeu.Contains(searchS)
                            || vbd.TrichYeuKhongDau.Contains(searchS)
                            || vbd.NguoiKy.Contains(searchS)
                            ))
                            )
                        orderby vbd.NgayDen descending
                        select new { vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDen, vbd.SoGhiSo, vbd.NoiGui, vbd.NgayDen, vbd.HanXuLy, vbd.TrichYeu, vbd.NguoiChuTri, vbd.NguoiXuLyChinh, vbd.DanhSachNguoiChuaXuLy, vbd.DanhSachNguoiDangXuLy, vbd.DanhSachNguoiDaXuLy, vbd.DanhSachNguoiKhongXuLy, vbd.TrangThai, vbd.IsDang, tl.MaTheLoai, tl.TenTheLoai };
            // Loads the query into objects so IsRead can be worked out in memory. Ordering by the
            // bool puts unread (false) before read, and because LINQ's OrderBy is stable, each
            // group keeps its NgayDen-descending order.
            if (chkUuTienChuaDoc.Checked)
            {

                List<clsVBDen_VBChuaXuLy> lstVBDen = new List<clsVBDen_VBChuaXuLy>();
                foreach (var o in query)
                {
                    clsVBDen_VBChuaXuLy vBDen = new clsVBDen_VBChuaXuLy();
                    vBDen.Id = o.Id;
                    vBDen.TheLoaiId = o.TheLoaiId;
                    vBDen.DanhSachNguoiXem = o.DanhSachNguoiXem;
                    vBDen.VanBanDanhDau = o.VanBanDanhDau;
                    vBDen.SoVanBanDen = o.SoVanBanDen;
                    vBDen.SoGhiSo = o.SoGhiSo;
                    vBDen.NoiGui = o.NoiGui;
                    vBDen.NgayDen = o.NgayDen;
                    vBDen.HanXuLy = o.HanXuLy;
                    vBDen.TrichYeu = o.TrichYeu;
                    vBDen.NguoiChuTri = o.NguoiChuTri;
                    vBDen.NguoiXuLyChinh = o.NguoiXuLyChinh;
                    // Turns the nullable flag into a plain bool, with null becoming false.
                    vBDen.IsDang = o.IsDang == true ? true : false;
                    vBDen.MaTheLoai = o.MaTheLoai;
                    vBDen.TenTheLoai = o.TenTheLoai;
                    vBDen.IsRead = false;
                    if (o.DanhSachNguoiXem != null && o.DanhSachNguoiXem.Length > 0)
                    {
                        // Uses the same start-or-delimited match on the viewer list that the query
                        // uses on the handler lists.
                        vBDen.IsRead = o.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || o.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                    }
                    // A null TrangThai becomes 0.
                    vBDen.TrangThai = 0;
                    if (o.TrangThai != null)
                    {
                        vBDen.TrangThai = Convert.ToInt32(o.TrangThai);
                    }
                    vBDen.DanhSachNguoiChuaXuLy = o.DanhSachNguoiChuaXuLy;
                    vBDen.DanhSachNguoiDangXuLy = o.DanhSachNguoiDangXuLy;
                    vBDen.DanhSachNguoiDaXuLy = o.DanhSachNguoiDaXuLy;
                    vBDen.DanhSachNguoiKhongXuLy = o.DanhSachNguoiKhongXuLy;

                    lstVBDen.Add(vBDen);
                }
                RadGrid1.DataSource = (from o in lstVBDen
                                       orderby o.IsRead
                                       select o);
            }
            else
            {
                // The query stays unexecuted, so the grid runs it when it binds.
                RadGrid1.DataSource = query;
            }
        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Client-side AJAX requests send one of two arguments. Both clear sorting and grouping so
        /// the rebind shows the query's own order.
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
                // PageCount comes from the last binding, so this points at the last page as it was
                // before the rebind.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// Builds a flat list of tree nodes. Under the ";root;" node sits the current account as
        /// sender, then entries from the "nhomtaikhoantonghop_order" setting, read as '#'-separated
        /// "title;account" pairs. With "A;x#B;y#", node ";x;" becomes lead (";ct;") under the
        /// sender and ";y;" becomes cooperating (";ph;") under ";x;". The trailing empty segment is
        /// skipped.
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> lstLuongXL = new List<clsLuongXuLy>();
            clsLuongXuLy lxl = new clsLuongXuLy();
            lxl.NodeID = ";root;";
            lxl.Title = "Luồng xử lý";
            lstLuongXL.Add(lxl);
            clsLuongXuLy lxlRoot = new clsLuongXuLy();
            lxlRoot.NodeID = User.Identity.Name;
            lxlRoot.ParentNode = ";root;";
            var user = (from o in db.Users
                        where o.Account == name
                        select o).FirstOrDefault();
            // Expects a Users row whose Account equals name. The node Id, however, is the
            // signed-in account.
            lxlRoot.Title = user.Name + "(Người gửi)";
            lstLuongXL.Add(lxlRoot);
            string setting = (from o in db.ManualSettings
                              where o.Ma == "nhomtaikhoantonghop_order"
                              select o).FirstOrDefault().GiaTri;

            // Each non-empty segment must contain a ';', or s2[1] is out of range.
            string[] s = setting.Split('#');
            string first = null;
            foreach (string ss in s)
            {
                if (ss != null && ss != "")
                {
                    string[] s2 = ss.Split(';');
                    clsLuongXuLy lxlEach = new clsLuongXuLy();
                    lxlEach.NodeID = ";" + s2[1] + ";";
                    // The first non-empty segment becomes the lead, and every later one is
                    // parented to it through first.
                    if (first == null)
                    {
                        lxlEach.RoleID = ";ct;";
                        lxlEach.Roles = ";Chủ trì;";
                        lxlEach.Title = s2[0] + " -TH(Xử lý chính)";
                        first = ";" + s2[1] + ";";
                        lxlEach.ParentNode = User.Identity.Name;
                    }
                    else
                    {
                        lxlEach.RoleID = ";ph;";
                        lxlEach.Roles = ";Phối hợp;";
                        lxlEach.Title = s2[0] + " -TH(Phối hợp)";
                        lxlEach.ParentNode = first;
                    }
                    lstLuongXL.Add(lxlEach);
                }
            }
            return lstLuongXL;
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                var item = e.Item as GridDataItem;

                // The button calls a client-side function with the row Id, and "return false"
                // stops the postback.
                var btnC = (ImageButton)item["btnChuyenXuLy"].Controls[0];
                btnC.Attributes.Add("OnClick", "OnClickChuyenXL(" + item.GetDataKeyValue("Id") + ");return false;");


                // Category code "A" or "B" gets its own image. Every other code, empty included,
                // gets the type C image.
                var lbl = item["MaTheLoai"].FindControl("Labelx") as Label;
                switch (lbl.Text)
                {
                    case "A":
                        lbl.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        lbl.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        lbl.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }
                DateTime? d = null;
                // Only text longer than 8 characters is parsed, so a 10-character dd/MM/yyyy value
                // is read while empty placeholder text is skipped.
                if (item["HanXuLy"].Text.Length > 8)
                    d = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                ((Image)item["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
                // A deadline before today is red. A deadline from today up to two days ahead is
                // yellow, so today+2 is yellow and today+3 keeps the default icon.
                if (d != null && d < DateTime.Now.Date)
                    ((Image)item["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                else if (d != null && d <= DateTime.Now.Date.AddDays(2))
                    ((Image)item["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                // An exact match on NguoiChuTri gets a flag, membership in the NguoiXuLyChinh list
                // gets a red flag, and otherwise the icon is hidden.
                if (item["NguoiChuTri"].Text == User.Identity.Name)
                    ((Image)item["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                else if (item["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                    ((Image)item["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                else
                    item["ct"].Controls[0].Visible = false;

                // A row is bold unless the viewer list contains "name;", and an empty list means
                // unread.
                if (item["DanhSachNguoiXem"].Text.Length > 0)
                    item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                else
                    item.Font.Bold = true;
                // The star is lit when the account is in the row's bookmark list.
                if (item["VanBanDanhDau"].Text.Length > 0 && (item["VanBanDanhDau"].Text.StartsWith(User.Identity.Name + ";") || item["VanBanDanhDau"].Text.Contains(";" + User.Identity.Name + ";")))
                {
                    ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((ImageButton)item["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
                }
                // The first matching rule wins. TrangThai 3 beats everything, then the lists are
                // checked in the order not yet handled, in progress, handled, declined. If nothing
                // matches, the code stays "-1" and the label falls to the default.
                string ts = "-1";
                if (item["TrangThai"].Text == "3")
                    ts = "4";
                else if (item["DanhSachNguoiChuaXuLy"].Text.StartsWith(User.Identity.Name + ";") || item["DanhSachNguoiChuaXuLy"].Text.Contains(";" + User.Identity.Name + ";"))
                    ts = "0";
                else if (item["DanhSachNguoiDangXuLy"].Text.StartsWith(User.Identity.Name + ";") || item["DanhSachNguoiDangXuLy"].Text.Contains(";" + User.Identity.Name + ";"))
                    ts = "2";
                else if (item["DanhSachNguoiDaXuLy"].Text.StartsWith(User.Identity.Name + ";") || item["DanhSachNguoiDaXuLy"].Text.Contains(";" + User.Identity.Name + ";"))
                    ts = "3";
                else if (item["DanhSachNguoiKhongXuLy"].Text.StartsWith(User.Identity.Name + ";") || item["DanhSachNguoiKhongXuLy"].Text.Contains(";" + User.Identity.Name + ";"))
                    ts = "1";
                switch (ts)
                {
                    case "0":
                        ts = "Chưa xử lý";
                        item["TrangThai"].ForeColor = System.Drawing.Color.Red;
                        break;
                    case "1":
                        ts = "Không xử lý";
                        item["TrangThai"].ForeColor = System.Drawing.Color.Blue;
                        break;
                    case "2":
                        ts = "Đang xử lý";
                        item["TrangThai"].ForeColor = System.Drawing.Color.Cyan;
                        break;
                    case "3":
                        ts = "Đã xử lý";
                        item["TrangThai"].ForeColor = System.Drawing.Color.YellowGreen;
                        break;
                    case "4":
                        ts = "Đã kết thúc";
                        item["TrangThai"].ForeColor = System.Drawing.Color.Green;
                        break;
                    default:
                        ts = "Không xác định";
                        break;
                }
                item["TrangThai"].Text = ts;
            }

        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Toggles the account in VanBanDanhDau. Removal cuts a leading "name;" or replaces
            // ";name;" with ";" so the delimiters stay intact, turning "an;binh;" into "binh;" and
            // "binh;an;cuong;" into "binh;cuong;". Adding appends "name;", or starts the list when
            // it is null.
            if (e.CommandName == "Farvorite")
            {
                var item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridDataItem)item).GetDataKeyValue("Id"));
                var vbdGARLERO = (from o in db.VanBanDen_nqts
                              where o.Id == Id
                              select o).FirstOrDefault();
                if (vbdGARLERO.VanBanDanhDau != null && (vbdGARLERO.VanBanDanhDau.StartsWith(User.Identity.Name + ";") || vbdGARLERO.VanBanDanhDau.Contains(";" + User.Identity.Name + ";")))
                {
                    vbdGARLERO.VanBanDanhDau = vbdGARLERO.VanBanDanhDau.StartsWith(User.Identity.Name + ";") ? vbdGARLERO.VanBanDanhDau.Substring((User.Identity.Name + ";").Length) : vbdGARLERO.VanBanDanhDau.Replace(";" + User.Identity.Name + ";", ";");
                }
                else
                    if (vbdGARLERO.VanBanDanhDau != null)
                    vbdGARLERO.VanBanDanhDau += User.Identity.Name + ";";
                else
                    vbdGARLERO.VanBanDanhDau = User.Identity.Name + ";";

                // Saves and then rebinds so ItemDataBound redraws the star from the saved list.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
        /// <summary>
        /// For each selected row the signed-in account leads (NguoiChuTri), sets TrangThai to 3 and
        /// appends a log entry and an opinion entry. Rows the account does not lead are left as
        /// they are.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    // Any exception returns at once, so the remaining rows, the final save and the
                    // rebind are skipped. Rows already handled were saved by the earlier
                    // SubmitChanges.
                    try
                    {
                        int strKey = Convert.ToInt32(((GridDataItem)item).GetDataKeyValue("Id"));
                        VanBanDen_garlero vbsua = (from o in db.VanBanDen_nqts
                                               where o.Id == strKey
                                               select o).FirstOrDefault();
                        if (vbsua.NguoiChuTri == User.Identity.Name)
                        {
                            vbsua.TrangThai = 3;
                            // The external status update is sent only when DocId is longer than 10
                            // characters. It expects a DanhBas row for the account.
                            if (vbsua.DocId != null && vbsua.DocId.Length > 10)
                            {
                                var dbCanBo = (from o in db.DanhBas
                                               where o.MaDanhBa.Equals(User.Identity.Name)
                                               select o).FirstOrDefault();
                                wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vbsua.DocId, "Đã hoàn thành", dbCanBo.PhongBan, dbCanBo.HoVaTen, dbCanBo.SoDiDong, dbCanBo.Email, "06", "Đã hoàn thành", dbCanBo.HoVaTen);
                            }

                            //Nhật ký
                            clsNhatKy nk = new clsNhatKy();
                            List<clsNhatKy> lstNK = XuLy.Convert_NhatKy_toList(vbsua.vbdLog);
                            // The log STT is 1-based: with 2 existing entries the new one gets
                            // "3".
                            nk.STT = (lstNK.Count() + 1).ToString();
                            nk.ID = Guid.NewGuid().ToString();
                            nk.User = (from o in db.Users
                                       where o.Account.Equals(User.Identity.Name)
                                       select o).FirstOrDefault().Name;
                            nk.UserName = User.Identity.Name;
                            nk.Time = DateTime.Now;
                            nk.Title = "Kết thúc";
                            lstNK.Add(nk);
                            vbsua.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNK);
                            //Ý kiến xử lý
                            List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(vbsua.YKienXuLy);
                            clsYKienXuLy yk = new clsYKienXuLy();
                            // The opinion STT is the count before adding: with 2 existing entries
                            // the new one gets "2".
                            yk.STT = lstYKienXuLy.Count().ToString();
                            yk.Id = Guid.NewGuid().ToString();
                            yk.User = nk.User;
                            yk.UserName = User.Identity.Name;
                            yk.Time = DateTime.Now;
                            yk.Title = "Kết thúc";
                            lstYKienXuLy.Add(yk);
                            vbsua.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
                            db.SubmitChanges();
                        }

                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
            // Saves any pending changes, then rebinds so closed rows show "Đã kết thúc".
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Rebinds with the new year, but unlike btnSearch it does not reset the page index.
        /// </summary>
        protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadGrid1.Rebind();
        }

    }
}
