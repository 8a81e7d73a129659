/*
 * A mobile page that loads one outgoing document record, chosen by the Id query value, into a
 * form. On that form the user sets its register number, number string, drafting unit, signer,
 * business type, recipients and processing flow, then saves it as released, and can also sign one
 * of its PDF files through a remote signing service. Page_Load prepares a year/month upload folder
 * and, on the first request only, fills every control through loadDetail and bindrcbFilesLst.
 * Search combos call the wsCache web service and collect choices in the list boxes rlbDVN,
 * rlbThuHoi and rlbChoiceThayThe, which hlSubmit_Click turns into JSON on the record. The staff
 * tree is cached in Session under a key carrying a random per-page id kept in ViewState, and
 * hlSubmit_Click reads that cache back on a later postback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code.Class;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Net.Mail;
using System.Net;
using EdXML102.Header;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using VOfficeProject.Old_App_Code;
using System.IO;
using System.Web.Services;
using VOfficeProject.wsCuc;
using EdXML102;
using VOfficeProject.Old_App_Code.WSSignPDF;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
namespace VOfficeProject.Mobile.VBDi
{
  
    public partial class VBDaKy_LaySo : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew in Page_Load on every request; all queries and SubmitChanges calls in the
        /// handlers share it, so edits made by one handler are saved by whichever SubmitChanges
        /// runs next in that same request.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Ratio between preview coordinates sent by the page and PDF coordinates; set to 0.6 in
        /// Page_Load, so every client value is divided by it (a client X of 60 becomes 100).
        /// </summary>
        double scale;
        /// <summary>
        /// Built when the page object is constructed, so it reads HttpContext.Current of the
        /// current request; Page_Load then appends the year and month folders to it.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        /// <summary>
        /// Virtual counterpart of des; after Page_Load it reads
        /// "/Uploads/VanBanDinqtfile/&lt;year&gt;/&lt;month&gt;/", with the month not zero-padded
        /// (month 5 gives "5").
        /// </summary>
        public string resultPath = "/Uploads/";
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Virtual path of the PDF being previewed, public so the markup can read it; it is empty
        /// when the "Không ký" entry (value "0") is chosen.
        /// </summary>
        public string url = "";
        /// <summary>
        /// Stamp image path from configuration; btnKySo_Click clears it after a signed file is
        /// reselected.
        /// </summary>
        public string sigImageurl = "";
        /// <summary>
        /// Defaults that Page_Load overwrites with the "signwidth"/"signheight" settings plus "px";
        /// a missing setting leaves just "px".
        /// </summary>
        public string signwidthx = "136px";
        public string signheightx = "136px";
        /// <summary>
        /// Configuration value that btnKySo_Click also passes straight to the signing call.
        /// </summary>
        public string DongDauPhatHanh = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page object is new on each request, so these appends start again from the
            // initializer values and do not pile up across postbacks.
            resultPath += folderPath;
            // Each level is created separately so the first upload of a new year or month finds
            // its folder.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des += (@"\" + DateTime.Now.Month.ToString());
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            resultPath += ("/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month + "/");
            db = new DataClassesDataContext();
            scale = 0.6;
            signwidthx = System.Configuration.ConfigurationManager.AppSettings["signwidth"] + "px";
            signheightx = System.Configuration.ConfigurationManager.AppSettings["signheight"] + "px";
            sigImageurl = System.Configuration.ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
            DongDauPhatHanh = System.Configuration.ConfigurationManager.AppSettings["DongDauPhatHanh"];
            // Controls are filled only on the first GET; postbacks keep their state, so rebinding
            // here would erase the user's choices.
            if (!Page.IsPostBack)
            {
                
                // Random id that keeps Session entries of this page instance apart from other open
                // copies of the page in the same session.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
                bindrcbFilesLst();
                // After binding, the combo reports either the first PDF's Id or "0" from the
                // "Không ký" item; with no matching row url stays empty.
                var first = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                if (first != null)
                    url = first.Path;
            }

        }
        /// <summary>
        /// Fills the form from the record: lookup lists first, then the record's values, then its
        /// stored JSON lists. The Id query value must be present, because
        /// Request.QueryString["Id"].ToString() throws when it is missing.
        /// </summary>
        void loadDetail()
        {
            // Bound first so the reason text below can default to the name of whatever business
            // type is selected after binding.
            BindLoaiNghiepVu();
            var loaiNghiepVu = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue));
            if (loaiNghiepVu != null)
                txtDocReason.Text = loaiNghiepVu.TenLoaiNghiepVu;

            rdpNgayBanHanh.SelectedDate = DateTime.Now.Date;
            // Only document types whose KieuLoaiVBValue equals this literal are offered, in ThuTu
            // order.
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            // Order matters: the tree and department lists filter on rbIsDang, and the signer list
            // filters on the selected department.
            bindCanBoTreeList();
            bindPhongSoanThao();
            bindRCbNguoiKy();

            // The "company_name_shortcut" setting gives a default third number part; a stored
            // SoGhiSo parsed below can overwrite it.
            var row = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("company_name_shortcut"));
            if (row != null)
            {
                txtSoVanBan3.Text = row.GiaTri;
            }

            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            var vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            // Disabled so the department and tree filters, which read rbIsDang, keep the value
            // loaded here.
            rbIsDang.Enabled = false;
            txtTrichYeu.Text = vb.TrichYeu;
            /////
            string vblq = vb.VanBanLienQuan;
            // Text before "vbden;" holds related incoming ids. For example "12; 15;vbden;" becomes
            // "12; 15;", then "12;15;" after the spaces go, and yields ids 12 and 15. That trimmed
            // text is saved to Session only if nothing is there yet, and hlSubmit_Click later
            // writes it back to the record.
            if (vblq != null)
            {
                if (vblq.Contains("vbden;"))
                {
                    vblq = vblq.Substring(0, vblq.IndexOf("vbden;"));
                    vblq = vblq.Replace(" ", "");
                    if (Session["VBDenSelected"] == null)
                        Session["VBDenSelected"] = vblq;

                }
                List<long> idList = new List<long>();
                // Without any ';' no id is parsed, so a lone "12" gives an empty id list and no
                // numbers are shown.
                if (vblq.Contains(";"))
                {
                    foreach (string id in vblq.Split(';'))
                    {
                        if (id.Length > 0)
                        {
                            try
                            {
                                // Empty pieces are skipped, and pieces that fail Convert.ToInt32
                                // are dropped by the empty catch.
                                idList.Add(Convert.ToInt32(id));
                            }
                            catch (Exception exp)
                            {

                            }


                        }
                    }
                }
                // Each matching incoming document adds its SoGhiSo plus ";" to whatever the text
                // box already holds.
                var lstVBDen = db.VanBanDen_nqts.Where(o => idList.Contains(o.Id));
                foreach (var vbden in lstVBDen)
                {
                    txtTraLoiCongVan.Text += vbden.SoGhiSo + ";";
                }
            }
            ////
            rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            // The number counter is one row per type name, module literal and current year.
            var sv = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
            
            // With no counter yet for this type and year, a row starting at 0 is inserted at once,
            // using the largest Id plus one, and "1" is proposed.
            if (sv == null)
            {
                txtSoVanBan.Text = "1";
                sv = new QuanLy_SoVanBan();
                sv.SoVanBan = 0;
                sv.LoaiVanBan = lvb.TenLoaiVanBan;
                sv.Module = "Văn bản đi";
                sv.Year = DateTime.Now.Year;
                sv.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(sv);
                db.SubmitChanges();
            }
            else
                txtSoVanBan.Text = (sv.SoVanBan + 1).ToString();

            if (vb.IsDang.HasValue)
                if (vb.IsDang.Value)
                    rbIsDang.SelectedValue = "1";
            //// tach so van ban
            if (vb.SoGhiSo != null)
            {
                if (vb.SoGhiSo.Length > 3 && vb.SoGhiSo.Contains("/"))
                {
                    string sophu = vb.SoGhiSo.Split('/')[1];
                    if (sophu.Length > 0 && sophu.Contains("-"))
                    {
                        string[] sophux = sophu.Split('-');
                        if (sophu.StartsWith(System.Configuration.ConfigurationManager.AppSettings["OrganCode"]))
                        {
                            txtSoVanBan3.Text = sophux[0];
                            if (sophux.Length >= 2)
                                txtSoVanBan4.Text = sophux[1];
                        }
                        else
                        {
                            txtSoVanBan2.Text = sophux[0];
                            txtSoVanBan3.Text = sophux[1];
                            if (sophux.Length >= 3)
                                txtSoVanBan4.Text = sophux[2];
                        }
                    }
                    else
                        txtSoVanBan3.Text = sophu;
                }
            }
            // These lists are bound once more here, and the selections below are made after this
            // last bind so that binding cannot drop them.
            bindCanBoTreeList();
            bindPhongSoanThao();
            bindRCbNguoiKy();
            // The department is matched by its stored display name, not by Id.
            RadComboBoxItem it = rcbPhongSoanThao.FindItemByText(vb.DonViSoanThao);
            if (it != null)
                it.Selected = true;
            // Signers are rebound for the department just chosen before the stored signer is
            // selected by name.
            bindRCbNguoiKy();
            if (rcbLD.FindItemByText(vb.KyNhan) != null)
                rcbLD.FindItemByText(vb.KyNhan).Selected = true;

            if (vb.NgayVanBan.HasValue)
                rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
            else
                rdpNgayBanHanh.SelectedDate = DateTime.Now;

            //// tach số văn bản
            if (vb.SoGhiSo != null)
            {
                if (vb.SoGhiSo.Length > 3 && vb.SoGhiSo.Contains("/"))
                {
                    string sophu = vb.SoGhiSo.Split('/')[1];
                    if (sophu.Length > 0 && sophu.Contains("-"))
                    {
                        string[] sophux = sophu.Split('-');
                        if (sophu.StartsWith(System.Configuration.ConfigurationManager.AppSettings["OrganCode"]))
                        {
                            txtSoVanBan3.Text = sophux[0];
                            if (sophux.Length >= 2)
                                txtSoVanBan4.Text = sophux[1];
                        }

                        else
                        {
                            txtSoVanBan2.Text = sophux[0];
                            txtSoVanBan3.Text = sophux[1];
                            if (sophux.Length >= 3)
                                txtSoVanBan4.Text = sophux[2];
                        }

                    }
                    else
                        txtSoVanBan3.Text = sophu;
                }
            }
            // A stored number takes priority over the counter's proposal made above.
            if (vb.SoVanBanDi != null && vb.SoVanBanDi!="" )
                txtSoVanBan.Text = vb.SoVanBanDi.ToString();
            // Ticks the stored processing flow in the staff tree.
            setCheck(rtvLuongXuLy, vb.LuongXuLy);
            if (vb.SteeringType != null)
            {
                var steering = rcbSteeringType.FindItemByValue(vb.SteeringType.ToString());
                if (steering != null)
                    steering.Selected = true;
            }

            // A released record selects the business type by this display text; otherwise the
            // stored type code and reason are restored, replacing the default reason set earlier.
            if (vb.isRelease != null && vb.isRelease.Value)
            {
                var st = rcbLoaiNghiepVu.FindItemByText("Cập nhật văn bản điện tử");
                if (st != null)
                    st.Selected = true;
            }
            else if (vb.BussinessDocType != null)
            {
                var docType = rcbLoaiNghiepVu.FindItemByValue(vb.BussinessDocType.ToString());
                if (docType != null)
                    docType.Selected = true;
                txtDocReason.Text = vb.BussinessDocReason;
            }
            if (vb.Paper != null)
            {
                rcbIsPager.Checked = Convert.ToBoolean(vb.Paper);
            }

            // Type 1 shows the recall panel and rebuilds its list from the ResponseFor JSON.
            // hlSubmit_Click writes one entry per recipient organ, so the same DocumentId can
            // repeat; the FindItemByValue check keeps one list item per document.
            if (vb.BussinessDocType != null)
            {
                if (vb.BussinessDocType.Value == 1)
                {
                    divThuHoi.Visible = true;
                    if (vb.ResponseFor != null)
                    {
                        foreach (ResponseFor item in new JavaScriptSerializer().Deserialize<List<ResponseFor>>(vb.ResponseFor))
                        {
                            if (rlbThuHoi.FindItemByValue(item.DocumentId) == null)
                            {
                                tblLienThongVBDi _LT_RenXK = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                                if (_LT_RenXK != null)
                                {
                                    // Same "Code_dd/MM/yyyy_Subject" text and DocumentId value as
                                    // the search combos produce; documents the service no longer
                                    // returns are silently left out.
                                    RadListBoxItem item2 = new RadListBoxItem(_LT_RenXK.Code + "_" + _LT_RenXK.PromulgationDate.ToString("dd/MM/yyyy") + "_" + _LT_RenXK.Subject, item.DocumentId);
                                    rlbThuHoi.Items.Add(item2);
                                }
                            }
                        }
                    }
                }
            }
            // Type 3 shows the replacement panel; each ReplacementInfo entry is one document, so
            // no duplicate check is made here.
            if (vb.BussinessDocType != null)
            {
                if (vb.BussinessDocType.Value == 3)
                {
                    divThayThe.Visible = true;
                    if (vb.ReplacementInfoList != null)
                    {
                        foreach (ReplacementInfo item in new JavaScriptSerializer().Deserialize<ReplacementInfoList>(vb.ReplacementInfoList).ReplacementInfo)
                        {
                            tblLienThongVBDi _LT_RenXK = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                            if (_LT_RenXK != null)
                            {
                                RadListBoxItem item2 = new RadListBoxItem(_LT_RenXK.Code + "_" + _LT_RenXK.PromulgationDate.ToString("dd/MM/yyyy") + "_" + _LT_RenXK.Subject, item.DocumentId);
                                rlbChoiceThayThe.Items.Add(item2);
                            }
                        }
                    }
                }
            }

            // Recipients are restored as "OrganId_OrganName" items keyed by OrganId, which
            // hlSubmit_Click reads back as organ codes.
            if (vb.ToList != null)
            {
                foreach (To item in new JavaScriptSerializer().Deserialize<List<To>>(vb.ToList))
                {
                    RadListBoxItem item2 = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                    rlbDVN.Items.Add(item2);

                }
            }
        }

        /// <summary>
        /// Lists only this record's files whose Name ends in ".pdf", adds a "Không ký" item with
        /// value "0" that the signing handlers treat as "no file", and resets the signature
        /// position boxes to 0.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var cfg_core = from c in db.VanBanDinqtfiles where c.VanBanFileId.Equals(Id) && c.Name.EndsWith(".pdf") select c;
            rcbFilesLst.DataSource = cfg_core;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));

            txtSigX.Text = "0";
            txtSigY.Text = "0";
        }

        /// <summary>
        /// Ticks every tree node whose Value equals a NodeID in the stored flow. If that id, with
        /// its ';' removed, is a staff member whose first department (the text before '#' in
        /// PhongBan) names them as contact, the parent department node is ticked too. Ids that are
        /// not staff, such as a department or "PB_Leader", are ticked alone.
        /// </summary>
        private void setCheck(RadTreeView rv, string lxl)
        {
            if (lxl != null)
            {
                List<clsLuongXuLy> lstLXLSon = XuLy.Convert_LuongXuLy_toList_VBD(lxl);
                foreach (var item in rv.GetAllNodes())
                {
                    var node = lstLXLSon.FirstOrDefault(o => o.NodeID == item.Value);
                    if (node != null)
                    {
                        var userx = node.NodeID.Replace(";", "");
                        var CB = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(userx));
                        if (CB != null)
                        {
                            var arr = CB.PhongBan.Split('#');
                            string Idphong = arr[0];
                            var phong = db.DM_PhongBans.FirstOrDefault(o => o.Id.Equals(Idphong) && o.TenNguoiLienHe.Equals(userx));
                            if (phong != null)
                                item.ParentNode.Checked = true;
                            item.Checked = true;
                        }
                        else
                            item.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// The signer list depends on the department, so it is rebound on every department change.
        /// </summary>
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRCbNguoiKy();
        }
        /// <summary>
        /// Proposes the next number for the newly chosen type. In the existing-counter branch the
        /// loaded row's SoVanBan is raised in memory only, because this handler calls SubmitChanges
        /// solely when it inserts a new counter.
        /// </summary>
        protected void rcbLoaiVanBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));

            var sv = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
            if (sv == null)
            {
                txtSoVanBan.Text = "1";
                sv = new QuanLy_SoVanBan();
                sv.SoVanBan = 0;
                sv.LoaiVanBan = lvb.TenLoaiVanBan;
                sv.Module = "Văn bản đi";
                sv.Year = DateTime.Now.Year;
                sv.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(sv);
                db.SubmitChanges();
            }
            else
                txtSoVanBan.Text = (++sv.SoVanBan).ToString();
        }

        /// <summary>
        /// Signers are staff whose PhongBan contains the selected department's "Id#Name;" text or
        /// the fixed leadership entry, and whose ChucVu contains any listed title. These are
        /// substring tests, so "Trưởng phòng" also matches "Phó Trưởng phòng". The list is ordered
        /// by PhongBan descending, then ThuTu, and items carry MaDanhBa as value and HoVaTen as
        /// text.
        /// </summary>
        void bindRCbNguoiKy()
        {
            string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            string PhongBanx = "8#Lãnh đạo Cảng vụ;";
            rcbLD.DataSource = db.DanhBas.Where(o => (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)) &&
             (o.ChucVu.Contains("Phó Trưởng phòng") || o.ChucVu.Contains("Trưởng phòng") || o.ChucVu.Contains("Giám đốc") || o.ChucVu.Contains("Phó Giám đốc") || o.ChucVu.Contains("Trưởng Đại diện") || o.ChucVu.Contains("Phó trưởng đại diện") || o.ChucVu.Contains("Bí thư Đoàn") || o.ChucVu.Contains("Trưởng Trạm") || o.ChucVu.Contains("Phụ trách phòng") || o.ChucVu.Contains("Phụ trách kế toán") || o.ChucVu.Contains("Bí thư") || o.ChucVu.Contains("Phó Bí thư"))).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);
            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";
            rcbLD.DataBind();
        }
        /// <summary>
        /// Shows active departments: those flagged IsDang when rbIsDang is "1", otherwise those
        /// with IsDang null or false.
        /// </summary>
        void bindPhongSoanThao()
        {
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai.Value == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();
        }
        /// <summary>
        /// Goes back to the page stored in the "pagex" cookie only when it is a site-relative path:
        /// it must start with one '/', and a "//host" form is refused. Any other value falls back
        /// to the list page. Redirect with false plus CompleteRequest ends the request without the
        /// thread abort that Redirect(url) causes.
        /// </summary>
        private void RedirectPrePage()
        {
            var cookie = Request.Cookies["pagex"];
            if (cookie != null && !string.IsNullOrWhiteSpace(cookie.Value))
            {
                var target = cookie.Value;
                if (target.StartsWith("/") && !target.StartsWith("//"))
                {
                    Response.Redirect(target, false);
                    Context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }
            Response.Redirect("/Mobile/VBDi/VBDaKy.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }
        /// <summary>
        /// Writes the form onto the record and marks it released (TrangThai 4). Unless act=edit, it
        /// refuses a duplicate number. It rebuilds the journal, opinions, flow, recipients and the
        /// recall or replacement JSON, then saves everything with one SubmitChanges.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            if (txtTrichYeu.Text == null || txtTrichYeu.Text.Length <= 0)
            {
                lblStatus.Text = "Chưa nhập trích yếu";
                return;
            }
            // The processing lists are cleared so the new flow below defines them again.
            vb.DanhSachNguoiXem = null;
            vb.DanhSachNguoiChuaXuLy = vb.DanhSachNguoiDangXuLy = vb.DanhSachNguoiDaXuLy = vb.DanhSachNguoiKhongXuLy = null;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vb.TrangThai = 4;
            string soghisotest = "";

            // Example: parts "42", "P", "Q", "R" give "42/P-Q-R"; the duplicate test uses
            // "42/P-Q", the value before the optional fourth part, with the same type and
            // NgayVanBan year and a different Id.
            if (txtSoVanBan2.Text.Length > 0)
                vb.SoGhiSo = txtSoVanBan.Text + "/" + txtSoVanBan2.Text + "-" + txtSoVanBan3.Text;
            else
                vb.SoGhiSo = txtSoVanBan.Text + "/" + txtSoVanBan3.Text;
            soghisotest = vb.SoGhiSo;
            if (txtSoVanBan4.Text != null && txtSoVanBan4.Text.Length > 0)
                vb.SoGhiSo += "-" + txtSoVanBan4.Text;
            if (Request.QueryString["act"] == null || Request.QueryString["act"] != "edit")
            {
                if (db.VanBanDi_nqts.Where(o => o.SoGhiSo.Equals(soghisotest) && o.LoaiVanBanId == vb.LoaiVanBanId && o.NgayVanBan.Value.Year == rdpNgayBanHanh.SelectedDate.Value.Year && o.Id != Id).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
            }

            vb.TrichYeu = txtTrichYeu.Text;
            vb.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
            Int32 sothu = 0;
            bool res = Int32.TryParse(txtSoVanBan.Text, out sothu);
            if (vb.SoVanBanDi == null)
                vb.SoVanBanDi = "";
            // When the typed number parses and exceeds the counter for this type name and year,
            // the counter is raised: a counter of 41 and a typed 45 store 45, while a typed 30
            // leaves 41. The change is saved by the final SubmitChanges.
            if (res && !vb.SoVanBanDi.Equals(sothu))
            {
                //có thay đổi số
                var sv = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == rcbLoaiVanBan.SelectedItem.Text && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
                if (sv != null)
                {
                    if (sothu > sv.SoVanBan)
                        sv.SoVanBan = Convert.ToInt32(txtSoVanBan.Text);
                }

            }
            vb.SoVanBanDi = txtSoVanBan.Text;
            vb.NgayVanBan = rdpNgayBanHanh.SelectedDate;
            vb.KyNhan = rcbLD.Text;
            vb.NguoiKy = rcbLD.SelectedValue;

            // Related incoming documents picked on this page, or kept by loadDetail, overwrite
            // both link fields; without a Session value both keep their stored text.
            if (Session["VBDenSelected"] != null)
                vb.TraLoiCongVan = vb.VanBanLienQuan = Session["VBDenSelected"].ToString();
            vb.IsDang = rbIsDang.SelectedValue == "1" ? true : false;
            vb.NhomXuLyTiep = "";

            clsNhatKy nhatky = new clsNhatKy();
            vb.NhomXem = this.User.Identity.Name + ";";

            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            // Nam and Thang come from the issue date, so a date must be chosen before saving.
            vb.Nam = vb.NgayVanBan.Value.Year;
            vb.Thang = vb.NgayVanBan.Value.Month;

            // Entry numbers continue the stored list: three existing journal entries make this one
            // "4".
            List<clsNhatKy> lstNhatky = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            nhatky.STT = (lstNhatky.Count() + 1).ToString();
            nhatky.ID = Guid.NewGuid().ToString();
            nhatky.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            nhatky.UserName = this.User.Identity.Name;
            nhatky.Time = DateTime.Now;
            nhatky.Title = nhatky.Body = "Phát hành văn bản";

            List<clsYKienXuLy> lstYKienXuLy = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            clsYKienXuLy YKien = new clsYKienXuLy();
            YKien.STT = (lstYKienXuLy.Count() + 1).ToString();
            YKien.Id = Guid.NewGuid().ToString();
            YKien.User = nhatky.User;
            YKien.UserName = this.User.Identity.Name;
            YKien.Time = DateTime.Now;
            YKien.Title = YKien.Body = "Phát hành văn bản";
            YKien.ATT = nhatky.ATT;
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;

            // These two fields are written again after the new entries are added; the later values
            // are the ones saved.
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatky);

            // The flow is a tree: ";root;", the current user as sender beneath it, and each chosen
            // person beneath the sender with role ";db;".
            List<clsLuongXuLy> nhom = new List<clsLuongXuLy>();
            clsLuongXuLy nhom_Root = new clsLuongXuLy();
            nhom_Root.NodeID = ";root;";
            nhom_Root.Title = "Luồng xử lý";

            clsLuongXuLy nhom_Nguoigui = new clsLuongXuLy();
            nhom_Nguoigui.NodeID = ";" + this.User.Identity.Name + ";";
            nhom_Nguoigui.ParentNode = ";root;";
            var userS = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
            nhom_Nguoigui.Title = userS.Name + "(Người gửi)";

            nhom.Add(nhom_Root);
            nhom.Add(nhom_Nguoigui);

            // Uses the node list cached by bindCanBoTreeList. A checked department that has a
            // contact person (LienHe) is replaced by that person's entry, and a contact not found
            // in the cache is skipped. Nodes without LienHe, such as staff or "PB_Leader", are
            // added as they are, and a NodeID already added is not added twice.
            if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
            {
                List<clsLuongXuLy> lstLXL_bt = new List<clsLuongXuLy>();
                List<clsCanBoXuLyTreeNode> lstCBs = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + ViewState["_PageID"]];
                foreach (var node in rtvLuongXuLy.CheckedNodes)
                {
                    if (node.Value != null)
                    {
                        var canbo = lstCBs.FirstOrDefault(o => o.NodeID == node.Value);
                        if (canbo != null)
                        {
                            if (canbo.LienHe !=null && canbo.LienHe != "")
                            {
                                try
                                {
                                    canbo = lstCBs.FirstOrDefault(o => o.NodeID == canbo.LienHe);
                                }
                                catch (Exception exp)
                                {
                                    continue;
                                }
                            }
                            if (canbo!=null)
                            {
                                if (canbo.NodeID != null)
                                {
                                    clsLuongXuLy luong = new clsLuongXuLy();
                                    luong.NodeID = (canbo.NodeID);
                                    luong.Title = canbo.NodeTitle;
                                    luong.ParentNode = nhom_Nguoigui.NodeID;
                                    luong.RoleID = ";db;";
                                    luong.Roles = ";Để biết;";
                                    if (lstLXL_bt.Where(o => o.NodeID == luong.NodeID).Count() < 1)
                                    {
                                        lstLXL_bt.Add(luong);
                                    }
                                }
                            }
                        }
                    }
                }
                // Staff NodeIDs are plain codes, so two people "u1" and "u2" give NhomXuLyTiep
                // "u1;u2;"; the same pass appends their titles to the journal entry already added
                // above.
                foreach (clsLuongXuLy item in lstLXL_bt)
                {
                    vb.NhomXuLyTiep += item.NodeID + ";";
                    nhatky.NhomXuLy += item.Title + ";";
                }
                nhom.AddRange(lstLXL_bt);
            }
            lstNhatky.Add(nhatky);
            lstYKienXuLy.Add(YKien);
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKienXuLy);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(lstNhatky);
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(nhom);
            vb.SteeringType = Convert.ToInt32(rcbSteeringType.SelectedValue);
            vb.BussinessDocType = Convert.ToInt32(rcbLoaiNghiepVu.SelectedValue);
            // Stored as 1 when the paper box is ticked and 0 otherwise.
            vb.Paper = Convert.ToInt32(rcbIsPager.Checked);
            vb.BussinessDocReason = txtDocReason.Text;

            // Each recipient code is looked up through the service, and only codes that return at
            // least one agency are kept, using the first agency's title, email, phone and fax.
            List<To> lstTo = new List<To>();
            if (rlbDVN.Items.Count() > 0)
            {
                foreach (RadListBoxItem item in rlbDVN.Items)
                {
                    To to = new To();
                    to.OrganId = item.Value;
                    var _agency = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(to.OrganId);
                    if (_agency != null)
                    {
                        if (_agency != null && _agency.Count() > 0)
                        {
                            wsCuc.tblAgency dvn = _agency.FirstOrDefault();
                            to.OrganizationInCharge = dvn.Title;
                            to.OrganName = dvn.Title;
                            to.OrganAdd = "";
                            to.Email = dvn.Email;
                            to.Telephone = dvn.Phone;
                            to.Fax = dvn.Fax;
                            lstTo.Add(to);
                        }
                    }
                }
            }
            vb.ToList = JsonConvert.SerializeObject(lstTo);
            // The id joins the OrganId setting, the issue date and the full number with commas. In
            // the custom format "yyyy/MM/dd" each '/' is the current culture's date separator.
            vb.DocumentId = (VOfficeProject.Old_App_Code.Class.XuLy.GetConfigurationEV("OrganId") + "," + vb.NgayVanBan.Value.ToString("yyyy/MM/dd") + "," + vb.SoGhiSo);
            // Both are cleared first, so only types 1 to 3 below leave values.
            vb.ResponseFor = null;
            vb.ReplacementInfoList = null;

            if (vb.BussinessDocType != null)
            {
                switch (vb.BussinessDocType.Value)
                {

                    // One ResponseFor per recipient organ of each recalled document, so a document
                    // sent to three organs adds three entries with the same DocumentId.
                    case 1://thu hồi

                        if (rlbThuHoi.Items.Count() > 0)
                        {
                            List<ResponseFor> lstRem = new List<ResponseFor>();
                            foreach (RadListBoxItem item in rlbThuHoi.Items)
                            {
                                tblLienThongVBDi docx = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                                if (docx != null)
                                {
                                    //JSON
                                    foreach (To itemTo in new JavaScriptSerializer().Deserialize<List<To>>(docx.ToList))
                                    {
                                        ResponseFor re = new ResponseFor();
                                        re.Code = docx.Code;
                                        re.DocumentId = item.Value;
                                        re.OrganId = itemTo.OrganId;
                                        re.PromulgationDate = docx.PromulgationDate;
                                        lstRem.Add(re);
                                    }
                                }
                            }
                            vb.ResponseFor = JsonConvert.SerializeObject(lstRem);
                        }

                        break;
                    // Looks up this record's own new DocumentId; if the service has no such
                    // document nothing is stored, otherwise a single entry carries the "OrganId"
                    // service setting.
                    case 2://thu hồi uỷ quyền
                        tblLienThongVBDi docx22 = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(vb.DocumentId);
                        if (docx22 == null)
                            break;
                        List<ResponseFor> lstRem22 = new List<ResponseFor>();
                        ResponseFor ress = new ResponseFor();
                        ress.Code = docx22.Code;
                        ress.DocumentId = vb.DocumentId;
                        ress.OrganId = wsCache.GetServiceApp("OrganId");
                        ress.PromulgationDate = docx22.PromulgationDate;
                        lstRem22.Add(ress);
                        //JSON
                        vb.ResponseFor = JsonConvert.SerializeObject(lstRem22);
                        break;
                    // Each replaced document becomes one ReplacementInfo whose OrganIdList holds
                    // its recipients' OrganIds in their stored order.
                    case 3://thay thế
                        if (rlbChoiceThayThe.Items.Count() > 0)
                        {
                            ReplacementInfoList reb = new ReplacementInfoList();
                            foreach (RadListBoxItem item in rlbChoiceThayThe.Items)
                            {
                                tblLienThongVBDi docx = wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                                if (docx != null)
                                {
                                    //JSON
                                    ReplacementInfo relt = new ReplacementInfo();
                                    relt.DocumentId = docx.DocumentId;
                                    var lstcql = new JavaScriptSerializer().Deserialize<List<To>>(docx.ToList).ToList();
                                    int i = 0;
                                    string[] organsss = new string[lstcql.Count()];
                                    foreach (var item2 in lstcql)
                                    {
                                        organsss[i] = item2.OrganId;
                                        i++;
                                    }
                                    relt.OrganIdList = organsss;
                                    reb.ReplacementInfo.Add(relt);
                                }
                            }
                            //JSON
                            vb.ReplacementInfoList = JsonConvert.SerializeObject(reb);
                        }
                        break;
                }
            }
            // The record, the counter change and the flow are all saved by this one SubmitChanges;
            // Redirect(url) then ends the response, going to the list page and not to the cookie
            // target.
            vb.isRelease = false;
            vb.TrangThaiHienThi = 1;
            db.SubmitChanges();
            Response.Redirect("/Mobile/VBDi/VBDaKy.aspx");
        }

        /// <summary>
        /// Builds a flat node list: a "PB_Leader" group, the active departments filtered by
        /// rbIsDang, then the staff of each group. Staff are matched by a PhongBan text containing
        /// "#" plus the group title plus ";". Staff come after all groups and carry the group's
        /// NodeID as parent, so DataFieldID and DataFieldParentID can nest them. The list is also
        /// cached in Session for hlSubmit_Click.
        /// </summary>
        void bindCanBoTreeList()
        {
            //Lấy toàn bộ danhba
            var danhbas = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            bool isDang = rbIsDang.SelectedValue == "1" ? true : false;
            var phongbans = db.DM_PhongBans.Where(o => o.TrangThai == true&&((isDang==true&&o.IsDang==true)||(isDang==false&&(o.IsDang==null||o.IsDang!=true)))).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> nodes = new List<clsCanBoXuLyTreeNode>();
            clsCanBoXuLyTreeNode nodeLD = new clsCanBoXuLyTreeNode();
            nodeLD.NodeID = "PB_Leader";
            nodeLD.NodeTitle = "Lãnh đạo Cảng";
            nodes.Add(nodeLD);

            foreach (var item in phongbans)
            {
                clsCanBoXuLyTreeNode node = new clsCanBoXuLyTreeNode();
                node.NodeID = item.Id.ToString();
                node.NodeTitle = item.TenPhongBan;
                // Keeps the department's contact person so hlSubmit_Click can send a checked
                // department to that person.
                node.LienHe = item.TenNguoiLienHe;
                nodes.Add(node);
            }

            List<clsCanBoXuLyTreeNode> nodeCBs = new List<clsCanBoXuLyTreeNode>();
            var vaitro = db.DM_ChucVus;
            foreach (var node in nodes)
            {
                // danhbaCB
                var danhbaCBs = from o in danhbas where o.PhongBan != null && o.PhongBan.Contains("#" + node.NodeTitle + ";") select o;
                foreach (var danhbaCB in danhbaCBs)
                {
                    clsCanBoXuLyTreeNode song_canbo = new clsCanBoXuLyTreeNode();

                    song_canbo.NodeID = danhbaCB.MaDanhBa;
                    song_canbo.NodeTitle = danhbaCB.HoVaTen;
                    if (danhbaCB.ChucVu != null)
                    {
                        // The first ChucVu entry is "id#..."; its id picks a DM_ChucVus row, so
                        // "5#..." appends " - " and the MaChucVu of row 5 to the name.
                        var arrChucVu = danhbaCB.ChucVu.Split(';');
                        if (arrChucVu[0].Count() > 0)
                        {
                            var arrCV = arrChucVu[0].Split('#');
                            song_canbo.NodeTitle += " - " + vaitro.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;
                        }
                    }
                    song_canbo.ParentNode = node.NodeID.ToString();
                    nodeCBs.Add(song_canbo);

                }
            }
            foreach (var node in nodeCBs)
            {
                nodes.Add(node);
            }

            rtvLuongXuLy.DataSource = nodes;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = nodes;
        }
        /// <summary>
        /// When checked with a selected node, ticks all nodes below it; with no selection, ticks
        /// nodes whose FullPath has no '/', that is the top-level groups. When unchecked, clears
        /// every node.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                if (rtvLuongXuLy.SelectedNode != null)
                {
                    foreach (RadTreeNode item in rtvLuongXuLy.SelectedNode.GetAllNodes())
                    {
                        item.Checked = true;
                    }
                }
                else
                {
                    foreach (RadTreeNode item in rtvLuongXuLy.GetAllNodes())
                    {
                        if (!item.FullPath.Contains("/"))
                            item.Checked = true;
                    }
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

        /// <summary>
        /// Adds the chosen document to the recall list without a duplicate check. It then searches
        /// the service with its DocumentId, takes the newest result by CreateDate, and adds that
        /// result's recipients to rlbDVN when they are not already there, before clearing the
        /// combo.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBTHuHoi.SelectedValue != null && rcbChoiceVBTHuHoi.SelectedValue != null)
            {

                RadListBoxItem item1 = new RadListBoxItem(rcbChoiceVBTHuHoi.Text, rcbChoiceVBTHuHoi.SelectedValue);
                rlbThuHoi.Items.Add(item1);

                var docx = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBTHuHoi.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                if (docx != null)
                {
                    //JSON
                    foreach (To item in new JavaScriptSerializer().Deserialize<List<To>>(docx.ToList))
                    {
                        if (rlbDVN.FindItemByValue(item.OrganId) == null)
                        {
                            RadListBoxItem item2 = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                            rlbDVN.Items.Add(item2);
                        }
                    }
                }

                rcbChoiceVBTHuHoi.SelectedValue = null;
                rcbChoiceVBTHuHoi.Text = "";
                rcbChoiceVBTHuHoi.Focus();
            }
        }

        /// <summary>
        /// Search text shorter than two characters binds an empty list, so no service call is made.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<ChoiceVBDi> rtn = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                var lstDSNoiNhan = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text);
                foreach (var canbo in lstDSNoiNhan)
                {
                    ChoiceVBDi item = new ChoiceVBDi();
                    item.Code = canbo.Code;
                    item.Subject = canbo.Subject;
                    item.DocumentId = canbo.DocumentId;
                    item.PromulgationDate = canbo.PromulgationDate.ToString("dd/MM/yyyy");
                    rtn.Add(item);

                }
            }
            rcbChoiceVBTHuHoi.DataSource = rtn;
            rcbChoiceVBTHuHoi.DataBind();
        }
        /// <summary>
        /// Uses the same "Code_date_Subject" text that loadDetail gives restored items, so both
        /// kinds of list item look alike.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }

        /// <summary>
        /// Any change of business type empties the recall, replacement and recipient lists, shows
        /// only the panel for type "1" or "3", and resets the reason to the type's name.
        /// </summary>
        protected void rcbLoaiNghiepVu_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            rlbChoiceThayThe.Items.Clear();
            rlbDVN.Items.Clear();
            rlbThuHoi.Items.Clear();
            string selectedValue = rcbLoaiNghiepVu.SelectedValue;
            if (selectedValue == null)
                return;

            switch (selectedValue)
            {
                case "1":
                    // Ẩn các div không liên quan và hiển thị div thu hồi
                    divThuHoi.Visible = true;
                    divThayThe.Visible = false;
                    break;
                case "3":
                    // Ẩn các div không liên quan và hiển thị div thay thế
                    divThayThe.Visible = true;
                    divThuHoi.Visible = false;
                    break;
                case "2":
                    // Ẩn các div thay thế và thu hồi
                    divThayThe.Visible = false;
                    divThuHoi.Visible = false;
                    break;
                default:
                    // Trường hợp mặc định, ẩn các div thay thế và thu hồi
                    divThayThe.Visible = false;
                    divThuHoi.Visible = false;
                    break;
            }
            var loaiNVu = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(selectedValue));
            if (loaiNVu != null)
                txtDocReason.Text = loaiNVu.TenLoaiNghiepVu;
        }
        /// <summary>
        /// Only active types, ordered by the string Ma, so a code "10" would sort before "2"; the
        /// value is Ma, which hlSubmit_Click converts to an int.
        /// </summary>
        public void BindLoaiNghiepVu()
        {
            var lst = db.tblDMLoaiNghiepVus.Where(o => o.idActive == true).OrderBy(o => o.Ma);
            rcbLoaiNghiepVu.DataSource = lst;
            rcbLoaiNghiepVu.DataValueField = "Ma";
            rcbLoaiNghiepVu.DataTextField = "TenLoaiNghiepVu";
            rcbLoaiNghiepVu.DataBind();
        }

        protected void rcbChoiceDVN_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Text = ((DVN)e.Item.DataItem).MaDinhDanhDonVi + "_" + ((DVN)e.Item.DataItem).Title;
            e.Item.Value = ((DVN)e.Item.DataItem).MaDinhDanhDonVi;
        }

        /// <summary>
        /// Adds the chosen organ once, keyed by its code, then clears the combo for the next
        /// search.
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
        /// Fewer than two characters gives an empty list; otherwise the service's text search fills
        /// DVN items for ItemDataBound.
        /// </summary>
        protected void rcbChoiceDVN_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<DVN> rtn = new List<DVN>();
            if (e.Text.Length >= 2)
            {
                var lstDSNoiNhan = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getNoiNhanByText_Take10(e.Text);
                foreach (var canbo in lstDSNoiNhan)
                {
                    DVN item = new DVN();
                    item.MaDinhDanhDonVi = canbo.MaDinhDanhDonVi;
                    item.Title = canbo.Title;
                    rtn.Add(item);
                }
            }
            rcbChoiceDVN.DataSource = rtn;
            rcbChoiceDVN.DataBind();
        }

        protected void rcbChoiceVBThayThe_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<ChoiceVBDi> rtn = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                var lstDSNoiNhan = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text);
                foreach (var canbo in lstDSNoiNhan)
                {
                    ChoiceVBDi item = new ChoiceVBDi();
                    item.Code = canbo.Code;
                    item.Subject = canbo.Subject;
                    item.DocumentId = canbo.DocumentId;
                    item.PromulgationDate = canbo.PromulgationDate.ToString("dd/MM/yyyy");
                    rtn.Add(item);

                }
            }
            rcbChoiceVBThayThe.DataSource = rtn;
            rcbChoiceVBThayThe.DataBind();
        }
        protected void rcbChoiceVBThayThe_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }

        /// <summary>
        /// Adds the chosen document to the replacement list, then copies the recipients of the
        /// newest matching service document into rlbDVN. Any error in the service call or the JSON
        /// is swallowed, leaving the list item added but the combo not cleared.
        /// </summary>
        protected void rcbChoiceVBThayThe_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBThayThe.SelectedValue != null)
            {
                RadListBoxItem item1 = new RadListBoxItem(rcbChoiceVBThayThe.Text, rcbChoiceVBThayThe.SelectedValue);
                rlbChoiceThayThe.Items.Add(item1);
                try
                {

                    var docx = wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBThayThe.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                    if (docx != null)
                    {
                        //JSON
                        foreach (To item in new JavaScriptSerializer().Deserialize<List<To>>(docx.ToList))
                        {
                            if (rlbDVN.FindItemByValue(item.OrganId) == null)
                            {
                                RadListBoxItem item2 = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                                rlbDVN.Items.Add(item2);
                            }
                        }
                    }


                    rcbChoiceVBThayThe.SelectedValue = null;
                    rcbChoiceVBThayThe.Text = "";
                    rcbChoiceVBThayThe.Focus();
                }
                catch (Exception exp)
                {

                }
            }
        }

        /// <summary>
        /// Adds every organ in tblALLCVs that is not already a recipient, keyed by MaDinhDanhDonVi.
        /// </summary>
        protected void hlAllCV_Click(object sender, EventArgs e)
        {
            foreach (var item in db.tblALLCVs)
            {
                if (rlbDVN.FindItemByValue(item.MaDinhDanhDonVi) == null)
                {
                    RadListBoxItem item2 = new RadListBoxItem(item.MaDinhDanhDonVi + "_" + item.Title, item.MaDinhDanhDonVi);
                    rlbDVN.Items.Add(item2);
                }
            }

            rcbChoiceDVN.SelectedValue = null;
            rcbChoiceDVN.Text = ("");
            rcbChoiceDVN.Focus();
        }
        /// <summary>
        /// "0" is the "Không ký" item and clears the preview; any other value is a file Id whose
        /// Path becomes the preview url.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            var vbfile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));

            url = vbfile.Path;
           
        }
        /// <summary>
        /// Signs the chosen PDF page at the spot picked on screen and writes the result next to the
        /// source as "_signed3.pdf". The file row is renamed to match and saved. SignStatus 3 is
        /// set early on the tracked record but is persisted only when SubmitChanges is reached
        /// after a successful sign.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                Byte[] pdfBuffer = null;
                Byte[] sigbuffer = null;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                var vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
                vb.SignStatus = 3;

                lblStatus.Text = "";

                if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
                {
                    lblStatus.Text = "Chưa  chọn tập tin pdf cần ký";
                    return;
                }
                if (txtPIN.Text.Length < 1)
                {
                    lblStatus.Text = "Tài khoản hoặc mã PIN chưa đúng";
                    return;
                }
                var vbfile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));


                url = vbfile.Path;
                int pageNum = Convert.ToInt32(txtPageNum.Text);
                // Screen values are divided by scale and made positive: a client X of 30 becomes
                // 50, and a page height of 505 becomes 842 (841.67 rounded).
                int x2f = (int)Math.Round((Convert.ToInt32(txtSigX.Text) / scale), 0);
                int y2f = (int)Math.Round((Convert.ToInt32(txtSigY.Text) / scale), 0);
                x2f = System.Math.Abs(x2f);
                y2f = System.Math.Abs(y2f);
                int pageh = (int)Math.Round((Convert.ToInt32(txtPageHeight.Text) / scale), 0);
                int pagew = (int)Math.Round((Convert.ToInt32(txtPageWidth.Text) / scale), 0);
                var vgca = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);
                int signwidth = 140;
                int signheight = 140;

                var path = url;
                path = path.Replace("/", @"\");
                string sourceFilePath = System.Web.HttpContext.Current.Server.MapPath("~") + path;
                // String.Replace changes every ".pdf" in the path, so "a.pdf" is written as
                // "a_signed3.pdf"; the Name and Path updates below rename the file row the same
                // way.
                string destinationFilePath2 = sourceFilePath.Replace(".pdf", "_signed3.pdf");

                string pathImg = System.Configuration.ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
                pathImg = pathImg.Replace("/", @"\");
                pathImg = System.Web.HttpContext.Current.Server.MapPath("~") + pathImg;
                //Tính toán tọa độ chũ ký
                int x2 = x2f;
                // PDF y counts from the bottom, so it is flipped: height 842, client Y 120 (200
                // after scaling) and stamp 140 give 842-200-140 = 502.
                int y2 = pageh - y2f - signheight;
                // The stamp box is then clamped inside the page: x to 0 through pagew-140 and y to
                // 0 through pageh-140; the x lower bound is applied last.
                if (x2 + signwidth > pagew)
                {
                    x2 = pagew - signwidth;
                }

                if (y2 < 0)
                {
                    y2 = 0;
                }
                if (y2 > (pageh - signheight))
                {
                    y2 = pageh - signheight;
                }
                if (x2 < 0)
                {
                    x2 = 0;
                }

                //Buffer chứa tài liệu dạng mảng kiểu byte
                pdfBuffer = File.ReadAllBytes(sourceFilePath);

                //Kiểm tra có đuôi là PDF hay không
                var ext = Path.GetExtension(sourceFilePath);
                // The test is case-sensitive, so a file ending in ".PDF" is refused.
                if (!ext.Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;


                }
                sigbuffer = File.ReadAllBytes(pathImg);

                // These ServicePointManager settings are process-wide and affect every later
                // outgoing connection of the application.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // The client certificate for the signing service is read from App_Data, with its
                // password taken from the "SignCertificatePassword" setting.
                X509Certificate2 clientCertificate = new X509Certificate2(Server.MapPath("~/App_Data/3108937_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                SignPDF fff = new SignPDF();
                fff.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];
                fff.ClientCertificates.Add(clientCertificate);
                byte[] imageSigned = fff.Sign(pdfBuffer, sigbuffer, txtPIN.Text, System.Configuration.ConfigurationManager.AppSettings["DongDauPhatHanh"], 0, vgca.HoVaTen, pageNum, x2, y2, signwidth, signheight, "http://tsa.ca.gov.vn");
                File.WriteAllBytes(destinationFilePath2, imageSigned);
                vbfile.Name = vbfile.Name.Replace(".pdf", "_signed3.pdf");
                vbfile.Path = vbfile.Path.Replace(".pdf", "_signed3.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + vbfile.Name;
                // Rebinding resets the position boxes to 0; the renamed file is then reselected by
                // its new name so the preview shows the signed copy.
                bindrcbFilesLst();
                var ittem = rcbFilesLst.Items.FindItemByText(vbfile.Name);
                if (ittem != null)
                {
                    ittem.Selected = true;
                    url = vbfile.Path;
                    sigImageurl = "";
                }
                lblStatus.Visible = true;
            }
            catch (Exception exp)
            {
                // Any failure, from bad numbers in the position boxes to service errors, shows
                // only its message, and nothing is saved.
                lblStatus.Text = exp.Message;
                lblStatus.Visible = true;
            }
        }
        /// <summary>
        /// Row type bound to the document search combos; the date is already formatted as
        /// "dd/MM/yyyy" text.
        /// </summary>
        private class ChoiceVBDi
        {
            string _DocumentId;
            string _Subject;
            string _Code;
            string _PromulgationDate;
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
        /// Row type bound to the recipient search combo: an organ code and its title.
        /// </summary>
        private class DVN
        {
            string _MaDinhDanhDonVi;
            string _Title;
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
    }
}
