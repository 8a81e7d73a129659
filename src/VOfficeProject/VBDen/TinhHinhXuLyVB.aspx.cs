/*
 * Lists records from db.VanBanDen_nqts where the signed-in user's account is in the NguoiXuLyChinh
 * list, the due date falls between today and seven days ahead, and the user is not yet in
 * DanhSachNguoiDaXuLy; a text box narrows the list further. Page_Load maps the user's group names
 * to role keys, and only decides whether the hlChuyenXuLy link is shown. RadGrid1_NeedDataSource
 * builds the rows and RadGrid1_ItemDataBound adds icons, a day countdown, bold for unread and a
 * star for favourites. The grid's favourite command and the hlKetThuc button write back through
 * the single data context created in Page_Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using VOfficeProject.Old_App_Code;

using Telerik.Web.UI;
using System.Data.Linq; 
namespace VOfficeProject.VBDen
{
    public partial class TinhHinhXuLyVB : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on every request in Page_Load, which runs before the grid and button
        /// events, so every handler below reads and submits through this one context.
        /// </summary>
        private DataClassesDataContext db;
        public string mnuString = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Created outside the IsPostBack check so that postback handlers also have a context.
            db = new DataClassesDataContext();

            if (!IsPostBack)
            {
                clsSession session = new clsSession();
                // Group names not listed in the switch are ignored, and "Phó trưởng phòng" and
                // "LDP" both give "truongphong"; repeats do no harm because only the presence of a
                // key is tested below.
                List<Group> groups = session.getGroupsByUserName(Page.User.Identity.Name);
                List<string> nhomcn = new List<string>();

                foreach (Group group in groups)
                {
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            nhomcn.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            nhomcn.Add("donvi");
                            break;
                        case "Văn thư":
                            nhomcn.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            nhomcn.Add("tonghop");
                            break;
                        case "CVP":
                            nhomcn.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            nhomcn.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                            nhomcn.Add("truongphong");
                            break;
                        case "LDP":
                            nhomcn.Add("truongphong");
                            break;
                        default:
                            break;
                    }
                }

                // Either key is enough to show the link, so a user in both groups is treated the
                // same as a user in one.
                if (nhomcn.Where(o => o == "chanhvanphong" || o == "truongphong").Count() > 0)
                {
                    hlChuyenXuLy.Visible = true;
                }

               

          
            }
        }
        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
            
        }
        private void bindSelected()
        {
            //Pass the id to the user control //
            int id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            // Takes the Id data key of the first selected row, so at least one row must be
            // selected when this runs.
            vDetail.Idx = id;
            //Bind user control //
            vDetail.bindData();
            // After binding the detail control, the row is unbolded straight away so the grid
            // shows it as read without waiting for a rebind.
            vDetail.showTrangThai(0);
            // Đồng thời đánh dấu đã được xem //
            
            int itemIndex = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
            (RadGrid1.MasterTableView.Items[itemIndex]).Font.Bold = false;


          
        }
        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a row loads it into the detail control through bindSelected.
            bindSelected();
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Resets to the first page before rebinding, so a smaller filtered result is not shown
            // on a page number past its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;

            RadGrid1.Rebind();
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // An empty box leaves searchS null, which the query reads as "no text filter".
            String searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            DateTime homNay = DateTime.Now.Date;
            // Both ends are inclusive on dates: on the 10th, due dates from the 10th through the
            // 17th pass and overdue records are left out.
            DateTime HanHomeNay = homNay.AddDays(7);
            Table<VanBanDen_garlero> Vbd_to_be_process = db.VanBanDen_nqts;

            Table<DM_TheLoai> Tl = db.DM_TheLoais;
            // Account lists are stored as "name;name;", so a match is tested as
            // StartsWith("name;") or Contains(";name;"): for user "an", "tran;an;" matches through
            // ";an;", while "tran;" alone does not. Rows also need TrangThai 2 and
            // TrangThaiHienThi 1. The search text may match any of the listed fields, including
            // the unaccented NoiGuiKhongDau and TrichYeuKhongDau. ToList runs the query at this
            // point.
            var query_vbd = ((from vbd in Vbd_to_be_process
                              join tl in Tl on vbd.TheLoaiId equals tl.Id
                              where vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && 
                              ((vbd.NguoiXuLyChinh != null) && (vbd.NguoiXuLyChinh.StartsWith(User.Identity.Name + ";") || vbd.NguoiXuLyChinh.Contains(";" + User.Identity.Name + ";"))) &&
                              ((vbd.HanXuLy != null) && ((vbd.HanXuLy.Value.Date <= HanHomeNay) && (vbd.HanXuLy.Value.Date >= homNay)))
                              && !((vbd.DanhSachNguoiDaXuLy != null) && ((vbd.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";") || vbd.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";"))))
                              && ((searchS == null) || ((searchS != null) &&
                              ((vbd.SoVanBanDen.ToString().Contains(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.NoiGui.Contains(searchS)) ||
                              vbd.NoiGuiKhongDau.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) ||
                              vbd.NguoiKy.Contains(searchS))))
                              orderby vbd.Id descending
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
                                  vbd.HanXuLy,
                                  vbd.NguoiChuTri,
                                  vbd.NguoiXuLyChinh,
                                  vbd.TrichYeu,
                                  vbd.IsDang,
                                  tl.MaTheLoai,
                                  tl.TenTheLoai
                              })).ToList();

            // Copies each result into clsVBDen_VBChuaXuLy; IsDang becomes true only when the
            // stored value is exactly true, so null gives false.
            List<clsVBDen_VBChuaXuLy> ret = new List<clsVBDen_VBChuaXuLy>();
            foreach (var item in query_vbd)
            {
                clsVBDen_VBChuaXuLy row = new clsVBDen_VBChuaXuLy();
                row.Id = item.Id;
                row.TheLoaiId = item.TheLoaiId;
                row.DanhSachNguoiXem = item.DanhSachNguoiXem;
                row.VanBanDanhDau = item.VanBanDanhDau;
                row.SoVanBanDen = item.SoVanBanDen;
                row.SoGhiSo = item.SoGhiSo;
                row.NoiGui = item.NoiGui;
                row.NgayDen = item.NgayDen;
                row.HanXuLy = item.HanXuLy;
                row.TrichYeu = item.TrichYeu;
                row.NguoiChuTri = item.NguoiChuTri;
                row.NguoiXuLyChinh = item.NguoiXuLyChinh;
                row.MaTheLoai = item.MaTheLoai;
                row.TenTheLoai = item.TenTheLoai;
                row.IsDang = item.IsDang == true;
                row.IsRead = false;
                if (item.DanhSachNguoiXem != null && item.DanhSachNguoiXem.Length > 0)
                {
                    // IsRead uses the same start-or-";name;" rule on DanhSachNguoiXem; a null or
                    // empty list stays false.
                    row.IsRead =  item.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";") || item.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";");
                }
                ret.Add(row);
            }
            // false sorts before true, so unread rows come first and each group is ordered by
            // newest Id.
            RadGrid1.DataSource = ret.OrderBy(o => o.IsRead).ThenByDescending(o => o.Id);
            
        }
       
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            // "Rebind" clears the user's sort and grouping before reloading, so the list returns
            // to the order set in NeedDataSource.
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
                // PageCount still holds the count from before the rebind, so this moves to the
                // last page of the previous result.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                
                GridDataItem item = e.Item as GridDataItem;
                ImageButton btnChuyenXuLy = (ImageButton )item["btnChuyenXuLy"].Controls[0] ;
                // The button opens the client-side OnClickChuyenXL with the row Id, and "return
                // false" stops the click from posting back.
                btnChuyenXuLy.Attributes.Add("OnClick", "OnClickChuyenXL(" + item.GetDataKeyValue("Id") + ");return false;");

                //kieerm tra loai vbd//
                Label labelx = item["MaTheLoai"].FindControl("Labelx") as Label;
                // The label holds the category code: "A" and "B" get their own images, and any
                // other text, empty included, gets type_c.
                switch (labelx.Text)
                {
                    case "A":
                        labelx.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        labelx.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        labelx.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }
                //end//
                if (item["NguoiChuTri"].Text == User.Identity.Name)
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else if (item["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";") || item["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                {
                    (item["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";

                }
                else
                {
                    // Hidden when the user is neither NguoiChuTri nor in the NguoiXuLyChinh list.
                    item["ct"].Controls[0].Visible = false;
                }
                DateTime? HanXuLy;
                HanXuLy = null;
                item["DemNguocHan"].Text = "";
                // A cell with no date has a short text, so it is skipped. A date cell must be in
                // dd/MM/yyyy format or ParseExact fails: a due date of the 17th on the 10th shows
                // "7".
                if (item["HanXuLy"].Text.Length > 8)
                {
                    HanXuLy = DateTime.ParseExact(item["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    item["DemNguocHan"].Text = (HanXuLy.Value - DateTime.Now.Date).Days.ToString();
                }
                (item["Alert"].Controls[0] as Image).ImageUrl = "/images/mailOutbox.gif";
                // Red for a due date before today, yellow for up to seven days ahead, otherwise
                // the outbox icon.
                if (HanXuLy != null && HanXuLy < DateTime.Now.Date)
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alerRed16.png";
                }
                else if (HanXuLy != null && HanXuLy <= DateTime.Now.Date.AddDays(7))
                {
                    (item["Alert"].Controls[0] as Image).ImageUrl = "/images/alertYellow16.png";
                }
                //Xét đã xem hay chưa
                if (item["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // Bold unless the viewer list contains "name;". This only checks that text,
                    // without the start-or-";name;" rule used for IsRead.
                    item.Font.Bold = !(item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";"));
                }
                else
                {
                    item.Font.Bold = true;
                }

                // A lit star marks rows whose VanBanDanhDau contains "name;".
                if (item["VanBanDanhDau"].Text.Length > 0 && item["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";"))
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Toggles the user's account in the record's VanBanDanhDau list and reloads the grid
            // so the star changes.
            if (e.CommandName == "Farvorite")
            {

               
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDen_garlero vbd_favorite = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

                // Adding a leading ";" lets the first entry match ";name;" as well: for user
                // "binh", "an;binh;" becomes ";an;binh;", the replacement leaves ";an;", and
                // Substring(1) stores "an;".
                if (vbd_favorite.VanBanDanhDau != null && (";" + vbd_favorite.VanBanDanhDau).Contains(";" + User.Identity.Name + ";"))
                {
                    vbd_favorite.VanBanDanhDau = (";" + vbd_favorite.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (vbd_favorite.VanBanDanhDau != null)
                {
                    // Not present: appends, so "an;" becomes "an;binh;"; a null list becomes just
                    // "binh;".
                    vbd_favorite.VanBanDanhDau = vbd_favorite.VanBanDanhDau + User.Identity.Name + ";";
                }
                else
                {
                    vbd_favorite.VanBanDanhDau = User.Identity.Name + ";";
                }
                db.SubmitChanges();
                RadGrid1.Rebind();

            }
        }

        /// <summary>
        /// Goes through the selected rows on the current grid page. Each record is changed only
        /// when the user is its NguoiChuTri, NguoiPheDuyet or NguoiPhuTrach.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e)
        {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
            {
                if (item.Selected)
                {
                    try
                    {
                        int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (vbd.NguoiChuTri == User.Identity.Name || vbd.NguoiPheDuyet == User.Identity.Name || vbd.NguoiPhuTrach == User.Identity.Name)
                        {
                            // State 3 no longer meets the TrangThai 2 filter, so the record leaves
                            // this list on the next rebind.
                            vbd.TrangThai = 3;
                            // Only a DocId longer than 10 characters is also updated through the
                            // web service, using the user's DanhBas entry.
                            if (vbd.DocId !=  null && vbd.DocId.Length > 10)
                            {
                                //Cập nhật lại trên cache//
                                DanhBa cnb = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                                wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(vbd.DocId,"Đã hoàn thành",cnb.PhongBan,cnb.HoVaTen,cnb.SoDiDong,cnb.Email,"06","Đã hoàn thành",cnb.HoVaTen);
                            }

                            // Cập nhật nhật ký//
                            clsNhatKy nk = new clsNhatKy();
                            List<clsNhatKy> ListNhatKy = XuLy.Convert_NhatKy_toList(vbd.vbdLog);
                            // The log number is the existing count plus one, while the opinion
                            // number set below is the existing count: with three entries in each,
                            // the log gets "4" and the opinion gets "3".
                            nk.STT = (ListNhatKy.Count() + 1).ToString();
                            nk.ID = Guid.NewGuid().ToString();
                            // The display name comes from Users by account and is reused as the
                            // opinion's User below.
                            nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            nk.UserName = User.Identity.Name;
                            nk.Time = DateTime.Now;
                            nk.Title = "Kết thúc";
                            ListNhatKy.Add(nk);
                            vbd.vbdLog = XuLy.Convert_NhatKy_ToXML(ListNhatKy);
                            // Cập nhật ý kiến xử lý//
                            List<clsYKienXuLy> ListYKienXuLy;
                            ListYKienXuLy = XuLy.Convert_YKienXuLy_toList(vbd.YKienXuLy);
                            clsYKienXuLy yKienXuLy = new clsYKienXuLy();
                            yKienXuLy.STT = (ListYKienXuLy.Count()).ToString();
                            yKienXuLy.Id = Guid.NewGuid().ToString();
                            yKienXuLy.User = nk.User;
                            yKienXuLy.UserName = User.Identity.Name;
                            yKienXuLy.Time = DateTime.Now;
                            yKienXuLy.Title = "Kết thúc";
                            ListYKienXuLy.Add(yKienXuLy);
                            vbd.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ListYKienXuLy);
                            //end//
                            db.SubmitChanges();
                        }

                    }
                    catch (Exception)
                    {
                        // Any exception ends the whole handler, so later selected rows are not
                        // processed and the final rebind is skipped.
                        return;
                    }
                }
            }
    
            db.SubmitChanges();
            // The rebind drops the finished records, because they now have state 3.
            RadGrid1.Rebind();
        }

       


    }
}
