/*
 * Holds one department row for lists: a numeric Id, the department name TenPhongBan, an optional
 * order number ThuTu that stays null rather than 0 when unset, and FullName, each through a plain
 * get/set property with no checks.
 */
using System.Web;

namespace VOfficeProject.Old_App_Code
{
    public class clsPhongBanLst
    {
        private int _Id;
        private string _TenPhongBan;
        private int? _ThuTu;
        private string _FullName;
        public int Id
        {
            set { _Id = value; }
            get { return _Id; }
        }
        public string TenPhongBan
        {
            set { _TenPhongBan = value; }
            get { return _TenPhongBan; }
        }
        public int? ThuTu
        {
            set { _ThuTu = value; }
            get { return _ThuTu; }
        }
        public string FullName
        {
            set { _FullName = value; }
            get { return _FullName; }
        }
    }
}
