/*
 * Code-behind for a Web Forms page that lists VanBanDi_nqts records with TrangThai 3 in RadGrid1
 * and shows the selected record's details, processing-flow tree, opinion list and log. Page_Load
 * turns the user's groups into role keys kept in Session["Quyen"], and RadGrid1_NeedDataSource
 * reads them to decide whether the user sees every record or only those where NguoiKy is their
 * account. Selecting a row runs bindSelected, which fills the labels, records the user as a
 * reader, and rebinds the two list views and the tree. This happens for the first row on initial
 * load and for the MyClick1 command. Per-user state such as readers and starred users is kept as
 * account lists in record fields, each account followed by a semicolon.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Xml;
using System.Linq;

namespace VOfficeProject.VBDi {
    public class VBDaKy : System.Web.UI.Page {
        /// <summary>
        /// Created anew in Page_Load on every request and shared by all handlers, so entity changes
        /// made anywhere on the page are saved by SubmitChanges on this one instance.
        /// </summary>
        DataClassesDataContext db;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock3;
        protected System.Web.UI.WebControls.HyperLink hlTraLai;
        protected System.Web.UI.WebControls.HyperLink hlPhatHanh;
        protected System.Web.UI.WebControls.TextBox txtSearchKey;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected Telerik.Web.UI.RadWindow TimVBDen;
        protected Telerik.Web.UI.RadWindow AddDialog;
        protected Telerik.Web.UI.RadWindow TraLaiDialog;
        protected Telerik.Web.UI.RadWindow ChuyenXuLyDialog;
        protected Telerik.Web.UI.RadWindow SinhNhatWinDialog;
        protected Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
        protected Telerik.Web.UI.RadSplitter Radsplitter3;
        protected Telerik.Web.UI.RadPane Radpane4;
        protected Telerik.Web.UI.RadGrid RadGrid1;
        protected Telerik.Web.UI.RadSplitBar Radsplitbar4;
        protected Telerik.Web.UI.RadPane Radpane5;
        protected Telerik.Web.UI.RadSplitter Radsplitter11;
        protected Telerik.Web.UI.RadPane Radpane11;
        protected Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected Telerik.Web.UI.RadPane Radpane1;
        protected Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected Telerik.Web.UI.RadPageView PageView1;
        protected System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected System.Web.UI.WebControls.Label lblLanhDao;
        protected System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected System.Web.UI.WebControls.Label lblTrichYeu;
        protected System.Web.UI.WebControls.Label lblDinhKem;
        protected System.Web.UI.WebControls.Label lblTraLoiVB;
        protected Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected Telerik.Web.UI.RadTreeViewContextMenu PheDuyetContextMenu;
        protected Telerik.Web.UI.RadTreeViewContextMenu YKienContextMenu;
        protected Telerik.Web.UI.RadPageView RadPageView1;
        protected Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected Telerik.Web.UI.RadPageView RadPageView2;
        protected Telerik.Web.UI.RadListView rlvNhatKy;

        /// <summary>
        /// Runs on every request, postbacks included, so the role list in session is rebuilt before
        /// the grid's NeedDataSource reads it later in the same request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            db = new DataClassesDataContext();

            clsSession se = new clsSession();
            // Groups of the signed-in account, taken from clsSession by the identity name.
            List<Group> ls = se.getGroupsByUserName(Page.User.Identity.Name);
            List<string> ls1 = new List<string>();
            // Each group whose name matches a case adds one role key and unmatched groups add
            // nothing. Two group names share the truongphong key, so a user in both gets it twice;
            // later checks only test for presence, so repeats change nothing.
            foreach (Group g in ls) {
                switch (g.Name) {
                    case "Chuyên viên":
                        ls1.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        ls1.Add("donvi");
                        break;
                    case "Văn thư":
                        ls1.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        ls1.Add("tonghop");
                        break;
                    case "CVP":
                        ls1.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        ls1.Add("lanhdao");
                        break;
                    case "Phó trưởng phòng":
                    case "LDP":
                        ls1.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            // RadGrid1_NeedDataSource casts this value straight to List<string>, so it depends on
            // this assignment having run first.
            Session["Quyen"] = ls1;

            // Only users holding the chanhvanphong, truongphong or vanthu key get the two links
            // made visible; for everyone else this code leaves their visibility unchanged.
            if (ls1.Where(o => o == "chanhvanphong" || o == "truongphong" || o == "vanthu").Count() > 0) {
                hlTraLai.Visible = true;
                hlPhatHanh.Visible = true;
            }
        }
        /// <summary>
        /// Turns the flow XML stored in LuongXuLy into a flat list of clsLuongXuLy items and binds
        /// it to rtvLuongXuLy. Every item carries a NodeID and a ParentNode, so the hierarchy is
        /// expressed through those two values rather than through nesting.
        /// </summary>
        private void loadTreeView(string xmlString) {

            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(xmlString);

            // Only LuongXuLy elements directly under the DocumentElement root are read; a string
            // that is not well-formed XML makes LoadXml throw.
            XmlNodeList nodes = xdoc.SelectNodes("/DocumentElement/LuongXuLy");
            List<clsLuongXuLy> ld = new List<clsLuongXuLy>();
            foreach (XmlNode node in nodes) {

                clsLuongXuLy _luongxuly = new clsLuongXuLy();
                // NodeID and Title are read without a presence check, so every LuongXuLy element
                // must contain both; a missing one gives a null element and InnerText then throws.
                _luongxuly.NodeID = node["NodeID"].InnerText;
                _luongxuly.Title = node["Title"].InnerText;
                // Optional children are copied only when present and not self-closed, so missing
                // ones stay null and no leaf is made for them. An element written as an open/close
                // pair with no text is not IsEmpty, so it yields an empty string and still
                // produces a leaf with an empty title.
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty) {
                    _luongxuly.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty) {
                    _luongxuly.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty) {
                    _luongxuly.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty) {
                    _luongxuly.DaDoc = node["DaDoc"].InnerText;
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty) {
                    // The prefix added here is the text rtvLuongXuLy_NodeDataBound later searches
                    // Title for when it applies the orange CSS class.
                    _luongxuly.DaChoYKien = "Ý kiến: " + node["DaChoYKien"].InnerText;
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty) {
                    _luongxuly.TrangThai = node["TrangThai"].InnerText;
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty) {
                    _luongxuly.CongViec = node["CongViec"].InnerText;
                }
                // The node itself is added first and up to four leaves follow it. For example, a
                // node "abc" with DaDoc and TrangThai yields items abc, abcDaDoc and abcTrangThai,
                // and the last two have ParentNode "abc".
                ld.Add(_luongxuly);
                if (_luongxuly.DaDoc != null) {
                    clsLuongXuLy _daDoc = newItem(_luongxuly.NodeID + "DaDoc", _luongxuly.DaDoc, _luongxuly.NodeID);
                    ld.Add(_daDoc);
                }
                if (_luongxuly.DaChoYKien != null) {
                    clsLuongXuLy _daDoc = newItem(_luongxuly.NodeID + "DaChoYKien", _luongxuly.DaChoYKien, _luongxuly.NodeID);
                    ld.Add(_daDoc);
                }
                if (_luongxuly.TrangThai != null) {
                    clsLuongXuLy _trangthai = newItem(_luongxuly.NodeID + "TrangThai", _luongxuly.TrangThai, _luongxuly.NodeID);
                    ld.Add(_trangthai);
                }
                if (_luongxuly.CongViec != null) {
                    clsLuongXuLy _congviec = newItem(_luongxuly.NodeID + "CongViec", _luongxuly.CongViec, _luongxuly.NodeID);
                    ld.Add(_congviec);
                }

            }
            rtvLuongXuLy.DataSource = ld;
            rtvLuongXuLy.DataBind();
        }
        /// <summary>
        /// Builds a leaf with only NodeID, Title and ParentNode set. RoleID and TrangThai stay
        /// null, so NodeDataBound picks no role icon and sets no tooltip for it.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode) {
            clsLuongXuLy _luongxuly = new clsLuongXuLy();
            _luongxuly.NodeID = NodeID;
            _luongxuly.Title = Title;
            _luongxuly.ParentNode = ParentNode;
            return _luongxuly;
        }
        /// <summary>
        /// Runs at PreRender, after the grid has been bound. On first load only, and only when
        /// there are rows, it selects row 0 and shows its details.
        /// </summary>
        protected void RadGrid1_PreRender(object sender, EventArgs e) {
            if (!IsPostBack && RadGrid1.MasterTableView.Items.Count > 0) {
                RadGrid1.MasterTableView.Items[0].Selected = true;
                bindSelected();
            }
        }
        /// <summary>
        /// Requires at least one selected row in RadGrid1 and a matching VanBanDi_nqts record,
        /// since detail fields are read without a null check. It also writes to the database when
        /// the user has not viewed the record before.
        /// </summary>
        private void bindSelected() {
            int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            lblNgayKhoiThao.Text = Convert.ToDateTime(detail.NgayChuyen).ToString("dd/MM/yyyy");
            lblNoiBanHanh.Text = detail.DonViSoanThao;
            lblLanhDao.Text = detail.KyNhan;
            if (detail.TrichYeu != null && detail.TrichYeu != "") {
                lblTrichYeu.Text = detail.TrichYeu;
            } else {
                lblTrichYeu.Text = "";
            }
            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
            if (loaivanban != null) {
                lblLoaiVanBan.Text = loaivanban.TenLoaiVanBan;
            }
            // If any VanBanDi_TraLoi_Links row points at this record, TraLoiCongVan is shown as
            // stored. Otherwise it is treated as a list of VanBanDen_nqts ids and shown as their
            // SoGhiSo values.
            if (db.VanBanDi_TraLoi_Links.Where(x => x.DiId == Id).Count() > 0) {
                lblTraLoiVB.Text = detail.TraLoiCongVan;
            } else {
                List<long> idList = new List<long>();
                if (detail.TraLoiCongVan != null)
                    if (detail.TraLoiCongVan.Contains(";")) {
                        string[] arrayIdStr = detail.TraLoiCongVan.Split(';');
                        foreach (string subString in arrayIdStr) {
                            if (subString.Length > 0) {
                                try {
                                    idList.Add(Convert.ToInt32(subString));
                                } catch (Exception) {
                                    continue;
                                }
                            }

                        }
                    }
                // The query has no orderby, so the numbers follow the database's result order, not
                // their order in TraLoiCongVan.
                var z = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                string str = "";
                foreach (var v in z) {
                    str = str + v.SoGhiSo + ";";
                }
                // Drops the separator left after the last number, so "A;B;" becomes "A;B".
                str = str.TrimEnd(';');
                lblTraLoiVB.Text = str;
            }
            // Each attachment becomes a link with an attribute-encoded path and an HTML-encoded
            // name, and a comma follows every link, the last one included. With no files str2
            // stays null.
            var vbdf = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string str2 = null;
            foreach (VanBanDinqtfile f in vbdf) {
                str2 = str2 + "<a href='" + HttpUtility.HtmlAttributeEncode(f.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(f.Name) + "</a>,";
            }
            if (vbdf != null) {
                lblDinhKem.Text = str2;
            } else {
                lblDinhKem.Text = "";
            }
            //neu user chua doc thi cap nhat danh sach user da doc
            bool contain = false;
            if (detail.DanhSachNguoiXem != null) {
                contain = detail.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
            }
            // On the user's first view the account is appended to the readers list and their flow
            // nodes get a read stamp. Later views write nothing, so the stamp keeps the time of
            // the first view.
            if (contain == false) {
                detail.DanhSachNguoiXem += User.Identity.Name + ";";
                //Lấy ra danh sách luồng xử lý hiện tại và tách node mà user hiện tại là người nhận, nếu chưa đọc thì cập nhật vào.
                List<clsLuongXuLy> ls = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
                foreach (clsLuongXuLy node in ls) {
                    // A node belongs to the user when its NodeID contains the account name. DaDoc
                    // counts as unset when null or shorter than 3 characters, so an existing read
                    // stamp is not overwritten.
                    if (node.NodeID.Contains(User.Identity.Name)) {
                        if (node.DaDoc == null || node.DaDoc.Length < 3) {
                            node.DaDoc = "Đã đọc " + System.DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                        }
                    }
                }
                // The flow is serialized back to XML and saved together with the readers list in
                // one SubmitChanges. loadTreeView below reads this updated XML, so the new stamp
                // shows at once.
                detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(ls);
                db.SubmitChanges();
            }
            // Each Rebind triggers that list view's NeedDataSource, which reads the selected row
            // of RadGrid1 again, so both lists follow the same selection.
            rlvNhatKy.Rebind();
            rlvYKienXuLy.Rebind();
            loadTreeView(detail.LuongXuLy);

            // Clears the bold on the selected row right away. ItemDataBound would otherwise
            // recompute it from DanhSachNguoiXem only on the grid's next bind.
            int index = (RadGrid1.SelectedItems[0] as GridDataItem).ItemIndex;
            RadGrid1.MasterTableView.Items[index].Font.Bold = false;
        }
        /// <summary>
        /// Resets to the first page so matches are not left on a page beyond the new result count.
        /// Rebind then runs NeedDataSource, which reads txtSearchKey.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e) {
            if (RadGrid1.MasterTableView.Items.Count > 0) {
                RadGrid1.MasterTableView.CurrentPageIndex = 0;
            }
            RadGrid1.Rebind();
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e) {
            // An empty box leaves searchS null, which disables the whole search clause in the
            // query.
            string searchS = null;
            if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0) {
                searchS = txtSearchKey.Text;
            }
            List<string> ls = (List<string>)Session["Quyen"];

            // Set when the user holds any of the chanhvanphong, vanthu or tonghop keys. Such users
            // see all matching records, and everyone else sees only records whose NguoiKy equals
            // their account.
            bool isChanhVanPhong = false;
            if (ls.Where(o => o == "chanhvanphong" || o == "vanthu" || o == "tonghop").Count() > 0) {
                isChanhVanPhong = true;
            }
            // Records whose NgayChuyen is before this fixed cutoff are excluded for every user.
            DateTime gioihanNgay = new DateTime(2018, 1, 1);
            // The inner join drops records whose LoaiVanBanId has no DM_LoaiVanBans row. Search
            // text must equal SoVanBanDi as text or appear in one of the other five fields.
            // DanhSachNguoiXem, VanBanDanhDau and NguoiChuTri are projected because ItemDataBound
            // reads them from the row cells.
            var ut = from vbd in db.VanBanDi_nqts
                     join lvb in db.DM_LoaiVanBans on vbd.LoaiVanBanId equals lvb.Id
                     where vbd.TrangThai == 3 && vbd.NgayChuyen >= gioihanNgay &&
                         (isChanhVanPhong || vbd.NguoiKy.Equals(User.Identity.Name)) &&
                         (searchS == null || (searchS != null && (vbd.SoVanBanDi.ToString().Equals(searchS) || vbd.SoGhiSo.Contains(searchS) || vbd.DonViSoanThao.Contains(searchS) || vbd.TrichYeu.Contains(searchS) || vbd.TrichYeuKhongDau.Contains(searchS) || vbd.KyNhan.Contains(searchS))))
                     orderby vbd.NgayChuyen descending
                     select new { vbd.Id, vbd.TheLoaiId, vbd.DanhSachNguoiXem, vbd.VanBanDanhDau, vbd.SoVanBanDi, vbd.SoGhiSo, vbd.DonViSoanThao, vbd.NgayChuyen, vbd.TrichYeu, vbd.NguoiChuTri, vbd.KyNhan, lvb.TenLoaiVanBan };
            // The query is deferred and runs only when the grid enumerates it.
            RadGrid1.DataSource = ut;
        }
        /// <summary>
        /// Both arguments clear sorting and grouping before rebinding. RebindAndNavigate also moves
        /// to the last page, using the PageCount known before the rebind.
        /// </summary>
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e) {
            if (e.Argument == "Rebind") {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.Rebind();
            } else if (e.Argument == "RebindAndNavigate") {
                RadGrid1.MasterTableView.SortExpressions.Clear();
                RadGrid1.MasterTableView.GroupByExpressions.Clear();
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();
            }

        }
        /// <summary>
        /// Builds the opinion list from the selected record's YKienXuLy XML. Every DSYKienXuLy
        /// element must contain STT, ID, User, UserName, Time, Title, Body and ATT, because they
        /// are indexed without null checks, and Time must parse as a date.
        /// </summary>
        protected void rlvYKienXuLy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e) {
            if (RadGrid1.SelectedItems.Count > 0) {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xdoc1 = new XmlDocument();
                xdoc1.LoadXml(detail.YKienXuLy);
                XmlNodeList nodes = xdoc1.SelectNodes("/DocumentElement/DSYKienXuLy");
                List<clsYKienXuLy> ls = new List<clsYKienXuLy>();
                foreach (XmlNode nd in nodes) {
                    clsYKienXuLy yk = new clsYKienXuLy();
                    yk.STT = nd["STT"].InnerText;
                    yk.Id = nd["ID"].InnerText;
                    yk.User = nd["User"].InnerText;
                    yk.UserName = nd["UserName"].InnerText;
                    yk.Time = Convert.ToDateTime(nd["Time"].InnerText);
                    yk.Title = nd["Title"].InnerText;
                    if (!nd["Body"].IsEmpty) {
                        yk.Body = nd["Body"].InnerText;
                    }
                    if (!nd["ATT"].IsEmpty) {
                        // "@;#" is removed before ";#", and the order matters. "a.pdf@;#;#"
                        // becomes "a.pdf;#" and then "a.pdf", while the reverse order would leave
                        // "a.pdf@". The edits change only the in-memory XmlDocument and are not
                        // saved.
                        nd["ATT"].InnerText = nd["ATT"].InnerText.Replace("@;#", "");
                        nd["ATT"].InnerText = nd["ATT"].InnerText.Replace(";#", "");
                        if (nd["ATT"].InnerText.Length > 0) {
                            yk.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(nd["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    ls.Add(yk);
                }
                if (ls.Count() > 0) {
                    rlvYKienXuLy.DataSource = ls;
                }
            }
        }
        /// <summary>
        /// Builds the log list the same way from vbdLog's Logs elements. Body, NhomXuLy and ATT
        /// must always be present, and NguoiChuTri is read only when NhomXuLy has text.
        /// </summary>
        protected void rlvNhatKy_NeedDataSource(object sender, RadListViewNeedDataSourceEventArgs e) {
            if (RadGrid1.SelectedItems.Count > 0) {
                int Id = Convert.ToInt32((RadGrid1.SelectedItems[0] as GridDataItem).GetDataKeyValue("Id"));
                VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                XmlDocument xdoc1 = new XmlDocument();
                xdoc1.LoadXml(detail.vbdLog);
                XmlNodeList nodes = xdoc1.SelectNodes("/DocumentElement/Logs");
                List<clsNhatKy> ls = new List<clsNhatKy>();
                foreach (XmlNode nd in nodes) {
                    clsNhatKy nk = new clsNhatKy();
                    nk.STT = nd["STT"].InnerText;
                    nk.ID = nd["ID"].InnerText;
                    nk.User = nd["User"].InnerText;
                    nk.UserName = nd["UserName"].InnerText;
                    nk.Time = Convert.ToDateTime(nd["Time"].InnerText);
                    nk.Title = nd["Title"].InnerText;
                    nk.Body = nd["Body"].InnerText;
                    if (!nd["ATT"].IsEmpty) {
                        nd["ATT"].InnerText = nd["ATT"].InnerText.Replace("@;#", "");
                        nd["ATT"].InnerText = nd["ATT"].InnerText.Replace(";#", "");
                        if (nd["ATT"].InnerText.Length > 0) {
                            nk.ATT = "<tr><td><b>Tệp đính kèm</b>:" + HttpUtility.HtmlEncode(nd["ATT"].InnerText) + "</td></tr>";
                        }
                    }
                    // NhomXuLy and NguoiChuTri are HTML-encoded before being put into the block,
                    // and a self-closed NguoiChuTri leaves the text after its label empty.
                    if (!nd["NhomXuLy"].IsEmpty && nd["NhomXuLy"].InnerText.Length > 0) {
                        nk.NhomXuLy = @"<table  style=""background-color: navajowhite; width: 100%""><tbody> <tr> <td><b>Thông tin nhóm xử lý văn bản </b></td></tr><tr><td><b>Nhóm xử lý:</b>" + HttpUtility.HtmlEncode(nd["NhomXuLy"].InnerText) + @"</td> </tr><tr><td><b>Người chủ trì:</b>" + (!nd["NguoiChuTri"].IsEmpty? (HttpUtility.HtmlEncode(nd["NguoiChuTri"].InnerText)):"") + @"</td> </tr> </tbody> </table>";
                    }

                    ls.Add(nk);
                }
                if (ls.Count() > 0) {
                    rlvNhatKy.DataSource = ls;
                }
            }
        }
        /// <summary>
        /// Runs for each data row. It shows the flag only to the chairing user, bolds rows the user
        /// is not listed as having read, and lights the star when the user is in VanBanDanhDau; an
        /// account is matched as "name;".
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e) {
            if (e.Item is GridDataItem) {
                GridDataItem item = e.Item as GridDataItem;
                // The cell text must hold the raw account name for this comparison to match
                // User.Identity.Name.
                if (item["NguoiChuTri"].Text == this.User.Identity.Name) {
                    (item["ct"].Controls[0] as Image).ImageUrl = @"/images/flag.png";
                } else {
                    item["ct"].Controls[0].Visible = false;
                }
                if (item["DanhSachNguoiXem"].Text.Length > 0) {
                    item.Font.Bold = !item["DanhSachNguoiXem"].Text.Contains(User.Identity.Name + ";");
                } else {
                    item.Font.Bold = true;
                }
                if (item["VanBanDanhDau"].Text.Length > 0) {
                    if (item["VanBanDanhDau"].Text.Contains(User.Identity.Name + ";")) {
                        (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = @"/images/star-lit4.png";
                    } else {
                        (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = @"/images/star4.png";
                    }
                } else {
                    (item["Farvorite"].Controls[0] as ImageButton).ImageUrl = @"/images/star4.png";
                }
            }
        }
        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e) {
            switch (e.CommandName) {
                case "MyClick1":
                    bindSelected();
                    break;
                case "Farvorite":
                    GridDataItem im = (GridDataItem)e.Item;
                    int Id = Convert.ToInt32((im as GridDataItem).GetDataKeyValue("Id"));
                    VanBanDi_garlero d = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                    // Putting ";" in front makes every entry, the first one included, sit between
                    // separators, so only a whole entry matches. With "a;b;" and user "b", ";a;b;"
                    // becomes ";a;" and then "a;". With user "c" the list becomes "a;b;c;", and a
                    // null list becomes "c;".
                    if (d.VanBanDanhDau != null && (";" + d.VanBanDanhDau).Contains(";" + User.Identity.Name + ";")) {
                        d.VanBanDanhDau = (";" + d.VanBanDanhDau).Replace(";" + User.Identity.Name + ";", ";").Substring(1);
                    } else if (d.VanBanDanhDau != null) {
                        d.VanBanDanhDau += User.Identity.Name + ";";
                    } else {
                        d.VanBanDanhDau = User.Identity.Name + ";";
                    }
                    // Saving before Rebind makes ItemDataBound redraw the star from the updated
                    // value.
                    db.SubmitChanges();
                    RadGrid1.Rebind();
                    break;
            }
        }
        /// <summary>
        /// Context menus are turned off on every node. The role icon is picked first, and the
        /// checks below can replace it: a NodeID containing "root" gets the category icon,
        /// otherwise a Title containing the sender label gets the sender icon. Leaves from newItem
        /// have a null RoleID and match no case.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e) {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (item.RoleID) {
                case ";db;":
                    e.Node.ImageUrl = @"/images/Tree/chutri1.png";
                    break;
                case ";ph;":
                    e.Node.ImageUrl = @"/images/Tree/phoihop1.png";
                    break;
                case ";Kiểm tra;":
                case ";xlc;":
                    e.Node.ImageUrl = @"/images/Tree/xuly.png";
                    break;
                case "ct":
                case ";ct;":
                    e.Node.ImageUrl = @"/images/Tree/chutri.png";
                    break;
                case ";Ký duyệt;":
                case ";cd;":
                    e.Node.ImageUrl = @"/images/Tree/chidao.png";
                    break;
                case ";Phê duyệt;":
                    e.Node.ImageUrl = @"/images/Tree/chidao.png";
                    break;
                case ";Giao việc;":
                    e.Node.ImageUrl = @"/images/Tree/chidao.png";
                    break;
            }
            if (item.NodeID.Contains("root")) {
                e.Node.ImageUrl = @"/images/Tree/allCategories.gif";
            } else {
                if (item.Title.Contains("Người gửi")) {
                    e.Node.ImageUrl = @"/images/Tree/nguoigui1.png";
                }
            }
            // Matches the prefix loadTreeView puts on opinion leaves.
            if (item.Title.Contains("Ý kiến:")) {
                e.Node.CssClass = "orange";
            }
            if (item.TrangThai != null) {
                e.Node.ToolTip = item.TrangThai;
            }
            //Nếu là user hiện tại thì mở node
            if (item.NodeID.Contains(User.Identity.Name)) {
                // Leaves from newItem start with their parent's NodeID, so a user's leaves also
                // meet this test and expand the same path.
                expandNodeByUser(e.Node);
            }
        }
        public string mnuString = "";
        /// <summary>
        /// Expands this node and then each ParentNode in turn until level 0, so the whole path from
        /// the root down to the user's node is open.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn) {
            rtn.Expanded = true;
            if (rtn.Level > 0) {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        /// <summary>
        /// Only "Chuyển xử lý" acts. It clones the clicked node, prefixes the clone's text, inserts
        /// it as the next sibling, sets its Value to the slash-separated full path and selects it.
        /// The change stays in the tree control and nothing is written to the database; other items
        /// do nothing.
        /// </summary>
        protected void rtvLuongXuLy_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e) {
            RadTreeNode node = e.Node;
            string contextMenuItemValue = e.MenuItem.Value;
            switch (contextMenuItemValue) {
                case "Chuyển xử lý":
                    RadTreeNode node2;
                    node2 = node.Clone();
                    node2.Text = String.Format("Phê duyệt {0}", node.Text);
                    node.InsertAfter(node2);
                    node2.Value = node2.GetFullPath("/");
                    node2.Selected = true;
                    break;
                case "Cho ý kiến":

                    break;
                case "Kết thúc":

                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// For each selected row whose NguoiChuTri is the current account, it sets TrangThai to 3,
        /// appends a "Kết thúc" entry to both the log and the opinion XML, and saves. Rows chaired
        /// by someone else are left unchanged.
        /// </summary>
        protected void hlKetThuc_Click(object sender, EventArgs e) {
            foreach (GridDataItem item in RadGrid1.MasterTableView.Items) {
                if (item.Selected) {
                    try {
                        int strKey = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == strKey);
                        if (detail.NguoiChuTri == User.Identity.Name) {
                            detail.TrangThai = 3;

                            clsNhatKy nk = new clsNhatKy();
                            List<clsNhatKy> ls = XuLy.Convert_NhatKy_toList(detail.vbdLog);
                            // The log number is count + 1, so a log with 4 entries gets "5". The
                            // opinion number below uses count, so 4 opinions give "4".
                            nk.STT = (ls.Count() + 1).ToString();
                            nk.ID = System.Guid.NewGuid().ToString();
                            // If no Users row has this account, FirstOrDefault returns null and
                            // reading Name throws, which the catch below handles.
                            nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                            nk.UserName = User.Identity.Name;
                            nk.Time = DateTime.Now;
                            nk.Title = "Kết thúc";
                            ls.Add(nk);
                            detail.vbdLog = XuLy.Convert_NhatKy_ToXML(ls);

                            List<clsYKienXuLy> ls1 = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
                            clsYKienXuLy yk = new clsYKienXuLy();
                            yk.STT = ls1.Count().ToString();
                            yk.Id = Guid.NewGuid().ToString();
                            yk.User = nk.User;
                            yk.UserName = User.Identity.Name;
                            yk.Time = DateTime.Now;
                            yk.Title = "Kết thúc";
                            ls1.Add(yk);
                            detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ls1);

                            db.SubmitChanges();
                        }
                    } catch (Exception) {
                        // Any exception ends the handler at once: remaining selected rows are
                        // skipped and the final save and rebind don't run, but rows already saved
                        // in the loop stay saved.
                        return;
                    }
                }
            }
            // Rebind reloads the grid through NeedDataSource; records set to TrangThai 3 here now
            // match its status filter.
            db.SubmitChanges();
            RadGrid1.Rebind();
        }
    }
}
