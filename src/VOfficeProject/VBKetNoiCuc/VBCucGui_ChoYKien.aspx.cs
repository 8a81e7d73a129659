/*
 * Shows a document's number and summary, fetched from the web service by the "Id" query-string
 * value. On submit, it sends a processing status, an opinion text and up to three uploaded files
 * for that same Id back to the service. Page_Load fills the labels only on the first request.
 * hlSubmit_Click either shows the service error or registers a startup script that closes the
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VOfficeProject.Old_App_Code;
using Telerik.Web.UI;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucGui_ChoYKien : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only on the first request stops the labels from being fetched again on each
            // submit postback.
            if (!IsPostBack)
            {
                loadDetail();
            }
        }

        private void loadDetail()
        {
            // Convert.ToInt32 returns 0 when "Id" is missing (null) and throws on non-numeric
            // text.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            var obj = wsCache.GetWebService().getVBDenTuCucDetail(Id);
            this.lblSoVanBanGoc.Text = obj.SoGhiSo;
            // A null TrichYeu leaves the label with its markup text.
            if (obj.TrichYeu != null) this.lblTrichYeu.Text = obj.TrichYeu;
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            #region Add Post Files
            byte[] file1 = null;
            string tenFile1 = null;
            byte[] file2 = null;
            string tenFile2 = null;
            byte[] file3 = null;
            string tenFile3 = null;
            // count maps upload order to slots: the first file goes to file1, the second to file2,
            // the third to file3. A fourth or later file hits default and is never sent, and with
            // two uploads file3 and tenFile3 stay null.
            int count = 1;
            foreach (UploadedFile fileItem in rauFiles.UploadedFiles)
            {
                switch (count)
                {
                    case 1:
                        // The buffer is sized to the whole stream length.
                        byte[] byteFile1 = new byte[fileItem.InputStream.Length];
                        fileItem.InputStream.Read(byteFile1, 0, byteFile1.Length);
                        file1 = byteFile1;
                        tenFile1 = fileItem.GetNameWithoutExtension() + fileItem.GetExtension();
                        break;
                    case 2:
                        byte[] byteFile2 = new byte[fileItem.InputStream.Length];
                        fileItem.InputStream.Read(byteFile2, 0, byteFile2.Length);
                        file2 = byteFile2;
                        tenFile2 = fileItem.GetNameWithoutExtension() + fileItem.GetExtension();
                        break;
                    case 3:
                        byte[] byteFile3 = new byte[fileItem.InputStream.Length];
                        fileItem.InputStream.Read(byteFile3, 0, byteFile3.Length);
                        file3 = byteFile3;
                        tenFile3 = fileItem.GetNameWithoutExtension() + fileItem.GetExtension();
                        break;
                    default:
                        break;
                }
                count++;
            }
            #endregion

            int Id = Convert.ToInt32(Request.QueryString["Id"]);

            try
            {
                wsCache.GetWebService().VBDenTuCuc_ChoYKien(Id, this.rcbTrangThaiXuLy.SelectedValue, this.txtYKienXuLy.Text, file1, tenFile1, file2, tenFile2, file3, tenFile3);
            }
            catch (Exception exx)
            {
                // Returning here skips the startup script, so the page stays open showing the
                // message.
                lblStatus.Text = exx.Message;
                lblStatus.Visible = true;
                return;
            }

            // Reached only after the service call succeeds, and runs CloseAndRebind in the browser
            // once the page loads.
            Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }

    }
}
