/*
 * On first load, inserts or updates the session row for the signed-in user and remote address and
 * redirects to SignIn.aspx when isTrueTab rejects it. Otherwise it fills QuanTriLink from the
 * user's group names and sets lblFullName from the matching DanhBa record. Both steps use the
 * clsSession and DataClassesDataContext created fresh in Page_Load on every request.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Configuration.Provider;

using Newtonsoft.Json;

namespace VOfficeProject
{
    public partial class HuongDan : System.Web.UI.Page
    {
        clsSession sess;
        DataClassesDataContext db;

        protected void Page_Load(object sender, EventArgs e)
        {
            sess = new clsSession();
            db = new DataClassesDataContext();
            // Only the first GET runs these steps, in this order, so a redirect in checkSess ends
            // the response before any permission work is done.
            if (!IsPostBack)
            {
                checkSess();
                checkPermission();
            }
        }
        public string QuanTriLink = "";
        private void checkPermission()
        {
            List<Group> gr = sess.getGroupsByUserName(Page.User.Identity.Name);
            List<String> strTemp = new List<String>();
            foreach (Group g in gr)
            {
                String groupCode = g.Name;
                if (groupCode.Contains("Tổng hợp"))
                {
                    QuanTriLink = "<div><a href=\"#\" onclick=\"openpopupfullscreeen();return false\">Lịch công tác lãnh đạo</a></div>";
                }
                // This case-sensitive substring match replaces whatever "Tổng hợp" set and breaks
                // out, so admin links win whatever the group order. Without either group the field
                // remains "".
                if (groupCode.Contains("Quản trị"))
                {
                    QuanTriLink = "<div><a href=\"/Admin/ManualSettings.aspx\">Cấu hình</a></div>";
                    QuanTriLink += "<div><a href=\"/Admin/Users.aspx\">Quản trị</a></div>";
                    break;
                }
            }

            DanhBa db_h = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == Page.User.Identity.Name);
            // lblFullName changes only when a DanhBa row's MaDanhBa matches the identity name.
            if (db_h != null)
            {
                lblFullName.Text = db_h.HoVaTen;
            }
        }

        protected void checkSess()
        {
            sess.DeleteLostSess();
            // A missing row for this user and address is inserted. An existing one is updated, and
            // the tab check applies only in that branch.
            if (!sess.IsExitSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]))
            {
                sess.InsertSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]);
            }
            else
            {
                sess.UpdateSess(Page.User.Identity.Name, Request.ServerVariables["REMOTE_ADDR"]);
                if (!sess.isTrueTab(Page.User.Identity.Name))
                {
                    Response.Redirect("~/SignIn.aspx");
                }
            }
        }

    }
}
