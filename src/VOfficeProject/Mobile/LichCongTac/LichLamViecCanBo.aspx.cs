/*
 * Builds a mobile list of "CanBo" schedule entries from yesterday onward for the users of the
 * department chosen in rcbPhongBan. On the first request Page_Load fills the dropdown with
 * "Id#Name;" values and preselects the user's own PhongBan. It then reads the "allowViewLLVPhong"
 * setting to decide whether the user may switch departments. If that setting is missing it is
 * created and the page redirects to itself before binding. bindLichDetailLst uses the selected
 * value as a substring filter on DanhBas.PhongBan, so the value format must match how PhongBan is
 * stored. Changing the selection rebinds the list with the same date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;
namespace VOfficeProject.Mobile.LichCongTac
{
    public class LichLamViecCanBo : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected DropDownList rcbPhongBan;
        protected ListView lvItems;
        public string LichDetailList = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                List<clsPhongBanLst> lstData = new List<clsPhongBanLst>();
                var itemDatas = db.DM_PhongBans.OrderBy(o => o.ThuTu);
                foreach (var item in itemDatas)
                {
                    clsPhongBanLst oData = new clsPhongBanLst();
                    oData.Id = item.Id;
                    oData.TenPhongBan = item.TenPhongBan;
                    oData.ThuTu = item.ThuTu;
                    // Value format "Id#TenPhongBan;", so Id 4 with name X gives "4#X;"; this exact
                    // text is what bindLichDetailLst searches for inside PhongBan.
                    oData.FullName = item.Id + "#" + item.TenPhongBan + ";";
                    lstData.Add(oData);
                }
                rcbPhongBan.DataSource = lstData;
                rcbPhongBan.DataValueField = "FullName";
                rcbPhongBan.DataTextField = "TenPhongBan";
                rcbPhongBan.DataBind();

                // The directory entry is found by matching MaDanhBa to the login name.
                var oDanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name);
                string selectedPhong = oDanhBa != null ? oDanhBa.PhongBan : null;
                // The fallback is used when there is no directory entry or its PhongBan has no
                // '#'.
                if (selectedPhong == null || !selectedPhong.Contains("#"))
                {
                    selectedPhong = "Văn phòng";
                }
                // FindByValue needs an exact match with a whole FullName value; otherwise the
                // dropdown keeps its default first item.
                if (rcbPhongBan.Items.FindByValue(selectedPhong) != null)
                {
                    rcbPhongBan.Items.FindByValue(selectedPhong).Selected = true;
                }
                               // The setting holds the user names allowed to pick other
                               // departments.
                               ManualSetting oMau = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("allowViewLLVPhong"));
                if (oMau == null)
                {
                    ManualSetting oMauNew = new ManualSetting();
                    // The new setting's Id is one past the current highest Id.
                    oMauNew.Id = db.ManualSettings.Max(o=>o.Id) + 1;
                    oMauNew.Ma = "allowViewLLVPhong";
                    oMauNew.Ten = "Danh sách tài khoản xem được lịch làm việc các phòng khác";
                    oMauNew.GiaTri = "user01;user02;"; oMauNew.ThuTu = 99; oMauNew.TrangThai = true;
                    db.ManualSettings.InsertOnSubmit(oMauNew);
                    db.SubmitChanges();

                    // The redirect ends this response, so nothing is bound now; the reloaded page
                    // finds the setting and takes the else branch.
                    Response.Redirect("/Mobile/LichCongTac/LichLamViecCanBo.aspx");
                }
                else
                {
                    // GiaTri is a list of names, each ending in ';'. A ';' is prepended so the
                    // first name also matches: "a;b;" becomes ";a;b;", which contains ";a;". Users
                    // not listed get a disabled dropdown and stay on the preselected department.
                    if (!(";" + oMau.GiaTri).Contains(";" + this.User.Identity.Name + ";"))
                    {
                        rcbPhongBan.Enabled = false;
                    }
                }

                DateTime ngayDangKy = DateTime.Now.Date.AddDays(-1);

                bindLichDetailLst(ngayDangKy);
            }
        }
        #region "Function"
        private string convertThu(string dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case "Monday":
                    dayOfWeek = "Thứ 2";
                    break;

                case "Tuesday":
                    dayOfWeek = "Thứ 3";

                    break;

                case "Wednesday":
                    dayOfWeek = "Thứ 4";

                    break;

                case "Thursday":
                    dayOfWeek = "Thứ 5";

                    break;

                case "Friday":
                    dayOfWeek = "Thứ 6";

                    break;

                case "Saturday":
                    dayOfWeek = "Thứ 7";

                    break;

                case "Sunday":
                    dayOfWeek = "Chủ nhật";

                    break;
            }
            return dayOfWeek;
        }
        /// <summary>
        /// Like the leaders' list, but entries are limited to ChucVu "CanBo" and users are limited
        /// to those whose PhongBan contains the selected dropdown value.
        /// </summary>
        private void bindLichDetailLst(DateTime ngay)
        {
            var lichcongtac = from o in db.LichCongTacs
                              where o.Ngay >= ngay && o.ChucVu.Equals("CanBo")
                              select o;
            string thamDu = rcbPhongBan.SelectedValue;
            List<clsUsers> lstUser = new List<clsUsers>();
            var userinfo = from o in db.DanhBas
                           where o.PhongBan.Contains(thamDu)
                           orderby o.ThuTu
                           select o;
            var LShucvu = db.DM_ChucVus;
            foreach (var item in userinfo)
            {
                clsUsers oUser = new clsUsers();
                oUser.UserName = item.MaDanhBa;
                oUser.TenTaiKhoan = item.HoVaTen;
                oUser.ThuTu = item.ThuTu;


                if (item.ChucVu != null)
                {
                    string chucvu = "";
                    foreach (var itemchucvu in item.ChucVu.Split(';'))
                    {
                        if (itemchucvu != null && itemchucvu != "")
                        {
                            string[] mChuVu = itemchucvu.Split('#');

                            // Each ';'-separated ChucVu entry's numeric part before '#' is looked
                            // up in DM_ChucVus, and its MaChucVu is collected; the codes are then
                            // joined as "-A,B" onto the display name.
                            chucvu += LShucvu.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(mChuVu[0]))).MaChucVu + ",";
                        }
                    }
                    if (chucvu.Length > 0)
                        chucvu = "-" + chucvu.Substring(0, chucvu.Length - 1);
                    oUser.ChucVu = chucvu;
                    oUser.TenTaiKhoan += oUser.ChucVu;
                }

                lstUser.Add(oUser);
            }

            List<clsLichRow> lstRow = new List<clsLichRow>();
            // Gives each bound row a distinct "collapse" id, numbered in enumeration order.
            int i = 0;
            foreach (var item in lichcongtac)
            {
                // Entries are matched to users through TenLanhDao here too. Entries are dropped
                // when that name is missing, belongs to no user of the selected department, or
                // lacks a date or ChiTiet.
                if (item.TenLanhDao != null)
                {

                    var user = lstUser.FirstOrDefault(o => o.UserName.Equals(item.TenLanhDao));
                    if (user != null)
                    {

                        if (item.Ngay.HasValue && item.ChiTiet != null)
                        {
                            clsLichRow OLich = new clsLichRow("collapse" + (++i).ToString(), item.Ngay.Value.Date, user.UserName, buildNgayText(item.Ngay), user.ThuTu, user.TenTaiKhoan, ConvertLichDetailToHtml(item.ChiTiet));
                            lstRow.Add(OLich);
                        }

                    }
                }
            }
            // Sorted by date, then by the user's ThuTu within a day.
            lvItems.DataSource = lstRow.OrderBy(o => o.Ngay).ThenBy(o => o.ThuTu);
            lvItems.DataBind();
            LichDetailList += "</ul></div></div></div>";
        }
        /// <summary>
        /// Weekday label followed by " ngày " and the date as day/month/year without leading zeros;
        /// null gives an empty string.
        /// </summary>
        private string buildNgayText(DateTime? ngay)
        {
            string text = "";
            if (ngay.HasValue)
            {
                text = convertThu(ngay.Value.DayOfWeek.ToString());
                text += " ngày " + ngay.Value.ToString("d/M/yyyy");
            }
            return text;
        }
        private string ConvertLichDetailToHtml(string ChiTietLich)
        {
            List<clsLichLamViecDetail> lstLich = XuLy.Convert_LichLamViecDetail_toList(ChiTietLich);
            string htmlLich = "";
            // Sorted by hour only. The time is written without padding (8 and 5 give "8:5"), and
            // every text field is HTML-encoded.
            foreach (var itemLich in lstLich.OrderBy(o => o.Gio))
            {
                htmlLich += "<tr><th width=\"100px\">Thời gian:</th><th>" + itemLich.Gio.ToString() + ":" + itemLich.Phut.ToString() + "</th></tr>" +
                           "<tr><td>Nội dung: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.TieuDe) + "</span></td></tr>" +
                           "<tr><td>Địa điểm: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.DiaDiem) + "</span></td></tr>" +
                            "<tr><td>Chuẩn bị: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.ChuanBi) + "</span></td></tr>" +
                            "<tr><td>Thành phần: </td><td><span class=\"tag tag-warning\">" + HttpUtility.HtmlEncode(itemLich.ThamDu) + "</span></td></tr>"
                            ;
            }
            return htmlLich;


        }
        #endregion
        /// <summary>
        /// Reloads from yesterday using the newly selected department value.
        /// </summary>
        protected void rcbPhongBan_SelectedIndexChanged1(object sender, EventArgs e) {
             DateTime ngayDangKy = DateTime.Now.Date.AddDays(-1);

                bindLichDetailLst(ngayDangKy);
            bindLichDetailLst(ngayDangKy);
        }

    }
}
