/*
 * Sends one notice text to a list of directory codes over up to three channels: an internal
 * message through clsTNNB, a text message per recipient through cslSMS, and one HTML email
 * addressed to every recipient found. sendSMS_TNNB_Email resolves each code in NhomXuLyTiep to a
 * DanhBa row. It adds that row's email to a single MailMessage and sends any SMS inside the loop.
 * The mail then goes out once, after the loop. SMTP host, login, sender and SSL come from
 * appSettings. sendTNNB_DatPhongHop sends only the internal message and takes no channel flags.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;

namespace VOfficeProject.Old_App_Code
{
    public class clsSMS_TNNB_Email
    {
        public void sendTNNB_DatPhongHop(string NoiDung, string NhomXuLyTiep, string username)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            //TNNB
            clsTNNB objTNNB = new clsTNNB();
            objTNNB.sendTNNB(username, NoiDung, NhomXuLyTiep);
        }
        public void sendSMS_TNNB_Email(bool? SMS, bool? TNNB, bool? Email, string NoiDung, string NhomXuLyTiep, string username)
        {
            DataClassesDataContext db = new DataClassesDataContext();
            //TNNB
            if (Convert.ToBoolean(TNNB))
            {
                clsTNNB objTNNB = new clsTNNB();
                objTNNB.sendTNNB(username, NoiDung, NhomXuLyTiep);
            }
            //mail
            MailMessage message = new MailMessage();
            SmtpClient smtpServer = new SmtpClient(ConfigurationManager.AppSettings["smtpServer"]);
            smtpServer.UseDefaultCredentials = false;
            smtpServer.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["smtpUsername"], ConfigurationManager.AppSettings["smtpPassword"]);
            smtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpServer.EnableSsl = Convert.ToBoolean(ConfigurationManager.AppSettings["smtpSSL"]);
            // Commas are turned into semicolons so both separators work: "ab01, cd02;x" becomes
            // "ab01; cd02;x". The spaces are then stripped and the split yields ab01, cd02 and x.
            if (NhomXuLyTiep != null && NhomXuLyTiep.Contains(","))
            {
                NhomXuLyTiep = NhomXuLyTiep.Replace(",", ";");
            }
            if (!string.IsNullOrEmpty(NhomXuLyTiep))
            {
                string[] lst = NhomXuLyTiep.Replace(" ", "").Split(';');
                foreach (string item in lst)
                {
                    // Codes of three characters or fewer are skipped, so x in the example above is
                    // never looked up; a code with no DanhBa row is skipped as well.
                    if (item.Length > 3)
                    {
                        DanhBa objDanhBa = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(item));
                        if (objDanhBa != null)
                        {
                            if (objDanhBa.Email != null && objDanhBa.Email.Contains("@"))
                                message.To.Add(objDanhBa.Email);

                            // A mobile number counts only when it is longer than eight characters;
                            // SMS errors are caught per recipient, so one bad number does not stop
                            // the loop.
                            if (Convert.ToBoolean(SMS) && objDanhBa.SoDiDong != null && objDanhBa.SoDiDong.Length > 8)
                            {
                                cslSMS objSMS = new cslSMS();
                                try
                                {
                                    objSMS.SendMess(username, objDanhBa.SoDiDong, NoiDung);
                                }
                                catch (Exception ex) { }
                            }
                        }
                    }
                }

                // Nothing is mailed when NhomXuLyTiep is null or empty, since this whole block is
                // skipped then.
                message.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["smtpEmail"]);
                if (Convert.ToBoolean(Email))
                {
                    try
                    {
                        message.Subject = NoiDung;
                        message.Body = NoiDung;
                        message.Body += @"<br /><br /><br /><hr />Đây là email gửi tự động";
                        message.Body += @"<br />Vui lòng không gửi trả lời email";

                        message.IsBodyHtml = true;
                        // The port is fixed at 587 here, whatever the host setting implies; any
                        // exception from sending is caught and dropped, so the caller gets no sign
                        // whether mail went out.
                        smtpServer.Port = 587;
                        smtpServer.Send(message);
                    }
                    catch (Exception ex)
                    { }
                }
            }
        }
    }
}
