/*
 * Loads the outgoing document record named by the Id query value into form controls, lets the user
 * edit its number, signer, recipients, business type and related documents, and on submit writes
 * them back through one DataContext together with a log entry, an opinion entry, a processing flow
 * and JSON recipient and reference lists. A second path signs one of the record's PDF attachments
 * through a remote signing service and points the attachment row at the signed copy. The recipient
 * tree is built on the first request and kept in session under a key made from a random page id
 * held in view state, so the submit handler can map checked tree nodes back to people. Document
 * numbers come from a counter row per document type, module text and year, which is read to
 * suggest the next number and raised on submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Configuration;
using System.IO;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Telerik.Web.UI;
using EdXML102.Header;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDaPhatHanh_PhatHanh : System.Web.UI.Page
    {
        /// <summary>
        /// Folder name placed under Uploads; both des and resultPath are built from it, so changing
        /// it moves where the page looks for and places upload folders on disk and in URLs.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Evaluated in the field initializer, so HttpContext.Current must exist when the page
        /// object is constructed; Page_Load then appends the year and month folders to it.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        /// <summary>
        /// Site-relative counterpart of des; Page_Load appends the folder name, year and month and
        /// a trailing slash.
        /// </summary>
        public string resultPath = "/Uploads/";
        /// <summary>
        /// Site-relative path of the PDF chosen for signing, set on first load and by the file
        /// combo and signing handlers; an empty string means no file is chosen.
        /// </summary>
        public string url = "";
        public string sigImageurl = "";
        public string signwidthx = "136px";
        public string signheightx = "136px";
        public string DongDauPhatHanh = "";

        /// <summary>
        /// One DataContext per request, created in Page_Load; every query and every SubmitChanges
        /// on this page goes through it, so changes tracked in one handler are written by the next
        /// SubmitChanges on the same request.
        /// </summary>
        DataClassesDataContext db;
        /// <summary>
        /// Ratio between the size at which the PDF is displayed and its real size; btnKySo_Click
        /// divides client coordinates by it, so a value of 60 pixels on screen becomes 100 on the
        /// page.
        /// </summary>
        private double scale;

        /// <summary>
        /// Runs on every request: it ensures the year and month upload folders exist, builds the
        /// per-request DataContext and reads the signature settings. Only the first GET fills the
        /// form, because loadDetail and the binders overwrite user input and would discard edits on
        /// postback.
        /// </summary>
        protected 
        void Page_Load(object sender, EventArgs e)
        {
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // The month is appended without zero padding, so month 3 gives a folder named 3, not
            // 03; resultPath below uses the same form so disk and URL paths match.
            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            // For year Y and month 3 this yields /Uploads/VanBanDinqtfile/Y/3/, mirroring the
            // folder created on disk above.
            resultPath = resultPath + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            scale = 0.6;

            signwidthx = ConfigurationManager.AppSettings["signwidth"] + "px";
            signheightx = ConfigurationManager.AppSettings["signheight"] + "px";
            sigImageurl = ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
            DongDauPhatHanh = ConfigurationManager.AppSettings["DongDauPhatHanh"];
            if (!IsPostBack)
            {
                // A random number per page instance keys the session entries, so two open copies
                // of this page in one session keep separate recipient trees; it travels in view
                // state, so postbacks of the same page see the same key.
                ViewState["_PageID"] = new Random().Next().ToString();
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
                bindrcbFilesLst();
                // After bindrcbFilesLst the first PDF is selected, or only the item with value 0
                // when the record has no PDF; in that case the lookup by Id 0 normally finds
                // nothing and url stays empty.
                var objFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));

                if (objFile != null)
                    url = objFile.Path;
            }
        }

        /// <summary>
        /// Fills every control from the stored record. Order matters: the department combo must be
        /// bound before the signer combo, because bindRCbNguoiKy reads the selected department, and
        /// the party flag must be restored before the second round of binding so the department and
        /// tree lists match it.
        /// </summary>
        private void loadDetail()
        {
            BindLoaiNghiepVu();
            var nv = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue));
            if (nv != null)
            {
                txtDocReason.Text = nv.TenLoaiNghiepVu;
            }
            rdpNgayBanHanh.SelectedDate = DateTime.Now.Date;
            rcbLoaiVanBan.DataSource = db.DM_LoaiVanBans.Where(o => o.KieuLoaiVBValue == "Loại văn bản đi").OrderBy(o => o.ThuTu);
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();
            bindCanBoTreeList();
            bindPhongSoanThao();
            bindRCbNguoiKy();
            var objGiaTri = db.ManualSettings.FirstOrDefault(o => o.Ma.Equals("company_name_shortcut"));
            if (objGiaTri != null)
            {
                txtSoVanBan3.Text = objGiaTri.GiaTri;
            }
            // Convert.ToInt64 turns a missing Id into 0, which matches no record.
            long Id = Convert.ToInt64(Request.QueryString["Id"]);
            var vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            rbIsDang.Enabled = false;
            txtTrichYeu.Text = vb.TrichYeu;
            // VanBanLienQuan holds ids of incoming documents this one answers, as a semicolon list
            // optionally followed by a vbden; marker and more text. Example: 12;15;vbden;x is cut
            // to 12;15; and then yields ids 12 and 15.
            String TraLoiCongVan = vb.VanBanLienQuan;
            if (TraLoiCongVan != null)
            {
                if (TraLoiCongVan.Contains("vbden;"))
                {
                    TraLoiCongVan = TraLoiCongVan.Substring(0, TraLoiCongVan.IndexOf("vbden;"));
                    
                    TraLoiCongVan = TraLoiCongVan.Replace(" ", "");
                    // The session value is only set when empty, so a selection already made during
                    // this session is kept and later written by hlSubmit_Click.
                    if (Session["VBDenSelected"]==null)
                    {
                        Session["VBDenSelected"] = TraLoiCongVan;
                    }

                }
                // Ids are only read when the text contains a semicolon; pieces that are empty or
                // not numeric are skipped by the empty catch. For each matched incoming document
                // its SoGhiSo plus a semicolon is appended to the reply textbox.
                List<long> idList = new List<long>();
                if (TraLoiCongVan.Contains(";"))
                {
                    foreach (string idx in TraLoiCongVan.Split(';'))
                    {
                        if (idx.Length > 0)
                        {
                            try
                            {
                                idList.Add(Convert.ToInt32(idx));
                            }
                            catch (Exception) { }
                        }
                    }
                }
                foreach (var vbx in db.VanBanDen_nqts.Where(o => idList.Contains(o.Id)))
                {
                    txtTraLoiCongVan.Text += vbx.SoGhiSo + ";";
                }
            }
            // Suggests the next number from the counter row for the selected type's name, the
            // module text and the current year: stored 41 suggests 42. When no row exists one is
            // inserted at once with 0 and 1 is suggested, with its Id taken as the current maximum
            // plus one.
            rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            var objQuanLySoVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
            if (objQuanLySoVanBan == null)
            {
                txtSoVanBan.Text = "1";
                objQuanLySoVanBan = new QuanLy_SoVanBan();
                objQuanLySoVanBan.SoVanBan = 0;
                objQuanLySoVanBan.LoaiVanBan = lvb.TenLoaiVanBan;
                objQuanLySoVanBan.Module = "Văn bản đi";
                objQuanLySoVanBan.Year = DateTime.Now.Year;
                objQuanLySoVanBan.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(objQuanLySoVanBan);
                db.SubmitChanges();
            }
            else
            {
                txtSoVanBan.Text = (objQuanLySoVanBan.SoVanBan + 1).ToString();
            }
            // Restores the party flag before the lists below are rebound, since bindPhongSoanThao
            // and bindCanBoTreeList filter departments by it.
            if (vb.IsDang != null)
            {
                if (vb.IsDang.Value)
                {
                    rbIsDang.SelectedValue = "1";
                }
            }
            // Splits SoGhiSo back into the textboxes that hlSubmit_Click joins. Example:
            // 15/P1-CV-KT gives box 2 P1, box 3 CV, box 4 KT; when the part after the slash starts
            // with the OrganCode setting, as in 15/CV-KT with OrganCode CV, box 2 is left alone
            // and the parts fill boxes 3 and 4. Text after the slash with no dash goes wholly into
            // box 3.
            if (vb.SoGhiSo != null && vb.SoGhiSo.Length > 3 && vb.SoGhiSo.Contains("/"))
            {
                String soghisox = vb.SoGhiSo.Split('/')[1];
                if (soghisox.Length > 0 && soghisox.Contains("-"))
                {
                    string[] gr = soghisox.Split('-');
                    if (soghisox.StartsWith(ConfigurationManager.AppSettings["OrganCode"]))
                    {
                        txtSoVanBan3.Text = gr[0];
                        if (gr.Length >= 2)
                            txtSoVanBan4.Text = gr[1];
                    }
                    else
                    {
                        txtSoVanBan2.Text = gr[0];
                        txtSoVanBan3.Text = gr[1];
                        if (gr.Length >= 3)
                            txtSoVanBan4.Text = gr[2];
                    }
                }
                else
                {
                    txtSoVanBan3.Text = soghisox;
                }
            }
            // Second round of binding, now with the restored party flag, so the department combo,
            // signer combo and tree hold the lists that match it.
            bindCanBoTreeList();
            bindPhongSoanThao();
            bindRCbNguoiKy();
            var itemPhongSoanThao = rcbPhongSoanThao.FindItemByText(vb.DonViSoanThao);
            if (itemPhongSoanThao != null)
                itemPhongSoanThao.Selected = true;
            // Rebinds signers after the stored drafting department is selected, so the signer list
            // belongs to that department before the stored signer is looked up by display text.
            bindRCbNguoiKy();

            if (rcbLD.FindItemByText(vb.KyNhan) != null)
                rcbLD.FindItemByText(vb.KyNhan).Selected = true;
            if (vb.NgayVanBan != null)
            {
                rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
            }
            else
            {
                rdpNgayBanHanh.SelectedDate = DateTime.Now;
            }
            if (vb.SoGhiSo != null && vb.SoGhiSo.Length > 3 && vb.SoGhiSo.Contains("/"))
            {
                String soghisox = vb.SoGhiSo.Split('/')[1];
                if (soghisox.Length > 0 && soghisox.Contains("-"))
                {
                    string[] gr = soghisox.Split('-');
                    if (soghisox.StartsWith(ConfigurationManager.AppSettings["OrganCode"]))
                    {
                        txtSoVanBan3.Text = gr[0];
                        if (gr.Length >= 2)
                            txtSoVanBan4.Text = gr[1];
                    }
                    else
                    {
                        txtSoVanBan2.Text = gr[0];
                        txtSoVanBan3.Text = gr[1];
                        if (gr.Length >= 3)
                            txtSoVanBan4.Text = gr[2];
                    }
                }
                else
                {
                    txtSoVanBan3.Text = soghisox;
                }
            }
            // A number already saved on the record replaces the counter suggestion made above.
            if (vb.SoVanBanDi != null && !vb.SoVanBanDi.Equals(""))
            {
                txtSoVanBan.Text = vb.SoVanBanDi.ToString();
            }
            // Checks tree nodes for the people saved in the record's processing flow.
            setCheck(rtvLuongXuLy, vb.LuongXuLy);
            if (vb.SteeringType != null)
            {
                var itemc = rcbSteeringType.FindItemByValue(vb.SteeringType.ToString());
                if (itemc != null)
                    itemc.Selected = true;
            }
            
            // A record flagged as released selects the business type by its display text;
            // otherwise the stored type code and reason are restored.
            if (vb.isRelease != null && vb.isRelease.Value)
            {
                var itema = rcbLoaiNghiepVu.FindItemByText("Cập nhật văn bản điện tử");
                if (itema != null)
                    itema.Selected = true;
            }
            else if (vb.BussinessDocType != null)
            {
                var itemb = rcbLoaiNghiepVu.FindItemByValue(vb.BussinessDocType.ToString());
                if (itemb != null)
                    itemb.Selected = true;
                txtDocReason.Text = vb.BussinessDocReason;
            }
            if (vb.Paper != null)
                rcbIsPager.Checked = Convert.ToBoolean(vb.Paper);

            // Type 1 shows the recall panel and rebuilds its list from ResponseFor. hlSubmit_Click
            // stores one ResponseFor entry per recipient organ of each recalled document, so the
            // same DocumentId can repeat; the FindItemByValue check keeps one list item per
            // document.
            if (vb.BussinessDocType != null)
            {
                if (vb.BussinessDocType.Value == 1)
                {
                    divThuHoi.Visible = true;
                    if (vb.ResponseFor != null)
                    {
                        List<ResponseFor> lstResponseFor = new JavaScriptSerializer().Deserialize<List<ResponseFor>>(vb.ResponseFor);
                        foreach (ResponseFor item in lstResponseFor)
                        {
                            if (rlbThuHoi.FindItemByValue(item.DocumentId) == null)
                            {
                                var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                                if (objdata != null)
                                {
                                    // Item text uses the same Code_dd/MM/yyyy_Subject form as
                                    // rcbChoiceVBTHuHoi_ItemDataBound, so restored items look like
                                    // newly chosen ones.
                                    string a = objdata.Code + "_" + objdata.PromulgationDate.ToString("dd/MM/yyyy") + "_" + objdata.Subject;
                                    RadListBoxItem rb = new RadListBoxItem(a, item.DocumentId);
                                    rlbThuHoi.Items.Add(rb);
                                }
                            }
                        }
                    }
                }
            }
            // Type 3 shows the replacement panel; ReplacementInfoList holds one entry per replaced
            // document, so no duplicate check is made here.
            if (vb.BussinessDocType != null)
            {
                if (vb.BussinessDocType.Value == 3)
                {
                    divThayThe.Visible = true;
                    if (vb.ReplacementInfoList != null)
                    {
                        List<ReplacementInfo> lstReplacementInfo = new JavaScriptSerializer().Deserialize<ReplacementInfoList>(vb.ReplacementInfoList).ReplacementInfo;
                        foreach (ReplacementInfo item in lstReplacementInfo)
                        {
                            var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.DocumentId);
                            if (objdata != null)
                            {
                                string a = objdata.Code + "_" + objdata.PromulgationDate.ToString("dd/MM/yyyy") + "_" + objdata.Subject;
                                RadListBoxItem rb = new RadListBoxItem(a, item.DocumentId);
                                rlbChoiceThayThe.Items.Add(rb);
                            }
                        }
                    }
                }
            }

            // Rebuilds the recipient list from the stored JSON; each item shows OrganId_OrganName
            // and carries OrganId as its value, which hlSubmit_Click reads back.
            if (vb.ToList != null)
            {
                List<EdXML102.Header.To> lstTo = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vb.ToList);
                foreach (EdXML102.Header.To item in lstTo)
                {
                    RadListBoxItem rb = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                    rlbDVN.Items.Add(rb);
                }
            }

        }


        /// <summary>
        /// Lists the record's attachments whose name ends in .pdf. The item with value 0 is added
        /// after binding, so when any PDF exists the first PDF stays selected, and the position
        /// fields restart at 0 on every rebind.
        /// </summary>
        private void bindrcbFilesLst()
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            var flst = db.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(Id) && o.Name.EndsWith(".pdf"));
            rcbFilesLst.DataSource = flst;
            rcbFilesLst.DataValueField = "Id";
            rcbFilesLst.DataTextField = "Name";
            rcbFilesLst.DataBind();
            rcbFilesLst.Items.Add(new RadComboBoxItem("Không ký", "0"));
            txtSigX.Text = "0";
            txtSigY.Text = "0";

        }

        /// <summary>
        /// Marks tree nodes whose value equals a NodeID in the stored flow. A person who is the
        /// contact of their first listed department also checks the parent node, so a department
        /// saved through its contact shows as checked.
        /// </summary>
        private void setCheck(RadTreeView rv, String lxl)
        {
            if (lxl != null)
            {

                List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(lxl);

                foreach (RadTreeNode node in rv.GetAllNodes())
                {
                    clsLuongXuLy item = lstLuongXuLy.FirstOrDefault(o => o.NodeID == node.Value);
                    if (item != null)
                    {
                        // Flow node ids may carry semicolons, as the sender node ;account; does,
                        // so they are stripped before matching the contact code.
                        String maDanhBa = item.NodeID.Replace(";", "");
                        var objDanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(maDanhBa));
                        if (objDanhBa != null)
                        {
                            //Check vào phòng nếu cán bộ là trưởng phòng
                            String[] arrPhongBan = objDanhBa.PhongBan.Split('#');
                            // PhongBan holds entries of the form id#name; and only the id of the
                            // first entry is used to find the department whose contact is this
                            // person.
                            String Idphong = arrPhongBan[0];

                            DM_PhongBan objPhongBan = db.DM_PhongBans.FirstOrDefault(o =>
                                                                                     o.Id.Equals(Idphong) &&
                                                                                     o.TenNguoiLienHe.Equals(maDanhBa));
                            if (objPhongBan != null)
                            {
                                node.ParentNode.Checked = true;
                            }
                            node.Checked = true;
                        }
                        else
                        {
                            node.Checked = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The signer list depends on the selected drafting department, so it is rebuilt on each
        /// change.
        /// </summary>
        protected void rcbPhongSoanThao_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            bindRCbNguoiKy();
        }

        /// <summary>
        /// Suggests the next number for the newly chosen type. When a counter row exists it is
        /// raised by one in the DataContext and shown; this handler calls no SubmitChanges, so only
        /// the textbox shows the raised value.
        /// </summary>
        protected void rcbLoaiVanBan_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            var lvb = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == Convert.ToInt32(rcbLoaiVanBan.SelectedValue));
            var objQuanLySoVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == lvb.TenLoaiVanBan && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
            if (objQuanLySoVanBan == null)
            {
                txtSoVanBan.Text = "1";
                objQuanLySoVanBan = new QuanLy_SoVanBan();
                objQuanLySoVanBan.SoVanBan = 0;
                objQuanLySoVanBan.LoaiVanBan = lvb.TenLoaiVanBan;
                objQuanLySoVanBan.Module = "Văn bản đi";
                objQuanLySoVanBan.Year = DateTime.Now.Year;
                objQuanLySoVanBan.Id = db.QuanLy_SoVanBans.Max(o => o.Id) + 1;
                db.QuanLy_SoVanBans.InsertOnSubmit(objQuanLySoVanBan);
                db.SubmitChanges();
            }
            else
            {
                objQuanLySoVanBan.SoVanBan = objQuanLySoVanBan.SoVanBan + 1;
                txtSoVanBan.Text = objQuanLySoVanBan.SoVanBan.ToString();
            }
        }

        /// <summary>
        /// Signer candidates are contacts whose PhongBan text contains the selected department
        /// entry id#name; or the fixed entry below, and whose ChucVu contains one of the listed
        /// titles. Contains matches substrings, so a title such as Trưởng phòng also matches longer
        /// titles holding it. The department combo must be bound with a selected item, since
        /// SelectedItem.Text is read.
        /// </summary>
        private void bindRCbNguoiKy()
        {
            string PhongBan = rcbPhongSoanThao.SelectedValue + "#" + rcbPhongSoanThao.SelectedItem.Text + ";";
            // Fixed department entry whose members are offered as signers whatever department is
            // chosen.
            string PhongBanx  = "8#Lãnh đạo Cảng vụ;";
            rcbLD.DataSource = db.DanhBas.Where(o => 
                                                    (o.PhongBan.Contains(PhongBan) || o.PhongBan.Contains(PhongBanx)) 
                                                    && 
                                                    (
                                                        o.ChucVu.Contains("Phó Trưởng phòng") || 
                                                        o.ChucVu.Contains("Trưởng phòng") || 
                                                        o.ChucVu.Contains("Giám đốc") || 
                                                        o.ChucVu.Contains("Phó Giám đốc")||
                                                        o.ChucVu.Contains("Trưởng Đại diện")||
                                                        o.ChucVu.Contains("Phó trưởng đại diện")||
                                                        o.ChucVu.Contains("Bí thư Đoàn")||
                                                        o.ChucVu.Contains("Trưởng Trạm")||
                                                        o.ChucVu.Contains("Phụ trách phòng")||
                                                        o.ChucVu.Contains("Phụ trách kế toán")||
                                                        o.ChucVu.Contains("Bí thư") ||
                                                        o.ChucVu.Contains("Phó Bí thư")
                                                        )
                                                 ).OrderByDescending(o => o.PhongBan).ThenBy(o => o.ThuTu);
            rcbLD.DataValueField = "MaDanhBa";
            rcbLD.DataTextField = "HoVaTen";
            rcbLD.DataBind();
        }

        /// <summary>
        /// Lists active departments whose IsDang flag matches the party radio: value 1 keeps only
        /// IsDang true, anything else keeps null or false.
        /// </summary>
        private void bindPhongSoanThao()
        {
            bool isDang = rbIsDang.SelectedValue == "1";
            rcbPhongSoanThao.DataSource = db.DM_PhongBans.Where(o => o.TrangThai.Value == true
                                                    && (
                                                    (isDang == true && o.IsDang == true)
                                                    || (isDang == false && (o.IsDang == null || o.IsDang != true))
                                                    )
                                                ).OrderBy(o => o.ThuTu);
            rcbPhongSoanThao.DataValueField = "Id";
            rcbPhongSoanThao.DataTextField = "TenPhongBan";
            rcbPhongSoanThao.DataBind();
        }

        #region Quay trở lại trang trước đó đã lưu trên cookie
        /// <summary>
        /// Returns to the path saved in the pagex cookie when it starts with a single slash; any
        /// other value, or no cookie, goes to the released documents list.
        /// </summary>
        private void RedirectPrePage()
        {
            HttpCookie cookie = Request.Cookies["pagex"];
            if (cookie != null && !string.IsNullOrWhiteSpace(cookie.Value))
            {
                string url = cookie.Value;
                if (url.StartsWith("/") && !url.StartsWith("//"))
                {
                    Response.Redirect(url, false);
                    // Redirect with false plus CompleteRequest ends the request without the thread
                    // abort that Response.Redirect raises when it ends the response itself.
                    Context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }
            Response.Redirect("/Mobile/VBDi/VBDaPhatHanh.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }
        #endregion

        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        /// <summary>
        /// Validates the subject, rebuilds the document number, checks it for duplicates, then
        /// writes all form fields, a new log and opinion entry, the processing flow, the recipient
        /// JSON and the reference JSON for the chosen business type, and saves everything with one
        /// SubmitChanges before redirecting.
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
            vb.DanhSachNguoiXem = null;
            // The viewer and processing lists are emptied here; DanhSachNguoiChuaXuLy is filled
            // again from NhomXuLyTiep once the recipients are known.
            vb.DanhSachNguoiChuaXuLy = vb.DanhSachNguoiDangXuLy = vb.DanhSachNguoiDaXuLy = vb.DanhSachNguoiKhongXuLy = null;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vb.TrangThai = 4; //chờ phát hành

            string soghisotest = "";
            // Joins the number boxes as number/[box2-]box3[-box4]: boxes 15, P1, CV, KT give
            // 15/P1-CV-KT. soghisotest keeps the value before the box 4 part, and the duplicate
            // check uses that shorter form.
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

            
            // When act is not edit, a record of the same type with that number whose issue date
            // falls in the same year as the chosen date blocks the submit; the record itself is
            // excluded by Id.
            if (Request.QueryString["act"] == null || Request.QueryString["act"] != "edit")
            {

                if (
                    db.VanBanDi_nqts.Where(
                        o =>
                        o.SoGhiSo.Equals(soghisotest) && o.LoaiVanBanId == vb.LoaiVanBanId &&
                        o.NgayVanBan.Value.Year == rdpNgayBanHanh.SelectedDate.Value.Year && o.Id != Id).Count() > 0)
                {
                    lblStatus.Text = "Số văn bản này đã tồn tại";
                    lblStatus.Visible = true;
                    return;
                }
            }
            vb.TrichYeu = txtTrichYeu.Text;
            vb.DonViSoanThao = rcbPhongSoanThao.SelectedItem.Text;
            // When the typed number parses and is above the stored counter, the counter is raised
            // to it, so a stored 41 and a typed 45 leave 45 and the next suggestion is 46; a typed
            // 30 leaves the counter as it is.
            int ip = 0;
            var result = Int32.TryParse(txtSoVanBan.Text, out ip);
            if (vb.SoVanBanDi == null) { vb.SoVanBanDi = ""; }
            if (result && !vb.SoVanBanDi.Equals(ip))
            {
                QuanLy_SoVanBan objQuanLySoVanBan = db.QuanLy_SoVanBans.FirstOrDefault(o => o.LoaiVanBan == rcbLoaiVanBan.SelectedItem.Text && o.Module == "Văn bản đi" && o.Year == DateTime.Now.Year);
                if (objQuanLySoVanBan != null)
                {
                    if (ip > objQuanLySoVanBan.SoVanBan)
                    {
                        objQuanLySoVanBan.SoVanBan = Convert.ToInt32(txtSoVanBan.Text);
                    }
                }
            }
            vb.SoVanBanDi = txtSoVanBan.Text;
            vb.NgayVanBan = rdpNgayBanHanh.SelectedDate;
            vb.KyNhan = rcbLD.Text;
            vb.NguoiKy = rcbLD.SelectedValue;
            // The related incoming ids kept in session by loadDetail are written to both
            // VanBanLienQuan and TraLoiCongVan; with no session value both keep their stored text.
            if (Session["VBDenSelected"] != null)
            {
                vb.VanBanLienQuan = vb.TraLoiCongVan = Session["VBDenSelected"].ToString();
            }
            vb.IsDang = rbIsDang.SelectedValue == "1";
            vb.NhomXuLyTiep = "";
            clsNhatKy nkdi = new clsNhatKy();
            vb.NhomXem = this.User.Identity.Name + ";";
            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            vb.Nam = vb.NgayVanBan.Value.Year;
            vb.Thang = vb.NgayVanBan.Value.Month;
            // Log and opinion entries are numbered one past the count already stored, so three
            // existing entries give the new ones number 4; they are added and serialized again
            // after the recipients are known.
            List<clsNhatKy> nklst = XuLy.Convert_NhatKy_toList(vb.vbdLog);
            nkdi.STT = (nklst.Count() + 1).ToString();
            nkdi.ID = Guid.NewGuid().ToString();
            nkdi.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
            nkdi.UserName = this.User.Identity.Name;
            nkdi.Time = DateTime.Now;
            nkdi.Title = nkdi.Body = "Phát hành văn bản";
            List<clsYKienXuLy> lstdi = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
            clsYKienXuLy ykxl = new clsYKienXuLy();
            ykxl.STT = (lstdi.Count() + 1).ToString();
            ykxl.Id = Guid.NewGuid().ToString();
            ykxl.User = nkdi.User;
            ykxl.UserName = this.User.Identity.Name;
            ykxl.Time = DateTime.Now;
            ykxl.Title = ykxl.Body = "Phát hành văn bản";
            ykxl.ATT = nkdi.ATT;
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstdi);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(nklst);
            //Luồng xử lý
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            // The flow is a flat list linked by ParentNode: a root node, the current user as
            // sender under it, and each recipient under the sender.
            clsLuongXuLy lxlRoot = new clsLuongXuLy();
            lxlRoot.NodeID = ";root;";
            lxlRoot.Title = "Luồng xử lý";
            clsLuongXuLy obj = new clsLuongXuLy();
            obj.NodeID = ";" + this.User.Identity.Name + ";";
            obj.ParentNode = ";root;";
            var user = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name);
            obj.Title = user.Name + "(Người gửi)";
            lstLuongXuLy.Add(lxlRoot);
            lstLuongXuLy.Add(obj);
            // The tree list saved in session by bindCanBoTreeList maps node values to entries;
            // without it no recipients are added, but the submit still goes on.
            if (Session["rtvLuongXuLy" + ViewState["_PageID"]] != null)
            {
                List<clsLuongXuLy> lst = new List<clsLuongXuLy>();
                List<clsCanBoXuLyTreeNode> lstx = (List<clsCanBoXuLyTreeNode>)Session["rtvLuongXuLy" + ViewState["_PageID"]];
                foreach (RadTreeNode node in rtvLuongXuLy.CheckedNodes)
                {
                    if (node.Value != null)
                    {
                        clsCanBoXuLyTreeNode canbo = lstx.FirstOrDefault(o => o.NodeID == node.Value);

                        if (canbo != null)
                        {
                            //Check trong danh bạ
                            if (canbo.LienHe != null && canbo.LienHe != "")
                            {
                                try
                                {
                                    // A department node carries its contact person in LienHe, so
                                    // checking a department sends to that contact's entry instead;
                                    // people nodes have no LienHe and are kept as they are.
                                    canbo = lstx.FirstOrDefault(o => o.NodeID == canbo.LienHe);

                                }
                                catch (Exception ex) { continue; }
                            }
                            if (canbo != null && canbo.NodeID != null)
                            {
                                clsLuongXuLy luong = new clsLuongXuLy();
                                luong.NodeID = canbo.NodeID;
                                luong.Title = canbo.NodeTitle;
                                luong.ParentNode = obj.NodeID;
                                luong.RoleID = ";db;";
                                luong.Roles = ";Để biết;";
                                // A person reached twice, directly and through their department,
                                // is added once.
                                if (lst.Count(o => o.NodeID == luong.NodeID) < 1)
                                    lst.Add(luong);
                            }
                        }
                    }
                }


                // Each recipient code plus a semicolon goes to NhomXuLyTiep, and each title plus a
                // semicolon to the log entry's group text.
                foreach (clsLuongXuLy idcv in lst)
                {
                    vb.NhomXuLyTiep += idcv.NodeID + ";";
                    nkdi.NhomXuLy += idcv.Title + ";";
                }
                lstLuongXuLy.AddRange(lst);
            }
            // The new entries are only appended now, after the loop above has filled
            // nkdi.NhomXuLy; the final XML is what is stored.
            nklst.Add(nkdi);
            lstdi.Add(ykxl);
            vb.DanhSachNguoiChuaXuLy = vb.NhomXuLyTiep;
            vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstdi);
            vb.vbdLog = XuLy.Convert_NhatKy_ToXML(nklst);
            //Luồng xử lý đi
            vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuongXuLy);
            vb.SteeringType = Convert.ToInt32(rcbSteeringType.SelectedValue);
            vb.BussinessDocType = Convert.ToInt32(rcbLoaiNghiepVu.SelectedValue);
            vb.Paper = Convert.ToInt32(rcbIsPager.Checked);
            vb.BussinessDocReason = txtDocReason.Text;
            // Danh sách đơn vị nhận - To
            List<EdXML102.Header.To> lstTo = new List<EdXML102.Header.To>();
            // Each chosen recipient is looked up by its code through the web service; only codes
            // that return an agency are kept, with its title used for both name fields and an
            // empty address.
            if (rlbDVN.Items.Count() > 0)
            {
                foreach (RadListBoxItem item in rlbDVN.Items)
                {
                    EdXML102.Header.To objTo = new EdXML102.Header.To();
                    objTo.OrganId = item.Value;
                    VOfficeProject.wsCuc.tblAgency[] lstAgency = Old_App_Code.wsCache.GetWebService().LT_getNoiNhanByMaDinhDanh(objTo.OrganId);
                    if (lstAgency != null && lstAgency.Count() > 0)
                    {
                        VOfficeProject.wsCuc.tblAgency donvi = lstAgency.FirstOrDefault();
                        objTo.OrganizationInCharge = donvi.Title;
                        objTo.OrganName = donvi.Title;
                        objTo.OrganAdd = "";
                        objTo.Email = donvi.Email;
                        objTo.Telephone = donvi.Phone;
                        objTo.Fax = donvi.Fax;
                        lstTo.Add(objTo);
                    }
                }
            }
            // Written with Json.NET but read back in loadDetail with JavaScriptSerializer, so the
            // To property names must suit both.
            vb.ToList = JsonConvert.SerializeObject(lstTo);

            // Tao document ID
            string documentId = ConfigurationManager.AppSettings["OrganId"] + "," + vb.NgayVanBan.Value.ToString("yyyy/MM/dd") + "," + vb.SoGhiSo;
            // The id joins the OrganId setting, the issue date and the full number with commas. In
            // a custom date format each slash stands for the current culture's date separator, so
            // the middle part can differ between cultures.
            vb.DocumentId = documentId;


            // Danh sách trả lời - RepondFor
            vb.ResponseFor = null;
            // Both reference fields are cleared first, so switching business type drops the data
            // of the old type; only the branch for the chosen type fills them again.
            vb.ReplacementInfoList = null;
            if (vb.BussinessDocType != null)
            {
                switch (vb.BussinessDocType.Value)
                {
                    case 0: //Cấp mới
                        break;
                    case 1: // Thu hồi
                        // Each recalled document gives one ResponseFor entry per organ in its
                        // stored recipient list; a recalled document with three recipients adds
                        // three entries sharing its DocumentId.
                        if (rlbThuHoi.Items.Count() > 0)
                        {
                            List<ResponseFor> lstResponseFor = new List<ResponseFor>();
                            foreach (RadListBoxItem item in rlbThuHoi.Items)
                            {
                                var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                                if (objdata != null)
                                {
                                    List<EdXML102.Header.To> lstToxx = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(objdata.ToList);
                                    foreach (EdXML102.Header.To itemToxx in lstToxx)
                                    {
                                        ResponseFor a = new ResponseFor();
                                        a.Code = objdata.Code;
                                        a.DocumentId = item.Value;
                                        a.OrganId = itemToxx.OrganId;
                                        a.PromulgationDate = objdata.PromulgationDate;
                                        lstResponseFor.Add(a);
                                    }
                                }
                            }
                            vb.ResponseFor = JsonConvert.SerializeObject(lstResponseFor);
                        }
                        break;
                    case 2: // Sửa đổi, bổ sung
                        // Looks up the document by the id just built for this record and, when
                        // found, stores one entry carrying its code, that id, the OrganId setting
                        // and its issue date.
                        var objdata_SuaDoiBoSung = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(documentId);
                        if (objdata_SuaDoiBoSung != null)
                        {
                            List<ResponseFor> lstResponseFor = new List<ResponseFor>();
                            ResponseFor a = new ResponseFor();
                            a.Code = objdata_SuaDoiBoSung.Code;
                            a.DocumentId = documentId;
                            a.OrganId = ConfigurationManager.AppSettings["OrganId"];
                            a.PromulgationDate = objdata_SuaDoiBoSung.PromulgationDate;
                            lstResponseFor.Add(a);

                            vb.ResponseFor = JsonConvert.SerializeObject(lstResponseFor);
                        }
                        break;
                    case 3: // Thay thế
                        // Each replaced document gives one ReplacementInfo holding its DocumentId
                        // and an array of all its recipient organ ids, sized to the recipient
                        // count.
                        if (rlbChoiceThayThe.Items.Count() > 0)
                        {
                            ReplacementInfoList RPIL = new ReplacementInfoList();
                            foreach (RadListBoxItem item in rlbChoiceThayThe.Items)
                            {
                                var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiDetailByDocumentId(item.Value);
                                if (objdata != null)
                                {
                                    ReplacementInfo a = new ReplacementInfo();
                                    a.DocumentId = objdata.DocumentId;
                                    List<EdXML102.Header.To> lstToxx = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(objdata.ToList).ToList();
                                    int i = 0;
                                    string[] organIdList = new string[lstToxx.Count];
                                    foreach (EdXML102.Header.To objTo in lstToxx)
                                    {
                                        organIdList[i++] = objTo.OrganId;
                                    }
                                    a.OrganIdList = organIdList;
                                    RPIL.ReplacementInfo.Add(a);
                                }
                            }
                            vb.ReplacementInfoList = JsonConvert.SerializeObject(RPIL);
                        }
                        break;
                }
            }
            // The record is saved as not released with display state 1; loadDetail selects the
            // business type by its text only when isRelease is true.
            vb.isRelease = false; // ban hành vbdt
            vb.TrangThaiHienThi = 1;
            db.SubmitChanges();
            // Response.Redirect without the false argument ends the response at this point.
            Response.Redirect("/Mobile/VBDi/VBDaKy.aspx");
        }

        /// <summary>
        /// Builds the recipient tree as a flat list: one node per active department matching the
        /// party flag, keyed by department Id and carrying its contact code, then one child per
        /// active contact whose PhongBan contains #name; for that department. A contact in two
        /// departments gets two nodes with the same value.
        /// </summary>
        private void bindCanBoTreeList()
        {
            var objDanhBa = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            bool isDang = rbIsDang.SelectedValue == "1";
            var objPhongBan = db.DM_PhongBans.Where(o => o.TrangThai == true
                                                   && (
                                                   (isDang == true && o.IsDang == true)
                                                   || (isDang == false && (o.IsDang == null || o.IsDang != true))
                                                   )
                                              ).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> lstTreeNodeParrent = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> lstTreeNodeSub = new List<clsCanBoXuLyTreeNode>();
            foreach (DM_PhongBan item in objPhongBan)
            {
                clsCanBoXuLyTreeNode objPhongBanTree = new clsCanBoXuLyTreeNode();
                objPhongBanTree.NodeID = item.Id.ToString();
                objPhongBanTree.NodeTitle = item.TenPhongBan;
                objPhongBanTree.LienHe = item.TenNguoiLienHe;
                lstTreeNodeParrent.Add(objPhongBanTree);
            }
            var chucVu = db.DM_ChucVus;
            foreach (clsCanBoXuLyTreeNode parentNodeItem in lstTreeNodeParrent)
            {
                foreach (DanhBa item in objDanhBa)
                {
                    if (item.PhongBan != null && item.PhongBan.Contains("#" + parentNodeItem.NodeTitle + ";"))
                    {
                        clsCanBoXuLyTreeNode objcanboTree = new clsCanBoXuLyTreeNode();
                        objcanboTree.NodeID = item.MaDanhBa;
                        objcanboTree.NodeTitle = item.HoVaTen;
                        if (item.ChucVu != null)
                        {
                            // ChucVu holds entries of the form id#...; and the first entry's id is
                            // looked up in DM_ChucVus, its code appended after the name, so a node
                            // reads Name - code.
                            String[] arrCV = item.ChucVu.Split(';');
                            if (arrCV[0].Count() > 0)
                            {
                                String[] arrCVx = arrCV[0].Split('#');
                                objcanboTree.NodeTitle = objcanboTree.NodeTitle + " - " + chucVu.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCVx[0])).MaChucVu;
                            }
                        }
                        objcanboTree.ParentNode = parentNodeItem.NodeID.ToString();
                        lstTreeNodeSub.Add(objcanboTree);
                    }
                }
            }
            // Departments come first and people follow in one list; DataFieldID and
            // DataFieldParentID let the tree nest each person under the node whose NodeID equals
            // their ParentNode.
            foreach (clsCanBoXuLyTreeNode item in lstTreeNodeSub)
            {
                lstTreeNodeParrent.Add(item);
            }
            rtvLuongXuLy.DataSource = lstTreeNodeParrent;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();
            // Saved under the page key for hlSubmit_Click, which maps checked node values back to
            // these entries.
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = lstTreeNodeParrent;
        }

        /// <summary>
        /// When checked with a node selected, it checks the nodes below that node; with none
        /// selected it checks only top-level nodes, whose FullPath holds no slash. Unchecking
        /// clears every node.
        /// </summary>
        protected void cbCheckAllLXL_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCheckAllLXL.Checked)
            {
                if (rtvLuongXuLy.SelectedNode != null)
                {
                    foreach (var node in rtvLuongXuLy.SelectedNode.GetAllNodes())
                    {
                        node.Checked = true;
                    }
                }
                else
                {
                    foreach (var node in rtvLuongXuLy.GetAllNodes())
                    {
                        if (!node.FullPath.Contains("/"))
                        {
                            node.Checked = true;
                        }
                    }
                }
            }
            else
            {
                foreach (var node in rtvLuongXuLy.GetAllNodes())
                {
                    node.Checked = false;
                }
            }
        }

        /// <summary>
        /// Adds the chosen document to the recall list, then searches for it again by DocumentId,
        /// takes the result with the latest CreateDate and adds each of its recipients not yet
        /// listed to the recipient list. The combo is emptied afterwards so the next search starts
        /// blank.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBTHuHoi.SelectedValue != null && rcbChoiceVBTHuHoi.SelectedValue != null)
            {
                string a = rcbChoiceVBTHuHoi.Text;
                RadListBoxItem rb = new RadListBoxItem(a, rcbChoiceVBTHuHoi.SelectedValue);
                rlbThuHoi.Items.Add(rb);

                var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBTHuHoi.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                if (objdata != null)
                {
                    List<EdXML102.Header.To> lstTo = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(objdata.ToList);
                    foreach (EdXML102.Header.To item in lstTo)
                    {
                        if (rlbDVN.FindItemByValue(item.OrganId) == null)
                        {
                            RadListBoxItem rbx = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                            rlbDVN.Items.Add(rbx);
                        }
                    }
                }
                rcbChoiceVBTHuHoi.SelectedValue = null;
                rcbChoiceVBTHuHoi.Text = "";
                rcbChoiceVBTHuHoi.Focus();
            }
        }

        /// <summary>
        /// Searches only from two typed characters; shorter text binds an empty list, which clears
        /// earlier results from the dropdown.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<ChoiceVBDi> lst = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                foreach (var item in Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text))
                {
                    ChoiceVBDi a = new ChoiceVBDi();
                    a.Code = item.Code;
                    a.Subject = item.Subject;
                    a.DocumentId = item.DocumentId;
                    a.PromulgationDate = item.PromulgationDate.ToString("dd/MM/yyyy");
                    lst.Add(a);
                }
            }
            rcbChoiceVBTHuHoi.DataSource = lst;
            rcbChoiceVBTHuHoi.DataBind();
        }

        /// <summary>
        /// Value is the DocumentId the selection handler passes on; text is Code_date_Subject with
        /// the date already formatted as dd/MM/yyyy.
        /// </summary>
        protected void rcbChoiceVBTHuHoi_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }

        /// <summary>
        /// Holds one search result for the recall and replacement combos; PromulgationDate is kept
        /// as preformatted text for the item label.
        /// </summary>
        class ChoiceVBDi
        {
            private string _DocumentId;
            private string _Subject;
            private string _Code;
            private string _PromulgationDate;

            public string DocumentId
            {
                get
                {
                    return this._DocumentId;
                }
                set
                {
                    this._DocumentId = value;
                }
            }

            public string Subject
            {
                get
                {
                    return this._Subject;
                }
                set
                {
                    this._Subject = value;
                }
            }

            public string Code
            {
                get
                {
                    return this._Code;
                }
                set
                {
                    this._Code = value;
                }
            }

            public string PromulgationDate
            {
                get
                {
                    return this._PromulgationDate;
                }
                set
                {
                    this._PromulgationDate = value;
                }
            }

        }

        /// <summary>
        /// Holds one recipient search result: its code, used as the item value, and its title.
        /// </summary>
        class DVN
        {
            private string _MaDinhDanhDonVi;
            private string _Title;


            public string MaDinhDanhDonVi
            {
                get
                {
                    return this._MaDinhDanhDonVi;
                }
                set
                {
                    this._MaDinhDanhDonVi = value;
                }
            }

            public string Title
            {
                get
                {
                    return this._Title;
                }
                set
                {
                    this._Title = value;
                }
            }

        }

        /// <summary>
        /// Changing the type empties the replacement, recipient and recall lists, shows the panel
        /// for codes 1 or 3, and sets the reason to the type's catalog name; codes are compared as
        /// strings.
        /// </summary>
        protected void rcbLoaiNghiepVu_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            rlbChoiceThayThe.Items.Clear();
            rlbDVN.Items.Clear();
            rlbThuHoi.Items.Clear();
            if (rcbLoaiNghiepVu.SelectedValue != null)
            {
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
                var objnv = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(rcbLoaiNghiepVu.SelectedValue));
                if (objnv != null)
                {
                    txtDocReason.Text = objnv.TenLoaiNghiepVu;
                }
            }
        }

        /// <summary>
        /// Binds active business types ordered by Ma, with Ma as the item value, so the string
        /// codes used in the switches above must match Ma.
        /// </summary>
        public void BindLoaiNghiepVu()
        {
            var objData = db.tblDMLoaiNghiepVus.Where(o => o.idActive.Value == true).OrderBy(o => o.Ma);
            rcbLoaiNghiepVu.DataSource = objData;
            rcbLoaiNghiepVu.DataValueField = "Ma";
            rcbLoaiNghiepVu.DataTextField = "TenLoaiNghiepVu";
            rcbLoaiNghiepVu.DataBind();
        }

        /// <summary>
        /// Item text is code_title and the value is the code, the form rlbDVN items use elsewhere.
        /// </summary>
        protected void rcbChoiceDVN_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Text = ((DVN)e.Item.DataItem).MaDinhDanhDonVi + "_" + ((DVN)e.Item.DataItem).Title;
            e.Item.Value = ((DVN)e.Item.DataItem).MaDinhDanhDonVi;
        }

        protected void rcbChoiceDVN_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceDVN.SelectedValue != null)
            {
                // A code already in the recipient list is not added twice; the combo is cleared
                // either way.
                if (rlbDVN.FindItemByValue(rcbChoiceDVN.SelectedValue) == null)
                {
                    RadListBoxItem rb = new RadListBoxItem(rcbChoiceDVN.Text, rcbChoiceDVN.SelectedValue);
                    rlbDVN.Items.Add(rb);
                }
                rcbChoiceDVN.SelectedValue = null;
                rcbChoiceDVN.Text = "";
                rcbChoiceDVN.Focus();
            }
        }

        /// <summary>
        /// Same two-character rule as the document search; results come from the recipient text
        /// search of the web service.
        /// </summary>
        protected void rcbChoiceDVN_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<DVN> lst = new List<DVN>();
            if (e.Text.Length >= 2)
            {
                foreach (var item in Old_App_Code.wsCache.GetWebService().LT_getNoiNhanByText_Take10(e.Text))
                {
                    DVN Donvi = new DVN();
                    Donvi.MaDinhDanhDonVi = item.MaDinhDanhDonVi;
                    Donvi.Title = item.Title;
                    lst.Add(Donvi);
                }
            }
            rcbChoiceDVN.DataSource = lst;
            rcbChoiceDVN.DataBind();
        }

        /// <summary>
        /// Same search as the recall combo, feeding the replacement combo.
        /// </summary>
        protected void rcbChoiceVBThayThe_ItemsRequested(object sender, RadComboBoxItemsRequestedEventArgs e)
        {
            List<ChoiceVBDi> lst = new List<ChoiceVBDi>();
            if (e.Text.Length >= 2)
            {
                foreach (var item in Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(e.Text))
                {
                    ChoiceVBDi a = new ChoiceVBDi();
                    a.Code = item.Code;
                    a.Subject = item.Subject;
                    a.DocumentId = item.DocumentId;
                    a.PromulgationDate = item.PromulgationDate.ToString("dd/MM/yyyy");
                    lst.Add(a);
                }
            }
            rcbChoiceVBThayThe.DataSource = lst;
            rcbChoiceVBThayThe.DataBind();
        }

        protected void rcbChoiceVBThayThe_ItemDataBound(object sender, RadComboBoxItemEventArgs e)
        {
            e.Item.Value = ((ChoiceVBDi)e.Item.DataItem).DocumentId;
            e.Item.Text = ((ChoiceVBDi)e.Item.DataItem).Code + "_" + ((ChoiceVBDi)e.Item.DataItem).PromulgationDate + "_" + ((ChoiceVBDi)e.Item.DataItem).Subject;
        }

        /// <summary>
        /// Adds the chosen document to the replacement list and copies its recipients into the
        /// recipient list like the recall handler. Errors from the lookup are swallowed, leaving
        /// the added item in place and the combo not cleared.
        /// </summary>
        protected void rcbChoiceVBThayThe_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbChoiceVBThayThe.SelectedValue != null)
            {
                string a = rcbChoiceVBThayThe.Text;
                RadListBoxItem rb = new RadListBoxItem(a, rcbChoiceVBThayThe.SelectedValue);
                rlbChoiceThayThe.Items.Add(rb);
                try
                {
                    var objdata = Old_App_Code.wsCache.GetWebService().LT_getVBDiLst_Take10(rcbChoiceVBThayThe.SelectedValue).OrderByDescending(o => o.CreateDate).FirstOrDefault();
                    if (objdata != null)
                    {
                        List<EdXML102.Header.To> lstTo = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(objdata.ToList);
                        foreach (EdXML102.Header.To item in lstTo)
                        {
                            if (rlbDVN.FindItemByValue(item.OrganId) == null)
                            {
                                RadListBoxItem rbx = new RadListBoxItem(item.OrganId + "_" + item.OrganName, item.OrganId);
                                rlbDVN.Items.Add(rbx);
                            }
                        }
                    }
                    rcbChoiceVBThayThe.SelectedValue = null;
                    rcbChoiceVBThayThe.Text = "";
                    rcbChoiceVBThayThe.Focus();
                }
                catch (Exception ex) { }


            }
        }

        /// <summary>
        /// Appends every row of tblALLCVs as a recipient, skipping codes already listed, then
        /// clears the recipient search combo.
        /// </summary>
        protected void hlAllCV_Click(object sender, EventArgs e)
        {
            foreach (var item in db.tblALLCVs)
            {
                if (rlbDVN.FindItemByValue(item.MaDinhDanhDonVi) == null)
                {
                    RadListBoxItem rb = new RadListBoxItem(item.MaDinhDanhDonVi + "_" + item.Title, item.MaDinhDanhDonVi);
                    rlbDVN.Items.Add(rb);
                }
            }
            rcbChoiceDVN.SelectedValue = null;
            rcbChoiceDVN.Text = "";
            rcbChoiceDVN.Focus();
        }

        /// <summary>
        /// Value 0 is the item that means no file, which clears url; any other value loads that
        /// attachment's path.
        /// </summary>
        protected void rcbFilesLst_SelectedIndexChanged(object sender, RadComboBoxSelectedIndexChangedEventArgs e)
        {
            if (rcbFilesLst.SelectedValue.ToString().Equals("0"))
            {
                url = "";
                return;
            }
            var objFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
            url = objFile.Path;
        }

        /// <summary>
        /// Signs the chosen PDF attachment: converts the on-screen position to page coordinates,
        /// calls the remote signing service with the PDF, a signature image and the PIN, writes the
        /// result next to the source file and points the attachment row at it. Any exception shows
        /// its message in lblStatus.
        /// </summary>
        protected void btnKySo_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] pdfArray = null;
                byte[] signImageArray = null;
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                // The status change only reaches the database with the SubmitChanges after a
                // successful signing; an early return or an exception leaves it unsaved.
                db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id).SignStatus = 3;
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
                // url is set again from the chosen row because it holds no value on a postback
                // unless a handler sets it.
                var objFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(Convert.ToInt32(rcbFilesLst.SelectedValue)));
                url = objFile.Path;

                int pageNum = Convert.ToInt32(txtPageNum.Text);
                // Screen coordinates are divided by scale and rounded: a value of 120 becomes 200.
                // Negative values are then turned positive.
                int posX = (int)Math.Round(Convert.ToInt32(txtSigX.Text) / scale, 0);
                int posY = (int)Math.Round(Convert.ToInt32(txtSigY.Text) / scale, 0);

                posX = Math.Abs(posX);
                posY = Math.Abs(posY);

                // Page size from the client is scaled the same way, so position and size share one
                // unit.
                int pageHeight = (int)Math.Round(Convert.ToInt32(txtPageHeight.Text) / scale, 0);
                int pageWidth = (int)Math.Round(Convert.ToInt32(txtPageWidth.Text) / scale, 0);

                string username = this.User.Identity.Name;
                var objDB = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == username);

                //Mặc định kích thước hiển thị file 140 x 140
                int SigWidth = 140;
                int SigHeight = 140;
                string filepath = url;
                // The stored site-relative path becomes a file path by turning slashes into
                // backslashes and appending it to the application root.
                filepath = filepath.Replace("/", "\\");
                string pdfpath = HttpContext.Current.Server.MapPath("~") + filepath;
                // Every .pdf in the path is replaced, so x.pdf becomes x_signed3.pdf, and signing
                // that file again gives x_signed3_signed3.pdf.
                string pdfChuky = pdfpath.Replace(".pdf", "_signed3.pdf");

                // The image is read from the file named by the DongDauPhatHanhPic setting, mapped
                // under the application root the same way as the PDF.
                string pathSig = ConfigurationManager.AppSettings["DongDauPhatHanhPic"];
                pathSig = pathSig.Replace("/", "\\");
                pathSig = HttpContext.Current.Server.MapPath("~") + pathSig;
                int renderX = posX;
                // Screen positions count from the top, while PDF page coordinates count from the
                // bottom, so y is flipped and the 140-unit image height subtracted. Example: page
                // height 840 and top offset 167 give 840 - 167 - 140 = 533.
                int renderY = (int)Math.Round((double)(pageHeight - posY - SigHeight), 0);
                // Keeps the image on the page: with page width 595, an x of 500 would reach 640,
                // so it is pulled back to 455.
                if ((renderX + SigWidth) > pageWidth)
                {
                    renderX = (int)Math.Round((double)(pageWidth - SigWidth), 0);
                }
                // Clamps y to the range 0 to page height minus image height, so an offset near the
                // bottom edge still leaves the image inside the page.
                if (renderY < 0)
                {
                    renderY = 0;
                }
                if (renderY > (pageHeight - SigHeight))
                {
                    renderY = (int)Math.Round((double)(pageHeight - SigHeight), 0);
                }
                if (renderX < 0)
                {
                    renderX = 0;
                }
                int Width = SigWidth;
                int Height = SigHeight;
                pdfArray = System.IO.File.ReadAllBytes(pdfpath);
                if (!System.IO.Path.GetExtension(pdfpath).Equals(".pdf"))
                {
                    lblStatus.Text = "Chỉ hỗ trợ ký số với tập tin pdf";
                    return;
                }
                signImageArray = System.IO.File.ReadAllBytes(pathSig);

                // ServicePointManager settings are static, so these protocol choices hold for
                // every later outgoing connection in the process, not only this call.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Client certificate read from App_Data with the password from the
                // SignCertificatePassword setting; it is attached to the signing proxy, whose
                // address comes from the SignMobileURL setting.
                X509Certificate2 myCertificate = new X509Certificate2(this.Server.MapPath("~/App_Data/APP_ID_VGCA_Application_Provider_certificate.p12"), System.Configuration.ConfigurationManager.AppSettings["SignCertificatePassword"]);
                byte[] outPDFArray;
                Old_App_Code.WSSignPDF.SignPDF siginProxy = new Old_App_Code.WSSignPDF.SignPDF();
                siginProxy.ClientCertificates.Add(myCertificate);
                siginProxy.Url = System.Configuration.ConfigurationManager.AppSettings["SignMobileURL"];

                // Passes the PDF, the image, the PIN, the DongDauPhatHanh setting, the signer's
                // full name from the contact record of the current account, the page number and
                // the clamped box; a missing contact record makes objDB null and throws here.
                outPDFArray = siginProxy.Sign(pdfArray, signImageArray, txtPIN.Text, System.Configuration.ConfigurationManager.AppSettings["DongDauPhatHanh"], 0, objDB.HoVaTen, pageNum, renderX, renderY, Width, Height, "http://tsa.ca.gov.vn");
                System.IO.File.WriteAllBytes(pdfChuky, outPDFArray);
                // The row is renamed with the same replacement as the output file so its Path and
                // Name point at the signed copy, which the SubmitChanges below saves together with
                // the status.
                objFile.Name = objFile.Name.Replace(".pdf", "_signed3.pdf");
                objFile.Path = objFile.Path.Replace(".pdf", "_signed3.pdf");
                db.SubmitChanges();
                lblStatus.Text = "Đã ký tập tin: " + objFile.Name;
                // Rebinding selects the first PDF again, so the renamed file is found by its new
                // name and reselected, and url then shows the signed copy.
                bindrcbFilesLst();

                RadComboBoxItem idsel = rcbFilesLst.Items.FindItemByText(objFile.Name);
                if (idsel != null)
                {

                    idsel.Selected = true;
                    url = objFile.Path;
                    // Clearing the image URL after a successful signing leaves the image unset for
                    // the page that is shown next.
                    sigImageurl = "";
                }
                lblStatus.Visible = true;

            }
            catch (Exception ex)
            {
                // Exceptions from parsing the number fields, the file reads or the signing call
                // all end here, with the message shown to the user.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }

        }
    }
}
