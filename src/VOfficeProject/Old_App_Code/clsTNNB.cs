/*
 * Records an internal message in two steps. First it saves one "Văn bản gửi" row for the sender.
 * Then, in a second context, it adds one "Văn bản nhận" row per listed recipient, each linked back
 * by DanhSachHoSo holding the sender row's id. The method always returns an empty string.
 */
using System;
using System.Linq;

namespace VOfficeProject.Old_App_Code
{
    public class clsTNNB
    {
        public clsTNNB()
        {

        }

        public string sendTNNB(string username, string NoiDung, string NhomXuLyTiep)
        {
            var mDataTable = new DataClassesDataContext();
            string _result = "";

            TinNhanNoiBo oItem = new TinNhanNoiBo();
            int _khoa = 1;
            int countvbd = mDataTable.TinNhanNoiBos.Count();
            // The id is the highest existing id plus one, or 1 on an empty table.
            if (countvbd > 0) _khoa = mDataTable.TinNhanNoiBos.Max(o => o.Id) + 1;
            oItem.Id = _khoa;
            oItem.NguoiGui = username;
            oItem.Chude = NoiDung;
            oItem.NoiDung = NoiDung;
            // Semicolons become commas so that both separators work; "a; b;c" becomes "a, b,c",
            // and that is the NhomNhan stored on every row.
            if (NhomXuLyTiep != null && NhomXuLyTiep != "")
            {
                NhomXuLyTiep = NhomXuLyTiep.Replace(";", ",");
            }
            oItem.NhomNhan = NhomXuLyTiep;
            oItem.TrangThai = false;
            oItem.Loai = "Văn bản gửi";

            var oDanhBa = mDataTable.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(username));
            // The viewer entry is "HoVaTen<username>", or just "<username>" when no DanhBas entry
            // matches.
            oItem.DanhSachNguoiXem = (oDanhBa != null ? oDanhBa.HoVaTen : "") + "<" + username + ">";
            oItem.NgayGui = DateTime.Now;
            oItem.TrangThai = false;
            mDataTable.TinNhanNoiBos.InsertOnSubmit(oItem);
            mDataTable.SubmitChanges();

            string nguoixuly = oItem.NhomNhan;

            DataClassesDataContext mDataTable1 = new DataClassesDataContext();

            // These ids are read after the first commit, so recipient ids continue after the
            // sender row's id.
            int _khoa1 = 1;
            int countvbd1 = mDataTable1.TinNhanNoiBos.Count();
            if (countvbd1 > 0) _khoa1 = mDataTable1.TinNhanNoiBos.Max(o => o.Id) + 1;
            if (nguoixuly != null && nguoixuly.Length > 0)
            {
                // Continuing the example, "a, b,c" splits into a, b and c. Empty pieces, such as
                // the one after a trailing comma, are skipped, and any remaining spaces are
                // stripped from each name.
                nguoixuly = nguoixuly.Replace(", ", ",");
                string[] dsNguoiXuLy = nguoixuly.Split(',');
                foreach (string nguoixl in dsNguoiXuLy)
                {
                    if (nguoixl.Length > 0)
                    {
                        string nguoixl1 = nguoixl.Replace(" ", "");
                        TinNhanNoiBo oItem1 = new TinNhanNoiBo();
                        oItem1.Id = _khoa1++;
                        oItem1.DanhSachHoSo = oItem.Id.ToString();
                        oItem1.NguoiNhan = nguoixl1;
                        oItem1.Loai = "Văn bản nhận";
                        oItem1.Chude = oItem.Chude;
                        oItem1.NoiDung = oItem.NoiDung;
                        oItem1.NhomNhan = NhomXuLyTiep;
                        oItem1.NgayGui = oItem.NgayGui;
                        oItem1.NguoiGui = oItem.NguoiGui;
                        mDataTable1.TinNhanNoiBos.InsertOnSubmit(oItem1);
                    }
                }
            }
            // This runs even when there are no recipients. A failure here leaves the sender row
            // already saved.
            mDataTable1.SubmitChanges();

            return _result;
        }
    }
}
