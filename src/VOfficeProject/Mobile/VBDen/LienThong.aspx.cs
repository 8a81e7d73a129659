/*
 * Lists inter-agency incoming documents fetched through wsCache's web service, with unread items
 * shown in bold. Each load stores the current raw URL in the "pagex" cookie and in
 * Session["PreviousPage"], which LienThongDetail reads to come back here. On first load the first
 * 20 items are bound server-side and the user's groups are mapped to role keys. The script method
 * GetPosts serves later pages from the same search by skip/take. An item counts as read when
 * wsCache.UserName is a whole ";"-terminated entry in its viewer list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThong : System.Web.UI.Page
    {
        DataClassesDataContext db;
        public String mnuString = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The cookie is HttpOnly, is marked Secure only when the request came over HTTPS, and
            // lasts one day.
            Response.Cookies["pagex"].Value = Request.RawUrl;
            Response.Cookies["pagex"].HttpOnly = true;
            Response.Cookies["pagex"].Secure = Request.IsSecureConnection;
            Response.Cookies["pagex"].Expires = DateTime.Now.AddDays(1);

            // LienThongDetail.RedirectPrePage returns to this value.
            Session["PreviousPage"] = Request.RawUrl;

            if (!IsPostBack)
            {
                // The user name is exposed to the page in lower case.
                hhUsername.Value = this.User.Identity.Name.ToLower();
                bindListView();

                clsSession sess = new clsSession();
                List<Group> list = sess.getGroupsByUserName(this.Page.User.Identity.Name);
                List<String> luong = new List<string>();
                foreach (Group item in list)
                {
                    switch (item.Name)
                    {
                        case ("Chuyên viên"): luong.Add("chuyenvien"); break;
                        case ("Đơn vị trực thuộc"): luong.Add("donvi"); break;
                        // This group adds two keys, "vanthuden" and "vanthu".
                        case ("Văn thư đến"):
                            {
                                luong.Add("vanthuden");
                                luong.Add("vanthu"); break;
                            }
                        case ("Văn thư đi"):
                            {
                                luong.Add("vanthudi");
                                break;
                            }
                        case ("Văn thư"):
                            {
                                luong.Add("vanthu"); break;
                            }
                        case ("Tổng hợp"): luong.Add("tonghop"); break;
                        case ("CVP"): luong.Add("chanhvanphong"); break;
                        case ("Lãnh đạo"): luong.Add("lanhdao"); break;
                        case ("LDP"):
                        case ("Phó trưởng phòng"):
                            {
                                luong.Add("truongphong"); break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and yields lazily. It compares each
        /// HtmlGenericControl's "id" attribute (not its class) with className, and yields a match
        /// before any matches nested inside it.
        /// </summary>
        IEnumerable<HtmlGenericControl> FindControls(ControlCollection controls, string className)
        {
            foreach (Control control in controls)
            {
                HtmlGenericControl c = control as HtmlGenericControl;

                if (c != null)
                {
                    string classAttribute = c.Attributes["id"];
                    if (classAttribute != null && classAttribute.Equals(className))
                    {
                        yield return c;
                    }
                }

                if (control.HasControls())
                {
                    foreach (var child in FindControls(control.Controls, className))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// A static page method, so it cannot touch page controls or instance fields; it builds its
        /// own data context.
        /// </summary>
        [WebMethod, System.Web.Script.Services.ScriptMethod]
        public static List<clsLienThongListviewRow> GetPosts(string username, int startAt, int howMany, string searchS = "")
        {
            // This leaves a null searchS as null and an empty one as empty.
            if (searchS != null && searchS.Length < 1) searchS = "";
            DataClassesDataContext db = new DataClassesDataContext();
            // The whole result list is fetched on every call and paged in memory; for example,
            // startAt 20 and howMany 10 return items 21 to 30.
            wsCuc.clsLienThongDen[] lstHt = wsCache.GetWebService().LT_getVBDenLst(searchS);
            List<clsLienThongListviewRow> list = new List<clsLienThongListviewRow>();
            foreach (wsCuc.clsLienThongDen item in lstHt.Skip(startAt).Take(howMany))
            {
                // The item is bold unless the user is the first entry ("binh;...") or an inner
                // entry (";binh;"). For example, with viewers "an;binh;" and user "binh", ";binh;"
                // is found, so the item is normal.
                String fBold = "normal"; fBold = (!item.DanhSachNguoiXem.StartsWith(wsCache.UserName + ";") && !item.DanhSachNguoiXem.Contains(";" + wsCache.UserName + ";")) ? "bold" : "normal";

                // The date has no leading zeros, for example 5/3/2024.
                list.Add(new clsLienThongListviewRow(item.DocId, item.Code, item.Subject, item.PromulgationDate.ToString("d/M/yyyy"), item.DanhSachNguoiXem, fBold));
            }
            return list;
        }

        /// <summary>
        /// Applies the same read rule as GetPosts to the first page, which is rendered on the
        /// server.
        /// </summary>
        protected void lvItems_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item is ListViewDataItem)
            {
                var dataItem = (ListViewDataItem)e.Item;
                Label lblTrichYeu = (Label)e.Item.FindControl("lblTrichYeu");
                HiddenField hhDanhSachNguoiXem = (HiddenField)e.Item.FindControl("hhDanhSachNguoiXem");
                // An empty viewer value leaves the label's Bold unchanged.
                if (hhDanhSachNguoiXem.Value != null && hhDanhSachNguoiXem.Value.Length > 0)
                {
                    lblTrichYeu.Font.Bold = lblTrichYeu.Font.Bold = (!hhDanhSachNguoiXem.Value.StartsWith(wsCache.UserName + ";") && !hhDanhSachNguoiXem.Value.Contains(";" + wsCache.UserName + ";")) ? true : false;
                }
            }
        }

        private void bindListView()
        {
            try
            {
                String searchS = "";
                if (txtSearchKey.Text != null && txtSearchKey.Text.Length > 0)
                    searchS = txtSearchKey.Text;

                wsCuc.clsLienThongDen[] lstHt = wsCache.GetWebService().LT_getVBDenLst(searchS);
                // Only the first 20 results are bound; GetPosts fetches the rest, starting from a
                // later startAt.
                lvItems.DataSource = lstHt.Skip(0).Take(20);
                lvItems.DataBind();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// A new search rebinds from the first item using the search box text.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            bindListView();
        }

    }
}
