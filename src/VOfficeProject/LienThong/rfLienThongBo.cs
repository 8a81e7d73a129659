/*
 * Builds an outgoing document package from a stored outgoing-document row and sends it to the
 * linked receiver, and maps status and steering codes to display labels. GuiVBDi first calls
 * getService to fix the working folders for this request. It then reads the document, its
 * attachments and lookup rows through one data context and fills an EdXML102.EdXml102 object. It
 * writes that object to a GUID-named file in the sender folder, checks the file size, sends the
 * bytes through the cached web service and deletes the file. The static path fields are shared
 * state, rewritten on every getService call.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System.Linq;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using ExcelDataReader;

namespace VOfficeProject.LienThong
{
    public static class rfLienThongBo
    {
        /// <summary>
        /// Physical folder paths set by getService from the application root; they stay empty until
        /// the first GuiVBDi call.
        /// </summary>
        public static string ReceiverFolderPath = "";
        public static string SenderFolderPath = "";
        public static string VBDenFolderPath = "";

        /// <summary>
        /// URL-style counterpart of VBDenFolderPath, using forward slashes and the same year/month
        /// parts.
        /// </summary>
        public static string VBDenResultPath = "";
        public static string VBDiRFolderPath = "";
		
		public static string KetQua;
        /// <summary>
        /// Needs a live HttpContext, because every path comes from Server.MapPath, so it must run
        /// inside a web request.
        /// </summary>
        private static void getService()
        {
            ReceiverFolderPath = HttpContext.Current.Server.MapPath("~") + @"Uploads\LienThong\Receiver";
            SenderFolderPath = HttpContext.Current.Server.MapPath("~") + @"Uploads\LienThong\Sender";
            VBDiRFolderPath = HttpContext.Current.Server.MapPath("~") + @"\";
            VBDenFolderPath = HttpContext.Current.Server.MapPath("~") + @"Uploads\VanBanDennqtfile\";
            // Incoming-document files go under a year folder and then a month folder, each created
            // if absent. Month is an int, so March gives a folder named 3, not 03.
            VBDenFolderPath += DateTime.Now.Year;
            if (!Directory.Exists(VBDenFolderPath))
            {
                Directory.CreateDirectory(VBDenFolderPath);
            }
            VBDenFolderPath += @"\" + DateTime.Now.Month;
            if (!Directory.Exists(VBDenFolderPath))
            {
                Directory.CreateDirectory(VBDenFolderPath);
            }
            VBDenResultPath = @"/Uploads/VanBanDennqtfile" + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month;
        }
		/// <summary>
		/// Null and any value outside 1–4, including 0, keep the default completion label. 4 gives
		/// the failure label. 1, 2 and 3 give the in-transit label with the code appended, so 2
		/// becomes "Đang chuyển(2)".
		/// </summary>
		public static string getTrangThaiGui(int? isDone)
        {
            string kq = "Hoàn thành";
            if (isDone != null)
            {
                switch (isDone ?? default(int))
                {
                    case 4:
                        kq = "Không thành công";
                        break;
                    case 3:
                        kq = "Đang chuyển(" + isDone + ")";
                        break;
                    case 2:
                        kq = "Đang chuyển(" + isDone + ")";
                        break;
                    case 1:
                        kq = "Đang chuyển(" + isDone + ")";
                        break;
                }
            }
            return kq;
        }
		/// <summary>
		/// Only 1 and 2 have their own labels; null and every other value return the default label.
		/// </summary>
		public static string getTenLoaiChiDao(int? ma)
        {
            string kq = "Không phải là chỉ đạo";
            if (ma != null)
            {
                switch (ma ?? default(int))
                {
                    case 1:
                        kq = "Chỉ đạo";
                        break;
                    case 2:
                        kq = "Báo cáo chỉ đạo";
                        break;
                }
            }
            return kq;
        }
        /// <summary>
        /// Returns 0 when LT_SendEdoc reports true, 1 when it reports false and 2 when the call
        /// throws. It returns 3 when no row has VBDiId, or when the written package is under 1024
        /// bytes or missing.
        /// </summary>
        public static int GuiVBDi(int VBDiId, string Username)
        {
            int kq = 0;
            getService();
            string bangChu = "";
            string DiaChi = "Hà Nội";
            string SphereOfPromulgation = "Liên thông văn bản với Bộ";
            string TyperNotation = "";
            int SoBanPhatHanh= 1;

            DataClassesDataContext dt = new DataClassesDataContext();
            // OverwriteCurrentValues reloads cached entities from the database, so the package
            // reflects the row as it is stored now.
            dt.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues);
            VanBanDi_garlero vbdi = dt.VanBanDi_nqts.FirstOrDefault(o => o.Id.Equals(VBDiId));
            if (vbdi != null)
            {
                // The sender's department, name, mobile and email come from the directory row
                // whose MaDanhBa equals Username and go into StaffInfo below.
                DanhBa DanhBaRow = dt.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(Username));
                string PhongId = DanhBaRow.PhongBan;
                string nguoiNhaps = DanhBaRow.HoVaTen;
                string dienThoai = DanhBaRow.SoDiDong;
                string email = DanhBaRow.Email;
                EdXML102.EdXml102 EdXml = new EdXML102.EdXml102();


                EdXML102.Header.From fromobj = new EdXML102.Header.From();
                // Sender identity comes entirely from appSettings keys, so each deployment must
                // define OrganId and the other keys read here.
                fromobj.OrganId = ConfigurationManager.AppSettings["OrganId"];
                fromobj.OrganizationInCharge = ConfigurationManager.AppSettings["OrganizationInCharge"];
                fromobj.OrganName = ConfigurationManager.AppSettings["OrganName"];
                fromobj.OrganAdd = ConfigurationManager.AppSettings["OrganAdd"];
                fromobj.Email = ConfigurationManager.AppSettings["Email"];
                fromobj.Telephone = ConfigurationManager.AppSettings["Telephone"];
                fromobj.Fax = ConfigurationManager.AppSettings["Fax"];
                fromobj.Website = ConfigurationManager.AppSettings["Website"];

                EdXml.From = fromobj;

                // ToList is stored as a JSON array of recipient objects and becomes the package's
                // recipient list unchanged.
                List<EdXML102.Header.To> lstTo = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.To>>(vbdi.ToList);
                EdXml.ToList = lstTo.ToArray();
                string Notation = "";
                // The notation is the text after the first slash of SoGhiSo. For "15/ABC" it is
                // "ABC"; with no slash it stays empty, and for "15/ABC/X" only "ABC" is used.
                string[] arrYear = vbdi.SoGhiSo.Split('/');
                if (arrYear != null && arrYear.Length > 1)
                {
                    Notation = arrYear[1];
                }
                EdXML102.Header.Code codeobj = new EdXML102.Header.Code();
                codeobj.Number = vbdi.SoVanBanDi.ToString();
                codeobj.Notation = Notation;
                EdXml.Code = codeobj;


                EdXML102.Header.Promulgation promulgationobj = new EdXML102.Header.Promulgation();
                // The cast requires NgayVanBan to hold a value; a null date throws
                // InvalidOperationException before anything is written.
                promulgationobj.Date = (DateTime)vbdi.NgayVanBan;
                promulgationobj.Place = ConfigurationManager.AppSettings["OrganPlace"];
                EdXml.Promulgation = promulgationobj;


                string documentType = "";
                DM_LoaiVanBan lvb = dt.DM_LoaiVanBans.FirstOrDefault(o => o.Id.Equals(vbdi.LoaiVanBanId));
                if (lvb != null)
                {
                    documentType = lvb.TenLoaiVanBan;
                }
                EdXML102.Header.Document documentobj = new EdXML102.Header.Document();
                // Type carries the numeric type id as text, while Name carries the lookup name,
                // which is left empty if no type row matches.
                documentobj.Type = vbdi.LoaiVanBanId + "";
                documentobj.Name = documentType;

                EdXml.Document = documentobj;

                EdXML102.Header.Subject subjectobj = new EdXML102.Header.Subject();

                subjectobj.Value = vbdi.TrichYeu;

                EdXml.Subject = subjectobj;
                EdXML102.Header.Content contentobj = new EdXML102.Header.Content();
                contentobj.Value = vbdi.TrichYeu;
                EdXml.Content = contentobj;
                EdXML102.Header.SignerInfo SignerObj = new EdXML102.Header.SignerInfo();
                SignerObj.FullName = vbdi.KyNhan;
                SignerObj.Position = "";
                EdXml.SignerInfo = SignerObj;
                if (vbdi.HanXuLy.HasValue)
                {
                    EdXML102.Header.DueDate DueObj = new EdXML102.Header.DueDate();
                    DueObj.Value = (DateTime)vbdi.HanXuLy;
                    EdXml.DueDate = DueObj;
                }


                EdXML102.Header.ToPlaces ToPlacesObj = new EdXML102.Header.ToPlaces();
                ToPlacesObj.Places = new string[] { DiaChi };
                EdXml.ToPlaces = ToPlacesObj;



                DM_DoKhan doKhan = dt.DM_DoKhans.FirstOrDefault(o => o.Id.Equals(vbdi.DoKhanId));
                EdXML102.Header.OtherInfo otherInfo = new EdXML102.Header.OtherInfo();

                // Priority is the MaLT code of the urgency row matched by DoKhanId, not the local
                // id.
                otherInfo.Priority = (int)doKhan.MaLT;
                otherInfo.SphereOfPromulgation = SphereOfPromulgation;
                otherInfo.TyperNotation = TyperNotation;
                otherInfo.PromulgationAmount = SoBanPhatHanh;
                if (vbdi.SoTrang.HasValue)
                    otherInfo.PageAmount = (int)vbdi.SoTrang.Value;

                otherInfo.Appendixes = new string[] { bangChu };
                EdXml.OtherInfo = otherInfo;
                EdXML102.Header.TraceHeaderList TraceHeaderListObj = new EdXML102.Header.TraceHeaderList();
                // One trace entry stamps this organisation's OrganId with the current time as the
                // first hop.
                EdXML102.Header.TraceHeader TraceHead_Recive = new EdXML102.Header.TraceHeader();
                TraceHead_Recive.OrganId = ConfigurationManager.AppSettings["OrganId"];
                TraceHead_Recive.Timestampvalue = DateTime.Now;
                TraceHeaderListObj.TraceHeader.Add(TraceHead_Recive);

                EdXml.SteeringType = (int)vbdi.SteeringType;


                EdXML102.Header.Bussiness Bussiness = new EdXML102.Header.Bussiness();
                Bussiness.WithBussinessDocType((int)vbdi.BussinessDocType);

                Bussiness.WithBussinessDocReason(vbdi.BussinessDocReason);
                EdXML102.Header.StaffInfo staffInfo = new EdXML102.Header.StaffInfo();
                staffInfo.Department = PhongId;
                staffInfo.Staff = nguoiNhaps;
                staffInfo.Mobile = dienThoai;
                staffInfo.Email = email;
                Bussiness.WithStaffInfo(staffInfo);
                if (vbdi.Paper.HasValue)
                    Bussiness.WithPaper(Convert.ToBoolean(vbdi.Paper));
                EdXml.Bussiness = Bussiness;
                EdXml.TraceHeaderList = TraceHeaderListObj;

                // Replacement info is attached only for business type 3 and response targets only
                // for type 1; for other types, any stored JSON in those columns is ignored.
                if (vbdi.BussinessDocType == 3 && vbdi.ReplacementInfoList != null)
                {
                    EdXml.ReplacementInfoList = new JavaScriptSerializer().Deserialize<EdXML102.Header.ReplacementInfoList>(vbdi.ReplacementInfoList);
                }
                if (vbdi.BussinessDocType == 1 && vbdi.ResponseFor != null)
                {

                    EdXml.ResponseFor = new JavaScriptSerializer().Deserialize<List<EdXML102.Header.ResponseFor>>(vbdi.ResponseFor);
                }
                //tệp mà người dùng yêu cầu gửi đi
                List<VanBanDinqtfile> lstAttach = dt.VanBanDinqtfiles.Where(o => o.VanBanFileId.Equals(vbdi.Id)).ToList();

                EdXML102.Attachment.FileAttach[] arrAttch = new EdXML102.Attachment.FileAttach[lstAttach.Count];
                int iLine = 0;
                foreach (VanBanDinqtfile row in lstAttach)
                {
                    EdXML102.Attachment.FileAttach FileObj = new EdXML102.Attachment.FileAttach();
                    // Attachment paths are stored with forward slashes relative to the site root
                    // and are turned into a physical path here.
                    string file = VBDiRFolderPath + row.Path.Replace("/", "\\");
                    // GetMimeMapping looks only at the extension at the end of the string, so the
                    // type follows row.Name's extension.
                    string ContentType = System.Web.MimeMapping.GetMimeMapping(file + row.Name);
                    FileObj.ContentType = ContentType;
                    FileObj.FileName = row.Name;
                    MemoryStream ms = new MemoryStream();
                    // The file is copied fully into memory and the FileStream is closed at once.
                    // Rewinding the MemoryStream to 0 lets the package writer read it from the
                    // start.
                    using (FileStream aFile = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {

                        aFile.CopyTo(ms);

                    }
                    ms.Position = 0;
                    FileObj.FileStream = ms;
                    FileObj.OriginalName = row.Name;
                    // Each attachment gets a fresh ContentId, so the same file sent twice carries
                    // different ids.
                    FileObj.ContentId = Guid.NewGuid().ToString();
                    arrAttch[iLine++] = FileObj;
                }

                EdXml.FileAttachList = arrAttch;


                EdXML102.Header.DocumentId docIdObj = new EdXML102.Header.DocumentId();
                docIdObj.Value = vbdi.DocumentId;
                EdXml.DocumentId = docIdObj;



                // The same GUID names the temp file on disk and is passed to LT_SendEdoc as the
                // package name.
                string filesave = Guid.NewGuid().ToString();
                string saveToPath = SenderFolderPath + "\\" + filesave + ".edxml";
                VOfficeProject.LienThong.rfLienThongBo.saveFileToPath(EdXml, saveToPath);
                EdXml.Dispose();
                dt.Dispose();
                // GetFileSize returns -1 for a missing folder and 0 for a missing file, and both
                // are under 1024, so a failed write also returns 3. In that case the temp file is
                // not deleted.
                if (GetFileSize(saveToPath) < 1024)
                {
                    return 3;
                }
                try
                {
                    kq = VOfficeProject.Old_App_Code.wsCache.GetWebService().LT_SendEdoc(true, filesave, File.ReadAllBytes(saveToPath)) == true ? 0 : 1;
                }
                catch (Exception ex)
                {
                    kq = 2;
                }
                // The temp package is deleted after the send whatever its outcome, including when
                // the service call threw.
                DeleteFile(saveToPath);
            }
            else
            {
                kq = 3;
            }
            return kq;
        }

        /// <summary>
        /// Returns -1 when the folder does not exist, 0 when the folder exists but the file does
        /// not, and otherwise the length in bytes.
        /// </summary>
        private static long GetFileSize(string FilePath)
        {
            if (!Directory.Exists(Path.GetDirectoryName(FilePath)))
            {
                return -1;
            }
            if (File.Exists(FilePath))
            {
                return new FileInfo(FilePath).Length;
            }
            return 0;

        }

        /// <summary>
        /// Writes the whole package through EdXml.ToFile and hands back the same path.
        /// </summary>
        private static string saveFileToPath(EdXML102.EdXml102 EdXml, string saveToPath, bool writeAttachment = true)
        {
            EdXml.ToFile(saveToPath);
            return saveToPath;
        }
        /// <summary>
        /// Returns true only when the file existed and was deleted; any exception is swallowed and
        /// gives false.
        /// </summary>
        private static bool DeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
