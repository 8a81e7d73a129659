/*
 * Shows the current user's incoming documents (VanBanDen_nqts rows with TrangThai 2 and
 * TrangThaiHienThi 1) in a Telerik grid, and lets the user search, sort unread first, star
 * documents, complete them all or end the selected ones. Page_Load creates the data context on
 * every request, and the grid events, the AJAX handler and the buttons all share it.
 * NeedDataSource builds the list, ItemDataBound draws icons and bold text for each row, and
 * PreRender with bindSelected sends the selected Id to the vDetail control. The per-user fields
 * are strings of account names, each followed by ';'. An account is found by StartsWith(name +
 * ";") or Contains(";" + name + ";"), so it does not match inside a longer name. The bulk actions
 * rewrite those lists and the XML fields LuongXuLy, vbdLog and YKienXuLy through the XuLy helpers,
 * then call SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class VBDangXuLy : System.Web.UI.Page
    {
        public String mnuString = "";
        /// <summary>
        /// Created again in Page_Load on every request, including postbacks; SubmitChanges only
        /// saves entities that were loaded through this context.
        /// </summary>
        DataClassesDataContext db;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Created before the IsPostBack check because grid events and button handlers on
            // postbacks also query and save through it.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Each group name the user belongs to becomes a short key; group names the switch
                // does not list add nothing.
                clsSession sessionhander = new clsSession();
                List<Group> lstg = sessionhander.getGroupsByUserName(Page.User.Identity.Name);
                List<String> lstGroup = new List<string>();
                foreach (var g in lstg)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên": lstGroup.Add("chuyenvien"); break;
                        case "Đơn vị trực thuộc": lstGroup.Add("donvi"); break;
                        case "Văn thư": lstGroup.Add("vanthu"); break;
                        case "Tổng hợp": lstGroup.Add("tonghop"); break;
                        case "CVP": lstGroup.Add("chanhvanphong"); break;
                        // LDP falls through to the next label, so both group names add
                        // truongphong.
                        case "LDP":
                        case "Phó trưởng phòng": lstGroup.Add("truongphong"); break;
                        case "Lãnh đạo": lstGroup.Add("lanhdao"); break;
                    }
                }

                // Counts keys, not distinct groups: a user in both CVP and LDP gives 2, and any
                // count above zero shows the link.
                int group = lstGroup.Where(o => o == "chanhvanphong" || o == "truongphong").Count();

                if (group > 0)
                {
                    // The link is only ever made visible here; nothing in this class hides it
                    // again.
                    hlChuyenXuLy.Visible = true;
                }
            }
        }

        /// <summary>
        /// Runs on first load only, after the grid has its data: it selects the first row and shows
        /// its detail. On postbacks, selection comes from SelectedIndexChanged instead.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Skipped when the query returns no rows, because bindSelected reads
                // SelectedItems[0] and needs at least one selected row.
                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true;


                    bindSelected();
                }
            }
        }

        /// <summary>
        /// Reads the Id data key of the first selected row and passes it to vDetail.Idx, then calls
        /// bindData and showTrangThai(1) in that order. It then clears the bold font that
        /// ItemDataBound sets on unread rows; only the display changes, and DanhSachNguoiXem is not
        /// written here.
        /// </summary>
        void bindSelected()
        {

            int DocID = Convert.ToInt32((RadGrid1.SelectedItems[0] as Telerik.Web.UI.GridDataItem).GetDataKeyValue("Id"));
            vDetail.Idx = DocID;
            vDetail.bindData();
            vDetail.showTrangThai(1);

            // ItemIndex is the row's position on the current page, so it can index
            // MasterTableView.Items directly.
            int idx = RadGrid1.SelectedItems[0].ItemIndex;
            (RadGrid1.MasterTableView.Items[idx] as Telerik.Web.UI.GridDataItem).Font.Bold = false;
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {

            bindSelected();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Goes back to page 0 before rebinding, because the filtered result may have fewer
            // pages than the current page index.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        /// <summary>
        /// Rebuilds the grid's data source each time the grid asks for it; the query reads the
        /// search box and checkbox as they are at that moment.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            String searchS = null;
            // An empty box leaves searchS null, and then the whole search clause is true; any
            // other text is matched as a substring.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }



            // The inner join on TheLoaiId drops documents with no DM_TheLoais row. User filter
            // example: with the list "ann;bob;" and user "bob", StartsWith("bob;") fails but
            // Contains(";bob;") matches; user "ob" matches neither. Rows come out newest NgayDen
            // first, and the query is deferred until something enumerates it.
            var lstVb = (from vbd in db.VanBanDen_nqts
                         join tl in db.DM_TheLoais
                         on vbd.TheLoaiId equals tl.Id

                         where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1
                         && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                         && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                         orderby vbd.NgayDen descending
                         select new
                         {
                             // Id is the key that bindSelected, ItemCommand, ItemDataBound and
                             // hlKetThuc_Click read back with GetDataKeyValue("Id").
                             vbd.Id,
                             vbd.TheLoaiId,
                             vbd.DanhSachNguoiXem,
                             vbd.VanBanDanhDau,
                             vbd.SoVanBanDen,
                             vbd.SoGhiSo,
                             vbd.NoiGui,
                             vbd.NgayDen,
                             vbd.HanXuLy,
                             vbd.NguoiChuTri,
                             vbd.NguoiXuLyChinh,
                             vbd.TrichYeu,
                             vbd.IsDang,
                             tl.MaTheLoai,
                             tl.TenTheLoai,
                         });

            // When checked, the query runs here and each row is copied into a clsVBDen_VBChuaXuLy,
            // so an IsRead flag can be worked out in memory.
            if (chkUuTienChuaDoc.Checked)
            {
                List<clsVBDen_VBChuaXuLy> lstClsVb = new List<clsVBDen_VBChuaXuLy>();
                foreach (var o in lstVb)
                {
                    clsVBDen_VBChuaXuLy cls = new clsVBDen_VBChuaXuLy();
                    cls.Id = o.Id;
                    cls.TheLoaiId = o.TheLoaiId;
                    cls.DanhSachNguoiXem = o.DanhSachNguoiXem;
                    cls.VanBanDanhDau = o.VanBanDanhDau;
                    cls.SoVanBanDen = o.SoVanBanDen;
                    cls.SoGhiSo = o.SoGhiSo;
                    cls.NoiGui = o.NoiGui;
                    cls.NgayDen = o.NgayDen;
                    cls.HanXuLy = o.HanXuLy;
                    cls.TrichYeu = o.TrichYeu;
                    cls.NguoiChuTri = o.NguoiChuTri;
                    cls.NguoiXuLyChinh = o.NguoiXuLyChinh;
                    // A null IsDang becomes false.
                    cls.IsDang = o.IsDang == true ? true : false;
                    cls.MaTheLoai = o.MaTheLoai;
                    cls.TenTheLoai = o.TenTheLoai;
                    cls.IsRead = false;
                    if (o.DanhSachNguoiXem != null && o.DanhSachNguoiXem.Length > 0)
                    {
                        // Uses the same ';'-delimited match as the server-side filter, applied to
                        // the viewer list.
                        cls.IsRead = o.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || o.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                    }
                    lstClsVb.Add(cls);
                }
                // LINQ OrderBy is stable, so unread rows (false) come first and each group keeps
                // the NgayDen descending order from the query.
                RadGrid1.DataSource = lstClsVb.OrderBy(o => o.IsRead);
            }
            else
            {
                // The deferred query is handed over as is; the grid enumerates it when it binds.
                RadGrid1.DataSource = lstVb;
            }

        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {

            // Rebind runs NeedDataSource again, and that method reads the checkbox state.
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Handles AJAX requests sent from the client; any argument other than the two below is
        /// ignored.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                // Clears the user's sorting and grouping so rows return in the query's NgayDen
                // order.
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // Goes to the last page, using the page count from the previous binding, because
                // the count is read before Rebind.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Sets each data row's icons, countdown, bold state and star from the cell text of the
        /// bound columns.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item is Telerik.Web.UI.GridDataItem)
            {
                // Script only: the btnChuyenXuLy button gets a client OnClick that calls
                // OnClickChuyenXL with the row Id and returns false, so clicking it does not post
                // back.
                Telerik.Web.UI.GridDataItem item = e.Item as Telerik.Web.UI.GridDataItem;


                (item["btnChuyenXuLy"].Controls[0] as ImageButton).Attributes.Add("OnClick", "OnClickChuyenXL(" + item.GetDataKeyValue("Id") + ");return false;");
                // Labelx starts with the MaTheLoai text and is replaced by an image tag; A and B
                // get their own images, and any other code, including empty, gets type_c.
                Label lb = (item["MaTheLoai"].FindControl("Labelx") as Label);
                switch (lb.Text)
                {
                    case "A":
                        lb.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        lb.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        lb.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }


                // Stays null when the row has no usable deadline; the alert choice below relies on
                // that.
                DateTime? hxl = null;

                item["DemNguocHan"].Text = "";
                // Text of 8 characters or fewer counts as no deadline; longer text must be
                // dd/MM/yyyy or ParseExact throws.
                if (item["HanXuLy"].Text.Length > 8)
                {
                    hxl = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    // Days left until the deadline: a deadline five days after today shows "5",
                    // and one two days past shows "-2".
                    item["DemNguocHan"].Text = (hxl.Value - DateTime.Now.Date).Days.ToString();
                }

                (item["Alert"].Controls[0] as Image).ImageUrl = "/images/mailOutbox.gif";
                // Red when the deadline is before today; yellow when it is today or up to 7 days
                // ahead, inclusive; otherwise, or with no deadline, the outbox image set above
                // stays.
                if (hxl.HasValue && hxl.Value < DateTime.Now.Date)
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alerRed16.png";
                }
                else if (hxl.HasValue && hxl.Value <= DateTime.Now.Date.AddDays(7))
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alertYellow16.png";
                }

                // Flag by role: an exact match on NguoiChuTri gives flag.png, being in the ';'
                // list NguoiXuLyChinh gives flagRed.png, and otherwise the icon is hidden.
                if (item["NguoiChuTri"].Text == User.Identity.Name)//xử lý cv của mình
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else if (item["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    item["ct"].Controls[0].Visible = false;
                }

                if (item["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // Bold means unread: the row is bold unless the viewer text contains the
                    // account followed by ';'.
                    item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                {
                    // An empty viewer list means nobody has read it, so the row is bold.
                    item.Font.Bold = true;
                }

                // The lit star shows when the account followed by ';' is in VanBanDanhDau;
                // otherwise the plain star shows.
                if (item["VanBanDanhDau"].Text.Length > 0 && (item["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";")))
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }


            }
        }

        /// <summary>
        /// Toggles the current user's star on the clicked document by adding or removing the
        /// account in VanBanDanhDau.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                Telerik.Web.UI.GridDataItem dataItem = e.Item as Telerik.Web.UI.GridDataItem;
                int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                VanBanDen_garlero vb = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                // Adding a leading ';' lets the first entry match ";name;" too. Example:
                // "ann;bob;" becomes ";ann;bob;", removing bob gives ";ann;", and Substring(1)
                // gives "ann;". Removing the only entry leaves an empty string, not null.
                if (vb.VanBanDanhDau != null && (";" + vb.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    vb.VanBanDanhDau = (";" + vb.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else
                {
                    if (vb.VanBanDanhDau != null)
                    {
                        // Appends the account with its trailing ';' so the list keeps its format.
                        vb.VanBanDanhDau += User.Identity.Name + ";";
                    }
                    else
                    {
                        vb.VanBanDanhDau = User.Identity.Name + ";";
                    }
                }

                // Saves the change, then rebinds so ItemDataBound shows the new star image.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Marks as done every document that matches the grid's current filter for this user,
        /// across all pages, not only the selected rows.
        /// </summary>
        protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
        {
            String searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }



            // Uses the same filter as NeedDataSource but without the category join, and loads
            // tracked entities so the edits below are saved by SubmitChanges.
            List<VanBanDen_garlero> lstVb = (from vbd in db.VanBanDen_nqts

                                         where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1
                                         && (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                                         && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                                         select vbd).ToList();

            // The user's display name from Users, looked up once and used as User in every log and
            // opinion entry below.
            var user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;

            foreach (VanBanDen_garlero vbdo in lstVb)
            {
                // Adds the account to the viewer list if it is not there yet, so the document
                // counts as read.
                if (!(vbdo.DanhSachNguoiXem != null && (vbdo.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || vbdo.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
                {
                    vbdo.DanhSachNguoiXem += User.Identity.Name + ";";
                }

                //luong xu ly
                List<clsLuongXuLy> l = XuLy.Convert_LuongXuLy_toList(vbdo.LuongXuLy);
                // NodeID may be stored with or without the surrounding ';', so both forms are
                // checked.
                var f = l.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);
                if (f != null)
                {
                    // Stamps the read time only when there is none (null or shorter than 3
                    // characters), so an earlier stamp is kept.
                    if (f.DaDoc == null || f.DaDoc.Length < 3)
                    {
                        f.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                }

                //remove khong xu li
                if (vbdo.DanhSachNguoiChuaXuLy != null)
                {
                    // Removes the account with the leading-';' method; removing it from
                    // DanhSachNguoiDangXuLy below means the document no longer matches the grid
                    // filter once saved.
                    vbdo.DanhSachNguoiChuaXuLy = (";" + vbdo.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }

                if (vbdo.DanhSachNguoiDangXuLy != null)
                {
                    vbdo.DanhSachNguoiDangXuLy = (";" + vbdo.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }

                if (vbdo.DanhSachNguoiKhongXuLy != null)
                {
                    vbdo.DanhSachNguoiKhongXuLy = (";" + vbdo.DanhSachNguoiKhongXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }

                // Adds the account to DanhSachNguoiDaXuLy only once.
                if (!(vbdo.DanhSachNguoiDaXuLy != null && (vbdo.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") || vbdo.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";"))))
                {
                    vbdo.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                }
                if (f != null)
                {
                    f.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    // LuongXuLy is serialized again only when a node was found; this one write
                    // saves both the DaDoc and the TrangThai changes.
                    vbdo.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(l);
                }

                //nhat ky                

                List<clsNhatKy> lNhatKy = XuLy.Convert_NhatKy_toList(vbdo.vbdLog);
                clsNhatKy nkNew = new clsNhatKy();
                // The log numbers entries as existing count + 1, while the opinion entry below
                // uses the existing count: with 3 entries each, the log gets "4" and the opinion
                // gets "3".
                nkNew.STT = (lNhatKy.Count() + 1).ToString();
                nkNew.ID = Guid.NewGuid().ToString();
                nkNew.User = user;
                nkNew.UserName = User.Identity.Name;
                nkNew.Time = DateTime.Now;
                nkNew.Title = "Hoàn thành tất cả";
                lNhatKy.Add(nkNew);
                vbdo.vbdLog = XuLy.Convert_NhatKy_ToXML(lNhatKy);


                //y kien
                List<clsYKienXuLy> lyk = XuLy.Convert_YKienXuLy_toList(vbdo.YKienXuLy);
                clsYKienXuLy ykNew = new clsYKienXuLy();
                ykNew.STT = lyk.Count().ToString();
                ykNew.Id = Guid.NewGuid().ToString();
                ykNew.User = user;
                ykNew.UserName = User.Identity.Name;
                ykNew.Time = DateTime.Now;
                ykNew.Title = "Hoàn thành tất cả";
                lyk.Add(ykNew);
                vbdo.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lyk);

            }

            // A single save for all edited documents, then the view goes back to the first page.
            db.SubmitChanges();
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Ends the selected rows where the user is NguoiChuTri and silently skips the others. For
        /// each one it sets TrangThai, reports to the web service when DocId is longer than 10
        /// characters, appends log and opinion entries, and saves.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (Telerik.Web.UI.GridDataItem dataItem in RadGrid1.MasterTableView.Items)
            {
                if (dataItem.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
                        VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vbd.NguoiChuTri == User.Identity.Name)
                        {
                            // The grid lists only TrangThai 2, so after a rebind this document
                            // leaves the list.
                            vbd.TrangThai = 0x03;//da hoan thanh
                            //tra kqxl noi sang
                            if (vbd.DocId != null && vbd.DocId.Length > 10)
                            {
                                // The DanhBas record whose MaDanhBa equals the account supplies
                                // the department, name, mobile number and email passed in the call
                                // below.
                                var du = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

                                // The remote call is made before SubmitChanges, so the status is
                                // sent even if the save later fails.
                                Old_App_Code.wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vbd.DocId, "Đã hoàn thành", du.PhongBan, du.HoVaTen, du.SoDiDong, du.Email, "06", "Đã hoàn thành", du.HoVaTen);
                            }
                            //nhat ky                
                            clsNhatKy n = new clsNhatKy();
                            List<clsNhatKy> lNhatKy = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
                            n.STT = (lNhatKy.Count() + 1).ToString();
                            n.ID = Guid.NewGuid().ToString();
                            n.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            n.UserName = User.Identity.Name;
                            n.Time = DateTime.Now;
                            n.Title = "Kết thúc";
                            lNhatKy.Add(n);
                            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(lNhatKy);

                            //y kien
                            List<clsYKienXuLy> lyk = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
                            clsYKienXuLy ykNew = new clsYKienXuLy();
                            ykNew.STT = lyk.Count().ToString();
                            ykNew.Id = Guid.NewGuid().ToString();
                            ykNew.User = n.User;
                            ykNew.UserName = User.Identity.Name;
                            ykNew.Time = DateTime.Now;
                            ykNew.Title = "Kết thúc";
                            lyk.Add(ykNew);
                            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lyk);

                            // Saves each document on its own, so documents handled before a later
                            // exception stay saved.
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception ends the whole handler, so the remaining selected rows are
                        // skipped and the grid is not rebound.
                        return;
                    }

                }

            }

            // Reached only when the loop finishes; the rebind removes the ended documents from the
            // list.
            db.SubmitChanges();
            RadGrid1.Rebind();

        }
    }
}
