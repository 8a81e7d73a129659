/*
 * Lists incoming documents whose status code is 2, whose IsDang flag is null or false, and whose
 * processing deadline is no more than two days from today (overdue ones included), filtered by
 * year and a search text. On the first request Page_Load turns the user's group names into role
 * keys and stores them in Session under a random per-page key held in ViewState, then shows action
 * links for those roles. RadGrid1_NeedDataSource builds the query, RadGrid1_ItemDataBound
 * decorates each row, and bindSelected passes the selected row's Id to the vDetail control. Row
 * commands delete the selected documents or toggle the current user in a semicolon-separated
 * favourites list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data.SqlClient;
using System.Globalization;
using VOfficeProject.Old_App_Code;
using Telerik.Web.UI;

namespace VOfficeProject.VBDen
{
    public partial class VBDaPhe_QuaHan : System.Web.UI.Page
    {
        public string mnuString = "";
        /// <summary>
        /// Created anew in Page_Load on every request; the grid and click handlers run later in the
        /// page lifecycle and use this instance.
        /// </summary>
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // The random id stays in ViewState across postbacks, so each open copy of this
                // page gets its own Session key for its role list.
                ViewState["_PageID"] = new Random().Next().ToString();

                clsSession _session = new clsSession();
                List<Group> groups = _session.getGroupsByUserName(Page.User.Identity.Name);

                List<string> myRole = new List<string>();
                // Group names with no case are ignored. "Phó trưởng phòng" and "LDP" both map to
                // "truongphong", so one user can get that key twice.
                foreach (Group o in groups)
                {
                    switch (o.Name)
                    {
                        case "Chuyên viên":
                            myRole.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            myRole.Add("donvi");
                            break;
                        case "Chỉnh sửa luồng xử lý":
                            myRole.Add("chinhsuaLXL");
                            break;
                        case "Văn thư":
                            myRole.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            myRole.Add("tonghop");
                            break;
                        case "CVP":
                            myRole.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            myRole.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            myRole.Add("truongphong");
                            break;
                    }
                }

                Session["Quyen" + ViewState["_PageID"]] = myRole;
                // These checks only switch links on and never hide them, so a user with several
                // roles gets every link any of those roles allows.
                if (myRole.Where(o => o == "vanthu" || o == "chanhvanphong").Count() > 0)
                {
                    hlThemMoi.Visible = true;
                    hlChuyenXuLy.Visible = true;
                    hlXoa.Visible = true;
                }
                if (myRole.Where(o => o == "chinhsuaLXL").Count() > 0)
                {
                    hlChuyenXuLy.Visible = true;
                }
                if (myRole.Where(o => o == "lanhdao").Count() > 0)
                {
                    hlChuyenXuLy.Visible = true;
                    hlChoYKien.Visible = true;
                }

                // The current year is selected only when the combo holds an item with that exact
                // text; otherwise the combo's default selection stays.
                XuLy.bindYear(rcbYear);
                String curYear=DateTime.Now.Year.ToString();
                RadComboBoxItem foundItem = rcbYear.FindItemByText(curYear);
                if(foundItem!=null)
                {
                    foundItem.Selected = true;
                }
            }
        }


        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            // Runs only on the first request. On postbacks the detail panel is refreshed through
            // the MyClick1 command instead.
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
        void bindSelected()
        {
            // Expects at least one selected row, because SelectedItems[0] is read directly.
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            vDetail.Idx = Id;
            vDetail.bindData();
            GridDataItem dataItem = (GridDataItem)RadGrid1.SelectedItems[0];
            var selRowIndex = dataItem.ItemIndex;

            // Reads the role list that Page_Load stored under this page's key. The status text
            // compared below is the label RadGrid1_ItemDataBound wrote, such as "Vào sổ", not the
            // numeric code. For users without the vanthu role, the link keeps its current
            // visibility.
            List<string> ListRole = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            if (ListRole.Where(o => o == "vanthu").Count() > 0)
            {
                switch (dataItem["TrangThai"].Text)
                {
                    case "Vào sổ": hlKySoVBDen_TrinhPheDuyet.Visible = true;
                        break;
                    case "Trình phê duyệt": hlKySoVBDen_TrinhPheDuyet.Visible = true;
                        break;
                    default: hlKySoVBDen_TrinhPheDuyet.Visible = false;
                        break;
                }
            }

            // Clears the bold that RadGrid1_ItemDataBound sets on unread rows, for the row now
            // open in the detail panel.
            RadGrid1.MasterTableView.Items[selRowIndex].Font.Bold = false;
        }



        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returns to the first page, because the new filter may give fewer pages than the
            // current page index.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // The Id cell text of each selected row is parsed. File rows whose VanBanFileId equals
            // the document Id are queued for deletion before the document itself. All deletions
            // are sent in the single SubmitChanges call.
            foreach (GridDataItem dataItem in RadGrid1.SelectedItems)
            {
                int id = Convert.ToInt32(dataItem["Id"].Text);
                VanBanDen_garlero detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == id);

                db.VanBanDennqtfiles.DeleteAllOnSubmit(db.VanBanDennqtfiles.Where(o => o.VanBanFileId == detail.Id));

                db.VanBanDen_nqts.DeleteOnSubmit(detail);
            }
            db.SubmitChanges();
            RadGrid1.Rebind();

        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Anonymous-type properties are read-only, so each step replaces the whole object.
            // Year 0 means no year filter and a null searchS means no text filter.
            var ob = new { Year = 0, searchS = (string)null };
            ob = new
            {
                Year = 0,
                searchS = (string)null
            };
            // "Tất cả" keeps Year at 0. Any other item's text is converted to an int and compared
            // with the Nam column.
            if (rcbYear.SelectedItem.Text == "Tất cả")
            {
                ob = new
                {
                    Year = ob.Year
                ,
                    searchS = ob.searchS
                };
            }
            else
            {
                ob = new
                {
                    Year = Convert.ToInt32(rcbYear.SelectedItem.Text)
                ,
                    searchS = ob.searchS
                };
            }
            // searchS is reset to null so that only a non-empty textbox turns the text filter on.
            ob = new
            {
                Year = ob.Year
            ,
                searchS = (string)null
            };
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                ob = new
                {
                    Year = ob.Year
                ,
                    searchS = txtSearchKey.Text
                };
            }
            // Inner join on TheLoaiId, so documents with no matching DM_TheLoais row are left out.
            // The deadline test keeps anything due up to today plus two days: if today is the
            // 10th, a deadline on the 12th is listed and one on the 13th is not. The search
            // matches a substring in any of the listed columns, including the KhongDau copies. The
            // query is deferred and runs when it is enumerated or bound.
            var _source =
               from vbd in db.VanBanDen_nqts
               join tl in db.DM_TheLoais on vbd.TheLoaiId equals tl.Id
               where (ob.Year == 0 || vbd.Nam == ob.Year)//Điều kiện năm
                && (vbd.IsDang == null || !vbd.IsDang.Value) //vb không ở trạng thái đang xử lý
                && (vbd.TrangThai == 2 && (vbd.HanXuLy != null && vbd.HanXuLy <= DateTime.Now.Date.AddDays(2))) // vb đã chuyển xử lý và có hạn xử lý không quá 2 ngày tới
                &&
                (
                ob.searchS == null
                 ||
                 (ob.searchS != null &&
                 (
                 (vbd.SoVanBanDen.ToString().Contains(ob.searchS))
                 || (vbd.SoGhiSo.Contains(ob.searchS))
                 || (vbd.NoiGui.Contains(ob.searchS))
                 || (vbd.NoiGuiKhongDau.Contains(ob.searchS))
                 || (vbd.TrichYeu.Contains(ob.searchS))
                 || (vbd.TrichYeuKhongDau.Contains(ob.searchS))
                 || (vbd.NguoiKy.Contains(ob.searchS))
                 )
                ))
               orderby vbd.Id descending
               select new
               {
                   // Id is cast to long in the projection, so the grid's Id column holds a long in
                   // both branches below.
                   Id = (long)vbd.Id,
                   vbd.TheLoaiId,
                   vbd.DanhSachNguoiXem,
                   vbd.VanBanDanhDau,
                   vbd.SoVanBanDen,
                   vbd.SoGhiSo,
                   vbd.NoiGui,
                   vbd.NgayDen,
                   vbd.HanXuLy,
                   vbd.NguoiChuTri,
                   vbd.NguoiXuLyChinh,
                   vbd.TrichYeu,
                   vbd.TrangThai,
                   vbd.IsDang,
                   tl.MaTheLoai,
                   tl.TenTheLoai
               };



            // Enumerating _source runs the query here, then each row is copied so it can carry an
            // IsRead flag. OrderBy is stable in LINQ to Objects and false sorts before true, so
            // unread rows come first and each group keeps its Id-descending order.
            if (chkUuTienChuaDoc.Checked)
            {
                List<clsVBDen_VBChuaXuLy> source = new List<clsVBDen_VBChuaXuLy>();
                foreach (var o in _source)
                {
                    clsVBDen_VBChuaXuLy vb = new clsVBDen_VBChuaXuLy();
                    vb.Id = o.Id;
                    vb.TheLoaiId = o.TheLoaiId;
                    vb.DanhSachNguoiXem = o.DanhSachNguoiXem;
                    vb.VanBanDanhDau = o.VanBanDanhDau;
                    vb.SoVanBanDen = o.SoVanBanDen;
                    vb.SoGhiSo = o.SoGhiSo;
                    vb.NoiGui = o.NoiGui;
                    vb.NgayDen = o.NgayDen;
                    vb.HanXuLy = o.HanXuLy;
                    vb.TrichYeu = o.TrichYeu;
                    vb.NguoiChuTri = o.NguoiChuTri;
                    vb.NguoiXuLyChinh = o.NguoiXuLyChinh;
                    vb.MaTheLoai = o.MaTheLoai;
                    vb.TenTheLoai = o.TenTheLoai;
                    // A null IsDang becomes false and a null TrangThai becomes 0.
                    vb.IsDang = o.IsDang == true ? true : false;
                    vb.TrangThai = o.TrangThai ?? 0;
                    vb.IsRead = false;
                    if (o.DanhSachNguoiXem!=null && o.DanhSachNguoiXem.Length > 0)
                    {
                        // Matches the user name only as a whole entry of the semicolon list. For
                        // "an;binh;", user "binh" matches through ";binh;", while "in" does not
                        // match.
                        vb.IsRead = o.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || o.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
                    }
                    source.Add(vb);
                }
                
                RadGrid1.DataSource = source.OrderBy(o=>o.IsRead);
                
            }
            else
            {
                RadGrid1.DataSource = _source;
            }
        }
        /// <summary>
        /// Rebind calls RadGrid1_NeedDataSource again, which reads the checkbox state.
        /// </summary>
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
             // Called from client script with a text argument. Arguments other than the two
             // handled here do nothing.
             if (e.Argument == "Rebind")
              {
                  // reset sorting and grouping
                  RadGrid1.MasterTableView.SortExpressions.Clear();
                  RadGrid1.MasterTableView.GroupByExpressions.Clear();
                  RadGrid1.Rebind();
              }
              if (e.Argument == "RebindAndNavigate")
              {
                  // reset sorting and grouping
                  RadGrid1.MasterTableView.SortExpressions.Clear();
                  RadGrid1.MasterTableView.GroupByExpressions.Clear();
                  // PageCount comes from the previous binding, so after rebinding, the last page
                  // is the old last page.
                  RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                  RadGrid1.Rebind();
              }
        }

        
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem dataItem = (GridDataItem)e.Item as GridDataItem;

                ImageButton lb = (ImageButton)((GridEditableItem)dataItem)["btnChuyenXuLy"].Controls[0];
                // The client handler gets the row's Id. "return false" stops the button from
                // posting back.
                lb.Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)dataItem).GetDataKeyValue("Id") + ");return false;");

                Label lx = (((GridEditableItem)dataItem)["MaTheLoai"].FindControl("Labelx") as Label);
                // Category code "A" and "B" each get their own icon. Every other code, including
                // an empty one, gets type_c.
                switch (lx.Text)
                {
                    case "A": lx.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />"; break;
                    case "B": lx.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />"; break;
                    default: lx.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />"; break;
                }
                // When the user is both the lead (NguoiChuTri) and one of the main handlers, the
                // plain flag is shown, because the lead check comes first.
                if (((GridEditableItem)dataItem)["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else if (((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || ((GridEditableItem)dataItem)["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";"))
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    ((GridEditableItem)dataItem)["ct"].Controls[0].Visible = false;
                }

                // Cảnh báo hạn xử lý
                DateTime? hanXuLy = null;
                ((GridEditableItem)dataItem)["DemNguocHan"].Text = "";
                // A cell of 8 characters or fewer, such as an empty value, counts as having no
                // deadline. Otherwise the text must be in dd/MM/yyyy format. The countdown is the
                // number of whole days from today to the deadline, and it is negative when the
                // deadline has passed, for example -1 for yesterday.
                if (((GridEditableItem)dataItem)["HanXuLy"].Text.Length > 8)
                {
                    hanXuLy = DateTime.ParseExact(((GridEditableItem)dataItem)["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    ((GridEditableItem)dataItem)["DemNguocHan"].Text = (hanXuLy.Value - DateTime.Now.Date).Days.ToString();
                }
                ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
                // Red means the deadline has passed and yellow means it is within 7 days. Because
                // the query only returns deadlines up to two days ahead, any row with a parsed
                // deadline ends up red or yellow rather than the default icon.
                if (hanXuLy != null && hanXuLy.Value < DateTime.Now.Date)
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                }
                else if (hanXuLy != null && hanXuLy.Value <= DateTime.Now.Date.AddDays(7))
                {
                    ((System.Web.UI.WebControls.Image)((GridEditableItem)dataItem)["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                }

                // A row is bold (unread) when the viewer list is empty or does not contain the
                // user name followed by ";".
                if (((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    dataItem.Font.Bold = !((GridEditableItem)dataItem)["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";");
                }
                else
                {
                    dataItem.Font.Bold = true;
                }

                // The star is lit when the user name followed by ";" appears in the VanBanDanhDau
                // list.
                if (((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Length > 0 && ((GridEditableItem)dataItem)["VanBanDanhDau"].Text.Contains(this.User.Identity.Name + ";"))
                {
                    ((ImageButton)((GridEditableItem)dataItem)["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((ImageButton)((GridEditableItem)dataItem)["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
                }

                // Codes 3, 6, 7 and 2 are replaced with status labels and colours. Any other code
                // keeps its raw number. bindSelected compares against these labels.
                switch (((GridEditableItem)dataItem)["TrangThai"].Text)
                {
                    case "3":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Kết thúc";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = Color.Purple;
                        break;
                    case "6":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Vào sổ";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = Color.Red;
                        break;
                    case "7":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Trình phê duyệt";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = Color.Blue;
                        break;
                    case "2":
                        ((GridEditableItem)dataItem)["TrangThai"].Text = "Đã chuyển xử lý";
                        ((GridEditableItem)dataItem)["TrangThai"].ForeColor = Color.Green;
                        break;

                }

            }

        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "MyClick1")
            {
                // Refreshes the detail panel from the grid's current selection.
                bindSelected();
            }
            if (((CommandEventArgs)e).CommandName == "Farvorite")
            {
                GridDataItem dataItem = (GridDataItem)e.Item;
                int Id = Convert.ToInt32((dataItem as GridDataItem).GetDataKeyValue("Id"));

                VanBanDen_garlero _detail = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                // A ";" is added in front so the first entry also matches the ";name;" pattern.
                if (_detail.VanBanDanhDau != null && (";" + _detail.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    // Removes the user and then the added leading ";": ";an;binh;" with user "an"
                    // becomes ";binh;" and then "binh;".
                    _detail.VanBanDanhDau = (";" + _detail.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else if (_detail.VanBanDanhDau != null)
                {
                    // Adds the user as a new "name;" entry at the end of the list.
                    _detail.VanBanDanhDau += this.User.Identity.Name + ";";
                }
                else
                {
                    _detail.VanBanDanhDau = this.User.Identity.Name + ";";
                }
                // Saves the changed list, then rebinds so the star icon shows the new state.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }

        }
        /// <summary>
        /// Unlike btnSearch_Click, this keeps the current page index when rebinding.
        /// </summary>
        protected void rcbYear_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            RadGrid1.Rebind();
        }

    }
}
