using System;
using System.Linq;
using VOfficeProject;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_NhomCongViec_Add : System.Web.UI.Page
{
    /// <summary>
    /// No edit page exists for task groups, so this dialog also edits: with ?Id= the group's
    /// boxes are filled on the first request and the save updates that row.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Request.QueryString["Id"] != null)
        {
            DM_NhomCongViec obj = new DataClassesDataContext().DM_NhomCongViecs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            txtName.Text = obj.TenNhomCongViec;
            txtMoTa.Text = obj.MoTa;
        }
    }

    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtName.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_NhomCongViec obj = db.DM_NhomCongViecs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            if (obj == null)
            {
                obj = new DM_NhomCongViec();
                db.DM_NhomCongViecs.InsertOnSubmit(obj);
            }
            obj.TenNhomCongViec = txtName.Text;
            obj.MoTa = txtMoTa.Text;
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }


}
