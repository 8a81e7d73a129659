/*
 * Popup page that lists the signed-in user's own DM_LinhVucCaNhans rows in a grid and lets the
 * user delete them; every query filters on MaDanhBa equal to the signed-in name.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VOfficeProject.Popup
{
    public partial class DanhMucLinhVucCaNhan : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A fresh context per request; Page_Load runs before the grid and button events, so
            // they can rely on db being set.
            db = new DataClassesDataContext();
        }

        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            var query = db.DM_LinhVucCaNhans.Where(o => o.MaDanhBa.Equals(User.Identity.Name));


            RadGrid1.DataSource = query;

        }

        protected void Radgrid1_DeleteCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            Telerik.Web.UI.GridEditableItem dataItem = (Telerik.Web.UI.GridEditableItem)e.Item;

            int Id = Convert.ToInt32(dataItem.GetDataKeyValue("Id"));
            // Matching on both Id and owner means a key belonging to another user matches nothing,
            // and SubmitChanges then deletes no row.
            db.DM_LinhVucCaNhans.DeleteAllOnSubmit(db.DM_LinhVucCaNhans.Where(o => o.Id == Id && o.MaDanhBa.Equals(User.Identity.Name)));

            db.SubmitChanges();

        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Registers a startup script so the browser calls CloseAndRebind() once the response
            // loads.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
