/*
 * Maps the current user's group names to menu keys and collects the tracking-menu rows for each
 * key, keeping one row per Menu value. It then sorts them by Id and redirects to a fixed tracking
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;

public partial class VBTdoi_Default : System.Web.UI.Page
{
    public string vbden_menu = "";
    /// <summary>
    /// Created on every load; checkPermission reads the user's groups through it.
    /// </summary>
    private clsSession sess;
    protected void Page_Load(object sender, EventArgs e)
    {
        sess = new clsSession();

        if (!IsPostBack)
        {
            checkPermission();
        }
    }
    private void checkPermission()
    {
        var groupList = sess.getGroupsByUserName(User.Identity.Name);
        List<string> groupNames = new List<string>();
        foreach (var item in groupList)
        {
            // Unlisted group names are ignored. Two group names map to truongphong, so a user in
            // both gets that key twice.
            switch (item.Name)
            {
                case "Chuyên viên": groupNames.Add("chuyenvien"); break;
                case "Đơn vị trực thuộc": groupNames.Add("donvi"); break;
                case "Văn thư": groupNames.Add("vanthu"); break;
                case "Tổng hợp": groupNames.Add("tonghop"); break;
                case "CVP": groupNames.Add("chanhvanphong"); break;
                case "Lãnh đạo": groupNames.Add("lanhdao"); break;
                case "Phó trưởng phòng": groupNames.Add("truongphong"); break;
                case "LDP": groupNames.Add("truongphong"); break;
                case "Quản trị": groupNames.Add("quantri"); break;

                default: break;
            }
        }

        List<clsMenuRow> menus = new List<clsMenuRow>();
        foreach (String group in groupNames)
        {
            clsMenu objMenu = new clsMenu();
            foreach (clsMenuRow nItem in objMenu.getTheoDoiVB(group))
            {
                // Across all groups, the first row seen for each Menu value is kept.
                if (menus.Where(o => o.Menu == nItem.Menu).Count() <= 0)
                    menus.Add(nItem);
            }
        }
        menus = menus.OrderBy(o => o.Id).ToList();
        // Redirect ends the response, so on first load the user always lands on this page.
        Response.Redirect("/VBTdoi/VBDenChuaTrinhDuyet.aspx");
    }
}
