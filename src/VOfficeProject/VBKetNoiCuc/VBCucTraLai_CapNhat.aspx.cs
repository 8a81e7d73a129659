/*
 * Loads the incoming document identified by the "Id" query string into an edit form, lets the user
 * change its fields and attach up to three files, and saves the changes through the shared web
 * service. Page_Load fills the lookup combos and the form only on the first request.
 * hlSubmit_Click fetches the same record again, copies the form values over it, calls
 * UpdateDV_guiVB, and on success closes the dialog with a client script. The processing-flow tree
 * is built from a flat list of nodes that point to their parents, and its node event handler sets
 * icons and expansion. The attachment grid loads and deletes attachments keyed by the same Id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucTraLai_CapNhat : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the "cvName" app setting when the page is constructed. It is the default
        /// sender text and the title of the user node in the default tree. If the key is missing,
        /// the indexer returns null and ToString throws.
        /// </summary>
        string cvname = ConfigurationManager.AppSettings["cvName"].ToString();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the user's edits across postbacks. Rebinding
            // on a postback would reset the controls to stored values before hlSubmit_Click reads
            // them.
            if (!IsPostBack)
            {
                loadDetail();
            }
        }

        /// <summary>
        /// The lookups must be bound before the record's ids are assigned to SelectedValue, because
        /// a value can only be selected once its item exists. The defaults set in between are then
        /// overwritten by the record's values.
        /// </summary>
        private void loadDetail()
        {
            //NoiGui
            rcbNoiGui.DataSource = Old_App_Code.wsCache.GetWebService().getDMCoQuanGuiVB();
            rcbNoiGui.DataValueField = "MaDonVi";
            rcbNoiGui.DataTextField = "TenCoQuanDonVi";
            rcbNoiGui.DataBind();

            //LoaiVanBan

            rcbLoaiVanBan.DataSource = Old_App_Code.wsCache.GetWebService().getDMLoaiVB();
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            //MucDoKhan
            rcbMucKhan.DataSource = Old_App_Code.wsCache.GetWebService().getDMDoKhan();
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataBind();
            // This default selection is replaced at the end of this method by the record's
            // DoKhanId.
            rcbMucKhan.SelectedValue = "4";

            //Mật
            rcbMucMat.DataSource = Old_App_Code.wsCache.GetWebService().getDMDoMat();
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();
            rcbMucMat.SelectedValue = "4";
            rdpNgayBanHanh.SelectedDate = DateTime.Now;
            // This changes the display text of the selected item rather than choosing a different
            // item, so the sender name acts as free text that hlSubmit_Click reads back from
            // SelectedItem.Text.
            rcbNoiGui.SelectedItem.Text = cvname;
            // Passing null always produces the fixed three-node default tree.
            loadTreeView(null);

            // A missing Id converts to 0, and a non-numeric Id throws a FormatException.
            VOfficeProject.wsCuc.VanBanDen_garlero vb = VOfficeProject.Old_App_Code.wsCache.GetWebService().getVBDenTuNgaoiDetail(Convert.ToInt32(Request.QueryString["Id"]));
            
            txtSoVanBanGoc.Text = vb.SoGhiSo;

            rdpNgayBanHanh.SelectedDate = vb.NgayVanBan;
            rcbNoiGui.SelectedItem.Text = vb.NoiGui;
            // The record's numeric id is turned into a string to match the "Id" value field bound
            // to this combo.
            rcbLoaiVanBan.SelectedValue = vb.LoaiVanBanId.ToString();
            txtTrichYeu.Text = vb.TrichYeu;
            txtNguoiKy.Text = vb.NguoiKy;
            txtChucDanh.Text = vb.ChucDanhHienThi;            
            rcbMucMat.SelectedValue = vb.DoMatId.ToString();
            rcbMucKhan.SelectedValue = vb.DoKhanId.ToString();
                
        }

        /// <summary>
        /// Builds a flat list in which each entry names its parent through ParentNode, then binds
        /// the list to the tree and expands every node.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> lstLuongXuLy = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(xmlString);
                // Each row element must contain NodeID, Title, ParentNode, RoleID, Roles, DaDoc,
                // DaChoYKien, TrangThai and CongViec, because the indexer returns null for a
                // missing child.
                foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
                {
                    clsLuongXuLy lxl = new clsLuongXuLy();
                    lxl.NodeID = node["NodeID"].InnerText;
                    lxl.Title = node["Title"].InnerText;
                    // IsEmpty is true only for a self-closing element such as <ParentNode/>. An
                    // element written as <ParentNode></ParentNode> still assigns an empty string.
                    if (!node["ParentNode"].IsEmpty)
                    {
                        lxl.ParentNode = node["ParentNode"].InnerText;
                    }
                    if (!node["RoleID"].IsEmpty)
                    {
                        lxl.RoleID = node["RoleID"].InnerText;
                    }
                    if (!node["Roles"].IsEmpty)
                    {
                        lxl.Roles = node["Roles"].InnerText;
                    }
                    if (!node["DaDoc"].IsEmpty)
                    {
                        lxl.DaDoc = node["DaDoc"].InnerText;
                        // The child id is the parent id with a suffix. For example, node "A" gets
                        // child "ADaDoc", titled with the DaDoc text. Children are added to the
                        // list before their parent.
                        clsLuongXuLy rtn = newItem(lxl.NodeID + "DaDoc", lxl.DaDoc, lxl.NodeID);
                        lstLuongXuLy.Add(rtn);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        lxl.DaChoYKien = node["DaChoYKien"].InnerText;
                        clsLuongXuLy rtn = newItem(lxl.NodeID + "DaChoYKien", lxl.DaChoYKien, lxl.NodeID);
                        lstLuongXuLy.Add(rtn);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        lxl.TrangThai = node["TrangThai"].InnerText;
                        clsLuongXuLy rtn = newItem(lxl.NodeID + "TrangThai", lxl.TrangThai, lxl.NodeID);
                        lstLuongXuLy.Add(rtn);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        lxl.CongViec = node["CongViec"].InnerText;
                        clsLuongXuLy rtn = newItem(lxl.NodeID + "CongViec", lxl.CongViec, lxl.NodeID);
                        lstLuongXuLy.Add(rtn);
                    }
                    // The parent entry goes in after any detail children created above.
                    lstLuongXuLy.Add(lxl);
                }
            }
            else
            {
                //LuongXuLy
                clsLuongXuLy lxl_root = new clsLuongXuLy();
                // Any NodeID containing "root" gets the category icon in
                // rtvLuongXuLy_NodeDataBound.
                lxl_root.NodeID = ";root;";
                lxl_root.Title = "Luồng xử lý";
                lstLuongXuLy.Add(lxl_root);
                clsLuongXuLy lxl_p = new clsLuongXuLy();
                // The login name is used without surrounding semicolons, so the ";name;" test in
                // rtvLuongXuLy_NodeDataBound never matches these default nodes.
                lxl_p.NodeID = this.User.Identity.Name;
                lxl_p.ParentNode = ";root;";
                lxl_p.Title = cvname;
                lstLuongXuLy.Add(lxl_p);
                clsLuongXuLy lxl_c = new clsLuongXuLy();
                lxl_c.NodeID = "RenriRo";
                lxl_c.ParentNode = this.User.Identity.Name;
                lxl_c.Title = "Cơ quan cấp trên(Nơi nhận)";
                lstLuongXuLy.Add(lxl_c);
            }
            rtvLuongXuLy.DataSource = lstLuongXuLy;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
        }     
        /// <summary>
        /// Creates a leaf node with no RoleID or TrangThai, so it falls to the default icon and
        /// gets no tooltip.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy lxl = new clsLuongXuLy();
            lxl.NodeID = NodeID;
            lxl.Title = Title;
            lxl.ParentNode = ParentNode;
            return lxl;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // Numbers of two characters or fewer are rejected. For example, "12" fails and "123"
            // passes.
            if ((txtSoVanBanGoc.Text == null) ||( txtSoVanBanGoc.Text.Length <= 2))
            {
                lblStatus.Text = "Chưa nhập số văn bản gốc";
                return;
            }
            if (!this.rdpNgayBanHanh.SelectedDate.HasValue)
            {
                lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                return;
            }
            // The record is fetched again instead of kept from page load, so fields the form does
            // not show keep their stored values.
            VOfficeProject.wsCuc.VanBanDen_garlero vb = VOfficeProject.Old_App_Code.wsCache.GetWebService().getVBDenTuNgaoiDetail(Convert.ToInt32(Request.QueryString["Id"]));
            vb.TrichYeu = txtTrichYeu.Text;
            vb.NgayVanBan = this.rdpNgayBanHanh.SelectedDate.Value;
            // Arrival and transfer times are both set to the submission time.
            vb.NgayDen = vb.NgayChuyen = DateTime.Now;
            vb.NoiGui = rcbNoiGui.SelectedItem.Text;
            vb.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            vb.SoGhiSo = this.txtSoVanBanGoc.Text;
            vb.NguoiKy = txtNguoiKy.Text;            
            vb.DoMatId = Convert.ToInt32(this.rcbMucMat.SelectedValue);
            vb.DoKhanId = Convert.ToInt32(this.rcbMucKhan.SelectedValue);
            // These values are recomputed from the current text so they stay in step with the
            // edited fields.
            vb.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            vb.NoiGuiKhongDau = XuLy.ConvertVN(vb.NoiGui); ;
            vb.LoaiVanBanKhongDau = XuLy.ConvertVN(this.rcbLoaiVanBan.SelectedItem.Text);
            vb.ChucDanhHienThi = txtChucDanh.Text;

            // A slot left null means no file was uploaded for it, and it is passed to the service
            // as null.
            byte[] coQuanBanHanhFile = null;
            string coQuanBanHanh_Extention = null;
            byte[] trinhKyFile = null;
            string trinhKy_Extention = null;
            byte[] quyetDinhFile = null;
            string quyetDinh_Extention = null;

            // Upload order decides the slot: the first file goes to coQuanBanHanh, the second to
            // trinhKy and the third to quyetDinh. With two uploads, quyetDinh stays null, and a
            // fourth or later file is ignored.
            Int32 i = 1;
            foreach (Telerik.Web.UI.UploadedFile f in this.rauFiles.UploadedFiles)
            {
                switch (i)
                {
                    case 1:
                        {
                            // The buffer is sized to the full stream length so the whole upload is
                            // read into it.
                            byte[] file = new byte[f.InputStream.Length];
                            f.InputStream.Read(file, 0, file.Length);
                            coQuanBanHanhFile = file;
                            // Joining the name and the extension gives back the full uploaded file
                            // name.
                            coQuanBanHanh_Extention = f.GetNameWithoutExtension() + f.GetExtension();
                        }
                        break;
                    case 2:
                        {
                            byte[] file = new byte[f.InputStream.Length];
                            f.InputStream.Read(file, 0, file.Length);
                            trinhKyFile = file;
                            trinhKy_Extention = f.GetNameWithoutExtension() + f.GetExtension();
                        }
                        break;
                    case 3:
                        {
                            byte[] file = new byte[f.InputStream.Length];
                            f.InputStream.Read(file, 0, file.Length);
                            quyetDinhFile = file;
                            quyetDinh_Extention = f.GetNameWithoutExtension() + f.GetExtension();
                        }
                        break;
                    default: { } break;
                }
                i++;
            }
            try
            {                
                VOfficeProject.Old_App_Code.wsCache.GetWebService().UpdateDV_guiVB(vb, coQuanBanHanhFile, coQuanBanHanh_Extention, trinhKyFile, trinhKy_Extention, quyetDinhFile, quyetDinh_Extention);
            }
            catch (Exception ex)
            {
                // On failure the message is shown and the method returns, so the close script is
                // not registered and the dialog stays open.
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
                return;
            }
            // Reached only after a successful update. CloseAndRebind() runs in the browser once
            // the response loads.
            ClientScript.RegisterStartupScript(
            this.Page.GetType(),
            "mykey",
            "CloseAndRebind();",
            true);

        }

        /// <summary>
        /// Sets each node's icon from its RoleID, marks titles containing "Ý kiến:" orange, and
        /// uses TrangThai as the tooltip.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            clsLuongXuLy lxl = (clsLuongXuLy)e.Node.DataItem;

            e.Node.EnableContextMenu = false;
            switch (lxl.RoleID)
            {
                case ";db;": e.Node.ImageUrl = "/images/Tree/chutri1.png"; break;
                case ";ph;": e.Node.ImageUrl = "/images/Tree/phoihop1.png"; break;
                case ";xlc;": e.Node.ImageUrl = "/images/Tree/xuly.png"; break;
                case ";ct;": e.Node.ImageUrl = "/images/Tree/chutri.png"; break;
                case ";cd;": e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                case ";Giao việc;": e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                default: break;
            }
            // This check runs after the role switch, so the root icon overrides any role icon.
            if (lxl.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (lxl.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = lxl.TrangThai;
            // Only nodes whose id is the login name wrapped in semicolons open the path down to
            // the current user.
            if (lxl.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Expands the node, then walks up through its parents until it reaches a top-level node,
        /// which has Level 0.
        /// </summary>
        private void expandNodeByUser(Telerik.Web.UI.RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }

        protected void rgDinhKem_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                GridDataItem selectedItem = e.Item as GridDataItem;
                try
                {
                    Convert.ToUInt32(Request.QueryString["Id"]);
                    // The attachment's Id is read from the grid's data keys, and the document Id
                    // comes from the query string.
                    Int32 Id = Convert.ToInt32(selectedItem.GetDataKeyValue("Id"));
                    VOfficeProject.Old_App_Code.wsCache.GetWebService().deleteVBDinhKem(Id,Convert.ToUInt32(Request.QueryString["Id"]));
                }
                catch (Exception ex) { }
            }                        
        }

        /// <summary>
        /// The grid calls this whenever it needs data. It loads the attachments of the record whose
        /// Id is in the query string, and a missing Id converts to 0.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            rgDinhKem.DataSource = Old_App_Code.wsCache.GetWebService().getVBDinhKem(Convert.ToUInt32(Request.QueryString["Id"]));
        }

    }
}
