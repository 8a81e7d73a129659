/*
 * Lets the user return an outgoing document that is waiting for signature, with a comment, from a
 * mobile page. Page_Load builds the year/month upload folder, then sends anyone who is neither the
 * document's NguoiKy nor in the Văn thư, Tổng hợp, CVP or PCVP groups to NotPermission.html. On
 * first load, bindData shows the issuing unit, the summary and links to the attachments.
 * lnkTraLaiClick sets status 99, resets the handler lists, appends the comment to the flow, the
 * log and the opinions, saves, and returns to the waiting list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Telerik.Web.UI;

namespace VOfficeProject.Mobile.VBDi
{
    public class VBChoKy_TraLai : System.Web.UI.Page
    {
        /// <summary>
        /// Physical upload folder; Page_Load appends the year and the month and creates each level
        /// if it is missing.
        /// </summary>
        public string des = HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + folderPath + "\\";
        public string resultPath = "/Uploads/";
        public static string folderPath = "VanBanDinqtfile";
        DataClassesDataContext db;

        protected LinkButton hlBack;
        protected LinkButton lnkTraLai;
        protected Label lblNoiBanHanh;
        protected Label lblTrichYeu;
        protected Label lblDinhKem;
        protected TextBox txtYKienXuLy;

        protected void Page_Load(object sender, EventArgs e)
        {
            resultPath += folderPath;
            des += DateTime.Now.Year.ToString();
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }

            des += "\\" + DateTime.Now.Month;
            if (!System.IO.Directory.Exists(des))
            {
                System.IO.Directory.CreateDirectory(des);
            }
            resultPath += "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            db = new DataClassesDataContext();
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            // A plain Response.Redirect ends the response, so unauthorized users never reach
            // bindData; a missing document throws here.
            if (db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id).NguoiKy != User.Identity.Name
                && !new clsSession().getGroupsByUserName(User.Identity.Name).Any(g => g.Name == "Văn thư" || g.Name == "Tổng hợp" || g.Name == "CVP" || g.Name == "PCVP"))
            {
                Response.Redirect("/NotPermission.html");
            }
            if(!IsPostBack)
            {
                bindData();
            }
            
        }

        /// <summary>
        /// Maps group names to role keys: one group can add two keys (Văn thư đi adds vanthudi and
        /// vanthu), several names share a key, and unknown groups add nothing. The list goes into
        /// session under "Quyen" plus the _PageID view-state value.
        /// </summary>
        private void bindData()
        {
            clsSession session=new clsSession();
            List<Group> arrRoleName=session.getGroupsByUserName(this.Page.User.Identity.Name);
            List<string> listrole = new List<string>();
            foreach(Group group in arrRoleName)
            {
                switch (group.Name)
                {
                    case "Chuyên viên":
                        listrole.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        listrole.Add("donvi");
                        break;
                    case "Văn thư đến":
                        listrole.Add("vanthuden");
                        break;
                    case "Văn thư đi":
                        listrole.Add("vanthudi");
                        listrole.Add("vanthu");
                        break;
                    case "Văn thư":
                        listrole.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        listrole.Add("tonghop");
                        break;
                    case "PCVP":
                    case "CVP":
                        listrole.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        listrole.Add("lanhdao");
                        break;
                    case "TB":
                    case "Phó trưởng phòng":
                    case "LDP":
                        listrole.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }
            Session["Quyen" + ViewState["_PageID"]] = listrole;
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

            lblNoiBanHanh.Text = vb.DonViSoanThao;

            // A null or empty summary is shown as "n/a".
            if (vb.TrichYeu != null && vb.TrichYeu!="")
            {
                lblTrichYeu.Text = vb.TrichYeu;
            }
            else
            {
                lblTrichYeu.Text = "n/a";
            }

            var qryLstvbFile = db.VanBanDinqtfiles.Where(o => o.VanBanFileId == Id);
            string attactmentFile = null;

            // Each attachment becomes an encoded link followed by ", ", so two files give
            // "<a…>x</a>, <a…>y</a>, ".
            foreach (VanBanDinqtfile o in qryLstvbFile)
            {
                attactmentFile += "<a href='" + HttpUtility.HtmlAttributeEncode(o.Path) + "' target='_blank'>" + HttpUtility.HtmlEncode(o.Name) + "</a>, "; ;
            }
            if (qryLstvbFile != null)
                lblDinhKem.Text = attactmentFile;
            else
                lblDinhKem.Text = "n/a";
        }

        /// <summary>
        /// Returns to the session's PreviousPage only for a single-slash local path, otherwise to
        /// the waiting list, ending the request without a thread abort.
        /// </summary>
        private void RedirectPrePage()
        {
            var nextUrl = Session["PreviousPage"] as string;
            if (!string.IsNullOrWhiteSpace(nextUrl) && nextUrl.StartsWith("/") && !nextUrl.StartsWith("//"))
            {
                Response.Redirect(nextUrl, false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }
            Response.Redirect("/Mobile/VBDi/VBChoKy.aspx", false);
            Context.ApplicationInstance.CompleteRequest();
        }
        protected void hlBack_Click(object sender, EventArgs e)
        {
            RedirectPrePage();
        }

        /// <summary>
        /// Returns the document: records the comment in the flow, the log and the opinions, then
        /// saves and leaves for the waiting list.
        /// </summary>
        protected void lnkTraLaiClick(object sender, EventArgs e)
        {
            try
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                VanBanDi_garlero vb = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);

                var user = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == this.User.Identity.Name);
                //Cap nhat luong xu ly
                List<clsLuongXuLy> arrLXL = XuLy.Convert_LuongXuLy_toList_VBD(vb.LuongXuLy);
                // The flow step is matched by the user's full name appearing in its title; with no
                // match, the flow is left unchanged but the return still goes ahead.
                clsLuongXuLy objLXL = arrLXL.FirstOrDefault(o => o.Title.Contains(user.HoVaTen));
                if (objLXL != null)
                {
                    objLXL.DaChoYKien = "Trả lại: " + txtYKienXuLy.Text; ;
                    objLXL.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    vb.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(arrLXL);
                }
                //Cap nhat trang thai
                vb.TrangThai = 99; //trạng thái trả lại

                // Null lists become empty so the append below works: "a;" plus user b gives
                // "a;b;".
                vb.DanhSachNguoiChoYKien = vb.DanhSachNguoiChoYKien==null?"":vb.DanhSachNguoiChoYKien;
                vb.DanhSachNguoiDangXuLy = vb.DanhSachNguoiDangXuLy==null?"":vb.DanhSachNguoiDangXuLy;
                vb.DanhSachNguoiChuaXuLy = "";
                vb.DanhSachNguoiXem = "";
                vb.DanhSachNguoiChoYKien += this.User.Identity.Name + ";";
                vb.SoGhiSo = "";
                // Log row number: with 4 existing entries, the new one gets "5".
                List<clsNhatKy> arrlog = XuLy.Convert_NhatKy_toList(vb.vbdLog);
                clsNhatKy logobj = new clsNhatKy()
                {
                    STT = (arrlog.Count() + 1).ToString(), // add row order
                    ID = Guid.NewGuid().ToString(),
                    User = user.HoVaTen,
                    UserName = user.MaDanhBa,
                    Time = DateTime.Now,
                    Title = "Trả lại văn bản",
                    Body = txtYKienXuLy.Text
                };
                arrlog.Add(logobj);
                vb.vbdLog = XuLy.Convert_NhatKy_ToXML(arrlog);

                #region Y kien xu ly
                List<clsYKienXuLy> arrYKXL = XuLy.Convert_YKienXuLy_toList(vb.YKienXuLy);
                // Same text as the log entry, but STT is counted separately from the opinion list.
                clsYKienXuLy objYKienXuLy = new clsYKienXuLy()
                {
                    STT = (arrYKXL.Count() + 1).ToString(), // add row order
                    Id = Guid.NewGuid().ToString(),
                    User = logobj.User,
                    UserName = user.MaDanhBa,
                    Time = DateTime.Now,
                    Title = "Trả lại văn bản",
                    Body = txtYKienXuLy.Text
                };
                arrYKXL.Add(objYKienXuLy);
                vb.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(arrYKXL);
                #endregion Y kien xu ly

                // Every change is stored in one SubmitChanges; any failure shows an alert and
                // stays on the page, and the redirect below runs only after success.
                db.SubmitChanges();

            }
            catch (Exception)
            {
                ClientScript.RegisterStartupScript(GetType(), "traLaiLoi", "alert('Trả lại văn bản không thành công.');", true);
                return;
            }
            Response.Redirect("/Mobile/VBDi/VBChoKy.aspx");
        }
    }
}
