/*
 * Records a download of an incoming-document attachment and then sends the browser to the file. It
 * finds the file row from the "id" parameter, then its parent document. On the user's first view
 * it appends "name;" to DanhSachNguoiXem, stamps DaDoc on the matching LuongXuLy nodes, and saves
 * both with one SubmitChanges. If there is no id or no file row, the page redirects nowhere.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.Mobile.VBDen
{
    public partial class Download : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Params["id"] != null)
            {
                DataClassesDataContext dt = new DataClassesDataContext();
                // Convert.ToInt32 throws FormatException on a non-numeric id.
                VanBanDennqtfile files = dt.VanBanDennqtfiles.FirstOrDefault(o => o.Id == Convert.ToInt32(Request.Params["id"]));
                if (files != null)
                {
                    var vbden = dt.VanBanDen_nqts.FirstOrDefault(o => o.Id == files.VanBanFileId);
                    Boolean check = false;
                    if (vbden.DanhSachNguoiXem != null)
                    {
                        // DanhSachNguoiXem is a run of names, each ending in ";", such as
                        // "an;binh;".
                        check = vbden.DanhSachNguoiXem.Contains(this.User.Identity.Name + ";");
                    }
                    // Only the first view writes to the database; later views go straight to the
                    // redirect.
                    if (!check)
                    {
                        vbden.DanhSachNguoiXem += this.User.Identity.Name + ";";
                        var luong = XuLy.Convert_LuongXuLy_toList(vbden.LuongXuLy);
                        foreach (var itemL in luong)
                        {
                            // NodeID is checked by substring, so every node whose id contains the
                            // user name gets stamped.
                            if (itemL.NodeID.Contains(this.User.Identity.Name))
                            {
                                // A DaDoc shorter than three characters counts as unset, so an
                                // earlier read stamp is never overwritten.
                                if (itemL.DaDoc == null || itemL.DaDoc.Length < 3)
                                    itemL.DaDoc = "Đã đọc " + DateTime.Now.ToString("dd/MM/yyy HH:mm:ss");
                            }
                        }
                        // The flow list is serialized back to XML so it can be saved together with
                        // the viewer list.
                        vbden.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML(luong);
                        dt.SubmitChanges();
                    }
                    // The redirect runs whether or not anything was saved.
                    Response.Redirect(files.Path);
                }
            }
        }
    }
}
