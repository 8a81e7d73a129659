/*
 * Shows one outgoing document, picked by the Id in the query string, so it can be edited before
 * being sent on. Page_Load builds a year/month upload folder for the file uploader, then on first
 * load loadDetail fills the text boxes, the document-type combo, the signer combo (via
 * bindRCBLDPhong), the processing-flow tree (via loadTreeView) and the recipient-unit tree. The
 * attachment grid lists and deletes files tied to the same Id. The submit button puts the edited
 * values in Session and redirects with that Id, and the flow list is kept in Session under a
 * random key held in ViewState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using System.Data;

public partial class VBDi_VBTongHop_Xem : System.Web.UI.Page
{
    /// <summary>
    /// Static fields are set before any instance exists, so folderPath is already assigned here,
    /// and the path ends with a backslash.
    /// </summary>
    public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    public string resultPath = "/Uploads/";
    private DataClassesDataContext db;
    public static string folderPath = "VanBanDinqtfile";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each request gets a new page instance, so these appends start from the initial field
        // values. For March of year Y, des becomes ...\Uploads\VanBanDinqtfile\Y\3 and resultPath
        // becomes /Uploads/VanBanDinqtfile/Y/3/, with the month not zero-padded.
        resultPath += folderPath;
        des += DateTime.Now.Year.ToString();
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        // des no longer ends with a backslash after the year is added, so the separator is added
        // here.
        des = des + "\\" + DateTime.Now.Month;
        if (!Directory.Exists(des))
        {
            Directory.CreateDirectory(des);
        }
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
        rauFiles.TargetFolder = des;
        // This context is shared by loadDetail and the grid handlers for the current request.
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // The random value makes the Session key used in loadTreeView specific to this page's
            // ViewState.
            this.ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();
        }
    }
    private void loadDetail()
    {
        // A missing Id converts to 0. vb is used without a null check, so the Id must match an
        // existing record.
        long Id = Convert.ToInt64(Request.QueryString["Id"]);
        VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        txtTrichYeu.Text = vb.TrichYeu;
        txtYKien.Text = vb.GhiChu;
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();
        rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();
        bindRCBLDPhong();
        // If the stored signer is not among the leaders that bindRCBLDPhong bound, an item is
        // inserted with the stored KyNhan text so the saved selection still shows.
        if (rcbLD.FindItemByValue(vb.NguoiKy) == null && vb.NguoiKy != null) rcbLD.Items.Insert(0, new RadComboBoxItem(vb.KyNhan, vb.NguoiKy));
        rcbLD.SelectedValue = vb.NguoiKy;
        loadTreeView(vb.LuongXuLy);
        rtvCacDonViNgoaiCuc.DataSource = db.DM_CoQuanNhanVBs.OrderBy(o => o.TenCoQuanDonVi);
        rtvCacDonViNgoaiCuc.DataTextField = "TenCoQuanDonVi";
        rtvCacDonViNgoaiCuc.DataValueField = "TenCoQuanDonVi";
        rtvCacDonViNgoaiCuc.DataBind();
        // The stored list is comma-separated, so "A,B" becomes "A;B;" to match setCheck's "value;"
        // test. A null becomes ";", which is too short for setCheck to act on.
        setCheck(rtvCacDonViNgoaiCuc, (vb.DonViNhanHoSo ?? "").Replace(",", ";") + ";");
    }
    /// <summary>
    /// Ticks each node whose value followed by ";" appears anywhere in lst. This is a substring
    /// test, so node "B" also matches "AB;".
    /// </summary>
    private void setCheck(RadTreeView rv, string lst)
    {
        if (lst != null)
        {
            if (lst.Length > 2)
            {
                foreach (RadTreeNode n in rv.GetAllNodes())
                {
                    if (lst.Contains(n.Value + ";")) n.Checked = true;
                }
            }
        }
    }

    #region Đính kèm file
    /// <summary>
    /// The physical file is deleted first, using the site-relative Path, then the row. If
    /// File.Delete throws, the row stays.
    /// </summary>
    protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            GridDataItem item = (GridDataItem)e.Item;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var vanbanfile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Id);
            //xóa file trong host
            System.IO.File.Delete(Server.MapPath("~" + vanbanfile.Path));
            //xóa trong db
            db.VanBanDinqtfiles.DeleteOnSubmit(vanbanfile);
            db.SubmitChanges();
        }
    }
    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        // Lists attachments whose VanBanFileId equals the page's query-string Id.
        rgDinhKem.DataSource =
            db.VanBanDinqtfiles.Where<VanBanDinqtfile>(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
    }

    #endregion
    #region TreeView

    #region Luồng xử lý
    /// <summary>
    ///  Hàm load luồng văn bản
    /// </summary>
    private void loadTreeView(string xmlString)
    {
        List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
        // Each LuongXuLy element becomes one item, and NodeID and Title must be present. Each
        // non-empty DaDoc, DaChoYKien, TrangThai or CongViec element also adds a child item. For
        // example, NodeID ";a;" with DaDoc "x" adds child ";a;DaDoc" titled "x".
        if (xmlString != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            XmlNodeList nodelist = doc.SelectNodes("/DocumentElement/LuongXuLy");
            foreach (XmlNode node in nodelist)
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = node["NodeID"].InnerText;
                item.Title = node["Title"].InnerText;
                if (node["ParentNode"] != null && !node["ParentNode"].IsEmpty)
                {
                    item.ParentNode = node["ParentNode"].InnerText;
                }
                if (node["RoleID"] != null && !node["RoleID"].IsEmpty)
                {
                    item.RoleID = node["RoleID"].InnerText;
                }
                if (node["Roles"] != null && !node["Roles"].IsEmpty)
                {
                    item.Roles = node["Roles"].InnerText;
                }
                if (node["DaDoc"] != null && !node["DaDoc"].IsEmpty)
                {
                    item.DaDoc = node["DaDoc"].InnerText;
                    var daDoc = newItem(item.NodeID + "DaDoc", item.DaDoc, item.NodeID);
                    lst.Add(daDoc);
                }
                if (node["DaChoYKien"] != null && !node["DaChoYKien"].IsEmpty)
                {
                    item.DaChoYKien = node["DaChoYKien"].InnerText;
                    var daChoYKien = newItem(item.NodeID + "DaChoYKien", item.DaChoYKien, item.NodeID);
                    lst.Add(daChoYKien);
                }
                if (node["TrangThai"] != null && !node["TrangThai"].IsEmpty)
                {
                    item.TrangThai = node["TrangThai"].InnerText;
                    var trangThai = newItem(item.NodeID + "TrangThai", item.TrangThai, item.NodeID);
                    lst.Add(trangThai);
                }
                if (node["CongViec"] != null && !node["CongViec"].IsEmpty)
                {
                    item.CongViec = node["CongViec"].InnerText;
                    var congViec = newItem(item.NodeID + "CongViec", item.CongViec, item.NodeID);
                    lst.Add(congViec);
                }
                // The flow node is added after its status children.
                lst.Add(item);
            }
        }
        else
        {
            // With no stored XML, a default flow is built: a root, the current user as sender
            // under it, and an approval entry without a NodeID under the sender.
            clsLuongXuLy pRoot = new clsLuongXuLy();
            pRoot.NodeID = ";root;";
            pRoot.Title = "Luồng xử lý";
            lst.Add(pRoot);
            clsLuongXuLy itemUserTao = new clsLuongXuLy();
            itemUserTao.NodeID = ";" + User.Identity.Name + ";";
            itemUserTao.ParentNode = ";root;";
            // The logged-in account must exist in Users, or user.Name throws.
            User user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            itemUserTao.Title = user.Name + "(Người gửi)";
            lst.Add(itemUserTao);
            //Nhận văn bản dự thảo
            clsLuongXuLy itemUserPheDuyet = new clsLuongXuLy();
            itemUserPheDuyet.ParentNode = ";" + User.Identity.Name + ";";
            itemUserPheDuyet.RoleID = ";" + "ct" + ";";
            itemUserPheDuyet.Roles = ";" + "Phê duyệt" + ";";
            lst.Add(itemUserPheDuyet);
        }
        rtvLuongXuLy.DataSource = lst;
        rtvLuongXuLy.DataBind();
        rtvLuongXuLy.ExpandAllNodes();
        // Stores the list under the key built from the page's random id.
        Session["LuongXuLy" + ViewState["_PageID"]] = lst;
    }
    private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
    {
        clsLuongXuLy item = new clsLuongXuLy();
        item.NodeID = NodeID;
        item.Title = Title;
        item.ParentNode = ParentNode;
        return item;
    }
    #endregion
    #endregion

    private void bindRCBLDPhong()
    {
        // This method uses its own data context, separate from the page's db field.
        var db = new DataClassesDataContext();
        // Takes the first directory entry whose MaDanhBa contains the login name, and keeps only
        // the first department segment. "P1;P2" becomes "P1".
        var pb = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Contains(User.Identity.Name)).PhongBan;
        if (pb.Contains(";"))
        {
            pb = pb.Split(';')[0];
        }
        List<clsUsers> lstUser = new List<clsUsers>();
        // Adding ";" keeps the department match on a whole segment ending, so "P1;" selects
        // entries whose PhongBan contains "P1;".
        pb = pb + ";";
        var dbPB = db.DanhBas.Where(o => o.PhongBan.Contains(pb));
        foreach (var item in dbPB)
        {
            clsUsers vd = new clsUsers();
            vd.UserName = item.MaDanhBa;
            vd.TenTaiKhoan = item.HoVaTen;
            string chucvu = "-";
            // Each non-empty segment has the form "id#...". The id before '#' is looked up in
            // DM_ChucVus, and its code is appended with a comma. "3#x;5#y" yields "-C3,C5," if
            // those are the codes.
            var chucVus = item.ChucVu.Split(';');
            foreach (var charChucVu in chucVus)
            {
                if (charChucVu != null && charChucVu != "")
                {
                    string[] mChuVu = charChucVu.Split('#');
                    chucvu += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            // Removes the trailing comma. With no position segments, this removes the "-" and
            // leaves an empty string.
            chucvu = chucvu.Substring(0, chucvu.Length - 1);
            vd.TenTaiKhoan += chucvu;
            // Keeps only people whose code string contains one of these codes, by substring, so
            // "PTP" also satisfies "TP".
            if (chucvu.Contains("PCVP") || chucvu.Contains("CTT") || chucvu.Contains("PCTT") || chucvu.Contains("TB") || chucvu.Contains("TP") || chucvu.Contains("PTP") || chucvu.Contains("CVP") || chucvu.Contains("GD") || chucvu.Contains("PGD") || chucvu.Contains("PCVP IMO"))
            {
                lstUser.Add(vd);
            }
        }
        // Sorted by display text, descending.
        rcbLD.DataSource = lstUser.OrderByDescending(o => o.TenTaiKhoan);
        rcbLD.DataValueField = "UserName";
        rcbLD.DataTextField = "TenTaiKhoan";
        rcbLD.DataBind();
    }

    protected void btnTimVB_Click(object sender, EventArgs e)
    {
        // Builds an unsaved object from the edited fields. A signer must be selected, or
        // SelectedItem.Text throws.
        VanBanDi_garlero objvbdi = new VanBanDi_garlero();
        objvbdi.TrichYeu = txtTrichYeu.Text;
        objvbdi.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        objvbdi.KyNhan = rcbLD.SelectedItem.Text;
        objvbdi.NguoiKy = rcbLD.SelectedValue;


        Session["KhoiThaoVB"] = objvbdi;
        Session["YKien"] = txtYKien.Text;
        // The next page reads these Session values and gets the same Id, with do=phathanh.
        Response.Redirect("TrinhLDPhong_ChonVB.aspx?do=phathanh&id=" + Request.QueryString["Id"]);
    }

    #region Check/UnCheck All
    protected void cbCheckAllCDVNC_CheckedChanged(object sender, EventArgs e)
    {
        // Sets every node in the recipient-unit tree to match the checkbox.
        if (cbCheckAllCDVNC.Checked)
        {
            foreach (RadTreeNode item in rtvCacDonViNgoaiCuc.GetAllNodes())
            {
                item.Checked = true;
            }
        }
        else
        {
            foreach (RadTreeNode item in rtvCacDonViNgoaiCuc.GetAllNodes())
            {
                item.Checked = false;
            }
        }
    }

    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        // Sets every node in the processing-flow tree to match the checkbox.
        if (cbCheckAllLXL.Checked)
        {
            foreach (RadTreeNode item in rtvLuongXuLy.GetAllNodes())
            {
                item.Checked = true;
            }
        }
        else
        {
            foreach (RadTreeNode item in rtvLuongXuLy.GetAllNodes())
            {
                item.Checked = false;
            }
        }
    }
    #endregion
}
