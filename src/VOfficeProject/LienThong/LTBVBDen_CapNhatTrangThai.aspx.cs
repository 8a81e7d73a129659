/*
 * Lets a user in the "Văn thư" group update the processing status of one incoming interconnected
 * document, identified by the Id query-string value. On first load it checks the user's groups. It
 * then calls loadDetail, which fetches the document through the web service, fills the status
 * combo with choices that depend on the current status and document type, and prefills the contact
 * boxes from the logged-in user's DanhBas record. Picking a status copies that status's note into
 * the description box. Submit sends everything back through LT_CapNhatTrangThaiVBDen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.LienThong
{
    public partial class LTBVBDen_CapNhatTrangThai : Page
    {
        DataClassesDataContext db = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A fresh context is built on every request, postbacks included, because the combo
            // change handler and the submit handler both query it.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                clsSession _clssion = new clsSession();
                var lstGr = _clssion.getGroupsByUserName(this.Page.User.Identity.Name);
                var lstGr1 = new List<string>();
                // Each group name is turned into a role key. Names not listed are ignored, and
                // several names can give the same key, so lstGr1 may hold duplicates.
                foreach (var gr in lstGr)
                {
                    switch (gr.Name)
                    {
                        case "Chuyên viên":
                            lstGr1.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstGr1.Add("donvi");
                            break;
                        case "Văn thư":
                            lstGr1.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstGr1.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            lstGr1.Add("chanhvanphong");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                        case "TB":
                            lstGr1.Add("truongphong");
                            break;
                        case "Lãnh đạo":
                            lstGr1.Add("lanhdao");
                            break;
                    }
                }
                ////Vai trò Văn thư
                if ((from o in lstGr1 where o == "vanthu" select o).Count() < 1)
                {
                    // Users without the "vanthu" key are sent away. Response.Redirect with one
                    // argument ends the response, so loadDetail is not reached for them.
                    Response.Redirect("/PopupSorry.aspx");
                }
                ////
                loadDetail();
            }
        }
        private void bindrcbTrangThai(string MaTrangThai, int? BussinessDocType)
        {
            // Example: a document whose current MaTrangThai is "13" is offered only "02" and "03".
            // One with BussinessDocType 2 is offered "15", "16" and every row with Id up to 6. Any
            // other type gets only the rows with Id up to 6.
            if (MaTrangThai == "13")
            {
                rcbTrangThaiXuLy.DataSource = db.tblDMTrangThais.Where(o => o.MaTrangThai.Equals("02") || o.MaTrangThai.Equals("03")).OrderBy(o => o.MaTrangThai);
            }
            else
            {
                if (BussinessDocType != null && (BussinessDocType == 2 || BussinessDocType == 3))//ONly Add, replace
                {
                    rcbTrangThaiXuLy.DataSource = db.tblDMTrangThais.Where(o => o.MaTrangThai.Equals("15") || o.MaTrangThai.Equals("16") || o.Id <= 6).OrderBy(o => o.MaTrangThai);
                }
                else
                    rcbTrangThaiXuLy.DataSource = db.tblDMTrangThais.Where(o => o.Id <= 6).OrderBy(o => o.MaTrangThai);
            }
            rcbTrangThaiXuLy.DataValueField = "MaTrangThai";
            rcbTrangThaiXuLy.DataTextField = "TenTrangThai";
            rcbTrangThaiXuLy.DataBind();
        }
        protected void rcbTrangThaiXuLy_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbTrangThaiXuLy.SelectedItem != null)
            {
                // The selected code is looked up again in tblDMTrangThais because only MaTrangThai
                // and TenTrangThai are bound to the combo items, not GhiChu.
                var item = db.tblDMTrangThais.FirstOrDefault(o => o.MaTrangThai.Equals(rcbTrangThaiXuLy.SelectedValue));

                if (item != null)
                {
                    txtDescription.Text = item.GhiChu;
                }
            }
        }
        private void loadDetail()
        {
            string DocId = Request.QueryString["Id"].ToString();
            var detail = wsCache.GetWebService().LT_getVBDenDetail(DocId);
            /////Kiểm tra văn bản là thaythe & thuHoi
            //trangThaiHienTai
            string TrangThai = detail.MaTrangThai;
            // The combo must be bound before the current status can be selected in it.
            bindrcbTrangThai(TrangThai, detail.BussinessDocType);
            // If the current status is not among the offered choices, the first offered status is
            // preselected instead.
            var checktrangthai = rcbTrangThaiXuLy.Items.FindItemByValue(TrangThai);
            if (checktrangthai != null)
            {
                checktrangthai.Selected = true;
            }
            else
            {
                rcbTrangThaiXuLy.Items[0].Selected = true;
            }
            //donvi
            var noigui = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(detail.FromOrganId);
            if (noigui != null && noigui.Count() > 0)
                lblDonViGui.Text = noigui.FirstOrDefault().Title;
            else
            {
                lblDonViGui.Text = "Không tìm thấy thông tin đơn vị";
            }
            lblSoVanBanGoc.Text = detail.DocumentId;
            lblTrichYeu.Text = detail.Subject;
            // Prefills from the DanhBas row whose MaDanhBa equals the login name. With no such
            // row, the contact boxes keep whatever they rendered with.
            var danhba = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
            if (danhba != null)
            {
                txtDepartment.Text = danhba.PhongBan;
                txtStaff.Text = danhba.HoVaTen;
                txtMobile.Text = danhba.SoDiDong;
                txtEmail.Text = danhba.Email;
            }
        }
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Nothing loaded by loadDetail is kept across the postback, so the Id is read from the
            // query string again.
            string DocId = Request.QueryString["Id"].ToString();
            string moTa = txtDescription.Text;
            string phongBan = txtDepartment.Text;
            string hoTen = txtStaff.Text;
            string soDienThoai = txtMobile.Text;
            string email = txtEmail.Text;
            string maTrangThai = rcbTrangThaiXuLy.SelectedValue;
            // The handler's name comes from DanhBas, not from txtStaff, so editing the staff box
            // does not change nguoiXuLy. It is null when the user has no DanhBas row.
            string nguoiXuLy = (from o in db.DanhBas where o.MaDanhBa.Equals(this.User.Identity.Name) select o.HoVaTen).FirstOrDefault();
            bool Kq = wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(DocId, moTa, phongBan, hoTen, soDienThoai, email, maTrangThai, rcbTrangThaiXuLy.SelectedItem.Text, nguoiXuLy);
            // A false result shows the connection error and keeps the page open. A true result
            // runs the client-side CloseAndRebind function when the page loads.
            if (!Kq)
            {
                lblStatus.Text = "Lỗi kết nối với trục liên thông của Cục; Xin vui lòng thử lại";
                lblStatus.Visible = true;
            }
            else
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
