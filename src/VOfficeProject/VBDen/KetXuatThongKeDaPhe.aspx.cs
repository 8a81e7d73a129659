using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;

namespace VOfficeProject.VBDen
{
    public partial class KetXuatThongKeDaPhe : System.Web.UI.Page
    {
        private DataClassesDataContext db;
        protected ReportViewer rpvMain;

        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            if (!IsPostBack)
            {
                clsSession objSS = new clsSession();

                List<Group> groupList = objSS.getGroupsByUserName(this.Page.User.Identity.Name);
                List<string> groups = new List<string>();
                foreach (Group g in groupList)
                {
                    switch (g.Name)
                    {
                        case ("Chuyên viên"):
                            groups.Add("chuyenvien");
                            break;
                        case ("Đơn vị trực thuộc"):
                            groups.Add("donvi");
                            break;
                        case ("Văn thư"):
                            groups.Add("vanthu");
                            break;
                        case ("Tổng hợp"):
                            groups.Add("tonghop");
                            break;
                        case ("CVP"):
                            groups.Add("chanhvanphong");
                            break;
                        case ("Lãnh đạo"):
                            groups.Add("lanhdao");
                            break;
                        case ("Phó trưởng phòng"):
                            groups.Add("truongphong");
                            break;
                        case ("LDP"):
                            groups.Add("truongphong");
                            break;
                        
                        default:
                            break;
                    }
                }
                
                if(groups.Where(o=>o=="lanhdao").Count()>0)
                {
                    var admins = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.Page.User.Identity.Name));
                    if (admins != null && admins.ChucVu != null&&admins.ChucVu.Contains("11#Giám đốc;"))
                    {
                        bindReport(true);
                    }
                    else
                    {
                        bindReport(false);
                    }
                }
                else if (groups.Where(o => o == "vanthu").Count() > 0)
                {
                    bindReport(true);
                }

            }

        }

    }
}
