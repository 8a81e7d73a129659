/*
 * Creates a new outgoing document record from a form. The first load fills the pickers and a
 * department and staff tree, and proposes the next document number from a yearly counter kept for
 * each document type. Postback handlers keep the number parts, the signer list and the recipient
 * lists in step as the user changes document type, drafting department, business type or the party
 * switch, and autocomplete handlers ask a web service for organisations and earlier documents.
 * Publishing and saving a draft both build a VanBanDi_garlero record, save the uploaded files
 * under a year/month folder, and append log and opinion entries serialized through XuLy. Both also
 * turn the checked tree nodes into a processing flow, using the node list cached in Session under
 * a key made from a random page id kept in ViewState. Publishing also fills EdXML102 recipient,
 * recall and replacement headers and reply links, then redirects to the signing page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.IO;
using VOfficeProject.wsCuc;
using VOfficeProject.Old_App_Code;
using System.Configuration;
using Newtonsoft.Json;
using EdXML102;

namespace VOfficeProject.VBDi
{
    public partial class VBDaPhatHanh_ThemMoi : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request, so every handler below that uses it depends
        /// on Page_Load having run first in the page lifecycle.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Static, so it is one value for the whole application; the instance fields below append
        /// it when each page object is built.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Physical upload root, built from the application root when the page object is
        /// constructed; Page_Load then appends the year and month folders, e.g.
        /// ...\Uploads\VanBanDinqtfile\&lt;year&gt;\&lt;month&gt;, with the month written without a
        /// leading zero.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// URL form of the upload folder; after Page_Load it ends with a slash, so a file name can
        /// be appended directly when an attachment path is stored.
        /// </summary>
        public string resultPath = "/Uploads/";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The fields are set again for each page instance, so these appends run exactly once
            // per request and never build on the previous request's value.
            resultPath += folderPath;

            // Makes sure the year folder exists and then the month folder, so a later SaveAs into
            // the month folder does not fail for a missing directory.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // Mirrors des as "/Uploads/VanBanDinqtfile/<year>/<month>/"; the upload loops map this
            // back to disk with Server.MapPath, so both paths must name the same folder.
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // Any value of the "dang" query key, even an empty one, selects the second (party)
                // option; the rest of the page reads this as either Items[1].Selected or
                // SelectedValue "1".
                if (Request.QueryString["dang"] != null)
                {
                    rbIsDang.Items[1].Selected = true;
                }
                else
                {
                    rbIsDang.Items[0].Selected = true;
                }

                // A random id for this page instance; it is stored in ViewState so postbacks can
                // find the tree node list cached in Session under "rtvLuongXuLy" plus this id.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Filling the controls and setting their defaults happens only on the first
                // request; after that the controls keep their state from ViewState.
                loadDetail();
                this.Page.Title = "Thêm mới văn bản";
                hlDraft.Visible = true;
            }
        }

        /// <summary>
        /// Order matters: document types must be bound before bindSoVanBan reads their selection,
        /// and drafting departments must be bound before bindRCbNguoiKy and bindSoVanBan read the
        /// selected department.
        /// </summary>
        private void loadDetail()
        {
            BindLoaiNghiepVu();
            // Right after binding, SelectedValue is the first business type's Ma, so the reason
            // box starts with that type's name.
            tblDMLoaiNghiepVu rsLoaiNV = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue));
            if (rsLoaiNV != null)
            {
                txtDocReason.Text = rsLoaiNV.TenLoaiNghiepVu;
            }
            bindLoaiVanBan();
            // In party mode, picks the document type whose text is "Đảng ủy" if the list has one;
            // otherwise the first bound type stays selected.
            if (rbIsDang.Items[1].Selected)
            {
                RadComboBoxItem itm = rcbLoaiVanBan.FindItemByText("Đảng ủy");
                if (itm != null)
                    itm.Selected = true;
            }

            // Security levels are listed by ThuTu, and the one whose text is "Thường" is selected
            // by default.
            rblMucMat.DataSource = db.DM_DoMats.OrderBy(o => o.ThuTu);
            rblMucMat.DataValueField = "Id";
            rblMucMat.DataTextField = "TenDoMat";
            rblMucMat.DataBind();
            rblMucMat.Items.FindByText("Thường").Selected = true;

            // Urgency levels are bound the same way, with "Thường" preselected.
            rblMucKhan.DataSource = db.DM_DoKhans.OrderBy(o => o.ThuTu);
            rblMucKhan.DataValueField = "Id";
            rblMucKhan.DataTextField = "TenDoKhan";
            rblMucKhan.DataBind();
            rblMucKhan.Items.FindByText("Thường").Selected = true;

            // The tree is independent of the combos; departments are bound before signers because
            // bindRCbNguoiKy builds its filter from the selected department.
            bindCanBoTreeList();
            bindPhongSoanThao();
            bindRCbNguoiKy();

            // The "company_name_shortcut" setting supplies the third number part; if the row is
            // missing, the box keeps whatever the markup gives it.
            ManualSetting soKiHieu = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("company_name_shortcut"));

            if (soKiHieu != null)
            {
                txtSoVanBan3.Text = soKiHieu.GiaTri;
            }
            // Runs last because it reads both the selected document type and the selected
            // department.
            bindSoVanBan();
        }

        /// <summary>
        /// Proposes the number parts for the selected type: txtSoVanBan is the sequence,
        /// txtSoVanBan2 the type code, txtSoVanBan3 the short name and txtSoVanBan4 the department
        /// code; the save handlers join them as "seq/[type-]short[-dept]".
        /// </summary>
        private void bindSoVanBan()
        {
            // The type row is found by the combo's Id; its name and code drive both the counter
            // lookup and the number parts below.
            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));

            // A counter row is keyed by the type's name rather than its Id, by module "Văn bản đi"
            // and by the current calendar year, so each type restarts its numbering every year.
            QuanLy_SoVanBan soVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == loaivanban.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Today.Year);
            // With no counter yet, the page shows 1 and creates a row holding 0 as the last number
            // used, so on the next read the proposal is again 0 + 1 = 1.
            if (soVanBan == null)
            {
                txtSoVanBan.Text = "1";

                soVanBan = new QuanLy_SoVanBan();
                soVanBan.SoVanBan = 0;
                soVanBan.LoaiVanBan = loaivanban.TenLoaiVanBan;
                soVanBan.Module = "Văn bản đi";
                soVanBan.Year = DateTime.Now.Year;
                // The new row's Id is the table's largest Id plus one, or 1 when the table is
                // empty; e.g. with a largest Id of 41 the new row gets 42.
                int tmpMaxId = 0;
                if (db.QuanLy_SoVanBans.Count() > 0)
                {
                    tmpMaxId = db.QuanLy_SoVanBans.Max(o => o.Id);
                }
                soVanBan.Id = tmpMaxId + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(soVanBan);
                // Saved at once, so merely opening the page for a new type and year creates its
                // counter row.
                db.SubmitChanges();
            }
            else
                txtSoVanBan.Text = (soVanBan.SoVanBan + 1).ToString();

            loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            // The department row is found by its display name, not by the combo's value.
            var phongban = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text));
            txtSoVanBan2.Text = "";
            txtSoVanBan4.Text = "";
            // For type code "CV" the type part is left empty and the department code becomes the
            // fourth part, except for department "LĐCV"; other types put their code in the second
            // part and add no department part. With sequence 12, short name XYZ and department PK
            // this gives "12/XYZ-PK" for CV and "12/AB-XYZ" for a type coded AB.
            if (loaivanban.MaLoaiVanBan.Equals("CV"))
            {
                if (phongban.MaPhongBan != "LĐCV")
                    txtSoVanBan4.Text = phongban.MaPhongBan;
            }
            else
            {
                txtSoVanBan2.Text = loaivanban.MaLoaiVanBan;
            }
        }
        /// <summary>
        /// This also resets the issue date to today, so every rebind, including a change of the
        /// party switch, discards a date the user picked.
        /// </summary>
        private void bindLoaiVanBan()
        {
            bool isDang = rbIsDang.Items[1].Selected;
            rdpNgayBanHanh.SelectedDate = DateTime.Now.Date;
            // Lists only outgoing document types; in party mode only types described as "Đảng" are
            // shown, otherwise all the others are shown, ordered by ThuTu.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi" && ((isDang == true && o.MoTaLoaiVanBan == "Đảng") || isDang == false && o.MoTaLoaiVanBan != "Đảng")).OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
        }
        private void bindPhongSoanThao()
        {
            // Reads the party flag by the value "1", while bindLoaiVanBan reads it by position;
            // the two agree only when the second option's value is "1".
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            // Only active departments; party mode keeps the ones flagged IsDang, and the other
            // mode keeps those whose flag is null or false.
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai.Value == true
                && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))
                ).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();
        }
        /// <summary>
        /// Builds a flat list with department nodes (ID = department Id, no parent) followed by
        /// staff nodes whose ParentNode is the department Id, binds it to the tree and caches it in
        /// Session for the save handlers.
        /// </summary>
        private void bindCanBoTreeList()
        {
            // This query runs again for each department in the nested loop below, so the contacts
            // are read once per department.
            var cb = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            var pb = db.DM_PhongBans.Where(o => o.TrangThai == true
                && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))
                ).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> lstNodePhongBan = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> lstNodeCanBo = new List<clsCanBoXuLyTreeNode>();

            foreach (var p in pb)
            {
                clsCanBoXuLyTreeNode n = new clsCanBoXuLyTreeNode();
                n.NodeID = p.Id.ToString();
                n.NodeTitle = p.TenPhongBan;
                // TenNguoiLienHe is kept as LienHe; when a department node is checked, the save
                // handlers send to the node whose NodeID equals this value, i.e. a staff MaDanhBa.
                n.LienHe = p.TenNguoiLienHe;
                lstNodePhongBan.Add(n);
            }

            var cvs = db.DM_ChucVus;
            foreach (var p in lstNodePhongBan)
            {
                foreach (var c in cb)
                {
                    // Membership is a substring test for "#<department name>;" in the contact's
                    // PhongBan string, so someone listed under two departments appears twice in
                    // the tree with the same NodeID.
                    if (c.PhongBan != null && c.PhongBan.Contains("#" + p.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode n = new clsCanBoXuLyTreeNode();
                        n.NodeID = c.MaDanhBa;
                        n.NodeTitle = c.HoVaTen;
                        if (c.ChucVu != null)
                        {
                            // Only the first ';'-separated entry of ChucVu is used: its text
                            // before '#' is read as a position Id, and that position's MaChucVu is
                            // appended, e.g. "5#...;7#...;" adds the code of position 5.
                            var chucvus = c.ChucVu.Split(';');
                            if (chucvus[0].Count() > 0)
                            {
                                string[] arrCV = chucvus[0].Split('#');
                                n.NodeTitle = n.NodeTitle + " - " + cvs.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                            }
                        }
                        n.ParentNode = p.NodeID.ToString();
                        lstNodeCanBo.Add(n);
                    }
                }
            }
            // Staff nodes go after all departments, so every parent id refers to a node that is
            // already in the list.
            foreach (var d in lstNodeCanBo)
            {
                lstNodePhongBan.Add(d);
            }

            rtvLuongXuLy.DataSource = lstNodePhongBan;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            // DataFieldID and DataFieldParentID build the tree; department nodes have no parent
            // and so become roots, which cbCheckAllLXL relies on.
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();

            // The save handlers map checked tree values back to these objects; hlSubmit sends the
            // user to a sorry page if this Session entry has gone.
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = lstNodePhongBan;
        }

        /// <summary>
        /// Fills the signer combo with contacts of the selected department or of the fixed
        /// leadership entry whose ChucVu contains one of the listed titles, sorted by PhongBan
        /// descending and then ThuTu.
        /// </summary>
        private void bindRCbNguoiKy()
        {
            // Builds the key "Id#Name;" in the same format the contacts' PhongBan strings use, so
            // Contains matches department membership.
            string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            string PhongBanx = "8#Lãnh đạo Cảng vụ;";
            // Title matching is by substring, so a ChucVu that holds any listed title anywhere in
            // its text qualifies, and a contact is included if it matches either department key.
            rcbLD.DataSource = db.DanhBas.Where(o => ((o.PhongBan.Contains(PhongBan)) || (o.PhongBan.Contains(PhongBanx))) && (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn") || o.ChucVu.Contains("Trưởng Trạm") || o.ChucVu.Contains("Phụ trách phòng") || o.ChucVu.Contains("Phụ trách kế toán") || o.ChucVu.Contains("Bí thư") || o.ChucVu.Contains("Phó Bí thư"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);

            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";

            rcbLD.DataBind();

            // A department's GhiChu longer than two characters is taken as a MaDanhBa and selected
            // as the default signer when it is in the list; otherwise the first item stays
            // selected.
            DM_PhongBan g = db.DM_PhongBans.FirstOrDefault(p => p.Id == Convert.ToInt32(rcbPhongSoanThao.SelectedValue));
            if (g != null && g.GhiChu != null && g.GhiChu.Length > 2)
            {
                var tk = rcbLD.FindItemByValue(g.GhiChu);
                if (tk != null)
                    tk.Selected = true;
            }
        }

        /// <summary>
        /// Page method for the free-text recipient autocomplete; since it is static it cannot use
        /// the page's db and opens its own context.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static AutoCompleteBoxData GetNoiNhanKhac(RadAutoCompleteContext context)
        {
            List<AutoCompleteBoxItemData> noiNhanKhacs = new List<AutoCompleteBoxItemData>();
            AutoCompleteBoxData result = new AutoCompleteBoxData();
            DataClassesDataContext _db = new DataClassesDataContext();
            noiNhanKhacs = new List<AutoCompleteBoxItemData>();
            // Returns at most ten organisations whose name contains the typed text, with the
            // organisation Id as the value.
            foreach (var d in _db.DM_CoQuanNhanVBs.Where(o => o.TenCoQuanDonVi.Contains(context.Text)).Take(10))
            {
                AutoCompleteBoxItemData item = new AutoCompleteBoxItemData();
                item.Text = d.TenCoQuanDonVi;
                item.Value = d.Id.ToString();
                noiNhanKhacs.Add(item);
            }
            result.Items = noiNhanKhacs.ToArray();
            return result;
        }

        /// <summary>
        /// Row type for the recipient combo: the organisation's identifier code and its title from
        /// the web service.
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
        /// Row type for the recall and replacement combos; the issue date is kept as text already
        /// formatted for display.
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
        /// Adds the chosen organisation to the recipient list only if its code is not already
        /// there, then clears the combo so the next one can be typed.
        /// </summary>
        protected void rcbChoiceDVN_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceDVN.SelectedValue != null)
            {
                if (rlbDVN.FindItemByValue(rcbChoiceDVN.SelectedValue) == null)
                {
                    RadListBoxItem item = new RadListBoxItem(rcbChoiceDVN.Text, rcbChoiceDVN.SelectedValue);
                    rlbDVN.Items.Add(item);
                }
                rcbChoiceDVN.SelectedValue = null;
                rcbChoiceDVN.Text = "";
                rcbChoiceDVN.Focus();
            }
        }
        /// <summary>
        /// With fewer than two characters an empty list is bound, which clears earlier suggestions;
        /// otherwise the web service supplies up to ten matches.
        /// </summary>
        protected void rcbChoiceDVN_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            var vbdis = new List<DVN>();
            if (e.Text.Length >= 2)
            {
                foreach (var i in wsCache.GetWebService().LT_getNoiNhanByText_Take10(e.Text))
                {
                    DVN vbd = new DVN();
                    vbd.MaDinhDanhDonVi = i.MaDinhDanhDonVi;
                    vbd.Title = i.Title;

                    vbdis.Add(vbd);
                }
            }
            rcbChoiceDVN.DataSource = vbdis;
            rcbChoiceDVN.DataBind();
        }
        protected void rcbChoiceDVN_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            // The item shows "code_title" but carries only the code, which the publish handler
            // later looks up again to fill the recipient headers.
            e.Item.Text = ((DVN)e.Item.DataItem).MaDinhDanhDonVi + "_" + ((DVN)e.Item.DataItem).Title;
            e.Item.Value = ((DVN)e.Item.DataItem).MaDinhDanhDonVi;
        }
        /// <summary>
        /// Same suggestion pattern as the recipient combo, but over earlier outgoing documents,
        /// with the date formatted as dd/MM/yyyy.
        /// </summary>
        protected void rcbChoiceVBThayThe_ItemsRequested(object sender, Telerik.Web.UI.RadComboBoxItemsRequestedEventArgs e)
        {
            var vbdis = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                foreach (var i in wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text))
                {
                    ChoiceVBDi vbd = new ChoiceVBDi();
                    vbd.Code = i.Code;
                    vbd.Subject = i.Subject;
                    vbd.DocumentId = i.DocumentId;
                    vbd.PromulgationDate = i.PromulgationDate.ToString("dd/MM/yyyy");

                    vbdis.Add(vbd);
                }
            }
            rcbChoiceVBThayThe.DataSource = vbdis;
            rcbChoiceVBThayThe.DataBind();
        }
        protected void rcbChoiceVBThayThe_ItemDataBound(object sender, Telerik.Web.UI.RadComboBoxItemEventArgs e)
        {
            // The value is the DocumentId, which the publish handler passes to the detail lookup
            // for each replaced document.
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }
        /// <summary>
        /// Adds the chosen document to the replacement list without a duplicate check, then copies
        /// that document's recipients into the recipient list.
        /// </summary>
        protected void rcbChoiceVBThayThe_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBThayThe.SelectedValue != null)
            {
                RadListBoxItem item = new RadListBoxItem(rcbChoiceVBThayThe.Text, rcbChoiceVBThayThe.SelectedValue);
                rlbChoiceThayThe.Items.Add(item);
                try
                {
                    // The DocumentId is passed to the text search, and the newest match by
                    // CreateDate is used.
                    var vb = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBThayThe.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                    if (vb != null)
                    {
                        // ToList holds a JSON array of EdXML102 To headers; organisations already
                        // in the recipient list are skipped.
                        foreach (var i in new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vb.ToList))
                        {
                            if (rlbDVN.FindItemByValue(i.OrganId) == null)
                            {
                                RadListBoxItem dvni = new RadListBoxItem(i.OrganId + "_" + i.OrganName, i.OrganId);
                                rlbDVN.Items.Add(dvni);
                            }
                        }
                    }
                    // These reset lines are inside the try, so if the lookup or deserialization
                    // throws, the exception is swallowed and the combo keeps the chosen item.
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
        /// Same as the replacement handler but for the recall list and without a try block, so a
        /// failing lookup ends the request with an error.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBTHuHoi.SelectedValue != null && rcbChoiceVBTHuHoi.SelectedValue != null)
            {
                RadListBoxItem item = new RadListBoxItem(rcbChoiceVBTHuHoi.Text, rcbChoiceVBTHuHoi.SelectedValue);
                rlbThuHoi.Items.Add(item);
                var vb = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBTHuHoi.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                if (vb != null)
                {
                    foreach (var i in new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vb.ToList))
                    {
                        if (rlbDVN.FindItemByValue(i.OrganId) == null)
                        {
                            RadListBoxItem dvni = new RadListBoxItem(i.OrganId + "_" + i.OrganName, i.OrganId);
                            rlbDVN.Items.Add(dvni);
                        }
                    }
                }
                rcbChoiceVBTHuHoi.SelectedValue = null;
                rcbChoiceVBTHuHoi.Text = "";
                rcbChoiceVBTHuHoi.Focus();
            }
        }
        /// <summary>
        /// Suggestions for documents to recall, built the same way as the replacement suggestions.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_ItemsRequested(object sender, Telerik.Web.UI.RadComboBoxItemsRequestedEventArgs e)
        {
            var vbdis = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                foreach (var i in wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text))
                {
                    ChoiceVBDi vbd = new ChoiceVBDi();
                    vbd.Code = i.Code;
                    vbd.Subject = i.Subject;
                    vbd.DocumentId = i.DocumentId;
                    vbd.PromulgationDate = i.PromulgationDate.ToString("dd/MM/yyyy");

                    vbdis.Add(vbd);
                }
            }
            rcbChoiceVBTHuHoi.DataSource = vbdis;
            rcbChoiceVBTHuHoi.DataBind();
        }
        protected void rcbChoiceVBTHuHoi_ItemDataBound(object sender, Telerik.Web.UI.RadComboBoxItemEventArgs e)
        {
            // The value is the DocumentId, used by the publish handler to build one ResponseFor
            // per recipient of each recalled document.
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }
        protected void rcbLoaiNghiepVu_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // All three lists are emptied so that choices made under another business type are not
            // carried into the new one.
            rlbChoiceThayThe.Items.Clear();
            rlbDVN.Items.Clear();
            rlbThuHoi.Items.Clear();
            string SteeringTypeSelected = rcbLoaiNghiepVu.SelectedValue;

            if (SteeringTypeSelected != null)
            {
                // "1" shows the recall panel, "3" shows the replacement panel, and any other value
                // hides both; the publish switch on BussinessDocType uses the same codes.
                switch (SteeringTypeSelected)
                {
                    case "1": //Thu hoi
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
                // The reason box is reset to the chosen type's name, overwriting any text the user
                // typed.
                tblDMLoaiNghiepVu rsLoaiNV = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(SteeringTypeSelected));
                if (rsLoaiNV != null)
                {
                    txtDocReason.Text = rsLoaiNV.TenLoaiNghiepVu;
                }
            }
        }
        /// <summary>
        /// Lists only active business types, ordered by Ma as text; it also switches the signer
        /// combo's filter to Contains.
        /// </summary>
        public void BindLoaiNghiepVu()
        {
            rcbLD.Filter = RadComboBoxFilter.Contains;
            var arrLstLoaiNghiepVu = from ent in db.tblDMLoaiNghiepVus
                                     where ent.idActive == true
                                     orderby ent.Ma
                                     select ent;
            rcbLoaiNghiepVu.DataSource = arrLstLoaiNghiepVu;
            rcbLoaiNghiepVu.DataValueField = "Ma";
            rcbLoaiNghiepVu.DataTextField = "TenLoaiNghiepVu";
            rcbLoaiNghiepVu.DataBind();
        }

        /// <summary>
        /// Deleting an attachment removes its file from disk first and then its row, which is
        /// committed at once.
        /// </summary>
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem item = e.Item as GridDataItem;

                string smagiaodich = item.GetDataKeyValue("Id").ToString();
                int Id = Convert.ToInt32(smagiaodich);
                VanBanDinqtfile attach = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Id);
                File.Delete(Server.MapPath(attach.Path));
                db.VanBanDinqtfiles.DeleteOnSubmit(attach);
                db.SubmitChanges();
            }
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Shows attachments whose VanBanFileId equals the "Id" query value.
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }
        /// <summary>
        /// Checks run in order: summary text, cached tree, at least one upload, and a reply
        /// reference when the reply box is ticked; each failure except the cache shows a message
        /// and stops.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập trích yếu";
                return;
            }
            // The one-argument Redirect ends the response, so nothing below runs once the tree
            // cache has gone.
            if (Session["rtvLuongXuLy" + ViewState["_PageID"]] == null)
            {
                Response.Redirect("/PopupSorry.aspx");
            }
            if (rauFiles.UploadedFiles.Count < 1)
            {
                lblStatus.Text = "Chưa có tập tin đính kèm!";
                return;
            }

            // Takes the reply text straight from the posted form under the control's UniqueID, so
            // a value set on the client is used rather than the control's own state.
            txtTraLoiCongVan.Text = Request.Form[txtTraLoiCongVan.UniqueID];
            if (chkIsTraLoiCongVan.Checked)
            {
                if (txtTraLoiCongVan.Text == null || txtTraLoiCongVan.Text.Length == 0)
                {
                    lblStatus.Text = "Bạn chưa nhập trả lời công văn nào!";
                    return;
                }
            }

            // A separate context from db; the record, its attachments and the counter update below
            // are all committed by the single SubmitChanges near the end.
            DataClassesDataContext _db = new DataClassesDataContext();
            VanBanDi_garlero vb = new VanBanDi_garlero();
            vb.TrangThai = 4;

            // The new Id is the largest Id in VanBanDi_nqts plus one, or 1 for an empty table;
            // e.g. a largest Id of 120 gives 121.
            if (_db.VanBanDi_nqts.Count() > 0) vb.Id = _db.VanBanDi_nqts.Max(o => o.Id) + 1;
            else vb.Id = 1;

            vb.NgayChuyen = DateTime.Now.Date;
            vb.TrangThaiHienThi = 1;
            vb.TrichYeu = txtTrichYeu.Text;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

            DM_LoaiVanBan loaivanban = _db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));

            vb.TraLoiCongVan = txtTraLoiCongVan.Text;

            string soghisotest = "";
            
                    // Joins the number parts; soghisotest keeps the text before the department
                    // part, e.g. "12/AB-XYZ", or "12/XYZ" for CV before "-PK" is added.
                    vb.SoGhiSo = txtSoVanBan.Text + "/";
                    if (txtSoVanBan2.Text != null && txtSoVanBan2.Text.Length > 0)
                        vb.SoGhiSo += txtSoVanBan2.Text + "-";
                    vb.SoGhiSo += txtSoVanBan3.Text;
                    soghisotest = vb.SoGhiSo;
                    if (txtSoVanBan4.Text != null && txtSoVanBan4.Text.Length > 0)
                        vb.SoGhiSo += "-" + txtSoVanBan4.Text;
            // Unless act=edit, any record whose SoGhiSo starts with that prefix and whose document
            // date falls in the chosen date's year blocks the save, so "12/XYZ" also matches an
            // existing "12/XYZ-PK".
            if (Request.QueryString["act"] == null || Request.QueryString["act"] != "edit")
            {
                var listVBCheck = _db.VanBanDi_nqts.Where(o => o.SoGhiSo.StartsWith(soghisotest) && o.NgayVanBan.Value.Year == rdpNgayBanHanh.SelectedDate.Value.Year);
                if (listVBCheck.Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
            }
            // If the sequence parses as a number, the counter for the selected type and the
            // current year is set to it, e.g. 18, so the next proposal is 19; text that does not
            // parse leaves the counter unchanged.
            int soVanBan = 0;
            bool result = int.TryParse(txtSoVanBan.Text, out soVanBan);
            vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
            if (result)
            {
                var soVanBanManager = _db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == rcbLoaiVanBan.SelectedItem.Text && o.Module == "Văn bản đi" && o.Year == DateTime.Today.Year);
                if (soVanBanManager != null)
                {
                    soVanBanManager.SoVanBan = Convert.ToInt32(txtSoVanBan.Text);
                }
            }
                vb.SoVanBanDi = txtSoVanBan.Text;
                // Year and month come from the clock at save time, not from the chosen document
                // date.
                vb.Nam = DateTime.Now.Year;
                vb.Thang = DateTime.Now.Month;
                vb.NgayVanBan = rdpNgayBanHanh.SelectedDate;
                // KyNhan keeps the signer's display name and NguoiKy the MaDanhBa.
                vb.KyNhan = rcbLD.SelectedItem.Text;
                vb.NguoiKy = rcbLD.SelectedValue;
                vb.DoMatId = Convert.ToInt32(rblMucMat.SelectedValue);
                vb.DoKhanId = Convert.ToInt32(rblMucKhan.SelectedValue);
                // Page and copy counts are optional; empty boxes leave the fields unset.
                if (txtSoTrang.Text != null && txtSoTrang.Text.Length > 0)
                    vb.SoTrang = Convert.ToInt32(txtSoTrang.Text);
                if (txtSoBan.Text != null && txtSoBan.Text.Length > 0)
                    vb.SoBan = Convert.ToInt32(txtSoBan.Text);
                vb.GhiChu = txtYKien.Text;
                vb.NguoiTao = User.Identity.Name;
                vb.NhomXuLyTiep = "";
                clsNhatKy tmpNhatKy = new clsNhatKy();
                // At first only the creator can view, stored as "account;".
                vb.DanhSachNguoiXem = vb.NhomXem = User.Identity.Name + ";";
                // NhomXuLyTiep is still empty here; both fields are set again once the flow
                // recipients are known.
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.NguoiKy = rcbLD.SelectedValue;
                vb.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
                vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
                vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);

                // The new log entry's STT is this list's count plus one.
                var listNhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);

                // Attachment Ids continue from the current largest Id, e.g. from 300 two uploads
                // get 301 and 302.
                long fileid = 0;

                if (_db.VanBanDinqtfiles.Count() > 0)
                {
                    fileid = _db.VanBanDinqtfiles.Max(o => o.Id);
                }

                // On a name clash, _1, _2 and so on are added before the extension until the name
                // is free, e.g. a.pdf becomes a_1.pdf and then a_2.pdf; each file is written to
                // disk before the database commit.
                foreach (UploadedFile tmpUpload in rauFiles.UploadedFiles)
                {
                    int Count = 0;
                    string folder = Server.MapPath("~" + resultPath);
                    string targetPath = System.IO.Path.Combine(folder, tmpUpload.GetNameWithoutExtension() + tmpUpload.GetExtension());
                    string fileName = tmpUpload.GetNameWithoutExtension() + tmpUpload.GetExtension();
                    while (File.Exists(targetPath))
                    {
                        Count = Count + 1;
                        targetPath = System.IO.Path.Combine(folder, tmpUpload.GetNameWithoutExtension() + "_" + Count.ToString() + tmpUpload.GetExtension());
                        fileName = tmpUpload.GetNameWithoutExtension() + "_" + Count.ToString() + tmpUpload.GetExtension();

                    }
                    tmpUpload.SaveAs(targetPath);
                    VanBanDinqtfile file = new VanBanDinqtfile();
                    file.Id = ++fileid;
                    file.Name = fileName;
                    file.VanBanFileId = vb.Id;
                    file.Path = resultPath + fileName;
                    _db.VanBanDinqtfiles.InsertOnSubmit(file);
                    // Builds a comma-terminated list of the saved names, e.g. "a.pdf,b_1.pdf,",
                    // which is also copied to the opinion entry.
                    tmpNhatKy.ATT = tmpNhatKy.ATT + fileName + ",";
                }
                tmpNhatKy.STT = (listNhatKy.Count() + 1).ToString();
                tmpNhatKy.ID = Guid.NewGuid().ToString();
                tmpNhatKy.User = _db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
                tmpNhatKy.UserName = User.Identity.Name;
                tmpNhatKy.Time = DateTime.Now;
                tmpNhatKy.Title = tmpNhatKy.Body = "Phát hành văn bản";
                tmpNhatKy.NhomXuLy = vb.NhomXuLyTiep;

                //Ý kiến xử lý
                var listYKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                // The opinion entry mirrors the log entry: same user, title, text and attachment
                // list.
                clsYKienXuLy yk = new clsYKienXuLy();
                yk.STT = (listYKienXuLy.Count() + 1).ToString();
                yk.Id = Guid.NewGuid().ToString();
                yk.User = tmpNhatKy.User;
                yk.UserName = User.Identity.Name;
                yk.Time = DateTime.Now;
                yk.Title = yk.Body = "Phát hành văn bản";
                yk.ATT = tmpNhatKy.ATT;
                listYKienXuLy.Add(yk);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKienXuLy);

                // This value is replaced near the end, after the log entry has been added to the
                // list.
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);

                //Luồng xử lý
                List<clsLuongXuLy> lstLuong = new List<clsLuongXuLy>();
                // The flow is a tree: the ";root;" node, the sender under it, and each chosen
                // recipient under the sender.
                clsLuongXuLy gh1 = new clsLuongXuLy();
                gh1.NodeID = ";root;";
                gh1.Title = "Luồng xử lý";

                lstLuong.Add(gh1);
                

                clsLuongXuLy canbo1 = new clsLuongXuLy();
                // The sender's node id is the account wrapped in semicolons.
                canbo1.NodeID = ";" + User.Identity.Name + ";";
                canbo1.ParentNode = ";root;";
                var userGui = _db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
                canbo1.Title = userGui.Name + "(Người gửi)";
                lstLuong.Add(canbo1);
                if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
                {
                    List<clsLuongXuLy> lstLuongTemp = new List<clsLuongXuLy>();
                    List<clsCanBoXuLyTreeNode> canbos = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + ViewState["_PageID"]];
                    // Each checked node is looked up in the cached list; a node with a contact (a
                    // department) is replaced by that contact's staff node and dropped if none is
                    // found, while staff nodes are used as they are.
                    foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
                    {
                        if (node.Value != null)
                        {
                            var canbo = canbos.FirstOrDefault(o => o.NodeID == node.Value);
                            if (canbo != null)
                            {
                                if (canbo.LienHe != null && canbo.LienHe != "")
                                {
                                    try
                                    {
                                        canbo = canbos.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                                    }
                                    catch (Exception)
                                    {
                                        continue; //ko thêm
                                    }
                                }
                                if (canbo != null && canbo.NodeID != null)
                                {
                                    clsLuongXuLy luong = new clsLuongXuLy();
                                    luong.NodeID = canbo.NodeID;
                                    luong.Title = canbo.NodeTitle;
                                    luong.ParentNode = canbo1.NodeID;
                                    // Every recipient gets the same role ";db;" with the label
                                    // ";Để biết;".
                                    luong.RoleID = ";db;";
                                    luong.Roles = ";Để biết;";  
                                    // Recipients are kept unique by NodeID, so checking a
                                    // department and its contact person gives a single entry.
                                    if (lstLuongTemp.Count(o => o.NodeID == luong.NodeID) < 1)
                                    {
                                        lstLuongTemp.Add(luong);
                                    }
                                }
                            }
                        }
                    }
                    foreach (var l in lstLuongTemp)
                    {
                        // Builds "id1;id2;" from the staff ids, while the log entry gathers their
                        // titles the same way.
                        vb.NhomXuLyTiep = vb.NhomXuLyTiep + l.NodeID + ";";
                        tmpNhatKy.NhomXuLy = tmpNhatKy.NhomXuLy + l.Title + ";";
                    }
                    lstLuong.AddRange(lstLuongTemp);
                }

                // The log entry is added only now so that its NhomXuLy includes the recipients.
                listNhatKy.Add(tmpNhatKy);
                vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKienXuLy);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);
                vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuong);
                vb.SteeringType = Convert.ToInt32(rcbSteeringType.SelectedValue);
                vb.BussinessDocType = Convert.ToInt32(rcbLoaiNghiepVu.SelectedValue);
                // The paper checkbox is stored as 1 or 0.
                vb.Paper = Convert.ToInt32(rcbIsPager.Checked);
                vb.BussinessDocReason = txtDocReason.Text;

                // Each recipient code is looked up through the web service and the first match
                // fills the To header; codes with no match are left out of ToList.
                List<EdXML102.Header.To> tos = new List<EdXML102.Header.To>();
                if (rlbDVN.Items.Count() > 0)
                {
                    foreach (RadListBoxItem rlbi in rlbDVN.Items)
                    {
                        EdXML102.Header.To to = new EdXML102.Header.To();
                        to.OrganId = rlbi.Value;
                        var agencys = wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(to.OrganId);
                        if (agencys != null && agencys.Count() > 0)
                        {
                            var agency = agencys.FirstOrDefault();
                            to.OrganizationInCharge = agency.Title;
                            to.OrganName = agency.Title;
                            to.OrganAdd = "";
                            to.Email = agency.Email;
                            to.Telephone = agency.Phone;
                            to.Fax = agency.Fax;
                            tos.Add(to);
                        }
                    }
                }
                vb.ToList = JsonConvert.SerializeObject(tos);

                vb.DocumentId = ConfigurationManager.AppSettings["OrganId"] + "," + vb.NgayVanBan.Value.ToString("yyyy/MM/dd") + "," + vb.SoGhiSo;
                vb.ResponseFor = null;
                vb.ReplacementInfoList = null;

                // 0 adds nothing; 1 adds one ResponseFor for each recipient of each recalled
                // document; 2 looks up a document by this new DocumentId and references it with
                // this organisation's id; 3 lists each replaced document with its recipients' ids.
                switch (vb.BussinessDocType)
                {
                    case 0: //không có
                        break;
                    case 1: //Thu hồi
                        if (rlbThuHoi.Items.Count() > 0)
                        {
                            List<EdXML102.Header.ResponseFor> lstResponse = new List<EdXML102.Header.ResponseFor>();
                            foreach (RadListBoxItem r in rlbThuHoi.Items)
                            {
                                var vbFR = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(r.Value);
                                if (vbFR != null)
                                {
                                    var tos1 = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vbFR.ToList);
                                    foreach (var to in tos1)
                                    {
                                        EdXML102.Header.ResponseFor item = new EdXML102.Header.ResponseFor();
                                        item.Code = vbFR.Code;
                                        item.DocumentId = r.Value;
                                        item.OrganId = to.OrganId;
                                        item.PromulgationDate = vbFR.PromulgationDate;

                                        lstResponse.Add(item);
                                    }
                                }
                            }
                            vb.ResponseFor = JsonConvert.SerializeObject(lstResponse);
                        }
                        break;
                    case 2:
                        {
                            // Only when the detail lookup returns something is ResponseFor set;
                            // otherwise it stays null.
                            var vbFR = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(vb.DocumentId);
                            if (vbFR != null)
                            {
                                List<EdXML102.Header.ResponseFor> lstResponse = new List<EdXML102.Header.ResponseFor>();
                                EdXML102.Header.ResponseFor item = new EdXML102.Header.ResponseFor();
                                item.Code = vbFR.Code;
                                item.DocumentId = vb.DocumentId;
                                item.OrganId = ConfigurationManager.AppSettings["OrganId"];
                                item.PromulgationDate = vbFR.PromulgationDate;

                                lstResponse.Add(item);
                                vb.ResponseFor = JsonConvert.SerializeObject(lstResponse);
                            }
                        }
                        break;
                    case 3:
                        if (rlbChoiceThayThe.Items.Count() > 0)
                        {
                            EdXML102.Header.ReplacementInfoList replacementInfoList = new EdXML102.Header.ReplacementInfoList();
                            foreach (RadListBoxItem r in rlbChoiceThayThe.Items)
                            {
                                var vbFR = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(r.Value);
                                if (vbFR != null)
                                {
                                    EdXML102.Header.ReplacementInfo replacementInfo = new EdXML102.Header.ReplacementInfo();
                                    replacementInfo.DocumentId = vbFR.DocumentId;

                                    var tosThayThe = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vbFR.ToList).ToList();
                                   
                                    // Copies each recipient's OrganId into an array sized to the
                                    // recipient count.
                                    int sz = 0;
                                    string[] arr = new string[tosThayThe.Count];
                                    foreach(var t in tosThayThe)
                                    {
                                        arr[sz++] = t.OrganId;
                                    }
                                    replacementInfo.OrganIdList = arr;
                                    replacementInfoList.ReplacementInfo.Add(replacementInfo);
                                }
                            }
                            vb.ReplacementInfoList = JsonConvert.SerializeObject(replacementInfoList);
                        }
                        break;
                }
                vb.isRelease = false;
                // Typed recipients are separated by "; " in the box and stored separated by
                // commas, e.g. "A; B" becomes "A,B".
                vb.DonViNhanHoSo = racNoiNhanKhac.Text.Replace("; ", ",");
                _db.VanBanDi_nqts.InsertOnSubmit(vb);
                // One commit for the record, the attachment rows and the counter change.
                _db.SubmitChanges();

                // Reply links are rewritten only when the hidden list differs from its earlier
                // value; the old links for this record are deleted first.
                if (hdTraLoiCongVanListOld.Value != hdTraLoiCongVanList.Value)
                {
                    if (hdTraLoiCongVanListOld.Value != null && hdTraLoiCongVanListOld.Value.Length > 0)
                    {
                        _db.ExecuteCommand("DELETE FROM VanBanDi_TraLoi_Link WHERE DiId = {0}", vb.Id);
                    }
                    if (hdTraLoiCongVanList.Value != null && hdTraLoiCongVanList.Value.Length > 0)
                    {
                        // Splits on ';', trims, drops anything that is not a number and removes
                        // repeats, e.g. "5; 7;x;5" gives 5 and 7; each insert runs at once as a
                        // parameterized command.
                        foreach (var id in hdTraLoiCongVanList.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                 .Select(s => { long v; return long.TryParse(s.Trim(), out v) ? (long?)v : null; })
                                 .Where(v => v.HasValue)
                                 .Select(v => v.Value)
                                 .Distinct())
                        {
                            _db.ExecuteCommand("INSERT INTO VanBanDi_TraLoi_Link ([DenId],[DiId]) VALUES ({0},{1})", id, vb.Id);
                        }
                    }
                }
                // Continues to the signing and publishing page for the new record.
                Response.Redirect("/VBDi/VBDaDaKy_PhatHanh.aspx?act=Sign&Id=" + vb.Id);
        }

        /// <summary>
        /// Keeps the partly filled form in Session and opens the document chooser, passing on the
        /// current "Id" query value.
        /// </summary>
        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            VanBanDi_garlero vb = new VanBanDi_garlero();
            vb.TrichYeu = txtTrichYeu.Text;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vb.KyNhan = rcbLD.Text;
            vb.NguoiKy = rcbLD.SelectedValue;
            Session["KhoiThaoVB"] = vb;
            Session["YKien"] = txtYKien.Text;
            Response.Redirect("TrinhLDPhong_ChonVB.aspx?do=themmoi&id=" + Request.QueryString["Id"]);
        }
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box ticks only top-level nodes, whose FullPath has no '/', i.e.
            // departments, which the save handlers map to their contact people; unticking clears
            // every node.
            if (cbCheckAllLXL.Checked)
            {
                foreach (RadTreeNode node in rtvLuongXuLy.GetAllNodes())
                {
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
        /// <summary>
        /// Repeats bindSoVanBan for the newly chosen type: it finds or creates the counter row,
        /// shows the stored last number plus one, e.g. 17 gives 18, and recomputes the type and
        /// department parts.
        /// </summary>
        protected void rcbLoaiVanBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bool isDang = rbIsDang.Items[1].Selected;
            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            var soVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == loaivanban.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Today.Year);
            if (soVanBan == null)
            {
                txtSoVanBan.Text = "1";

                soVanBan = new QuanLy_SoVanBan();
                soVanBan.SoVanBan = 0;
                soVanBan.LoaiVanBan = loaivanban.TenLoaiVanBan;
                soVanBan.Module = "Văn bản đi";
                soVanBan.Year = DateTime.Now.Year;
                // Unlike bindSoVanBan, the new Id is taken with Max alone, without first counting
                // the table's rows.
                soVanBan.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(soVanBan);
                db.SubmitChanges();
            }
            else
            {
                soVanBan.SoVanBan = soVanBan.SoVanBan + 1;
                txtSoVanBan.Text = soVanBan.SoVanBan.ToString();
            }
            var phongBan = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text));
            txtSoVanBan2.Text = "";
            txtSoVanBan4.Text = "";
            if (loaivanban.MaLoaiVanBan.Equals("CV"))
            {
                if (phongBan.MaPhongBan != "LĐCV")
                    txtSoVanBan4.Text = phongBan.MaPhongBan;
            }
            else
            {
                txtSoVanBan2.Text = loaivanban.MaLoaiVanBan;
            }
        }
        /// <summary>
        /// Saves a draft the same way as publishing, with a different status, no file or reply
        /// check and no EdXML headers, and ends by running the client function CloseAndRebind
        /// instead of redirecting.
        /// </summary>
        protected void hlDraft_Click(object sender, EventArgs e)
        {
            if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập trích yếu";
                return;
            }
            DataClassesDataContext _db = new DataClassesDataContext();
            VanBanDi_garlero vb = new VanBanDi_garlero();
            vb.TrangThai = 98;

            if (_db.VanBanDi_nqts.Count() > 0) vb.Id = _db.VanBanDi_nqts.Max(o => o.Id) + 1;
            else vb.Id = 1;


            vb.NgayChuyen = DateTime.Now.Date;
            vb.TrangThaiHienThi = 1;
            vb.TrichYeu = txtTrichYeu.Text;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);

            DM_LoaiVanBan loaivanban = _db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));

            // The party flag is part of the duplicate check below.
            bool isDang = rbIsDang.Items[1].Selected;

            string soghisotest = "";
            vb.SoGhiSo = txtSoVanBan.Text + "/";
            if (txtSoVanBan2.Text != null && txtSoVanBan2.Text.Length > 0)
                vb.SoGhiSo += txtSoVanBan2.Text + "-";
            vb.SoGhiSo += txtSoVanBan3.Text;
            soghisotest = vb.SoGhiSo;
            if (txtSoVanBan4.Text != null && txtSoVanBan4.Text.Length > 0)
                vb.SoGhiSo += "-" + txtSoVanBan4.Text;
            // The draft check differs from publishing: SoGhiSo only has to contain the prefix, the
            // party flag must match, and the year is compared with the stored Nam.
            if (Request.QueryString["act"] == null || Request.QueryString["act"] != "edit")
            {
                var listVBCheck = _db.VanBanDi_nqts.Where(o => o.SoGhiSo.Contains(soghisotest) && o.IsDang == isDang && o.Nam == rdpNgayBanHanh.SelectedDate.Value.Year);
                if (listVBCheck.Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
            }
            // As in publishing, a numeric sequence is written back to this year's counter for the
            // type and committed with the record.
            int soVanBan = 0;
            bool result = int.TryParse(txtSoVanBan.Text, out soVanBan);
            if (result)
            {
                var soVanBanManager = _db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == rcbLoaiVanBan.SelectedItem.Text && o.Module == "Văn bản đi" && o.Year == DateTime.Today.Year);
                if (soVanBanManager != null)
                {
                    soVanBanManager.SoVanBan = Convert.ToInt32(txtSoVanBan.Text);
                }
            }
            vb.SoVanBanDi = txtSoVanBan.Text;
            vb.NgayVanBan = rdpNgayBanHanh.SelectedDate;
            vb.KyNhan = rcbLD.SelectedItem.Text;
            vb.DoMatId = Convert.ToInt32(rblMucMat.SelectedValue);
            vb.DoKhanId = Convert.ToInt32(rblMucKhan.SelectedValue);
            if (txtSoTrang.Text != null && txtSoTrang.Text.Length > 0)
                vb.SoTrang = Convert.ToInt32(txtSoTrang.Text);
            if (txtSoBan.Text != null && txtSoBan.Text.Length > 0)
                vb.SoBan = Convert.ToInt32(txtSoBan.Text);
            vb.GhiChu = txtYKien.Text;
            // The incoming document chosen earlier, if any, becomes both the related-document and
            // the reply reference.
            if (Session["VBDenSelected"] != null)
                vb.VanBanLienQuan = vb.TraLoiCongVan = Session["VBDenSelected"].ToString();
            vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
            vb.NguoiTao = User.Identity.Name;
            vb.NhomXuLyTiep = "";
            clsNhatKy tmpNhatKy = new clsNhatKy();
            vb.DanhSachNguoiXem = vb.NhomXem = User.Identity.Name + ";";
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.NguoiKy = rcbLD.SelectedValue;
            vb.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);

            var listNhatKy = XuLy.Convert_NhatKy_toList(vb.vbdLog);

            // Attachment Ids and file names are assigned exactly as in publishing.
            long fileid = 0;

            if (_db.VanBanDinqtfiles.Count() > 0)
            {
                fileid = _db.VanBanDinqtfiles.Max(o => o.Id);
            }

            foreach (UploadedFile tmpUpload in rauFiles.UploadedFiles)
            {
                int Count = 0;
                string folder = Server.MapPath("~" + resultPath);
                string targetPath = System.IO.Path.Combine(folder, tmpUpload.GetNameWithoutExtension() + tmpUpload.GetExtension());
                string fileName = tmpUpload.GetNameWithoutExtension() + tmpUpload.GetExtension();
                while (File.Exists(targetPath))
                {
                    Count = Count + 1;
                    targetPath = System.IO.Path.Combine(folder, tmpUpload.GetNameWithoutExtension() + "_" + Count.ToString() + tmpUpload.GetExtension());
                    fileName = tmpUpload.GetNameWithoutExtension() + "_" + Count.ToString() + tmpUpload.GetExtension();

                }
                tmpUpload.SaveAs(targetPath);
                VanBanDinqtfile file = new VanBanDinqtfile();
                file.Id = ++fileid;
                file.Name = fileName;
                file.VanBanFileId = vb.Id;
                file.Path = resultPath + fileName;
                _db.VanBanDinqtfiles.InsertOnSubmit(file);
                tmpNhatKy.ATT = tmpNhatKy.ATT + fileName + ",";
            }
            tmpNhatKy.STT = (listNhatKy.Count() + 1).ToString();
            tmpNhatKy.ID = Guid.NewGuid().ToString();
            tmpNhatKy.User = _db.Users.FirstOrDefault(o => o.Account == User.Identity.Name).Name;
            tmpNhatKy.UserName = User.Identity.Name;
            tmpNhatKy.Time = DateTime.Now;
            // The log and opinion entries use the draft title instead of the publishing title.
            tmpNhatKy.Body = tmpNhatKy.Title = "Lưu nháp văn bản";
            tmpNhatKy.NhomXuLy = vb.NhomXuLyTiep;

            //Ý kiến xử lý
            var listYKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            clsYKienXuLy yk = new clsYKienXuLy();
            yk.STT = (listYKienXuLy.Count() + 1).ToString();
            yk.Id = Guid.NewGuid().ToString();
            yk.User = tmpNhatKy.User;
            yk.UserName = User.Identity.Name;
            yk.Time = DateTime.Now;
            yk.Body = yk.Title = "Lưu nháp văn bản";
            yk.ATT = tmpNhatKy.ATT;
            listYKienXuLy.Add(yk);
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKienXuLy);

            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);

            //Luồng xử lý
            List<clsLuongXuLy> lstLuong = new List<clsLuongXuLy>();
            clsLuongXuLy gh1 = new clsLuongXuLy();
            gh1.NodeID = ";root;";
            gh1.Title = "Luồng xử lý";

            lstLuong.Add(gh1);

            clsLuongXuLy canbo1 = new clsLuongXuLy();
            canbo1.NodeID = ";" + User.Identity.Name + ";";
            canbo1.ParentNode = ";root;";
            var userGui = _db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);
            canbo1.Title = userGui.Name + "(Người gửi)";
            lstLuong.Add(canbo1);
            // Without the cache the draft flow holds only the root and the sender.
            if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
            {
                List<clsLuongXuLy> lstLuongTemp = new List<clsLuongXuLy>();
                List<clsCanBoXuLyTreeNode> canbos = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + ViewState["_PageID"]];
                // Unlike publishing, there is no duplicate check, so a person reached both through
                // a department and directly is listed twice.
                foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
                {
                    var canbo = canbos.FirstOrDefault(o => o.NodeID == node.Value);
                    if (canbo != null)
                    {
                        if (canbo.LienHe != null && canbo.LienHe != "")
                        {
                            canbo = canbos.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                            // A department whose contact is not in the cached list is skipped.
                            if (canbo == null) continue;
                        }
                        clsLuongXuLy luong = new clsLuongXuLy();
                        luong.NodeID = canbo.NodeID;
                        luong.Title = canbo.NodeTitle;
                        luong.ParentNode = canbo1.NodeID;
                        luong.RoleID = ";db;";
                        luong.Roles = ";Để biết;";
                        lstLuongTemp.Add(luong);
                    }
                }
                foreach (var l in lstLuongTemp)
                {
                    vb.NhomXuLyTiep = vb.NhomXuLyTiep + l.NodeID + ";";
                    tmpNhatKy.NhomXuLy = tmpNhatKy.NhomXuLy + l.Title + ";";
                }
                lstLuong.AddRange(lstLuongTemp);
            }

            listNhatKy.Add(tmpNhatKy);
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(listYKienXuLy);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(listNhatKy);
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuong);
            _db.VanBanDi_nqts.InsertOnSubmit(vb);
            // One commit for the draft record, its attachment rows and the counter change.
            _db.SubmitChanges();
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

        /// <summary>
        /// A new department changes only the type and department number parts and the signer list;
        /// the sequence number stays as it is.
        /// </summary>
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            DM_LoaiVanBan loaivanban = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            var phongBan = db.DM_PhongBans.FirstOrDefault(o => o.TenPhongBan.Equals(rcbPhongSoanThao.SelectedItem.Text));
            txtSoVanBan2.Text = "";
            txtSoVanBan4.Text = "";
            if (loaivanban.MaLoaiVanBan.Equals("CV"))
            {
                if (phongBan.MaPhongBan != "LĐCV")
                    txtSoVanBan4.Text = phongBan.MaPhongBan;
            }
            else
            {
                txtSoVanBan2.Text = loaivanban.MaLoaiVanBan;
            }
            bindRCbNguoiKy();
        }
        /// <summary>
        /// Rebinds everything that depends on the party flag, in order: types, tree (which also
        /// replaces the Session cache), departments, signers (which need the department) and the
        /// number (which needs the type and department); binding the types also resets the issue
        /// date.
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
}
