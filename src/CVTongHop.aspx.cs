/*
 * Page code-behind with an empty load handler and no other server-side logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class CongViec_CVTongHop : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
         
    }
}
