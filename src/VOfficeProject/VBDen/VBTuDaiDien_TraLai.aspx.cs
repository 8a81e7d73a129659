/*
 * Shows a summary of one incoming document, chosen by the Id query string, and lets the user send
 * it back. hlSubmit_Click sets the record's status, points the next-processing group at the
 * record's creator and appends the entered opinion to both the log XML and the opinion XML before
 * saving. Each method loads the record through its own data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_TraLai : System.Web.UI.Page
    {
        private DataClassesDataContext db;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                loadDetail();
            }
        }
        private void loadDetail()
        {
            // This local context hides the db field. Convert.ToInt32 yields 0 for a missing Id and
            // throws for a non-numeric one, and a missing record leaves detail null so the next
            // line throws.
            DataClassesDataContext db = new DataClassesDataContext();
            User us = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            this.lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
                this.lblTrichYeu.Text = detail.TrichYeu;
            DM_LoaiVanBan lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (lvb != null)
            {
                this.lblPhanLoai.Text = lvb.TenLoaiVanBan;
            }
        }
        /// <summary>
        /// Makes the creator the only next handler and the current user the only viewer.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDen_garlero _detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            _detail.TrangThai = 77;
            _detail.NhomXuLyTiep = ";" + _detail.NguoiTao + ";";
            _detail.DanhSachNguoiXem = User.Identity.Name + ";";
            List<clsNhatKy> vbnhatky = XuLy.Convert_NhatKy_toList(_detail.vbdLog);
            clsNhatKy newitem = new clsNhatKy();
            // Each new entry takes the next number in its own list, so with three log entries the
            // new one is "4".
            newitem.STT = (vbnhatky.Count() + 1).ToString();
            newitem.ID = Guid.NewGuid().ToString();
            newitem.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            newitem.UserName = User.Identity.Name;
            newitem.Time = System.DateTime.Now;
            newitem.Title = "Trả lại văn bản";
            newitem.Body = txtYKienXuLy.Text;
            vbnhatky.Add(newitem);
            _detail.vbdLog = XuLy.Convert_NhatKy_ToXML(vbnhatky);

            //Lưu y kiến
            List<clsYKienXuLy> ykien = XuLy.Convert_YKienXuLy_toList(_detail.YKienXuLy);
            clsYKienXuLy newykien = new clsYKienXuLy();
            newykien.STT = (ykien.Count() + 1).ToString();
            newykien.Id = Guid.NewGuid().ToString();
            // Reuses the display name looked up for the log entry; both entries carry the same
            // title and text.
            newykien.User = newitem.User;
            newykien.UserName = User.Identity.Name;
            newykien.Time = System.DateTime.Now;
            newykien.Title = "Trả lại văn bản";
            newykien.Body = txtYKienXuLy.Text;
            ykien.Add(newykien);
            _detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykien);

            //Save
            db.SubmitChanges();
            // SubmitChanges writes the edits made to the tracked _detail, after which the
            // CloseAndRebind client script is registered.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
