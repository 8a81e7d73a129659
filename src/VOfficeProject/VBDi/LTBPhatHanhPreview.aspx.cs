/*
 * Shows a read-only preview of one outgoing record, chosen by the "Id" query value, and lets the
 * user release it. Page_Load fills the labels on the first request. It then builds the processing
 * tree and marks in it only the people stored in the record's LuongXuLy, so the tree must be bound
 * before it is marked. The field db serves loading and the attachment grid, while the submit
 * handler opens its own context. A random page key kept in ViewState separates this page's Session
 * entries from those of other open pages in the same session.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Collections.Generic;
using EdXML102.Header;
using EdXML102;
using VOfficeProject.LienThong;

namespace VOfficeProject.VBDi
{
    public partial class LTBPhatHanhPreview : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
 
                // The random key gives each page instance its own Session slots, so two previews
                // open in one session keep separate tree data.
                ViewState["_PageID"] = new Random().Next().ToString();
                // Both slots are cleared on first load so data from an earlier page with the same
                // key cannot be read.
                Session["LuongXuLy" + ViewState["_PageID"]] = null;
                Session["rtvLuongXuLy" + ViewState["_PageID"]] = null;
                loadDetail();
            }

        }
        private void loadDetail()
        {

            User user = db.Users.FirstOrDefault(o => o.Account == User.Identity.Name);

            // A missing "Id" throws a NullReferenceException, and a non-numeric one throws a
            // FormatException, so the page needs a valid numeric Id.
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
            lblTrichYeu.Text = detail.TrichYeu;
            if (detail.VanBanLienQuan != null)
            {
                string id = detail.VanBanLienQuan;
                // When the "vbden;" marker is present, only the text before its first occurrence
                // is kept and spaces are removed, e.g. "12; 15;vbden;" becomes "12;15;".
                if (id.Contains("vbden;"))
                {
                    id = id.Substring(0, id.IndexOf("vbden;"));
                    id = id.Replace(" ", "");
                    // An existing VBDenSelected value is never overwritten.
                    if (Session["VBDenSelected"] == null)
                    {
                        Session["VBDenSelected"] = id;
                    }
                }
                List<long> idList = new List<long>();
                // Ids are gathered only when the string has a ';', so "12" alone yields an empty
                // list and no numbers are shown, while "12;15;" yields 12 and 15.
                if (id.Contains(";"))
                {
                    foreach (var strid in id.Split(';'))
                    {
                        if (strid.Length > 0)
                        {
                            // Parts that are not numbers or are beyond the Int32 range are skipped
                            // by the empty catch.
                            try
                            {
                                idList.Add(Convert.ToInt32(strid));
                            }
                            catch (Exception exx) { }
                        }
                    }
                }
                foreach (VanBanDen_garlero vbden in db.VanBanDen_nqts.Where(o => idList.Contains(o.Id)))
                {
                    // Each matching record appends its SoGhiSo plus ';', e.g. "01/ABC;02/ABC;".
                    lblTraLoiCongVan.Text += vbden.SoGhiSo + ";";
                }
            }

            // FirstOrDefault followed by a member access throws if the LoaiVanBanId has no
            // matching row; the same holds for the lookups on DoMatId and DoKhanId.
            lblLoaiVanBan.Text = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id.Equals(detail.LoaiVanBanId)).TenLoaiVanBan;
            lblSoVanBan.Text = detail.SoGhiSo;
            lblYKien.Text = detail.GhiChu;
            lblTenLanhDao.Text = detail.KyNhan;
            lblPhongSoanThao.Text = detail.DonViSoanThao;
            if (detail.NgayVanBan != null)
            {
                lblNgayPhatHanh.Text = detail.NgayVanBan.Value.ToString("dd/MM/yyyy");
            }
            if (detail.HanXuLy != null)
            {
                lblHanXuLy.Text = detail.HanXuLy.Value.ToString("dd/MM/yyyy");
            }

            lblMucMat.Text = db.DM_DoMats.FirstOrDefault(o => o.Id.Equals(detail.DoMatId)).TenDoMat;
            lblMucKhan.Text = db.DM_DoKhans.FirstOrDefault(o => o.Id.Equals(detail.DoKhanId)).TenDoKhan;

            cbIsHoiBao.Checked = Convert.ToBoolean(detail.HoiBao);
            var isdang = detail.IsDang != null ? detail.IsDang.Value : false;
            // IsDang chooses which departments form the tree, and a null IsDang counts as false.
            bindCanBoTreeList(isdang);
            // This must run after the tree is bound, because setCheck walks the nodes that binding
            // creates.
            setCheck(rtvLuongXuLy, detail.LuongXuLy);
            lblNoiNhanKhac.Text = detail.DonViNhanHoSo;
            if (detail.SteeringType != null)
            {
                lblLoaiChiDao.Text = rfLienThongBo.getTenLoaiChiDao(detail.SteeringType);
            }
            if (detail.BussinessDocType != null)
            {
                lblLoaiNghiepVu.Text = db.tblDMLoaiNghiepVus.FirstOrDefault(o => o.Ma.Equals(detail.BussinessDocType)).TenLoaiNghiepVu;
            }

            lblDocReason.Text = detail.BussinessDocReason;
            if (detail.Paper != null)
            {
                rcbIsPager.Checked = Convert.ToBoolean(detail.Paper);
            }
            divThayThe.Visible = false;
            divThuHoi.Visible = false;
            // Type 3 lists the DocumentIds read from the JSON in ReplacementInfoList, and type 1
            // lists those read from ResponseFor; any other type leaves both panels hidden.
            if (detail.BussinessDocType == 3)
            {
                divThayThe.Visible = true;
                rlbChoiceThayThe.Items.Clear();
                if (detail.ReplacementInfoList != null)
                {
                    var root = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<EdXML102.Header.ReplacementInfoList>(detail.ReplacementInfoList);
                    foreach (var itm in root.ReplacementInfo)
                    {
                        var newitem = new Telerik.Web.UI.RadListBoxItem(itm.DocumentId, itm.DocumentId);
                        rlbChoiceThayThe.Items.Add(newitem);
                    }
                }
            }
            if (detail.BussinessDocType == 1)
            {
                divThuHoi.Visible = true;
                rlbThuHoi.Items.Clear();
                if (detail.ResponseFor != null)
                {
                    List<ResponseFor> lstResponseFor = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<ResponseFor>>(detail.ResponseFor);
                    foreach (var itm in lstResponseFor)
                    {
                        // A DocumentId that appears twice in ResponseFor is added only once.
                        if (rlbThuHoi.FindItemByValue(itm.DocumentId) == null)
                        {
                            var newitem = new Telerik.Web.UI.RadListBoxItem(itm.DocumentId, itm.DocumentId);
                            rlbThuHoi.Items.Add(newitem);
                        }
                    }
                }
            }
            if (detail.ToList != null)
            {
                var listTo = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<To>>(detail.ToList);
                foreach (var itm in listTo)
                {
                    // The item text is "OrganId_OrganName", e.g. "G01_Department", and its value
                    // is OrganId alone.
                    var newitem = new Telerik.Web.UI.RadListBoxItem(itm.OrganId + "_" + itm.OrganName, itm.OrganId);
                    rlbDVN.Items.Add(newitem);
                }
            }
        }


        /// <summary>
        /// Builds a flat list in which departments are roots and staff are children, then binds it
        /// to the tree through NodeID and ParentNode and stores it in Session. A staff member
        /// belongs to a department when PhongBan contains "#&lt;department name&gt;;", so the match
        /// uses the department name, not its Id. Someone whose PhongBan names two departments
        /// appears under both.
        /// </summary>
        private void bindCanBoTreeList(bool isDang = false)
        {
            var dt = db.DanhBas.Where(o => o.TrangThai == true).OrderBy(o => o.ThuTu);
            // With isDang true only departments with IsDang true are taken; with false, those with
            // IsDang null or false.
            var dtpb = db.DM_PhongBans.Where(o => o.TrangThai == true && ((isDang == true && o.IsDang == true) || (isDang == false && (o.IsDang == null || o.IsDang != true)))).OrderBy(o => o.ThuTu);
            List<clsCanBoXuLyTreeNode> lstNode = new List<clsCanBoXuLyTreeNode>();
            List<clsCanBoXuLyTreeNode> lstNodeCbo = new List<clsCanBoXuLyTreeNode>();
            foreach (var itm in dtpb)
            {
                var newNode = new clsCanBoXuLyTreeNode();
                newNode.NodeID = itm.Id.ToString();
                newNode.NodeTitle = itm.TenPhongBan;
                newNode.LienHe = itm.TenNguoiLienHe;
                lstNode.Add(newNode);
            }
            var dmcv = db.DM_ChucVus;
            foreach (var itm in lstNode)
            {
                foreach (var itmcb in dt)
                {
                    if (itmcb.PhongBan != null)
                        if (itmcb.PhongBan.Contains("#" + itm.NodeTitle + ";"))
                        {
                            var newCBO = new clsCanBoXuLyTreeNode();
                            newCBO.NodeID = itmcb.MaDanhBa;
                            newCBO.NodeTitle = itmcb.HoVaTen;

                            #region Them chuc vu
                            if (itmcb.ChucVu != null)
                            {
                                string[] arrCanBo = itmcb.ChucVu.Split(';');
                                // Only the first ';' part of ChucVu is used, and the text before
                                // its '#' is taken as a DM_ChucVus Id. For example "5#x;7#y"
                                // appends " - " plus the MaChucVu of row 5. A non-numeric Id or a
                                // missing row throws.
                                if (arrCanBo[0].Count() > 0)
                                {
                                    string[] arrCV = arrCanBo[0].Split('#');
                                    newCBO.NodeTitle += " - " + dmcv.FirstOrDefault(o => o.Id == Convert.ToInt32(arrCV[0])).MaChucVu;

                                }
                            }
                            #endregion
                            newCBO.ParentNode = itm.NodeID.ToString();


                            lstNodeCbo.Add(newCBO);
                        }
                }
            }
            // Staff are appended after all departments, so each parent row comes before its
            // children in the bound list.
            foreach (var itmc in lstNodeCbo)
            {
                lstNode.Add(itmc);
            }
            rtvLuongXuLy.DataSource = lstNode;
            rtvLuongXuLy.DataTextField = "NodeTitle";
            rtvLuongXuLy.DataValueField = "NodeID";
            rtvLuongXuLy.DataFieldID = "NodeID";
            rtvLuongXuLy.DataFieldParentID = "ParentNode";
            rtvLuongXuLy.DataBind();
            Session["rtvLuongXuLy" + ViewState["_PageID"]] = lstNode;
        }
        /// <summary>
        /// Hides every node, then shows those whose Value matches a NodeID parsed from the
        /// LuongXuLy text. For each person found, the department is the text before the first '#'
        /// of their PhongBan. If that department's TenNguoiLienHe is this person, the parent
        /// department is also checked. Otherwise the parent is only made visible. A null LuongXuLy
        /// leaves the tree unchanged.
        /// </summary>
        private void setCheck(Telerik.Web.UI.RadTreeView rv, string lxl)
        {
            if (lxl != null)
            {
                var lst = XuLy.Convert_LuongXuLy_toList_VBD(lxl);

                foreach (var itm in rv.GetAllNodes())
                {
                    itm.Visible = false;
                    var check = lst.FirstOrDefault(o => o.NodeID == itm.Value);
                    if (check != null)
                    {
                        itm.Visible = true;
                        // A NodeID may carry ';' characters, which are removed to get the MaDanhBa
                        // used in the lookup.
                        string maDanhBa = check.NodeID.Replace(";", "");
                        DanhBa cb = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(maDanhBa));
                        if (cb != null)
                        {
                            var arrPB = cb.PhongBan.Split('#');
                            string Idphong = arrPB[0];
                            var phongcheck = db.DM_PhongBans.FirstOrDefault(o => o.Id.Equals(Idphong) && o.TenNguoiLienHe.Equals(maDanhBa));


                            if (phongcheck != null)
                            {
                                if (itm.ParentNode != null)
                                {
                                    itm.ParentNode.Visible = true;
                                    itm.ParentNode.Checked = true;
                                    itm.Checked = true;
                                }
                            }
                            else
                            {
                                if (itm.ParentNode != null)
                                {
                                    itm.ParentNode.Visible = true;
                                    itm.Checked = true;
                                }

                            }



                        }

                    }
                }
            }
        }
        /// <summary>
        /// Attachments are the rows whose VanBanFileId equals the query Id.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"]));
        }

        protected void rgDinhKem_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {

        }

        protected void hlBack_Click(object sender, EventArgs e)
        {
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            // Returns to the edit page of the same record, opened in new-window mode.
            Response.Redirect("/VBDi/VBDaDaKy_PhatHanh.aspx?act=edit&newwin=1&Id=" + Id.ToString());
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // A separate context is used here, so the record loaded below is tracked and saved by
            // this context only.
            DataClassesDataContext db = new DataClassesDataContext();
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            VanBanDi_garlero detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            #region Gửi tới dvnb qua trục
            if (detail.ToList != null)
            {
                if (new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<To>>(detail.ToList).Count() > 0)
                {
                    // GuiVBDi runs only when the recipient list is non-empty. A result above zero
                    // is treated as failure: 1 and 2 have their own messages, and any other
                    // positive value gets the packaging message.
                    int rs = rfLienThongBo.GuiVBDi((int)detail.Id, User.Identity.Name);
                    if (rs > 0)
                    {
                        switch (rs)
                        {
                            case 1: lblStatus.Text = "Trục từ chối nhận văn bản. Liên hệ quản trị hệ thống để được hỗ trợ!"; break;
                            case 2: lblStatus.Text = "Lỗi kết nối đển trục. Liên hệ quản trị hệ thống để được hỗ trợ!"; break;
                            default: lblStatus.Text = "Lỗi đóng gói tạp tin edoc(có thể tập tin đính kèm quá lớn); vui lòng thử lại!"; break;
                        }
                        lblStatus.Visible = true;
                        // On failure the handler returns before isRelease is set, so the record
                        // stays unreleased and the window stays open.
                        return;
                    }
                    detail.isRelease = true;
                    db.SubmitChanges();

                }

            }
            #endregion
            // This runs both after a successful send and when there are no recipients, so in
            // either case the record is marked released.
            detail.isRelease = true;
            db.SubmitChanges();


            // The script is registered only after the save, so CloseAndRebind runs in the browser
            // once the record is stored.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
