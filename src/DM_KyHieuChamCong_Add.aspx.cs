using System;
using System.Linq;
using VOfficeProject;
using System.Web.UI;

public partial class Admin_DM_KyHieuChamCong_Add : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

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
            DM_KyHieuChamCong obj = new DM_KyHieuChamCong();
            obj.Ma = txtMa.Text;
            obj.Ten = txtName.Text;
            obj.MoTa = txtMoTa.Text;
            db.DM_KyHieuChamCongs.InsertOnSubmit(obj);
            db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
