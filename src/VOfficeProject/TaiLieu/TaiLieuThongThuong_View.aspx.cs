/*
 * Code-behind for a view page whose load handler does nothing.
 */
using System;
using System.Web.UI;
using Telerik.Web.UI;

namespace VOfficeProject.TaiLieu
{
    public partial class TaiLieuThongThuong_View : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
