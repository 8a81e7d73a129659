/*
 * Shows one message read-only: Page_Load checks that the current user sent or received it, makes
 * the year/month upload folder and, on first load with idx "edit" or "detail", fills the labels,
 * editor and recipient grid through bindData and bindgrid. Replying hands off to
 * TinNhanNoiBo_Detail.aspx in reply mode with the same Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;

namespace VOfficeProject.TNNB
{
    public partial class TinNhanNoiBo_Detail_View : System.Web.UI.Page
    {
        DataClassesDataContext db;

        public string des = System.Web.HttpContext.Current.Server.MapPath("~")
                         + "\\Uploads\\" + folderPath + "\\";
        public static string folderPath = "TinNhanNoiBofile";
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // Convert.ToInt32 turns a missing Id into 0, so the access check always runs, unlike
            // on the edit page.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            if (!db.TinNhanNoiBos.Any(o => o.Id == Id && (o.NguoiGui == User.Identity.Name || o.NguoiNhan == User.Identity.Name)))
            {
                Response.Redirect("/NotPermission.html");
            }
            // The folders are made here in the same way as on the edit page.
            des = des + System.DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            //Add Month folder
            des = des + @"\" + System.DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            //Result path
            resultPath = resultPath + "/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";
            // Check GET parameters
            if (!IsPostBack)
            {
                if (Request.QueryString["idx"] == "edit")
                {
                    bindData();
                }
                else if (Request.QueryString["idx"] == "detail")
                {
                    bindData();

                    if (Request.QueryString["idx"] == "detail")
                    {
                        // Detail mode hides both delete columns and the upload box and disables
                        // the editor.
                        rgDinhKem.MasterTableView.GetColumn("Delete").Display = false;
                        rgGuiToiLst.MasterTableView.GetColumn("Delete").Display = false;
                        reNoiDung.Enabled = false;
                        rauFiles.Visible = false;
                    }
                }
            }
        }

        private void bindData()
        {
            int thisId = Convert.ToInt32(Request.QueryString["Id"]);
            TinNhanNoiBo itemData = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId);
            // HtmlEncode is used because the label writes its text into the page unencoded.
            lblTieuDe.Text = Server.HtmlEncode(itemData.Chude);
            lblNgayGui.Text = ((DateTime)itemData.NgayGui).ToString("dd/MM/yyyy HH:mm");
            reNoiDung.Content = itemData.NoiDung;
            // The recipient grid is bound once here with DataBind, not through a NeedDataSource
            // handler.
            bindgrid(itemData.NhomNhan);

            DanhBa nguoiGui = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == itemData.NguoiGui);
            // With no directory entry for the sender, the sender label is left unchanged.
            if (nguoiGui != null)
            {
                lblNguoiGui.Text = nguoiGui.HoVaTen;
            }

            //Thêm vào người xem
            if (itemData.Loai == "Văn bản nhận")
            {
                // Replaces the viewer field with the current user, as on the edit page.
                itemData.DanhSachNguoiXem = ";" + this.User.Identity.Name + ";";
                db.SubmitChanges();
            }
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            // The edit page's reply branch prefills the subject and recipients from this same Id.
            Response.Redirect("/TNNB/TinNhanNoiBo_Detail.aspx?idx=reply&Id=" + Request.QueryString["Id"]);
        }

        protected void rgGuiToiLst_ItemCommand(object sender, GridCommandEventArgs e)
        {

        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
        }

        //Bind data on load
        protected void bindgrid(string guitoi)
        {
            // Splits on commas after normalising ", ", skips empty pieces and HTML-encodes each
            // entry.
            string danhSachGuiToi = guitoi;
            List<string> lstGuiToi = new List<string>();
            //Chèn nội dụng
            //Lặp qua các tài khoản được gửi
            if (danhSachGuiToi != null && danhSachGuiToi.Length > 0)
            {
                //Remove blank
                danhSachGuiToi = danhSachGuiToi.Replace(", ", ",");

                //Split by ","
                foreach (var item in danhSachGuiToi.Split(','))
                {
                    if (item.Length > 0)
                    {
                        lstGuiToi.Add(Server.HtmlEncode(item));
                    }
                }
            }

            rgGuiToiLst.DataSource = lstGuiToi;
            rgGuiToiLst.DataBind();
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            if (Request.QueryString["idx"] != "add" &&
                      Request.QueryString["idx"] != "reply" &&
                      Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
            {
                uint thisId = Convert.ToUInt32(Request.QueryString["Id"]);
                TinNhanNoiBo itemTinNhanNoiBo = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId);

                // A received copy shows the files of the sent message whose id it stores in
                // DanhSachHoSo.
                if (itemTinNhanNoiBo.Loai == "Văn bản nhận" && itemTinNhanNoiBo.DanhSachHoSo != null)
                {
                    thisId = Convert.ToUInt32(itemTinNhanNoiBo.DanhSachHoSo);
                }

                rgDinhKem.DataSource = db.TinNhanNoiBofiles.Where(o => o.TinNhanNoiBoId == ((long)thisId));
            }
        }

        protected void btnTimVB_Click(object sender, EventArgs e)
        {

        }
    }
}
