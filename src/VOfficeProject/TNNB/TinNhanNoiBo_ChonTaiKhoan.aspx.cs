/*
 * Lets the user pick accounts from the directory and add them as recipients to a message draft
 * kept in the session. The grid is filled from directory rows matching four optional text filters,
 * each mapped to a clsUsers with a readable position list and department. On submit, every
 * selected account is looked up again and appended as "Name<account>" to the draft's recipient
 * text in Session["TinNhap"]. Both submit and close then redirect to TinNhanNoiBo_Detail.aspx with
 * idx=chon, passing the query-string Id on when one is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data.Linq;
using Telerik.Web.UI;

namespace VOfficeProject.TNNB
{
    public partial class TinNhanNoiBo_ChonTaiKhoan : System.Web.UI.Page
    {
        DataClassesDataContext db;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                // A random page ID is set once on the first load and kept in view state across
                // postbacks.
                ViewState["_PageID"] = new Random().Next().ToString();
            }
        }
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            List<clsUsers> sysUsers = new List<clsUsers>();
            // Search  Text
            string searchTaiKhoan = txtTaiKhoan.Text;
            string searchChucVu = txtChucVu.Text;
            string searchHoVaten = txtHoVaTen.Text;
            string searchPhongDonVi = txtPhongBan.Text;

            // Each filter whose box is empty is skipped; results come back in the directory's
            // ThuTu order.
            foreach (var item in from o in db.DanhBas
                                 where (searchTaiKhoan == "" || o.MaDanhBa.Contains(searchTaiKhoan)) &&
                                    (searchChucVu == "" || o.ChucVu.Contains(searchChucVu)) &&
                                    (searchHoVaten == "" || o.HoVaTen.Contains(searchHoVaten)) &&
                                    (searchPhongDonVi == "" || o.PhongBan.Contains(searchPhongDonVi))
                                 orderby o.ThuTu
                                 select o)
            {
                clsUsers User = new clsUsers();
                User.UserName = item.MaDanhBa;
                User.TenTaiKhoan = item.HoVaTen;
                User.Email = item.Email;
                User.SoDiDong = item.SoDiDong;
                if (item.ChucVu != null)
                {
                    String[] chucvu = item.ChucVu.Split(';');
                    // The position text holds ";"-separated "code#name" parts, and the last piece
                    // after the final ";" is not read. For example "a#X;b#Y;" splits into "a#X",
                    // "b#Y" and "", giving "X, Y".
                    for (int i = 0; i < chucvu.Length - 1; i++)
                    {
                        String[] Cvs = chucvu[i].Split('#');
                        if (i > 0)
                        {
                            User.ChucVu = User.ChucVu + ", " + Cvs[1];
                        }
                        else
                            User.ChucVu = Cvs[1];
                    }

                }

                if (item.PhongBan != null)
                {
                    User.TenPhongBan = item.PhongBan;

                }
                else
                {
                    // A missing department is shown as "N/A".
                    User.TenPhongBan = "N/A";
                }

                sysUsers.Add(User);



            }

            RadGrid1.DataSource = sysUsers;
        }
        protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {

            if (e.Argument == "Rebind")
            {

                RadGrid1.Rebind();
            }
            else if (e.Argument == "RebindAndNavigate")
            {

                // Jumps to the last page as counted by the previous binding; unlike the list page,
                // sorting is left as it is.
                RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
                RadGrid1.Rebind();

            }
        }

        protected void hlClose_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
            {
                Response.Redirect("TinNhanNoiBo_Detail.aspx?idx=chon&Id=" + Request.QueryString["Id"]);
            }
            else
            {
                Response.Redirect("TinNhanNoiBo_Detail.aspx?idx=chon");
            }
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            TinNhanNoiBo tin;
            // Recipients are added to the draft already in the session, or to a new message if
            // there is none.
            if (Session["TinNhap"] != null)
            {
                tin = (TinNhanNoiBo)Session["TinNhap"];
            }
            else
                tin = new TinNhanNoiBo();
            foreach (GridDataItem item in RadGrid1.SelectedItems)
            {
                var UserName = item["UserName"].Text;

                var Rows = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(UserName));

                if (Rows.MaDanhBa != null)
                {
                    // A recipient text longer than one character gets a ", " before the new entry,
                    // so "A<a>" plus user b becomes "A<a>, B<b>".
                    if (tin.NhomNhan != null && tin.NhomNhan.Length > 1)
                    {
                        tin.NhomNhan = tin.NhomNhan + ", " + Rows.HoVaTen + "<" + Rows.MaDanhBa + ">";
                    }
                    else
                        tin.NhomNhan = Rows.HoVaTen + "<" + Rows.MaDanhBa + ">";

                }

            }
            // The draft is stored back in the session before the redirect, since Response.Redirect
            // ends the current response.
            Session["TinNhap"] = tin;

            if (Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
            {
                Response.Redirect("TinNhanNoiBo_Detail.aspx?idx=chon&Id=" + Request.QueryString["Id"]);
            }
            else
            {
                Response.Redirect("TinNhanNoiBo_Detail.aspx?idx=chon");
            }
        }

        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            RadGrid1.Rebind();
        }
    }

}
