/*
 * Lists documents fetched from the web service returned by wsCache.GetWebService() in a Telerik
 * RadGrid, filtered by the text in txtSearchKey. On the first request it turns the user's group
 * names into role keys that decide whether hlChoYKien is shown. The grid gets its rows in
 * RadGrid1_NeedDataSource, and RadGrid1_ItemDataBound styles each row. Selecting a row passes its
 * Id to vDetail.bindData. The favorite command and the AJAX arguments "Rebind" and
 * "RebindAndNavigate" each end in RadGrid1.Rebind(), which fetches the rows again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
using VOfficeProject.wsCuc;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucChuyen : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
            // Groups are looked up only on the first GET; postbacks skip this, and the control
            // keeps the visibility it was given then.
            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                
                               
                // Groups come from the session helper, keyed by the login name of the current
                // user.
                List<Group> lGroups = session.getGroupsByUserName(Page.User.Identity.Name);
                // lCheck can hold duplicates: "Phó trưởng phòng" and "LDP" both add "truongphong".
                // The test below only asks whether a key occurs at all, so duplicates have no
                // effect.
                List<string> lCheck = new List<string>();

                foreach (Group g in lGroups)
                {
                    // A string switch is ordinal and case-sensitive, so a group name must match
                    // exactly. Any group not listed adds no key.
                    switch (g.Name)
                    {
                        case ("Chuyên viên"):
                            {
                                lCheck.Add("chuyenvien");
                                break;
                            }
                        case ("Đơn vị trực thuộc"):
                            {
                                lCheck.Add("donvi");
                                break;
                            }
                        case ("Văn thư"):
                            {
                                lCheck.Add("vanthu");
                                break;
                            }
                        case ("Tổng hợp"):
                            {
                                lCheck.Add("tonghop");
                                break;
                            }
                        case ("CVP"):
                            {
                                lCheck.Add("chanhvanphong");
                                break;
                            }
                        case ("Lãnh đạo"):
                            {
                                lCheck.Add("lanhdao");
                                break;
                            }
                        case ("Phó trưởng phòng"):
                            {
                                lCheck.Add("truongphong");
                                break;
                            }
                        case ("LDP"):
                            {
                                lCheck.Add("truongphong");
                                break;
                            }
                    }
                }


                // True when at least one of the user's groups mapped to "donvi".
                if (lCheck.Where(o => o == "donvi").Count() > 0)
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

        /// <summary>
        /// Reads the "Id" data key of the first selected item, loads it into the detail control,
        /// then marks the grid row at that item's ItemIndex as selected. With no selection,
        /// SelectedItems[0] throws and the empty catch leaves the detail control as it was.
        /// </summary>
        private void bindSelected()
        {
            try
            {
                int id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                vDetail.bindData(id);
                int index = RadGrid1.SelectedItems[0].ItemIndex;
                RadGrid1.MasterTableView.Items[index].Selected = true;
            }
            catch (Exception)
            {

            }
        }

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }
        #region Event

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Resets to page one so that a new search does not open on the previous result's page
            // index, which may not exist in the new set.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        #endregion Event

        #region Grid Events

        /// <summary>
        /// The grid raises this whenever it needs rows: on Rebind, paging or sorting. An empty
        /// search box sends "" to the service. If the call throws, DataSource is never assigned.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {

            try
            {
                String searchKey = "";
                if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                {
                    searchKey = txtSearchKey.Text;
                }

                // The service returns an array of clsVBDen. RadGrid1_ItemDataBound relies on this
                // when it casts each DataItem.
                wsCuc.clsVBDen[] tbDocs = wsCache.GetWebService().getVBDenTuNgaoi(searchKey);
                RadGrid1.DataSource = tbDocs;
            }
            catch (Exception)
            {

            }
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // Client-side code raises these requests. Both branches clear the user's sorting and
            // grouping before rebinding, so rows come back in service order.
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
                // PageCount is read before the rebind, so it describes the current data. For
                // example, 45 rows at 10 per page gives PageCount 5, and the index is set to 4,
                // the last page.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                // DataItem is only available during binding, which is why row-specific visuals are
                // set here and not later.
                wsCuc.clsVBDen row = (wsCuc.clsVBDen)item.DataItem;


                //Cập nhật hình trạng thái
                ((item["Farvorite"].Controls[0] as ImageButton).ImageUrl) = row.FarvoriteImg;

                // The flag shows only when NguoiChuTri equals the logged-in name exactly.
                // Otherwise the image control is hidden rather than left without a URL.
                if (row.NguoiChuTri == User.Identity.Name)
                {
                    ((item["ct"].Controls[0] as Image).ImageUrl) = "/images/flag.png";
                }
                else
                {
                    item["ct"].Controls[0].Visible = false;
                }


                //bold item chua doc
                if (!row.IsRead)
                {
                    item.Font.Bold = true;
                }
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // "Farvorite" is the only command handled. Any other command name falls through and
            // does nothing.
            switch (e.CommandName)
            {
                case ("Farvorite"):
                    {
                        int Id = Convert.ToInt32((e.Item as GridEditableItem).GetDataKeyValue("Id"));
                        // The service call changes the favorite state, and the rebind fetches
                        // fresh data so that FarvoriteImg reflects the new state.
                        wsCache.GetWebService().VBDenTuNgoai_CheckFavorite(Id);
                        RadGrid1.Rebind();
                        break;
                    }
            }
        }
        #endregion Grid Event

        public string mnuString = "";
    }
}
