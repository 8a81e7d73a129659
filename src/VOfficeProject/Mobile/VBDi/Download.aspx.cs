/*
 * Takes a file id from the request, finds the file record and its parent outgoing document, and
 * records the current user as a viewer before redirecting to the file's path. The viewer list is a
 * string of user names, each followed by a semicolon. On a user's first view, flow nodes whose
 * NodeID contains the user name also get a read timestamp. The flow is then serialized back to XML
 * and saved together with the viewer list.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace VOfficeProject.Mobile.VBDi
{
    public partial class Download : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no id parameter, the page does nothing and does not redirect.
            if (Request.Params["id"] != null)
            {
                DataClassesDataContext dt = new DataClassesDataContext();
                VanBanDinqtfile filename = dt.VanBanDinqtfiles.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.Params["id"]));
                if (filename != null)
                {

                    VanBanDi_garlero vbd = dt.VanBanDi_nqts.FirstOrDefault(o => o.Id == filename.VanBanFileId);
                    bool isExist = false;
                    if (vbd.DanhSachNguoiXem != null)
                    {
                        // This is a substring search for the name plus semicolon, matching the
                        // format appended below.
                        isExist = vbd.DanhSachNguoiXem.Contains(User.Identity.Name + ";");
                    }
                    // Repeat downloads by the same user write nothing and only redirect.
                    if (!isExist)
                    {
                        vbd.DanhSachNguoiXem += User.Identity.Name + ";";
                        List<clsLuongXuLy> lLXL = XuLy.Convert_LuongXuLy_toList_VBD(vbd.LuongXuLy);
                        foreach (clsLuongXuLy xl in lLXL)
                        {
                            if (xl.NodeID.Contains(User.Identity.Name))
                            {
                                // A DaDoc shorter than 3 characters counts as unset, so an
                                // existing read stamp is never overwritten.
                                if (xl.DaDoc == null || xl.DaDoc.Length < 3)
                                {
                                    xl.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                                }
                            }
                        }
                        // The edits made to the list items reach the database only through this
                        // re-serialization into LuongXuLy.
                        vbd.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lLXL);
                        dt.SubmitChanges();
                    }
                    // The redirect happens whether or not anything was saved.
                    Response.Redirect(filename.Path);
                }
            }
        }
    }
}
