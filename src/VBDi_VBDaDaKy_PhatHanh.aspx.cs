/*
 * Code-behind for an ASP.NET Web Forms page, built on Telerik controls, that edits and issues the
 * outgoing-document record named by the query-string Id and optionally signs its PDF attachments.
 * On the first GET, Page_Load fills the catalogs, proposes the next number from a yearly counter
 * row and, when an Id is given, reloads the stored record into the controls. Postback handlers
 * then gather recipients, recall or replacement targets and a processing-flow tree, using the web
 * service from wsCache.GetWebService(). hlSubmit_Click writes the record, uploaded files, log and
 * flow XML, recipient JSON and reply links, then redirects to act=Sign. In that mode btnKySo_Click
 * signs a PDF remotely, and a second submit closes the linked incoming documents and redirects to
 * a preview page. The request-scoped context in db is shared by most members, and the person tree
 * is passed between requests through Session under a key built from ViewState["_PageID"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Telerik.Web.UI;
using System.Web.Script.Serialization;
using System.Web.Services;
using EdXML102.Header;
using System.Configuration;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using VOfficeProject.Old_App_Code;

public class VBDi_VBDaDaKy_PhatHanh : System.Web.UI.Page
{
    /// <summary>
    /// Physical upload root, built when the instance is constructed: the site root plus "\Uploads\"
    /// plus folderPath plus a trailing backslash. Page_Load then appends the year and month
    /// subfolders on every request.
    /// </summary>
    public string des = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
    /// <summary>
    /// This is static, so it already holds its value when the des and resultPath strings are built
    /// from it.
    /// </summary>
    public static string folderPath = "VanBanDinqtfile";
    public string resultPath = "/Uploads/";
    /// <summary>
    /// These public strings start empty on each request and are filled only by Page_Load,
    /// bindPreviewPDF, btnKySo_Click and rcbFilePdfList_SelectedIndexChanged. A request that runs
    /// none of those leaves them empty.
    /// </summary>
    public string FileUploadHandler = "";
    public string AuthWS = "";
    public string SignerInfo = "";
    public string FileName = "";
    public string DocNumber = "";
    public string IssuedDate = "";
    public string url = "";
    public string urlx = "";
    public string sigImageurl = "";
    public string DongDauPhatHanh = "";
    /// <summary>
    /// Created in Page_Load on every request, so any entity loaded through it is tracked only until
    /// that request ends. hlSubmit_Click uses its own local context instead.
    /// </summary>
    private VOfficeProject.DataClassesDataContext db;
    /// <summary>
    /// Set to 1 in Page_Load and never changed anywhere else, so the divisions by scale in
    /// btnKySo_Click leave the coordinates unchanged.
    /// </summary>
    private double scale;
    protected RadSplitter Radsplitter3;
    protected RadPane Radpane1;
    protected System.Web.UI.WebControls.LinkButton hlSubmit;
    protected System.Web.UI.WebControls.Label lblStatus;
    protected RadPane Radpane2;
    protected RadTabStrip RadTabStrip1;
    protected RadMultiPage RadMultiPage1;
    protected RadPageView PageView1;
    protected System.Web.UI.WebControls.RadioButtonList rbIsDang;
    protected System.Web.UI.WebControls.CheckBox chkIsTraLoiCongVan;
    protected System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
    protected System.Web.UI.HtmlControls.HtmlButton btnTimVBDen;
    protected System.Web.UI.WebControls.HiddenField hdTraLoiCongVanList;
    protected System.Web.UI.WebControls.HiddenField hdTraLoiCongVanListOld;
    protected RadComboBox rcbLoaiVanBan;
    protected System.Web.UI.WebControls.TextBox txtSoVanBan;
    protected System.Web.UI.WebControls.TextBox txtSoVanBan2;
    protected System.Web.UI.WebControls.TextBox txtSoVanBan3;
    protected System.Web.UI.WebControls.TextBox txtSoVanBan4;
    protected RadDatePicker rdpNgayBanHanh;
    protected RadComboBox rcbPhongSoanThao;
    protected System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected RadComboBox rcbLD;
    protected System.Web.UI.WebControls.RadioButtonList rblMucMat;
    protected System.Web.UI.WebControls.RadioButtonList rblMucKhan;
    protected System.Web.UI.WebControls.TextBox txtSoTrang;
    protected System.Web.UI.WebControls.TextBox txtSoBan;
    protected System.Web.UI.WebControls.TextBox txtYKien;
    protected System.Web.UI.WebControls.CheckBox cbIsMessage;
    protected System.Web.UI.WebControls.CheckBox rcbSMS;
    protected System.Web.UI.WebControls.CheckBox rcbEmail;
    protected RadAsyncUpload rauFiles;
    protected RadGrid rgDinhKem;
    protected System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
    protected RadTreeView rtvLuongXuLy;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divKySo;
    protected RadComboBox rcbFilesLst;
    protected RadCodeBlock RadCodeBlock1;
    protected RadPageView RadPageView1;
    protected RadComboBox rcbLoaiNghiepVu;
    protected RadComboBox rcbSteeringType;
    protected System.Web.UI.WebControls.CheckBox rcbIsPager;
    protected System.Web.UI.WebControls.TextBox txtDocReason;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divThuHoi;
    protected RadComboBox rcbChoiceVBTHuHoi;
    protected RadListBox rlbThuHoi;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divThayThe;
    protected RadComboBox rcbChoiceVBThayThe;
    protected RadListBox rlbChoiceThayThe;
    protected System.Web.UI.WebControls.LinkButton hlAllCV;
    protected RadComboBox rcbChoiceDVN;
    protected RadListBox rlbDVN;
    protected RadAutoCompleteBox racNoiNhanKhac;
    protected RadPageView RadPageView2;
    protected RadComboBox rcbFilePdfList;
    protected System.Web.UI.WebControls.Button btnPrev;
    protected System.Web.UI.WebControls.Button btnNext;
    protected System.Web.UI.WebControls.TextBox txtPageNum;
    protected System.Web.UI.WebControls.TextBox txtPIN;
    protected System.Web.UI.WebControls.Button btnKySo;
    protected RadCodeBlock RadCodeBlock2;
    protected System.Web.UI.WebControls.TextBox txtPageWidth;
    protected System.Web.UI.WebControls.TextBox txtPageHeight;
    protected System.Web.UI.WebControls.TextBox txtSigX;
    protected System.Web.UI.WebControls.TextBox txtSigY;
    /// <summary>
    /// Holds one recipient-unit search result so rcbChoiceDVN can data-bind to it.
    /// rcbChoiceDVN_ItemDataBound turns each instance into item text "code_title" with the code as
    /// the item value.
    /// </summary>
    private class DVN
    {
        private string _MaDinhDanhDonVi;
        private string _Title;

        public string MaDinhDanhDonVi
        {
            get { return _MaDinhDanhDonVi; }
            set { _MaDinhDanhDonVi = value; }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
    }
    /// <summary>
    /// Holds one outgoing-document search result for the recall and replacement combos.
    /// PromulgationDate is stored already formatted as "dd/MM/yyyy" text, and DocumentId becomes
    /// the combo item value.
    /// </summary>
    private class ChoiceVBDi
    {
        private string _DocumentId;
        private string _Subject;
        private string _Code;
        private string _PromulgationDate;

        public string DocumentId
        {
            get { return _DocumentId; }
            set { _DocumentId = value; }
        }

        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public string PromulgationDate
        {
            get { return _PromulgationDate; }
            set { _PromulgationDate = value; }
        }
    }
    /// <summary>
    /// Runs on every request, including postbacks, so the path, config and context setup must come
    /// before any event handler that reads des, resultPath, scale or db. Catalog binding and record
    /// loading happen only on the first GET, because postbacks restore the controls from view
    /// state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        resultPath = resultPath + folderPath;
        //ghi file vào thư mục Uploads/NgayThangNam

        //1. Tạo thư mục năm
        des += DateTime.Now.Year.ToString();
        // Creates the year folder under the upload root when it is missing. CreateDirectory also
        // succeeds if another request created the folder in the meantime.
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        //2. Tạo thư mục tháng
        des += "\\" + DateTime.Now.Month;
        // The month is appended without zero padding, so March becomes "\3". resultPath below uses
        // the same unpadded form, so the virtual and physical paths point to the same folder.
        if (!System.IO.Directory.Exists(des))
        {
            System.IO.Directory.CreateDirectory(des);
        }

        //3. Tạo đường dẫn lưu file
        resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

        // resultPath now ends in "/{year}/{month}/". The upload loop in hlSubmit_Click maps it
        // back to disk and stores it as the prefix of each file's Path.
        scale = 1;
        sigImageurl = ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
        DongDauPhatHanh = ConfigurationManager.AppSettings["DongDauPhatHanh"];
        db = new VOfficeProject.DataClassesDataContext();
        if (!IsPostBack)
        {
            // A random number stored in view state names this page instance's Session entry for
            // the person tree. Two open copies of the page therefore keep separate tree lists, and
            // a postback reads back the list its own first GET stored.
            ViewState["_PageID"] = new Random().Next().ToString();
            loadDetail();
            this.Page.Title = "Cập nhật phát hành văn bản";
            // loadDetail must run first: loadEdit selects items in the combos, list boxes and tree
            // that loadDetail binds.
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 0)
            {
                loadEdit();
            }

            // Both PDF combos are rebound here after loadEdit. In Sign mode this replaces the
            // items loadEdit bound through bindrcbFilesLst(Id), now with the extra "0" entry and
            // the X/Y boxes reset to 0.
            bindrcbFilesLst();
            bindrcbFilesPDFLst();
            // Looks up the file row whose Id equals the combo's current value and keeps its
            // virtual path in url. When the current value is the added "0" item, the lookup asks
            // for Id 0.
            var files = (from o in db.VanBanDinqtfiles
                         where o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue))
                         select o).FirstOrDefault();
            if (files != null)
            {
                url = files.Path;
            }
            
        }
    }
    /// <summary>
    /// Lists the attachments of the query-string document whose Name ends in ".pdf", then appends
    /// an item with value "0". rcbFilesLst_SelectedIndexChanged and btnKySo_Click treat "0" as "no
    /// file to sign". A missing Id converts to 0.
    /// </summary>
    private void bindrcbFilesLst()
    {
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var files = from o in db.VanBanDinqtfiles
                    where o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf")
                    select o;
        rcbFilesLst.DataSource = files;
        rcbFilesLst.DataValueField = "Id";
        rcbFilesLst.DataTextField = "Name";
        rcbFilesLst.DataBind();
        //Thêm giá trị không ký
        rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
        //Gán giá trị x,y = 0;
        txtSigX.Text = "0";
        txtSigY.Text = "0";
    }
    /// <summary>
    /// Rebinds the outgoing document types for the current IsDang choice. Types whose
    /// MoTaLoaiVanBan equals "Đảng" are shown only when the second radio item is selected, and all
    /// other types only when it is not. The issue date is also reset to today.
    /// </summary>
    private void bindLoaiVanBan()
    {
        // Tests the second radio item by position, whereas bindPhongSoanThao and bindCanBoTreeList
        // compare SelectedValue with "1". Both tests read the same choice only if that item's
        // value is "1".
        bool isDang = rbIsDang.Items[1].Selected;

        rdpNgayBanHanh.SelectedDate = DateTime.Now.Date;
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi" && ((isDang && o.MoTaLoaiVanBan == "Đảng") || (!isDang && o.MoTaLoaiVanBan != "Đảng"))).OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();
    }
    /// <summary>
    /// Proposes the next number for the selected type and fills the second and fourth number parts.
    /// The counter row is keyed by type name, module "Văn bản đi" and the current calendar year,
    /// not the year chosen in the date picker.
    /// </summary>
    private void bindSoVanBan()
    {
        var lvb = (from o in db.DM_LoaiVanBans
                   where o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue)
                   select o).FirstOrDefault();
        var SoVanBanlvb = (from o in db.QuanLy_SoVanBans
                           where o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year
                           select o).FirstOrDefault();
        // No counter row exists yet for this type and year, so one is created with SoVanBan 0 and
        // Id set to the table maximum plus 1 (1 when the table is empty). It is saved at once, and
        // "1" is proposed.
        if (SoVanBanlvb == null)
        {
            txtSoVanBan.Text = "1";
            SoVanBanlvb = new VOfficeProject.QuanLy_SoVanBan();
            SoVanBanlvb.SoVanBan = 0;
            SoVanBanlvb.LoaiVanBan = lvb.TenLoaiVanBan;
            SoVanBanlvb.Module = "Văn bản đi";
            SoVanBanlvb.Year = DateTime.Now.Year;
            int MaxId = 0;
            if (db.QuanLy_SoVanBans.Count() > 0)
            {
                MaxId = db.QuanLy_SoVanBans.Max(o => o.Id);
            }
            SoVanBanlvb.Id = MaxId + 1;
            db.QuanLy_SoVanBans.InsertOnSubmit(SoVanBanlvb);
            db.SubmitChanges();
        }
        else
        {
            // Only the text box changes here. With a stored counter of 41, "42" is shown, and the
            // row itself keeps 41 until hlSubmit_Click writes back the number actually used.
            txtSoVanBan.Text = (SoVanBanlvb.SoVanBan + 1).ToString();
        }
        var TenLVB = (from o in db.DM_LoaiVanBans
                      where o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue)
                      select o).FirstOrDefault();
        var TenPB = (from o in db.DM_PhongBans
                     where o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text)
                     select o).FirstOrDefault();
        txtSoVanBan2.Text = "";
        txtSoVanBan4.Text = "";
        // For type code "CV" the second part stays empty and the fourth part takes the drafting
        // department's code, except for code "LĐCV". For any other type, the type code goes into
        // the second part. hlSubmit_Click later joins the parts, for example "42/QD-ABC" or
        // "42/ABC-KT".
        if (TenLVB.MaLoaiVanBan.Equals("CV"))
        {
            if (TenPB.MaPhongBan != "LĐCV")
            {
                //Nếu không phải Lãnh đạo CV, phòng soạn thảo là phòng nào, đem butt ngoặc tên phòng nào
                txtSoVanBan4.Text = TenPB.MaPhongBan;
            }
        }
        else
        {
            txtSoVanBan2.Text = TenLVB.MaLoaiVanBan;
        }
    }
    /// <summary>
    /// Fills every catalog on first load, in an order later steps rely on. The business-type combo
    /// and reason text come first, then types and departments, because bindSoVanBan reads both of
    /// those selections. The person tree comes last, and that step also stores the tree list in
    /// Session.
    /// </summary>
    private void loadDetail()
    {
        //Bind Loại Nghiệp Vụ
        BindLoaiNghiepVu();
        var lvb = (from o in db.tblDMLoaiNghiepVus
                   where o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue)
                   select o).FirstOrDefault();
        if (lvb != null)
        {
            this.txtDocReason.Text = lvb.TenLoaiNghiepVu;
        }
        rdpNgayBanHanh.SelectedDate = DateTime.Now.Date;
        rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
        rcbLoaiVanBan.DataValueField = "Id";
        rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
        rcbLoaiVanBan.DataBind();
        bindPhongSoanThao();
        rblMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
        rblMucMat.DataValueField = "Id";
        rblMucMat.DataTextField = "TenDoMat";
        rblMucMat.DataBind();
        // FindByText must find an entry named "Thường" in each catalog. The same literal is used
        // again in loadEdit when the record has no stored level.
        rblMucMat.Items.FindByText("Thường").Selected = true;
        rblMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
        rblMucKhan.DataValueField = "Id";
        rblMucKhan.DataTextField = "TenDoKhan";
        rblMucKhan.DataBind();
        rblMucKhan.Items.FindByText("Thường").Selected = true;
        // The "company_name_shortcut" setting, when present, becomes the default third number
        // part. loadEdit may then overwrite it from a stored SoGhiSo.
        var CompanyCode = (from o in db.ManualSettings
                           where o.Ma.Equals("company_name_shortcut")
                           select o).FirstOrDefault();
        if (CompanyCode != null)
        {
            txtSoVanBan3.Text = CompanyCode.GiaTri;
        }
        // Runs after the type and department combos are bound, because it reads their selected
        // value and selected item.
        bindSoVanBan();
        bindCanBoTreeList();
        List<clsCanBoXuLyTreeNode> list = new List<clsCanBoXuLyTreeNode>();
    }
    /// <summary>
    /// Binds active departments whose IsDang flag matches the radio choice. When the choice is not
    /// "1", departments with IsDang null or false are included.
    /// </summary>
    private void bindPhongSoanThao()
    {
        bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
        rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai.Value == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu);
        rcbPhongSoanThao.DataValueField = "Id";
        rcbPhongSoanThao.DataTextField = "TenPhongBan";
        rcbPhongSoanThao.DataBind();
    }
    /// <summary>
    /// Binds only the PDF attachments of the given document, without the "0" item and without
    /// resetting the coordinates. loadEdit uses it in Sign mode before Page_Load rebinds the combo.
    /// </summary>
    private void bindrcbFilesLst(long Id)
    {
        var files = from o in db.VanBanDinqtfiles
                    where o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf")
                    select o;
        rcbFilesLst.DataSource = files;
        rcbFilesLst.DataValueField = "Id";
        rcbFilesLst.DataTextField = "Name";
        rcbFilesLst.DataBind();
    }
    /// <summary>
    /// Builds the signer list from people whose PhongBan text contains the selected department as
    /// "Id#Name;", or the fixed token in PhongBanx, and whose ChucVu contains one of the listed
    /// titles. The selected department must already be set, so this runs after the department combo
    /// is bound or changed.
    /// </summary>
    private void bindRCbNguoiKy()
    {
        string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
        string PhongBanx = "8#Lãnh đạo Cảng vụ;";
        // Contains becomes a substring match, so a listed title also matches any longer title that
        // includes it. Results are ordered by PhongBan descending and then by ThuTu, with MaDanhBa
        // as the value and HoVaTen as the text.
        rcbLD.DataSource = db.DanhBas.Where(o => (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)
            ) && (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn"))
               ).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);
        rcbLD.DataValueField = "MaDanhBa";
        rcbLD.DataTextField = "HoVaTen";
        rcbLD.DataBind();
    }
    /// <summary>
    /// Static page method for the client-side autocomplete box racNoiNhanKhac. It creates its own
    /// data context per call, because page instance fields are not available in a static method.
    /// </summary>
    [WebMethod]
    public static AutoCompleteBoxData GetNoiNhanKhac(RadAutoCompleteContext context)
    {
        List<AutoCompleteBoxItemData> items = new List<AutoCompleteBoxItemData>();
        AutoCompleteBoxData data = new AutoCompleteBoxData();
        VOfficeProject.DataClassesDataContext db = new VOfficeProject.DataClassesDataContext();

        items = new List<AutoCompleteBoxItemData>();
        // Returns at most 10 units whose name contains the typed text, in no specified order, with
        // the row Id as the item value. An empty context.Text matches every row.
        var lst = (from o in db.DM_CoQuanNhanVBs
                   where o.TenCoQuanDonVi.Contains(context.Text)
                   select o).Take(10);
        foreach (var p in lst)
        {
            AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
            item.Text = p.TenCoQuanDonVi;
            item.Value = p.Id.ToString();

            items.Add(item);
        }

        data.Items = items.ToArray();
        return data;
    }

    /// <summary>
    /// Adds the chosen unit to rlbDVN only when no item with the same value is already there, then
    /// clears and refocuses the combo for the next search.
    /// </summary>
    protected void rcbChoiceDVN_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbChoiceDVN.SelectedValue != null)
        {
            RadListBoxItem item = rlbDVN.FindItemByValue(rcbChoiceDVN.SelectedValue);
            if (item == null)
            {
                RadListBoxItem item2 = new RadListBoxItem(rcbChoiceDVN.Text, rcbChoiceDVN.SelectedValue);
                rlbDVN.Items.Add(item2);
            }
            rcbChoiceDVN.SelectedValue = null;
            rcbChoiceDVN.Text = "";
            rcbChoiceDVN.Focus();
        }
    }
    /// <summary>
    /// Load-on-demand search: fewer than 2 typed characters binds an empty list and makes no
    /// service call. Otherwise up to 10 matches come from the service and are bound through DVN
    /// objects.
    /// </summary>
    protected void rcbChoiceDVN_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
    {
        List<DVN> list = new List<DVN>();
        if (e.Text.Length >= 2)
        {
            var result = wsCache.GetWebService().LT_getNoiNhanByText_Take10(e.Text);
            foreach (var item in result)
            {
                DVN dvn = new DVN();
                dvn.MaDinhDanhDonVi = item.MaDinhDanhDonVi;
                dvn.Title = item.Title;
                list.Add(dvn);
            }
        }
        this.rcbChoiceDVN.DataSource = list;
        this.rcbChoiceDVN.DataBind();
    }
    /// <summary>
    /// Builds each combo item's text as code + "_" + title and its value as the code alone. rlbDVN
    /// items use the same code, which is why FindItemByValue can detect duplicates.
    /// </summary>
    protected void rcbChoiceDVN_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
    {
        e.Item.Text = ((DVN)e.Item.DataItem).MaDinhDanhDonVi + "_" + ((DVN)e.Item.DataItem).Title;
        e.Item.Value = ((DVN)e.Item.DataItem).MaDinhDanhDonVi;
    }

    /// <summary>
    /// Same 2-character threshold as the unit search, but it searches outgoing documents for the
    /// replacement combo. Each result is copied into a ChoiceVBDi.
    /// </summary>
    protected void rcbChoiceVBThayThe_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
    {
        List<ChoiceVBDi> list = new List<ChoiceVBDi>();
        if (e.Text.Length >= 2)
        {
            var result = wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text);
            foreach (var item in result)
            {
                ChoiceVBDi dvn = new ChoiceVBDi();
                dvn.Code = item.Code;
                dvn.Subject = item.Subject;
                dvn.DocumentId = item.DocumentId;
                // The date is turned into text here, so the item text shows it as "dd/MM/yyyy",
                // for example "05/03" followed by the year.
                dvn.PromulgationDate = item.PromulgationDate.ToString("dd/MM/yyyy");
                list.Add(dvn);
            }
        }
        this.rcbChoiceVBThayThe.DataSource = list;
        this.rcbChoiceVBThayThe.DataBind();
    }
    /// <summary>
    /// The item value is the remote DocumentId. Item text is "code_date_subject", the same shape
    /// loadEdit rebuilds for stored replacement targets.
    /// </summary>
    protected void rcbChoiceVBThayThe_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
    {
        e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
        e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
    }
    /// <summary>
    /// Adds the chosen document to the replacement list without a duplicate check, then copies that
    /// document's recipients into rlbDVN, skipping any already present. The newest match by
    /// CreateDate is taken, and its ToList JSON is read as a list of To.
    /// </summary>
    protected void rcbChoiceVBThayThe_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbChoiceVBThayThe.SelectedValue != null)
        {
            RadListBoxItem item = new RadListBoxItem(rcbChoiceVBThayThe.Text, rcbChoiceVBThayThe.SelectedValue);
            rlbChoiceThayThe.Items.Add(item);
            //Thêm vào DVN

            try
            {
                // The DocumentId is passed to the text-search method as the search text. Any
                // exception from the call or the JSON parse is swallowed, and because the combo
                // reset is inside the try, the combo keeps its text in that case.
                var Xml = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBThayThe.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                if (Xml != null)
                {
                    List<To> lo = new JavaScriptSerializer().Deserialize<List<To>>(Xml.ToList);
                    foreach (var to in lo)
                    {
                        RadListBoxItem item2 = rlbDVN.FindItemByValue(to.OrganId);
                        if (item2 == null)
                        {
                            RadListBoxItem item3 = new RadListBoxItem(to.OrganId + "_" + to.OrganName, to.OrganId);
                            rlbDVN.Items.Add(item3);
                        }
                    }
                }
                rcbChoiceVBThayThe.SelectedValue = null;
                rcbChoiceVBThayThe.Text = "";
                rcbChoiceVBThayThe.Focus();
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// Recall counterpart of the replacement handler: it adds the chosen document to rlbThuHoi and
    /// merges its recipients into rlbDVN. Here the service call and JSON parse sit outside any try,
    /// so their exceptions propagate.
    /// </summary>
    protected void rcbChoiceVBTHuHoi_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbChoiceVBTHuHoi.SelectedValue != null && rcbChoiceVBTHuHoi.SelectedValue != null)
        {
            RadListBoxItem item = new RadListBoxItem(rcbChoiceVBTHuHoi.Text, rcbChoiceVBTHuHoi.SelectedValue);
            rlbThuHoi.Items.Add(item);
            //Thêm vào DVN
            var Xml = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBTHuHoi.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
            if (Xml != null)
            {
                List<To> lo = new JavaScriptSerializer().Deserialize<List<To>>(Xml.ToList);
                foreach (var to in lo)
                {
                    RadListBoxItem item2 = rlbDVN.FindItemByValue(to.OrganId);
                    if (item2 == null)
                    {
                        RadListBoxItem item3 = new RadListBoxItem(to.OrganId + "_" + to.OrganName, to.OrganId);
                        rlbDVN.Items.Add(item3);
                    }
                }
            }
            rcbChoiceVBTHuHoi.SelectedValue = null;
            rcbChoiceVBTHuHoi.Text = "";
            rcbChoiceVBTHuHoi.Focus();
        }
    }
    /// <summary>
    /// Same search as the replacement combo, with the 2-character threshold and up to 10 results.
    /// </summary>
    protected void rcbChoiceVBTHuHoi_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
    {
        List<ChoiceVBDi> list = new List<ChoiceVBDi>();
        if (e.Text.Length >= 2)
        {
            var result = wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text);
            foreach (var item in result)
            {
                ChoiceVBDi dvn = new ChoiceVBDi();
                dvn.Code = item.Code;
                dvn.Subject = item.Subject;
                dvn.DocumentId = item.DocumentId;
                dvn.PromulgationDate = item.PromulgationDate.ToString("dd/MM/yyyy");
                list.Add(dvn);
            }
        }
        this.rcbChoiceVBTHuHoi.DataSource = list;
        this.rcbChoiceVBTHuHoi.DataBind();
    }
    protected void rcbChoiceVBTHuHoi_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
    {
        e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
        e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
    }
    /// <summary>
    /// Changing the business type discards every chosen recipient, recall target and replacement
    /// target, so lists from another type never reach hlSubmit_Click.
    /// </summary>
    protected void rcbLoaiNghiepVu_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        rlbChoiceThayThe.Items.Clear();
        rlbDVN.Items.Clear();
        rlbThuHoi.Items.Clear();
        // Value "1" shows the recall panel and "3" the replacement panel. Every other value,
        // including "2", hides both.
        switch (rcbLoaiNghiepVu.SelectedValue)
        {
            case "1":
                divThuHoi.Visible = true;
                divThayThe.Visible = false;
                break;
            case "3":
                divThayThe.Visible = true;
                divThuHoi.Visible = false;
                break;
            case "2":
                divThayThe.Visible = false;
                divThuHoi.Visible = false;
                break;
            default:
                divThayThe.Visible = false;
                divThuHoi.Visible = false;
                break;
        }

        //Set tên lý do phát hành văn bản
        var lvb = (from o in db.tblDMLoaiNghiepVus
                   where o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue)
                   select o).FirstOrDefault();
        if (lvb != null)
        {
            this.txtDocReason.Text = lvb.TenLoaiNghiepVu;
        }
    }
    /// <summary>
    /// Binds only active business types, ordered by their code Ma as stored. Ma is also the combo
    /// value that hlSubmit_Click converts to an int.
    /// </summary>
    public void BindLoaiNghiepVu()
    {
        var lnv = db.tblDMLoaiNghiepVus.Where(o => o.idActive.Value == true).OrderBy(o => o.Ma);
        rcbLoaiNghiepVu.DataSource = lnv;
        rcbLoaiNghiepVu.DataValueField = "Ma";
        rcbLoaiNghiepVu.DataTextField = "TenLoaiNghiepVu";
        rcbLoaiNghiepVu.DataBind();
    }
    /// <summary>
    /// Reloads an existing record into the form. The record must exist, because vb is dereferenced
    /// right away. The IsDang radio is set before the department and type combos are rebound, so
    /// both lists use the stored choice.
    /// </summary>
    private void loadEdit()
    {
        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        VOfficeProject.VanBanDi_garlero vb = (from o in db.VanBanDi_nqts
                                          where o.Id == Id
                                          select o).FirstOrDefault();
        if (vb.IsDang == true)
        {
            rbIsDang.SelectedValue = "1";
        }

        bindPhongSoanThao();
        bindLoaiVanBan();
        txtTrichYeu.Text = vb.TrichYeu;

        var LinkTLCV = (from x in db.VanBanDi_TraLoi_Links
                        where x.DiId == Id
                        select x);

        // When reply links exist, the hidden field and its "Old" copy get the same ";"-joined
        // incoming Ids, for example "12;15". hlSubmit_Click rewrites the link table only when the
        // two differ after the user edits.
        if (LinkTLCV.Count() > 0)
        {
            txtTraLoiCongVan.Text = vb.TraLoiCongVan;

            string textOut = "";
            foreach (var item in LinkTLCV)
            {
                textOut += item.DenId + ";";
            }
            hdTraLoiCongVanList.Value = hdTraLoiCongVanListOld.Value = textOut.TrimEnd(';');
        }
        else
        {
            //Nếu không lấy được ở bảng VanBanDi_TraLoi_Link thì lấy ở trường Trả lời công văn trên văn bản đến
            //tách thành ID rồi cho vào mảng
            List<Int64> idList = new List<Int64>();
            // Fallback that parses TraLoiCongVan only when it contains ";". "12;15;" yields 12 and
            // 15, a lone "12" yields nothing, and entries that are not numbers are skipped.
            if (vb.TraLoiCongVan != null && vb.TraLoiCongVan.Contains(";"))
            {
                foreach (var item in vb.TraLoiCongVan.Split(';'))
                {
                    if (item.Length > 0)
                    {
                        try
                        {
                            idList.Add(Convert.ToInt32(item));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            var cong_van_thu_lien_quan = from o in db.VanBanDen_nqts
                                         where idList.Contains(o.Id)
                                         select o;
            string textOut = "";
            string textOutId = "";

            // The "Old" hidden field stays empty in this branch. Any non-empty Id list found here
            // therefore counts as a change on submit and is written to the link table.
            hdTraLoiCongVanList.Value = null;
            hdTraLoiCongVanListOld.Value = null;

            foreach (var item in cong_van_thu_lien_quan)
            {
                textOut += item.SoGhiSo + ";";
                textOutId += item.Id + ";";
            }
            textOutId = textOutId.TrimEnd(';');
            textOut = textOut.TrimEnd(';');
            hdTraLoiCongVanList.Value = textOutId;
            txtTraLoiCongVan.Text = textOut;
            if (textOut.Length == 0)
            {
                chkIsTraLoiCongVan.Checked = false;
            }
        }

        // Selects the stored type and repeats bindSoVanBan's counter logic. The proposal it puts
        // in txtSoVanBan is replaced by the stored number when act is "edit" or "Sign".
        rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();

        var lvb = (from o in db.DM_LoaiVanBans
                   where o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue)
                   select o).FirstOrDefault();
        var SoVanBanlvb = (from o in db.QuanLy_SoVanBans
                           where o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year
                           select o).FirstOrDefault();
        if (SoVanBanlvb == null)
        {
            txtSoVanBan.Text = "1";
            SoVanBanlvb = new VOfficeProject.QuanLy_SoVanBan();
            SoVanBanlvb.SoVanBan = 0;
            SoVanBanlvb.LoaiVanBan = lvb.TenLoaiVanBan;
            SoVanBanlvb.Module = "Văn bản đi";
            SoVanBanlvb.Year = DateTime.Now.Year;
            SoVanBanlvb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
            db.QuanLy_SoVanBans.InsertOnSubmit(SoVanBanlvb);
            db.SubmitChanges();

        }
        else
        {
            txtSoVanBan.Text = (SoVanBanlvb.SoVanBan + 1).ToString();
        }
        txtYKien.Text = vb.GhiChu;
        // The department is matched by its display text, because the record stores DonViSoanThao
        // as a name. The signer list is then rebuilt for that department before the stored signer
        // name is selected.
        var ptsObj = rcbPhongSoanThao.FindItemByText(vb.DonViSoanThao);
        if (ptsObj != null)
        {
            ptsObj.Selected = true;
        }
        bindRCbNguoiKy();
        if (rcbLD.FindItemByText(vb.KyNhan) != null)
        {
            rcbLD.FindItemByText(vb.KyNhan).Selected = true;
        }

        if (vb.NgayVanBan.HasValue)
        {
            rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
        }
        else
        {
            rdpNgayBanHanh.SelectedDate = DateTime.Now;
        }
        // Splits a stored number such as "42/QD-ABC-KT" back into the text boxes. Only the segment
        // after the first "/" is parsed, and only when SoGhiSo is longer than 3 characters and
        // contains "/".
        if (vb.SoGhiSo != null
            && vb.SoGhiSo.Length > 3
            && vb.SoGhiSo.Contains("/")
            )
        {
            var donvibandauarr = vb.SoGhiSo.Split('/')[1];
            if (donvibandauarr.Length > 0
                && donvibandauarr.Contains("-")
                )
            {
                // With "QD-ABC-KT", when the segment does not start with the OrganCode setting,
                // the parts become "QD", "ABC" and "KT". When it starts with OrganCode, the first
                // dash-part fills the third box and the second fills the fourth. A segment with no
                // dash goes whole into the third box.
                var arr = donvibandauarr.Split('-');
                //Là văn bản đi cấp tỉnh
                if (donvibandauarr.StartsWith(ConfigurationManager.AppSettings["OrganCode"]))
                {
                    //Nếu số ký hiệu tuổi mã tỉnh - mã nội bộ
                    txtSoVanBan3.Text = arr[0];
                    //Có mã nội bộ
                    if (arr.Length >= 2)
                    {
                        //Mã nội bộ
                        txtSoVanBan4.Text = arr[1];
                    }
                }
                else
                {
                    txtSoVanBan2.Text = arr[0];
                    txtSoVanBan3.Text = arr[1];
                    if (arr.Length >= 3)
                    {
                        txtSoVanBan4.Text = arr[2];
                    }
                }

            }
            else
            {
                txtSoVanBan3.Text = donvibandauarr;
            }
        }

        // Only "edit" and "Sign" restore the stored number and security levels. FindByValue must
        // find the stored Ids among the bound items.
        if (Request.QueryString["act"] != null)
        {
            if (Request.QueryString["act"] == "edit" || Request.QueryString["act"] == "Sign")
            {
                txtSoVanBan.Text = vb.SoVanBanDi;
                if (vb.DoMatId.HasValue)
                {
                    rblMucMat.Items.FindByValue(vb.DoMatId.ToString()).Selected = true;
                }
                else
                {
                    rblMucMat.Items.FindByText("Thường").Selected = true;
                }
                if (vb.DoKhanId.HasValue)
                {
                    rblMucKhan.Items.FindByValue(vb.DoKhanId.ToString()).Selected = true;
                }
                else
                {
                    rblMucKhan.Items.FindByText("Thường").Selected = true;
                }

            }
        }
        //Đánh dấu check lại luồng xử lý để sửa
        setCheck(rtvLuongXuLy, vb.LuongXuLy);

        //Đánh dấu check lại đơn vị nhận hồ sơ nếu có
        if (vb.DonViNhanHoSo != null && vb.DonViNhanHoSo.Contains(","))
        {
            // Other recipients are stored comma-separated and restored only when the text contains
            // a comma, so a single stored entry with no comma is not restored. hlSubmit_Click
            // writes this field by turning "; " into ",".
            foreach (var item in vb.DonViNhanHoSo.Split(','))
            {
                if (item.Length > 0)
                {
                    racNoiNhanKhac.Entries.Add(new AutoCompleteBoxEntry(item, item));
                }
            }
        }

        if (vb.SteeringType != null)
        {
            var selItem = rcbSteeringType.FindItemByValue(vb.SteeringType.ToString());
            if (selItem != null)
            {
                selItem.Selected = true;
            }
        }
        // A released record selects the business type whose text is "Cập nhật văn bản điện tử".
        // Otherwise the stored type is selected and the stored reason replaces the default text.
        if (vb.isRelease != null && vb.isRelease == true)
        {
            var selItem = rcbLoaiNghiepVu.FindItemByText("Cập nhật văn bản điện tử");
            if (selItem != null)
            {
                selItem.Selected = true;
            }
        }
        else if (vb.BussinessDocType != null)
        {
            var selItem = rcbLoaiNghiepVu.FindItemByValue(vb.BussinessDocType.ToString());
            if (selItem != null)
            {
                selItem.Selected = true;
            }
            txtDocReason.Text = vb.BussinessDocReason;
        }

        // Paper is saved as 0 or 1 from the checkbox, and Convert.ToBoolean maps any non-zero
        // value back to checked.
        if (vb.Paper != null)
        {
            rcbIsPager.Checked = Convert.ToBoolean(vb.Paper);
        }

        //Thu hồi
        if (vb.BussinessDocType != null)
        {
            // For a recall record, each stored ResponseFor entry is shown once per DocumentId,
            // described from the service's detail. hlSubmit_Click stores one entry per recipient
            // organ, so the duplicate check collapses them back to one item.
            if (vb.BussinessDocType.Value == 1)
            {
                divThuHoi.Visible = true;
                if (vb.ResponseFor != null)
                {
                    List<ResponseFor> lstResponseFor = new JavaScriptSerializer().Deserialize<List<ResponseFor>>(vb.ResponseFor);
                    foreach (var item in lstResponseFor)
                    {
                        RadListBoxItem item2 = rlbThuHoi.FindItemByValue(item.DocumentId);
                        if (item2 == null)
                        {
                            var Xml = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                            if (Xml != null)
                            {
                                RadListBoxItem item3 = new RadListBoxItem(Xml.Code + "_" + Xml.PromulgationDate.ToString("dd/MM/yyyy") + "_" + Xml.Subject, item.DocumentId);
                                rlbThuHoi.Items.Add(item3);
                            }
                        }
                    }


                }
            }
        }

        //Thay thế
        if (vb.BussinessDocType != null)
        {
            // For a replacement record, each stored target is looked up again by its DocumentId.
            // Targets the service no longer returns are left out of the list.
            if (vb.BussinessDocType.Value == 3)
            {
                divThayThe.Visible = true;

                if (vb.ReplacementInfoList != null)
                {
                    ReplacementInfoList lstReplacementInfo = new JavaScriptSerializer().Deserialize<ReplacementInfoList>(vb.ReplacementInfoList);
                    foreach (var item in lstReplacementInfo.ReplacementInfo)
                    {
                        var Xml = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                        if (Xml != null)
                        {
                            RadListBoxItem item2 = new RadListBoxItem(Xml.Code + "_" + Xml.PromulgationDate.ToString("dd/MM/yyyy") + "_" + Xml.Subject, item.DocumentId);
                            rlbChoiceThayThe.Items.Add(item2);
                        }
                    }
                }
            }
        }

        // Stored recipients are rebuilt as "id_name" items with the id as value, the same format
        // the search combos and hlAllCV_Click use.
        if (vb.ToList != null)
        {
            var lo = new JavaScriptSerializer().Deserialize<List<To>>(vb.ToList);
            foreach (var to in lo)
            {
                RadListBoxItem item2 = new RadListBoxItem(to.OrganId + "_" + to.OrganName, to.OrganId);
                rlbDVN.Items.Add(item2);
            }
        }

        // The tab whose text is "Ký trực tiếp" is hidden in every mode except act=Sign.
        // FindTabByText must find that tab, or the next line throws.
        var RadTab = RadTabStrip1.FindTabByText("Ký trực tiếp");
        RadTab.Visible = false;
        // Sign mode also locks the number and date, because bindPreviewPDF sends them with the
        // signing session and they must not change after the first submit.
        if (Request.QueryString["act"] != null && Request.QueryString["act"] == "Sign")
        {
            divKySo.Visible = true;
            bindrcbFilesLst(Id);
            bindPreviewPDF(rcbFilesLst.SelectedValue);
            RadTab.Visible = true;
            txtSoVanBan.Enabled = false;
            rdpNgayBanHanh.Enabled = false;
        }
        else
        {
            divKySo.Visible = false;
        }
    }
    /// <summary>
    /// Adds every row of tblALLCVs to the recipients, skipping values already present, then clears
    /// the search combo.
    /// </summary>
    protected void hlAllCV_Click(object sender, EventArgs e)
    {
        foreach (var item in db.tblALLCVs)
        {
            RadListBoxItem item2 = rlbDVN.FindItemByValue(item.MaDinhDanhDonVi);
            if (item2 == null)
            {
                RadListBoxItem item3 = new RadListBoxItem(item.MaDinhDanhDonVi + "_" + item.Title, item.MaDinhDanhDonVi);
                rlbDVN.Items.Add(item3);
            }
        }

        rcbChoiceDVN.SelectedValue = null;
        rcbChoiceDVN.Text = "";
        rcbChoiceDVN.Focus();
    }
    /// <summary>
    /// Choosing a real file opens a new signing session for it. The "0" item does nothing.
    /// </summary>
    protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (!rcbFilesLst.SelectedValue.ToString().Equals("0"))
        {
            bindPreviewPDF(rcbFilesLst.SelectedValue);
        }
    }
    /// <summary>
    /// Fills the public signing fields for the selected file and registers a mobile signing
    /// session. The record named by the query-string Id must exist. A new tblKySoSessions row is
    /// inserted on every call, with nothing reused.
    /// </summary>
    private void bindPreviewPDF(string FileId)
    {
        lblStatus.Text = "";
        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        var q = (from o in db.VanBanDi_nqts where o.Id.Equals(Id) select o).FirstOrDefault();
        AuthWS = ConfigurationManager.AppSettings["AuthWS"];

        SignerInfo = ConfigurationManager.AppSettings["DongDauPhatHanh"];
        DocNumber = txtSoVanBan.Text;
        // The date comes from the picker, not from the stored record, and gets a fixed noon time
        // with "+07:00" appended. It is set only when the stored record already has a date.
        if (q.NgayVanBan.HasValue)
        {
            IssuedDate = rdpNgayBanHanh.SelectedDate.Value.ToString("yyyy-MM-dd") + "T12:00:00+07:00";
        }

        if (rcbFilesLst.Items.Count() > 0)
        {
            var file = (from o in db.VanBanDinqtfiles
                        where o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue))
                        select o).FirstOrDefault();
            if (file != null)
            {
                // FileName is the BaseURL setting followed by the stored virtual path, for example
                // BaseURL + "/Uploads/VanBanDinqtfile/{year}/{month}/a.pdf".
                FileName = ConfigurationManager.AppSettings["BaseURL"] + file.Path;

                //Tạo session ký, ghi vào bảng tblKySoSession để ký trên mobile

                //1. Tạo session
                string sessionid = System.Guid.NewGuid().ToString();
                // The GUID session id also goes into FileUploadHandler's query string, which is
                // how an upload to that URL is matched back to this file row. LoaiVB 2 follows the
                // inline code list, and SignStatus starts at 3.
                var tks = new VOfficeProject.tblKySoSession();
                tks.SessionID = sessionid;
                tks.LoaiVB = 2; //0 - Đến, 1 -  Trình ký, 2 -  Văn bản đi
                tks.FileId = file.Id;
                tks.SignStatus = 3;
                // The session lasts the SignFileSession setting in minutes from now. A non-numeric
                // setting throws here, after the file lookup.
                tks.EndTime = DateTime.Now.AddMinutes(Convert.ToInt32(ConfigurationManager.AppSettings["SignFileSession"]));
                db.tblKySoSessions.InsertOnSubmit(tks);
                db.SubmitChanges();

                //2. Tạo url upload file mobile
                FileUploadHandler = ConfigurationManager.AppSettings["BaseURL"] + "/WS/FileUploadHandler.aspx?Id=" + sessionid;
            }
            else
            {
                lblStatus.Text = "Không có file pdf!";
            }

        }
        else
        {
            lblStatus.Text = "Không có file pdf!";
        }
    }
    /// <summary>
    /// Rechecks the tree from the stored flow XML. A node is checked when its value equals a stored
    /// NodeID. When that id is a person who is their own department's contact, the parent
    /// department node is checked too.
    /// </summary>
    private void setCheck(RadTreeView rv, string lxl)
    {
        if (lxl != null)
        {
            List<clsLuongXuLy> ListLXL = XuLy.Convert_LuongXuLy_toList_VBD(lxl);
            foreach (RadTreeNode item in rv.GetAllNodes())
            {
                clsLuongXuLy lxl2 = ListLXL.FirstOrDefault(o => o.NodeID == item.Value);
                if (lxl2 != null)
                {
                    string UserName = lxl2.NodeID.Replace(";", "");
                    var canBo = (from o in db.DanhBas
                                 where o.MaDanhBa.Equals(UserName)
                                 select o).FirstOrDefault();
                    if (canBo != null)
                    {
                        // PhongBan text has the shape "Id#Name;", so the part before the first "#"
                        // is taken as the department Id. The department must also name this person
                        // in TenNguoiLienHe before its parent node is checked.
                        string[] arrIdPhong = canBo.PhongBan.Split('#');
                        string Idphong = arrIdPhong[0];
                        var phong = (from o in db.DM_PhongBans
                                     where o.Id.Equals(Idphong) && o.TenNguoiLienHe.Equals(UserName)
                                     select o).FirstOrDefault();
                        if (phong != null)
                        {
                            item.ParentNode.Checked = true;
                        }
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The Delete command removes only the attachment row with the clicked Id and saves at once.
    /// The grid's DataKeyNames must include "Id" for GetDataKeyValue to return it.
    /// </summary>
    protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            GridDataItem item = e.Item as GridDataItem;
            int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
            var cd = (from o in db.VanBanDinqtfiles where o.Id == Id select o).FirstOrDefault();
            string path = des + cd.Name;
            db.VanBanDinqtfiles.DeleteOnSubmit(cd);
            db.SubmitChanges();
        }
    }
    /// <summary>
    /// Grid rows are all attachments, PDF or not, of the query-string document. A missing Id
    /// converts to 0.
    /// </summary>
    protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        rgDinhKem.DataSource = from o in db.VanBanDinqtfiles
                               where o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])
                               select o;
    }
    /// <summary>
    /// Validates the form, saves the record with its files, log, flow and recipients, and then,
    /// depending on act, either reloads this page in Sign mode or releases the document. Validation
    /// failures set lblStatus and return before anything is saved.
    /// </summary>
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        lblStatus.Text = "";

        //Nếu chưa nhập trích yếu thì bỏ qua thao tác lưu dữ liệu
        if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
        {
            lblStatus.Text = "Chưa nhập trích yếu";
            return;
        }

        //Nếu ViewState hết hạn thì quay về trang chủ
        if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] == null)
        {
            // The Session tree list is gone, for example after session expiry, so the flow cannot
            // be rebuilt. Response.Redirect ends the request here.
            Response.Redirect("/PopupSorry.aspx");
        }

        // The reply text is taken straight from the posted form value rather than from view state.
        txtTraLoiCongVan.Text = Request.Form[txtTraLoiCongVan.UniqueID];


        if (chkIsTraLoiCongVan.Checked)
        {
            //Bật cờ là văn bản Trả lời công văn
            if (txtTraLoiCongVan.Text == null || txtTraLoiCongVan.Text.Length == 0)
            {
                lblStatus.Text = "Bạn chưa nhập trả lời công văn nào!";
                return;
            }
        }
        // This local context shadows the field db. vb and every new row below are tracked by it,
        // so its SubmitChanges calls, not the field's, persist them.
        VOfficeProject.DataClassesDataContext db = new VOfficeProject.DataClassesDataContext();
        long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
        //ghi file vào thư mục Uploads/NgayThangNam

        VOfficeProject.VanBanDi_garlero vb = (from o in db.VanBanDi_nqts
                                          where o.Id == Id
                                          select o).FirstOrDefault();
        // At least one attachment is required: either new uploads in this post or existing rows
        // for the record.
        if (rauFiles.UploadedFiles.Count < 1)
        {
            if ((from o in db.VanBanDinqtfiles
                 where o.VanBanFileId.Equals(vb.Id)
                 select o).Count() < 1)
            {
                lblStatus.Text = "Chưa có tập tin đính kèm!";
                return;
            }
        }

        vb.TraLoiCongVan = txtTraLoiCongVan.Text;


        // Viewer and processing lists are reset on each submit. NhomXuLyTiep is rebuilt from the
        // checked tree and becomes DanhSachNguoiChuaXuLy.
        vb.DanhSachNguoiXem = User.Identity.Name + ";";
        vb.DanhSachNguoiKhongXuLy = vb.DanhSachNguoiDaXuLy = vb.DanhSachNguoiDangXuLy = vb.DanhSachNguoiChuaXuLy = null;
        vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        vb.TrangThai = 4;
        string soghisotest = "";
        vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
        // SoGhiSo is number + "/" + [part2 + "-"] + part3, with "-" + part4 appended after.
        // soghisotest keeps the form without part4, for example "42/QD-ABC" while SoGhiSo is
        // "42/QD-ABC-KT".
        if (txtSoVanBan2.Text.Length > 0)
        {
            vb.SoGhiSo = txtSoVanBan.Text + "/" + txtSoVanBan2.Text + "-" + txtSoVanBan3.Text;
        }
        else
        {
            vb.SoGhiSo = txtSoVanBan.Text + "/" + txtSoVanBan3.Text;
        }
        soghisotest = vb.SoGhiSo;
        if (txtSoVanBan4.Text != null && txtSoVanBan4.Text.Length > 0)
        {
            vb.SoGhiSo += "-" + txtSoVanBan4.Text;
        }


        // Outside act=edit, the number is refused if another record of the same type in the
        // picker's year has SoGhiSo equal to the base or starting with base + "-". A base of
        // "42/QD-ABC" therefore also collides with "42/QD-ABC-KT". The record's own Id is
        // excluded.
        if (Request.QueryString["act"] == null || Request.QueryString["act"] != "edit")
        {
            if ((from o in db.VanBanDi_nqts
                 where (o.SoGhiSo.Equals(soghisotest) || o.SoGhiSo.StartsWith(soghisotest + "-")) && o.LoaiVanBanId == vb.LoaiVanBanId && o.NgayVanBan.Value.Year == rdpNgayBanHanh.SelectedDate.Value.Year && o.Id != Id
                 select o).Count() > 0)
            {
                lblStatus.Text = "Số văn bản này đã tồn tại";
                lblStatus.Visible = true;
                return;
            }
        }



        vb.TrichYeu = txtTrichYeu.Text;
        vb.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
        int i = 0;
        bool p = int.TryParse(txtSoVanBan.Text, out i);
        if (vb.SoVanBanDi == null)
        {
            vb.SoVanBanDi = "";
        }
        // When the typed number is numeric and differs from the stored one, the counter row for
        // the type's display text and the current year is set to it. Typing 50 makes the next
        // proposal 51. The counter row must exist for that type and year.
        if (p == true && !vb.SoVanBanDi.Equals(i.ToString()))
        {
            //Tăng so van ban len 1 don vi
            var SoMax = (from o in db.QuanLy_SoVanBans
                         where o.LoaiVanBan == rcbLoaiVanBan.SelectedItem.Text && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year
                         select o).FirstOrDefault();
            SoMax.SoVanBan = Convert.ToInt32(txtSoVanBan.Text);
        }
        vb.SoVanBanDi = txtSoVanBan.Text;
        vb.NgayVanBan = rdpNgayBanHanh.SelectedDate;
        vb.KyNhan = rcbLD.Text;
        vb.NguoiKy = rcbLD.SelectedValue;
        vb.DoMatId = Convert.ToInt32(rblMucMat.SelectedValue);
        vb.DoKhanId = Convert.ToInt32(rblMucKhan.SelectedValue);
        if (txtSoTrang.Text != null && txtSoTrang.Text.Length > 0)
        {
            vb.SoTrang = Convert.ToInt32(txtSoTrang.Text);
        }
        if (txtSoBan.Text != null && txtSoBan.Text.Length > 0)
        {
            vb.SoBan = Convert.ToInt32(txtSoBan.Text);
        }
        vb.GhiChu = txtYKien.Text;
        vb.NgayChuyen = DateTime.Now;
        vb.NhomXuLyTiep = "";

        clsNhatKy nk = new clsNhatKy();
        vb.NhomXem = User.Identity.Name + ";";
        vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
        vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
        // Nam and Thang come from the picker date, so the date must be set; a null date throws
        // here.
        vb.Nam = vb.NgayVanBan.Value.Year;
        vb.Thang = vb.NgayVanBan.Value.Month;

        List<clsNhatKy> nkList = XuLy.Convert_NhatKy_toList(vb.vbdLog);
        // New file Ids continue from the current table maximum and are assigned by incrementing
        // MaxId, since each row's Id is set explicitly here.
        long MaxId = 0;
        if (db.VanBanDinqtfiles.Count() > 0)
        {
            MaxId = db.VanBanDinqtfiles.Max(o => o.Id);
        }

        foreach (UploadedFile item in rauFiles.UploadedFiles)
        {
            //Kiểm tra file có tồn tại, nếu có thì đổi tên thêm số
            int j = 0;
            string uploadData = Server.MapPath("~" + resultPath);
            string uploadData_full = Path.Combine(uploadData, item.GetNameWithoutExtension() + item.GetExtension());
            string nameFile = item.GetNameWithoutExtension() + item.GetExtension();
            // Existing names get a numeric suffix until a free one is found: if "a.pdf" and
            // "a_1.pdf" exist, the upload is saved as "a_2.pdf". The suffixed name goes into Name,
            // Path and the log's attachment list.
            while (File.Exists(uploadData_full))
            {
                j++;
                uploadData_full = Path.Combine(uploadData, item.GetNameWithoutExtension() + "_" + j + item.GetExtension());
                nameFile = item.GetNameWithoutExtension() + "_" + j + item.GetExtension();
            }

            item.SaveAs(uploadData_full);

            VOfficeProject.VanBanDinqtfile cd = new VOfficeProject.VanBanDinqtfile();
            cd.Id = ++MaxId;
            cd.Name = nameFile;
            cd.VanBanFileId = vb.Id;
            cd.Path = resultPath + nameFile;

            db.VanBanDinqtfiles.InsertOnSubmit(cd);
            // nk.ATT collects the names with a trailing comma, for example "a.pdf,b.pdf,". The
            // same string is copied to the processing-opinion entry.
            nk.ATT = nk.ATT + nameFile + ",";
        }

        // The new log entry is numbered one after the existing entries parsed from vbdLog: three
        // prior entries give STT "4". A User row with the current account is required for the
        // display name.
        nk.STT = (nkList.Count() + 1).ToString();
        nk.ID = Guid.NewGuid().ToString();
        nk.User = db.Users.Where(o => o.Account == User.Identity.Name).FirstOrDefault().Name;
        nk.UserName = User.Identity.Name;
        nk.Time = DateTime.Now;
        nk.Title = "Phát hành văn bản";
        nk.Body = "Phát hành văn bản";
        List<clsYKienXuLy> ykxlList = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);

        clsYKienXuLy ykxl = new clsYKienXuLy();
        // The processing-opinion entry is numbered the same way, from the parsed YKienXuLy list.
        ykxl.STT = (ykxlList.Count() + 1).ToString();
        ykxl.Id = Guid.NewGuid().ToString();
        ykxl.User = nk.User;
        ykxl.UserName = User.Identity.Name;
        ykxl.Time = DateTime.Now;
        ykxl.Title = "Phát hành văn bản";
        ykxl.Body = "Phát hành văn bản";
        ykxl.ATT = nk.ATT;


        // The flow always starts with a ";root;" node and the sender as ";account;" under it.
        // Checked people are added as children of the sender with role ";db;".
        List<clsLuongXuLy> ListLXL = new List<clsLuongXuLy>();
        clsLuongXuLy tmpItem = new clsLuongXuLy();
        tmpItem.NodeID = ";root;";
        tmpItem.Title = "Luồng xử lý";

        var user = db.Users.Where(o => o.Account == User.Identity.Name).FirstOrDefault();
        //Thêm người gửi

        clsLuongXuLy parentNode = new clsLuongXuLy();
        parentNode.NodeID = ";" + User.Identity.Name + ";";
        parentNode.ParentNode = ";root;";
        parentNode.Title = user.Name + "(Người gửi)";

        ListLXL.Add(tmpItem);
        ListLXL.Add(parentNode);

        // Tree node values are resolved against the Session list saved by bindCanBoTreeList, which
        // carries the contact person LienHe that the tree itself does not hold.
        if (Session["rtvLuongXuLy" + this.ViewState["_PageID"]] != null)
        {
            List<clsLuongXuLy> ListLXLTmp = new List<clsLuongXuLy>();

            List<clsCanBoXuLyTreeNode> list = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + this.ViewState["_PageID"]];
            foreach (var node in rtvLuongXuLy.CheckedNodes)
            {
                if (node.Value != null)
                {
                    var canBo = list.FirstOrDefault(o => o.NodeID == node.Value);
                    if (canBo != null)
                    {
                        // A checked department node carries its contact's account in LienHe, so
                        // the department is replaced by that contact's person node. Person nodes
                        // have no LienHe and are kept as they are.
                        if (canBo.LienHe != null && canBo.LienHe != "")
                        {
                            //Lấy tên người liên hệ
                            try
                            {
                                canBo = list.FirstOrDefault(o => o.NodeID == canBo.LienHe);
                            }
                            catch (Exception)
                            {
                                //Nếu gặp trường hợp cán bộ hiệp tác ko có trường liên hệ thì return
                                continue;
                            }
                        }
                        // Entries are skipped when the contact cannot be found or when they are
                        // the current user, so the sender never appears as a recipient.
                        if (canBo != null && canBo.NodeID != null && canBo.NodeID != User.Identity.Name)
                        {
                            clsLuongXuLy luong = new clsLuongXuLy();
                            luong.NodeID = canBo.NodeID;
                            luong.Title = canBo.NodeTitle;

                            luong.ParentNode = parentNode.NodeID;
                            luong.RoleID = ";db;";
                            luong.Roles = ";Để biết;";
                            // Each person is added once even when checked under two departments or
                            // reached both directly and as a contact.
                            if (ListLXLTmp.Where(o => o.NodeID == luong.NodeID).Count() < 1)
                            {
                                ListLXLTmp.Add(luong);
                            }
                        }
                    }
                }
            }
            //Thêm người xử lý tiếp

            foreach (var item in ListLXLTmp)
            {
                // NhomXuLyTiep becomes "acc1;acc2;" and nk.NhomXuLy the matching titles. Both
                // start empty when nobody is checked.
                vb.NhomXuLyTiep = vb.NhomXuLyTiep + item.NodeID + ";";
                nk.NhomXuLy = nk.NhomXuLy + item.Title + ";";
            }

            ListLXL.AddRange(ListLXLTmp);
        }

        nkList.Add(nk);
        ykxlList.Add(ykxl);

        vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
        vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykxlList);
        vb.vbdLog = XuLy.Convert_NhatKy_ToXML(nkList);
        vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(ListLXL);

        string NoiDungThongBao = "";
        NoiDungThongBao = "Văn bản " + vb.SoGhiSo + " vừa được cập nhật";
        // Notifications go to the accounts in NhomXuLyTiep only when at least one of the SMS,
        // message or email boxes is ticked. The text contains the composed SoGhiSo.
        if (vb.NhomXuLyTiep != null)
        {
            if (rcbSMS.Checked || rcbEmail.Checked || cbIsMessage.Checked)
            {
                VOfficeProject.Old_App_Code.clsSMS_TNNB_Email sms_email = new VOfficeProject.Old_App_Code.clsSMS_TNNB_Email();
                sms_email.sendSMS_TNNB_Email(rcbSMS.Checked, cbIsMessage.Checked, rcbEmail.Checked, NoiDungThongBao, vb.NhomXuLyTiep, User.Identity.Name);
            }
        }

        // These conversions need numeric selected values; an empty steering or business-type
        // selection throws here, before anything is saved.
        vb.SteeringType = Convert.ToInt32(rcbSteeringType.SelectedValue);
        vb.BussinessDocType = Convert.ToInt32(rcbLoaiNghiepVu.SelectedValue);
        vb.Paper = Convert.ToInt32(rcbIsPager.Checked);
        vb.BussinessDocReason = txtDocReason.Text;
        List<To> lo = new List<To>();
        // Each chosen recipient is looked up again by its code and gets title, email, phone and
        // fax from the service. Codes the service does not return are left out of ToList.
        if (rlbDVN.Items.Count() > 0)
        {
            foreach (RadListBoxItem item in rlbDVN.Items)
            {
                To to = new To();
                to.OrganId = item.Value;
                var DVNVB = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(to.OrganId);
                if (DVNVB != null && DVNVB.Count() > 0)
                {
                    var DVNThemVB = DVNVB.FirstOrDefault();
                    if (DVNThemVB != null)
                    {
                        to.OrganizationInCharge = DVNThemVB.Title;
                        to.OrganName = DVNThemVB.Title;
                        to.OrganAdd = "";
                        to.Email = DVNThemVB.Email;
                        to.Telephone = DVNThemVB.Phone;
                        to.Fax = DVNThemVB.Fax;
                        lo.Add(to);
                    }
                }
            }
        }
        // ToList is written as JSON, "[]" when the list is empty. loadEdit and the recall and
        // replacement handlers read the same shape back as a list of To.
        vb.ToList = JsonConvert.SerializeObject(lo);

        // DocumentId is the OrganId setting, the date and SoGhiSo joined by commas. In a custom
        // .NET date format the "/" is the current culture's date separator, so the text depends on
        // that culture.
        vb.DocumentId = ConfigurationManager.AppSettings["OrganId"] + "," + (vb.NgayVanBan.Value.ToString("yyyy/MM/dd")) + "," + vb.SoGhiSo;

        // Both fields are cleared first, so only the case chosen below can fill one of them.
        vb.ResponseFor = null;
        vb.ReplacementInfoList = null;
        switch (vb.BussinessDocType)
        {
            case 0:
                break;
            // Recall: one ResponseFor entry per recipient organ of each selected document, with
            // that document's code and date. A selected document with three recipients yields
            // three entries.
            case 1:
                if (rlbThuHoi.Items.Count() > 0)
                {
                    List<ResponseFor> lstResponseFor = new List<ResponseFor>();
                    foreach (RadListBoxItem item in rlbThuHoi.Items)
                    {
                        var Xml = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                        if (Xml != null)
                        {
                            var docs = new JavaScriptSerializer().Deserialize<List<To>>(Xml.ToList);
                            foreach (var doc in docs)
                            {
                                ResponseFor re = new ResponseFor();
                                re.Code = Xml.Code;
                                re.DocumentId = item.Value;
                                re.OrganId = doc.OrganId;
                                re.PromulgationDate = Xml.PromulgationDate;
                                lstResponseFor.Add(re);
                            }
                        }
                    }
                    vb.ResponseFor = JsonConvert.SerializeObject(lstResponseFor);
                }
                break;
            // Type 2 looks up this record's own computed DocumentId. When the service knows it, a
            // single entry naming this organ is stored.
            case 2:
                //Find doc id
                var VBDiDetail = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(vb.DocumentId);
                if (VBDiDetail != null)
                {
                    List<ResponseFor> lstResponseFor = new List<ResponseFor>();
                    ResponseFor res = new ResponseFor();
                    res.Code = VBDiDetail.Code;
                    res.DocumentId = vb.DocumentId;
                    res.OrganId = ConfigurationManager.AppSettings["OrganId"];
                    res.PromulgationDate = VBDiDetail.PromulgationDate;
                    lstResponseFor.Add(res);
                    vb.ResponseFor = JsonConvert.SerializeObject(lstResponseFor);
                }
                break;
            // Replacement: one ReplacementInfo per selected document, holding its DocumentId and
            // the array of its recipients' organ Ids, taken in ToList order.
            case 3:
                if (rlbChoiceThayThe.Items.Count() > 0)
                {
                    ReplacementInfoList lsReplacementInfoList = new ReplacementInfoList();
                    foreach (RadListBoxItem item in rlbChoiceThayThe.Items)
                    {
                        var Xml = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                        if (Xml != null)
                        {
                            ReplacementInfo replacementInfo = new ReplacementInfo();
                            replacementInfo.DocumentId = Xml.DocumentId;
                            var to = new JavaScriptSerializer().Deserialize<List<To>>(Xml.ToList).ToList();
                            int k = 0;
                            string[] lstOrganId = new string[to.Count];
                            foreach (var item2 in to)
                            {
                                lstOrganId[k++] = item2.OrganId;
                            }
                            replacementInfo.OrganIdList = lstOrganId;

                            lsReplacementInfoList.ReplacementInfo.Add(replacementInfo);
                        }
                    }
                    vb.ReplacementInfoList = JsonConvert.SerializeObject(lsReplacementInfoList);
                }
                break;
            default:
                break;
        }

        // Saved as not released. Only the Sign-mode branch at the end sets isRelease to true.
        vb.isRelease = false;
        vb.DonViNhanHoSo = racNoiNhanKhac.Text.Replace("; ", ",");
        vb.TrangThaiHienThi = 1;
        db.SubmitChanges();


        // Reply links are rewritten only when the hidden list changed. All old links for this
        // record are deleted, then the new Ids are inserted, after the record itself is saved.
        if (hdTraLoiCongVanListOld.Value != hdTraLoiCongVanList.Value)
        {
            if (hdTraLoiCongVanListOld.Value != null && hdTraLoiCongVanListOld.Value.Length > 0)
            {
                //Delete link cũ
                db.ExecuteCommand("DELETE FROM VanBanDi_TraLoi_Link WHERE DiId = {0}", vb.Id);
            }
            if (hdTraLoiCongVanList.Value != null && hdTraLoiCongVanList.Value.Length > 0)
            {
                // "12;abc;12;15" inserts links to 12 and 15: blanks and non-numbers are dropped
                // and duplicates collapse. The {0} and {1} placeholders are passed as command
                // parameters.
                foreach (var item in hdTraLoiCongVanList.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                           .Select(s => { long v; return long.TryParse(s.Trim(), out v) ? (long?)v : null; })
                           .Where(v => v.HasValue)
                           .Select(v => v.Value)
                           .Distinct())
                {
                    db.ExecuteCommand("INSERT INTO VanBanDi_TraLoi_Link ([DenId],[DiId]) VALUES ({0},{1})", item, vb.Id);
                }
            }
        }

        // The first submit reloads this page in Sign mode with the record's Id. A submit already
        // in Sign mode closes the linked incoming documents, marks the record released and opens
        // the preview page. KetThucVB runs after the links are rewritten, so it sees the new ones.
        if (Request.QueryString["act"] == null || !Request.QueryString["act"].ToString().Equals("Sign"))
        {
            Response.Redirect("/VBDi/VBDaDaKy_PhatHanh.aspx?act=Sign&Id=" + vb.Id);
        }
        else
        {
            //Nếu là ký số thì chuyển sang trang preview
            KetThucVB(vb.Id, vb.SoGhiSo);
            vb.isRelease = true;
            db.SubmitChanges();
            Response.Redirect("/LienThong/LTBPhatHanhPreview.aspx?Id=" + vb.Id);
        }
    }
    /// <summary>
    /// Closes every incoming document linked as answered by this outgoing one. It uses the field
    /// context, so its saves are separate from hlSubmit_Click's local context. Any exception ends
    /// the loop quietly, and documents saved before it stay saved.
    /// </summary>
    protected void KetThucVB(long Id, string KyHieuVBTraLoi = "")
    {
        try
        {
            var TLCVLink = (from o in db.VanBanDi_TraLoi_Links
                            where o.DiId == Id
                            select o);
            foreach (var item in TLCVLink)
            {
                //Kết thúc văn bản trả lời
                var VBDenTralLoi = (from o in db.VanBanDen_nqts
                                    where o.Id == item.DenId
                                    select o).FirstOrDefault();
                // Documents already at status 3 are left untouched, so calling this twice adds no
                // second log entry.
                if (VBDenTralLoi.TrangThai != 3)
                {
                    VBDenTralLoi.TrangThai = 3;

                    // Only incoming documents with a DocId longer than 10 characters are reported
                    // to the remote service, with the current user's DanhBa details. That person
                    // must exist in DanhBas.
                    if (VBDenTralLoi.DocId != null
                            && VBDenTralLoi.DocId.Length > 10)
                    {
                        var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(User.Identity.Name));
                        wsCache.GetWebService().LT_CapNhatTrangThaiVBDen(VBDenTralLoi.DocId, "Đã hoàn thành", user.PhongBan, user.HoVaTen, user.SoDiDong, user.Email, "06", "Đã hoàn thành", user.HoVaTen);
                    }

                    // The closing log entry is numbered count + 1, while the processing-opinion
                    // entry below uses the existing count itself. Each incoming document is saved
                    // on its own.
                    clsNhatKy nk = new clsNhatKy();
                    List<clsNhatKy> nkList = XuLy.Convert_NhatKy_toList(VBDenTralLoi.vbdLog);

                    nk.STT = (nkList.Count() + 1).ToString();
                    nk.ID = Guid.NewGuid().ToString();
                    nk.User = db.Users.Where(o => o.Account == User.Identity.Name).FirstOrDefault().Name;
                    nk.UserName = User.Identity.Name;
                    nk.Time = DateTime.Now;
                    nk.Title = "Kết thúc";
                    nk.Body = "Kết thúc văn bản do phát hành văn bản đi trả lời: " + KyHieuVBTraLoi;
                    nkList.Add(nk);

                    VBDenTralLoi.vbdLog = XuLy.Convert_NhatKy_ToXML(nkList);

                    List<clsYKienXuLy> ykxlList = XuLy.Convert_YKienXuLy_toList(VBDenTralLoi.YKienXuLy);


                    clsYKienXuLy ykxl = new clsYKienXuLy();
                    ykxl.STT = (ykxlList.Count()).ToString();
                    ykxl.Id = Guid.NewGuid().ToString();
                    ykxl.User = nk.User;
                    ykxl.UserName = User.Identity.Name;
                    ykxl.Time = DateTime.Now;
                    ykxl.Title = "Kết thúc";
                    ykxl.Body = "Kết thúc văn bản do phát hành văn bản đi trả lời: " + KyHieuVBTraLoi;

                    ykxlList.Add(ykxl);

                    VBDenTralLoi.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykxlList);

                    db.SubmitChanges();
                }
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Stores the typed subject, type and signer in Session as a new unsaved entity, plus the
    /// opinion text, then moves to the document chooser page with do=phathanh and this record's id.
    /// </summary>
    protected void btnTimVB_Click(object sender, EventArgs e)
    {
        //Lưu session nhập văn bản khởi thảo để chọn tiếp
        VOfficeProject.VanBanDi_garlero LVB = new VOfficeProject.VanBanDi_garlero();
        LVB.TrichYeu = txtTrichYeu.Text;
        LVB.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
        LVB.KyNhan = rcbLD.Text;
        LVB.NguoiKy = rcbLD.SelectedValue;
        Session["KhoiThaoVB"] = LVB;

        Session["YKien"] = txtYKien.Text;
        Response.Redirect("TrinhLDPhong_ChonVB.aspx?do=phathanh&id=" + Request.QueryString["Id"]);
    }
    /// <summary>
    /// Checking the box ticks only the top-level department nodes. Unchecking clears every node,
    /// people included.
    /// </summary>
    protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
    {
        if (cbCheckAllLXL.Checked)
        {
            foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
            {
                // A node whose FullPath has no "/" is taken as a root node, so a department whose
                // title itself contains "/" is not ticked.
                if (!node.FullPath.Contains("/"))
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

    #region Update sơ văn bản
    /// <summary>
    /// Same number and part logic as bindSoVanBan, except that an existing counter row is
    /// incremented on the tracked entity and the new value shown. This handler itself does not call
    /// SubmitChanges on that path.
    /// </summary>
    protected void rcbLoaiVanBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        var lvb = (from o in db.DM_LoaiVanBans
                   where o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue)
                   select o).FirstOrDefault();
        var SoVanBanlvb = (from o in db.QuanLy_SoVanBans
                           where o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year
                           select o).FirstOrDefault();
        if (SoVanBanlvb == null)
        {
            txtSoVanBan.Text = "1";
            SoVanBanlvb = new VOfficeProject.QuanLy_SoVanBan();
            SoVanBanlvb.SoVanBan = 0;
            SoVanBanlvb.LoaiVanBan = lvb.TenLoaiVanBan;
            SoVanBanlvb.Module = "Văn bản đi";
            SoVanBanlvb.Year = DateTime.Now.Year;
            SoVanBanlvb.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
            db.QuanLy_SoVanBans.InsertOnSubmit(SoVanBanlvb);
            db.SubmitChanges();

        }
        else
        {
            // With a stored counter of 41 the box shows 42. A later SubmitChanges on the field
            // context in the same request would also save the 42.
            SoVanBanlvb.SoVanBan = SoVanBanlvb.SoVanBan + 1;
            txtSoVanBan.Text = SoVanBanlvb.SoVanBan.ToString();
        }
        var TenPB = (from o in db.DM_PhongBans
                     where o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text)
                     select o).FirstOrDefault();
        txtSoVanBan2.Text = "";
        txtSoVanBan4.Text = "";
        if (lvb.MaLoaiVanBan.Equals("CV"))
        {

            if (TenPB.MaPhongBan != "LĐCV")
            {
                //Nếu không phải Lãnh đạo CV, phòng soạn thảo là phòng nào, đem butt ngoặc tên phòng nào
                txtSoVanBan4.Text = TenPB.MaPhongBan;
            }
        }
        else
        {
            txtSoVanBan2.Text = lvb.MaLoaiVanBan;
        }
    }
    /// <summary>
    /// Recomputes the second and fourth number parts for the new department and rebuilds the signer
    /// list, because both depend on the selected department.
    /// </summary>
    protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        var LVB = (from o in db.DM_LoaiVanBans
                   where o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue)
                   select o).FirstOrDefault();
        var TenPB = (from o in db.DM_PhongBans
                     where o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text)
                     select o).FirstOrDefault();
        txtSoVanBan2.Text = "";
        txtSoVanBan4.Text = "";
        if (LVB.MaLoaiVanBan.Equals("CV"))
        {

            if (TenPB.MaPhongBan != "LĐCV")
            {
                //Nếu không phải Lãnh đạo CV, phòng soạn thảo là phòng nào, đem butt ngoặc tên phòng nào
                txtSoVanBan4.Text = TenPB.MaPhongBan;
            }
        }
        else
        {
            txtSoVanBan2.Text = LVB.MaLoaiVanBan;
        }
        bindRCbNguoiKy();
    }
    #endregion

    /// <summary>
    /// Signs the chosen PDF with the user's PIN through the remote signing service, writes the
    /// result next to the original with "_signed3" added, and repoints the attachment row to it.
    /// Any exception is shown in lblStatus.
    /// </summary>
    protected void btnKySo_Click(object sender, EventArgs e)
    {
        try
        {
            byte[] output;
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            // The record's SignStatus is set on the field context before validation, and is saved
            // only if the later SubmitChanges is reached.
            vb.SignStatus = 3;
            lblStatus.Text = "";
            // The "0" item means no file was chosen, and an empty PIN is refused before any file
            // or network work.
            if (rcbFilePdfList.SelectedValue.ToString().Equals("0"))
            {
                lblStatus.Text = "Chưa  chọn tập tin pdf cần ký";
                return;
            }

            if (txtPIN.Text.Length < 1)
            {
                lblStatus.Text = "Tài khoản hoặc mã PIN chưa đúng";
                return;
            }
            var fileUrl = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilePdfList.SelectedValue)));

            url = fileUrl.Path;
            var pageNum = Convert.ToInt32(txtPageNum.Text);
            // Position and page size come from the text boxes, divided by scale, rounded and made
            // non-negative. Non-numeric text throws and is reported through the catch.
            var sigXForSigner1 = (int)Math.Round((Convert.ToInt32(txtSigX.Text) / scale), 0);

            var sigYForSigner1 = (int)Math.Round((Convert.ToInt32(txtSigY.Text) / scale), 0);
            sigXForSigner1 = Math.Abs(sigXForSigner1);
            sigYForSigner1 = Math.Abs(sigYForSigner1);
            var pageSigHeight = (int)Math.Round((Convert.ToInt32(txtPageHeight.Text) / scale), 0);

            var pageSigWidth = (int)Math.Round((Convert.ToInt32(txtPageWidth.Text) / scale), 0);
            string username = User.Identity.Name;
            var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);
            // The stamp box is a fixed 140 by 140 units.
            int woff = 140;
            int hoff = 140;
            //Lấy file
            string urlvirtual = url;
            urlvirtual = urlvirtual.Replace("/", "\\");
            string filePath = System.Web.HttpContext.Current.Server.MapPath("~") + urlvirtual;
            // Replace acts on every ".pdf" in the full path, not only the extension, and the
            // original file is left in place.
            string outputfilePath = filePath.Replace(".pdf", "_signed3.pdf");

            #region Ky Du Hoa

            var image_name = ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
            image_name = image_name.Replace("/", "\\");
            string sigImage = System.Web.HttpContext.Current.Server.MapPath("~") + image_name;

            int patch_llx1 = sigXForSigner1;
            // The boxes measure Y from the top, while the box's lower-left corner is measured from
            // the bottom. With page height 842, Y 100 and box height 140, lly = 842 - 100 - 140 =
            // 602.
            int patch_lly1 = pageSigHeight - sigYForSigner1 - hoff; // lly is measured from bottom, in iText coordinates.

            // The box is kept on the page. With page width 595 and X 500, 500 + 140 > 595, so llx
            // becomes 455. lly is clamped to the range 0 to height - 140, and llx is raised to 0
            // when negative.
            if (patch_llx1 + woff > pageSigWidth)
            {
                patch_llx1 = pageSigWidth - woff;
            }
            if (patch_lly1 < 0)
            {
                patch_lly1 = 0;
            }
            if (patch_lly1 > pageSigHeight - hoff)
            {
                patch_lly1 = pageSigHeight - hoff;
            }
            if (patch_llx1 < 0)
            {
                patch_llx1 = 0;
            }

            var rec_w = woff;
            var rec_h = hoff;
            #endregion


            //4.5 Ký tập tin
            byte[] pdfbyte = System.IO.File.ReadAllBytes(filePath);
            // The extension check runs after the file is already read, and compares
            // case-sensitively with ".pdf".
            if (!System.IO.Path.GetExtension(filePath).Equals(".pdf"))
            {
                lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                return;
            }
            byte[] sigImagebyte = System.IO.File.ReadAllBytes(sigImage);
            // These ServicePointManager settings are process-wide statics and affect every
            // outgoing connection of the application. The callback added here accepts a server
            // certificate only when SslPolicyErrors is None.
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (_sender, certificate, chain, policyErrors) => { return policyErrors == SslPolicyErrors.None; };
            // A client certificate from App_Data, opened with the SignCertificatePassword setting,
            // is attached to the signing client, whose address comes from SignMobileURL.
            var cer = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
            var ws = new VOfficeProject.Old_App_Code.WSSignPDF.SignPDF()
            {
                Url = ConfigurationManager.AppSettings["SignMobileURL"],
                ClientCertificates = { cer }
            };

            // Sends the PDF bytes, the stamp image bytes, the PIN, the DongDauPhatHanh setting, 0,
            // the signer's HoVaTen, the page number, the box corner and size, and a fixed address.
            // The returned bytes are the signed file.
            output = ws.Sign(pdfbyte, sigImagebyte, txtPIN.Text, ConfigurationManager.AppSettings["DongDauPhatHanh"], 0, user.HoVaTen, pageNum, patch_llx1, patch_lly1, rec_w, rec_h, "http://tsa.ca.gov.vn");

            System.IO.File.WriteAllBytes(outputfilePath, output);


            //Lưu xong cập nhật vào tb VanBanDi_FileDinhKem
            fileUrl.Name = fileUrl.Name.Replace(".pdf", "_signed3.pdf");
            // Name and Path now point to the signed copy, so a second signing of the same row
            // produces a "_signed3_signed3" file.
            fileUrl.Path = fileUrl.Path.Replace(".pdf", "_signed3.pdf");

            db.SubmitChanges();

            lblStatus.Text = "Đã ký tập tin: " + fileUrl.Name;
            // Rebinding resets the signature X and Y to 0 and reselects the signed file by its new
            // name, so the viewer fields point at the signed copy.
            bindrcbFilesPDFLst();
            var item = rcbFilePdfList.Items.FindItemByText(fileUrl.Name);
            if (item != null)
            {
                item.Selected = true;
                url = fileUrl.Path;
                sigImageurl = "";
            }
            lblStatus.Visible = true;
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Visible = true;
        }
    }
    /// <summary>
    /// Same list as bindrcbFilesLst but for the signing tab's combo. The "0" item added at the end
    /// is what btnKySo_Click and rcbFilePdfList_SelectedIndexChanged check for.
    /// </summary>
    private void bindrcbFilesPDFLst()
    {
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var files = from o in db.VanBanDinqtfiles
                    where o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf")
                    select o;
        rcbFilePdfList.DataSource = files;
        rcbFilePdfList.DataValueField = "Id";
        rcbFilePdfList.DataTextField = "Name";
        rcbFilePdfList.DataBind();
        //Thêm giá trị không ký
        rcbFilePdfList.Items.Add(new RadComboBoxItem("Không ký", "0"));
        //Gán giá trị x,y = 0;
        txtSigX.Text = txtSigY.Text = "0";
    }
    /// <summary>
    /// The "0" item clears url. Any other value must match an attachment row, since files is
    /// dereferenced without a check.
    /// </summary>
    protected void rcbFilePdfList_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (rcbFilePdfList.SelectedValue.ToString().Equals("0"))
        {
            url = "";
            return;
        }
        var files = (from o in db.VanBanDinqtfiles
                     where o.Id.Equals(Convert.ToInt32(rcbFilePdfList.SelectedValue))
                     select o).FirstOrDefault();
        url = files.Path;
    }
    /// <summary>
    /// Builds a two-level tree of departments and their active people, binds it to rtvLuongXuLy and
    /// stores the same list in Session under this page instance's key for hlSubmit_Click.
    /// Department nodes use the department Id as NodeID, and person nodes use MaDanhBa.
    /// </summary>
    private void bindCanBoTreeList()
    {
        var listChucVu = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
        bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
        var listPhongBan = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu);
        List<clsCanBoXuLyTreeNode> lstNode = new List<clsCanBoXuLyTreeNode>();
        List<clsCanBoXuLyTreeNode> lstNode2 = new List<clsCanBoXuLyTreeNode>();
        // LienHe keeps the department's contact account, which hlSubmit_Click uses to turn a
        // checked department into that person.
        foreach (var item in listPhongBan)
        {
            clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
            node.NodeID = item.Id.ToString();
            node.NodeTitle = item.TenPhongBan;
            node.LienHe = item.TenNguoiLienHe;

            lstNode.Add(node);
        }
        var lstChucVu = db.DM_ChucVus;
        foreach (var nodePb in lstNode)
        {
            foreach (var item in listChucVu)
            {
                // A person belongs under a department when PhongBan contains "#" + department name
                // + ";". Someone listed in two departments gets two nodes with the same NodeID.
                if (item.PhongBan != null && item.PhongBan.Contains("#" + nodePb.NodeTitle + ";"))
                {
                    clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                    node.NodeID = item.MaDanhBa;
                    node.NodeTitle = item.HoVaTen;
                    if (item.ChucVu != null)
                    {
                        // The title gets " - " plus the MaChucVu of the first ChucVu entry, whose
                        // text before "#" must be a DM_ChucVus Id. "5#X;" appends the code of row
                        // 5.
                        var tmp = item.ChucVu.Split(';');
                        {
                            if (tmp[0].Count() > 0)
                            {
                                var arr = tmp[0].Split('#');
                                node.NodeTitle = node.NodeTitle + " - " + lstChucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arr[0])).MaChucVu;
                            }
                        }
                    }
                    node.ParentNode = nodePb.NodeID.ToString();
                    lstNode2.Add(node);
                }
            }
        }
        // Person nodes are added after all department nodes, so every parent precedes its children
        // in the bound list.
        foreach (var item in lstNode2)
        {
            lstNode.Add(item);
        }

        rtvLuongXuLy.DataSource = lstNode;
        rtvLuongXuLy.DataTextField = "NodeTitle";
        rtvLuongXuLy.DataValueField = "NodeID";
        rtvLuongXuLy.DataFieldID = "NodeID";
        rtvLuongXuLy.DataFieldParentID = "ParentNode";
        rtvLuongXuLy.DataBind();
        // This Session entry must exist when hlSubmit_Click runs; otherwise that handler redirects
        // away.
        Session["rtvLuongXuLy" + this.ViewState["_PageID"]] = lstNode;
    }
    /// <summary>
    /// Rebinds everything that depends on the IsDang choice, in dependency order: types and
    /// departments must be bound before the signer list and the proposed number read their
    /// selections.
    /// </summary>
    protected void rbIsDang_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindLoaiVanBan();
        bindCanBoTreeList();
        bindPhongSoanThao();
        bindRCbNguoiKy();
        bindSoVanBan();
    }
}
