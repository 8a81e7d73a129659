/*
 * Lists the incoming documents the signed-in user has marked, in a Telerik grid, and lets the user
 * search them, put unread ones first, toggle the mark, and close documents they lead. Handlers
 * share one data context, created in Page_Load, and the grid's NeedDataSource runs the query
 * whenever Rebind is called. Semicolon-delimited account lists in the document rows hold who
 * marked the document, who has read it and who handles it. Closing a document sets its state,
 * appends entries to its XML log and opinion list, and can notify an external web service. On
 * first render the first row is selected and shown in the detail control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Common;
using Telerik.Web.UI;
using System.Xml.Serialization;
using VOfficeProject;
using VOfficeProject.Old_App_Code;

public partial class VBDen_VBTheoDoi : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in Page_Load, so every event handler later in the same request reads and saves
    /// through this one context.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {

        db = new DataClassesDataContext();
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on the first request and only when rows exist, because bindSelected reads
        // SelectedItems[0] and needs a selected row.
        if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
        {
            RadGrid1.MasterTableView.Items[0].Selected = true;
            bindSelected();
        }
    }
    private void bindSelected()
    {
        // Requires at least one selected row; the key comes from the grid's "Id" data key.
        int _id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        // Idx must be set before bindData so the detail control loads the right document.
        vDetail.Idx = _id;
        vDetail.bindData();
        int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        // Un-bolds the row that ItemDataBound bolded as unread. This is display only; nothing is
        // saved to the read list here.
        RadGrid1.MasterTableView.Items[index].Font.Bold = false;
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Goes back to page 0 so that a smaller result set does not leave the grid on a page past
        // its end.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Empty input becomes null, which makes the whole search clause true for every row.
        string searchS = null; if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0) { searchS = txtSearchKey.Text; };

        // A marked document has the account as a whole entry in the semicolon list: with
        // "an;binh;", "an" matches via StartsWith("an;") and "binh" via Contains(";binh;"), while
        // "an" does not match "tran;". The query is deferred and runs only when enumerated.
        var q = from vbd in db.VanBanDen_nqts
                join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                where ((vbd.VanBanDanhDau.StartsWith(Page.User.Identity.Name + ";") || vbd.VanBanDanhDau.Contains(";" + Page.User.Identity.Name + ";"))
                && (vbd.TrangThaiHienThi == 1)
                && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) 
                || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS)
                || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                )
                orderby vbd.NgayDen descending
                select new
                {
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
                    tl.TenTheLoai
                    

                };

        // Unread-first mode loads every matching row into memory so that a per-user IsRead flag
        // can be computed.
        if (chkUuTienChuaDoc.Checked)
        {
            List<clsVBDen_VBChuaXuLy> vlist = new List<clsVBDen_VBChuaXuLy>();
            foreach (var item in q)
            {
                clsVBDen_VBChuaXuLy nitem = new clsVBDen_VBChuaXuLy();
                nitem.Id = item.Id;
                
                nitem.TheLoaiId = item.TheLoaiId;
                nitem.DanhSachNguoiXem = item.DanhSachNguoiXem;
                nitem.VanBanDanhDau = item.VanBanDanhDau;
                nitem.SoVanBanDen = item.SoVanBanDen;
                nitem.SoGhiSo = item.SoGhiSo;
                nitem.NoiGui = item.NoiGui;
                nitem.NgayDen = item.NgayDen;
                nitem.HanXuLy = item.HanXuLy;
                nitem.TrichYeu = item.TrichYeu;
                nitem.NguoiChuTri = item.NguoiChuTri;
                nitem.NguoiXuLyChinh = item.NguoiXuLyChinh;
                nitem.MaTheLoai = item.MaTheLoai;
                nitem.TenTheLoai = item.TenTheLoai;
                // An empty or null read list leaves the document unread.
                nitem.IsRead = false;
                if (item.DanhSachNguoiXem != null && item.DanhSachNguoiXem.Length > 0)
                {
                    nitem.IsRead = item.DanhSachNguoiXem.StartsWith(Page.User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + Page.User.Identity.Name + ";");
                }
                vlist.Add(nitem);
            }
            // false sorts before true, so unread rows come first; OrderBy is stable, so the
            // NgayDen descending order holds within each group.
            RadGrid1.DataSource = vlist.OrderBy(o => o.IsRead);
        }
        else
        {
            RadGrid1.DataSource = q;
        }
        
    }

    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Sort and group settings are cleared so the rebind uses the query's own order.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount comes from the previous bind, so this jumps to what was the last page.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    /// <summary>
    /// Builds a tree of nodes: a root, a sender node, then one node per '#'-separated
    /// "title;account" entry of a stored setting. The first non-empty entry becomes the lead child
    /// of the sender; every later one hangs under that first entry. For "A;x#B;y", ";x;" sits under
    /// the sender and ";y;" under ";x;". Each entry needs at least one ';'.
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(string name)
    {
        List<clsLuongXuLy> vList = new List<clsLuongXuLy>();

        //Add root
        clsLuongXuLy nXL = new clsLuongXuLy();
        nXL.NodeID = ";root;";
        nXL.Title = "Luồng xử lý";
        vList.Add(nXL);

        //Add Nguoi Gui
        clsLuongXuLy nXL1 = new clsLuongXuLy();
        // The node ID is the signed-in account, but the title comes from the user looked up by the
        // name parameter.
        nXL1.NodeID = User.Identity.Name;
        nXL1.ParentNode = ";root;";
        User CurUser = db.Users.FirstOrDefault(o => o.Account == name);
        nXL1.Title = CurUser.Name + "(Người gửi)";
        vList.Add(nXL1);




        //Them nhom tk hop
        string strLdxl = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
        string[] arrLdxl = strLdxl.Split('#');
        string curParent = null;
        foreach (string strItem in arrLdxl)
        {
            if (strItem != null && strItem != "")
            {
                string[] tmp = strItem.Split(';');

                clsLuongXuLy c = new clsLuongXuLy();
                c.NodeID = ";" + tmp[1] + ";";
                if (curParent == null)
                {
                    c.RoleID = ";ct;";
                    c.Roles = ";Chủ trì;";
                    c.Title = tmp[0] + " -TH(Xử lý chính)";

                    curParent = ";" + tmp[1] + ";";
                    c.ParentNode = User.Identity.Name;
                }
                else
                {
                    c.RoleID = ";ph;";
                    c.Roles = ";Phối hợp;";
                    c.Title = tmp[0] + " -TH(Phối hợp)";

                    c.ParentNode = curParent;
                }
                vList.Add(c);
            }
        }

        return vList;
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        
        if (e.Item is GridDataItem)
        {
            GridDataItem item = e.Item as GridDataItem;
            // Codes "A" and "B" get their own icons; any other code, including an empty one, gets
            // type_c.
            switch (item["MaTheLoai"].Text)
            {
                case "A":
                    item["TheLoai"].Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;
                case "B":
                    item["TheLoai"].Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;
                default:
                    item["TheLoai"].Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }
            // An exact lead match gets flag.png. Otherwise being listed among the main handlers
            // gets flagRed.png. Otherwise the flag image is hidden.
            if (item["NguoiChuTri"].Text == User.Identity.Name)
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
                // Prepending ";" lets the first entry match the same ";name;" pattern: "an;binh;"
                // becomes ";an;binh;", which contains ";an;". A row is bold when the user is not
                // on the read list.
                item.Font.Bold = !(";" + item["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                item.Font.Bold = true;
            }

            // A lit star shows that the user has marked the document.
            if (item["VanBanDanhDau"].Text.Length > 0 && (";" + item["VanBanDanhDau"].Text).Contains(";" + User.Identity.Name + ";"))
            {
                (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
            }
            else
            {
                (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
            }
        }
        
    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        // Toggles the user's entry in the document's mark list.
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            if (vbd.VanBanDanhDau != null && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removing "binh" from "an;binh;" gives ";an;binh;", then ";an;", then "an;" after
                // dropping the added first character. Replace removes every occurrence of the
                // entry.
                vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else if (vbd.VanBanDanhDau != null)
            {
                // Appends the account with a trailing ';', which keeps the format only if the
                // existing value already ends in ';'.
                vbd.VanBanDanhDau += User.Identity.Name + ";";
            }
            else
            {
                vbd.VanBanDanhDau = User.Identity.Name + ";";
            }
            db.SubmitChanges();
            
            // The rebind runs the query again, so a document that was just unmarked drops out of
            // this list.
            RadGrid1.Rebind();
        }
    }



    /// <summary>
    /// Walks the selected rows; only documents where the signed-in user is NguoiChuTri are changed.
    /// </summary>
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));                    
                    VanBanDen_garlero curVBD = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);

                    if (curVBD.NguoiChuTri == Page.User.Identity.Name)
                    {
                        curVBD.TrangThai = 3;

                        //update thong tin vao van thu noi bo
                        if (curVBD.DocId != null && curVBD.DocId.Length > 10)
                        {
                            // Contact details for the external update come from the directory
                            // entry whose MaDanhBa equals the account name.
                            DanhBa db_user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                            string str_XLChinh = "Đã hoàn thành";
                            string str_Phong_Ban_Xu_Ly = db_user.PhongBan;
                            string str_Ho_Ten_Nguoi_Xu_Ly = db_user.HoVaTen;
                            string str_Di_Dong_NguoiXuLy = db_user.SoDiDong;
                            string str_Email_NguoiXuLy = db_user.Email;
                            string str_Ma_Trang_Thai = "06";
                            string str_Trang_Thai_Xu_Ly = "Đã hoàn thành";
                            string str_NguoiThucHien = db_user.HoVaTen;                            
                            wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(curVBD.DocId, str_XLChinh, str_Phong_Ban_Xu_Ly, str_Ho_Ten_Nguoi_Xu_Ly
                                , str_Di_Dong_NguoiXuLy, str_Email_NguoiXuLy, str_Ma_Trang_Thai, str_Trang_Thai_Xu_Ly
                                , str_NguoiThucHien);
                        }

                        clsNhatKy nNK = new clsNhatKy();

                        var nkl = XuLy.Convert_NhatKy_toList(curVBD.vbdLog);
                        // The log STT is the count plus one: with 2 existing entries the new one
                        // gets "3".
                        nNK.STT = (nkl.Count() + 1).ToString();
                        nNK.ID = System.Guid.NewGuid().ToString();
                        nNK.User = db.Users.FirstOrDefault(o => o.Account == Page.User.Identity.Name).Name;
                        nNK.UserName = Page.User.Identity.Name;
                        nNK.Time = System.DateTime.Now;
                        nNK.Title = "Kết thúc";
                        nkl.Add(nNK);
                        curVBD.vbdLog = XuLy.Convert_NhatKy_ToXML(nkl);

                        //Y kien
                        var ylist = XuLy.Convert_YKienXuLy_toList(curVBD.YKienXuLy);
                        clsYKienXuLy yk = new clsYKienXuLy();
                        // The opinion STT is the count before adding: with 2 existing opinions the
                        // new one gets "2".
                        yk.STT = ylist.Count().ToString(); yk.Id = System.Guid.NewGuid().ToString();
                        yk.User = nNK.User; yk.UserName = User.Identity.Name; yk.Time = System.DateTime.Now; yk.Title = "Kết thúc";
                        ylist.Add(yk);
                        curVBD.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ylist);

                        // Saved per document, so each closed document is kept even if a later row
                        // fails.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the handler. Later selected rows are skipped, and so is
                    // the final rebind.
                    return;
                }             
            }
        }
        db.SubmitChanges();
        // Reloads the grid so the closed documents show their new state.
        RadGrid1.Rebind();
    }
}
