/*
 * User control that shows the details of one ThongTin record, whose Id the host sets in Idx.
 * Page_Load opens the data context and, on first load, stores a random page id in ViewState. The
 * host then calls bindData, which fills the labels from the record and its lookup tables, lists
 * the attached files as links and rebinds RadGrid1.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.TaiLieu
{
    public partial class wcTaiLieu : System.Web.UI.UserControl
    {
        private int _Idx;
        private DataClassesDataContext db;
        public int Idx
        {
            get { return _Idx; }
            set { _Idx = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Kept in ViewState so the same id survives postbacks of this page instance.
                ViewState["_PageID"] = new Random().Next().ToString();
            }
        }
        public void bindData()
        {
            // The Session key includes the page id, so two copies of the control open in one
            // session keep separate Idx values; it is written before RadGrid1.Rebind runs at the
            // end.
            Session["Idx" + ViewState["_PageID"]] = Idx;
            //get detail tai lieu
            ThongTin vb = db.ThongTins.FirstOrDefault(o => o.Id == Idx);
            lblSoHieu.Text = vb.SoHieuVanBan;
            // Each date label is set only when its date has a value, so a missing date leaves that
            // label's markup text in place.
            string FormatDate = "dd/MM/yyyy";

            lblTrichYeu.Text = vb.TenThongTin;
            DM_LoaiVanBan objLoaiVB = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == vb.LoaiVanBanId);
            if (objLoaiVB != null)
            {
                lblLoaiVanBan.Text = objLoaiVB.TenLoaiVanBan;
            }
            DM_LinhVuc objLinhVuc = db.DM_LinhVucs.FirstOrDefault(o => o.Id == vb.LinhVucId);
            if (objLinhVuc != null)
            {
                lblLinhVuc.Text = objLinhVuc.TenLinhVuc;
            }
            lblNguoiKy.Text = vb.NguoiKy;
            if (vb.NgayBanHanh.HasValue)
            {
                lblNgayBanHanh.Text = vb.NgayBanHanh.Value.ToString(FormatDate);
            }
            if (vb.NgayHieuLuc.HasValue)
            {
                lblNgayApDung.Text = vb.NgayHieuLuc.Value.ToString(FormatDate);
            }
            if (vb.NgayHetHieuLuc.HasValue)
            {
                lblNgayHetHieuLuc.Text = vb.NgayHetHieuLuc.Value.ToString(FormatDate);
            }

            DM_ThongTinHieuLuc hieuLuc = db.DM_ThongTinHieuLucs.FirstOrDefault(o => o.id == vb.Id_HieuLuc);
            if (hieuLuc != null)
            {
                lblTinhTrangHieuLuc.Text = hieuLuc.TenHieuLuc;
            }

            var lstFileAttach = db.ThongTinfiles.Where(o => o.ThongTinFileId == Idx);
            string _dinhKemFile = null;
            // Each attachment becomes a link that opens in a new window, with the path
            // attribute-encoded and the name HTML-encoded; with no files the string stays null and
            // the label shows nothing.
            foreach (var file in lstFileAttach)
            {
                _dinhKemFile += "<a href='" + HttpUtility.HtmlAttributeEncode(file.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(file.Name) + "</a><br />";
            }
            if (lstFileAttach != null)
                lblDinhKem.Text = _dinhKemFile;
            else
                lblDinhKem.Text = "";

            RadGrid1.Rebind();
        }
    }
}
