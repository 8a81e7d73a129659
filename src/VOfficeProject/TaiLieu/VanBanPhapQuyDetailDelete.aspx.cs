/*
 * Deletes a document record and everything hanging off it, but only when a user in the "Văn thư"
 * group posts this page back. The user's group names are mapped to role keys, and without the
 * "vanthu" key the user is sent to a no-permission page. On postback, the Id query value selects
 * the record. Its related rows, its attached file rows and their files on disk are removed, one
 * SubmitChanges commits the rows, and the user returns to the list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetailDelete : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            clsSession cls = new clsSession();
            List<Group> groups = cls.getGroupsByUserName(this.Page.User.Identity.Name);
            List<string> roles = new List<string>();
            // Each group adds at most one role key, and unlisted group names add nothing.
            foreach (var item in groups)
            {
                switch (item.Name)
                {
                    case "Chuyên viên":
                        roles.Add("chuyenvien");
                        break;
                    case "Đơn vị trực thuộc":
                        roles.Add("donvi");
                        break;
                    case "Văn thư":
                        roles.Add("vanthu");
                        break;
                    case "Tổng hợp":
                        roles.Add("tonghop");
                        break;
                    case "CVP":
                        roles.Add("chanhvanphong");
                        break;
                    case "Lãnh đạo":
                        roles.Add("lanhdao");
                        break;
                    // "Phó trưởng phòng" and "LDP" both map to "truongphong".
                    case "Phó trưởng phòng":
                    case "LDP":
                        roles.Add("truongphong");
                        break;
                    default:
                        break;
                }
            }

            // Only "vanthu" grants access; groups yielding ["chuyenvien","truongphong"] give zero
            // matches and redirect, and Response.Redirect(string) ends the response there.
            if (roles.Where(o => o == "vanthu").Count() < 1)
            {
                Response.Redirect("/NotPermission.html");
            }
            // Văn bản chỉ bị xóa khi văn thư bấm nút Xóa của trang này
            if (!IsPostBack)
            {
                // A first GET only renders the page.
                return;
            }

            // A missing Id makes ToString throw, and a non-numeric one makes Convert.ToInt32
            // throw.
            int Id = Convert.ToInt32(Request.QueryString["Id"].ToString());
            var vb = db.ThongTins.FirstOrDefault(o => o.Id.Equals(Id));
            // An unknown Id deletes nothing and still redirects below.
            if (vb != null)
            {
                var vblqL = db.ThongTinLienQuans.Where(o => o.Id_VanBan == vb.Id);
                // This only queues the deletes until SubmitChanges.
                db.ThongTinLienQuans.DeleteAllOnSubmit(vblqL);

                var tableName = "ThongTinFile";

                string envToUploadRoot = System.Web.HttpContext.Current.Server.MapPath("~") + "\\Uploads\\" + tableName + "\\";
                envToUploadRoot = envToUploadRoot + DateTime.Now.Year.ToString();
                if (!System.IO.Directory.Exists(envToUploadRoot))
                {
                    System.IO.Directory.CreateDirectory(envToUploadRoot);
                }
                envToUploadRoot = envToUploadRoot + "\\" + DateTime.Now.Month;
                if (!System.IO.Directory.Exists(envToUploadRoot))
                {
                    System.IO.Directory.CreateDirectory(envToUploadRoot);
                }
                var tfiles = db.ThongTinfiles.Where(o => o.ThongTinFileId == vb.Id);
                if (tfiles.Count() > 0)
                {
                    // ToList fixes the match set before the per-item queries run.
                    foreach (var item in tfiles.ToList())
                    {

                        var iMa = db.ThongTinfiles.FirstOrDefault(o => o.Id == item.Id);
                        // The file leaves disk immediately, before the database commit;
                        // File.Delete does not throw when the file is absent.
                        File.Delete(Server.MapPath("~" + iMa.Path));
                        db.ThongTinfiles.DeleteOnSubmit(iMa);
                    }
                }
                db.ThongTins.DeleteOnSubmit(vb);
                // All queued deletes are applied in this single call.
                db.SubmitChanges();
            }
            Response.Redirect("VanBanPhapQuy.aspx");

        }
    }
}
