/*
 * Lists finished, still-displayed received documents that the signed-in user has starred, and
 * shows the selected one in the detail control vDetail. RadGrid1_NeedDataSource queries the
 * documents joined with their category, applies the star and optional search filters, and maps
 * each row to a clsVBDen that carries the label markup, read and star flags.
 * RadGrid1_ItemDataBound then turns those flags into images and bold text. On first render the
 * first row is selected and its detail is bound, and later selections take the same path. The star
 * command edits the stored star list, saves it and rebinds. All handlers share the db context that
 * Page_Load creates for each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;
using VOfficeProject;

public partial class VBTdoi_VBDenDaPhe : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in each Page_Load, so the grid and command handlers that run later in the same
    /// request use it.
    /// </summary>
    DataClassesDataContext db;
    public String mnuString = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            clsSession clsSS = new clsSession();
            List<Group> lstGr = clsSS.getGroupsByUserName(Page.User.Identity.Name);

            // Each known group name adds one code; two names share "truongphong", and unlisted
            // names add nothing.
            List<String> RoleCode = new List<String>();
            foreach (Group gr in lstGr)
            {
                switch (gr.Name)
                {
                    case "Chuyên viên":
                        RoleCode.Add("chuyenvien");
                        continue;
                    case "Đơn vị trực thuộc":
                        RoleCode.Add("donvi");
                        continue;
                    case "Văn thư":
                        RoleCode.Add("vanthu");
                        continue;
                    case "Tổng hợp":
                        RoleCode.Add("tonghop");
                        continue;
                    case "CVP":
                        RoleCode.Add("chanhvanphong");
                        continue;
                    case "Lãnh đạo":
                        RoleCode.Add("lanhdao");
                        continue;
                    case "Phó trưởng phòng":
                    case "LDP":
                        RoleCode.Add("truongphong");
                        continue;

                }
            }
        }
    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // Only on the first load; on postbacks the selection comes from the user.
        if (!IsPostBack)
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
    }

    private void bindSelected()
    {
        // Needs at least one selected row; the data key "Id" picks the document shown in vDetail.
        int Id = Convert.ToInt32(((RadGrid1.SelectedItems[0] as GridDataItem)).GetDataKeyValue("Id"));
        vDetail.Idx = Id;
        vDetail.bindData();

        // Rebind recreates the grid items and drops the selection, so the row index is kept first
        // and reselected afterwards; this assumes the row is still at that index after rebinding.
        int index = RadGrid1.SelectedItems[0].ItemIndex;
        RadGrid1.Rebind();
        RadGrid1.MasterTableView.Items[index].Selected = true;
    }

    #region Code lien quan toi tim kiem

    protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindSelected();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    #endregion


    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        String searchS = null;
        // An empty box leaves searchS null, which turns the whole text filter off.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            searchS = txtSearchKey.Text;
        }

        // Only finished documents still on display and starred by the current user are listed.
        // Stars are kept as account names each followed by ";", so the account is matched as a whole
        // entry (";" + name + ";" in ";" + list): "an" does not match "binhan;".
        var vbden = from vbd in db.VanBanDen_nqts
                    join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
                    where vbd.TrangThai == (int)DocumentReceivedStatus.DONE && vbd.TrangThaiHienThi == (int)DocumentDisplayStatus.STILL && (";" + vbd.VanBanDanhDau).Contains(";" + User.Identity.Name + ";") &&
                    (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) || vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.NguoiKy.Contains(searchS)))
                    select new
                    {
                        vbd.Id,
                        vbd.TheLoaiId,
                        vbd.DanhSachNguoiXem,
                        vbd.VanBanDanhDau,
                        vbd.SoVanBanDen,
                        vbd.SoGhiSo,
                        vbd.NoiGui,
                        vbd.NgayDen,
                        vbd.NguoiChuTri,
                        vbd.TrichYeu,
                        tl.MaTheLoai
                    };

        List<clsVBDen> list = new List<clsVBDen>();
        foreach (var b in vbden)
        {
            clsVBDen bind1 = new clsVBDen();
            bind1.Id = Convert.ToInt32(b.Id);

            // The category code picks the badge colour: "A" gets danger, "B" gets warning, and any
            // other code gets success.
            switch (b.MaTheLoai)
            {
                case "A":
                    bind1.TheLoai = "<span class='label label-danger'>" + b.MaTheLoai + "</span>";
                    break;
                case "B":
                    bind1.TheLoai = "<span class='label label-warning'>" + b.MaTheLoai + "</span>";
                    break;
                default:
                    bind1.TheLoai = "<span class='label label-success'>" + b.MaTheLoai + "</span>";
                    break;
            }

            //Check users is read or not
            if (b.DanhSachNguoiXem != null)
            {
                // Same whole-entry match as the filter, against the list of accounts that have
                // read the document; a null list means unread.
                bind1.IsRead = (";" + b.DanhSachNguoiXem).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                bind1.IsRead = false;
            }

            //Check document is farvorite or not
            if (b.VanBanDanhDau != null)
            {
                bind1.IsFarvorite = (";" + b.VanBanDanhDau).Contains(";" + User.Identity.Name + ";");
            }
            else
            {
                bind1.IsFarvorite = false;
            }
            // The image chosen here is applied to the star button in RadGrid1_ItemDataBound.
            if (bind1.IsFarvorite)
            {
                bind1.FarvoriteImg = "/images/star-lit4.png";
            }
            else
            {
                bind1.FarvoriteImg = "/images/star4.png";
            }

            //Bind to class
            bind1.SoVBDen = b.SoVanBanDen;
            bind1.SoVanBanGoc = b.SoGhiSo;
            bind1.NoiBanHanh = b.NoiGui;
            // The received date is also the key for the descending sort applied to the finished
            // list.
            bind1.NgayNhan = b.NgayDen;
            bind1.TrichYeu = b.TrichYeu;
            bind1.NguoiChuTri = b.NguoiChuTri;

            //Add to list to binding to data source
            list.Add(bind1);


        }

        //Sort by received date desc
        RadGrid1.DataSource = list.OrderByDescending(o => o.NgayNhan);

    }

    /// <summary>
    /// Only the arguments "Rebind" and "RebindAndNavigate" do anything; any other value is ignored.
    /// </summary>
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
            // PageCount comes from the previous binding, so this jumps to what was the last page
            // before the rebind.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }

    /// <summary>
    /// Builds a tree: a root, a node for the current account titled with the user named by name,
    /// then one node per entry of the "nhomtaikhoantonghop_order" setting. Entries are split on '#'
    /// and each one into label and code on ';'. The first entry becomes the main handler under the
    /// user, and every later entry coordinates under the first. Example: "P;x#Q;y" gives ";x;"
    /// under the user and ";y;" under ";x;".
    /// </summary>
    private List<clsLuongXuLy> getLuongXLRestore(String name)
    {

        var lstDataEmp = new List<clsLuongXuLy>()
        {
            new clsLuongXuLy()
            {
                NodeID = ";root;",
                Title = "Luồng xử lý",

            },
            new clsLuongXuLy()
            {
                NodeID = User.Identity.Name,
                ParentNode = ";root;",
                Title = db.Users.FirstOrDefault(o=>o.Account == name).Name + "(Người gửi)",

            },
        };

        //lấy danh sách nghiệp vụ trong bảng cấu hình
        var roles = db.ManualSettings.FirstOrDefault(o => o.Ma == "nhomtaikhoantonghop_order").GiaTri.Split('#');
        String parentNode = null;
        foreach (String s in roles)
        {
            // Skips empty pieces, such as the one after a trailing '#'.
            if (s != null && s != "")
            {
                var rl_tp = s.Split(';');
                var em = new clsLuongXuLy()
                {
                    NodeID = ";" + rl_tp[1] + ";",

                };

                // parentNode is still null only for the first non-empty entry.
                if (parentNode == null)
                {
                    em.RoleID = ";" + "ct" + ";";
                    em.Roles = ";" + "Chủ trì" + ";";
                    em.Title = rl_tp[0] + " -TH(Xử lý chính)";
                    parentNode = ";" + rl_tp[1] + ";";
                    em.ParentNode = User.Identity.Name;
                }
                else
                {
                    em.RoleID = ";" + "ph" + ";";
                    em.Roles = ";" + "Phối hợp" + ";";
                    em.Title = rl_tp[0] + " -TH(Phối hợp)";
                    em.ParentNode = parentNode;
                }


                lstDataEmp.Add(em);
            }
        }

        return lstDataEmp;
    }

    /// <summary>
    /// Header, footer and other non-data items are left unchanged.
    /// </summary>
    protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            var item = e.Item as GridDataItem;
            var b = (clsVBDen)item.DataItem;

            (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = b.FarvoriteImg;
            // The flag shows only when the current account is the lead person on the document;
            // otherwise the control is hidden.
            if (b.NguoiChuTri == User.Identity.Name)
            {
                (item["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";

            }
            else
            {
                item["ct"].Controls[0].Visible = false;
            }

            // Unread documents are shown in bold.
            if (!b.IsRead)
                item.Font.Bold = true;
        }
    }

    protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
    {
        // The star button toggles the current account in the document's star list.
        if (e.CommandName == "Farvorite")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var bind = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
            // Matches the account as a whole entry, as the listing filter does.
            if (bind.VanBanDanhDau != null && (";" + bind.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
            {
                // Removes the entry and keeps the "name;" format. Example: "binh;an;cuong;"
                // becomes ";binh;an;cuong;", then ";binh;cuong;", and Substring(1) gives
                // "binh;cuong;".
                bind.VanBanDanhDau = (";" + bind.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
            }
            else
            {
                if (bind.VanBanDanhDau != null)
                {
                    // Appending "name;" keeps every entry ";"-terminated, which the whole-entry
                    // match relies on.
                    bind.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    bind.VanBanDanhDau = User.Identity.Name + ";";
                }
            }
            // The change is saved before rebinding, so an unstarred document drops out of the list
            // on the rebind.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }


    }
}
