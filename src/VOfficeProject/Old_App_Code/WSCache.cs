/*
 * Builds a client for the wsDonViNgoai service and puts into its SOAP auth header the credentials
 * from the ManualSettings row coded "cvAccount", creating that row on first use. The credentials
 * are also kept in the static UserName and PassWord fields, which every caller shares.
 * GetServiceApp reads single appSettings values.
 */
using System;
using System.Linq;
using VishipelLbrary.Cryptography;
using VOfficeProject.wsCuc;

namespace VOfficeProject.Old_App_Code
{
    public static class wsCache
    {
        public static string UserName = "";
        public static string PassWord = "";

        public static wsDonViNgoai GetWebService()
        {
            var mDataTable = new DataClassesDataContext();

            var item = mDataTable.ManualSettings.FirstOrDefault(o => o.Ma.Equals("cvAccount"));
            if (item == null)
            {
                var countparam = mDataTable.ManualSettings.Count();
                int key = 1;
                // The new id is the highest existing id plus one, or 1 on an empty table; ids 3
                // and 7 give 8.
                if (countparam > 0) key = mDataTable.ManualSettings.Max(o => o.Id) + 1;
                item = new ManualSetting();
                item.Id = key;
                item.Ma = "cvAccount";
                item.Ten = "Tên cảng vụ hàng hải";
                item.GiaTri = "password";
                item.MoTa = "Thông tin này admin không được chỉnh sửa";
                item.TrangThai = true;
                mDataTable.ManualSettings.InsertOnSubmit(item);
                mDataTable.SubmitChanges();
            }

            UserName = item.Ten;
            try
            {
                Crypto sp_cryto = new Crypto();
                // The literal "password" means no secret has been stored, so PassWord keeps
                // whatever value it already held. Otherwise the value must decrypt, and any
                // failure, including a null GiaTri, is swallowed with the same result.
                if (!item.GiaTri.Equals("password"))
                {
                    PassWord = sp_cryto.Decrypt(item.GiaTri);
                }
            }
            catch (Exception)
            {
                
            }

            var objWSCuc = new wsDonViNgoai();
            var obj = new AuthHeader();
            obj.Username = UserName;
            obj.Password = PassWord;
            objWSCuc.AuthHeaderValue = obj;
            return objWSCuc;
        }

        // The unit's own setting of that name (e.g. OrganId) from Web.config appSettings.
        public static string GetServiceApp(string key)
        {
            // Returns null when the key is absent.
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }
    }
}
