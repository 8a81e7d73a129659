/*
 * Shows documents fetched through wsCache.GetWebService().getVBDenTuCuc in RadGrid1, and the
 * selected row's detail in wsVBDiDetail. NeedDataSource supplies the rows on every bind, and
 * ItemDataBound then styles each row from its wsCuc.clsVBDi data. SelectedIndexChanged and
 * ItemCommand react to user clicks, and AjaxRequest lets client script force a rebind. On the
 * first request, Page_Load turns the user's group names into role tokens.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucGui : System.Web.UI.Page
    {
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                clsSession cls = new clsSession();
                List<Group> lstGroup = cls.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstLoaiNguoiDung = new List<string>();
                foreach (Group item in lstGroup)
                {
                    // Group names must match exactly, and unmatched names add nothing. Two names
                    // both map to truongphong. A user in several groups gets one token per group,
                    // duplicates included.
                    switch (item.Name)
                    {
                        case "Chuyên viên":
                            lstLoaiNguoiDung.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstLoaiNguoiDung.Add("donvi");
                            break;
                        case "Văn thư":
                            lstLoaiNguoiDung.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstLoaiNguoiDung.Add("tonghop");
                            break;
                        case "CVP":
                            lstLoaiNguoiDung.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstLoaiNguoiDung.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            lstLoaiNguoiDung.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }

                // Counts only the donvi tokens. The other tokens collected above are not read
                // again.
                int CountLanhDaoCuaCuc = lstLoaiNguoiDung.Where(o => o == "donvi").Count();

                if (CountLanhDaoCuaCuc > 0)
                {
                    hlChoYKien.Visible = true;
                }
                else
                {
                    hlChoYKien.Visible = true;
                }
            }

        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {

        }

        #region RadGrid Event
        private void bindSelected()
        {
            try
            {
                // Reads the Id key of the first selected row. If no row is selected or the key is
                // not an int, the exception is caught and the detail view stays as it was.
                GridEditableItem item = RadGrid1.SelectedItems[0] as GridDataItem;
                int iVBID = Convert.ToInt32(item.GetDataKeyValue("Id"));

                wsVBDiDetail.bindData(iVBID);
                // Marks the same row selected again in MasterTableView.Items, looked up by its
                // ItemIndex.
                int indexOfSelected = ((GridDataItem)RadGrid1.SelectedItems[0]).ItemIndex;
                RadGrid1.MasterTableView.Items[indexOfSelected].Selected = true;
            }
            catch (Exception ex)
            {
            }
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Resets to page 0 before rebinding, so a new search does not open on a page past the
            // end of its results.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            this.RadGrid1.Rebind();

        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                string key = "";
                // An empty box sends an empty string, not null, to the service.
                if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                {
                    key = txtSearchKey.Text;
                }
                // Sorting happens in memory after the service call, with the newest NgayVanBan
                // first. Any exception leaves DataSource unset.
                var lst = wsCache.GetWebService().getVBDenTuCuc(key).OrderByDescending(o => o.NgayVanBan);
                RadGrid1.DataSource = lst;
            }
            catch (Exception ex)
            {
            }
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // Uses the page count from before the rebind. With 5 pages, the grid moves to
                // index 4, the last page. Any other argument is ignored.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataBoundItem = e.Item as GridDataItem;
                // The cast throws unless the data source yields clsVBDi items.
                VOfficeProject.wsCuc.clsVBDi data = (VOfficeProject.wsCuc.clsVBDi)dataBoundItem.DataItem;
                ((ImageButton)dataBoundItem["Farvorite"].Controls[0]).ImageUrl = data.FarvoriteImg;

                // Flags only rows whose NguoiChuTri exactly equals the signed-in user's name.
                // Other rows hide the ct image.
                if (data.NguoiChuTri == this.User.Identity.Name)
                {
                    ((Image)dataBoundItem["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else
                {
                    dataBoundItem["ct"].Controls[0].Visible = false;
                }

                // Unread rows are shown in bold.
                if (!data.IsRead)
                {
                    dataBoundItem.Font.Bold = true;
                }
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                // Sends the row's Id to VBDenTuCuc_CheckFavorite, then rebinds so the next
                // ItemDataBound pass shows the FarvoriteImg the service returns.
                int Id = Convert.ToInt32(((GridDataItem)e.Item).GetDataKeyValue("Id"));
                wsCache.GetWebService().VBDenTuCuc_CheckFavorite(Id);
                RadGrid1.Rebind();
            }
        }
        #endregion
    }
}
