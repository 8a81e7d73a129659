using System;
using System.Linq;
using VOfficeProject;
using System.Web.UI;

public partial class Admin_DM_KyHieuChamCong_Edit : System.Web.UI.Page
{
    /// <summary>
    /// The boxes are filled from the row named by ?Id= on the first request only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DM_KyHieuChamCong obj = new DataClassesDataContext().DM_KyHieuChamCongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            txtMa.Text = obj.Ma;
            txtName.Text = obj.Ten;
            txtMoTa.Text = obj.MoTa;
        }
    }

    /// <summary>
    /// Saves when code and name are filled, as the sibling category dialogs do, then closes the
    /// dialog and rebinds the list.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        if (txtMa.Text.Length > 0 && txtName.Text.Length > 0)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            DM_KyHieuChamCong obj = db.DM_KyHieuChamCongs.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.QueryString["Id"]));
            obj.Ma = txtMa.Text;
            obj.Ten = txtName.Text;
            obj.MoTa = txtMoTa.Text;
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
