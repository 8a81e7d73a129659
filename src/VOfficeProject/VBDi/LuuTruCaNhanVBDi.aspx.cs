/*
 * Shows the outgoing documents that the signed-in user filed in a personal archive, and lets the
 * user search them, open one in the detail view and remove entries. NeedDataSource builds the
 * grid's rows from the search box. ItemDataBound makes rows the user has not yet viewed bold. On
 * first render, PreRender selects the top row and bindSelected passes its Id to vDetail. Deletes
 * and AJAX "Rebind" or "RebindAndNavigate" requests all end in a grid rebind. Page_Load creates
 * the data context on every request, and all later handlers depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.VBDi
{
    public partial class LuuTruCaNhanVBDi : System.Web.UI.Page
    {
        private DataClassesDataContext db;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                clsSession s = new clsSession();
                // Each group name adds one role key, so a user in several groups gets several
                // keys. Group names that match no case add nothing.
                List<Group> lstGroup = s.getGroupsByUserName(Page.User.Identity.Name);
                List<string> lstRole = new List<string>();
                foreach (Group g in lstGroup)
                {
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            lstRole.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstRole.Add("donvi");
                            break;
                        case "Văn thư":
                            lstRole.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstRole.Add("tonghop");
                            break;
                        case "CVP":
                            lstRole.Add("chanhvanphong");
                            break;
                        // Both of these group names map to the same "truongphong" key.
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstRole.Add("truongphong");
                            break;
                        case "Lãnh đạo":
                            lstRole.Add("lanhdao");
                            break;
                    }
                }
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // This runs only on the first load and only when the grid has rows, because
            // bindSelected reads SelectedItems[0] and would throw on an empty selection.
            if (!Page.IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                ((GridItem)RadGrid1.MasterTableView.Items[0]).Selected = true;
                bindSelected();
            }
        }

        private void bindSelected()
        {
            // Only the first selected row is shown, even when several rows are selected.
            GridDataItem item = (GridDataItem)RadGrid1.SelectedItems[0];
            int idx = Convert.ToInt32(item.GetDataKeyValue("Id"));
            vDetail.Idx = idx;
            vDetail.bindData();
            int i = ((GridItem)(GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
            // Removing the bold style marks the opened document as read in this render. This
            // matches the rule in ItemDataBound.
            RadGrid1.MasterTableView.Items[i].Font.Bold = false;
        }



        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Going back to page 0 keeps a smaller result set from leaving the grid on a page past
            // its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        // The outgoing documents the user keeps in his personal archive (LoaiVB 2), found by the search key.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // An empty box becomes null, so the searchS == null test lets every archived row
            // through. If the box holds "abc", only rows whose SoGhiSo, TrichYeu or
            // TrichYeuKhongDau contains "abc" are kept.
            string searchS = txtSearchKey.Text.Length > 0 ? txtSearchKey.Text : null;
            RadGrid1.DataSource = from lt in db.LuuTruCaNhans
                                  join vbd in db.VanBanDi_nqts on lt.IDVanBan equals vbd.Id
                                  where lt.MaDanhBa == User.Identity.Name && lt.LoaiVB == 2
                                      && (searchS == null || vbd.SoGhiSo.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS))
                                  orderby vbd.NgayChuyen descending
                                  select new
                                  {
                                      vbd.Id, vbd.SoGhiSo, vbd.NgayVanBan, vbd.TrichYeu, vbd.DanhSachNguoiXem,
                                      LinhVuc = db.DM_LinhVucCaNhans.Where(o => o.Id == lt.Id_LinhVucCaNhan).Select(o => o.Ten).FirstOrDefault()
                                  };
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                // The Id is read from the rendered cell text, so the grid must show an Id column.
                var id = Convert.ToInt32(item["Id"].Text);
                // The filter on the current account and LoaiVB 2 removes only this user's archive
                // links. The VanBanDi_nqts row itself is left in place.
                var selectedItems = from o in db.LuuTruCaNhans where o.IDVanBan == id && o.MaDanhBa.Equals(User.Identity.Name) && o.LoaiVB == 2 select o;
                db.LuuTruCaNhans.DeleteAllOnSubmit(selectedItems);              
            }
            // One SubmitChanges call sends all the queued deletes together.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.Rebind();
            }
            else
            {
                if (e.Argument == "RebindAndNavigate")
                {
                    // PageCount - 1 is the index of the last page. The grid jumps there before it
                    // rebinds.
                    RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                    RadGrid1.Rebind();
                }
            }
        }

        #region build tree data

        /// <summary>
        /// Builds a flat list of tree nodes linked by ParentNode: the root, then a sender node,
        /// then one node per group from the setting.
        /// </summary>
        private List<clsLuongXuLy> getLuongXLRestore(String name)
        {
            List<clsLuongXuLy> list = new List<clsLuongXuLy>();
            var c = new clsLuongXuLy();
            c.NodeID = ";root;";
            c.Title = "Luồng xử lý";
            list.Add(c);

            var u = new clsLuongXuLy();
            // The node id comes from the current account, but the title comes from the account
            // passed in as name. The first group node is attached under this id.
            u.NodeID = User.Identity.Name;
            u.ParentNode = ";root;";
            var user = db.Users.FirstOrDefault(o => o.Account == name);
            u.Title = user.Name + "(Người gửi)";
            list.Add(u);



            // The setting is '#'-separated entries of the form "title;id", and empty segments are
            // skipped. For "A;1#B;2#", A becomes the ";ct;" child of the user node and B becomes a
            // ";ph;" child of ";1;".
            String strNhomTKTh = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri;
            String[] nhomArr = strNhomTKTh.Split('#');

            String chutri = null;
            foreach (String nhom in nhomArr)
            {
                if (nhom != null && nhom != "")
                {
                    String[] data = nhom.Split(';');
                    var n = new clsLuongXuLy();
                    n.NodeID = ";" + data[1] + ";";
                    if (chutri == null)
                    {
                        n.RoleID = ";ct;";
                        n.Roles = ";Chủ trì;";
                        n.Title = data[0] + " -TH(Xử lý chính)";
                        chutri = ";" + data[1] + ";";
                        n.ParentNode = User.Identity.Name;
                    }
                    else
                    {
                        n.RoleID = ";ph;";
                        n.Roles = ";Phối hợp;";
                        n.Title = data[0] + " -TH(Phối hợp)";
                        n.ParentNode = chutri;
                    }
                    list.Add(n);
                }
            }

            return list;
        }
        #endregion

        #region Grid events

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                if (dataBoundItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // A row is bold unless the viewer list contains "account;". For example, with
                    // the list "a;b;" and user "b" the row is not bold.
                    dataBoundItem.Font.Bold = !dataBoundItem["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                    dataBoundItem.Font.Bold = true;
            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
        }
        #endregion
    }
}
