/*
 * Lists received interconnection status records in a Telerik RadGrid, fetched from the web service
 * that wsCache.GetWebService() returns. The search button and client AJAX requests only trigger a
 * rebind. Each rebind goes through RadGrid1_NeedDataSource, which fetches the whole list again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;
using VOfficeProject.LienThong;
using VOfficeProject.Old_App_Code;
using VOfficeProject.wsCuc;

namespace VOfficeProject.LienThong
{
    public partial class LTBLogs : System.Web.UI.Page
    {
        DataClassesDataContext db = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {

            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string Status = null;
            // Status is always null here, so every bind calls LT_getReceiveStatus with a null
            // status.
            RadGrid1.DataSource = wsCache.GetWebService().LT_getReceiveStatus(Status);
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // PageCount is read before Rebind, so it still reflects the previous binding.
                RadGrid1.MasterTableView.CurrentPageIndex =
                    RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {

        }
    }
}
