/*
 * An ASP.NET page where the signed-in user sets their own handling status on the internal document
 * named by the "Id" query string. On the first request it reads that document, fills the labels
 * and preselects the status dropdown according to which semicolon-delimited name list holds the
 * user's login followed by ";". On submit it moves that login between the lists, rewrites the
 * user's node in the processing-flow XML and appends an entry to the document's log XML. It then
 * saves everything in one call and asks the browser to run CloseAndRebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.VBNoiBo
{
    public partial class CapNhatTrangThaiVB : System.Web.UI.Page
    {
        DataClassesDataContext db = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Loading only on the first request keeps a postback from resetting the dropdown
            // before hlSubmit_Click reads the user's choice.
            if (!IsPostBack)
            {
                loadDetail();
            }
        }

        private void loadDetail()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            List<clsUsers> class_users = new List<clsUsers>();
            var dt = from o in db.DanhBas.Where(o => o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;"))
                     select o;
            foreach (var item in dt)
            {
                clsUsers user = new clsUsers();
                user.UserName = item.MaDanhBa;
                user.TenTaiKhoan = item.HoVaTen;
                var str_chucVu = "-";
                foreach (var str in item.ChucVu.Split(Convert.ToChar(";")))
                {
                    if (str != null & str != "")
                    {
                        string[] mChuVu = (str.Split(Convert.ToChar("#")));
                        str_chucVu = str_chucVu + db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                    }
                }
                str_chucVu = (str_chucVu.Substring(0, (str_chucVu.Length - 1)));
                user.TenTaiKhoan = user.TenTaiKhoan + str_chucVu;
                class_users.Add(user);
            }

            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var luongXuly = (XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy)).Where(o => o.NodeID != ";root;").FirstOrDefault();

            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;

            }
            // If no document type matches LoaiVanBanId, lblPhanLoai keeps whatever text the markup
            // gave it.
            var loaivanban = (db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId));
            if (loaivanban != null)
            {
                lblPhanLoai.Text = loaivanban.TenLoaiVanBan;
            }

            // The checks run in a fixed order: the "Để biết" list wins over the "Đã xử lý" list,
            // and a user in neither is shown as "Đang xử lý".
            if (detail.DanhSachNguoiKhongXuLy != null && detail.DanhSachNguoiKhongXuLy.Contains(User.Identity.Name + ";"))
            {
                rcbTrangThaiXuLy.FindItemByText("Để biết").Selected = true;
            }
            else if (detail.DanhSachNguoiDaXuLy != null && detail.DanhSachNguoiDaXuLy.Contains(User.Identity.Name + ";"))
            {
                rcbTrangThaiXuLy.FindItemByText("Đã xử lý").Selected = true;
            }
            else
            {
                rcbTrangThaiXuLy.FindItemByText("Đang xử lý").Selected = true;
            }
        }
        /// <summary>
        /// Reads the document again from the query-string Id and applies the dropdown choice to
        /// three places: the status name lists, the flow node and the log.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            DataClassesDataContext db = new DataClassesDataContext();

            var Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vanBan_garlero = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);

            // The login leaves the not-yet-handled list whatever status is chosen, so after the
            // first submit the user is never counted there.
            vanBan_garlero.DanhSachNguoiChuaXuLy = (vanBan_garlero.DanhSachNguoiChuaXuLy).Replace(User.Identity.Name + ";", "");
            // Each branch appends the login to the chosen list and strips it from the other two.
            // For example, with DanhSachNguoiDangXuLy "a;b;", user b choosing "Đã xử lý" adds "b;"
            // to DanhSachNguoiDaXuLy and leaves "a;" in DanhSachNguoiDangXuLy. The Length > 1
            // guard skips null or near-empty lists.
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
            {
                vanBan_garlero.DanhSachNguoiDangXuLy = vanBan_garlero.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                if (vanBan_garlero.DanhSachNguoiDaXuLy != null && vanBan_garlero.DanhSachNguoiDaXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiDaXuLy = (vanBan_garlero.DanhSachNguoiDaXuLy).Replace(User.Identity.Name + ";", "");
                }
                if (vanBan_garlero.DanhSachNguoiKhongXuLy != null && vanBan_garlero.DanhSachNguoiKhongXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiKhongXuLy = (vanBan_garlero.DanhSachNguoiKhongXuLy).Replace(User.Identity.Name + ";", "");
                }
            }
            else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                vanBan_garlero.DanhSachNguoiDaXuLy = vanBan_garlero.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
                if (vanBan_garlero.DanhSachNguoiDangXuLy != null && vanBan_garlero.DanhSachNguoiDangXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiDangXuLy = (vanBan_garlero.DanhSachNguoiDangXuLy).Replace(User.Identity.Name + ";", "");
                }
                if (vanBan_garlero.DanhSachNguoiKhongXuLy != null && vanBan_garlero.DanhSachNguoiKhongXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiKhongXuLy = (vanBan_garlero.DanhSachNguoiKhongXuLy).Replace(User.Identity.Name + ";", "");
                }
            }
            else
            {
                // Any other selected text, including "Để biết", puts the user in
                // DanhSachNguoiKhongXuLy.
                vanBan_garlero.DanhSachNguoiKhongXuLy = vanBan_garlero.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                if (vanBan_garlero.DanhSachNguoiDangXuLy != null && vanBan_garlero.DanhSachNguoiDangXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiDangXuLy = (vanBan_garlero.DanhSachNguoiDangXuLy).Replace(User.Identity.Name + ";", "");
                }
                if (vanBan_garlero.DanhSachNguoiDaXuLy != null && vanBan_garlero.DanhSachNguoiDaXuLy.Length > 1)
                {
                    vanBan_garlero.DanhSachNguoiDaXuLy = (vanBan_garlero.DanhSachNguoiDaXuLy).Replace(User.Identity.Name + ";", "");
                }
            }
            var listLXL = XuLy.Convert_LuongXuLy_toList(vanBan_garlero.LuongXuLy);

            // The directory entry for the login supplies the full name used to find the flow node
            // and to sign the log entry.
            var tenNguoiXacNhan = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

            // The flow node is chosen as the first one whose Title contains the user's full name.
            var xacNhan = listLXL.FirstOrDefault(o => o.Title.Contains(tenNguoiXacNhan.HoVaTen)); 
            // Clearing TrangThai first means the "Để biết" branch leaves it empty and changes the
            // node's role to ";db;" instead.
            xacNhan.TrangThai = "";
            if (rcbTrangThaiXuLy.SelectedItem.Text == "Đang xử lý")
            {
                xacNhan.TrangThai = "Đang xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
            }
            else if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
            {
                xacNhan.TrangThai = "Đã xử lý (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
            }
            else
            {
                xacNhan.RoleID = ";db;";
                xacNhan.Roles = "Để biết";
            }
            // The edited node list is written back as XML, because the document stores the flow as
            // a single string.
            vanBan_garlero.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(listLXL);
           
            var vbdLog = XuLy.Convert_NhatKy_toList(vanBan_garlero.vbdLog);

            clsNhatKy nhatKy = new clsNhatKy();
            // STT is the next ordinal as a string. For example, a log that already holds 4 entries
            // gets "5".
            nhatKy.STT = (vbdLog.Count() + 1).ToString();      
            nhatKy.ID = Guid.NewGuid().ToString();
            nhatKy.User = tenNguoiXacNhan.HoVaTen;
            nhatKy.UserName = tenNguoiXacNhan.MaDanhBa;
            nhatKy.Time = DateTime.Now;
            // The title pairs the chosen status with a timestamp in the same dd/MM/yyyy HH:mm:ss
            // format used for the flow node.
            nhatKy.Title = rcbTrangThaiXuLy.SelectedItem.Text + " (" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ")";
            vbdLog.Add(nhatKy);
            vanBan_garlero.vbdLog = XuLy.Convert_NhatKy_ToXML(vbdLog);
            // One SubmitChanges stores the list, flow and log changes together.
            db.SubmitChanges();
            // The client script is registered only after the save returns.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
