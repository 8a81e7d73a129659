/*
 * Lists incoming documents that are in state 2, are visible, have the signed-in account in their
 * semicolon-separated list of current handlers, and have no deadline or a deadline of today or
 * later, with an optional text search. NeedDataSource builds the query, and ItemDataBound
 * decorates each row with a type icon, a countdown, an alert, a role flag, bold for unread and a
 * favourite star. The selected row's Id feeds the detail control vDetail. Command handlers toggle
 * a favourite, complete every listed document for the user, or close the selected documents the
 * user presides over, all through the shared context db, and then rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject;
using VOfficeProject.Old_App_Code;
using Telerik.Web.UI;

public class VBDen_VBDaGiaoXuLy_ConHan : System.Web.UI.Page
{
    private DataClassesDataContext db;
    protected HyperLink hlChuyenXuLy;
    protected HyperLink hlChoYKien;
    protected LinkButton hlKetThuc;
    protected CheckBox chkUuTienChuaDoc;
    protected LinkButton lnkHoanThanhTatCa;
    protected TextBox txtSearchKey;
    protected Button btnSearch;
    protected RadCodeBlock RadCodeBlock2;
    protected RadWindowManager RadWindowManager1;
    protected RadWindow LuuTruCaNhanDialog;
    protected RadWindow AddDialog;
    protected RadWindow ChoYKienDialog;
    protected RadWindow ChuyenXuLyDialog;
    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel LoadingPanel1;
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane4;
    protected RadGrid RadGrid1;
    protected RadSplitBar Radsplitbar4;
    protected RadPane Radpane5;
    protected VBDen_wcVBDenNhatKy vDetail;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A new data context is created on every request. Page_Load runs before postback events
        // and grid binding, so every handler below can use db.
        db = new DataClassesDataContext();

    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on the first load: the first row is selected and its details are shown. On
        // postbacks, selection changes come through RadGrid1_SelectedIndexChanged instead.
        if (!IsPostBack)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
    }
    private void bindSelected()
    {

        // Needs at least one selected row. The grid's "Id" data key is handed to the detail
        // control, which is then bound and shown with status 1.
        int strKey = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
        vDetail.Idx = strKey;
        vDetail.bindData();
        vDetail.showTrangThai(1);

        //remove hight light
        int index = RadGrid1.SelectedItems[0].ItemIndex;
        // The detail is now open, so the row is shown as read by removing the bold that
        // ItemDataBound sets for unread rows.
        RadGrid1.MasterTableView.Items[index].Font.Bold = false;
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Goes back to page 0 before rebinding, because the filtered result may have fewer pages
        // than the current page index.
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        String searchS = null;
        // Empty text leaves searchS null, and a null searchS disables the search clause so every
        // assigned document is listed.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // List fields such as DanhSachNguoiDangXuLy hold accounts, each ending in ';'. A match is
        // a prefix "name;" or an inner ";name;", so for "an;binh;" the user binh matches and bin
        // does not. With search text, a row passes when any listed field contains it. Results are
        // ordered by arrival date, newest first.
        var query = from vbd in db.VanBanDen_nqts
                    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                    where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 &&
                          (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                          && (vbd.HanXuLy == null || vbd.HanXuLy >= DateTime.Now.Date) &&
                          (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) ||
                           vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                    orderby vbd.NgayDen descending
                    select new
                    {
                        Id = vbd.Id,
                        TheLoaiId = vbd.TheLoaiId,
                        DanhSachNguoiXem = vbd.DanhSachNguoiXem,
                        VanBanDanhDau = vbd.VanBanDanhDau,
                        SoVanBanDen = vbd.SoVanBanDen,
                        SoGhiSo = vbd.SoGhiSo,
                        NoiGui = vbd.NoiGui,
                        NgayDen = vbd.NgayDen,
                        TrichYeu = vbd.TrichYeu,
                        NguoiChuTri = vbd.NguoiChuTri,
                        NguoiXuLyChinh = vbd.NguoiXuLyChinh,
                        TrichYeuKhongDau = vbd.TrichYeuKhongDau,
                        IsDang = vbd.IsDang,
                        HanXuLy = vbd.HanXuLy,
                        MaTheLoai = tl.MaTheLoai,
                        TenTheLoai = tl.TenTheLoai
                    };
        // With the unread-first option, the rows are copied into clsVBDen_VBChuaXuLy objects so
        // that a computed IsRead flag can drive the ordering.
        if (chkUuTienChuaDoc.Checked)
        {
            List<clsVBDen_VBChuaXuLy> arr = new List<clsVBDen_VBChuaXuLy>();
            foreach (var vbd in query)
            {

                clsVBDen_VBChuaXuLy objClass = new clsVBDen_VBChuaXuLy();
                objClass.Id = vbd.Id;
                objClass.TheLoaiId = vbd.TheLoaiId;
                objClass.DanhSachNguoiXem = vbd.DanhSachNguoiXem;
                objClass.VanBanDanhDau = vbd.VanBanDanhDau;
                objClass.SoVanBanDen = vbd.SoVanBanDen;
                objClass.SoGhiSo = vbd.SoGhiSo;
                objClass.NoiGui = vbd.NoiGui;
                objClass.NgayDen = vbd.NgayDen;
                objClass.HanXuLy = vbd.HanXuLy;
                objClass.TrichYeu = vbd.TrichYeu;
                objClass.NguoiChuTri = vbd.NguoiChuTri;
                objClass.NguoiXuLyChinh = vbd.NguoiXuLyChinh;

                objClass.MaTheLoai = vbd.MaTheLoai;
                objClass.TenTheLoai =  vbd.TenTheLoai;
                objClass.IsRead = false;
                // Compares with true so that the flag is set only when IsDang is true.
                objClass.IsDang = vbd.IsDang == true;
                if (vbd.DanhSachNguoiXem != null && vbd.DanhSachNguoiXem.Length > 0)
                {
                    // Uses the same list-membership test as the query, applied to the viewer list.
                    // An empty or null viewer list keeps IsRead false.
                    objClass.IsRead = (vbd.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"));
                }
                arr.Add(objClass);
                // OrderBy puts false (unread) before true. It is a stable sort, so within each
                // group the newest-first order from the query is kept.
                RadGrid1.DataSource = arr.OrderBy(o => o.IsRead);
            }
        }
        else
        {
            RadGrid1.DataSource = query;
        }



    }
    protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
    {
        // Rebinding runs NeedDataSource again, which reads the new checkbox state.
        RadGrid1.Rebind();
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Clears user sorting and grouping so that the query's own ordering is shown again.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // Moves to the last page as computed from the current page count, then rebinds.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = (GridDataItem)e.Item;
            ((ImageButton)item["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + item.GetDataKeyValue("Id") + ");return false;");


            Label labelControl = item["MaTheLoai"].FindControl("Labelx") as Label;
            // Type code "A" and "B" each get their own icon, and every other code, including
            // empty, gets the type C icon.
            switch (labelControl.Text)
            {
                case "A":
                    labelControl.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                    break;
                case "B":
                    labelControl.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                    break;
                default:
                    labelControl.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                    break;
            }
            //ĐẾM NGƯỢC NGÀY HẾT HẠN
            DateTime? hanXuLy = null;
            item["DemNguocHan"].Text = "";
            // Dates render as dd/MM/yyyy (10 characters). An empty cell renders as "&nbsp;" and is
            // skipped. For a deadline of 20/05/2024 viewed on 15/05/2024, the countdown shows 5.
            if (item["HanXuLy"].Text.Length > 8)
            {
                hanXuLy = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                item["DemNguocHan"].Text = (hanXuLy.Value - DateTime.Now.Date).Days.ToString();
            }
            //CẢNH BÁO ĐẾN HẠN XỬ LÝ
            ((item["Alert"].Controls[0] as Image)).ImageUrl = "/images/mailOutbox.gif";
            // The red icon means the deadline is already past. The yellow icon means it falls
            // within the next 7 days, so a deadline exactly 7 days away is yellow. Without a
            // deadline, the outbox icon set above stays.
            if (hanXuLy != null && hanXuLy.Value < DateTime.Now.Date)
            {
                (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alerRed16.png";
            }
            else if (hanXuLy != null && hanXuLy.Value <= DateTime.Now.Date.AddDays(7))
            {
                (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alertYellow16.png";
            }

            // The presiding account gets a flag, an account in the main-handler list gets a red
            // flag, and anyone else sees no flag.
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
                // A ';' is put in front so the first entry also matches ";name;". The row is bold
                // while the user is not in the viewer list, and bold when the list is empty.
                item.Font.Bold = (!(";" + item["DanhSachNguoiXem"].Text).Contains(";" + User.Identity.Name + ";"));
            }
            else
            {
                item.Font.Bold = true;
            }
            // The star is lit when the user appears in the document's favourite list, which uses
            // the same prefix-';' membership test.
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
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            // Reloads the entity by the row's Id so the change is made on the stored record, not
            // on the grid copy.
            VanBanDen_garlero o = db.VanBanDen_nqts.FirstOrDefault(o1 => o1.Id == Id);
            if ((o.VanBanDanhDau != null) && (";" + o.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removes the user from the list. For "a;b;c;" and user b: ";a;b;c;" becomes
                // ";a;c;", and Substring(1) gives "a;c;".
                o.VanBanDanhDau = (";" + o.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else
            {
                if (o.VanBanDanhDau != null)
                {
                    // Appends in the same "name;" form, so the membership test finds it on later
                    // loads.
                    o.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    o.VanBanDanhDau = User.Identity.Name + ";";
                }

            }
            db.SubmitChanges();
            RadGrid1.Rebind();

        }
    }


    protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
    {
        //Hoàn thành tất cả văn bản           
        String searchS = null;
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }
        // Repeats the grid's filter, including the current search text, so exactly the documents
        // the list shows are completed.
        List<VanBanDen_garlero> query = (from vbd in db.VanBanDen_nqts
                                     where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 &&
                     (vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";"))
                     && (vbd.HanXuLy == null || vbd.HanXuLy >= DateTime.Now.Date) &&
                     (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) ||
                      vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                                     select vbd).ToList();


        // The user's display name is looked up once and reused in every log and opinion entry
        // below.
        var p = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
        foreach (VanBanDen_garlero item in query)
        {
            // Adds the user to the viewer list only if they are not already in it, so the list
            // holds no duplicates.
            if (!(item.DanhSachNguoiXem != null && (item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
            {
                item.DanhSachNguoiXem += User.Identity.Name + ";";
            }
            //hoan thanh y kien
            List<clsLuongXuLy> mMasterLst = XuLy.Convert_LuongXuLy_toList(item.LuongXuLy);
            // The user's node in the processing flow may be stored either as ";name;" or as the
            // bare account name. Both forms are accepted.
            clsLuongXuLy mNode = mMasterLst.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);
            if (mNode != null)
            {
                // A DaDoc text shorter than 3 characters counts as not yet read, so an earlier
                // read timestamp is kept.
                if (mNode.DaDoc == null || mNode.DaDoc.Length < 3)
                {
                    mNode.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                }
            }
            if (item.DanhSachNguoiChuaXuLy != null)
            {
                // Takes the user out of the pending, current and no-action lists using the same
                // prefix-';' replace shown in the favourite toggle.
                item.DanhSachNguoiChuaXuLy = (";" + item.DanhSachNguoiChuaXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (item.DanhSachNguoiDangXuLy != null)
            {
                item.DanhSachNguoiDangXuLy = (";" + item.DanhSachNguoiDangXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (item.DanhSachNguoiKhongXuLy != null)
            {
                item.DanhSachNguoiKhongXuLy = (";" + item.DanhSachNguoiKhongXuLy).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            if (!(item.DanhSachNguoiDaXuLy != null && (item.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";"))))
            {
                item.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
            }
            // The flow is written back only when the user's node exists. Otherwise LuongXuLy stays
            // unchanged.
            if (mNode != null)
            {
                mNode.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                item.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(mMasterLst);
            }

            //nhat ky 
            List<clsNhatKy> NhatKyLSt = XuLy.Convert_NhatKy_toList(item.vbdLog);
            clsNhatKy odb = new clsNhatKy();
            // The log numbers entries from the current count plus one, so with 2 entries the new
            // STT is "3".
            odb.STT = (NhatKyLSt.Count() + 1).ToString();
            odb.ID = System.Guid.NewGuid().ToString();
            odb.User = p;
            odb.UserName = User.Identity.Name;
            odb.Time = DateTime.Now;
            odb.Title = "Hoàn thành tất cả";

            NhatKyLSt.Add(odb);
            item.vbdLog = XuLy.Convert_NhatKy_ToXML(NhatKyLSt);

            //y kien xu ly
            List<clsYKienXuLy> mLst = XuLy.Convert_YKienXuLy_toList(item.YKienXuLy);
            clsYKienXuLy objYKien = new clsYKienXuLy();
            // Opinion entries use the count as is, so with 2 existing opinions the new STT is "2".
            objYKien.STT = mLst.Count().ToString();
            objYKien.Id = System.Guid.NewGuid().ToString();
            objYKien.User = p;
            objYKien.UserName = User.Identity.Name;
            objYKien.Time = DateTime.Now;
            objYKien.Title = "Hoàn thành tất cả";
            mLst.Add(objYKien);
            item.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(mLst);

        }
        // All changed documents are saved in one submit. The rebind then drops them from the list,
        // because the user is no longer in their current-handler list.
        db.SubmitChanges();
        RadGrid1.MasterTableView.CurrentPageIndex = 0;
        RadGrid1.Rebind();
    }
    protected void hlKetThuc_Click(object sender, EventArgs e)
    {
        // Works only on rows the grid reports as selected in this postback.
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected)
            {
                try
                {
                    int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                    VanBanDen_garlero objvbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                    // Only the presiding account may close a document. A selected row presided by
                    // someone else is left unchanged.
                    if (objvbd.NguoiChuTri == User.Identity.Name)
                    {
                        //Cập nhật trạng thái văn bản
                        objvbd.TrangThai = 3;
                        //Noi dung cập nhật trạng thái
                        if (objvbd.DocId != null && objvbd.DocId.Length > 10)
                        {
                            var dnguoixuly = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                            string TrangThai = "Đã hoàn thành";
                            string Sid = dnguoixuly.PhongBan;
                            string Group = dnguoixuly.HoVaTen;
                            string NguoiXuLy = dnguoixuly.SoDiDong;
                            string Email = dnguoixuly.Email;
                            string LoaiCapNhat = "06";
                            string DienGiai = "Đã hoàn thành";
                            string SendTo = dnguoixuly.HoVaTen;

                            var ws = wsCache.GetWebService();

                            ws.LT_CapNhatTrangThaiVBDen(objvbd.DocId, TrangThai, Sid, Group, NguoiXuLy, Email, LoaiCapNhat, DienGiai, SendTo);
                        }
                        //nhat ky 
                        clsNhatKy odb = new clsNhatKy();
                        List<clsNhatKy> NhatKyLSt = XuLy.Convert_NhatKy_toList(objvbd.vbdLog);
                        odb.STT = (NhatKyLSt.Count() + 1).ToString();
                        odb.ID = System.Guid.NewGuid().ToString();
                        odb.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                        odb.UserName = User.Identity.Name;
                        odb.Time = DateTime.Now;
                        odb.Title = "Kết thúc";
                        NhatKyLSt.Add(odb);
                        objvbd.vbdLog = XuLy.Convert_NhatKy_ToXML(NhatKyLSt);


                        //y kien xu ly
                        List<clsYKienXuLy> mLst = XuLy.Convert_YKienXuLy_toList(objvbd.YKienXuLy);
                        clsYKienXuLy objYKien = new clsYKienXuLy();
                        objYKien.STT = mLst.Count().ToString();
                        objYKien.Id = System.Guid.NewGuid().ToString();
                        objYKien.User = odb.User;
                        objYKien.UserName = User.Identity.Name;
                        objYKien.Time = DateTime.Now;
                        objYKien.Title = "Kết thúc";
                        mLst.Add(objYKien);
                        objvbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(mLst);

                        // Each closed document is saved as soon as it is processed, so rows
                        // finished before an exception stay saved.
                        db.SubmitChanges();
                    }
                }
                catch (Exception)
                {
                    // Any exception ends the handler right away, skipping the remaining selected
                    // rows, the final submit and the rebind.
                    return;
                }

            }
        }
        // Saves any pending changes. The rebind then removes closed documents, since the query
        // lists only state 2.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
}
