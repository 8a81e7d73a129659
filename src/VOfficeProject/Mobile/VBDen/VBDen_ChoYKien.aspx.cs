/*
 * Lets the signed-in user record an opinion and a processing status on one incoming-document
 * record, chosen by the Id query string. On every load the page shows the record's number, summary
 * and type. It hides the submit button when the user's account name appears in no non-root node of
 * the record's processing flow. Submitting reloads the record, moves the user into the one status
 * list that matches the chosen status, and updates the user's flow node. It then appends to both
 * the activity log and the opinion list, and saves. Submit and close both return to the page
 * stored in session, or to the list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDen_ChoYKien : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            loadDetail();
        }
        /// <summary>
        /// Each redirect passes endResponse false and then calls CompleteRequest, so the rest of
        /// the request is skipped without aborting the thread.
        /// </summary>
        private void RedirectPrePage()
        {
            string backUrl = Session["PreviousPage"] as string;
            // Only a site-relative path is followed, because a value starting with "//" is
            // protocol-relative and could point off the site; any other value falls through to the
            // default list page.
            if (!string.IsNullOrWhiteSpace(backUrl) && backUrl.StartsWith("/") && !backUrl.StartsWith("//"))
            {
                Response.Redirect(backUrl, false);
                this.Context.ApplicationInstance.CompleteRequest();
                return;
            }

            Response.Redirect("/Mobile/VBDen/Default.aspx", false);
            this.Context.ApplicationInstance.CompleteRequest();
        }
        private void loadDetail()
        {
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            // The flow XML is parsed into nodes, and the ";root;" node is dropped so it never
            // counts as the user's own node.
            IEnumerable<clsLuongXuLy> luong = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;");
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            var loai = db.DM_LoaiVanBans.Where(o => o.Id == detail.LoaiVanBanId).FirstOrDefault();
            if (loai != null)
            {
                lblPhanLoai.Text = loai.TenLoaiVanBan;
            }
            // Membership is a substring test on NodeID, so a NodeID of ";abc;" matches the account
            // name "abc".
            if (luong.Where(o => o.NodeID.Contains(User.Identity.Name)).Count() == 0)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Bạn không thực hiện được thao tác này vì không có tên trong cây nhân lực";
                hlSubmit.Visible = false;
            }

        }
        /// <summary>
        /// Rechecks flow membership before any change, so a click from a user outside the flow is
        /// refused whatever the page showed.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var detail = db.VanBanDen_nqts.Where(o => o.Id == Id).FirstOrDefault();
            var user = db.DanhBas.Where(o => o.MaDanhBa == User.Identity.Name).FirstOrDefault();
            var luong = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            if (!luong.Where(o => o.NodeID != ";root;").Any(o => o.NodeID.Contains(User.Identity.Name)))
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Bạn không thực hiện được thao tác này vì không có tên trong cây nhân lực";
                hlSubmit.Visible = false;
                return;
            }
            // The directory record is required because the log and opinion entries below take the
            // user's full name and account from it.
            if (user == null)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Bạn không thực hiện được thao tác này vì không có tên trong cây nhân lực";
                return;
            }
            // The node is found first by the user's full name in Title, then by account name in
            // NodeID; the root node is excluded only in the fallback.
            var curNode = luong.Where(o => o.Title.Contains(user.HoVaTen)).FirstOrDefault()
                ?? luong.Where(o => o.NodeID != ";root;" && o.NodeID.Contains(User.Identity.Name)).FirstOrDefault();
            if (detail.DanhSachNguoiDangXuLy != null)
            {
                // The user's "name;" is removed from all four lists before one is appended,
                // keeping the user in at most one. For example, user "b" with DangXuLy "a;b;"
                // choosing "Đã xử lý" leaves DangXuLy "a;" and adds "b;" to DaXuLy.
                detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy.Replace(User.Identity.Name + ";", "");
            }
            if (detail.DanhSachNguoiChuaXuLy != null)
            {
                detail.DanhSachNguoiChuaXuLy = detail.DanhSachNguoiChuaXuLy.Replace(User.Identity.Name + ";", "");
            }
            if (detail.DanhSachNguoiDaXuLy != null)
            {
                detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy.Replace(User.Identity.Name + ";", "");
            }
            if (detail.DanhSachNguoiKhongXuLy != null)
            {
                detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy.Replace(User.Identity.Name + ";", "");
            }

            // Matches on the item's display text. Any other text leaves the user in no list and
            // the node status unchanged. Appending to a null list yields just "name;".
            string action = rcbTrangThaiXuLy.SelectedItem.Text;
            switch (action)
            {
                case "Đang xử lý":
                    curNode.TrangThai = "Đang xử lý ";
                    detail.DanhSachNguoiDangXuLy += User.Identity.Name + ";";

                    break;
                case "Đã giao xử lý":
                    curNode.TrangThai = "Đã chuyển xử lý ";
                    detail.DanhSachNguoiDangXuLy += User.Identity.Name + ";";

                    break;
                case "Đã xử lý":
                    detail.DanhSachNguoiDaXuLy +=User.Identity.Name + ";";
                    curNode.TrangThai = "Đã xử lý ";


                    break;
                case "Để biết":
                    detail.DanhSachNguoiKhongXuLy +=User.Identity.Name + ";";
                    curNode.TrangThai = "Không xử lý ";
                    break;
                default:
                    break;
            }
            // The opinion and its time go on the node only for non-empty text, but the log and
            // opinion entries below are added even when the text is empty.
            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                curNode.DaChoYKien = txtYKienXuLy.Text;
                curNode.ThoiGianChoYKien =  DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            // The edited nodes are serialized back into the record, since the changes made above
            // live only in the parsed list.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luong);
            var log = XuLy.Convert_NhatKy_toList(detail.vbdLog);
            clsNhatKy k = new clsNhatKy();
            // The sequence number is one more than the existing count, so three entries give "4".
            k.STT = (log.Count() + 1).ToString();
            k.ID = Guid.NewGuid().ToString();
            k.User = user.HoVaTen;
            k.UserName = user.MaDanhBa;
            k.Time = DateTime.Now;
            k.Title = "Cho ý kiến";
            k.Body = txtYKienXuLy.Text;
            log.Add(k);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(log);


            var YKien = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            clsYKienXuLy m = new clsYKienXuLy();
            m.STT = (YKien.Count() + 1).ToString();
            m.Id = Guid.NewGuid().ToString();
            m.User = k.User;
            m.UserName = user.MaDanhBa;
            m.Time = DateTime.Now;
            m.Title = "Cho ý kiến";
            m.Body = txtYKienXuLy.Text;
            YKien.Add(m);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(YKien);

            // All edits to the record are saved in this one call before redirecting.
            db.SubmitChanges();
            RedirectPrePage();
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
    }
}
