/*
 * On first load, turns the signed-in user's group names into menu keys, collects the task menu
 * rows for those keys, and sends the user either to a fixed task page or to a no-permission page.
 * Postbacks skip the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CongViec_Default : System.Web.UI.Page
{
    private clsSession sess;
    public string congviec_menu = "";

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
        var listGroup = sess.getGroupsByUserName(Page.User.Identity.Name);
        List<string> listMenu = new List<string>();

        foreach (var item in listGroup)
        {
            switch (item.Name)
            {
                case "Chuyên viên": listMenu.Add("chuyenvien"); break;

                case "Đơn vị trực thuộc": listMenu.Add("donvi"); break;

                case "Văn thư": listMenu.Add("vanthu"); break;

                case "Tổng hợp": listMenu.Add("tonghop"); break;

                case "CVP": listMenu.Add("chanhvanphong"); break;

                case "Lãnh đạo": listMenu.Add("lanhdao"); break;

                case "Phó trưởng phòng": listMenu.Add("truongphong"); break;
                // Two groups share the "truongphong" key, so the same key can appear twice in
                // listMenu.
                case "LDP": listMenu.Add("truongphong"); break;

                case "Quản trị": listMenu.Add("quantri"); break;
            }

        }

        var listMenuRows = new List<clsMenuRow>();
        foreach (var getMenu in listMenu)
        {

            var menu = new clsMenu();
            foreach (var nItem in menu.getCongViec(getMenu))
            {
                // Keeps only the first row seen for each Menu value, so rows from earlier keys win
                // over later duplicates.
                if (listMenuRows.Where(o => o.Menu == nItem.Menu).Count() <= 0)
                {
                    listMenuRows.Add(nItem);
                }
            }
        }
        // Sorting by Id decides which row the Path check below looks at.
        listMenuRows = listMenuRows.OrderBy(o => o.Id).ToList();

        // Only the lowest-Id row's Path is tested. A user with no matching groups has no rows and
        // falls through to the no-permission redirect.
        if (listMenuRows.Count > 0 && listMenuRows.First().Path != null && listMenuRows.First().Path != "")
        {
            Response.Redirect("/CongViec/CVDuocGiao_ConHan.aspx");
            return;
        }

        Response.Redirect("/NotPermission.html");
    }
}
