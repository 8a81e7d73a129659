/*
 * Holds one row of a schedule listing: an id string, a date, a username, display text for the
 * date, an optional ordering number, a full name and a detail-list string. The constructor stores
 * these and picks a card CSS class by comparing the date with today's date at the moment of
 * construction.
 */
using System;
using System.Web;

namespace VOfficeProject.Mobile.LichCongTac
{
    public class clsLichRow
    {
        private DateTime _Ngay;
        private string _Username;
        private string _NgayText;
        private string _FullName;
        private string _LichDetailList;
        private string _ColorClass;
        private int? _ThuTu;
        private string _IdString;
        /// <summary>
        /// ColorClass is worked out only here, so later changes to Ngay leave it unchanged.
        /// </summary>
        public clsLichRow(string idString, DateTime ngay, string username, string ngaytext, int? thutu, string fullname, string lichdetailLst)
        {
            this.IdString = idString;
            this.Ngay = ngay;
            this.Username = username;
            this.NgayText = ngaytext;
            this.FullName = fullname;
            this.LichDetailList = lichdetailLst;
            DateTime tdate = DateTime.Now.Date;
            this.ThuTu = thutu;
            // The raw value is compared with today's midnight. For example, yesterday 23:00 gets
            // the danger class, today 09:00 fails this test and gets the primary class through the
            // Date check below, and tomorrow gets the success class.
            if (this.Ngay < tdate)
            {
                this.ColorClass = "card card-danger card-outline";
            }
            else if (this.Ngay.Date == tdate)
            {
                this.ColorClass = "card card-primary card-outline";
            }
            else
            {
                this.ColorClass = "card card-success card-outline";
            }
        }
        public DateTime Ngay
        {
            get { return _Ngay; }
            set { _Ngay = value; }
        }
        public String Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        public String NgayText
        {
            get { return _NgayText; }
            set { _NgayText = value; }
        }
        public String FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }
        public String LichDetailList
        {
            get { return _LichDetailList; }
            set { _LichDetailList = value; }
        }
        public String ColorClass
        {
            get { return _ColorClass; }
            set { _ColorClass = value; }
        }
        public int? ThuTu
        {
            get { return _ThuTu; }
            set { _ThuTu = value; }
        }
        public String IdString
        {
            get { return _IdString; }
            set { _IdString = value; }
        }
    }
}
