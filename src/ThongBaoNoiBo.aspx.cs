/*
 * Lists internal notices in a RadGrid and tracks which users have read each one. On first load,
 * Page_Load turns the user's group names into role keys. It stores them in Session under a random
 * per-page key kept in ViewState, and it shows either the add, edit and delete links or only the
 * view link. NeedDataSource reads those role keys to filter the notices and maps each row into
 * clsThongBaoNoiBo. ItemDataBound then picks a status icon and bolds rows the current user has not
 * yet read. Selecting a row records the user as a reader, and the delete link removes the selected
 * notices together with their attached file rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;

public partial class QuanLyNghiepVu_ThongBaoNoiBo : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in every Page_Load, so each handler below reads and submits through the same
    /// context within one request.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    public string mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        clsSession DB = new clsSession();
        if (!IsPostBack)
        {
            // The random key scopes the Session entry to this page instance, so two open tabs keep
            // separate role lists; NeedDataSource must read the list back under this same key on
            // postbacks.
            ViewState["_PageID"] = new Random().Next().ToString();
            var list = DB.getGroupsByUserName(Page.User.Identity.Name);
            List<string> quyen = new List<string>();
            // Group names must match exactly; unknown groups add nothing, and both 'Phó trưởng
            // phòng' and 'LDP' add 'truongphong', which appears twice for a user in both groups.
            foreach (var item in list)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        quyen.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        quyen.Add("donvi");
                        break;
                    case "Văn thư":
                        quyen.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        quyen.Add("tonghop");
                        break;
                    case "CVP":
                        quyen.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        quyen.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        quyen.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            Session["Quyen" + ViewState["_PageID"]] = quyen;
            // Only a user holding the 'vanthu' key gets the add, edit and delete links; every
            // other user gets the view link alone.
            if (quyen.Where(o => o == "vanthu").Count() > 0)
            {
                lnkThem.Visible = true;
                lnkSua.Visible = true;
                hlXoa.Visible = true;
            }
            else
            {
                lnkXem.Visible = true;
            }

        }
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Clearing sorting and grouping first makes the rebind show the query's own
            // newest-first order.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else
            if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // PageCount - 1 is the last page index, e.g. a grid with 3 pages moves to index 2.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
            RadGrid1.MasterTableView.Items.Count.ToString();
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        var quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
        // Users with 'chanhvanphong' or 'vanthu' see every notice; others see only notices they
        // issued or whose TrangThai is 2. The inner join drops notices whose issuer has no DanhBas
        // row.
        var query = from dph in db.ThongBaos
                    join ndp in db.DanhBas on dph.NguoiPhatHanh equals ndp.MaDanhBa
                    where (quyen.Where(o => o == "chanhvanphong" || o == "vanthu").Count() > 0
                        || dph.NguoiPhatHanh == User.Identity.Name || dph.TrangThai == 2)
                    orderby dph.TuNgay descending
                    select new
                    {
                        dph.Id,
                        dph.TrangThai,
                        dph.TieuDe,
                        dph.SubmitDate,
                        dph.LastEdited,
                        dph.TuNgay,
                        dph.DenNgay,
                        dph.IsNew,
                        dph.DanhSachNguoiDaXem,
                        ndp.HoVaTen
                    };
        List<clsThongBaoNoiBo> datasource = new List<clsThongBaoNoiBo>();
        foreach (var item in query)
        {
            clsThongBaoNoiBo n = new clsThongBaoNoiBo();
            n.Id = (int)item.Id;
            n.TrangThai = Convert.ToInt16(item.TrangThai);
            // Status codes map as 0, 2 and 1 to their labels; any other value shows 'n/a'.
            switch (n.TrangThai)
            {
                case 0:
                    n.TrangThaiText = "Chưa phát hành";
                    break;
                case 2:
                    n.TrangThaiText = "Đã phát hành";
                    break;
                case 1:
                    n.TrangThaiText = "Đã hủy";
                    break;
                default:
                    n.TrangThaiText = "n/a";
                    break;
            }
            n.TieuDe = item.TieuDe;
            n.TuNgay = item.TuNgay.ToString("dd/MM/yyyy");
            n.DenNgay = item.DenNgay.ToString("dd/MM/yyyy");
            n.IsNew = item.IsNew;
            n.NguoiPhatHanh = item.HoVaTen;
            n.DanhSachNguoiDaXem = item.DanhSachNguoiDaXem;
            datasource.Add(n);
        }
        RadGrid1.DataSource = datasource;
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem dataItem in RadGrid1.SelectedItems)
        {
            var keys = dataItem;
            int id = Convert.ToInt32(keys["Id"].Text);
            VOfficeProject.ThongBao detail = db.ThongBaos.FirstOrDefault(o => o.Id == id);

            // Each notice's file rows are queued for deletion with the notice, and all deletes are
            // written together by the single SubmitChanges after the loop.
            db.ThongBaofiles.DeleteAllOnSubmit(db.ThongBaofiles.Where(o => o.ThongBaoId == detail.Id));
            db.ThongBaos.DeleteOnSubmit(detail);
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataItem = e.Item as GridDataItem;
            clsThongBaoNoiBo temp = (clsThongBaoNoiBo)dataItem.DataItem;
            // Status 1 and 2 get their own icons, and every other status, 0 included, shows the
            // add icon.
            switch (temp.TrangThai)
            {
                case 1:
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/fa-cancel.png";
                    break;
                case 2:
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/check.png";
                    break;
                default:
                    (dataItem["ct"].Controls[0] as Image).ImageUrl = "/images/add.png";
                    break;
            }
            // DanhSachNguoiDaXem holds user names each ended by ';'. For user 'an', the text
            // 'binh;an;' contains ';an;', so the row is plain. For the text 'ban;', neither test
            // matches, so the row stays bold. An empty list is always bold.
            if (dataItem["DanhSachNguoiDaXem"].Text.Length > 0)
            {
                dataItem.Font.Bold = !(dataItem["DanhSachNguoiDaXem"].Text.StartsWith(User.Identity.Name + ";")
                    || dataItem["DanhSachNguoiDaXem"].Text.Contains(";" + User.Identity.Name + ";"));
            }
            else
            {
                dataItem.Font.Bold = true;
            }
        }
    }
    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
        //Thay đổi trạng thái xem
        VOfficeProject.ThongBao detail = db.ThongBaos.FirstOrDefault(o => o.Id == Id);
        bool ktKiemTra = false;
        // A null list counts as unread, and appending to null yields just the name plus ';'.
        if (detail.DanhSachNguoiDaXem != null)
            ktKiemTra = detail.DanhSachNguoiDaXem.StartsWith(User.Identity.Name + ";") || detail.DanhSachNguoiDaXem.Contains(";" + User.Identity.Name + ";");
        if (!ktKiemTra)
        {
            detail.DanhSachNguoiDaXem += User.Identity.Name + ";";
            db.SubmitChanges();
        }
        // Unbolds the selected row at once, so the read state shows without rebinding the grid.
        int index = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        RadGrid1.MasterTableView.Items[index].Font.Bold = false;
    }
}
