/*
 * Accepts a signed file for an active signing session or, when asked, streams a fixed PDF.
 * Page_Load clears the response and sends any request carrying an uploadfile form file to Upload.
 * Otherwise it serves the PDF if a download query key is present. It always ends the response, so
 * no page markup follows. Upload answers with a hand-built JSON object holding Status, Message,
 * FileName and FileServer.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace VOfficeProject.WS
{
    public partial class FileUploadHandler : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.Response.Clear();
            if (Request.Files["uploadfile"] != null)
            {
                /*Kiem tra hieu luc sesssion*/
                Upload();
            }
            else
            {
                if(Request.QueryString["download"] != null)
                {
                    // The file is sent as an attachment with a fixed name, whatever value download
                    // has.
                    var filepath = Server.MapPath("~/Uploads/Phoi VB test ky so_Sign.pdf");
                    var response1 = System.Web.HttpContext.Current.Response;
                    response1.ClearContent();
                    response1.Clear();
                    response1.ContentType = "application/pdf";
                    response1.AddHeader("Content-Disposition", "attachment; filename=Phoi VB test ky so_Sign.pdf;");
                    response1.TransmitFile(filepath);
                    response1.Flush();
                }
            }
            Page.Response.End();
        }

        private void Upload()
        {
            try
            {
                // An Id of ten characters or fewer gets the same failure reply as an unknown
                // session.
                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].Length > 10)
                {
                    var sessionId = Request.QueryString["Id"];
                    DataClassesDataContext db = new DataClassesDataContext();
                    // Sessions past their EndTime are deleted before the lookup, so an expired Id
                    // is not found and gets the failure reply.
                    var sess = db.tblKySoSessions.Where(o => o.EndTime < DateTime.Now);
                    if (sess != null)
                    {
                        db.tblKySoSessions.DeleteAllOnSubmit(sess);
                        db.SubmitChanges();
                    }
                    var mySess = db.tblKySoSessions.FirstOrDefault(o => o.SessionID.Equals(sessionId));
                    if (mySess == null)
                    {
                        this.Page.Response.Write("{\"Status\":false, \"Message\": \"Phiên giao dịch đã quá hạn\", \"FileName\": \"\", \"FileServer\": \"\"}");
                        return;
                    }

                    var uri = new UriBuilder(Request.Url.Scheme, Request.Url.Host, Request.Url.Port);
                    var file = Request.Files["uploadfile"];
                    // LoaiVB 1 uses the VanBanDen tables and 2 the VanBanDi tables; any other
                    // value writes no response body.
                    switch (mySess.LoaiVB)
                    {
                        case 1:
                            var vbdenFile = db.VanBanDennqtfiles.FirstOrDefault(o => o.Id.Equals(mySess.FileId));
                            var vbden = db.VanBanDen_nqts.FirstOrDefault(o => o.Id.Equals(vbdenFile.VanBanFileId));
                            // The document takes the session's sign status and is saved before the
                            // file is written, so a failed write still leaves the new status
                            // stored.
                            vbden.SignStatus = mySess.SignStatus;
                            db.SubmitChanges();
                            Server.MapPath("~");
                            var path = vbdenFile.Path;
                            // The stored virtual path is split at its last slash, e.g.
                            // /Uploads/VB/a.pdf gives /Uploads/VB/ and a.pdf, and is then mapped
                            // to a physical path.
                            var dirPath = path.Substring(0, path.LastIndexOf('/') + 1);
                            var fileName = path.Substring(path.LastIndexOf('/') + 1);
                            var mftPath = Path.Combine(Server.MapPath("~" + dirPath), Path.GetFileNameWithoutExtension(fileName) + Path.GetExtension(fileName));
                            var status = "Đã ký thành công";
                            // The upload replaces the document's existing file at that location.
                            file.SaveAs(mftPath);
                            var fileDowloaded = Path.GetFileName(fileName);
                            this.Page.Response.Write("{\"Status\":true, \"Message\": \"\", \"FileName\": \"" + fileDowloaded + "\", \"FileServer\": \"" + status + "\"}");

                            break;
                        case 2:
                            var vbdiFile = db.VanBanDinqtfiles.FirstOrDefault(o => o.Id.Equals(mySess.FileId));
                            // Same steps as case 1, run against the VanBanDi tables.
                            var vbdi = db.VanBanDi_nqts.FirstOrDefault(o => o.Id.Equals(vbdiFile.VanBanFileId));
                            vbdi.SignStatus = mySess.SignStatus;
                            db.SubmitChanges();
                            Server.MapPath("~");
                            var pathdi = vbdiFile.Path;
                            var dirPathdi = pathdi.Substring(0, pathdi.LastIndexOf('/') + 1);
                            var fileNamedi = pathdi.Substring(pathdi.LastIndexOf('/') + 1);
                            var mftPathdi = Path.Combine(Server.MapPath("~" + dirPathdi), Path.GetFileNameWithoutExtension(fileNamedi) + Path.GetExtension(fileNamedi));
                            var statusdi = "Đã ký thành công";
                            file.SaveAs(mftPathdi);
                            var fileDowloadedVbdi = Path.GetFileName(fileNamedi);
                            this.Page.Response.Write("{\"Status\":true, \"Message\": \"\", \"FileName\": \"" + fileDowloadedVbdi + "\", \"FileServer\": \"" + statusdi + "\"}");


                            break;
                    }


                }
                else
                {
                    this.Page.Response.Write("{\"Status\":false, \"Message\": \"Phiên giao dịch đã quá hạn\", \"FileName\": \"\", \"FileServer\": \"\"}");
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a missing document row, returns Status false with the
                // exception message.
                this.Page.Response.Write("{\"Status\":false, \"Message\": \"" + ex.Message + "\", \"FileName\": \"\", \"FileServer\": \"\"}");
            }
        }      

        private void ProcessVBDi(tblKySoSession mySess)
        {
            
        }
    }

}
