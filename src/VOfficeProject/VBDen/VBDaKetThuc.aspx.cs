/*
 * Lists incoming documents that have status 3 and display flag 1 and that name the current user in
 * any of their four handler lists, and lets the user search, star and close them. Page_Load opens
 * a fresh data context on every request, and the grid events use it to load rows, render them and
 * write changes. When the grid first renders, its first row is selected and shown in the vDetail
 * control. The star and close actions save to the database and then rebind the grid, which runs
 * NeedDataSource again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class VBDaKetThuc : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in every Page_Load, postbacks included, so each event handler that runs
        /// later in the same request can query and submit through it.
        /// </summary>
        DataClassesDataContext db;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                clsSession ss = new clsSession();
                List<Group> gr = ss.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lG = new List<string>();
                foreach (Group gro in gr)
                {
                    // Maps each group's display name to a role key. Groups with no case are
                    // ignored, and "Phó trưởng phòng" and "LDP" both map to the same key.
                    switch (gro.Name)
                    {
                        case "Chuyên viên":
                            lG.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lG.Add("donvi");
                            break;
                        case "Văn thư":
                            lG.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lG.Add("tonghop");
                            break;
                        case "CVP":
                            lG.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lG.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lG.Add("truongphong");
                            break;
                    }
                }
                // Only the office-chief or department-head keys set hlChuyenXuLy visible here.
                if (lG.Where(o => o == "chanhvanphong" || o == "truongphong").Count() > 0) hlChuyenXuLy.Visible = true;

            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Runs only on the first GET and only when the grid has rows, because bindSelected
            // needs a selected item.
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }

        private void bindSelected()
        {
            // Takes the first selected item, so at least one row must be selected. The detail
            // control needs Idx set before bindData.
            Int32 id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            vDetail.Idx = id;
            vDetail.bindData();
            vDetail.showTrangThai(1);
            int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // Removes the unread bold that RadGrid1_ItemDataBound applied once the row has been
            // opened in the detail pane.
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;


        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Goes back to the first page so a narrower result is not requested at a page index
            // beyond its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string searchS = null;
            // Empty search text leaves searchS null, which switches the whole text filter off in
            // the query below.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // User lists are stored as "a;b;" with a trailing semicolon. StartsWith(name + ";")
            // finds the first entry and Contains(";" + name + ";") finds later ones, so "an" does
            // not match "an2;". For example, "an;binh;" matches both "an" and "binh". The search
            // text can match the number, the register number, the sender, the summary or the
            // signer.
            var v = from vbd in db.VanBanDen_nqts
                    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                    where vbd.TrangThai == 3 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiChuaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + this.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + this.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + this.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.StartsWith(this.User.Identity.Name + ";") || vbd.DanhSachNguoiKhongXuLy.Contains(";" + this.User.Identity.Name + ";")) && (searchS == null || (searchS != null && ((vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS))))
                    orderby vbd.NgayDen descending
                    select new { Id = vbd.Id, TheLoaiId = vbd.TheLoaiId, DanhSachNguoiXem = vbd.DanhSachNguoiXem, VanBanDanhDau = vbd.VanBanDanhDau, SoVanBanDen = vbd.SoVanBanDen, SoGhiSo = vbd.SoGhiSo, NoiGui = vbd.NoiGui, NgayDen = vbd.NgayDen, HanXuLy = vbd.HanXuLy, TrichYeu = vbd.TrichYeu, NguoiChuTri = vbd.NguoiChuTri, NguoiXuLyChinh = vbd.NguoiXuLyChinh, TrichYeuKhongDau = vbd.TrichYeuKhongDau, IsDang = vbd.IsDang, MaTheLoai = tl.MaTheLoai, TenTheLoai = tl.TenTheLoai };
            // When the unread-first box is ticked, the rows are read into objects so that a
            // per-user read flag can be worked out in memory.
            if (chkUuTienChuaDoc.Checked)
            {
                List<clsVBDen_VBChuaXuLy> listrs = new List<clsVBDen_VBChuaXuLy>();
                foreach (var vd in v)
                {
                    clsVBDen_VBChuaXuLy cls = new clsVBDen_VBChuaXuLy();
                    cls.Id = vd.Id;
                    cls.TheLoaiId = vd.TheLoaiId;
                    cls.DanhSachNguoiXem = vd.DanhSachNguoiXem;
                    cls.VanBanDanhDau = vd.VanBanDanhDau;
                    cls.SoVanBanDen = vd.SoVanBanDen;
                    cls.SoGhiSo = vd.SoGhiSo;
                    cls.NoiGui = vd.NoiGui;
                    cls.NgayDen = vd.NgayDen;
                    cls.HanXuLy = vd.HanXuLy;
                    cls.TrichYeu = vd.TrichYeu;
                    cls.NguoiChuTri = vd.NguoiChuTri;
                    cls.NguoiXuLyChinh = vd.NguoiXuLyChinh;
                    cls.MaTheLoai = vd.MaTheLoai;
                    cls.TenTheLoai = vd.TenTheLoai;
                    cls.IsRead = false;
                    // A null IsDang becomes false.
                    cls.IsDang = (vd.IsDang == true) ? true : false;
                    if (vd.DanhSachNguoiXem != null && vd.DanhSachNguoiXem.Length > 0)
                    {
                        // Same list rule as the query. A row counts as read when the user appears
                        // in DanhSachNguoiXem.
                        cls.IsRead = (vd.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || vd.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";")) ? true : false;
                    }
                    listrs.Add(cls);
                }
                // false sorts before true, so unread rows come first. Enumerable.OrderBy is
                // stable, so each group keeps the NgayDen-descending order from the query.
                this.RadGrid1.DataSource = listrs.OrderBy(o => o.IsRead);

            }

            else
            {
                // Passes the query itself, so it runs when the grid binds.
                this.RadGrid1.DataSource = v;
            }

        }

        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Handles AJAX requests from client script. Both arguments clear sorting and grouping
        /// before the rebind.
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
                // Uses the page count known before the rebind to move to the last page.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        /// <summary>
        /// Builds a flat node list for a tree: a root, the user's node under it, then one node for
        /// each '#'-separated "title;id" entry of the setting "nhomtaikhoantonghop_order". The
        /// first entry becomes the lead ("ct") child of the user node, and every later entry
        /// becomes a coordinating ("ph") child of that first entry. For example, "A;a#B;b" gives
        /// ";a;" under the user and ";b;" under ";a;".
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(string name)
        {
            List<clsLuongXuLy> listg = new List<clsLuongXuLy>();
            clsLuongXuLy group0 = new clsLuongXuLy();
            group0.NodeID = ";root;";
            group0.Title = "Luồng xử lý";
            listg.Add(group0);

            clsLuongXuLy lstu = new clsLuongXuLy();
            lstu.NodeID = this.User.Identity.Name;
            lstu.ParentNode = ";root;";
            var u = db.Users.FirstOrDefault(o => o.Account == name);
            lstu.Title = u.Name + "(Người gửi)";
            listg.Add(lstu);

            var mset = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order");
            string[] lN = mset.GiaTri.Split('#');
            string parent = null;
            foreach (string strN in lN)
            {
                // Skips empty pieces, such as one left by a trailing '#'.
                if (strN != null && strN != "")
                {
                    string[] itemN = strN.Split(';');
                    clsLuongXuLy subG = new clsLuongXuLy();
                    subG.NodeID = ";" + itemN[1] + ";";

                    if (parent == null)
                    {
                        subG.RoleID = ";ct;";
                        subG.Roles = ";Chủ trì;";
                        subG.Title = itemN[0] + " -TH(Xử lý chính)";
                        parent = ";" + itemN[1] + ";";
                        subG.ParentNode = this.User.Identity.Name;
                    }
                    else
                    {
                        subG.RoleID = ";ph;";
                        subG.Roles = ";Phối hợp;";
                        subG.Title = itemN[0] + " -TH(Phối hợp)";
                        subG.ParentNode = parent;

                    }

                    listg.Add(subG);
                }
            }
            return listg;

        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = e.Item as GridDataItem;
                ImageButton btnChuyenXuLy = (ImageButton)(dataItem["btnChuyenXuLy"].Controls[0]);

                // Calls a client function with the row Id, and "return false" stops the image
                // button from posting back.
                btnChuyenXuLy.Attributes.Add("OnClick", "OnClickChuyenXL(" + dataItem.GetDataKeyValue("Id") + ");return false;");
                Label mtheloai = (dataItem["MaTheLoai"].FindControl("Labelx") as Label);
                // "A" and "B" get their own icons. Any other code, empty included, gets the type C
                // icon.
                switch (mtheloai.Text)
                {
                    case "A":
                        mtheloai.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        mtheloai.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        mtheloai.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }
                // A plain flag means the user leads the document, and a red flag means the user is
                // in the main-handler list. Otherwise the icon is hidden.
                if (dataItem["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else if (dataItem["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || dataItem["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                {
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    dataItem["ct"].Controls[0].Visible = false;
                }
                if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // The row is bold unless the viewer list contains the user name followed by
                    // ";". An empty list always gives bold.
                    dataItem.Font.Bold = (!dataItem["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";")) ? true : false;
                }
                else
                {
                    dataItem.Font.Bold = true;
                }

                // A lit star shows when the user is in the bookmark list, under the same list rule
                // as the query.
                if (dataItem["VanBanDanhDau"].Text.Length > 0 && (dataItem["VanBanDanhDau"].Text.StartsWith(this.User.Identity.Name + ";") || dataItem["VanBanDanhDau"].Text.Contains(";" + this.User.Identity.Name + ";")))
                {
                    (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (dataItem["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }
            }

            
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Toggles the current user in the row's VanBanDanhDau list and saves at once.
            if (e.CommandName == "Farvorite")
            {
                GridDataItem itemx = (GridDataItem)e.Item;
                Int32 Id = Convert.ToInt32(itemx.GetDataKeyValue("Id"));
                VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                if (vbd.VanBanDanhDau != null && (vbd.VanBanDanhDau.StartsWith(this.User.Identity.Name + ";") || vbd.VanBanDanhDau.Contains(";" + this.User.Identity.Name + ";")))
                {
                    // A leading ";" is added so the first entry also matches ";name;". Each match
                    // is replaced with ";", and Substring(1) drops the added semicolon. For
                    // example, removing "an" from "an;binh;" gives ";an;binh;", then ";binh;",
                    // then "binh;".
                    vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (vbd.VanBanDanhDau != null)
                {
                    // Appending name + ";" keeps the trailing-semicolon format that the membership
                    // checks rely on.
                    vbd.VanBanDanhDau = vbd.VanBanDanhDau + this.User.Identity.Name + ";";
                }
                else
                {
                    vbd.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                db.SubmitChanges();
                RadGrid1.Rebind();
            }


        }


        /// <summary>
        /// Closes each selected row, but only where the current user is NguoiChuTri. Other selected
        /// rows are left unchanged.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        Int32 strKey = Convert.ToInt32(((GridDataItem)(item)).GetDataKeyValue("Id"));

                        var vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vbd.NguoiChuTri == this.User.Identity.Name)
                        {
                            // 3 is the same status that the grid query filters on, so closed rows
                            // stay in this list.
                            vbd.TrangThai = 3;
                            clsNhatKy log = new clsNhatKy();
                            List<clsNhatKy> lNhat = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
                            // Log numbers start at 1: with two existing entries the new STT is
                            // "3".
                            log.STT = ((lNhat.Count()) + 1).ToString();
                            log.ID = Guid.NewGuid().ToString();
                            log.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                            log.UserName = this.User.Identity.Name;
                            log.Time = DateTime.Now;
                            log.Title = "Kết thúc";
                            lNhat.Add(log);
                            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(lNhat);
                            List<clsYKienXuLy> lYK = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
                            clsYKienXuLy yKien = new clsYKienXuLy();
                            // Opinion numbers start at 0: with two existing opinions the new STT
                            // is "2".
                            yKien.STT = lYK.Count().ToString();
                            yKien.Id = Guid.NewGuid().ToString();
                            yKien.User = log.User;
                            yKien.UserName = this.User.Identity.Name;
                            yKien.Time = DateTime.Now;
                            yKien.Title = "Kết thúc";
                            lYK.Add(yKien);
                            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lYK);
                            // Each row is submitted on its own, so rows closed before a failure
                            // stay saved.
                            db.SubmitChanges();
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception stops the loop and skips the final submit and rebind, so
                        // later selected rows are left unprocessed.
                        return;
                    }
                }
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }



    }
}
