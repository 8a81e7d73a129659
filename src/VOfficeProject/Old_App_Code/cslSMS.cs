/*
 * Sends SMS messages through SMSGateway.SMSService, using Appname and PassWord as its auth header,
 * but only when the appSettings value ActiveSMSModule is true.
 */
using System;
using System.Configuration;
using VOfficeProject.SMSGateway;

namespace VOfficeProject.Old_App_Code
{
    public class cslSMS
    {
        public string Appname = "APP_NAME_PLACEHOLDER";
        public string PassWord = "PASSWORD_PLACEHOLDER";

        public SMSService GetWebService()
        {
            SMSService objSMS = new SMSService();
            SMSGateway.AuthHeader obj = new SMSGateway.AuthHeader();
            obj.Appname = Appname;
            obj.Password = PassWord;
            objSMS.AuthHeaderValue = obj;
            return objSMS;
        }

        public bool SendMess(string username, string mobile, string smsmess)
        {
            try
            {
                bool flag = false;
                // A missing key reads as false. A value that is not a boolean throws, and the
                // catch then returns false.
                if (Convert.ToBoolean(ConfigurationManager.AppSettings["ActiveSMSModule"]))
                {
                    // Normalizes the number to the 84 prefix: "0912345678" loses its leading 0 and
                    // becomes "84912345678", while a number already starting with 84 is left as it
                    // is.
                    if (mobile.StartsWith("0"))
                    {
                        mobile = mobile.Substring(1, mobile.Length - 1);
                    }
                    if (!mobile.StartsWith("84"))
                    {
                        mobile = "84" + mobile;
                    }
                    string sms = XuLy.ConvertVN(smsmess);
                    // The converted text is cut to at most 72 characters.
                    if (sms.Length > 72)
                    {
                        sms = sms.Substring(0, 72);
                    }
                    flag = GetWebService().SendSMS(username, mobile, sms);
                }
                return flag;
            }
            catch (Exception)
            {
                // Any failure, such as a null mobile, reports false instead of throwing.
                return false;
            }
        }
    }
}
