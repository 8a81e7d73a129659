/*
 * Lists and deletes schedule detail entries for one leader over a date range. Page_Load fills the
 * leader combo and sets both date pickers to today. The search button, combo change and AJAX
 * requests all rebind the grid, whose NeedDataSource calls getQuanLyLichLst. That method joins
 * schedule records with the directory and flattens each record's ChiTiet into one grid row per
 * detail, keeping both the detail ID and the parent record ID. Deleting maps selected rows back to
 * their parents, removes those details from ChiTiet, and deletes a parent once no details remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class LichCongTac_QuanLyLichLamViec : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request; the grid and click handlers rely on it because
    /// Load runs before them.
    /// </summary>
    VOfficeProject.DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new VOfficeProject.DataClassesDataContext();
        if (!IsPostBack)
        {
            rdpTuNgay.SelectedDate = rdpDenNgay.SelectedDate = DateTime.Now.Date;
            loadLanhDaoRCB();
        }
    }

    private void loadLanhDaoRCB()
    {
        List<clsUsers> lst = new List<clsUsers>();
        // Same leadership filter and ThuTu order as the weekly view, so both pages list leaders
        // alike.
        var input = db.DanhBas.Where(o=> o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;")).OrderBy(o => o.ThuTu);
        var dmChuVu = db.DM_ChucVus;
        foreach (var item in input)
        {
            clsUsers obj = new clsUsers();
            obj.UserName = item.MaDanhBa;
            obj.TenTaiKhoan = item.HoVaTen;
            // Starts with "-" so codes read as a suffix: name "A" with codes CV1 and CV2 becomes
            // "A-CV1,CV2"; with no codes the lone "-" is cut and the name stays as is. The cut
            // always has a character to remove.
            string chucVu = "-";
            foreach (string x in (item.ChucVu ?? "").Split(new char[1] { ';' }))
            {
                if (x != null & x != "")
                {
                    var mChuVu = x.Split('#');
                    // The part before '#' must be numeric or Convert.ToInt32 throws.
                    var cv = dmChuVu.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]));
                    if (cv != null)
                        chucVu += cv.MaChucVu + ",";
                }
            }
            chucVu = chucVu.Substring(0, chucVu.Length - 1);
            obj.TenTaiKhoan += chucVu;
            lst.Add(obj);
        }
        rcbLD.DataSource = lst;
        // The value is MaDanhBa, which getQuanLyLichLst compares with TenLanhDao.
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        // Any other argument does nothing. For RebindAndNavigate, PageCount is read before the
        // rebind, so it reflects the previous data.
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
            rgLichLamViec.MasterTableView.CurrentPageIndex = rgLichLamViec.MasterTableView.PageCount - 1;
            rgLichLamViec.Rebind();
        }
    }

    protected void rgLichLamViec_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        rgLichLamViec.DataSource = getQuanLyLichLst();;
    }

    private List<clsQuanLyLichLamViec> getQuanLyLichLst()
    {
        // Both pickers must hold a date, since Value throws on an empty one; the end date is
        // inclusive.
        DateTime TuNgay = rdpTuNgay.SelectedDate.Value;
        DateTime DenNgay = rdpDenNgay.SelectedDate.Value;        
        string uName = rcbLD.SelectedValue;
        var lstLich = db.LichCongTacs;
        var lstUser = db.DanhBas;
        // The join drops records whose TenLanhDao has no directory entry; ToList runs the query
        // once before parsing.
        var entities =
            (from lich in lstLich
             join u in lstUser on lich.TenLanhDao equals u.MaDanhBa
             where lich.Ngay >= TuNgay && lich.Ngay <= DenNgay && lich.TenLanhDao == uName
             select new
             {
                 u.HoVaTen,
                 lich.Ngay,
                 lich.Id,
                 lich.TenLanhDao,
                 lich.NghiKhongLuong,
                 lich.SoNgayNghi,
                 lich.ChucVu,
                 lich.ChiTiet
             }).ToList();
        List<clsQuanLyLichLamViec> lst = new List<clsQuanLyLichLamViec>();
        try
        {
            foreach (var item in entities)
            {
                if (item.ChiTiet != null)
                {
                    var itemDetails = XuLy.Convert_LichLamViecDetail_toList(item.ChiTiet);
                    foreach (var detail in itemDetails)
                    {
                        clsQuanLyLichLamViec temp = new clsQuanLyLichLamViec();
                        // Id is the detail's own ID, which hlXoa_Click reads back from the grid's
                        // Id column as a Guid; LichId points to the parent record.
                        temp.Id = detail.ID;
                        temp.LichId = item.Id;
                        // Records with a null Ngay fail the range comparison in SQL, so Value is
                        // present here.
                        temp.Ngay = item.Ngay.Value.ToString("dd/MM/yyyy");
                        temp.NoiDung = detail.TieuDe;
                        temp.TenLanhDao = item.HoVaTen;
                        temp.UName = item.TenLanhDao;
                        // Minutes are not padded, so hour 8 and minute 5 give "8:5".
                        temp.ThoiGian = detail.Gio + ":" + detail.Phut;
                        temp.TpThamDu = detail.ThamDu;
                        temp.ChuanBi = detail.ChuanBi;
                        temp.DiaDiem = detail.DiaDiem;

                        lst.Add(temp);
                    }
                }
            }
        }
        catch (Exception ex){ throw;}
        
        return lst;
    }

    protected void hlXoa_Click(object sender, EventArgs e)
    {
        // Re-runs the current search to map each selected detail ID to its parent; an ID not in
        // the current result is skipped.
        var lst = getQuanLyLichLst();
        foreach (Telerik.Web.UI.GridDataItem dataGrid in rgLichLamViec.SelectedItems)
        {
            Guid id = new Guid(dataGrid["Id"].Text);
            var detail = lst.FirstOrDefault(o => o.Id == id);
            if (detail != null)
            {
                var itemLich = db.LichCongTacs.FirstOrDefault(o => o.Id == detail.LichId);
                if (itemLich != null)
                {

                    var itemDetails = XuLy.Convert_LichLamViecDetail_toList(itemLich.ChiTiet);
                    if (itemDetails != null)
                    {
                        // Removing the last detail deletes the whole record; otherwise the
                        // remaining details are written back into ChiTiet, and changes are
                        // submitted per selected row.
                        itemDetails.RemoveAll(o => o.ID == id);
                        if (itemDetails.Count < 1)
                        {
                            db.LichCongTacs.DeleteOnSubmit(itemLich);
                        }
                        else
                        {
                            itemLich.ChiTiet = XuLy.Convert_LichLamViecDetail_ToXML(itemDetails);
                        }
                        db.SubmitChanges();
                    }
                }
            }
        }
        // Rebind raises NeedDataSource, which reloads the grid without the removed details.
        rgLichLamViec.Rebind();
        
    }
    protected void btnTimKiem_Click(object sender, EventArgs e)
    {
        rgLichLamViec.Rebind();
    }
    protected void rcbLD_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {
        rgLichLamViec.Rebind();
    }
}
