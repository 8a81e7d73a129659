/*
 * Lists the signed-in user's own internal messages whose type is "Văn bản nháp" in a Telerik grid,
 * lets the user narrow them by a search key and delete the selected rows. The grid asks for rows
 * through NeedDataSource, which runs a LINQ query joining each message to its sender's directory
 * entry. Search, client Ajax requests and deletion all end in a grid rebind, which calls that
 * query again. Row binding shortens long recipient lists for display.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.OleDb;
using System.Data.SqlClient;
namespace VOfficeProject.TNNB
{
    public partial class TinNhanNhap : System.Web.UI.Page
    {
        /// <summary>
        /// Data context shared by the query and the delete handler; it is created again on every
        /// request in Page_Load.
        /// </summary>
        DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Going back to the first page keeps a smaller result set from leaving the grid past
            // its last page.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                // Clearing sorts and groups lets the query's own newest-first order show.
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // PageCount still comes from the previous binding, so this lands on that binding's
                // last page.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();

            }
        }

        protected void RadGrid1_PreRender(object sender, System.EventArgs e)
        {
            // Only on the first load is the first row selected, so postbacks keep the user's
            // selection.
            if (!IsPostBack)
            {

                if (RadGrid1.MasterTableView.Items.Count > 0)
                {
                    RadGrid1.MasterTableView.Items[0].Selected = true; ;
                }
            }

        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            String searchS = null;
            // An empty box leaves searchS null, which turns the search part of the filter off.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // After the join, "db" inside the query means the matched directory row, not the data
            // context field.
            var q = from t in db.TinNhanNoiBos

                    join db in db.DanhBas on t.NguoiGui equals db.MaDanhBa
                    where
                    (t.NguoiGui.Equals(User.Identity.Name) && t.Loai.Equals("Văn bản nháp")) &&
                    (searchS == null || ((searchS != null) && (t.Chude.Contains(searchS) || t.NoiDung.Contains(searchS) || db.HoVaTen.Contains(searchS))))
                    orderby t.NgayGui descending
                    select new
                    {
                        t.Id,
                        t.Chude,
                        db.HoVaTen,
                        t.NhomNhan,
                        t.NgayGui,
                        t.DanhSachNguoiXem
                    };

            RadGrid1.DataSource = q;

        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                // The Id is read from the cell text of the grid's "Id" column.
                var Id = Convert.ToInt32(item["Id"].Text);
                var Tin = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == Id);
                db.TinNhanNoiBos.DeleteOnSubmit(Tin);
            }
            // All selected deletions are written in a single submit, then the grid reloads.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item is Telerik.Web.UI.GridDataItem)
            {
                var NhomNhan = ((Telerik.Web.UI.GridDataItem)e.Item)["NhomNhan"].Text;
                // For example, a 250-character list becomes its first 200 characters plus "...",
                // 203 in all.
                if (NhomNhan.Length > 200)
                {
                    NhomNhan = NhomNhan.Substring(0, 200) + "...";
                }
                ((Telerik.Web.UI.GridDataItem)e.Item)["NhomNhan"].Text = NhomNhan;

            }
        }

    }
}
