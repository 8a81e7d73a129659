/*
 * Lists, searches and removes the signed-in user's LuuTruCaNhans entries that point at
 * VanBanDen_nqts rows, and shows the selected entry in vDetail. Page_Load opens the DataContext
 * that the grid and click handlers use later in the same request. On the first render, PreRender
 * selects the top row so the detail is filled without a click.
 */
using System;
using System.Linq;
using Telerik.Web.UI;

namespace VOfficeProject.VBDen
{
    /// <summary>
    /// The incoming documents the user keeps in his personal archive (LoaiVB 1), as
    /// /VBDi/LuuTruCaNhanVBDi.aspx lists the outgoing ones.
    /// </summary>
    public partial class LuuTruCaNhanVBDen : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on each request in Page_Load, which must run before any handler that
        /// queries through it.
        /// </summary>
        private DataClassesDataContext db;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // An empty box gives null, which makes the search condition true for every row.
            // Otherwise the text is matched as a substring of SoGhiSo, TrichYeu or
            // TrichYeuKhongDau.
            string searchS = txtSearchKey.Text.Length > 0 ? txtSearchKey.Text : null;
            RadGrid1.DataSource = from lt in db.LuuTruCaNhans
                                  join vb in db.VanBanDen_nqts on lt.IDVanBan equals vb.Id
                                  where lt.MaDanhBa == User.Identity.Name && lt.LoaiVB == 1
                                      && (searchS == null || vb.SoGhiSo.Contains(searchS) || vb.TrichYeu.Contains(searchS) || vb.TrichYeuKhongDau.Contains(searchS))
                                  orderby vb.NgayDen descending
                                  select new
                                  {
                                      vb.Id, vb.SoGhiSo, vb.NgayDen, vb.NoiGui, vb.TrichYeu,
                                      LinhVuc = db.DM_LinhVucCaNhans.Where(o => o.Id == lt.Id_LinhVucCaNhan).Select(o => o.Ten).FirstOrDefault()
                                  };
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                RadGrid1_SelectedIndexChanged(sender, e);
            }
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses only the first selected row. With no row selected, the indexer throws.
            vDetail.Idx = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            vDetail.bindData();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                long id = Convert.ToInt64(item.GetDataKeyValue("Id"));
                // For each selected row, this queues deletion of all of the user's LoaiVB 1
                // entries for that document. A single SubmitChanges then runs them all. A document
                // with no entry queues nothing.
                db.LuuTruCaNhans.DeleteAllOnSubmit(db.LuuTruCaNhans.Where(o => o.IDVanBan == id && o.MaDanhBa.Equals(User.Identity.Name) && o.LoaiVB == 1));
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            RadGrid1.Rebind();
        }
    }
}
