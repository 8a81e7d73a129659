/*
 * Shows a mobile list of meeting room bookings. On every request, postbacks included, Page_Load
 * maps the user's group names to keys, stores them in Session and hides "footer" elements for
 * "donvi" users. It then binds the list and puts the lowercased user name in hhUsername.
 * bindListView joins each booking to its booker's directory entry and, when there is one, its
 * room, then turns the rows into clsLichPhongHop items for lvItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace VOfficeProject.Mobile.QuanLyNghiepVu
{
    public partial class LichPhongHop : System.Web.UI.Page
    {
        /// <summary>
        /// Created in Page_Load on every request and used by bindListView.
        /// </summary>
        private DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            clsSession clsSession = new clsSession();
            var lstGroup = clsSession.getGroupsByUserName(this.Page.User.Identity.Name);
            // This mapping covers fewer group names than the directory page: "Văn thư đến", "Văn
            // thư đi", "PCVP" and "TB" add no key here.
            List<string> lstkey = new List<string>();
            foreach (Group item in lstGroup)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        lstkey.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        lstkey.Add("donvi");
                        break;
                    case "Văn thư":
                        lstkey.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        lstkey.Add("tonghop");
                        break;
                    case "CVP":
                        lstkey.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        lstkey.Add("lanhdao");
                        break;
                    case "LDP":
                    case "Phó trưởng phòng":
                        lstkey.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            // The key list is stored under "Quyen" followed by the "_PageID" view-state value,
            // which is just "Quyen" when that value is null. It is overwritten on every request.
            Session["Quyen" + ViewState["_PageID"]] = lstkey;
            if (lstkey.Where(o => o == "donvi").Count() > 0)
            {
                FindControls(this.Page.Controls, "footer").ToList().ForEach(p => { p.Visible = false; });
            }
            // This also runs on postbacks, so a search click binds the list twice: here and again
            // in btnSearch_Click.
            this.bindListView();
            // Puts the lowercased login name in a hidden field on the page.
            hhUsername.Value = this.User.Identity.Name.ToLower();
        }
        private IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                var htmlControl = control as HtmlGenericControl;
                if (htmlControl != null)
                {
                    // Matches only the server ID, unlike the directory page's search, which falls
                    // back to the "id" attribute.
                    var nameVar = htmlControl.ID;
                    if (nameVar != null && nameVar.Equals(className))
                    {
                        yield return htmlControl;
                    }
                }

                if (control.HasControls())
                {
                    foreach (var innerControl in FindControls(control.Controls, className))
                    {
                        yield return innerControl;
                    }
                }
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }

        // The first 20 room bookings, newest first, with the booker's name and the room, filtered
        // by the search text (as LichXeCongTac lists the car bookings).
        private void bindListView()
        {
            string searchS = txtSearchKey.Text != null && txtSearchKey.Text.Length > 0 ? txtSearchKey.Text : null;
            // The inner join on DanhBas drops bookings whose NguoiDatPhong has no directory entry.
            // The group join with DefaultIfEmpty keeps bookings without a room and leaves
            // TenPhongHop null.
            var raw = (from dph in db.DatPhongHops
                       join ndp in db.DanhBas on dph.NguoiDatPhong equals ndp.MaDanhBa
                       join ph in db.DM_PhongHops on dph.PhongHopId equals ph.Id into phs
                       from ph in phs.DefaultIfEmpty()
                       where searchS == null || dph.Ten.Contains(searchS) || dph.NguoiChuTri.Contains(searchS)
                             || dph.ThanhPhanThamGiaText.Contains(searchS) || ph.TenPhongHop.Contains(searchS)
                       orderby dph.TuNgay descending
                       select new { dph.Id, dph.TrangThai, dph.Ten, dph.TuNgay, dph.DenNgay, dph.ThanhPhanThamGiaText, dph.PhongDonViChuanBi, dph.DanhSachNguoiXem, ph.TenPhongHop, ndp.HoVaTen }).Take(20);
            List<clsLichPhongHop> lst = new List<clsLichPhongHop>();
            foreach (var item in raw)
            {
                clsLichPhongHop o = new clsLichPhongHop();
                o.Id = item.Id;
                // Convert.ToInt32 turns a null status into 0. Values 2 and 1 get their own labels,
                // and every other value, including 0, gets the third.
                o.TrangThai = Convert.ToInt32(item.TrangThai);
                o.TrangThaiText = o.TrangThai == 2 ? "Đã duyệt" : o.TrangThai == 1 ? "Không duyệt" : "Chưa duyệt";
                o.Ten = item.Ten;
                o.TuNgay = item.TuNgay;
                o.DenNgay = item.DenNgay;
                // Start and end times in 24-hour "HH:mm" form, or empty when the date is missing.
                o.TuLuc = item.TuNgay == null ? "" : item.TuNgay.Value.ToString("HH:mm");
                o.DenLuc = item.DenNgay == null ? "" : item.DenNgay.Value.ToString("HH:mm");
                o.PhongHop = item.TenPhongHop;
                o.NguoiDatPhong = item.HoVaTen;
                o.ThamGia = item.ThanhPhanThamGiaText;
                o.ChuanBi = item.PhongDonViChuanBi;
                o.DanhSachNguoiXem = item.DanhSachNguoiXem;
                lst.Add(o);
            }
            lvItems.DataSource = lst;
            lvItems.DataBind();
        }
    }
}
