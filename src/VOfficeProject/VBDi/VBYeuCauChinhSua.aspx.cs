/*
 * Page class whose Page_Load handler is empty and runs no code.
 */
using System;

namespace VOfficeProject.VBDi
{
    public class VBYeuCauChinhSua : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
