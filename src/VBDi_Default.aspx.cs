using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using VOfficeProject;

/// <summary>
/// Entry page for the VBDi section. It turns the user's group names into permission keys, merges
/// the menus those keys allow, and redirects the user to one page without rendering anything of its
/// own.
/// </summary>
public class VBDi_Default : System.Web.UI.Page
{
    private clsSession sess;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // A new session helper is built on every load, postbacks included, so sess is never null
        // when checkPermission runs.
        sess = new clsSession();
        if (!IsPostBack)
        {
            // The redirect logic runs only on the first request, so postbacks stay on this page.
            checkPermission();
        }
    }
    #region Permissions
    public string vbdi_menu = "";
    private void checkPermission()
    {
        List<Group> groups = sess.getGroupsByUserName(this.Page.User.Identity.Name);
        // Keys can repeat. For example, a user in both PCVP and CVP gets "chanhvanphong" twice,
        // and its menu is then fetched twice.
        List<string> cPer = new List<string>();
        foreach (Group gr in groups)
        {
            switch (gr.Name)
            {
                case "Chuyên viên":
                    cPer.Add("chuyenvien");
                    break;
                case "Đơn vị trực thuộc":
                    cPer.Add("donvi");
                    break;
                case "Chỉnh sửa luồng xử lý":
                    cPer.Add("chinhsuaLXL");
                    break;
                //luồng văn thư từ đây
                case "Văn thư":
                    cPer.Add("vanthu");
                    break;
                case "Tổng hợp":
                    cPer.Add("tonghop");
                    break;
                case "PCVP":
                case "CVP":
                    cPer.Add("chanhvanphong");
                    break;
                case "Lãnh đạo":
                    cPer.Add("lanhdao");
                    break;
                // luồng trưởng phòng từ đây
                case "TB":
                case "Phó trưởng phòng":
                case "LDP":
                    cPer.Add("truongphong");
                    break;
                // Group names not listed above add no key. A user with only such groups ends up
                // with an empty menu.
                default:
                    break;
            }

        }
        List<clsMenuRow> menu = new List<clsMenuRow>();
        foreach (string p in cPer)
        {
            clsMenu m = new clsMenu();
            var lstMenu = m.getVBDiMenu(p);
            foreach (clsMenuRow nItem in lstMenu)
            {
                // Only the first row for each Menu value is kept, so a menu item allowed by
                // several keys appears once.
                if (menu.Where(o => o.Menu == nItem.Menu).Count() <= 0)
                    menu.Add(nItem);
            }
        }
        //Sắp xếp lại menu theo Id
        menu = menu.OrderBy(o => o.Id).ToList();
        //Chuyển về trang đầu tiên
        if (menu.Count() > 0)
        {
            // After sorting, this is the row with the smallest Id. For example, rows with Ids 5, 2
            // and 9 lead to the row with Id 2.
            Response.Redirect(menu.First().Path);
        }
        else
        {
            // This is reached when no group gave a key, or when the keys gave no menu rows.
            Response.Redirect("/NotPermission.html");
        }
    }
    #endregion
}
