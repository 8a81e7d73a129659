/*
 * Builds the dialog form for asking that an outgoing document be taken back. On the first request,
 * the document is fetched by the query-string Id. The sender agency's name is resolved from
 * FromOrganId, and the recipient combo is filled from the document's JSON ToList. Contact fields
 * are prefilled from the DanhBa row of the logged-in user. Submit sends the edited fields and the
 * chosen recipient to LT_YeuCauLayLaiVBDi. On success the browser runs CloseAndRebind, and on
 * failure a status message appears.
 */
using EdStatus;
using EdXML102.Header;
using System;
using System.Linq;
using System.Web.Script.Serialization;
using VOfficeProject.Old_App_Code;
using VOfficeProject.wsCuc;

namespace VOfficeProject.LienThong
{
    public partial class LTBVBDi_LayLaiVBDV : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!Page.IsPostBack)
            {
                loadDetail();
            }
        }
        private void bindrcbDonViNhan(string toList)
        {
            JavaScriptSerializer sr = new JavaScriptSerializer();
            // ToList is a JSON array of To objects; each OrganId becomes an item value and each
            // OrganName its text.
            var items = sr.Deserialize<System.Collections.Generic.List<EdXML102.Header.To>>(toList);
            rcbDonViNhan.DataSource = items;
            rcbDonViNhan.DataValueField = "OrganId";
            rcbDonViNhan.DataTextField = "OrganName";
            rcbDonViNhan.DataBind();
        }
        private void loadDetail()
        {
            // The "Id" query key must be present, because ToString on a missing key throws; submit
            // reads the same key again.
            string Id = Request.QueryString["Id"].ToString();
            tblLienThongVBDi item = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetail(Id);
            wsCuc.tblAgency[] dv = Old_App_Code.wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(item.FromOrganId);
            if (dv != null && dv.Count()>0)
            {
                // Only the first matching agency's Title is shown.
                lblDonViGui.Text =  dv.FirstOrDefault().Title;
            }
            else
            {
                lblDonViGui.Text = "Không tìm thấy thông tin đơn vị";
            }
            // fill combox đơn vị nhận
            bindrcbDonViNhan(item.ToList);
            this.txtDescription.Text = "Văn thư quyết định lấy lại văn bản.";
            lblSoVanBanGoc.Text = item.DocumentId;
            lblTrichYeu.Text = item.Subject;

            // The staff row is found by matching MaDanhBa to the login name, and the four
            // assignments below require that row to exist.
            DanhBa staff_info = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            txtDepartment.Text = staff_info.PhongBan;
            txtStaff.Text = staff_info.HoVaTen;
            txtMobile.Text = staff_info.SoDiDong;
            txtEmail.Text = staff_info.Email;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            string Id = Request.QueryString["Id"].ToString();
            string desc = this.txtDescription.Text;
            string department = this.txtDepartment.Text;
            string staff = this.txtStaff.Text;
            string mobile = this.txtMobile.Text;
            string Email = this.txtEmail.Text;
            // The selected OrganId is passed both as the receiving agency and as its identifier
            // code.
            string Id_agency_to = rcbDonViNhan.SelectedValue; 
            string donvi_dinh_danh = rcbDonViNhan.SelectedValue;
            EdXmlStatus102 edStatus = new EdXmlStatus102();
            string user_gui = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name)).HoVaTen;

            // The service's boolean result decides between closing the dialog and showing the
            // error.
            if (Old_App_Code.wsCache.GetWebService().LT_YeuCauLayLaiVBDi(Id,  desc,  department,  staff,  mobile,  Email,  Id_agency_to,  donvi_dinh_danh,  user_gui))
            {
                // The script is registered under the key "mykey" and runs CloseAndRebind in the
                // browser after the response loads.
                ClientScript.RegisterStartupScript(
                 this.Page.GetType(),
                 "mykey",
                 "CloseAndRebind();",
                 true);
            }
            else
            {
                lblStatus.Text = "Lỗi kết nối với trục liên thông của Cục; Xin vui lòng thử lại";
                lblStatus.Visible = true;
            }
        }
    }
}
