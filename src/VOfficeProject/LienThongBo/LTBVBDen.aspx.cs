/*
 * Lists the documents returned by LT_getVBDenLst in a RadGrid and shows the selected one in
 * vDetail, for users whose groups grant access. On first load the user's group names are mapped to
 * permission keywords and the list is stored in Session under "Quyen" plus a random page id kept
 * in ViewState, so each open copy of the page has its own entry. Later handlers read that list
 * back by the same key. The grid is refilled from the search box by the button or by client AJAX
 * requests, and each row is styled by its read state and status text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Runtime.Versioning;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;
using VOfficeProject;
namespace VOfficeProject.LienThongBo
{
    public class LTBVBDen : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on every request in Page_Load; bindSelected uses it to look up
        /// VanBanDen_nqts.
        /// </summary>
        DataClassesDataContext db;
        protected RadCodeBlock RadCodeBlock2;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow CapNhatTrangThaiDialog;
        protected RadWindow UpdateDialog;
        protected RadWindow EditDialog;
        protected RadWindow ChuyenXuLyxDialog;
        protected RadWindow DetailDialog;
        protected RadWindow SinhNhatWinDialog;
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel LoadingPanel1;
        protected HtmlGenericControl mnu;
        protected HyperLink hlVaoSo;
        protected HyperLink hlCapNhatVBDaVaoSo;
        protected HyperLink hlCapNhat;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane4;
        protected RadGrid RadGrid1;
        protected RadSplitBar Radsplitbar4;
        protected RadPane Radpane5;
        protected wsLienThongDetail vDetail;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Set only on the first request; ViewState carries it across postbacks so the
                // Session key stays stable for this page instance.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                clsSession os = new clsSession();
                List<Group> lst = os.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> lstPermissions = new List<string>();
                // Group names must match exactly; unknown names add nothing. Several groups map to
                // the same keyword (PCVP and CVP both add "chanhvanphong"), and the duplicates do
                // no harm because every later check only counts matches.
                foreach (Group itemGr in lst)
                {
                    switch (itemGr.Name)
                    {
                        case "Chuyên viên":
                            lstPermissions.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            lstPermissions.Add("donvi");
                            break;
                        case "Văn thư":
                            lstPermissions.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lstPermissions.Add("tonghop");
                            break;
                        case "PCVP":
                            lstPermissions.Add("chanhvanphong");
                            break;
                        case "CVP":
                            lstPermissions.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            lstPermissions.Add("lanhdao");
                            break;

                        case "TB":
                            lstPermissions.Add("truongphong");
                            break;

                        case "Phó trưởng phòng":
                            lstPermissions.Add("truongphong");
                            break;

                        case "LDP":
                            lstPermissions.Add("truongphong");
                            break;
                    }
                }
                // Stored before the access check, so bindSelected can always find the list under
                // this key on later postbacks.
                Session["Quyen" + this.ViewState["_PageID"]] = lstPermissions;

                // Response.Redirect without an endResponse argument ends the response, so users
                // with none of the three keywords never reach the code below. A user with only
                // "tonghop" passes but gets none of the three links.
                if (lstPermissions.Where(o => o == "chanhvanphong" || o == "vanthu" || o == "tonghop").Count() < 1) Response.Redirect("/NotPermission.html");

                if (lstPermissions.Where(o => o == "chanhvanphong" || o == "vanthu").Count() > 0)
                {
                    hlVaoSo.Visible = true;
                    hlCapNhatVBDaVaoSo.Visible = true;
                    hlCapNhat.Visible = true;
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
        /// <summary>
        /// Reads the first selected row's DocId key and Code cell, shows hlCapNhatVBDaVaoSo only to
        /// "vanthu" holders when VanBanDen_nqts has a row whose SoGhiSo equals that Code, then
        /// hands DocId to vDetail and calls its bindData. Errors inside the try are swallowed.
        /// </summary>
        private void bindSelected()
        {
            try
            {

                if (RadGrid1.SelectedItems.Count > 0)
                {
                    var item = RadGrid1.SelectedItems[0] as GridDataItem;
                    string docid = item.GetDataKeyValue("DocId").ToString();
                    string Code = item["Code"].Text;

                    // Hidden first so the link's state from a previously selected row does not
                    // carry over.
                    hlCapNhatVBDaVaoSo.Visible = false;
                    if (((List<string>)Session["Quyen" + this.ViewState["_PageID"]]).Where(o => o == "vanthu").Count() > 0)
                    {
                        if (db.VanBanDen_nqts.Count(o => o.SoGhiSo.Equals(Code)) > 0)
                        {
                            hlCapNhatVBDaVaoSo.Visible = true;
                        }
                    }


                    vDetail.DocId = docid;
                    vDetail.bindData();
                }
            }
            catch (Exception ex) { }

            // Un-bolds the selected row, since ItemDataBound marks rows bold while the current
            // user is not yet in their viewer list.
            int s = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
            RadGrid1.MasterTableView.Items[s].Font.Bold = false;

        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Called by the grid whenever it needs rows, including after Rebind; an empty search box
        /// passes an empty string. If the service call throws, the error is swallowed and no new
        /// DataSource is set.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            try
            {
                string textsearch = "";
                if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                {
                    textsearch = txtSearchKey.Text;

                }

                RadGrid1.DataSource = wsCache.GetWebService().LT_getVBDenLst(textsearch);
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Client script sends the argument string. "Rebind" drops any grouping and reloads;
        /// "RebindAndNavigate" also jumps to the last page, using the page count from before the
        /// reload (PageCount 3 gives index 2). Any other argument is ignored.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                RadGrid1.MasterTableView.GroupByExpressions.Clear();

                RadGrid1.Rebind();
            }
            else
                if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.MasterTableView.CurrentPageIndex =
                    RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                // Retrieve the current GridDataItem object
                GridDataItem dataItem = e.Item as GridDataItem;

                // DanhSachNguoiXem holds user names, each followed by ';'. The row is bold when
                // the current user is absent. With "ann;bob;", user bob matches ";bob;" and user
                // ann matches the StartsWith test, which covers the first entry because it has no
                // leading ';'. An empty list always means bold.
                if (dataItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataItem.Font.Bold = !(dataItem["DanhSachNguoiXem"].Text.StartsWith(wsCache.UserName + ";")
                                   || dataItem["DanhSachNguoiXem"].Text.Contains(";" + wsCache.UserName + ";"));
                }
                else
                {
                    dataItem.Font.Bold = true;
                }
                // The status cell is always bold. The switch then sets only its colour, compared
                // against the exact cell text. "Khởi tạo" and "Đã đến" keep the default colour,
                // and any status not listed turns green.
                dataItem["TenTrangThai"].Font.Bold = true;
                switch (dataItem["TenTrangThai"].Text)
                {
                    case "Khởi tạo":
                        dataItem["TenTrangThai"].Font.Bold = true;
                        break;

                    case "Đã đến":
                        dataItem["TenTrangThai"].Font.Bold = true;
                        break;

                    case "Từ chối tiếp nhận":
                        dataItem["TenTrangThai"].ForeColor = System.Drawing.Color.Red;
                        break;

                    case "Yêu cầu lấy lại":
                        dataItem["TenTrangThai"].ForeColor = Color.Purple;
                        break;

                    case "Đồng ý yêu cầu cập nhật, lấy lại":
                        dataItem["TenTrangThai"].ForeColor = Color.Blue;
                        break;

                    case "Từ chối yêu cầu cập nhật, lấy lại":
                        dataItem["TenTrangThai"].ForeColor = Color.Red;
                        break;

                    default:
                        dataItem["TenTrangThai"].ForeColor = System.Drawing.Color.Green;
                        break;
                }
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {

        }
    }
}
