/*
 * Lists outgoing interconnection documents from the web service in a grid, with an optional search
 * key, and shows the selected one in the vDetail control. On the first request, the user's group
 * names are mapped to role keys, and the hlLayLai link is shown only when the key "vanthu" is
 * present. Each row is bolded while the current user's name is missing from its
 * semicolon-separated viewer list, and selecting a row unbolds it. Ajax requests with "Rebind" or
 * "RebindAndNavigate" clear grouping and reload the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.LienThong
{
    public partial class LTBVBDi : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!Page.IsPostBack)
            {
                clsSession Session = new clsSession();
                List<Group> groupList = Session.getGroupsByUserName(Page.User.Identity.Name);

                // Role keys can repeat, since PCVP and CVP both add "chanhvanphong", and only
                // "vanthu" is read afterwards.
                List<string> group = new List<string>();

                foreach (Group g in groupList)
                {
                    // Group names that match no case add nothing.
                    switch (g.Name)
                    {
                        case "Chuyên viên":
                            group.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            group.Add("donvi");
                            break;
                        case "Văn thư":
                            group.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            group.Add("tonghop");
                            break;
                        case "PCVP":
                        case "CVP":
                            group.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            group.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                        case "TB":
                            group.Add("truongphong");
                            break;
                    }
                }

                // This check runs only on the first request, not on postbacks.
                if (group.Where(o => o == "vanthu").Count() > 0)
                {
                    this.hlLayLai.Visible = true;
                }
            }
        }      

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            
        }

        private void bindSelected()
        {
            string Id = string.Empty;
            try
            {
                if (this.RadGrid1.SelectedItems.Count > 0)
                {

                    // Only the first selected item's DocId data key is used, even if several rows
                    // are selected.
                    Id = ((GridDataItem)this.RadGrid1.SelectedItems[0]).GetDataKeyValue("DocId").ToString();
                    // DocId must be set before bindData so that the detail control loads the
                    // chosen document.
                    vDetail.DocId = Id;
                    vDetail.bindData();
                }

            }
            catch (Exception ex) { }
            //bold item khi xem chi tiết
            int row = ((GridDataItem)this.RadGrid1.SelectedItems[0]).ItemIndex;
            // Unbolding marks the row as read on screen until the next rebind, when ItemDataBound
            // recomputes boldness from the viewer list.
            this.RadGrid1.MasterTableView.Items[row].Font.Bold = false;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string keySearch = null;

            // An empty box leaves keySearch null rather than an empty string, so the service gets
            // null when there is no filter.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                keySearch = txtSearchKey.Text;
            }

            // The service is called on every NeedDataSource, which btnSearch_Click and the ajax
            // handler trigger through Rebind.
            wsCuc.clsLienThongDi[] items = Old_App_Code.wsCache.GetWebService().LT_getVBDiLst(keySearch);
                
            this.RadGrid1.DataSource = items;
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {

                // Grouping is cleared before rebinding so the grid returns to a flat list.
                this.RadGrid1.MasterTableView.GroupByExpressions.Clear();

                this.RadGrid1.Rebind();
            }
            if (e.Argument == "RebindAndNavigate")
            {

                this.RadGrid1.MasterTableView.GroupByExpressions.Clear();

                // PageCount comes from the previous binding, so with 5 pages the index becomes 4
                // before the reload.
                this.RadGrid1.MasterTableView.CurrentPageIndex = this.RadGrid1.MasterTableView.PageCount - 1;

                this.RadGrid1.Rebind();

            }
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem databoundItem = e.Item as GridDataItem;
                
                #region "Handle Bold row, change color status"
                if (databoundItem["DanhSachNguoiXem"].Text.Length>0)
                {
                    bool isUnread = false;
                    // A user counts as a viewer when the list starts with "name;" or contains
                    // ";name;". For example, with the list "u1;u2;" and user "u2", ";u2;" matches,
                    // so the row is not bold. An entry without a trailing ";" is not matched.
                    if (!databoundItem["DanhSachNguoiXem"].Text.StartsWith(Old_App_Code.wsCache.UserName+";") && 
                        !databoundItem["DanhSachNguoiXem"].Text.Contains(";" + Old_App_Code.wsCache.UserName + ";"))
                    {
                        isUnread = true;
                    }
                    databoundItem.Font.Bold = isUnread;
                }
                else
                {
                    // An empty viewer list means nobody has opened the document, so the row is
                    // bold.
                    databoundItem.Font.Bold = true;
                }

                // Convert trạng thái điện tự IsDone thành string tiếng việt để hiển thị trên gridview.
                int trangThai = 0;
                // An empty IsDone cell stays 0, and non-numeric text makes Convert.ToInt32 throw a
                // FormatException.
                if (databoundItem["IsDone"].Text.Length > 0)
                {
                    trangThai = Convert.ToInt32(databoundItem["IsDone"].Text);
                }
                // The cell's numeric status is replaced by the text that getTrangThaiGui returns
                // for it.
                databoundItem["IsDone"].Text = rfLienThongBo.getTrangThaiGui(trangThai);
                #endregion
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            
        }
    }
}
