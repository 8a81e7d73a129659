using System;
using VOfficeProject;
using System.Web.UI;

public class Admin_DM_KyHieuChamCong_Add : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load is empty, so this class reads and saves nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
