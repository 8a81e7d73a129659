/*
 * Lists directory entries in a Telerik grid, one row per user and department, marks locked-out
 * Membership accounts, and deletes the selected users. NeedDataSource flattens each DanhBa row
 * into clsUsers items. ItemDataBound then looks up each row's account in Membership to fill the
 * lock column. The search button and both Ajax arguments only call Rebind, which runs
 * NeedDataSource again with the current search text. Deletion removes the Membership account at
 * once, while the database deletes are queued on the shared context and committed in one
 * SubmitChanges after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using VOfficeProject;
using Newtonsoft.Json;
using System.Web.Security;

public partial class Admin_Users : System.Web.UI.Page
{
    /// <summary>
    /// Created fresh in Page_Load on every request, so the grid and delete handlers that run later
    /// in the same request share one context and its change tracking.
    /// </summary>
    private DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
    }
    protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem dataBoundItem = e.Item as GridDataItem;
            // The lookup uses the UserName cell text; rows with no Membership account keep the
            // lock cell as bound.
            MembershipUser _user = System.Web.Security.Membership.GetUser(dataBoundItem["UserName"].Text);
            if (_user != null)
            {
                if (_user.IsLockedOut)
                {
                    dataBoundItem["isLocked"].Text = "Bị khóa";
                    dataBoundItem["isLocked"].ForeColor = System.Drawing.Color.Red;
                }
                else dataBoundItem["isLocked"].Text = "";
            }
        }
    }
    protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        List<clsUsers> listDB = new List<clsUsers>();
        foreach (DanhBa dbU in db.DanhBas.OrderBy(o=>o.ThuTu))
        {
            clsUsers user = new clsUsers();
            user.UserName = dbU.MaDanhBa;
            user.TenTaiKhoan = dbU.HoVaTen;
            user.Email = dbU.Email;
            user.Sdt = dbU.SoDienThoaiCoQuan;
            if (dbU.ChucVu != null)
            {
                // ChucVu is stored as "id#name;" pairs with a trailing semicolon, so the last
                // split element is empty and the loop stops before it; "3#A;5#B;" becomes "A, B".
                string[] cv = dbU.ChucVu.Split(';');
                for (int i = 0; i < cv.Length - 1; i++)
                {
                    string[] cv1 = cv[i].Split('#');
                    if (i > 0)
                        user.ChucVu += ", " + cv1[1];
                    else user.ChucVu = cv1[1];
                }
            }
            if (dbU.PhongBan != null)
            {
                if (dbU.PhongBan != "Các đơn vị trực thuộc cục IXVORIA")
                {
                    string[] pb = dbU.PhongBan.Split(';');

                    // Each department after the first adds a copy of the user carrying the
                    // previous department, and the user itself ends with the last one, so
                    // "1#X;2#Y;" yields a row for X and then one for Y.
                    for (int i = 0; i < pb.Length - 1; i++)
                    {
                        string[] pb1 = pb[i].Split('#');
                        if (i > 0)
                        {
                            string[] pbj = pb[i - 1].Split('#');
                            clsUsers us = new clsUsers();
                            us.UserName = dbU.MaDanhBa;
                            us.TenTaiKhoan = dbU.HoVaTen;
                            us.Email = dbU.Email;
                            us.Sdt = dbU.SoDienThoaiCoQuan;
                            us.ChucVu = user.ChucVu;
                            us.TenPhongBan = pbj[1];
                            listDB.Add(us);
                        }
                        user.TenPhongBan = pb1[1];
                    }
                }
                else user.TenPhongBan = dbU.PhongBan;
            }
            else user.TenPhongBan = "N/A";
            listDB.Add(user);
        }
        // Filtering runs in memory after the full list is built, and the text must appear as a
        // case-sensitive substring of the name, the account or the department.
        if(txtSearchKey.Text!=null&&txtSearchKey.Text.Length>0)
        RadGrid1.DataSource = listDB.Where(o=>o.TenTaiKhoan.Contains(txtSearchKey.Text) || o.UserName.Contains(txtSearchKey.Text)||o.TenPhongBan.Contains(txtSearchKey.Text)).ToList();
        else RadGrid1.DataSource = listDB;
    }
    protected void RadAjaxManager1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
    {
        if (e.Argument == "Rebind")
        {
            RadGrid1.Rebind();
        }
        else if (e.Argument == "RebindAndNavigate")
        {
            RadGrid1.Rebind();
        }
    }
    protected void hlXoa_Click(object sender, EventArgs e)
    {
        foreach (Telerik.Web.UI.GridDataItem gridItem in RadGrid1.MasterTableView.Items)
        {
            if (gridItem.Selected)
            {
                try
                {
                    string userGuid = gridItem["UserName"].Text;
                    // Group links are removed before the user they point to; any exception in this
                    // block is written into the response and the next selected row is still
                    // processed.
                    User user = db.Users.FirstOrDefault(o => o.Account == userGuid);
                    db.UsersGroups.DeleteAllOnSubmit(db.UsersGroups.Where(o => o.UserId == user.Id));
                    db.DanhBas.DeleteOnSubmit(db.DanhBas.FirstOrDefault(o => o.MaDanhBa == userGuid));
                    db.Users.DeleteOnSubmit(user);
                    // This Membership removal takes effect at once, while the three database
                    // deletions above wait for SubmitChanges after the loop.
                    System.Web.Security.Membership.DeleteUser(userGuid);
                }
                catch (Exception ex) { Response.Write(ex); }
                
            }
        }
        db.SubmitChanges();
        RadGrid1.Rebind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        RadGrid1.Rebind();
    }
}
