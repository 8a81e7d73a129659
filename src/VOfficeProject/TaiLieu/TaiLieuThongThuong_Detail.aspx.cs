/*
 * Backs the detail page for an ordinary document record (ThongTin): it creates or edits the
 * record, stores uploaded attachments, and lets the user tick people in a department tree who may
 * see it. Page_Load builds the month's upload folder, maps the user's groups to role codes, and
 * binds the field list and tree, then loads an existing record when an Id is in the query string.
 * The tree and role list are kept in Session under keys suffixed by a random page id held in
 * ViewState, so hlSubmit_Click and rgDinhKem_PreRender on later postbacks read what the first load
 * built. Saving rebuilds the NhomXem viewer string from the checked nodes and commits attachments
 * and record in one SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace VOfficeProject.TaiLieu
{
    public partial class TaiLieuThongThuong_Detail : Page
    {
        private DataClassesDataContext db;
        /// <summary>
        /// Static fields are initialized before instance fields, so folderPath is already
        /// "ThongTinFile" here and des starts as the site root plus "\Uploads\ThongTinFile\",
        /// ending in a separator so Page_Load can append the year directly.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Page_Load appends "/&lt;year&gt;/&lt;month&gt;/" to this web-relative path; the saved
        /// attachment Path values are built from it.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        public static string folderPath = "ThongTinFile";

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            //Tạo folder upload theo năm
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            //Tạo folder upload theo tháng
            des = des + "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            clsSession cls = new clsSession();
            // Kept in step with des so the physical folder and the stored web path point at the
            // same place.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            if (!IsPostBack)
            {
                // Random id suffixing the Session keys below, so two copies of this page open in
                // one session keep separate role lists and trees.
                this.ViewState["_PageID"] = new Random().Next().ToString();
                List<Group> Groups = cls.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> Roles = new List<string>();
                foreach (Group gr in Groups)
                {
                    // Only these group names yield a role; any other group adds nothing, and both
                    // "Phó trưởng phòng" and "LDP" map to "truongphong".
                    switch (gr.Name)
                    {
                        case "Chuyên viên":
                            Roles.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            Roles.Add("donvi");
                            break;
                        case "Văn thư":
                            Roles.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            Roles.Add("tonghop");
                            break;
                        case "CVP":
                            Roles.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            Roles.Add("lanhdao");
                            break;
                        case "Phó trưởng phòng":
                        case "LDP":
                            Roles.Add("truongphong");
                            break;
                    }
                }
                Session["Quyen" + ViewState["_PageID"]] = Roles;

                bindInit();

                // A non-empty Id means an existing record; an extra non-empty idx switches the
                // page to read-only by hiding save and upload and disabling the inputs.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0)
                    {
                        hlSubmit.Visible = false;
                        cbCheckAllLXL.Enabled = false;
                        txtTenTaiLieu.Enabled = false;
                        rauFiles.Visible = false;
                        rcbLinhVuc.Enabled = false;
                        txtTrichYeu.Enabled = false;
                        reNoiDung.Enabled = false;
                    }
                    loadDetail();
                }
            }
        }

        private void loadDetail()
        {
            // Id is parsed from the query string; detail is then read without a null check.
            int Id = System.Convert.ToInt32(Request.QueryString["Id"].ToString());
            ThongTin detail = db.ThongTins.FirstOrDefault(o => o.Id == Id);
            txtTenTaiLieu.Text = detail.TenThongTin;
            var li = rcbLinhVuc.FindItemByValue(detail.LinhVucId.ToString());
            if (li != null)
            {
                li.Selected = true;
            }
            txtTrichYeu.Text = detail.GioiThieuNoiDung;
            reNoiDung.Content = detail.NoiDung;


            //kiem tra neu nguoi xem chua co trong thang ds nguoi xem thi them vao
            bool IsExist = false;
            // DanhSachNguoiXem is a list where every name ends in ";", so a name is matched only
            // as a whole entry: for "a;bob;" the user "bob" matches via ";bob;", while "ob"
            // matches neither test.
            if (detail.DanhSachNguoiXem != null)
            {
                IsExist = detail.DanhSachNguoiXem.StartsWith(this.User.Identity.Name + ";") || detail.DanhSachNguoiXem.Contains(";" + this.User.Identity.Name + ";");
            }
            if (!IsExist)
            {
                // Appending to a null list yields just "name;", since string concatenation treats
                // null as empty; the change is saved at once, before any edit is submitted.
                detail.DanhSachNguoiXem += this.Page.User.Identity.Name + ";";
                db.SubmitChanges();
            }
            // gán những người có tên trong ds xem , xử lý
            setCheck(rtvLuongXuLy, detail.NhomXem, detail.NguoiLap);

        }

        private void bindInit()
        {
            //Bind Linh vực
            rcbLinhVuc.DataSource = db.DM_LinhVucs.Where(o => o.TrangThai.Value).OrderBy(o => o.ThuTu);
            rcbLinhVuc.DataValueField = "Id";
            rcbLinhVuc.DataTextField = "TenLinhVuc";
            rcbLinhVuc.DataBind();

            var dsDanhBa = db.DanhBas.OrderBy(o => o.ThuTu);
            var ds = db.DM_PhongBans.Where(o => o.TrangThai.Value == true).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> TreeList = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> TreeListCB = new List<clsCanBoXuLyTreeNode>();
            // Each active department becomes a root node keyed by its Id; LienHe keeps the
            // department's contact person, which hlSubmit_Click uses to resolve a ticked
            // department to one person.
            foreach (var item in ds)
            {
                clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                node.NodeID = item.Id.ToString();
                node.NodeTitle = item.TenPhongBan;
                node.LienHe = item.TenNguoiLienHe;
                TreeList.Add(node);
            }

            var table = db.DM_ChucVus;
            foreach (var item in TreeList)
            {
                foreach (var itemDB in dsDanhBa)
                {
                    // A contact belongs under a department when its PhongBan text contains
                    // "#<department name>;"; a contact listed under several departments appears
                    // once under each.
                    if (itemDB.PhongBan != null && itemDB.PhongBan.Contains("#" + item.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                        node.NodeID = itemDB.MaDanhBa;
                        node.NodeTitle = itemDB.HoVaTen;
                        if (itemDB.ChucVu != null)
                        {
                            var arr = itemDB.ChucVu.Split(';');
                            // ChucVu holds ";"-separated entries whose first "#" part is a
                            // position Id; only the first entry is used, so "5#x;7#y" appends the
                            // MaChucVu of position 5 to the name.
                            if (arr[0].Count() > 0)
                            {
                                var arrCV = arr[0].Split('#');

                                node.NodeTitle = node.NodeTitle + " - " + table.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }


                        // Person nodes get no LienHe, so on save they are used as they are rather
                        // than being resolved to a contact.
                        node.ParentNode = item.NodeID.ToString();
                        TreeListCB.Add(node);
                    }
                }
            }

            // Person nodes are appended after all department nodes, and the tree builds the
            // hierarchy from NodeID and ParentNode.
            foreach (var item in TreeListCB)
            {
                TreeList.Add(item);
            }
            rtvLuongXuLy.DataSource = TreeList;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();

            // The flat list is stored so hlSubmit_Click can map checked node values back to their
            // LienHe and titles.
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = TreeList;
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                var itemToDelete = e.Item as GridDataItem;
                int Id = Convert.ToInt32(itemToDelete.GetDataKeyValue("Id"));

                ThongTinfile file = db.ThongTinfiles.FirstOrDefault(o => o.Id == Id);

                // file.Path is a web path such as "/Uploads/ThongTinFile/..."; prefixing "~" lets
                // MapPath turn it into the disk path, and the file is removed before its row.
                File.Delete(Server.MapPath("~" + file.Path));
                db.ThongTinfiles.DeleteOnSubmit(file);
                db.SubmitChanges();
            }
        }

        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Lists the attachments whose ThongTinFileId equals the record Id from the query
            // string.
            rgDinhKem.DataSource = db.ThongTinfiles.Where(o => o.ThongTinFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                lblStatus.Visible = false;
                // Lay danh sach nguoi xu ly
                if (Session["rtvLuongXuLy" + ViewState["_PageID"]] == null)
                {
                    // Without the stored tree the checked nodes cannot be mapped to people, so the
                    // user is sent to the sorry page.
                    Response.Redirect("/PopupSorry.aspx");
                }

              

                if (txtTenTaiLieu.Text == null || txtTenTaiLieu.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập tên tài liệu";
                    lblStatus.Visible = true;

                    return;
                }

                if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
                {
                    lblStatus.Text = "Chưa nhập trích yếu";
                    lblStatus.Visible = true;

                    return;
                }

                // A new record's Id is the current maximum plus one, so an empty table gives Id 1.
                int curID = 0;
                if (db.ThongTins.Count() > 0)
                {
                    curID = db.ThongTins.Max(o => o.Id);
                }

                ThongTin item = new ThongTin();
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
                {
                    int Id = System.Convert.ToInt32(Request.QueryString["Id"].ToString());
                    item = db.ThongTins.FirstOrDefault(o => o.Id.Equals(Id));
                    if (item == null)
                    {
                        lblStatus.Visible = true;
                        lblStatus.Text = "Lỗi không xác định";
                        return;
                    }
                }
                else
                {
                    item.Id = curID + 1;
                }

                // These fields are overwritten on every save, including NgayLap, which takes the
                // time of the latest save.
                item.Loai = false;
                item.TenThongTin = txtTenTaiLieu.Text;
                item.GioiThieuNoiDung = txtTrichYeu.Text;
                item.NgayLap = DateTime.Now;

                item.LinhVucId = Convert.ToInt32(rcbLinhVuc.SelectedValue);
                item.NoiDung = reNoiDung.Content;
                // The creator is kept on edit and set to the current user only for a new record.
                item.NguoiLap = item.NguoiLap ?? this.User.Identity.Name;
                // NhomXem is rebuilt from scratch on every save, starting with the creator, so
                // unticking a person removes them; DanhSachNguoiXem is only seeded when empty and
                // otherwise keeps everyone who has opened the record.
                item.NhomXem = ";" + item.NguoiLap + ";";
                item.DanhSachNguoiXem = item.DanhSachNguoiXem ?? item.NhomXem;

                // xử lý đưa ds xử lý vào trường nhóm người xem
                if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
                {
                    List<clsLuongXuLy> listLXL = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> TreeList = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + ViewState["_PageID"]];
                    foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
                    {
                        clsCanBoXuLyTreeNode canbo = TreeList.FirstOrDefault(o => o.NodeID == node.Value);
                        if (canbo != null)
                        {
                            // A ticked department node carries a contact in LienHe and is replaced
                            // by that contact's node; if the contact is not in the tree the tick
                            // is ignored.
                            if (canbo.LienHe != null && canbo.LienHe != "")
                            {
                                try
                                {
                                    canbo = TreeList.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                                    if (canbo == null)
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    continue;
                                }
                            }

                            clsLuongXuLy luong = new clsLuongXuLy();
                            luong.NodeID = canbo.NodeID;
                            luong.Title = canbo.NodeTitle;
                            luong.NodeID.Replace(";", "");
                            // Deduplicates by NodeID, so ticking both a department and its contact
                            // adds the person once.
                            if (listLXL.Where(o => o.NodeID == luong.NodeID).Count() < 1)
                            {
                                listLXL.Add(luong);
                            }
                        }
                    }
                    // Each id is appended with a trailing ";", e.g. creator "u1" plus "p2" and
                    // "p3" gives ";u1;p2;p3;", the format setCheck splits on.
                    foreach (clsLuongXuLy luong in listLXL)
                    {
                        item.NhomXem += luong.NodeID + ";";
                    }
                }

                //add file
                long curIDfile = 0;
                if (db.ThongTinfiles.Count() > 0)
                {
                    curIDfile = db.ThongTinfiles.Max(o => o.Id);
                }

                // Each upload is saved in this month's folder; on a name clash a counter is added,
                // so with report.pdf present the next one is saved as report_1.pdf, then
                // report_2.pdf.
                foreach (UploadedFile f in rauFiles.UploadedFiles)
                {
                    int sott = 0;
                    string savepatch = Server.MapPath("~" + resultPath);
                    string savePath = Path.Combine(savepatch, f.GetNameWithoutExtension() + f.GetExtension());
                    string fileMane = f.GetNameWithoutExtension() + f.GetExtension();
                    while (File.Exists(savePath))
                    {
                        sott++;
                        savePath = Path.Combine(savepatch, f.GetNameWithoutExtension() + "_" + sott + f.GetExtension());
                        fileMane = f.GetNameWithoutExtension() + "_" + sott + f.GetExtension();
                    }
                    f.SaveAs(savePath);

                    ThongTinfile filex = new ThongTinfile();
                    // Attachment ids continue from the table maximum read once before the loop,
                    // incremented per file.
                    filex.Id = ++curIDfile;
                    filex.Name = fileMane;
                    filex.ThongTinFileId = item.Id;
                    filex.Path = resultPath + fileMane;
                    db.ThongTinfiles.InsertOnSubmit(filex);
                }
                // Only a new record is inserted; an edited one is already tracked by the context,
                // so the single SubmitChanges writes its changes together with the new attachment
                // rows.
                if (Request.QueryString["Id"] == null || Request.QueryString["Id"].Length <= 0)
                {
                    db.ThongTins.InsertOnSubmit(item);
                }
                db.SubmitChanges();
                // After a successful save the client-side CloseAndRebind function is run.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);

            }
            catch (Exception ex)
            {
                // Any exception during validation, file saving or the database commit is shown in
                // the status label instead of being thrown.
                lblStatus.Text = "Lỗi:" + ex.Message;
                lblStatus.Visible = true;
            }
        }

        protected void cbIsVanBanPhapQuy_CheckedChanged(object sender, EventArgs e)
        {
            Response.Redirect("/TaiLieu/VanBanPhapQuy_Detail.aspx");
        }

        /// <summary>
        /// Ticking checks every node under the selected node, or the whole tree if none is
        /// selected; unticking always clears the whole tree regardless of selection.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                if (rtvLuongXuLy.SelectedNode != null)
                {
                    foreach (RadTreeNode node in rtvLuongXuLy.SelectedNode.GetAllNodes())
                    {
                        node.Checked = true;
                    }
                }
                else
                {
                    foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
                    {
                        node.Checked = true;
                    }
                }
            }
            else
            {
                foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
                {
                    node.Checked = false;
                }
            }
        }

        protected void rgDinhKem_PreRender(object sender, EventArgs e)
        {
            // Roles come from the Session entry written on first load under this page's id.
            List<string> Roles = (List<string>)Session["Quyen" + ViewState["_PageID"]];
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
            {
                int Id = System.Convert.ToInt32(Request.QueryString["Id"].ToString());
                var item = db.ThongTins.FirstOrDefault(o => o.Id == Id);
                // The Delete column stays visible only for users with the "vanthu" role or the
                // record's creator.
                if (Roles.Where(o => o == "vanthu").Count() <= 0 && !(item.NguoiLap == this.User.Identity.Name))
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
                // Read-only mode hides Delete for everyone, whatever the role check gave.
                if (Request.QueryString["idx"] != null && Request.QueryString["idx"].Length > 0)
                {
                    rgDinhKem.MasterTableView.GetColumn("Delete").Visible = false;
                }
            }
        }

        /// <summary>
        /// Checks each tree node whose value appears in the ";"-separated viewer group and matches
        /// a contact other than the creator; if that person is their department's contact, the
        /// parent department node is checked too, mirroring how saving resolves a ticked department
        /// to its contact.
        /// </summary>
        private void setCheck(RadTreeView rv, string nhomxem, string nguoilap)
        {
            if (nhomxem != null)
            {
                if (nhomxem.Contains(";"))
                {
                    // Splitting ";a;b;" gives empty first and last entries, which never equal a
                    // node value.
                    string[] arrnhomxem = nhomxem.Split(';');
                    var dsDB = db.DanhBas;
                    foreach (var item in rv.GetAllNodes())
                    {
                        if (findItemFromArr(arrnhomxem, item.Value))
                        {
                            var thisInfor = dsDB.FirstOrDefault(o => o.MaDanhBa.Equals(item.Value) && o.MaDanhBa != nguoilap);
                            if (thisInfor != null)
                            {
                                string[] arr = thisInfor.PhongBan.Split('#');
                                string Idphong = arr[0];
                                var phongCB = db.DM_PhongBans.FirstOrDefault(o => o.Id.Equals(Idphong) && o.TenNguoiLienHe.Equals(thisInfor.MaDanhBa));
                                if (phongCB != null)
                                {
                                    item.ParentNode.Checked = true;
                                }
                                item.Checked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true on the first exact, case-sensitive match of ma in arr, otherwise false.
        /// </summary>
        private bool findItemFromArr(string[] arr, string ma)
        {
            bool flag = false;
            foreach (string str in arr)
            {
                if (ma.Equals(str))
                {
                    return true;
                }
            }
            return flag;
        }
    }
}
