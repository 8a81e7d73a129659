/*
 * An ASP.NET page that lists the current user's internal documents that are still pending for
 * them, in a Telerik RadGrid, and handles actions on them. The grid loads its rows through
 * RadGrid1_NeedDataSource, and RadGrid1_ItemDataBound then decorates each row with icons and bold
 * text. Row commands open a document in the vDetail control or toggle its favourite mark. Separate
 * handlers mark every matching document as handled or delete the selected ones. Every handler that
 * changes data uses the data context that Page_Load creates, calls SubmitChanges and then rebinds
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBNoiBo
{
    public class VBChuaXuLy : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load creates a new context on every request, including postbacks, and ASP.NET runs
        /// it before the event handlers below, so they can always use this field.
        /// </summary>
        DataClassesDataContext db;
        protected RadCodeBlock RadCodeBlock2;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow AddDialog;
        protected RadWindow RadWindow1;
        protected RadWindow ChoYKienDialog;
        protected RadWindow ChuyenXuLyDialog;
        protected RadWindow SinhNhatWinDialog;
        protected RadAjaxManager RadAjaxManager1;
        protected RadAjaxLoadingPanel LoadingPanel1;
        protected HyperLink HyperLink2;
        protected HyperLink HyperLink1;
        protected HyperLink hlChuyenXuLy;
        protected HyperLink hlChoYKien;
        protected LinkButton hlXoa;
        protected CheckBox chkUuTienChuaDoc;
        protected LinkButton lnkHoanThanhTatCa;
        protected TextBox txtSearchKey;
        protected Button btnSearch;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane4;
        protected RadGrid RadGrid1;
        protected RadSplitBar Radsplitbar4;
        protected RadPane Radpane5;
        protected wcVBNoiBoDetail vDetail;
        public string mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The group lookup runs only on the first load, not on postbacks.
            if (!IsPostBack)
            {
                clsSession sessionUser = new clsSession();
                var groups = sessionUser.getGroupsByUserName(this.User.Identity.Name);
                List<string> lGroup = new List<string>();
                foreach (var group in groups)
                {
                    // The switch maps display group names to short keys, and "Phó trưởng phòng"
                    // and "LDP" both map to "truongphong". Groups with any other name add nothing.
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            lGroup.Add("chuyenvien"); 
                            break;
                        case "Đơn vị trực thuộc":
                            lGroup.Add("donvi");
                            break;
                        case "Văn thư":
                            lGroup.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            lGroup.Add("tonghop");
                            break;
                        case "CVP":
                            lGroup.Add("chanhvanphong");
                            break;
                        case "Phó trưởng phòng":
                            lGroup.Add("truongphong");
                            break;
                        case "LDP":
                            lGroup.Add("truongphong");
                            break;
                        case "Lãnh đạo":
                            lGroup.Add("lanhdao");
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // The documents the user has not handled yet.
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string u = User.Identity.Name;
            // Membership in the semicolon-separated list is tested as "starts with u;" or
            // "contains ;u;". With u = "nam", the list "hoangnam;" matches neither, so a name is
            // never found as the tail of a longer one.
            RadGrid1.DataSource = VBNoiBoDanhSach.Rows(db, vbd => vbd.TrangThai == 2 && vbd.TrangThaiHienThi == 1 && (vbd.DanhSachNguoiChuaXuLy.StartsWith(u + ";") || vbd.DanhSachNguoiChuaXuLy.Contains(";" + u + ";")), txtSearchKey.Text, chkUuTienChuaDoc.Checked, u);
        }
        protected void lnkHoanThanhTatCa_Click(object sender, EventArgs e)
        {
            string searchS = null;
            // The search filter applies only when the box has text; with an empty box, searchS
            // stays null and every pending document qualifies.
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
            {
                searchS = txtSearchKey.Text;
            }
            // Selects documents with TrangThai 2 and TrangThaiHienThi 1 where the user is in
            // DanhSachNguoiChuaXuLy, optionally narrowed by searchS across the number, sender,
            // summary and signer columns, including their unaccented copies.
            List<VanBanNoiBo_garlero> _Details = db.VanBanNoiBo_nqts
                                                .Where(vbd => vbd.TrangThai == 2
                                                            && vbd.TrangThaiHienThi == 1
                                                            && (vbd.DanhSachNguoiChuaXuLy.StartsWith(User.Identity.Name + ";")
                                                                || vbd.DanhSachNguoiChuaXuLy.Contains(";" + User.Identity.Name + ";"))
                                                            && (searchS == null || (searchS != null && (vbd.SoVanBanDen.ToString().Contains(searchS)
                                                                                                        || vbd.SoGhiSo.Contains(searchS)
                                                                                                        || vbd.NoiGui.Contains(searchS)
                                                                                                        || vbd.NoiGuiKhongDau.Contains(searchS)
                                                                                                        || vbd.TrichYeu.Contains(searchS)
                                                                                                        || vbd.TrichYeuKhongDau.Contains(searchS)
                                                                                                        || vbd.NguoiKy.Contains(searchS)
                                                                                                       )
                                                                        )
                                                                )
                                                ).ToList();
            // The user's display name from the Users table is written as User on the log and
            // opinion entries, while UserName keeps the login account.
            string Userpass = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            foreach (var vbn in _Details)
            {
                //Update read
                if (!(vbn.DanhSachNguoiXem != null && (vbn.DanhSachNguoiXem.StartsWith(User.Identity.Name + ";")
                                                       || vbn.DanhSachNguoiXem.Contains(";" + User.Identity.Name + ";"))))
                {
                    vbn.DanhSachNguoiXem += User.Identity.Name + ";";
                }
                //Update new Luong Xu Ly
                List<clsLuongXuLy> vbnLuongXuLy = XuLy.Convert_LuongXuLy_toList(vbn.LuongXuLy);
                // A workflow node belongs to the user when its NodeID is either the bare account
                // or the account wrapped in semicolons.
                clsLuongXuLy itemLuongXuLy = vbnLuongXuLy.FirstOrDefault(o => o.NodeID == ";" + User.Identity.Name + ";" || o.NodeID == User.Identity.Name);
                if (itemLuongXuLy != null)
                {
                    // The read stamp is written only when DaDoc is null or shorter than 3
                    // characters, so an existing read time is kept.
                    if (itemLuongXuLy.DaDoc == null || itemLuongXuLy.DaDoc.Length < 3)
                    {
                        itemLuongXuLy.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }

                }
                //Remove NguoiChuaXuLy
                vbn.DanhSachNguoiChuaXuLy = RemoveEntry(vbn.DanhSachNguoiChuaXuLy, User.Identity.Name);
                //Remove NguoiDangXuLy
                if (vbn.DanhSachNguoiDangXuLy != null)
                {
                    vbn.DanhSachNguoiDangXuLy = RemoveEntry(vbn.DanhSachNguoiDangXuLy, User.Identity.Name);
                }
                //Remove NguoiKhongXuLy
                if (vbn.DanhSachNguoiKhongXuLy != null)
                {
                    vbn.DanhSachNguoiKhongXuLy = RemoveEntry(vbn.DanhSachNguoiKhongXuLy, User.Identity.Name);
                }
                //Add NguoiDaXuLy
                if (!(vbn.DanhSachNguoiDaXuLy != null && (vbn.DanhSachNguoiDaXuLy.StartsWith(User.Identity.Name + ";")
                                                       || vbn.DanhSachNguoiDaXuLy.Contains(";" + User.Identity.Name + ";"))))
                {
                    vbn.DanhSachNguoiDaXuLy += User.Identity.Name + ";";
                }
                //Update new LuongXuLy
                if (itemLuongXuLy != null)
                {
                    itemLuongXuLy.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    vbn.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(vbnLuongXuLy);
                }
                //Update new Nhatky
                List<clsNhatKy> nhatkys = XuLy.Convert_NhatKy_toList(vbn.vbdLog);
                // The log's STT is 1-based, so with 3 existing entries the new one gets "4".
                var nhatky = new clsNhatKy
                {
                    STT = (nhatkys.Count + 1).ToString(),
                    ID = Guid.NewGuid().ToString(),
                    User = Userpass,
                    UserName = User.Identity.Name,
                    Time = DateTime.Now,
                    Title = "Hoàn thành tất cả"
                };
                nhatkys.Add(nhatky);
                vbn.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatkys);
                //Update new YKienXuLy
                List<clsYKienXuLy> vbnyk = XuLy.Convert_YKienXuLy_toList(vbn.YKienXuLy);
                // Unlike the log, the opinion STT is the count before adding, so with 3 existing
                // entries it gets "3".
                var itemyk = new clsYKienXuLy
                {
                    STT = vbnyk.Count.ToString(),
                    Id = Guid.NewGuid().ToString(),
                    User = Userpass,
                    UserName = User.Identity.Name,
                    Time = DateTime.Now,
                    Title = "Hoàn thành tất cả"
                };
                vbnyk.Add(itemyk);
                vbn.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(vbnyk);
            }
            // All changes to every document are sent in one SubmitChanges call after the loop.
            db.SubmitChanges();
            // The grid returns to page 0 because handled documents leave the list, and the old
            // page index could point past the end.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }

        /// <summary>
        /// Removes every ";name;" entry from a semicolon-terminated list. The leading ";" lets the
        /// first entry match, and Substring(1) drops it again. For example, "x;u;y;" with name "u"
        /// becomes ";x;u;y;", then ";x;y;", and the method returns "x;y;".
        /// </summary>
        private static string RemoveEntry(string list, string name)
        {
            string s = ";" + list;
            // Replace does not match overlapping text, so ";a;a;" first becomes ";a;" and needs a
            // second pass to become ";". The loop repeats until no entry is left.
            while (s.Contains(";" + name + ";"))
            {
                s = s.Replace(";" + name + ";", ";");
            }
            return s.Substring(1);
        }

        protected void hlXoa_Click(object sender, EventArgs e)
        {
            // For each selected row, the attachment rows whose VanBanFileId equals the document Id
            // are queued for deletion along with the document. Everything is submitted once after
            // the loop.
            foreach (GridDataItem dataItem in RadGrid1.SelectedItems)
            {
                int idFInDetail = Convert.ToInt32(dataItem["Id"].Text);
                #region Delete

                VanBanNoiBo_garlero detail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id ==idFInDetail );
                db.VanBanNoiBonqtfiles.DeleteAllOnSubmit(db.VanBanNoiBonqtfiles.Where(o => o.VanBanFileId == detail.Id));
                db.VanBanNoiBo_nqts.DeleteOnSubmit(detail);

                #endregion
            }
            db.SubmitChanges();
            RadGrid1.Rebind();
        }

        protected void RadGrid1_PreRender(object sender, EventArgs e)
        {
         
        }
        #region Grid
        private void bindSelected()
        {
            // Only the first selected row is used, and its Id comes from the grid's data key.
            int idf = Convert.ToInt32(((GridDataItem)RadGrid1.SelectedItems[0]).GetDataKeyValue("Id"));
            vDetail.Idx = idf;
            vDetail.bindData();
            /// xác định trạng thái
            vDetail.showTrangThai(0);
            int selectedItemIndex = RadGrid1.SelectedItems[0].ItemIndex;
            // The row is un-bolded right away, so it shows as read without a rebind.
            RadGrid1.MasterTableView.Items[selectedItemIndex].Font.Bold = false;
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Returns to the first page so the new results are shown from the start.
            RadGrid1.MasterTableView.CurrentPageIndex = 0;
            RadGrid1.Rebind();
        }
        protected void chbUuTienChuaDoc_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike search, this keeps the current page index.
            RadGrid1.Rebind();
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            // Client-side requests pass a string argument. "Rebind" clears sorting and grouping
            // before reloading; any other argument does nothing.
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
                // PageCount is read before the rebind, from the current data, so with 5 pages the
                // grid goes to index 4.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }

        }
        #endregion

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                GridDataItem item = e.Item as GridDataItem;
                ((ImageButton)((GridEditableItem)item)["btnChuyenXuLy"].Controls[0]).Attributes.Add("OnClick", "OnClickChuyenXL(" + ((GridEditableItem)item).GetDataKeyValue("Id") + ");return false;");
                Label ll = ((GridEditableItem)item)["MaTheLoai"].FindControl("Labelx") as Label;
                // Category "A" and "B" get their own icons, and any other value, including empty,
                // gets the type C icon.
                switch (ll.Text)
                {
                    case "A":
                        ll.Text = "<img  src=\"/Images/type_a.gif\" style=\"border-width:0px;\" />";
                        break;
                    case "B":
                        ll.Text = "<img  src=\"/Images/type_b.gif\" style=\"border-width:0px;\" />";
                        break;
                    default:
                        ll.Text = "<img  src=\"/Images/type_c.gif\" style=\"border-width:0px;\" />";
                        break;
                }
                DateTime? HanXuLy = null;
                // Only text longer than 8 characters is parsed as dd/MM/yyyy, so an empty or short
                // cell leaves the deadline null and the default icon stays.
                if (((GridEditableItem)item)["HanXuLy"].Text.Length > 8)
                {
                    HanXuLy = DateTime.ParseExact(((GridEditableItem)item)["HanXuLy"].Text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                ((Image)((GridEditableItem)item)["Alert"].Controls[0] as Image).ImageUrl = "/images/mailOutbox.gif";
                // A deadline before today shows red, and one within the next two days shows
                // yellow. If today is the 10th, the 9th is red, the 10th through the 12th are
                // yellow, and the 13th keeps the outbox icon.
                if (HanXuLy != null && HanXuLy < DateTime.Now.Date)
                {
                    ((Image)((GridEditableItem)item)["Alert"].Controls[0] as Image).ImageUrl = "/images/alerRed16.png";
                }
                else if (HanXuLy != null && HanXuLy <= DateTime.Now.Date.AddDays(2))
                {
                    ((Image)((GridEditableItem)item)["Alert"].Controls[0] as Image).ImageUrl = "/images/alertYellow16.png";
                }
                // The plain flag shows when the user is exactly NguoiChuTri, and the red flag when
                // they are an entry in NguoiXuLyChinh. Otherwise the flag control is hidden.
                if (((GridEditableItem)item)["NguoiChuTri"].Text == User.Identity.Name)
                {
                    ((Image)((GridEditableItem)item)["ct"].Controls[0] as Image).ImageUrl = "/images/flag.png";
                }
                else if (((GridEditableItem)item)["NguoiXuLyChinh"].Text.StartsWith(User.Identity.Name + ";")
                                                       || ((GridEditableItem)item)["NguoiXuLyChinh"].Text.Contains(";" + User.Identity.Name + ";"))
                {
                    ((Image)((GridEditableItem)item)["ct"].Controls[0] as Image).ImageUrl = "/images/flagRed.png";
                }
                else
                {
                    ((GridEditableItem)item)["ct"].Controls[0].Visible = false;
                }
                // A row is bold unless the viewer list contains the account followed by ";". An
                // empty list is always bold.
                if (((GridEditableItem)item)["DanhSachNguoiXem"].Text.Length > 0)
                {
                    item.Font.Bold = !((GridEditableItem)item)["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                }
                else
                {
                    item.Font.Bold = true;
                }
                // The star is lit only when the account is an entry in VanBanDanhDau, using the
                // same start or ";u;" test.
                if (((GridEditableItem)item)["VanBanDanhDau"].Text.Length > 0 && (((GridEditableItem)item)["VanBanDanhDau"].Text.StartsWith(User.Identity.Name + ";") || ((GridEditableItem)item)["VanBanDanhDau"].Text.Contains(";" + User.Identity.Name + ";")))
                {
                    ((ImageButton)((GridEditableItem)item)["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star-lit4.png";
                }
                else
                {
                    ((ImageButton)((GridEditableItem)item)["Farvorite"].Controls[0] as ImageButton).ImageUrl = "/images/star4.png";
                }
            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            ///selected
            if (e.CommandName == "MyClick1")
            {
                // Selecting a row loads it into the detail pane through bindSelected.
                bindSelected();
            }
            
            
            if (e.CommandName == "Farvorite")
            {
                GridDataItem item = (GridDataItem)e.Item;
                int Id = Convert.ToInt32(((GridEditableItem)item).GetDataKeyValue("Id"));

                var File = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                // Toggles the user's favourite mark. If present, the user is removed with a single
                // Replace, so "a;u;b;" becomes ";a;u;b;", then ";a;b;", and finally "a;b;".
                if (File.VanBanDanhDau != null && (File.VanBanDanhDau.StartsWith(User.Identity.Name + ";") || File.VanBanDanhDau.Contains(";" + User.Identity.Name + ";")))
                {
                    File.VanBanDanhDau = (";" + File.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                }
                else if (File.VanBanDanhDau != null)
                {
                    File.VanBanDanhDau += User.Identity.Name + ";";
                }
                else
                {
                    File.VanBanDanhDau = User.Identity.Name + ";";
                }
                
                // The change is saved and the grid rebound so ItemDataBound redraws the star.
                db.SubmitChanges();
                RadGrid1.Rebind();
            }
        }
    }
}
