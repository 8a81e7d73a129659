/*
 * Lets a signed-in user give an opinion on an internal document, identified by the Id query value,
 * and set their handling status on it. loadDetail fills the read-only labels and hides hlSubmit
 * when the user is not in the document's processing flow. hlSubmit_Click reloads the record, then
 * rewrites four per-status user lists, the user's flow node, the log and the opinion list. It
 * saves everything in one SubmitChanges call. Both buttons end with RedirectPrePage.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;

namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBNoiBo_ChoYKien : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the labels and hlSubmit visibility are
            // set again before a click handler runs.
            loadDetail();
        }

        private void RedirectPrePage()
        {
            var prev = Session["PreviousPage"] as string;
            if (!string.IsNullOrWhiteSpace(prev) && prev.StartsWith("/") && !prev.StartsWith("//"))
            {
                Response.Redirect(prev, false);
                // Redirect with false plus CompleteRequest ends the request without aborting the
                // thread.
                Context.ApplicationInstance.CompleteRequest();
                return;
            }

            Response.Redirect("/Mobile/VBNoiBo/Default.aspx");
            Context.ApplicationInstance.CompleteRequest();
        }

        private void loadDetail()
        {
            var db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            // The ";root;" node is dropped before checking whether the current user belongs to the
            // flow.
            var detail_LuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;");
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            var LVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (LVB != null)
                lblPhanLoai.Text = LVB.TenLoaiVanBan;

            // This is a substring test on the whole NodeID, so user "ab" would match a node
            // ";abc;".
            if (detail_LuongXuLy.Where(o => o.NodeID.Contains(User.Identity.Name)).Count() == 0)
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Bạn không thực hiện được thao tác này vì không có tên trong cây nhân lực";
                hlSubmit.Visible = false;
            }
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            var db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            var detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
            var danhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

            var LuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy);
            // Here NodeID is split on ';' and needs an exact name, so ";abc;" does not match user
            // "ab".
            if (!LuongXuLy.Any(o => o.NodeID != ";root;" && o.NodeID.Split(';').Contains(User.Identity.Name)))
            {
                lblStatus.Visible = true;
                lblStatus.Text = "Bạn không thực hiện được thao tác này vì không có tên trong cây nhân lực";
                hlSubmit.Visible = false;
                return;
            }
            // The node to update is the first whose Title contains the user's HoVaTen from DanhBa.
            var myNode = LuongXuLy.FirstOrDefault(o => o.Title.Contains(danhBa.HoVaTen));

            // The user is removed from all four lists first, so the switch below leaves them only
            // in the list matching the selection. If the selected text matches no case, they are
            // left in none.
            if (detail.DanhSachNguoiDangXuLy != null)
                detail.DanhSachNguoiDangXuLy = RemoveUser(detail.DanhSachNguoiDangXuLy, User.Identity.Name);
            if (detail.DanhSachNguoiChuaXuLy!=null)
                detail.DanhSachNguoiChuaXuLy= RemoveUser(detail.DanhSachNguoiChuaXuLy, User.Identity.Name);
            if (detail.DanhSachNguoiDaXuLy != null)
                detail.DanhSachNguoiDaXuLy = RemoveUser(detail.DanhSachNguoiDaXuLy, User.Identity.Name);
            if (detail.DanhSachNguoiKhongXuLy != null)
                detail.DanhSachNguoiKhongXuLy = RemoveUser(detail.DanhSachNguoiKhongXuLy, User.Identity.Name);
            switch (rcbTrangThaiXuLy.SelectedItem.Text)
            {
                case "Đang xử lý":
                    {
                        myNode.TrangThai = "Đang xử lý ";
                        detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                    }
                    break;
                case "Đã giao xử lý":
                    {
                        // "Đã giao xử lý" still adds the user to DanhSachNguoiDangXuLy, like "Đang
                        // xử lý".
                        myNode.TrangThai = "Đã chuyển xử lý ";
                        detail.DanhSachNguoiDangXuLy = detail.DanhSachNguoiDangXuLy + User.Identity.Name + ";";
                        
                    }
                    break;
                case "Đã xử lý":
                    {
                        detail.DanhSachNguoiDaXuLy = detail.DanhSachNguoiDaXuLy + User.Identity.Name + ";";
                        myNode.TrangThai = "Đã xử lý ";
                    }
                    break;
                case "Để biết":
                    {
                        detail.DanhSachNguoiKhongXuLy = detail.DanhSachNguoiKhongXuLy + User.Identity.Name + ";";
                        myNode.TrangThai = "Không xử lý ";
                    }
                    break;
            }

            // Only a non-empty opinion updates the node's DaChoYKien and timestamp. The log and
            // opinion entries below are added even when the text is empty.
            if (txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
            {
                myNode.DaChoYKien = txtYKienXuLy.Text;
                myNode.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }

            // myNode is an element of LuongXuLy, so its edits are in the list serialized here.
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(LuongXuLy);

            var Logs = XuLy.Convert_NhatKy_toList(detail.vbdLog);
            var log = new clsNhatKy();
            // STT is one past the current count, e.g. three existing entries give "4".
            log.STT = (Logs.Count() + 1).ToString();
            log.ID = System.Guid.NewGuid().ToString();
            log.User = danhBa.HoVaTen;
            log.UserName = danhBa.MaDanhBa;
            log.Time = DateTime.Now;
            log.Title = "Cho ý kiến";
            log.Body = txtYKienXuLy.Text;
            Logs.Add(log);
            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(Logs);

            var ChoYKiens = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
            var ChoYKien = new clsYKienXuLy();
            ChoYKien.STT = (ChoYKiens.Count() + 1).ToString();
            ChoYKien.Id = System.Guid.NewGuid().ToString();
            ChoYKien.User = log.User;
            ChoYKien.UserName = danhBa.MaDanhBa;
            ChoYKien.Time = DateTime.Now;
            ChoYKien.Title = "Cho ý kiến";
            ChoYKien.Body = txtYKienXuLy.Text;
            ChoYKiens.Add(ChoYKien);
            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ChoYKiens);

            db.SubmitChanges();
            RedirectPrePage();

        }

        /// <summary>
        /// The leading ";" lets the first entry match the ";name;" pattern, and Substring(1) drops
        /// it again. E.g. "a;b;c;" with "a" becomes ";a;b;c;", then ";b;c;", then "b;c;".
        /// </summary>
        private static string RemoveUser(string list, string name)
        {
            return (";" + list).Replace(";" + name + ";", ";").Substring(1);
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            // Leaves without saving anything.
            RedirectPrePage();
        }
    }
}
