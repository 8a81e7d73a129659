/*
 * An ASP.NET page that records an incoming interchange document, identified by the query-string
 * Id, into the local incoming-document register. On first load, Page_Load admits only users whose
 * groups include the clerk role and creates year and month upload folders. loadDetail then fills
 * the lookup combos, pre-fills the form from the remote web service, and proposes the next
 * register number. loadTreeView seeds the processing-flow tree and keeps it in Session under a key
 * tied to a per-page id in ViewState. On submit, hlSubmit_Click validates the form, may push a
 * received status back to the remote service, copies remote and uploaded attachments to disk, and
 * inserts the record, its files and the register counter in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using VOfficeProject.Old_App_Code;
using VOfficeProject.wsCuc;
using VOfficeProject;


using System.Configuration;

namespace VOfficeProject.LienThong
{
    public partial class LTBVBDen_VaoSo : System.Web.UI.Page
    {

        /// <summary>
        /// LINQ data context, created anew in every Page_Load; Page_Load runs before the postback
        /// event handlers, so they can rely on it.
        /// </summary>
        DataClassesDataContext db;


        protected void Page_Load(object sender, EventArgs e)
        {

            db = new DataClassesDataContext();


            if (!Page.IsPostBack)
            {
                clsSession session = new clsSession();

                List<Group> groups = session.getGroupsByUserName(Page.User.Identity.Name);
                // Group names are mapped to role keys; several names can map to the same key, and
                // unmatched names add nothing.
                List<String> vaiTroNguoiDung = new List<string>();
                foreach (Group group in groups)
                {
                    switch (group.Name )
                    {
                        case "Chuyên viên": vaiTroNguoiDung.Add("chuyenvien"); break;
                        case "Đơn vị trực thuộc": vaiTroNguoiDung.Add("donvi"); break;
                        case "Văn thư": vaiTroNguoiDung.Add("vanthu"); break;
                        case "Tổng hợp": vaiTroNguoiDung.Add("tonghop"); break;
                        case "PCVP": vaiTroNguoiDung.Add("chanhvanphong"); break;
                        case "CVP": vaiTroNguoiDung.Add("chanhvanphong"); break;
                        case "Lãnh đạo": vaiTroNguoiDung.Add("lanhdao"); break;
                        case "TB": vaiTroNguoiDung.Add("truongphong"); break;
                        case "Phó trưởng phòng": vaiTroNguoiDung.Add("truongphong"); break;
                        case "LDP": vaiTroNguoiDung.Add("truongphong"); break;
                        default: break;
                    }
                }

                // Only the clerk key is checked here; any user without it is sent to the sorry
                // page. Response.Redirect ends the request, so the rest of the page does not run
                // for them.
                if (vaiTroNguoiDung.Where(o => o == "vanthu").Count() < 1)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }
            }

            // des comes from a field initializer, so it starts fresh for each request and does not
            // grow across postbacks; the year and then the month folder are added to it and
            // created on demand.
            des = des + DateTime.Now.Year.ToString() ;

            //kiểm tra thư mục tồn tại hay chưa, nếu chưa thì tạo mới --------------------
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            //kiểm tra thư mục tồn tại hay chưa, nếu chưa thì tạo mới
            des = des + @"\" + DateTime.Now.Month;

            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The web-relative path gets the same year and month segments, unpadded; for example,
            // month 3 yields "/Uploads/VanBanDennqtfile/<year>/3/". hlSubmit_Click builds
            // attachment disk paths and stored Path values from it.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!Page.IsPostBack)
            {
                // A random id stored in ViewState keys this page's flow list in Session, so two
                // open tabs of the page do not overwrite each other's list. It survives postbacks
                // because ViewState round-trips with the form.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                // loadDetail runs loadTreeView, which stores the flow list under the key that was
                // just cleared.
                loadDetail();
                
               
            }


        }

        #region PHƯƠNG THỨC

        /// <summary>
        /// hàm thực hiện load chi tiết
        /// </summary>
        private void loadDetail()
        {
            // Only document types whose kind value marks them as incoming are offered; the remote
            // DocumentTypeName is later matched against their display text.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đến").ToList();
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu).ToList();
            // Urgency uses MaLT as its value instead of Id, so the remote OtherPriority code can
            // select an item directly. hlSubmit_Click maps MaLT back to the DM_DoKhan Id.
            rcbMucKhan.DataValueField = "MaLT";
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataBind();


            rcbMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu).ToList();
            // Secrecy uses Id as its value; hlSubmit_Click stores that value directly as DoMatId.
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();


            // Today is only a default; when the remote detail loads, its PromulgationDate replaces
            // it.
            rdpNgayBanHanh.SelectedDate = DateTime.Now;
            loadTreeView(null);

            String detailId = Request.QueryString["Id"];

            // A local row whose DocId equals the remote Id means the document was already
            // recorded; the submit button is hidden, but the form is still filled below.
            if (db.VanBanDen_nqts.Where(o => o.DocId.Equals(detailId)).Count() > 0)
            {
                lblStatus.Text = "Văn bản này đã được vào sổ";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }
            var d = wsCache.GetWebService().LT_getVBDenDetail(detailId);
            // Remote statuses 13 and 02 also hide the submit button, each with its own message
            // telling the clerk to update the remote status first.
            if (d.MaTrangThai.Equals("13") == true)
            {
                lblStatus.Text = "Văn bản này được yêu cầu lấy lại, vui lòng phản hồi trạng thái trước khi thực hiện thao tác này.";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }

            if (d.MaTrangThai.Equals("02") == true)
            {
                lblStatus.Text = "Văn bản này đã từ chối tiếp nhận, vui lòng cập nhật trạng thái \"Đã tiếp nhận\" trước thao tác này.";
                lblStatus.Visible = true;
                hlSubmit.Visible = false;
            }
            if (d != null)
            {
                txtSoVanBanGoc.Text = d.Code;
                rdpNgayBanHanh.SelectedDate = d.PromulgationDate;

                // The sender shown is the title of the first agency returned for FromOrganId; if
                // none is returned, the field stays as it is.
                wsCuc.tblAgency[] AG = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(d.FromOrganId);
                if (AG != null && AG.Count() > 0)
                {
                    txtNoiGui.Text = AG.FirstOrDefault().Title;
                }
                // Items are matched by exact display text or value; when nothing matches, the
                // combo keeps its default item.
                var ittemLVB = rcbLoaiVanBan.FindItemByText(d.DocumentTypeName);
                if (ittemLVB != null)
                {
                    ittemLVB.Selected = true;
                }

                txtTrichYeu.Text = d.Subject;
                var itemMucKhan = rcbMucKhan.FindItemByValue(d.OtherPriority.ToString());

                if (itemMucKhan != null)
                {
                    itemMucKhan.Selected = true;
                }

                if (d.DueDate != null)
                {
                    rdpHanXuLy.SelectedDate = d.DueDate;
                }

                // Item index 1 of the radio list selects the party register; any other selection
                // uses the regular incoming register. rbIsDang_SelectedIndexChanged repeats this
                // logic when the choice changes.
                bool isDang = rbIsDang.Items[1].Selected;
                String SoChinhQuyen = "Văn bản đến";
                if (isDang == true)
                {
                    SoChinhQuyen = "Văn bản Đảng";
                }
                //load số mới nhất của năm--------------------------  
                QuanLy_SoVanBan SVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
                // When the register has no row for the current year, one is created with counter 0
                // and saved right away, even if the form is never submitted, and 1 is proposed.
                if (SVB == null)
                {
                    txtSoVanBanDen.Text = "1";
                    
                    SVB = new QuanLy_SoVanBan();
                    SVB.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                    SVB.Module = SoChinhQuyen;
                    SVB.SoVanBan = 0;
                    SVB.Year = DateTime.Now.Year;
                    db.QuanLy_SoVanBans.InsertOnSubmit(SVB);
                    db.SubmitChanges();
                }
                else
                {
                    txtSoVanBanDen.Text = (SVB.SoVanBan + 1).ToString();
                }



            }
        }

        /// <summary>
        /// Hàm thực hiện load lên cây treeview
        /// </summary>
        /// <param name="xmlString"></param>
        private void loadTreeView(string xmlString)
        {
            // The flow is a flat list; each item names its parent through ParentNode, which gives
            // the tree its shape.
            List<clsLuongXuLy> items = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(xmlString);

                // Each TableLuongXuLyVBDen row becomes one person node. Every non-empty optional
                // element (DaDoc, DaChoYKien, TrangThai, CongViec) also adds a child node whose id
                // is the person id plus the element name and whose title is the element text.
                foreach (XmlNode node in xDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
                {
                    clsLuongXuLy item = new clsLuongXuLy();
                    item.NodeID = node["NodeID"].InnerText;

                    item.Title = node["Title"].InnerText;

                    // XmlElement.IsEmpty is true only for a self-closing element, so an element
                    // written with open and close tags but no text still sets the field to an
                    // empty string.
                    if (node["ParentNode"].IsEmpty == false)
                        item.ParentNode = node["ParentNode"].InnerText;

                    if (node["RoleID"].IsEmpty == false)
                        item.RoleID = node["RoleID"].InnerText;

                    if (node["Roles"].IsEmpty == false)
                        item.Roles = node["Roles"].InnerText;

                    if (node["DaDoc"].IsEmpty == false)
                    {
                        item.DaDoc = node["DaDoc"].InnerText;
                        clsLuongXuLy xlCV = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                        items.Add(xlCV);
                    }

                    if (node["DaChoYKien"].IsEmpty == false)
                    {
                        item.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy xlCC = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                        items.Add(xlCC);
                    }

                    if (node["TrangThai"].IsEmpty == false)
                    {
                        item.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy xlCC = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                        items.Add(xlCC);
                    }

                    if (node["CongViec"].IsEmpty == false)
                    {
                        item.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy conglCongViecVBVB = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                        items.Add(conglCongViecVBVB);
                    }
                    items.Add(item);
                }

            }
            else
            {
                // Without XML, the flow is a root node ";root;" plus one node for the current
                // user, ";account;", with the root as parent. Ids are wrapped in semicolons so
                // hlSubmit_Click can join and strip them.
                clsLuongXuLy itemRoot = new clsLuongXuLy();
                itemRoot.NodeID = ";root;";
                itemRoot.Title = "Luồng xử lý";
                items.Add(itemRoot);
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = ";" + User.Identity.Name + ";";
                item.ParentNode = ";root;";
                var us = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                item.Title = us.Name + "(Người gửi)";
                items.Add(item);
            }


            rtvLuongXuLy.DataSource = items;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
            // The list saved here is what hlSubmit_Click reads back; the tree control itself is
            // not read on submit.
            Session["LuongXuLy" + ViewState["_PageID"]] = items;
        }


        /// <summary>
        /// Hàm tạo node mới cho luồng xử lý
        /// </summary>
        /// <param name="NodeID"></param>
        /// <param name="Title"></param>
        /// <param name="ParentNode"></param>
        /// <returns></returns>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            // Builds a plain flow node with no role data, so hlSubmit_Click's role checks skip it.
            clsLuongXuLy item = new clsLuongXuLy();
            item.NodeID = NodeID;
            item.Title = Title;
            item.ParentNode = ParentNode;
            return item;
        }

        ///<summary>
        /// hàm thựchiện sự kiện khi nhấn nút submit
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {

                // Validation returns at the first failure and shows one message in lblStatus;
                // nothing is written before these checks pass.
                if (txtSoVanBanDen.Text == null || txtSoVanBanDen.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản đến";
                    lblStatus.Visible = true;
                    return;
                }

                // A missing flow list, for example after the session has expired, sends the user
                // to the sorry page instead of saving without a flow.
                if (Session["LuongXuLy" + ViewState["_PageID"]] == null)
                {
                    Response.Redirect("/PopupSorry.aspx");
                }

                if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập số văn bản gốc";
                    lblStatus.Visible = true;
                    return;
                }

                if (rdpNgayBanHanh.SelectedDate == null)
                {
                    lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                    lblStatus.Visible = true;
                    return;
                }

                // Duplicate check on original number, summary text and issue date together,
                // compared exactly; the query has no year filter.
                if (db.VanBanDen_nqts.Where(o => o.SoGhiSo.Equals(txtSoVanBanGoc.Text) &&
                o.TrichYeu.ToString().Equals(txtTrichYeu.Text) && o.NgayVanBan.Equals(rdpNgayBanHanh.SelectedDate.Value)).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản gốc, trích yếu, ngày ban hành cho văn bản này trong năm nay đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
                //Id liên thông trên Cục 
                var detailId = Request.QueryString["Id"];

                //kiểm tra xem là văn bản thường hay văn bản Đảng
                bool isDang = rbIsDang.Items[1].Selected;

                // Register numbers must be unique within the current arrival year and the same
                // register type (party or regular), so the same number may appear once in each
                // register.
                if (db.VanBanDen_nqts.Where(o => o.SoVanBanDen.Equals(txtSoVanBanDen.Text) && o.NgayDen != null && o.NgayDen.Value.Year == DateTime.Now.Year && o.IsDang.Value == isDang).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }

                // When the sync box is checked, the remote status is set to 03 with the current
                // user's directory name, department, phone and email. This remote call happens
                // before the local insert, so it stays done even if a later step fails.
                if (cbIsSyncLTB.Checked == true)
                {
                    DanhBa danhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));

                    string NoiDung = "Văn thư đã nhận trên phần mềm";
                    string NoiNhan = danhBa.PhongBan;
                    string NguoiTiepNhan = danhBa.HoVaTen;
                    string Sdt = danhBa.SoDiDong;
                    string Email = danhBa.Email;

                    string MaTrangthaiMoi = "03";
                    string TrangThaiMoi = "Đã tiếp nhận";
                    string NguoiCapNhat = danhBa.HoVaTen;

                    wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(detailId, NoiDung, NoiNhan, NguoiTiepNhan, Sdt, Email, MaTrangthaiMoi, TrangThaiMoi, NguoiCapNhat);
                }


                // The new id is the current maximum plus one, or 1 on an empty table.
                long idTo = 0;
                if (db.VanBanDen_nqts.Count() > 0)
                {
                    idTo = db.VanBanDen_nqts.Max(o => o.Id);
                }



                VanBanDen_garlero vbDen = new VanBanDen_garlero();
                vbDen.Id = idTo + 1;
                vbDen.TrichYeu = txtTrichYeu.Text;
                vbDen.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
                vbDen.NgayChuyen = vbDen.NgayDen = DateTime.Now;

                // Category code A is used when a deadline is given and B otherwise.
                string matheloai = "B";
                vbDen.IsDang = rbIsDang.Items[1].Selected;
                if (rdpHanXuLy.SelectedDate != null)
                {
                    vbDen.HanXuLy = rdpHanXuLy.SelectedDate;
                    matheloai = "A";
                }
                if (vbDen.HanXuLy != null)
                {
                    vbDen.TheLoaiId = 4;
                }
                else
                {
                    vbDen.TheLoaiId = 5;
                }
                // The final category id comes from the DM_TheLoai row with that code, falling back
                // to 5 when no such row exists.
                DM_TheLoai theLoai = db.DM_TheLoais.FirstOrDefault(o => o.MaTheLoai == matheloai);
                if (theLoai != null)
                {
                    vbDen.TheLoaiId = theLoai.Id;
                }
                else
                {
                    vbDen.TheLoaiId = 5;
                }

                

                vbDen.SoGhiSo = txtSoVanBanGoc.Text;
                vbDen.SoVanBanDen = txtSoVanBanDen.Text;
                vbDen.NguoiTao = User.Identity.Name;
                vbDen.TrangThai = 6;


                vbDen.TrangThaiHienThi = 1;

                // The flow list from Session, built by loadTreeView, supplies the handlers and the
                // serialized flow.
                var item2 = (List<clsLuongXuLy>)Session["LuongXuLy" + ViewState["_PageID"]];


                //đây là phần lưu danh sách tên những người xử lý


                clsNhatKy nk = new clsNhatKy() ;
                // nknew and nk refer to the same object, so the handler names and attachment names
                // added through nknew end up on the log entry added at the end.
                clsNhatKy nknew = nk;
                foreach (var lxl in item2)
                {
                    if (lxl.RoleID != null && lxl.NodeID != null)
                    {
                        // RoleID must equal ";ct;" exactly for the lead handler, while ";cd;" and
                        // ";pd;" may appear anywhere in a combined role string. Stripping
                        // semicolons from the node id gives the account name.
                        if (lxl.RoleID == ";ct;") vbDen.NguoiChuTri = lxl.NodeID.Replace(";", "");
                        if (lxl.RoleID.Contains(";cd;") == true) vbDen.NguoiPhuTrach = (lxl.NodeID.Replace(";", ""));
                        if (lxl.RoleID.Contains(";pd;") == true)
                        {
                            vbDen.NguoiPheDuyet = (lxl.NodeID.Replace(";", ""));
                            DanhBa pheduyet = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(vbDen.NguoiPheDuyet));
                            if (pheduyet != null)
                            {
                                vbDen.PheDuyet = pheduyet.HoVaTen;
                            }
                        }

                    }
                    // Every non-root node id is appended as it is, starting from null; for
                    // example, ";u1;" and ";u2;" give ";u1;;u2;", which the next step collapses to
                    // ";u1;u2;".
                    if (!lxl.NodeID.Contains("root"))
                    {
                        vbDen.NhomXuLyTiep += lxl.NodeID;
                        nknew.NhomXuLy += (lxl.Title + ";");
                    }

                }

                vbDen.NhomXuLyTiep = vbDen.NhomXuLyTiep.Replace(";;", ";");

                //đây là những người có quyền xem
                vbDen.NhomXem += User.Identity.Name + ";";

                vbDen.NoiGui = txtNoiGui.Text;
                vbDen.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

                //khởi tạo cái danh sách chưa xử lý
                vbDen.DanhSachNguoiChuaXuLy = vbDen.NhomXuLyTiep;

                // The flow list is serialized to XML by XuLy and stored with the record.
                vbDen.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(item2);
                vbDen.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);

                // The selected value is the MaLT code from the combo, so it is looked up to get
                // the DM_DoKhan Id, with 4 used when no row has that code.
                DM_DoKhan doKhan = db.DM_DoKhans.FirstOrDefault(o => o.MaLT.Equals(Convert.ToInt32(rcbMucKhan.SelectedValue)));
                if (doKhan != null)
                {
                    vbDen.DoKhanId = doKhan.Id;
                }
                else
                {
                    vbDen.DoKhanId = 4;
                }
                vbDen.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vbDen.NoiGuiKhongDau = XuLy.ConvertVN(vbDen.NoiGui);
                vbDen.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
                //khởi tạo dữ liệu nhật ký
                var nhatKy = XuLy.Convert_NhatKy_toList(vbDen.vbdLog);

                // One id counter is shared by the remote and uploaded attachments: it starts at
                // the table maximum and is bumped once per file.
                long FileId = 0;
                if (db.VanBanDennqtfiles.Count() > 0)
                {
                    FileId = db.VanBanDennqtfiles.Max(o => o.Id);
                }


                // Each remote attachment is downloaded from the CucVOffice_URL app setting plus
                // the file's Path. Any failure for one file skips that file alone and moves on.
                foreach (var file in wsCache.GetWebService().LT_getVBDenFilesByDocId(detailId))
                {
                    try
                    {
                        int fileSoNguyen = 0;
                        string path = Server.MapPath("~" + resultPath);
                        var fileorginalName = Path.GetFileName(file.Name);
                        string filePath = Path.Combine(path, fileorginalName);
                        string extension = System.IO.Path.GetExtension(fileorginalName);
                        string fileNameWithoutEx = System.IO.Path.GetFileNameWithoutExtension(fileorginalName);
                        // Name clashes get a numeric suffix that grows until it is free; for
                        // example, if a.pdf and a_1.pdf exist, the file is saved as a_2.pdf.
                        while (System.IO.File.Exists(filePath) == true)
                        {
                            fileSoNguyen++;
                            filePath = Path.Combine(path, fileNameWithoutEx + "_" + fileSoNguyen.ToString() + extension);
                            fileorginalName = fileNameWithoutEx + "_" + fileSoNguyen.ToString() + extension;
                        }
                        WebClient myWebClient = new WebClient();
                        myWebClient.DownloadFile(ConfigurationManager.AppSettings["CucVOffice_URL"].ToString() + file.Path, filePath);

                        VanBanDennqtfile dinhKem = new VanBanDennqtfile();
                        dinhKem.Id = FileId = FileId + 1;
                        dinhKem.Name = fileorginalName;
                        // Attachment rows are only queued here; they are written together with the
                        // document row by the SubmitChanges at the end. Files saved to disk stay
                        // there even if that commit fails.
                        dinhKem.VanBanFileId = vbDen.Id;
                        dinhKem.Path = resultPath + fileorginalName;
                        db.VanBanDennqtfiles.InsertOnSubmit(dinhKem);

                        nknew.ATT += fileorginalName + ",";

                    }
                    catch (Exception)
                    {

                    }
                }




                // Files uploaded through the form get the same suffix rule and path layout as the
                // remote ones.
                foreach (Telerik.Web.UI.UploadedFile uf in rauFiles.UploadedFiles)
                {
                    int fileSoNguyen = 0;
                    string path = Server.MapPath("~" + resultPath);
                    string filePath = Path.Combine(path, uf.GetNameWithoutExtension() + uf.GetExtension());
                    var fileorginalName = uf.GetNameWithoutExtension() + uf.GetExtension();

                    while (System.IO.File.Exists(filePath) == true)
                    {
                        fileSoNguyen++;
                        filePath = Path.Combine(path, uf.GetNameWithoutExtension() + "_" + fileSoNguyen.ToString() + uf.GetExtension());
                        fileorginalName = uf.GetNameWithoutExtension() + "_" + fileSoNguyen.ToString() + uf.GetExtension();
                    }
                    uf.SaveAs(filePath);
                    VanBanDennqtfile dinhKem = new VanBanDennqtfile();
                    dinhKem.Id = FileId = FileId + 1;
                    dinhKem.Name = fileorginalName;
                    dinhKem.VanBanFileId = vbDen.Id;
                    dinhKem.Path = resultPath + fileorginalName;


                    db.VanBanDennqtfiles.InsertOnSubmit(dinhKem);

                    nknew.ATT += fileorginalName + ",";
                }
                int v;
                // The new log entry is numbered one past the entries already read from vbdLog,
                // then appended and serialized back.
                nk.STT = ((nhatKy.Count()) + 1).ToString();
                nk.ID = Guid.NewGuid().ToString();
                nk.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                nk.UserName = User.Identity.Name;

                nk.Time = DateTime.Now;
                nk.Title = "Vào sổ văn bản";
                nk.Body = "Nguồn văn bản từ liên thông";
                nhatKy.Add(nk);
                vbDen.vbdLog = XuLy.Convert_NhatKy_ToXML(nhatKy);
                //khởi tạo dữ liệu ý kiến xử lý
                var ykien = new List<clsYKienXuLy>();

                // The opinion history starts with this single entry, numbered 1.
                clsYKienXuLy y1 = new clsYKienXuLy();
                y1.STT = "1";
                y1.Id = Guid.NewGuid().ToString();
                y1.User = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                y1.UserName = User.Identity.Name;
                y1.Time = DateTime.Now;
                y1.Body = y1.Title = "Vào sổ văn bản đến từ trục liên thông";
                ykien.Add(y1);
                vbDen.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykien);

                string TenLoaiSoVB = isDang ? "Văn bản Đảng" : "Văn bản đến";
             

                // The register row is chosen by type and the arrival year. Its counter is set to
                // the entered number only when that text parses as an int; for example, "15"
                // stores 15, so the next page load proposes 16, while non-numeric text leaves the
                // counter unchanged.
                QuanLy_SoVanBan SoVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == TenLoaiSoVB && o.Year == Convert.ToDateTime(vbDen.NgayDen).Year);
                if (SoVB != null)
                {
                    if (int.TryParse(vbDen.SoVanBanDen, out v))
                    {
                        SoVB.SoVanBan = Convert.ToInt32(vbDen.SoVanBanDen);
                    }
                }

               

                vbDen.Nam = DateTime.Now.Year;
                vbDen.Thang = DateTime.Now.Month;
                vbDen.DocId = detailId;
                db.VanBanDen_nqts.InsertOnSubmit(vbDen);
                // One SubmitChanges writes the document, its attachment rows and the updated
                // register counter together.
                db.SubmitChanges();

                // After saving, the user goes to the approval page for the new record.
                Response.Redirect("/VBDen/VBChuaPhe_TrinhPheDuyet.aspx?Id=" + vbDen.Id);
            }

            catch (Exception ex)
            {
                // Any exception raised in the steps above is shown as its message in lblStatus.
                lblStatus.Visible = true;

                lblStatus.Text = ex.Message;
            }
        }

        protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {

            // The grid shows the same remote file list that hlSubmit_Click downloads.
            rgDinhKem.DataSource = wsCache.GetWebService().LT_getVBDenFilesByDocId(Request.QueryString["Id"]);

        }

        protected void rgDinhKem_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
        }

        /// <summary>
        /// Fires when the register type changes. It recomputes the suggested number with the same
        /// rules as loadDetail, including creating and saving an empty year row for that register.
        /// </summary>
        protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isDang = rbIsDang.Items[1].Selected;
            String SoChinhQuyen = "Văn bản đến";
            if (isDang == true)
            {
                SoChinhQuyen = "Văn bản Đảng";
            }
            //load số mới nhất của năm--------------------------  
            QuanLy_SoVanBan SVB = db.QuanLy_SoVanBans.FirstOrDefault(o => o.Module == SoChinhQuyen && o.Year == DateTime.Now.Year);
            if (SVB == null)
            {
                txtSoVanBanDen.Text = "1";
                
                SVB = new QuanLy_SoVanBan();
                SVB.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                SVB.Module = SoChinhQuyen;
                SVB.SoVanBan = 0;
                SVB.Year = DateTime.Now.Year;
                db.QuanLy_SoVanBans.InsertOnSubmit(SVB);
                db.SubmitChanges();
            }
            else
            {
                txtSoVanBanDen.Text = (SVB.SoVanBan + 1).ToString();
            }

        }


        #endregion

        #region THUỘC TÍNH

        //Toàn bộ các biến toàn cục ở đây
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Web-relative upload base; Page_Load adds the year and month to it on every request.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        /// <summary>
        /// Static fields are initialized before any instance field initializers run, so des and
        /// resultPath already see this folder name.
        /// </summary>
        public static string folderPath = "VanBanDennqtfile";

        #endregion
    }
}
