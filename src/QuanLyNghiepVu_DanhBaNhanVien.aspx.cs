/*
 * Shows the staff directory in a grid. Each directory entry's position and department strings are
 * turned into display rows, with an optional text search and AJAX-triggered rebinds. Selected
 * people can be deleted together with their user record, group links, directory entry and
 * membership account. A data context is created per request in Page_Load, and the grid events use
 * it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using VOfficeProject;
using System.Collections.Generic;
using System.Security.Policy;


public partial class QuanLyNghiepVu_DanhBaNhanVien : System.Web.UI.Page
{
    DataClassesDataContext db = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();

    }
    protected void RadGrid1_PreRender(object sender, EventArgs e)
    {
        // On the first render only, the top row is selected.
        if (!IsPostBack)
        {
            if (RadGrid1.MasterTableView.Items.Count > 0)
            {
                RadGrid1.MasterTableView.Items[0].Selected = true;
            }
        }
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        List<clsUsers> lstUsers = new List<clsUsers>();

        foreach (var item in db.DanhBas.OrderBy(o => o.ThuTu))
        {
            clsUsers user = new clsUsers();
            user.UserName = item.MaDanhBa;
            user.TenTaiKhoan = item.HoVaTen;
            user.Email = item.Email;
            user.Sdt = item.SoDienThoaiCoQuan;
            #region ctxThucHienKetNoi

            if (item.ChucVu != null)
            {
                // ChucVu holds ";"-terminated entries of the form "code#name". The loop skips the
                // empty piece after the trailing ";" and joins the names with commas. For example,
                // "1#A;2#B;" gives "A, B". An entry without '#' throws IndexOutOfRangeException.
                string[] arrChuVu = item.ChucVu.Split(';');
                for (int i = 0; i < arrChuVu.Length - 1; i++)
                {
                    string[] arrChucVu_Element = arrChuVu[i].Split('#');
                    if (i > 0)
                    {
                        user.ChucVu += ", " + arrChucVu_Element[1];
                    }
                    else
                    {
                        user.ChucVu = arrChucVu_Element[1];
                    }
                }
            }
            if (item.PhongBan != null)
            {
                //2013-12-21: Khi người dùng ở các đơn vị trực thuộc cục IXVORIA thì không hiển thị phng ban
                if (item.PhongBan != "Các đơn vị trực thuộc cục IXVORIA")
                {
                    string[] arrPhongBan = item.PhongBan.Split(';');
                    // Every department after the first adds a separate row for the department
                    // before it, and the main row ends up with the last department. For example,
                    // "1#X;2#Y;" yields an extra row for X and the main row for Y.
                    for (int i = 0; i < arrPhongBan.Length - 1; i++)
                    {
                        string[] arrPhongBan_Element = arrPhongBan[i].Split('#');
                        if (i > 0)
                        {
                            string[] arrPhongBan_Element_Truoc = arrPhongBan[i - 1].Split('#');
                            clsUsers users = new clsUsers();
                            users.UserName = item.MaDanhBa;
                            users.TenTaiKhoan = item.HoVaTen;
                            users.Email = item.Email;
                            users.Sdt = item.SoDienThoaiCoQuan;
                            users.ChucVu = user.ChucVu;
                            users.TenPhongBan = arrPhongBan_Element_Truoc[1];
                            lstUsers.Add(users);
                        }
                        user.TenPhongBan = arrPhongBan_Element[1];
                    }
                }
                else
                {
                    user.TenPhongBan = item.PhongBan;
                }
            }
            else
            {
                user.TenPhongBan = "N/A";
            }

            #endregion
            lstUsers.Add(user);
        }
        // The search is a case-sensitive substring match on name, account or department, and the
        // results are sorted by department. Without a search key, the rows stay in ThuTu order.
        if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
        {
            RadGrid1.DataSource = lstUsers.Where(o =>o.TenTaiKhoan.Contains(txtSearchKey.Text) || o.UserName.Contains(txtSearchKey.Text) || o.TenPhongBan.Contains(txtSearchKey.Text)).OrderBy(o=> o.TenPhongBan).ToList();
        }
        else
        {
            RadGrid1.DataSource = lstUsers;
        }
    }

    protected void RadAjaxManager1_AjaxRequest(object sender, AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            // Moves the grid to its last page before rebinding.
            RadGrid1.MasterTableView.CurrentPageIndex = RadGrid1.MasterTableView.PageCount - 1;
            RadGrid1.Rebind();
        }
    }
    #region btnXoa

    /// <summary>
    /// For each selected row, the handler queues deletes of the user's group links, directory entry
    /// and user record. Membership.DeleteUser takes effect immediately, but the queued database
    /// deletes wait for the single SubmitChanges after the loop. A failure on one row is written to
    /// the response, and the loop goes on.
    /// </summary>
    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (GridDataItem item in RadGrid1.MasterTableView.Items)
        {
            if (item.Selected == true)
            {
                try
                {
                    string strKey = item["UserName"].Text;
                    VOfficeProject.User user = db.Users.FirstOrDefault(o => o.Account == strKey);

                    db.UsersGroups.DeleteAllOnSubmit(db.UsersGroups.Where(o => o.UserId == user.Id));

                    db.DanhBas.DeleteOnSubmit( db.DanhBas.FirstOrDefault(o => o.MaDanhBa == strKey));
                    db.Users.DeleteOnSubmit(user);
                    Membership.DeleteUser(strKey);
                }
                catch (Exception ex)
                {
                    Response.Write(ex);
                }
            }
        }
        // One commit applies the queued deletes for all selected rows together.
        db.SubmitChanges();
        RadGrid1.Rebind();

    }
    #endregion

    #region btnSearch
    
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
    #endregion
}
