/*
 * Lets the user pick incoming documents from a Telerik grid and passes their ids and original
 * numbers to a client-side CloseAndRebind call. On first load it clears a session key, fills the
 * year combo with the current year preselected, and binds the issuing-body combo behind a
 * placeholder item. The grid gets its rows in NeedDataSource, where the year and status filters
 * run in the database query and the date, issuer, original-number and abstract filters run in
 * memory on the mapped list. Changing the year or pressing search forces a rebind, so the grid
 * always reflects the current filter controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using System.Web.Services;

public class VBDi_TrinhLDPhong_ChonVB : System.Web.UI.Page
{
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane1;
    protected LinkButton hlSubmit;
    protected RadPane Radpane2;
    protected RadComboBox rcbYear;
    protected TextBox txtSoGoc;
    protected RadDatePicker rdpNgayVanBan;
    protected RadComboBox rcbNoiBanHanh;
    protected TextBox txtTrichYeu;
    protected Button btnTim;
    protected RadGrid RadGrid1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Session["VBDenSelected"] = null;
            XuLy.bindYear(rcbYear);
            var year = DateTime.Now.Year.ToString();
            // If the current year is not among the bound items, this code selects nothing and the
            // combo keeps whatever bindYear left selected.
            var item = rcbYear.FindItemByText(year);

            if (item != null)
            {
                item.Selected = true;
            }
            loadData();
        }
    }


    private void loadData()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        rcbNoiBanHanh.DataSource = db.DM_CoQuanGuiVBs;
        rcbNoiBanHanh.DataValueField = "MaDonVi";
        rcbNoiBanHanh.DataTextField = "TenCoQuanDonVi";
        rcbNoiBanHanh.DataBind();
        // The placeholder is inserted after DataBind so it stays at index 0; the grid filter skips
        // it by comparing its text, not its value "0".
        rcbNoiBanHanh.Items.Insert(0, new RadComboBoxItem("Chọn nơi ban hành", "0"));
    }

    protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        RadGrid1.Rebind();
    }


    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        DataClassesDataContext dc = new DataClassesDataContext();
        int Year = 0;
        // "Tất cả" maps to Year 0, which the query treats as no year filter; any other text must
        // parse as an integer or Convert throws.
        if (rcbYear.SelectedItem.Text == "Tất cả")
        {
            Year = 0;
        }
        else
        {
            Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
        }

        // Rows also need a positive TrangThaiHienThi and a TrangThai other than 8 or 1; ToList
        // runs the query, so the later filters work in memory.
        var vanBanDens = dc.VanBanDen_nqts
            .Where(vbd => (Year == 0 || vbd.Nam == Year) && vbd.TrangThaiHienThi > 0 && vbd.TrangThai != 8 && vbd.TrangThai != 1)
            .Select(vbd => new
            {
                vbd.Id,
                vbd.TheLoaiId,
                vbd.NhomXem,
                vbd.VanBanDanhDau,
                vbd.SoVanBanDen,
                vbd.SoGhiSo,
                vbd.NoiGui,
                vbd.NgayDen,
                vbd.NgayVanBan,
                vbd.NguoiKy,
                vbd.HanXuLy,
                vbd.TrangThai,
                vbd.NguoiChuTri,
                vbd.TrichYeu,
                vbd.TrichYeuKhongDau,
                vbd.LoaiVanBanId,
                vbd.PheDuyet
            })
            .ToList();


      
        List<clsVBDen> ListVBDen = new List<clsVBDen>();
        foreach (var vbd in vanBanDens)
        {
            clsVBDen v = new clsVBDen();
            v.Id = Convert.ToInt32(vbd.Id);
            v.SoVBDen = vbd.SoVanBanDen;
            v.SoVanBanGoc = vbd.SoGhiSo;
            v.NoiBanHanh = vbd.NoiGui;
            v.NgayNhan = vbd.NgayDen;
            v.TrichYeu = vbd.TrichYeu;
            v.TrichYeuKhongDau = vbd.TrichYeuKhongDau;
            v.NgayBanHanh = vbd.NgayVanBan;
            ListVBDen.Add(v);
        }

        // Only the date parts are compared, and rows without NgayBanHanh drop out once a date is
        // chosen.
        if (rdpNgayVanBan.SelectedDate.HasValue)
        {
            ListVBDen = ListVBDen.Where(o => o.NgayBanHanh.HasValue && o.NgayBanHanh.Value.Date == rdpNgayVanBan.SelectedDate.Value.Date).ToList();
        }
        // The issuer is matched by its display text as an ordinal, case-sensitive substring of
        // NoiBanHanh, not by the MaDonVi value.
        if (rcbNoiBanHanh.SelectedItem != null && rcbNoiBanHanh.SelectedItem.Text != "" && rcbNoiBanHanh.SelectedItem.Text != "Chọn nơi ban hành")
        {
            ListVBDen = ListVBDen.Where(o => o.NoiBanHanh != null && o.NoiBanHanh.Contains(rcbNoiBanHanh.SelectedItem.Text)).ToList();
        }
        if (txtSoGoc.Text != null && txtSoGoc.Text != "")
        {
            ListVBDen = ListVBDen.Where(o => o.SoVanBanGoc != null && o.SoVanBanGoc.Contains(txtSoGoc.Text)).ToList();
        }
        if (txtTrichYeu.Text != null && txtTrichYeu.Text != "")
        {
            // A row passes if the typed text appears in either TrichYeu or TrichYeuKhongDau.
            ListVBDen = ListVBDen.Where(o => (o.TrichYeu != null && o.TrichYeu.Contains(txtTrichYeu.Text)) || (o.TrichYeuKhongDau != null && o.TrichYeuKhongDau.Contains(txtTrichYeu.Text))).ToList();
        }

        // Newest NgayNhan comes first.
        RadGrid1.DataSource = ListVBDen.OrderByDescending(o => o.NgayNhan);
    }



    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        var selectedId = "";
        var selectedSoGhiSo = "";
        // Each selected row appends its value plus ';', so two rows with ids 12 and 15 give
        // "12;15;"; with no selection both strings stay empty.
        foreach (GridDataItem item in RadGrid1.SelectedItems)
        {
            selectedId += item["Id"].Text + ";";
            selectedSoGhiSo += item["SoVanBanGoc"].Text + ";";
        }

        // Both lists are JavaScript-encoded before going into single-quoted literals; the doubled
        // braces are String.Format escapes for literal braces.
        string js = string.Format("CloseAndRebind({{ IdList: '{0}', SoGhiSoList: '{1}' }});", HttpUtility.JavaScriptStringEncode(selectedId), HttpUtility.JavaScriptStringEncode(selectedSoGhiSo));
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", js, true);
    }

    protected void btnTim_Click(object sender, EventArgs e)
    {
        // Rebind raises NeedDataSource, which reads the filter controls as they are at this
        // postback.
        RadGrid1.Rebind();
    }
}
