/*
 * Lists DatPhongHops records in a RadGrid and lets users approve them, delete them and mark them
 * as read. Page_Load maps the user's group names to role tokens and keeps that list in Session,
 * under a key built from a random number held in ViewState, so each open page has its own entry
 * for hlXoa_Click and binselected to read later. NeedDataSource fills the grid. ItemDataBound
 * styles each row by its status and by whether the user appears in DanhSachNguoiXem, and selecting
 * a row adds the user to that list. Approvals and deletions run over the grid's selected items and
 * then rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VOfficeProject;
using Group = VOfficeProject.Group;


using System.Data;
using Telerik.Web.UI;
using System.Text.RegularExpressions;
using VOfficeProject.Old_App_Code;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class QuanLyNghiepVu_LichPhongHop : System.Web.UI.Page
{
    private DataClassesDataContext db;

    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // The random key suffix travels in ViewState, so postbacks of this page find the same
            // Session entry.
            ViewState["_PageID"] = new Random().Next().ToString();

            clsSession session = new clsSession();
            List<Group> lstGroup = session.getGroupsByUserName(Page.User.Identity.Name);
            List<string> quyen = new List<string>();
            foreach (Group group in lstGroup)
            {
                // Unknown group names add nothing, two names map to the same truongphong token,
                // and a user in several groups gets several tokens.
                switch (group.Name)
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
                }
            }

            // Either the tonghop or the vanthu token shows the four action links; Visible persists
            // in ViewState, so setting it on the first load is enough.
            int coquyen = quyen.Where(o => o == "tonghop" || o == "vanthu").Count();
            if (coquyen > 0)
            {
                lnkThem.Visible = true;
                lnkSua.Visible = true;
                hlDuyet.Visible = true;
                hlXoa.Visible = true;
            }

            Session["Quyen" + ViewState["_PageID"]] = quyen;
        }
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            // Sorting and grouping are cleared so that the rebound grid shows rows in the
            // NeedDataSource order.
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.MasterTableView.SortExpressions.Clear();
            RadGrid1.MasterTableView.GroupByExpressions.Clear();
            // Moves to the last page as counted before the rebind; for example, with 5 pages the
            // index becomes 4.
            RadGrid1.MasterTableView.CurrentPageIndex =
                RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {

    }

    // The bookings, latest first, with the room's name, the booker's name and the status as text.
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        List<clsLichPhongHop> lst = new List<clsLichPhongHop>();
        // The room and booker names are looked up for each record; a missing room leaves PhongHop
        // unset, and a missing booker shows the raw NguoiDatPhong value.
        foreach (DatPhongHop item in db.DatPhongHops.OrderByDescending(o => o.TuNgay))
        {
            clsLichPhongHop o = new clsLichPhongHop();
            o.Id = item.Id;
            // A null TrangThai converts to 0 and so gets the third text, as does any value other
            // than 1 or 2.
            o.TrangThai = Convert.ToInt32(item.TrangThai);
            o.TrangThaiText = o.TrangThai == 2 ? "Đã duyệt" : o.TrangThai == 1 ? "Không duyệt" : "Chờ duyệt";
            o.Ten = item.Ten;
            o.TuNgay = item.TuNgay;
            o.DenNgay = item.DenNgay;
            DM_PhongHop room = db.DM_PhongHops.FirstOrDefault(r => r.Id == item.PhongHopId);
            if (room != null)
            {
                o.PhongHop = room.TenPhongHop;
            }
            DanhBa nguoi = db.DanhBas.FirstOrDefault(u => u.MaDanhBa == item.NguoiDatPhong);
            o.NguoiDatPhong = nguoi != null ? nguoi.HoVaTen : item.NguoiDatPhong;
            o.DanhSachNguoiXem = item.DanhSachNguoiXem;
            lst.Add(o);
        }
        RadGrid1.DataSource = lst;
    }

    protected void hlDuyet_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem itm in RadGrid1.SelectedItems)
        {
            int id = Convert.ToInt32(itm["Id"].Text);
            var detail = db.DatPhongHops.FirstOrDefault(o => o.Id == id);
            // Rows that already have status 2 are skipped, so no messages are sent again for them.
            if (detail.TrangThai != 2)
            {
                detail.TrangThai = 2;
                detail.NguoiPheDuyet = User.Identity.Name;

                String noidung = "Đặt phòng họp thành công: " + detail.Ten;

                clsSMS_TNNB_Email send = new clsSMS_TNNB_Email();
                // Two sends follow: this one carries the bare text, and the second carries the
                // room name appended as HTML when the room exists.
                send.sendSMS_TNNB_Email(true, false, true, noidung, detail.ThanhPhanThamGia, User.Identity.Name);
                var room = db.DM_PhongHops.FirstOrDefault(o => o.Id == detail.PhongHopId);
                if (room != null)
                {
                    noidung += "<br />" + "Tại phòng họp: <b>" + room.TenPhongHop + "</b>";
                }
                send.sendTNNB_DatPhongHop(noidung, detail.ThanhPhanThamGia, User.Identity.Name);

            }
        }

        // All approvals are saved together after the loop.
        db.SubmitChanges();
        RadGrid1.Rebind();
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Only the vanthu token allows deletion; for other users the click just rebinds the grid.
        var quyen = (List<string>)Session["Quyen" + ViewState["_PageID"]];
        var coquyen = quyen.Where(o => o == "vanthu").Count();
        if (coquyen > 0)
        {
            foreach (GridDataItem itm in RadGrid1.SelectedItems)
            {
                int id = Convert.ToInt32(itm["Id"].Text);
                var detail = db.DatPhongHops.FirstOrDefault(o => o.Id == id);
                if (detail.IDLichCongTac != null)
                {
                    if (detail.IDLichCongTac != null)
                    {
                        // Linked LichCongTacs rows are found by their ChiTiet containing the
                        // IDLichCongTac text. They are saved away before the record itself is
                        // queued for deletion.
                        db.LichCongTacs.DeleteAllOnSubmit(db.LichCongTacs.Where
                           (o => o.ChiTiet.Contains(detail.IDLichCongTac.ToString())));
                        db.SubmitChanges();
                    }
                }
                db.DatPhongHops.DeleteOnSubmit(detail);
            }
            db.SubmitChanges();
        }
        RadGrid1.Rebind();
    }

    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {

        if (e.Item is GridDataItem)
        {
            GridDataItem dataitem = e.Item as GridDataItem;
            clsLichPhongHop temp = (clsLichPhongHop)dataitem.DataItem;
            switch (temp.TrangThai)
            {
                // Column "ct" must hold an Image as its first control; status 1, status 2 and any
                // other value each get a different icon.
                case 1: (dataitem["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/fa-cancel.png";
                    break;
                case 2: (dataitem["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/check.png";
                    break;
                default: (dataitem["ct"].Controls[0] as System.Web.UI.WebControls.Image).ImageUrl = "/images/add.png";
                    break;
            }

            // DanhSachNguoiXem is a list of account names, each ending in ';'. The row is bold
            // unless the user is the first entry or appears between two semicolons; for example,
            // "a;b;" for user b matches ";b;", so the row is not bold.
            if (dataitem["DanhSachNguoiXem"].Text.Length > 0)
            {
                dataitem.Font.Bold = !(dataitem["DanhSachNguoiXem"].Text.StartsWith(User.Identity.Name + ";") || dataitem["DanhSachNguoiXem"].Text.Contains(";" + User.Identity.Name + ";"));
            }
            else
            {
                dataitem.Font.Bold = true;
            }
        }
    }

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        binselected();
    }

    void binselected()
    {
        // Only the first selected row is used, so at least one row must be selected.
        int Id = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));

        int counter = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
        // The row is unbolded at once, matching the read mark written below.
        RadGrid1.MasterTableView.Items[counter].Font.Bold = false;

        var quyennguoidung = (List<string>)Session["Quyen" + ViewState["_PageID"]];

        var detail1 = db.DatPhongHops.FirstOrDefault(o => o.Id == Id);
        Boolean Daxem = false;
        if (detail1.DanhSachNguoiXem != null)
        {
            Daxem = detail1.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || detail1.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
        }
        // The user's name plus ';' is appended only once, in the format that ItemDataBound checks.
        if (!Daxem)
        {
            detail1.DanhSachNguoiXem += User.Identity.Name + ";";
            db.SubmitChanges();
        }

        // && binds tighter than ||, so editing is allowed for the booker while TrangThai is 0, or
        // for any vanthu user whatever the status.
        if (detail1.NguoiDatPhong == User.Identity.Name && detail1.TrangThai == 0 || quyennguoidung.Where(o => o == "vanthu").Count() > 0)
        {
            lnkSua.Visible = true;
        }
        else
        {
            lnkSua.Visible = false;
        }
    }
}
