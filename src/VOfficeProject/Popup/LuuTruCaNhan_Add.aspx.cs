/*
 * Lets the signed-in user file one incoming or outgoing document into a personal category. On
 * first load, the "Loai" query value picks which document table to read by the "Id" query value,
 * and fills the number, summary and type labels. On submit, the typed category name is matched to
 * the user's own category row, or a new row is created with the next Id. A link row for the
 * document, category and user is then added unless it already exists, and CloseAndRebind is
 * registered to run in the browser. A static web method supplies the category autocomplete, and
 * each request builds its own data context in Page_Load, which the handlers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web.Services;

namespace VOfficeProject.Popup
{
    public partial class LuuTruCaNhan_Add : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request, postbacks included, so hlSubmit_Click and
        /// both save methods can rely on it.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Only the exact values "VBDen" and "VBDi" load anything; any other value, or
                // none, leaves the labels empty.
                if (Request.QueryString["Loai"] != null && Request.QueryString["Loai"].Length > 0 && Request.QueryString["Loai"] == "VBDen")
                {
                    loadDetailVBDen();
                }
                else if (Request.QueryString["Loai"] != null && Request.QueryString["Loai"].Length > 0 && Request.QueryString["Loai"] == "VBDi")
                {
                    loadDetailVBDi();
                }
            }
        }
        private void loadDetailVBDen()
        {
            var lstVBNoiBo = new List<clsUsers>();
            // Convert.ToInt32 turns a missing Id into 0, but a non-numeric Id throws here, outside
            // any try block.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // When no document matches, the status message is shown and the remaining labels stay
            // blank.
            if (detail == null) { lblStatus.Text = "Lỗi không tìm thấy văn bản"; lblStatus.Visible = true; return; }
            lblSoVanBanGoc.Text = detail.SoGhiSo;
            if (detail.TrichYeu != null)
            {
                lblTrichYeu.Text = detail.TrichYeu;
            }
            // The type label stays empty when LoaiVanBanId matches no type row.
            DM_LoaiVanBan objLoaiVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (objLoaiVB != null)
            {
                lblPhanLoai.Text = objLoaiVB.TenLoaiVanBan;
            }
        }
        private void loadDetailVBDi()
        {
            // A missing document is handled by the catch here: detail comes back null, reading
            // SoGhiSo throws, and the same status message is shown. A non-numeric Id ends up in
            // the same handler.
            try
            {
                var lstVBNoiBo = new List<clsUsers>();
                int Id = Convert.ToInt32(Request.QueryString["Id"]);

                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                lblSoVanBanGoc.Text = detail.SoGhiSo;
                if (detail.TrichYeu != null)
                {
                    lblTrichYeu.Text = detail.TrichYeu;
                }
                DM_LoaiVanBan objLoaiVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
                if (objLoaiVB != null)
                {
                    lblPhanLoai.Text = objLoaiVB.TenLoaiVanBan;
                }
            }
            catch (Exception)
            {
                lblStatus.Text = "Lỗi không tìm thấy văn bản";
                lblStatus.Visible = true;
                return;
            }
        }
        /// <summary>
        /// Returns at most 10 categories that belong to the current user and whose name contains
        /// the typed text; each item's Value holds the category Id as a string.
        /// </summary>
        [WebMethod]
        public static AutoCompleteBoxData GetLinhVucCaNhan(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> Items = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData res = new AutoCompleteBoxData();

            DataClassesDataContext dt = new DataClassesDataContext();
            Items = new List<AutoCompleteBoxItemData>();
            string UserName = HttpContext.Current.User.Identity.Name;

            foreach (var item in dt.DM_LinhVucCaNhans.Where(o => o.Ten.Contains(context.Text) && o.MaDanhBa.Equals(UserName)).Take(10))
            {
                AutoCompleteBoxItemData rcbi = new AutoCompleteBoxItemData();
                rcbi.Text = item.Ten;
                rcbi.Value = item.Id.ToString();
                Items.Add(rcbi);
            }
            res.Items = Items.ToArray();
            return res;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // An empty category name stops the submit before anything is written.
            if (racLinhVuc.Text.Length < 1)
            {
                lblStatus.Text = "Chưa nhập lĩnh vực";
                lblStatus.Visible = true;
                return;
            }
            // The value 1 is kept only when the table is empty. Otherwise the new Id is the
            // highest Id across all users plus one, so a largest Id of 7 gives 8.
            int IdLinhVucCaNhan = 1;
            // The category is the user's own of that name (another user's of the same name is not his).
            DM_LinhVucCaNhan itemLinhVuc = db.DM_LinhVucCaNhans.FirstOrDefault(o => o.Ten == racLinhVuc.Text && o.MaDanhBa == User.Identity.Name);
            if (itemLinhVuc == null)
            {
                if (db.DM_LinhVucCaNhans.Count() > 0)
                    IdLinhVucCaNhan = db.DM_LinhVucCaNhans.Max(o => o.Id) + 1;
                //luu them linh vuc ca nhan moi
                DM_LinhVucCaNhan objLVCN = new DM_LinhVucCaNhan();
                objLVCN.Id = IdLinhVucCaNhan;
                objLVCN.Ten = racLinhVuc.Text;
                objLVCN.MaDanhBa = User.Identity.Name;
                db.DM_LinhVucCaNhans.InsertOnSubmit(objLVCN);
                // Submitted at once so that the existence check in the save methods finds the new
                // category.
                db.SubmitChanges();
            }
            else
            {//linh vuc da ton tai roi
                IdLinhVucCaNhan = itemLinhVuc.Id;
            }
            if (Request.QueryString["Loai"] != null && Request.QueryString["Loai"].Length > 0 && Request.QueryString["Loai"] == "VBDen")
            {
                saveLuuTruCaNhan_VBDen(IdLinhVucCaNhan);
            }
            else if (Request.QueryString["Loai"] != null && Request.QueryString["Loai"].Length > 0 && Request.QueryString["Loai"] == "VBDi")
            {
                saveLuuTruCaNhan_VBDi(IdLinhVucCaNhan);
            }
            // Registered whatever the save methods return, so the popup closes even when nothing
            // was inserted.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        private bool saveLuuTruCaNhan_VBDen(int IdLinhVucCaNhan)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            // Returns false without inserting in three cases: the document is missing, the
            // category is missing, or this user already filed this document under this category.
            // Filing the same document under another category adds a separate row.
            if (db.VanBanDen_nqts.Count(o => o.Id == Id) > 0)
            {
                if (db.DM_LinhVucCaNhans.Count(o => o.Id == IdLinhVucCaNhan) > 0)
                {
                    if (db.LuuTruCaNhans.Count(o => o.IDVanBan == Id && o.Id_LinhVucCaNhan == IdLinhVucCaNhan && o.MaDanhBa.Equals(User.Identity.Name) && o.LoaiVB == 1) < 1)
                    {
                        //luu luu tru ca nhan
                        LuuTruCaNhan objLinhVuc = new LuuTruCaNhan();
                        objLinhVuc.Id_LinhVucCaNhan = IdLinhVucCaNhan;
                        objLinhVuc.IDVanBan = Id;
                        objLinhVuc.MaDanhBa = User.Identity.Name;
                        objLinhVuc.GhiChu = txtGhiChu.Text;
                        // Marks incoming documents. The outgoing save uses 2, and each duplicate
                        // check filters on its own value, so equal Ids from the two document
                        // tables stay apart.
                        objLinhVuc.LoaiVB = 1;
                        db.LuuTruCaNhans.InsertOnSubmit(objLinhVuc);
                        db.SubmitChanges();
                        return true;
                    }
                }
            }
            return false;
        }
        private bool saveLuuTruCaNhan_VBDi(int IdLinhVucCaNhan)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            if (db.VanBanDi_nqts.Count(o => o.Id == Id) > 0)
            {
                if (db.DM_LinhVucCaNhans.Count(o => o.Id == IdLinhVucCaNhan) > 0)
                {
                    // The same checks as the incoming save, but duplicates are counted only among
                    // rows with LoaiVB 2.
                    if (db.LuuTruCaNhans.Count(o => o.IDVanBan == Id && o.Id_LinhVucCaNhan == IdLinhVucCaNhan && o.MaDanhBa.Equals(User.Identity.Name) && o.LoaiVB == 2) < 1)
                    {
                        //luu luu tru ca nhan
                        LuuTruCaNhan objLinhVuc = new LuuTruCaNhan();
                        objLinhVuc.Id_LinhVucCaNhan = IdLinhVucCaNhan;
                        objLinhVuc.IDVanBan = Id;
                        objLinhVuc.MaDanhBa = User.Identity.Name;
                        objLinhVuc.GhiChu = txtGhiChu.Text;
                        objLinhVuc.LoaiVB = 2;
                        db.LuuTruCaNhans.InsertOnSubmit(objLinhVuc);
                        db.SubmitChanges();
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
