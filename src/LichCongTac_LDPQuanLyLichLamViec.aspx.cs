/*
 * Shows a leader's work-schedule entries in a Telerik grid and lets the user delete selected ones.
 * Page_Load fills the leader combo and the date range. Every grid rebind goes through
 * rgLichLamViec_NeedDataSource to getQuanLyLichLst, which reads the current filters and turns each
 * schedule record's ChiTiet detail list into one row per entry. Deletion rebuilds that same list
 * to map each selected row back to its parent record, then rewrites or deletes that record and
 * rebinds. The data context is created anew in Page_Load on every request, and all later handlers
 * rely on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using System.Data;

public partial class LichCongTac_LDPQuanLyLichLamViec : System.Web.UI.Page
{

    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // Both dates start at today, so the first grid load shows only today's entries;
            // getQuanLyLichLst reads .Value of both pickers and needs them set.
            rdpDenNgay.SelectedDate = rdpTuNgay.SelectedDate = DateTime.Now.Date;
            loadLanhDaoRCB();
        }
    }
    private void loadLanhDaoRCB()
    {
        List<clsUsers> usr = new List<clsUsers>();
        // Only contact entries whose MaDanhBa equals the signed-in name are listed, so the combo
        // holds the current user's own entries, ordered by ThuTu.
        var lsDB = db.DanhBas.Where(o => o.MaDanhBa.Equals(User.Identity.Name)).OrderBy(o => o.ThuTu);
        var lstChucVu = db.DM_ChucVus;
        foreach (var u in lsDB)
        {
            clsUsers us = new clsUsers();
            us.UserName = u.MaDanhBa;
            us.TenTaiKhoan = u.HoVaTen;
            string cv = "-";
            // ChucVu is read as "id#…" parts split by ';'. Each known id's MaChucVu is appended after a
            // leading "-" and the trailing comma is cut, e.g. two ids give "-A,B".
            if (u.ChucVu != null && u.ChucVu.Contains(";"))
            {
                foreach (string it in u.ChucVu.Split(';'))
                {
                    if (it != null & it != "")
                    {
                        var mChuVu = it.Split('#');
                        // The part before '#' is converted to an integer id, so a non-numeric part
                        // makes the lookup fail; ids with no matching DM_ChucVu are skipped.
                        var chucVu = lstChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                        if (chucVu != null)
                            cv += chucVu.MaChucVu + ",";
                    }

                }
                // bỏ , ở cuối ;
                cv = cv.Substring(0, cv.Length - 1);
                us.TenTaiKhoan += cv;
            }
            usr.Add(us);



        }
        rcbLD.DataSource = usr;
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();

        // Preselects the signed-in user when present, so the first grid bind filters by that user.
        if (usr.Count(o => o.UserName.Contains(User.Identity.Name)) > 0)
        {
            rcbLD.Items[rcbLD.FindItemByValue(User.Identity.Name).Index].Selected = true;
        }
    }
    // biến request ajax
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        // Argument strings come from client-side ajax calls; any other argument does nothing.
        if (e.Argument == "Rebind")
        {
            rgLichLamViec.MasterTableView.SortExpressions.Clear();
            rgLichLamViec.MasterTableView.GroupByExpressions.Clear();
            rgLichLamViec.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            rgLichLamViec.MasterTableView.SortExpressions.Clear();
            rgLichLamViec.MasterTableView.GroupByExpressions.Clear();
            // Jumps to the last page, using the page count the grid had before this rebind.
            rgLichLamViec.MasterTableView.CurrentPageIndex = rgLichLamViec.MasterTableView.PageCount - 1;
            rgLichLamViec.Rebind();
        }

    }
    protected void rgLichLamViec_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        rgLichLamViec.DataSource = getQuanLyLichLst();
    }

    private List<clsQuanLyLichLamViec> getQuanLyLichLst()
    {
        // Both pickers must hold a date, or reading .Value throws.
        DateTime TuNgay = rdpTuNgay.SelectedDate.Value;
        DateTime DenNgay = rdpDenNgay.SelectedDate.Value;
        String uName = rcbLD.SelectedValue;
        
        var lstLich = db.LichCongTacs;
        var lstusers = db.DanhBas;

        // The date range is inclusive at both ends, the leader must match exactly and only records
        // whose ChucVu is "CanBo" are kept; the join to DanhBa supplies the display name, so
        // records without a matching contact are dropped.
        var result = from lich in lstLich
                     join u in lstusers on lich.TenLanhDao equals u.MaDanhBa
                     where lich.Ngay >= TuNgay && lich.Ngay <= DenNgay && lich.TenLanhDao == uName && lich.ChucVu == "CanBo"
                     select new
                     {
                         HoVaTen = u.HoVaTen,
                         Ngay = lich.Ngay,
                         Id = lich.Id,
                         TenLanhDao = lich.TenLanhDao,
                         NghiKhongLuong = lich.NghiKhongLuong,
                         SoNgayNghi = lich.SoNgayNghi,
                         ChucVu = lich.ChucVu,
                         ChiTiet = lich.ChiTiet
                     };

        var lstDS = new List<clsQuanLyLichLamViec>();
        try
        {
            foreach (var item in result)
            {
                // Records with no ChiTiet produce no rows; each detail entry becomes its own row
                // keyed by the detail ID, with LichId pointing back to the parent record.
                if (item.ChiTiet != null)
                {
                    var lstLichDetail = XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet);

                    foreach (var detail in lstLichDetail)
                    {
                        clsQuanLyLichLamViec quanly = new clsQuanLyLichLamViec();
                        quanly.Id = detail.ID;
                        quanly.LichId = item.Id;
                        quanly.Ngay = item.Ngay.Value.ToString("dd/MM/yyyy");
                        quanly.NoiDung = detail.TieuDe;
                        quanly.TenLanhDao = item.HoVaTen;
                        quanly.UName = item.TenLanhDao;
                        // Hour and minute are joined with a colon as given, e.g. 8 and 30 give
                        // "8:30".
                        quanly.ThoiGian = detail.Gio + ":" + detail.Phut;
                        quanly.TpThamDu = detail.ThamDu;
                        quanly.ChuanBi = detail.ChuanBi;
                        quanly.DiaDiem = detail.DiaDiem;
                        lstDS.Add(quanly);
                    }

                }
            }
        }
        catch (Exception)
        {
            throw;
        }
        return lstDS;

    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Rebuilt from the current filters, so only rows that still match them can be resolved to
        // a parent record.
        var dsLD = getQuanLyLichLst();
        // xóa hết Id tương ứng
        foreach (GridDataItem itemrow in rgLichLamViec.SelectedItems)
        {
            // The grid's Id cell must hold GUID text; it is the detail entry's ID, not the parent
            // record's id.
            Guid Id = new Guid(itemrow["Id"].Text);
            var detail = dsLD.FirstOrDefault(o => o.Id == Id);
            if (detail != null)
            {
                var itemLocLich = db.LichCongTacs.FirstOrDefault(o => o.Id == detail.LichId);
                if (itemLocLich != null)
                {
                    var lstLich = XuLy.Convert_LichLamViecDetail_toList(itemLocLich.ChiTiet);
                    if (lstLich != null)
                    {
                        lstLich.RemoveAll(o => o.ID == Id);

                        // Removing the last entry deletes the whole record; otherwise the
                        // remaining entries are written back as XML. Changes are submitted once
                        // per selected row.
                        if (lstLich.Count < 1)
                            db.LichCongTacs.DeleteOnSubmit(itemLocLich);
                        else
                            itemLocLich.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(lstLich);

                        db.SubmitChanges();
                    }
                }
            }
        }
        rgLichLamViec.Rebind();
    }

    protected void btnTimKiem_Click(object sender, EventArgs e)
    {
        // Rebind raises NeedDataSource, which reads the dates and leader chosen now.
        rgLichLamViec.Rebind();
    }
}
