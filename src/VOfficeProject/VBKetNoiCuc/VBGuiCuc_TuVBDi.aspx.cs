/*
 * Sends an existing outgoing record, found by the query-string Id, through the web service
 * returned by wsCache. Attachments are read from disk instead of being uploaded. Page_Load extends
 * a dated upload folder path and creates a DataClassesDataContext each request. On the first
 * request loadDetail binds the lists and then fills the form from the VanBanDi_nqts record. Submit
 * copies the form into a VanBanDen_garlero, reads up to three VanBanDinqtfiles rows linked by
 * VanBanFileId into byte slots and calls saveDV_guiVB. rgDinhKem shows those same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Configuration;
using System.Xml;
using System.IO;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBGuiCuc_TuVBDi : System.Web.UI.Page
    {
        #region Khai bao
        /// <summary>
        /// Created in Page_Load on every request, before loadDetail, the submit handler or the grid
        /// queries it.
        /// </summary>
        DataClassesDataContext db;
        string cvname = ConfigurationManager.AppSettings["cvName"].ToString();
        /// <summary>
        /// Static, so its value is shared by every page instance in the application.
        /// </summary>
        public static string folderPath = "VanBanDinqtfile";
        /// <summary>
        /// Built when the page object is created: the application root plus
        /// \Uploads\VanBanDinqtfile\. Page_Load then appends the year and month.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~")+"\\Uploads\\"+folderPath +"\\";
        public string resultPath = "/Uploads/";
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            // A new page instance serves each request, so these appends start from the initializer
            // values every time. For month M of year Y, des ends in
            // "...\Uploads\VanBanDinqtfile\Y\M" and resultPath becomes
            // "/Uploads/VanBanDinqtfile/Y/M/". The month has no zero padding: March gives "3".
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();            
            // Each folder level is created only if it does not already exist, year before month,
            // so the month folder always has a parent.
            if (!Directory.Exists(des)){
                Directory.CreateDirectory(des);
            }
            des += "\\" + DateTime.Now.Month;
            if (!Directory.Exists(des)){
                Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";

            // The context must exist before loadDetail, because loadDetail queries the record
            // through it.
            db = new DataClassesDataContext();
            if (!IsPostBack) {
                loadDetail();
            }
        }
        private void loadDetail()
        {
            rcbNoiGui.DataSource = wsCache.GetWebService().getDMCoQuanGuiVB();
            rcbNoiGui.DataValueField = "MaDonVi";
            rcbNoiGui.DataTextField = "TenCoQuanDonVi";
            rcbNoiGui.DataBind();

            rcbLoaiVanBan.DataSource = wsCache.GetWebService().getDMLoaiVB();
            rcbLoaiVanBan.DataValueField = "Id";
            rcbLoaiVanBan.DataTextField = "TenLoaiVanBan";
            rcbLoaiVanBan.DataBind();

            rcbMucKhan.DataSource = wsCache.GetWebService().getDMDoKhan();
            rcbMucKhan.DataTextField = "TenDoKhan";
            rcbMucKhan.DataValueField = "Id";
            rcbMucKhan.DataBind();
            rcbMucKhan.SelectedValue = "4";

            rcbMucMat.DataSource = wsCache.GetWebService().getDMDoMat();
            rcbMucMat.DataValueField = "Id";
            rcbMucMat.DataTextField = "TenDoMat";
            rcbMucMat.DataBind();
            rcbMucMat.SelectedValue = "4";

            rdpNgayBanHanh.SelectedDate = DateTime.Now;

            this.rcbNoiGui.SelectedItem.Text = cvname;

            // The tree gets the fixed default flow before the record is read; the record does not
            // change it.
            loadTreeView(null);
            // The page needs a numeric Id in the query string. A missing key makes ToString throw,
            // and non-numeric text makes Convert.ToInt64 throw.
            long Id = Convert.ToInt64(Request.QueryString["Id"].ToString());
            // With no matching record, FirstOrDefault returns null and the following reads throw.
            VanBanDi_garlero item = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            // These overwrite the defaults just set: the record's date replaces DateTime.Now and
            // its LoaiVanBanId picks the type. Urgency and confidentiality keep "4", and the
            // summary and signer come from TrichYeu and KyNhan.
            txtSoVanBanGoc.Text = item.SoGhiSo;
           rdpNgayBanHanh.SelectedDate = item.NgayVanBan;
            this.rcbNoiGui.SelectedItem.Text = cvname;
            rcbLoaiVanBan.SelectedValue = item.LoaiVanBanId.ToString();
            txtTrichYeu.Text = item.TrichYeu;
            txtNguoiKy.Text = item.KyNhan;
        }
        #region LuongXuLyVanBan
        /// <summary>
        /// Binds rtvLuongXuLy from a flat id/parent list. Given XML, each TableLuongXuLyVBDen row
        /// becomes a node, and each non-empty detail element adds a child with id NodeID plus the
        /// element name. For example, row "b" with TrangThai "t" adds child "bTrangThai". Given
        /// null, as loadDetail passes, it builds root, current user, then receiver.
        /// </summary>
        private void loadTreeView(string xmlString)
        {
            List<clsLuongXuLy> list;
            clsLuongXuLy newClass;
            list = new List<clsLuongXuLy>();
            if (xmlString != null)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xmlString);
                // Every listed element must be present in each row, or the indexer returns null
                // and IsEmpty throws. Only a self-closing element counts as empty.
                foreach (XmlNode node in document.SelectNodes("/DocumentElement/TableLuongXuLyVBDen"))
                {
                    clsLuongXuLy objPerson;
                    objPerson = new clsLuongXuLy();

                    objPerson.NodeID = node["NodeID"].InnerText;
                    objPerson.Title = node["Title"].InnerText;

                    if (!node["ParentNode"].IsEmpty) { objPerson.ParentNode = node["ParentNode"].InnerText; }
                    if (!node["RoleID"].IsEmpty) { objPerson.RoleID = node["RoleID"].InnerText; }
                    if (!node["Roles"].IsEmpty) { objPerson.Roles = node["Roles"].InnerText; }
                    if (!node["DaDoc"].IsEmpty)
                    {
                        objPerson.DaDoc = node["DaDoc"].InnerText;
                        newClass = newItem(objPerson.NodeID + "DaDoc", objPerson.DaDoc, objPerson.NodeID);
                        list.Add(newClass);
                    }
                    if (!node["DaChoYKien"].IsEmpty)
                    {
                        objPerson.DaChoYKien = node["DaChoYKien"].InnerText;
                        newClass = newItem(objPerson.NodeID + "DaChoYKien", objPerson.DaChoYKien, objPerson.NodeID);
                        list.Add(newClass);
                    }
                    if (!node["TrangThai"].IsEmpty)
                    {
                        objPerson.TrangThai = node["TrangThai"].InnerText;
                        newClass = newItem(objPerson.NodeID + "TrangThai", objPerson.TrangThai, objPerson.NodeID);
                        list.Add(newClass);
                    }
                    if (!node["CongViec"].IsEmpty)
                    {
                        objPerson.CongViec = node["CongViec"].InnerText;
                        newClass = newItem(objPerson.NodeID + "CongViec", objPerson.CongViec, objPerson.NodeID);
                        list.Add(newClass);
                    }

                    list.Add(objPerson);
                }
            }
            else
            {
                clsLuongXuLy item = new clsLuongXuLy();
                item.NodeID = ";root;";
                item.Title = "Luồng xử lý";
                list.Add(item);

                clsLuongXuLy user = new clsLuongXuLy();
                // The user node's id is the login name, and the receiver node uses it as its
                // parent.
                user.NodeID = this.User.Identity.Name;
                user.ParentNode = ";root;";
                user.Title = cvname;
                list.Add(user);

                clsLuongXuLy dsCuc = new clsLuongXuLy();
                dsCuc.NodeID = "CucHHVN";
                dsCuc.ParentNode = this.User.Identity.Name;
                dsCuc.Title = "Cục hàng hải Việt Nam(Nơi nhận)";
                list.Add(dsCuc);
            }
            rtvLuongXuLy.DataSource = list;
            rtvLuongXuLy.DataBind();
            rtvLuongXuLy.ExpandAllNodes();
        }
        /// <summary>
        /// Returns a child row carrying one detail value as its title, parented to the given id.
        /// </summary>
        private clsLuongXuLy newItem(string NodeID, string Title, string ParentNode)
        {
            clsLuongXuLy objPerson = new clsLuongXuLy();
            objPerson.NodeID = NodeID;
            objPerson.Title = Title;
            objPerson.ParentNode = ParentNode;

            return objPerson;
        }

        #endregion
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // A number shorter than three characters stops the submit with a message, before any
            // file is read.
            if (txtSoVanBanGoc.Text == null || txtSoVanBanGoc.Text.Length <= 2)
            {
                lblStatus.Text = "Chưa nhập số văn bản gốc";
                return;
            }
            // This check guards the SelectedDate.Value read below.
            if (rdpNgayBanHanh.SelectedDate == null)
            {
                lblStatus.Text = "Chưa nhập nhầp ngày văn bản";
                return;
            }
            var obj = new VOfficeProject.wsCuc.VanBanDen_garlero();
            obj.TrichYeu = txtTrichYeu.Text;
            obj.NgayVanBan = rdpNgayBanHanh.SelectedDate.Value;
            // NgayDen and NgayChuyen share one timestamp taken at submit time.
            obj.NgayDen = obj.NgayChuyen = DateTime.Now;
            obj.NoiGui = rcbNoiGui.SelectedItem.Text;
            obj.LoaiVanBanId = Convert.ToInt32(rcbLoaiVanBan.SelectedValue);
            obj.SoGhiSo = txtSoVanBanGoc.Text;
            obj.NguoiKy = txtNguoiKy.Text;
            obj.DoMatId = Convert.ToInt32(rcbMucMat.SelectedValue);
            obj.DoKhanId = Convert.ToInt32(rcbMucKhan.SelectedValue);

            // Each KhongDau field is XuLy.ConvertVN applied to the same text its display field
            // holds.
            obj.TrichYeuKhongDau = XuLy.ConvertVN(txtTrichYeu.Text);
            obj.NoiGuiKhongDau = XuLy.ConvertVN(obj.NoiGui);
            obj.LoaiVanBanKhongDau = XuLy.ConvertVN(rcbLoaiVanBan.SelectedItem.Text);
            obj.ChucDanhHienThi = txtChucDanh.Text;
            byte[] pathFile1 = null; string fileName1 = null;//File chinh
            byte[] pathFile2 = null; string fileName2 = null;//File ky so
            byte[] pathFile3 = null; string fileName3 = null;
            int i = 1;
            // The rows are those whose VanBanFileId equals the query Id, ordered by Id, with at
            // most three taken. The count and the fetch run as separate queries. With no rows, all
            // slots stay null.
            if (db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])).OrderBy(o => o.Id).Count() > 0) {
                var flist = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])).OrderBy(o => o.Id).Take(3);
                // Ascending Id order decides the slots. With rows 7, 9, 12 and 15, row 7 fills
                // slot 1, 9 slot 2 and 12 slot 3; row 15 is never taken.
                foreach (var file in flist)
                {
                    switch (i)
                    {
                        case 1:
                            {
                                fileName1 = file.Name;
                                // file.Path is mapped from an application path to disk with
                                // Server.MapPath. If a file is missing, ReadAllBytes throws here,
                                // outside the try below, so the error does not reach lblStatus.
                                pathFile1 = File.ReadAllBytes(Server.MapPath(file.Path));
                                break;
                            }
                        case 2:
                            {
                                fileName2 = file.Name;
                                pathFile2 = File.ReadAllBytes(Server.MapPath(file.Path));
                                break;
                            }
                        case 3:
                            {
                                fileName3 = file.Name;
                                pathFile3 = File.ReadAllBytes(Server.MapPath(file.Path));
                                break;
                            }
                        default:
                            break;
                    }
                    i++;
                }
            }
            // Only service errors are caught; they show in lblStatus and keep the window open.
            try
            {
                wsCache.GetWebService().saveDV_guiVB(obj, pathFile1, fileName1, pathFile2, fileName2, pathFile3, fileName3);

            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
                return;
            }
            // The close script is registered only when saveDV_guiVB returned without throwing.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
        /// <summary>
        /// The context menu is off for every node. The icon comes from RoleID, and an id containing
        /// "root" overrides it afterwards. Titles with "Ý kiến:" are styled "orange", and the
        /// tooltip shows TrangThai. The node whose id is the login name between semicolons has its
        /// ancestor chain expanded.
        /// </summary>
        protected void rtvLuongXuLy_NodeDataBound(object sender, RadTreeNodeEventArgs e)
        {
            clsLuongXuLy item = (clsLuongXuLy)e.Node.DataItem;
            e.Node.EnableContextMenu = false;
            switch (item.RoleID)
            {
                case ";db;":
                    e.Node.ImageUrl = "/images/Tree/chutri1.png"; break;
                case ";ph;":
                    e.Node.ImageUrl = "/images/Tree/phoihop1.png"; break;
                case ";xlc;":
                    e.Node.ImageUrl = "/images/Tree/xuly.png"; break;
                case ";ct;":
                    e.Node.ImageUrl = "/images/Tree/chutri.png"; break;
                case ";cd;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                case ";Giao việc;":
                    e.Node.ImageUrl = "/images/Tree/chidao.png"; break;
                default: break;
            }
            if (item.NodeID.Contains("root"))
            {
                e.Node.ImageUrl = "/images/Tree/allCategories.gif";
            }
            if (item.Title.Contains("Ý kiến:"))
            {
                e.Node.CssClass = "orange";
            }
            e.Node.ToolTip = item.TrangThai;
            if (item.NodeID == ";" + this.User.Identity.Name + ";")
            {
                expandNodeByUser(e.Node);
            }
        }
        /// <summary>
        /// Walks up from the given node through ParentNode, expanding each, and stops after the
        /// Level 0 node.
        /// </summary>
        private void expandNodeByUser(RadTreeNode rtn)
        {
            rtn.Expanded = true;
            if (rtn.Level > 0)
            {
                expandNodeByUser(rtn.ParentNode);
            }
        }
        #region rgDinhKem
        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
        }
        /// <summary>
        /// Uses the same filter, Id order and limit of three as the submit handler, so grid rows
        /// line up with slots 1 to 3. With no rows, DataSource is left unset.
        /// </summary>
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])).OrderBy(o => o.Id).Count() > 0)
            {
                rgDinhKem.DataSource = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Convert.ToUInt32(Request.QueryString["Id"])).OrderBy(o => o.Id).Take(3);
            }

        }
        #endregion
    }
}
