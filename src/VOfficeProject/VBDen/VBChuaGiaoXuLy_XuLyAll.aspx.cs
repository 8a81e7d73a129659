/*
 * Marks several incoming documents, whose ids arrive in the AllId query string, as processed or
 * not processed by the signed-in user in one step. The grid is bound to those ids. On submit, each
 * grid row's record is reloaded, the user's account is moved between the ';'-separated pending,
 * in-progress, processed and not-processed lists, and the user's flow node gets a status and
 * opinion. A log entry and an opinion entry are then appended to each record. All rows are saved
 * by one SubmitChanges, and the client script CloseAndRebind runs only if that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Telerik.Web.UI;
using System.Data.Linq;
namespace VOfficeProject.VBDen
{
    public partial class VBChuaGiaoXuLy_XuLyAll : System.Web.UI.Page
    {
        DataClassesDataContext db;
        public static string folderPath = "VanBanDennqtfile";

        /// <summary>
        /// Physical upload folder, rebuilt from this initializer on every request. Page_Load then
        /// appends the year and month subfolders, creating each if absent, so appends never pile up
        /// across postbacks.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + VOfficeProject.VBDen.VBChuaGiaoXuLy_XuLyAll.folderPath + "\\";
        /// <summary>
        /// URL form of des. Page_Load appends "/year/month/" with the month unpadded, so month 3
        /// gives ".../3/".
        /// </summary>
        public string resultPath = "/Uploads/" + VOfficeProject.VBDen.VBChuaGiaoXuLy_XuLyAll.folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            this.des += System.DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(this.des))
            {
                System.IO.Directory.CreateDirectory(this.des);
            }
            this.des = this.des + "\\" + (object)System.DateTime.Now.Month;
            if (!System.IO.Directory.Exists(this.des))
            {
                System.IO.Directory.CreateDirectory(this.des);
            }
            this.resultPath = this.resultPath + "/" + (object)System.DateTime.Now.Year + "/" + (object)System.DateTime.Now.Month + "/";
            // Folder setup runs on postbacks too; only the first load goes on to the group
            // mapping.
            if (this.IsPostBack)
                return;


            loadDetail();

            clsSession _session = new clsSession();
            List<Group> groupLst = _session.getGroupsByUserName(this.Page.User.Identity.Name);
            List<string> groupLstStr = new List<string>();
            // Maps the display name of each of the user's groups to a role key, skipping groups
            // with other names. A user in both LDP and Phó trưởng phòng gets truongphong twice.
            foreach (Group group in groupLst)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        groupLstStr.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        groupLstStr.Add("donvi");
                        break;
                    case "Văn thư":
                        groupLstStr.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        groupLstStr.Add("tonghop");
                        break;
                    case "CVP":
                        groupLstStr.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        groupLstStr.Add("lanhdao");
                        break;
                    case "LDP":
                    case "Phó trưởng phòng":
                        groupLstStr.Add("truongphong");
                        break;
                }
            }
        }
        private void loadDetail()
        {

        }

        /// <summary>
        /// Removes every part equal to name from a ';'-separated list. The scan starts at Count-2,
        /// so the last part, the empty piece after a trailing ';', is never compared. Example:
        /// "a;b;a;" splits to [a, b, a, ""], and removing "a" leaves [b, ""], joined as "b;".
        /// </summary>
        private static string RemoveEntry(string list, string name)
        {
            List<string> parts = list.Split(';').ToList();
            for (int i = parts.Count - 2; i >= 0; i--)
            {
                if (parts[i] == name)
                    parts.RemoveAt(i);
            }
            return string.Join(";", parts);
        }

        protected void rgVBList_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            string Id = Request.QueryString["AllId"];
            // AllId is expected to end with a comma, which the next line strips: "3,7," becomes
            // "3,7" and yields ids 3 and 7. A value with no comma binds no data.
            if (Id != null && Id.Contains(","))
            {
                Id = Id.Substring(0, Id.Length - 1);

                //convert
                List<int> idLst = new List<int>();
                foreach (string pcStr in Id.Split(','))
                {
                    if (pcStr.Length > 0)
                    {
                        // A piece that is not a valid integer is skipped, so only that row is
                        // dropped.
                        try
                        {
                            idLst.Add(Convert.ToInt32(pcStr));
                        }
                        catch (Exception)
                        { }
                    }
                }

                // Ids that have no record simply produce no row.
                rgVBList.DataSource = from vbd in db.VanBanDen_nqts
                                      where idLst.Contains((int)vbd.Id)
                                      select new { vbd.Id, vbd.SoGhiSo, vbd.TrichYeu };
            }
            else
                rgVBList.DataSource = null;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (GridDataItem item in rgVBList.MasterTableView.Items)
                {
                    int Id = Convert.ToInt32(((GridEditableItem)(item)).GetDataKeyValue("Id"));
                    var q = db.VanBanDen_nqts.FirstOrDefault(o => o.Id == Id);

                    // A null pending list makes Split throw. The catch then shows the message, and
                    // nothing is saved because SubmitChanges is never reached.
                    q.DanhSachNguoiChuaXuLy = RemoveEntry(q.DanhSachNguoiChuaXuLy, this.User.Identity.Name);
                    if (q.DanhSachNguoiDangXuLy != null)
                        q.DanhSachNguoiDangXuLy = RemoveEntry(q.DanhSachNguoiDangXuLy, this.User.Identity.Name);
                    if (q.DanhSachNguoiKhongXuLy != null)
                        q.DanhSachNguoiKhongXuLy = RemoveEntry(q.DanhSachNguoiKhongXuLy, this.User.Identity.Name);

                    //lưu luồng
                    List<clsLuongXuLy> luongLst = XuLy.Convert_LuongXuLy_toList(q.LuongXuLy);
                    // The user's node may be stored with or without surrounding semicolons, so
                    // both forms are matched. If neither matches, only the lists, the log and the
                    // opinions change.
                    clsLuongXuLy luong = luongLst.FirstOrDefault(o => o.NodeID == ";" + this.User.Identity.Name + ";" || o.NodeID == this.User.Identity.Name);
                    if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                    {
                        q.DanhSachNguoiDaXuLy = q.DanhSachNguoiDaXuLy + this.User.Identity.Name + ";";
                        if (luong != null)
                            luong.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    else
                    {
                        // This user was removed from not-processed above, so re-adding leaves a
                        // single entry.
                        q.DanhSachNguoiKhongXuLy = q.DanhSachNguoiKhongXuLy + this.User.Identity.Name + ";";
                    }
                    if (luong != null && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                    {
                        luong.DaChoYKien = txtYKienXuLy.Text;
                        luong.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    }
                    q.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongLst);

                    //ghi nhận xử lý
                    q.DanhSachNguoiXem = q.DanhSachNguoiXem + this.User.Identity.Name + ";";

                    //update nhật ký
                    List<clsNhatKy> nkLst = XuLy.Convert_NhatKy_toList(q.vbdLog);

                    clsNhatKy nkXuLy = new clsNhatKy();
                    // Log entries are numbered from 1: with two existing entries, the new one gets
                    // STT "3".
                    nkXuLy.STT = (nkLst.Count() + 1).ToString();
                    nkXuLy.ID = Guid.NewGuid().ToString();
                    // If no User row has this account, .Name throws and the catch abandons the
                    // whole batch.
                    nkXuLy.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;

                    nkXuLy.UserName = this.User.Identity.Name;
                    nkXuLy.Time = DateTime.Now;
                    nkXuLy.Title = "Cập nhật trạng thái nhiều VB";
                    nkXuLy.Body = txtYKienXuLy.Text;

                    nkLst.Add(nkXuLy);
                    q.vbdLog = XuLy.Convert_NhatKy_ToXML(nkLst);

                    //ý kiến xử lý
                    List<clsYKienXuLy> ykLst = XuLy.Convert_YKienXuLy_toList(q.YKienXuLy);
                    clsYKienXuLy ykXuLy = new clsYKienXuLy();
                    // Opinions are numbered by the prior count instead: two existing opinions give
                    // this one STT "2".
                    ykXuLy.STT = ykLst.Count().ToString();
                    ykXuLy.Id = Guid.NewGuid().ToString();
                    ykXuLy.User = nkXuLy.User;
                    ykXuLy.UserName = this.User.Identity.Name;
                    ykXuLy.Time = DateTime.Now;
                    ykXuLy.Title = "Cập nhật trạng thái nhiều VB";
                    ykXuLy.Body = txtYKienXuLy.Text;

                    ykLst.Add(ykXuLy);
                    q.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(ykLst);
                }
                // One commit after the loop, so either every row is saved or, if any step threw,
                // none is.
                db.SubmitChanges();
                Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);


            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }
    }
}
