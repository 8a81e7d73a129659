using Newtonsoft.Json;
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBDen
{
    public partial class VBSapQuaHanTheoPhong : System.Web.UI.Page
    {
        /// <summary>
        /// This page lists incoming documents for the user's departments that are due within eight
        /// days, are in the user's processing flow and have not been processed by the user.
        /// </summary>
        public string mnuString = "";

        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A new data context is created on every request, and both NeedDataSource and the
            // favourite command use it.
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                var s = new clsSession();
                var lgr = s.getGroupsByUserName(this.Page.User.Identity.Name);
                var lgroup = new List<string>();
                foreach (var o in lgr)
                {
                    if (o.Name == "Chuyên viên")
                    {
                        lgroup.Add("chuyenvien");
                    }
                    else if (o.Name == "Đơn vị trực thuộc")
                    {
                        lgroup.Add("donvi");
                    }
                    else if (o.Name == "Văn thư")
                    {
                        lgroup.Add("vanthu");
                    }
                    else if (o.Name == "Tổng hợp")
                    {
                        lgroup.Add("tonghop");
                    }
                    else if (o.Name == "CVP")
                    {
                        lgroup.Add("chanhvanphong");
                    }
                    else if (o.Name == "Lãnh đạo")
                    {
                        lgroup.Add("lanhdao");
                    }
                    else if (o.Name == "Phó trưởng phòng" || o.Name == "LDP")
                    {
                        lgroup.Add("truongphong");
                    }
                }

            }
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {

        }

        private void bindSelected()
        {
            // This reads the first selected item and is only called from SelectedIndexChanged,
            // when a row has been selected.
            var Id = Convert.ToInt32(((Telerik.Web.UI.GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            vDetail.Idx = Id;
            vDetail.bindData();
            vDetail.showTrangThai(-1);
            int ss = RadGrid1.SelectedItems[0].ItemIndex;
            // The selected row is un-bolded so it no longer looks unread after it has been opened.
            RadGrid1.MasterTableView.Items[ss].Font.Bold = false;
        }

        #region datasource

        protected void RadGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindSelected();
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returning to the first page keeps a narrower result from leaving the grid on a page
            // past its end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            // === BƯỚC 1: LẤY THÔNG TIN NGƯỜI DÙNG VÀ PHÒNG BAN (1 QUERY) ===
            string username = this.User.Identity.Name;
            
            // Lấy phòng ban của người dùng
            var danhBaInfo = db.DanhBas.Where(x => x.MaDanhBa == username)
                .Select(x => new { x.PhongBan })
                .FirstOrDefault();
            
            // Assigning an empty list rather than leaving DataSource unset lets the grid render
            // with no rows.
            if (danhBaInfo == null || string.IsNullOrEmpty(danhBaInfo.PhongBan))
            {
                RadGrid1.DataSource = new List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy>(); // <-- Trả về rỗng nếu không có phòng
                return;
            }
            
            // Tách danh sách phòng ban
            List<string> phongList = danhBaInfo.PhongBan.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim().Split('#').Last())
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct()
                .ToList();

            // A value such as "#P1; ;P2;P1" yields P1 and P2. A value made only of separators,
            // blanks or '#' yields nothing, which shows an empty grid.
            if (phongList.Count == 0)
            {
                RadGrid1.DataSource = new List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy>();
                return;
            }

            // === BƯỚC 2: CHUẨN BỊ THAM SỐ VÀ LỌC TRỰC TIẾP TRÊN SQL / LINQ ===
            DateTime homNay = DateTime.Today;
            // The upper bound is exclusive, so the window is eight calendar days counting today.
            // If today is the 10th, deadlines from the 10th through any time on the 17th are
            // included.
            DateTime ngayMaiSauHan = homNay.AddDays(8);
            // Tìm kiếm theo searchKey nếu có - SQL WHERE ngay
            string searchS = null;
            if (!string.IsNullOrWhiteSpace(txtSearchKey.Text))
            {
                searchS = txtSearchKey.Text.Trim();
            }

            // === BƯỚC 3: LẤY DỮ LIỆU CẦN THIẾT TỪ DB BẰNG MỘT LINQ QUERY ===
            var rawData = db.VanBanDen_nqts.Join(db.DM_TheLoais,
                vbd => vbd.TheLoaiId,
                tl => tl.Id,
                (vbd, tl) => new { vbd, tl })
            .Where(h => h.vbd.TrangThai == 2 && h.vbd.TrangThaiHienThi == 1 &&
                          h.vbd.PhongXuLy != null && phongList.Contains(h.vbd.PhongXuLy) &&
                          h.vbd.HanXuLy != null && h.vbd.HanXuLy >= homNay && h.vbd.HanXuLy < ngayMaiSauHan &&
                          // Loại bỏ những VB người dùng đã xử lý
                (h.vbd.DanhSachNguoiDaXuLy == null ||
                 (!h.vbd.DanhSachNguoiDaXuLy.StartsWith(username + ";")) && !h.vbd.DanhSachNguoiDaXuLy.Contains(";" + username + ";")) &&
                // lọc thêm: chỉ lấy những VB có username trong LuongXuLy
                (h.vbd.LuongXuLy != null && h.vbd.LuongXuLy.Contains(";" + username + ";"))
            )
            .Select(h => new
            {
                h.vbd.Id,
                h.vbd.TheLoaiId,
                h.vbd.DanhSachNguoiXem,
                h.vbd.VanBanDanhDau,
                h.vbd.SoVanBanDen,
                h.vbd.SoGhiSo,
                h.vbd.NoiGui,
                h.vbd.NgayDen,
                h.vbd.PhongXuLy,
                h.vbd.TrichYeu,
                h.vbd.NguoiChuTri,
                h.vbd.NguoiXuLyChinh,
                h.vbd.HanXuLy,
                h.vbd.LuongXuLy,
                h.vbd.DanhSachNguoiChuaXuLy,
                h.vbd.DanhSachNguoiDaXuLy,
                h.vbd.IsDang,
                h.tl.MaTheLoai,
                h.tl.TenTheLoai
            });
            
            // Áp dụng tìm kiếm nếu có
            if (!string.IsNullOrEmpty(searchS))
            {
                // This narrows the query before ToList, so the search runs on the database side as
                // part of the same query.
                rawData = rawData.Where(o => 
                    (o.SoVanBanDen != null && o.SoVanBanDen.Contains(searchS)) ||
                    (o.SoGhiSo != null && o.SoGhiSo.Contains(searchS)) ||
                    (o.TrichYeu != null && o.TrichYeu.Contains(searchS)) ||
                    (o.NoiGui != null && o.NoiGui.Contains(searchS))
                );
            }
            
            // Cache danh sách để không phải query lại DB
            var rawDataList = rawData.ToList();
            
            // === BƯỚC 4: TIỀN XỬ LÝ DỮ LIỆU VỪA LẤY (in-memory) ĐỂ TẠO DANH SÁCH LỚP XEM ===
            List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy> listtemp = new List<VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy>(rawDataList.Count);
            // Names in these lists are each followed by ';'. Matching "name;" at the start or
            // ";name;" inside keeps a short name from matching inside a longer one: in "lan;an;",
            // "an" fails StartsWith("an;") but matches Contains(";an;").
            string userPrefix = username + ";", userContains = ";" + username + ";";

            foreach (var item in rawDataList)
            {
                bool isRead = false;
                if (!string.IsNullOrEmpty(item.DanhSachNguoiXem))
                {
                    isRead = item.DanhSachNguoiXem.StartsWith(userPrefix) || item.DanhSachNguoiXem.Contains(userContains);
                }
                listtemp.Add(new VOfficeProject.Old_App_Code.clsVBDen_VBChuaXuLy
                {
                    Id = item.Id,
                    TheLoaiId = item.TheLoaiId,
                    DanhSachNguoiXem = item.DanhSachNguoiXem,
                    VanBanDanhDau = item.VanBanDanhDau,
                    SoVanBanDen = item.SoVanBanDen,
                    SoGhiSo = item.SoGhiSo,
                    NoiGui = item.NoiGui,
                    NgayDen = item.NgayDen,
                    HanXuLy = item.HanXuLy,
                    TrichYeu = item.TrichYeu,
                    NguoiChuTri = item.NguoiChuTri,
                    NguoiXuLyChinh = item.NguoiXuLyChinh,
                    MaTheLoai = item.MaTheLoai,
                    TenTheLoai = item.TenTheLoai,
                    IsDang = (item.IsDang == true),
                    IsRead = isRead
                });
            }

            // === BƯỚC 5: GÁN KẾT QUẢ CUỐI CÙNG ===
            if (chkUuTienChuaDoc.Checked)
            {
                // Sorting by a bool puts false before true, so unread rows come first. OrderBy is
                // stable, so rows keep their query order within each group.
                RadGrid1.DataSource = listtemp.OrderBy(x => x.IsRead).ToList();
            }
            else
            {
                RadGrid1.DataSource = listtemp;
            }
        }

        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }

        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            if (e.Argument == "Rebind")
            {
                // Clearing sort and grouping makes rows appear in the order produced by
                // NeedDataSource.
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                // PageCount still reflects the previous binding at this point, so the grid jumps
                // to what was the last page before rebinding.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }

        }
        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item is Telerik.Web.UI.GridDataItem)
            {
                Telerik.Web.UI.GridDataItem rItem = e.Item as Telerik.Web.UI.GridDataItem;
                // Codes "A" and "B" have their own icons, and every other code, including an empty
                // one, gets the type C icon.
                switch (rItem["MaTheLoai"].Text)
                {
                    case "A":
                        {
                            rItem["TheLoai"].Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                            break;
                        }
                    case "B":
                        {
                            rItem["TheLoai"].Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                            break;
                        }
                    default:
                        {
                            rItem["TheLoai"].Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                            break;
                        }
                }
                DateTime? hanXuLy = null;
                // A cell shorter than a full date is left as no deadline. Longer text must be in
                // dd/MM/yyyy form, or ParseExact throws a FormatException.
                if (rItem["HanXuLy"].Text.Length > 8)
                {
                    hanXuLy = DateTime.ParseExact(rItem["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }

                ((System.Web.UI.WebControls.Image)rItem["Alert"].Controls[0]).ImageUrl = "/images/mailOutbox.gif";
                // Yellow covers deadlines from today through two days ahead.
                if ((hanXuLy != null) && ((DateTime)hanXuLy < DateTime.Now.Date))
                {
                    ((System.Web.UI.WebControls.Image)rItem["Alert"].Controls[0]).ImageUrl = "/images/alerRed16.png";
                }
                else if ((hanXuLy != null) && ((DateTime)hanXuLy <= DateTime.Now.Date.AddDays(2)))
                {
                    ((System.Web.UI.WebControls.Image)rItem["Alert"].Controls[0]).ImageUrl = "/images/alertYellow16.png";
                }

                // This is an exact comparison with the user name, not a list match.
                if (rItem["NguoiChuTri"].Text == this.User.Identity.Name)
                {
                    ((System.Web.UI.WebControls.Image)rItem["ct"].Controls[0]).ImageUrl = "/images/flag.png";
                }
                else
                {
                    // This uses the same start-or-inside list matching as the query. The red flag
                    // appears only when the user is not NguoiChuTri, and the icon is hidden when
                    // neither applies.
                    if (rItem["NguoiXuLyChinh"].Text.StartsWith(this.User.Identity.Name + ";") || (rItem["NguoiXuLyChinh"].Text.Contains(";" + this.User.Identity.Name + ";")))
                    {
                        ((System.Web.UI.WebControls.Image)rItem["ct"].Controls[0]).ImageUrl = "/images/flagRed.png";
                    }
                    else
                    {
                        rItem["ct"].Controls[0].Visible = false;
                    }
                }

                if (rItem["DanhSachNguoiXem"].Text.Length > 0)
                {
                    // A row is bold while the user's name is absent from the viewed list, and it
                    // is always bold when that list is empty.
                    rItem.Font.Bold = !(rItem["DanhSachNguoiXem"].Text.Contains(this.User.Identity.Name + ";"));
                }
                else
                {
                    rItem.Font.Bold = true;
                }

                if (rItem["VanBanDanhDau"].Text.Length > 0 && rItem["VanBanDanhDau"].Text.Contains(this.User.Identity.Name + ";"))
                {
                    ((System.Web.UI.WebControls.ImageButton)rItem["Farvorite"].Controls[0]).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((System.Web.UI.WebControls.ImageButton)rItem["Farvorite"].Controls[0]).ImageUrl = "/images/star4.png";
                }
            }

        }
        protected void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            if (e.CommandName == "Farvorite")
            {
                Telerik.Web.UI.GridDataItem item = (Telerik.Web.UI.GridDataItem)e.Item;
                int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                VanBanDen_garlero vbd = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);
                // The favourite is a toggle. If "name;" is present it is removed, otherwise it is
                // appended, and a null list starts as just "name;".
                if (vbd.VanBanDanhDau != null && (";" + vbd.VanBanDanhDau).Contains(";" + this.User.Identity.Name + ";"))
                {
                    vbd.VanBanDanhDau = (";" + vbd.VanBanDanhDau).Replace(";" + this.User.Identity.Name + ";", ";").Substring(1);
                }
                else
                {
                    if (vbd.VanBanDanhDau != null)
                    {
                        vbd.VanBanDanhDau += this.User.Identity.Name + ";";
                    }
                    else
                    {
                        vbd.VanBanDanhDau = this.User.Identity.Name + ";";
                    }
                }
                // Saving before Rebind makes the star icon reflect the new state in the same
                // request.
                this.db.SubmitChanges();
                RadGrid1.Rebind();
            }

        }

        #endregion
    }
}
