/*
 * Backs a document picker page. On first load it saves the user's role tokens in session under a
 * random page-specific key and fills the two combo boxes; the search button only rebinds RadGrid1.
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
using System.Collections.Generic;

namespace VOfficeProject.TaiLieu
{
    public class VanBanPhapQuyChonVB : System.Web.UI.Page
    {

        DataClassesDataContext db;

        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected RadPane Radpane2;
        protected TextBox txtSoHieuVB;
        protected RadDatePicker rdpNgayVanBan;
        protected RadComboBox rcbNoiBanHanh;
        protected TextBox txtTenTaiLieu;
        protected Button btnTim;
        protected RadGrid RadGrid1;
        protected RadComboBox rcbLienHe;

        protected void Page_Load(object sender, EventArgs e)
        {

            // The context is created on every request, though only loadData uses it.
            db = new DataClassesDataContext();
            
            clsSession s = new clsSession();
            if (!IsPostBack)
            {
                this.ViewState["_PageID"] = (new Random().Next()).ToString();

                List<Group> lstGroups = s.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstquyen = new List<string>();
                foreach (Group group in lstGroups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lstquyen.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstquyen.Add("donvi");
                            break;
                        case "Văn thư":
                            lstquyen.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstquyen.Add("tonghop");
                            break;
                        case "CVP":
                            lstquyen.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstquyen.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstquyen.Add("truongphong");
                            break;
                    }
                }
                // Uses the same group-to-role mapping and the same "Quyen" plus page id key as the
                // listing pages; nothing in this class reads it back.
                Session["Quyen" + ViewState["_PageID"]] = lstquyen;

                // Runs only on the first request; the combo items are kept across postbacks by
                // view state.
                loadData();
            }
        }
        private void loadData()
        {
            rcbNoiBanHanh.DataSource
                = db.DM_CoQuanGuiVBs
                ;

            // Unlike the search page, agencies here use MaDonVi as the value instead of Id and are
            // left in table order.
            rcbNoiBanHanh.DataValueField = "MaDonVi";
            rcbNoiBanHanh.DataTextField = "TenCoQuanDonVi";
            rcbNoiBanHanh.DataBind();
            rcbNoiBanHanh.Items.Insert(0, new RadComboBoxItem("Chọn nơi ban hành", "0"));

            // Relation types are ordered by ThuTu and get no placeholder, so the first type is
            // selected by default.
            rcbLienHe.DataSource
                = db.DM_ThongTinLienQuans
                .OrderBy(o => o.ThuTu)
                ;
            rcbLienHe.DataValueField = "id";
            rcbLienHe.DataTextField = "TenLienQuan";
            rcbLienHe.DataBind();
        }

        protected void btnTim_Click(object sender, EventArgs e)
        {
            // Only rebinds the grid; the entered criteria are not read in this handler.
            RadGrid1.Rebind();
        }


    }
}
