/*
 * Shows one ThongTin record read-only. On first load it takes the record id from the "Id" query
 * string, copies it into session under a page-specific key, and fills labels with the record's
 * fields, looked-up type, field and validity names, formatted dates and links to its attachments,
 * then rebinds RadGrid1.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;

namespace VOfficeProject.TaiLieu
{
    public class TimKiemThongKeDetail : System.Web.UI.Page
    {

        /// <summary>
        /// Plain field, so it is not kept across postbacks; only the session copy made in bindData
        /// survives.
        /// </summary>
        private int _Idx;

        public int Idx
        {
            get { return _Idx; }
            set { _Idx = value; }
        }


        DataClassesDataContext db;

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected RadPane Radpane2;
        protected RadTabStrip RadTabStrip1;
        protected RadMultiPage RadMultiPage1;
        protected RadPageView PageView1;
        protected Label lblSoHieu;
        protected Label lblNgayBanHanh;
        protected Label lblTrichYeu;
        protected Label lblNgayApDung;
        protected Label lblLoaiVanBan;
        protected Label lblNgayHetHieuLuc;
        protected Label lblLinhVuc;
        protected Label lblTinhTrangHieuLuc;
        protected Label lblNguoiKy;
        protected Label lblDinhKem;
        protected RadPageView RadPageView2;
        protected RadGrid RadGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.ViewState["_PageID"] = (new Random().Next()).ToString();

                // A missing "Id" parameter converts to 0, while a non-numeric one throws
                // FormatException.
                Idx = Convert.ToInt32(Request.QueryString["Id"]);
                bindData();
            }

        }
        public void bindData()
        {
            // Saved as "Idx" plus the random page id, so the record id outlives this request.
            Session["Idx" + ViewState["_PageID"]] = Idx;
            db = new DataClassesDataContext();

            ThongTin vb = db.ThongTins.FirstOrDefault(o => o.Id == Idx);

            lblSoHieu.Text = vb.SoHieuVanBan;


            // Dates render day first, e.g. 5 March 2021 becomes "05/03/2021"; a null date leaves
            // its label unchanged.
            string dateformat = "dd/MM/yyyy";


            lblTrichYeu.Text = vb.TenThongTin;
            DM_LoaiVanBan loaivb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == vb.LoaiVanBanId);
            // Lookup names are written only when the referenced row exists, so an id with no
            // matching row leaves the label as it was.
            if (loaivb != null)
            {
                lblLoaiVanBan.Text = loaivb.TenLoaiVanBan;
            }
            DM_LinhVuc linhvuc = db.DM_LinhVucs.FirstOrDefault(o => o.Id == vb.LinhVucId);
            if (linhvuc != null)
            {
                lblLinhVuc.Text = linhvuc.TenLinhVuc;
            }
            lblNguoiKy.Text = vb.NguoiKy;
            if (vb.NgayBanHanh.HasValue)
                lblNgayBanHanh.Text = vb.NgayBanHanh.Value.ToString(dateformat);

            if (vb.NgayHieuLuc.HasValue)
                lblNgayApDung.Text = vb.NgayHieuLuc.Value.ToString(dateformat);

            if (vb.NgayHetHieuLuc.HasValue)
                lblNgayHetHieuLuc.Text = vb.NgayHetHieuLuc.Value.ToString(dateformat);



            DM_ThongTinHieuLuc httt = db.DM_ThongTinHieuLucs.FirstOrDefault(o => o.id == vb.Id_HieuLuc);
            if (httt != null)
            {
                lblTinhTrangHieuLuc.Text = httt.TenHieuLuc;
            }
            System.Linq.IQueryable<ThongTinfile> fileattach = db.ThongTinfiles.Where(o => o.ThongTinFileId == Idx);
            string dinhkem = null;
            foreach (ThongTinfile tt in fileattach)
            {
                // Each attachment becomes a link that opens in a new window, with its path
                // attribute-encoded and its name HTML-encoded, followed by a line break. dinhkem
                // starts null and += treats null as empty, so with no files it stays null.
                dinhkem += "<a href='" + HttpUtility.HtmlAttributeEncode(tt.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(tt.Name) + "</a><br />";
            }
            if (fileattach != null)
            {
                lblDinhKem.Text = dinhkem;
            }
            else
            {
                lblDinhKem.Text = "";
            }
            RadGrid1.Rebind();
        }


    }
}
