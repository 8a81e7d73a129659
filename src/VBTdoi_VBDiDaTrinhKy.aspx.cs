/*
 * Lists outgoing documents with status 5 that the signed-in user has starred, with an optional
 * text search, and shows the selected one in the wsVBDiDetail control. NeedDataSource queries the
 * documents joined to their document type and turns each into a clsVBDi row. ItemDataBound styles
 * each row from that object. ItemCommand toggles the user's star, and hlKetThuc_Click closes the
 * selected documents the user presides over. Every handler shares the db context created in
 * Page_Load, so they rely on Load running before postback and grid events in the page lifecycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

using System.Linq;
using System.Collections.Generic;
using VOfficeProject;

public partial class VBTdoi_VBDiDaTrinhKy : System.Web.UI.Page
{
    /// <summary>
    /// Created anew on each request in Page_Load; the grid, command and button handlers all query
    /// and save through this one context.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        clsSession ss = new clsSession();
        var groups = ss.getGroupsByUserName(Page.User.Identity.Name);
        List<string> clvt = new List<string>();
        //map group name
        foreach (Group group in groups)
        {
            // Maps each group's display name to a short key; a group with no matching case adds
            // nothing, and both "Phó trưởng phòng" and "LDP" map to "truongphong".
            switch (group.Name)
            {
                case "Chuyên viên":
                    clvt.Add("chuyenvien");
                    break;

                case "Đơn vị trực thuộc":
                    clvt.Add("donvi");
                    break;

                case "Văn thư":
                    clvt.Add("vanthu");
                    break;

                case "Tổng hợp":
                    {
                        clvt.Add("tonghop");
                        break;
                    }

                case "CVP":
                    {
                        clvt.Add("chanhvanphong");
                        break;
                    }

                case "Lãnh đạo":
                    {
                        clvt.Add("lanhdao");
                        break;
                    }

                case "Phó trưởng phòng":
                case "LDP":
                    {
                        clvt.Add("truongphong");
                        break;
                    }
            }
        }
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on first load: the first row is selected and its detail loaded; an empty grid
        // leaves the detail control unbound.
        if (!IsPostBack)
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
    }

    private void bindSelected()
    {
        // Needs at least one selected row; the "Id" data key of the first selected item is passed
        // to the detail control before it binds.
        int strKey = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        wsVBDiDetail.Idx = strKey;
        wsVBDiDetail.bindData();

        // The position is saved because Rebind recreates the grid items and drops the selection,
        // so the same row index is selected again afterwards.
        int index = RadGrid1.SelectedItems[0].ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[index].Selected = true;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }

    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // An empty box leaves searchS null, which turns the search clause off. The query keeps
        // status 5 rows whose VanBanDanhDau lists the user. Prefixing ";" lets the first account
        // match too: "an;binh;" becomes ";an;binh;", which contains both ";an;" and ";binh;". A
        // search hit is an exact match on SoVanBanDi or a substring of the other listed fields.
        string searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        //join văn bản đi với loại văn bản
        var listVBDi = from vbd in db.VanBanDi_nqts
                       join lvb in db.DM_LoaiVanBans
                       on vbd.LoaiVanBanId equals lvb.Id
                       where vbd.TrangThai == 5 && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")
                             && (searchS == null ||
                                 (searchS != null &&
                                 (vbd.SoVanBanDi.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS))))
                       select new { vbd, lvb };
        //customize map datasource
        var lstVanBanDi_garlero = from o in listVBDi
                              select new
                              {
                                  Id = o.vbd.Id,
                                  TheLoaiId = o.vbd.TheLoaiId,
                                  DanhSachNguoiXem = o.vbd.DanhSachNguoiXem,
                                  VanBanDanhDau = o.vbd.VanBanDanhDau,
                                  SoVanBanDi = o.vbd.SoVanBanDi,
                                  SoGhiSo = o.vbd.SoGhiSo,
                                  DonViSoanThao = o.vbd.DonViSoanThao,
                                  NgayChuyen = o.vbd.NgayChuyen,
                                  TrichYeu = o.vbd.TrichYeu,
                                  NguoiChuTri = o.vbd.NguoiChuTri,
                                  KyNhan = o.vbd.KyNhan,
                                  TenLoaiVanBan = o.lvb.TenLoaiVanBan,
                              };
        //customize data to clsVBDi
        List<clsVBDi> lstVBDi = new List<clsVBDi>();
        // Enumerating here runs the query against the database.
        foreach (var vbdi in lstVanBanDi_garlero)
        {
            clsVBDi ncsVBDi = new clsVBDi();
            ncsVBDi.Id = Convert.ToInt32(vbdi.Id);
            if (vbdi.DanhSachNguoiXem != null)
            {
                // Same delimiter check as the filter; a null reader list means unread, which makes
                // the row bold in ItemDataBound.
                ncsVBDi.IsRead = (";" + vbdi.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                ncsVBDi.IsRead = false;
            }
            if (vbdi.VanBanDanhDau != null)
            {
                // Always true for rows from this query, since the filter already requires the
                // star; the null branch only guards the check.
                ncsVBDi.IsFarvorite = (";" + vbdi.VanBanDanhDau).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                ncsVBDi.IsFarvorite = false;
            }
            if (ncsVBDi.IsFarvorite)
            {
                ncsVBDi.FarvoriteImg = "/images/star-lit4.png";
            }
            else ncsVBDi.FarvoriteImg = "/images/star4.png";
            ncsVBDi.SoVBDi = vbdi.SoVanBanDi;
            ncsVBDi.SoVanBanGoc = vbdi.SoGhiSo;
            ncsVBDi.NoiBanHanh = vbdi.DonViSoanThao;
            ncsVBDi.NgayKhoiThao = vbdi.NgayChuyen;
            ncsVBDi.TrichYeu = vbdi.TrichYeu;
            ncsVBDi.NguoiKy = vbdi.KyNhan;
            ncsVBDi.NguoiChuTri = vbdi.NguoiChuTri;
            ncsVBDi.LoaiVanBan = vbdi.TenLoaiVanBan;
            lstVBDi.Add(ncsVBDi);
        }

        // Newest first, by descending Id.
        RadGrid1.DataSource = lstVBDi.OrderByDescending(o => o.Id);
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        // "Rebind" resets sorting and grouping before reloading; "RebindAndNavigate" does the same
        // and also moves to the last page.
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
            // PageCount is read before Rebind, so it reflects the page count from the previous
            // binding.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Builds a flat list of tree nodes: a root, the sender, then one node per '#'-separated entry
    /// of the "nhomtaikhoantonghop_order" setting. Each entry has the form "title;account", so each
    /// non-empty entry needs a ';' for a[1] to exist.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        //lấy cấu trúc tree cũ
        List<clsLuongXuLy> treeClone = new List<clsLuongXuLy>();

        clsLuongXuLy root = new clsLuongXuLy();
        root.NodeID = ";root;";
        root.Title = "Luồng xử lý";
        treeClone.Add(root);
        clsLuongXuLy senderNode = new clsLuongXuLy();
        senderNode.NodeID = User.Identity.Name;
        senderNode.ParentNode = ";root;";
        // The sender node's id is the current user, but its title comes from the account passed in
        // as name.
        User name_User = db.Users.FirstOrDefault(o => o.Account == name);
        senderNode.Title = name_User.Name + "(Người gửi)";

        treeClone.Add(senderNode);
        //lấychi tiết
        string[] lstAccUser = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        string parentNodeBefore = null;
        foreach (var u in lstAccUser)
        {
            // Empty segments are skipped, such as the one left after a trailing '#'.
            if (u != null && u != "")
            {
                string[] a = u.Split(';');

                //add đến chi tiết
                clsLuongXuLy childNode = new clsLuongXuLy();
                childNode.NodeID = ";" + a[1] + ";";
                // The first entry becomes the main handler under the sender, and every later entry
                // becomes a coordinator under that first node rather than chaining. Example:
                // "A;a#B;b" gives ";a;" (ct, parent sender) and ";b;" (ph, parent ";a;").
                if (parentNodeBefore == null)
                {
                    childNode.RoleID = ";ct;";
                    childNode.Roles = ";Chủ trì;";
                    childNode.Title = a[0] + " -TH(Xử lý chính)";
                    parentNodeBefore = ";" + a[1] + ";";
                    childNode.ParentNode = User.Identity.Name;
                }
                else
                {
                    childNode.RoleID = ";ph;";
                    childNode.Roles = ";Phối hợp;";
                    childNode.Title = a[0] + " -TH(Phối hợp)";
                    childNode.ParentNode = parentNodeBefore;
                }

                treeClone.Add(childNode);
            }
        }
        return treeClone;
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // DataItem is a clsVBDi because NeedDataSource binds those objects. It sets the star
            // image, shows the flag only when the user presides over the document, and bolds
            // unread rows.
            var data = (clsVBDi)item.DataItem;
            ((item as GridEditableItem)["Farvorite"].Controls[0] as ImageButton).ImageUrl = data.FarvoriteImg;
            //hiển thị ký hiệu người chủ trì đối với người dùng là người chủ trì
            if (data.NguoiChuTri == User.Identity.Name)
            {
                ((item as GridEditableItem)["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
            }
            else
            {
                (item as GridEditableItem)["ct"].Controls[0].Visible = false;
            }
            //nếu chưa đọc văn bản này thì dòng đó sẽ là chữ in đậm
            if (!data.IsRead)
            {
                item.Font.Bold = true;
            }
        }
    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Farvorite")
        {
            var item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32((item as GridEditableItem).GetDataKeyValue("Id"));
            // Toggles the user's account in the semicolon-terminated VanBanDanhDau list, then
            // saves and rebinds.
            VanBanDi_garlero thisDoc = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            if (thisDoc.VanBanDanhDau != null && (";" + thisDoc.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removal example with user "binh": "an;binh;" becomes ";an;binh;", then ";an;",
                // then "an;" after dropping the added leading ';'. Once unstarred, the document
                // leaves this grid on rebind because the query requires the star.
                thisDoc.VanBanDanhDau = (";" + thisDoc.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (thisDoc.VanBanDanhDau != null)
            {
                // Appending "user;" keeps every entry terminated by ';', which the ";user;"
                // matching depends on.
                thisDoc.VanBanDanhDau = thisDoc.VanBanDanhDau + User.Identity.Name + ";";
            }
            else
                thisDoc.VanBanDanhDau = User.Identity.Name + ";";
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }

    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Only rows selected in the grid are processed.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32((item as GridEditableItem).GetDataKeyValue("Id"));
                    VanBanDi_garlero dbVBDen = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                    // Rows where the user is not NguoiChuTri are skipped without any message.
                    if(dbVBDen.NguoiChuTri == User.Identity.Name)
                    {
                        // Status 3 drops the document out of this grid's status 5 filter after the
                        // rebind.
                        dbVBDen.TrangThai = (byte)3;
                        //nhat ky van ban
                        clsNhatKy nkLog = new clsNhatKy();
                        List<clsNhatKy> lstnkLog = XuLy.Convert_NhatKy_toList(dbVBDen.vbdLog);
                        // The log number is 1-based (count after adding), while the opinion number
                        // below uses the count before adding, so the first opinion gets "0".
                        nkLog.STT = (lstnkLog.Count() + 1).ToString();
                        nkLog.ID = Guid.NewGuid().ToString();
                        nkLog.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        nkLog.UserName = User.Identity.Name;
                        nkLog.Time = DateTime.Now;
                        nkLog.Title = "Kết thúc";
                        lstnkLog.Add(nkLog);

                        dbVBDen.vbdLog = XuLy.Convert_NhatKy_ToXML(lstnkLog);
                        //ghi nhan noi dung ket thuc
                        List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(dbVBDen.YKienXuLy);
                        clsYKienXuLy ykienket = new clsYKienXuLy();
                        ykienket.STT = lstYKienXuLy.Count().ToString();
                        ykienket.Id = Guid.NewGuid().ToString();
                        ykienket.User = nkLog.User;
                        ykienket.UserName = User.Identity.Name;
                        ykienket.Time = DateTime.Now;
                        ykienket.Title = "Kết thúc";
                        lstYKienXuLy.Add(ykienket);
                        dbVBDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
                        // Each closed document is saved on its own, so documents handled before a
                        // failure stay saved.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception stops the loop over the remaining rows and skips the rebind
                    // below.
                    return;
                }
            }
        }
        //save change
        db.SubmitChanges();
        // Reloads the grid so closed documents disappear from the list.
        RadGrid1.Rebind();
    }

    public string mnuString = "";
}
