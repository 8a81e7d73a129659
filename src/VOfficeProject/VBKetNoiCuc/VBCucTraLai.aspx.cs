/*
 * Lists the documents returned by the web service's getVBDonViGui_TraLai search in a Telerik
 * RadGrid and shows the selected row in the vDetail control. Users can delete the selected rows or
 * mark a row as a favorite. RadGrid1_NeedDataSource supplies the rows, and RadGrid1_ItemDataBound
 * styles each one. On the first request, PreRender selects row 0 and calls bindSelected to fill
 * the detail view. Search, delete, favorite and AJAX "Rebind" requests all end in RadGrid1.Rebind,
 * which raises NeedDataSource again with the current txtSearchKey text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucTraLai : System.Web.UI.Page
    {
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The group lookup runs only on the first GET; postbacks skip the session call.
            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                List<Group> lst = session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstGroupName = new List<string>();
                foreach (Group group in lst)
                {
                    // Group names that match no case add nothing. "Phó trưởng phòng" and "LDP"
                    // both map to "truongphong", so a user in both groups gets that key twice.
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lstGroupName.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstGroupName.Add("donvi");
                            break;
                        case "Văn thư":
                            lstGroupName.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstGroupName.Add("tonghop");
                            break;
                        case "CVP":
                            lstGroupName.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstGroupName.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstGroupName.Add("truongphong");
                            break;
                    }
                }
            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // This runs only on the first request and only when the bound page has rows. With an
            // empty result nothing is selected and vDetail is never bound.
            if (((!IsPostBack) && (RadGrid1.MasterTableView.Items.Count > 0)))
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }

        /// <summary>
        /// Takes the first selected row, reads its "Id" data key and passes it to vDetail.bindData.
        /// With no selection, SelectedItems[0] throws and the empty catch leaves the detail view as
        /// it was.
        /// </summary>
        private void bindSelected()
        {
            try
            {
                GridDataItem selectedItem = RadGrid1.SelectedItems[0] as GridDataItem;
                Int32 Id = Convert.ToInt32(selectedItem.GetDataKeyValue("Id"));
                vDetail.bindData(Id);
                Int32 itemIndex = selectedItem.ItemIndex;
                RadGrid1.MasterTableView.Items[itemIndex].Selected = true;

            }
            catch (Exception) { }
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Going back to page 0 stops a shorter result set from leaving the grid on a page past
            // its new PageCount.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                string key = "";
                // A null or empty box sends "" as the key.
                if ((txtSearchKey.Text != null) && (txtSearchKey.Text.Length > 0))
                {
                    key = txtSearchKey.Text;
                }


                // If the service call throws, the catch leaves DataSource unset for this binding.
                wsCuc.clsVBDen[] arrDeny = Old_App_Code.wsCache.GetWebService().getVBDonViGui_TraLai(key);
                RadGrid1.DataSource = arrDeny;
            }
            catch (Exception ex)
            {
            }
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // Each selected row is deleted by its own service call. The first failure returns at
            // once: later rows are not tried and the grid is not rebound, but rows already deleted
            // stay deleted.
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {

                        Int32 id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        Old_App_Code.wsCache.GetWebService().DeleteDV_guiVB(id);
                    }
                    catch (Exception ex) { return; }
                }
            }
            RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {

            if (e.Argument == "Rebind")
            {
                // Sort and group expressions are cleared so the rebound rows come back in the
                // service's own order.
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();

            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // PageCount is read before Rebind, so it counts pages of the data bound so far.
                // For example, 5 pages give index 4.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                // DataItem is only set while the grid binds, and the cast relies on NeedDataSource
                // binding a clsVBDen array.
                wsCuc.clsVBDen item = (wsCuc.clsVBDen)dataBoundItem.DataItem;
                ImageButton imgbtn = (dataBoundItem["Farvorite"].Controls[0] as ImageButton);
                imgbtn.ImageUrl = item.FarvoriteImg;
                // The flag image shows only when NguoiChuTri equals the login name exactly.
                // Otherwise the cell's control is hidden.
                if (item.NguoiChuTri == this.User.Identity.Name)
                {
                    Image img = (dataBoundItem["ct"].Controls[0] as Image);
                    img.ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataBoundItem["ct"].Controls[0].Visible = false;
                }
                if (!item.IsRead)
                {
                    dataBoundItem.Font.Bold = true;
                }
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                // The row's "Id" key is sent to VBDenTuNgoai_CheckFavorite. The rebind then
                // reloads FarvoriteImg, so the icon reflects the stored state.
                Int32 id = Convert.ToInt32((e.Item as GridDataItem).GetDataKeyValue("Id"));
                Old_App_Code.wsCache.GetWebService().VBDenTuNgoai_CheckFavorite(id);
                RadGrid1.Rebind();
            }
        }


    }
}
