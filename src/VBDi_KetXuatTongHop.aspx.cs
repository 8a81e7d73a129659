/*
 * Builds a consolidated report of outgoing documents in a Web Forms page. Page_Load creates a new
 * data context on every request and fills the filter lists only on the first load. The search
 * button calls bindReport. bindReport reads the filters and decides from the user's group names
 * whether they see every record or only their own. It then queries outgoing documents joined to
 * their types, copies each result into a row of a typed DataTable, and passes that table and a
 * date range to an RDLC local report. loadData uses the db field, so Page_Load must set it first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using Telerik.Web.UI;
using VOfficeProject;

public partial class VBDi_KetXuatTongHop : Page
{
    /// <summary>
    /// Set again in Page_Load on every request; loadData reads it and has no other source.
    /// </summary>
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Pressing Enter anywhere in the form fires the search button.
        Form.DefaultButton = btnSearch.UniqueID;
        db = new DataClassesDataContext();
        // The lists are bound only on the first load, so a postback does not rebind the lists the
        // user is choosing from.
        if (!IsPostBack)
        {
            loadData();
        }
    }


    /// <summary>
    /// Rebuilds the whole report from whatever the filter controls hold at click time.
    /// </summary>
    protected void btnSearch_Click1(object sender, EventArgs e)
    {
        bindReport();
    }
    private void loadData()
    {
        // Lists only types whose KieuLoaiVBValue equals the outgoing-document literal, ordered by
        // ThuTu.
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataBind();
        // Value "0" means no type filter; bindReport checks for it.
        rcbLoaiVanBan.Items.Insert(0, new RadComboBoxItem("Chọn loại văn bản", "0"));
        //load  người ký
        List<clsUsers> lstUser = new List<clsUsers>();
        // Contacts are selected by a substring match of the given department token in their
        // PhongBan text.
        var userAdmins = db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"));
        var chucVuTable = db.DM_ChucVus;
        foreach (var user in userAdmins)
        {
            clsUsers model = new clsUsers();
            model.UserName = user.MaDanhBa;
            model.TenTaiKhoan = user.HoVaTen;
            string chucvu = "-";
            // ChucVu holds entries of the form "id#..." separated by ';'. The id before '#' must
            // parse as an integer and is looked up in DM_ChucVus. For ids 3 and 5 with codes A and
            // B, the string grows from "-" to "-A,B,".
            foreach (string str in user.ChucVu.Split(';'))
            {
                if (str != null && str != "")
                {
                    var mChuVu = str.Split('#');
                    chucvu += chucVuTable
                        .FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0]))
                        .MaChucVu + ",";
                }
            }
            // Drops the trailing comma, giving "-A,B". A user with no positions has only "-",
            // which becomes an empty string.
            chucvu = chucvu.Substring(0, chucvu.Length - 1);
            model.TenTaiKhoan += chucvu;
            lstUser.Add(model);
        }
        //end load người ký

        //load  phòng xử lý
        rcbPhongXuLy.DataSource = db.DM_PhongBans;
        rcbPhongXuLy.DataTextField = "TenPhongBan";
        // The department name itself is the value, because bindReport compares the selected name
        // by substring against DonViSoanThao.
        rcbPhongXuLy.DataValueField = "TenPhongBan";
        rcbPhongXuLy.DataBind();
        rcbPhongXuLy.Items.Insert(0, new RadComboBoxItem("Chọn phòng ban", "0"));
        //end load

        XuLy.bindYear(rcbYear);
    }

    private void bindReport()
    {
        // The first table of the typed dataset supplies the columns (STT, SoVB, NgayBanHanh and so
        // on) that the rows below fill.
        DataTable dt = new DataSetVanBanDi().Tables[0];
        var dbLuuTru = new DataClassesDataContext();
        string searchS = null;
        if (txtTrichYeu.Text != null && txtTrichYeu.Text.Length > 0)
        {
            searchS = txtTrichYeu.Text;
        }

        // Maps the user's group names to role keys; "Phó trưởng phòng" and "LDP" both map to
        // truongphong.
        List<Group> lstGroup = new clsSession().getGroupsByUserName(Page.User.Identity.Name);
        List<string> lst = new List<string>();
        foreach (Group gr in lstGroup)
        {
            switch (gr.Name)
            {
                case "Chuyên viên":
                    lst.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    lst.Add("donvi");
                    break;
                case "Văn thư":
                    lst.Add("vanthu");
                    break;
                case "Tổng hợp":
                    lst.Add("tonghop");
                    break;
                case "CVP":
                    lst.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    lst.Add("lanhdao");
                    break;
                case "Phó trưởng phòng":
                case "LDP":
                    lst.Add("truongphong");
                    break;
            }
        }
        bool viewAll = false;
        // Only the vanthu and lanhdao keys affect results below: either one lifts the per-user
        // visibility restriction.
        if (lst.Where(o => o == "vanthu" || o == "lanhdao").Count() > 0)
        {
            viewAll = true;
        }
        clsExportFilterVBDen eFilter = new clsExportFilterVBDen();
        // The "Tất cả" item sets Year to 0, meaning no year filter; any other item's text is
        // parsed as the year.
        if (rcbYear.SelectedItem.Text == "Tất cả")
        {
            eFilter.Year = 0;
        }
        else
            eFilter.Year = Convert.ToInt32(rcbYear.SelectedItem.Text);
        string SoVBDi = "";
        // Matched as a substring of the number's string form, so "12" also finds 112 and 120.
        if (txtSoVanBanDen.Text != null && txtSoVanBanDen.Text != "")
        {
            try
            {
                SoVBDi = txtSoVanBanDen.Text;
            }
            catch (Exception)
            {
                txtSoVanBanDen.Text = "";
            }
        }
        string NguoiKy = "";
        // Unlike the other text filters, the signer must equal the NguoiKy column exactly.
        if (txtNguoiKy.Text != null && txtNguoiKy.Text != "")
        {
            eFilter.NguoiKy = txtNguoiKy.Text;
            NguoiKy = txtNguoiKy.Text;
        }

        String phongbanhanh = "";
        // "0" is the placeholder item; the selected department's text is then matched by Contains
        // against DonViSoanThao.
        if (rcbPhongXuLy.SelectedValue != null && rcbPhongXuLy.SelectedValue != "0")
        {
            eFilter.PhongXuLy = rcbPhongXuLy.SelectedValue;
            phongbanhanh = rcbPhongXuLy.SelectedItem.Text;

        }

        int TrangThai = 0;


        // A status of 0 means no status filter.
        if (rcbThongKeTheo.SelectedValue != null && rcbThongKeTheo.SelectedValue != "0")
        {
            TrangThai = eFilter.TrangThai = Convert.ToInt16(rcbThongKeTheo.SelectedValue);
        }
        int loaivb = 0;
        if (rcbLoaiVanBan.SelectedValue != null && rcbLoaiVanBan.SelectedValue != "0")
        {
            loaivb = eFilter.LoaiVB = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        }
        if (rdpTuNgay.SelectedDate.HasValue)
            eFilter.TuNgay = rdpTuNgay.SelectedDate;
        if (rdpDenNgay.SelectedDate.HasValue)
            eFilter.DenNgay = rdpDenNgay.SelectedDate;

        // văn bản trả lời công văn
        string searchSTraLai = null;
        // The reply filter is a two-step search. First, the first visible incoming document whose
        // number, SoGhiSo or TrichYeu contains this text is found. Its Id plus ';' (for example
        // "57;") then becomes the token searched for in TraLoiCongVan.
        if (txtTraLoiCongVan.Text != null && txtTraLoiCongVan.Text.Length > 0)
        {
            searchSTraLai = txtTraLoiCongVan.Text;
        }

        string tralaiS = "";
        var vbden = dbLuuTru.VanBanDen_nqts.FirstOrDefault(vbd => vbd.TrangThaiHienThi == 1 && (searchSTraLai != null && (vbd.SoVanBanDen.ToString().Contains(searchSTraLai) || vbd.SoGhiSo.Contains(searchSTraLai) || vbd.TrichYeu.Contains(searchSTraLai)))); ;
        // If the reply text was given but no incoming document matched, tralaiS stays empty and
        // the query below returns nothing.
        if (vbden != null)
        {
            tralaiS = vbden.Id + ";";
        }

        // The inner join drops documents whose LoaiVanBanId has no type row. Each filter has the
        // form "unset value || condition", so filters left empty drop out. Without viewAll, the
        // user must be the creator or appear in one of the four ';'-terminated name lists.
        // StartsWith(name + ";") finds the first entry; Contains(";" + name + ";") finds later
        // ones. The reply token likewise matches at the start or after a ';'.
        var vanbanLuuTru = dbLuuTru.VanBanDi_nqts.Join(dbLuuTru.DM_LoaiVanBans,
                    vbd => vbd.LoaiVanBanId,
                    lvb => lvb.Id,
                    (vbd, lvb) => new { vbd, lvb })
                    .Where(h => h.vbd.TrangThaiHienThi == 1 &&
                    (eFilter.Year == 0 || h.vbd.Nam == eFilter.Year) &&
                    (SoVBDi == "" || h.vbd.SoVanBanDi.ToString().Contains(SoVBDi)) &&
                    (NguoiKy == "" || h.vbd.NguoiKy.Equals(NguoiKy)) &&
                    (TrangThai == 0 || h.vbd.TrangThai == TrangThai) &&
                    (loaivb == 0 || h.vbd.LoaiVanBanId == loaivb) &&
                    (phongbanhanh == "" || h.vbd.DonViSoanThao.Contains(phongbanhanh)) &&
                    (rdpTuNgay.SelectedDate == null || h.vbd.NgayVanBan >= rdpTuNgay.SelectedDate) &&
                     (rdpDenNgay.SelectedDate == null || h.vbd.NgayVanBan <= rdpDenNgay.SelectedDate) &&
                    (viewAll == true ||
                       h.vbd.NguoiTao == User.Identity.Name ||
                        h.vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiDangXuLy.StartsWith(User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiDangXuLy.Contains(";" + User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiKhongXuLy.StartsWith(User.Identity.Name + ";") ||
                        h.vbd.DanhSachNguoiKhongXuLy.Contains(";" + User.Identity.Name + ";")
                    )
&&
                    (searchS == null || searchS != null &&
                    (h.vbd.TrichYeu.Contains(searchS) ||
                    h.vbd.TrichYeuKhongDau.Contains(searchS))
                    )
&&
                    (searchSTraLai == null || tralaiS != "" && (h.vbd.TraLoiCongVan.StartsWith(tralaiS) || h.vbd.TraLoiCongVan.Contains(";" + tralaiS)))

          )
                    .OrderBy(h => h.vbd.SoVanBanDi)
                    .Select(h => new
                    {
                        h.vbd.Id,
                        h.vbd.TheLoaiId,
                        h.vbd.DanhSachNguoiXem,
                        h.vbd.VanBanDanhDau,
                        h.vbd.SoVanBanDi,
                        h.vbd.SoGhiSo,
                        h.vbd.DonViSoanThao,
                        h.vbd.NgayChuyen,
                        h.vbd.NgayVanBan,
                        h.vbd.TrichYeu,
                        h.vbd.NguoiChuTri,
                        h.vbd.TrangThai,
                        h.vbd.LoaiVanBanId,
                        h.vbd.KyNhan,
                        h.vbd.DonViNhanHoSo,
                        h.vbd.ToList,
                        h.lvb.TenLoaiVanBan
                    });
        List<clsVBDi> lstVanBan = new List<clsVBDi>();
        // Enumerating here runs the query; results arrive ordered by SoVanBanDi.
        foreach (var item in vanbanLuuTru)
        {
            clsVBDi model = new clsVBDi();
            model.Id = Convert.ToInt32(item.Id);
            model.TheLoaiID = item.TheLoaiId;
            model.SoVBDi = item.SoVanBanDi;
            model.SoVanBanGoc = item.SoGhiSo;
            model.NoiBanHanh = item.DonViSoanThao;
            model.NgayKhoiThao = item.NgayChuyen;
            model.TrichYeu = item.TrichYeu;
            // The signer shown comes from KyNhan, not from the NguoiKy column used in the filter.
            model.NguoiKy = item.KyNhan;
            model.NgayVanBan = item.NgayVanBan;
            model.TrangThai = item.TrangThai.ToString();
            model.Phong = item.DonViSoanThao;
            model.LoaiVanBanID = item.LoaiVanBanId;



            //XuLy noi nhan
            if (item.ToList != null)
            {
                // ToList holds a JSON array of To entries, and each OrganName is appended with ";
                // ". DonViNhanHoSo follows, so organisations A and B plus "C" give "A; B; C". This
                // text goes to the NoiNhan column.
                List<EdXML102.Header.To> lstTo = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(item.ToList);
                foreach (var to in lstTo)
                {
                    model.LoaiVanBan += to.OrganName + "; ";

                }
            }
            model.LoaiVanBan += item.DonViNhanHoSo;
            model.NguoiChuTri = item.NguoiChuTri;

            lstVanBan.Add(model);
        }
        // Row numbers start at 1 and follow the query order.
        int i = 1;
        foreach (clsVBDi item in lstVanBan)
        {
            DataRow row = dt.NewRow();
            row["STT"] = (i++).ToString();
            row["SoVB"] = item.SoVanBanGoc;
            // A missing date gives an empty cell; otherwise the date is written as dd/MM/yyyy.
            if (item.NgayVanBan != null)
                row["NgayBanHanh"] = item.NgayVanBan.Value.ToString("dd/MM/yyyy");
            else
                row["NgayBanHanh"] = "";
            row["NguoiKy"] = item.NguoiKy;
            row["TrichYeu"] = item.TrichYeu;
            row["PhongDuThao"] = item.Phong;
            row["NoiNhan"] = item.LoaiVanBan;
            dt.Rows.Add(row);
        }
        // Resetting before setting the path and sources keeps a report from a previous postback
        // from carrying over. The name "DataSet1" must match the dataset name inside the RDLC
        // file.
        rpvMain.Reset();
        rpvMain.LocalReport.ReportPath = "VBDi/rptTongHopVBdi.rdlc";
        rpvMain.LocalReport.DataSources.Clear();
        ReportDataSource rpSource = new Microsoft.Reporting.WebForms.ReportDataSource();
        rpSource.Name = "DataSet1";
        rpSource.Value = dt;
        rpvMain.LocalReport.DataSources.Add(rpSource);
        List<Microsoft.Reporting.WebForms.ReportParameter> ReportParameter = new List<Microsoft.Reporting.WebForms.ReportParameter>();
        string TuNgay;
        string DenNgay;
        // These parameters only label the period, since filtering already happened in the query. A
        // missing start becomes "1/1/1990" and a missing end becomes today.
        if (eFilter.TuNgay != null)
            TuNgay = eFilter.TuNgay.Value.ToString("dd/MM/yyyy");
        else
            TuNgay = "1/1/1990";
        if (eFilter.DenNgay != null)
            DenNgay = eFilter.DenNgay.Value.ToString("dd/MM/yyyy");
        else
            DenNgay = DateTime.Now.Date.ToString("dd/MM/yyyy");

        // With no dates but a year chosen, the label covers the whole year; 2023 gives 01/01/2023
        // to 31/12/2023.
        if (eFilter.TuNgay == null && eFilter.DenNgay == null && eFilter.Year != 0)
        {
            TuNgay = new DateTime(eFilter.Year, 1, 1).ToString("dd/MM/yyyy");
            DenNgay = (new DateTime(eFilter.Year + 1, 1, 1).AddDays(-1)).ToString("dd/MM/yyyy");
        }
        // The third argument marks the parameter as not visible in the viewer's parameter area.
        ReportParameter.Add(new Microsoft.Reporting.WebForms.ReportParameter("TuNgay", TuNgay, false));
        ReportParameter.Add(new Microsoft.Reporting.WebForms.ReportParameter("DenNgay", DenNgay, false));
        rpvMain.LocalReport.SetParameters(ReportParameter);
        rpvMain.DataBind();


    }
}
