using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_DM_NhomCongViec_Add : System.Web.UI.Page
{
    /// <summary>
    /// The page does no server-side work when it loads.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }


}
