/*
 * Applies one status change to a batch of records whose ids come in the AllId query string. On
 * every request Page_Load builds a year/month folder under Uploads, creates it if missing, and
 * extends resultPath to match. The grid's NeedDataSource turns the id string into rows of Id,
 * SoGhiSo and TrichYeu. hlSubmit_Click then walks those rows and, for each record, edits its
 * semicolon-terminated user lists, its XML flow, its log and its opinion fields. A single
 * SubmitChanges saves them all, and a startup script calls CloseAndRebind; any exception shows its
 * message in lblStatus instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;

namespace VOfficeProject.VBNoiBo
{
    public class VBChuaXuLy_XuLyAll : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected RadSplitter Radsplitter3;
        protected RadPane Radpane1;
        protected LinkButton hlSubmit;
        protected RadPane Radpane2;
        protected RadGrid rgVBList;
        protected Label lblStatus;
        protected TextBox txtYKienXuLy;
        protected RadComboBox rcbTrangThaiXuLy;
        /// <summary>
        /// Instance initializers run on every request, so des starts again from the site root plus
        /// Uploads\VanBanNoiBonqtfile\ before Page_Load appends the year and month.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + @"\Uploads\" + folderPath + @"\";
        public string resultPath = "/Uploads/" + folderPath;
        /// <summary>
        /// Static fields are set when the type is initialized, before any instance initializer
        /// runs, so des and resultPath above already see this value.
        /// </summary>
        public static String folderPath = "VanBanNoiBonqtfile";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // des already ends in a backslash, so appending the year gives
            // ...\VanBanNoiBonqtfile\<year>; the month is added as a plain number, so March
            // becomes \3, not \03.
            des += DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            des = des + @"\" + DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }
            // The result ends with a slash, for example /Uploads/VanBanNoiBonqtfile/<year>/3/.
            resultPath = resultPath + @"/" + DateTime.Now.Year + @"/" + DateTime.Now.Month + @"/";
            if (!IsPostBack)
            {
                loadDetail();
                clsSession session = new clsSession();
                var groups = session.getGroupsByUserName(this.Page.User.Identity.Name);
                List<String> groupName = new List<string>();
                foreach (VOfficeProject.Group group in groups)
                {
                    // Group names with no case add nothing, and "LDP" and "Phó trưởng phòng" both
                    // map to the same key.
                    switch (group.Name)
                    {
                        case "Chuyên viên":
                            groupName.Add("chuyenvien");
                            break;
                        case "Đơn vị trực thuộc":
                            groupName.Add("donvi");
                            break;
                        case "Văn thư":
                            groupName.Add("vanthu");
                            break;
                        case "Tổng hợp":
                            groupName.Add("tonghop");
                            break;
                        case "CVP":
                            groupName.Add("chanhvanphong");
                            break;
                        case "Lãnh đạo":
                            groupName.Add("lanhdao");
                            break;
                        case "LDP":
                        case "Phó trưởng phòng":
                            groupName.Add("truongphong");
                            break;
                    }
                }
            }
        }


        private void loadDetail()
        {

        }
        protected void rgVBList_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            string alId = Request.QueryString["AllId"];
            // A single id with no comma binds null. Otherwise the last character is dropped as a
            // trailing comma: "12,15," becomes "12,15" and yields ids 12 and 15.
            if (alId != null && alId.Contains(","))
            {
                alId = alId.Substring(0, alId.Length - 1);
                List<int> idLst = new List<int>();
                foreach (string strId in alId.Split(','))
                {
                    // Empty pieces are skipped, and pieces that fail to convert are swallowed by
                    // the catch, so "12,,x" yields only 12.
                    if (strId.Length > 0)
                    {
                        try
                        {
                            idLst.Add(Convert.ToInt32(strId));
                        }
                        catch (Exception) { }
                    }
                }
                // The query is deferred. The projected Id is the value that hlSubmit_Click later
                // reads back through GetDataKeyValue("Id").
                rgVBList.DataSource = from vbd in db.VanBanNoiBo_nqts
                                      where idLst.Contains((int)vbd.Id)
                                      select new {
                                          vbd.Id,
                                          vbd.SoGhiSo,
                                          vbd.TrichYeu
                                      };
            }
            else rgVBList.DataSource = null;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                //sửa trạng thái thành đã xử lý
                foreach (GridDataItem item in rgVBList.MasterTableView.Items)
                {
                    {
                        int Id = Convert.ToInt32(item.GetDataKeyValue("Id"));
                        VanBanNoiBo_garlero vbdetail = db.VanBanNoiBo_nqts.FirstOrDefault(o => o.Id == Id);
                        // Removing "name;" takes the current user off each semicolon-terminated
                        // list. The in-progress and not-processed lists are only edited when they
                        // are non-null.
                        vbdetail.DanhSachNguoiChuaXuLy = vbdetail.DanhSachNguoiChuaXuLy.Replace((this.User.Identity.Name + ";"), "");
                        if (vbdetail.DanhSachNguoiDangXuLy != null)
                        {
                            vbdetail.DanhSachNguoiDangXuLy = vbdetail.DanhSachNguoiDangXuLy.Replace((this.User.Identity.Name + ";"), "");
                        }
                        if (vbdetail.DanhSachNguoiKhongXuLy != null)
                        {
                            vbdetail.DanhSachNguoiKhongXuLy = vbdetail.DanhSachNguoiKhongXuLy.Replace((this.User.Identity.Name + ";"), "");
                        }
                        List<clsLuongXuLy> luongXuLyList = XuLy.Convert_LuongXuLy_toList(vbdetail.LuongXuLy);
                        // A flow node may carry the account wrapped in semicolons, as handler
                        // nodes do, or bare, as the sender node does; both forms are matched.
                        clsLuongXuLy itemLuongXuLy = luongXuLyList.FirstOrDefault(o => o.NodeID == (";" + this.User.Identity.Name + ";") || o.NodeID == (this.User.Identity.Name));
                        if (rcbTrangThaiXuLy.SelectedItem.Text == "Đã xử lý")
                        {
                            vbdetail.DanhSachNguoiDaXuLy = vbdetail.DanhSachNguoiDaXuLy + this.User.Identity.Name + ";";
                            if (itemLuongXuLy != null)
                            {
                                itemLuongXuLy.TrangThai = "Đã xử lý " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                            }
                        }
                        else
                        {
                            // The user was just removed from this list above, so adding them here
                            // leaves a single entry rather than a duplicate. Concatenating onto
                            // null yields just "name;".
                            vbdetail.DanhSachNguoiKhongXuLy = vbdetail.DanhSachNguoiKhongXuLy + this.User.Identity.Name + ";";
                        }
                        //ghi ý kiến:
                        if (itemLuongXuLy != null && txtYKienXuLy.Text != null && txtYKienXuLy.Text.Length > 0)
                        {
                            itemLuongXuLy.DaChoYKien = txtYKienXuLy.Text;
                            itemLuongXuLy.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        }
                        //convert Luong Xu Ly to Xml
                        vbdetail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luongXuLyList);
                        //log
                        List<clsNhatKy> vbdLog = XuLy.Convert_NhatKy_toList(vbdetail.vbdLog);
                        clsNhatKy log = new clsNhatKy();
                        // The log number is 1-based while the opinion number below is 0-based:
                        // with two existing entries, the log gets "3" and the opinion "2".
                        log.STT = (vbdLog.Count() + 1).ToString();
                        log.ID = Guid.NewGuid().ToString();
                        // The display name comes from the Users row whose Account equals the login
                        // name, and it is reused for the opinion entry.
                        log.User = db.Users.FirstOrDefault(o => o.Account == this.User.Identity.Name).Name;
                        log.UserName = this.User.Identity.Name;
                        log.Time = DateTime.Now;
                        log.Title = "Cập nhật trạng thái nhiều VB";
                        log.Body = txtYKienXuLy.Text;
                        vbdLog.Add(log);
                        vbdetail.vbdLog = XuLy.Convert_NhatKy_ToXML(vbdLog);

                        List<clsYKienXuLy> lst = XuLy.Convert_YKienXuLy_toList(vbdetail.YKienXuLy);
                        clsYKienXuLy yk = new clsYKienXuLy();
                        yk.STT = lst.Count().ToString();
                        yk.Id = Guid.NewGuid().ToString();
                        yk.User = log.User;
                        yk.UserName = this.User.Identity.Name;
                        yk.Time = DateTime.Now;
                        yk.Title = "Cập nhật trạng thái nhiều VB";
                        yk.Body = txtYKienXuLy.Text;
                        lst.Add(yk);
                        vbdetail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lst);
                    }
                }
                // All records are saved in one SubmitChanges after the loop, so an exception on
                // any row skips saving for every row.
                db.SubmitChanges();
                // Runs the client function CloseAndRebind once the postback page loads.
                ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
            }
        }

    }
}
