/*
 * A dialog page that takes a document Id from the query string and shows that document's SoGhiSo
 * and TrichYeu on first load. On submit it reads up to three uploaded files into fixed slots. It
 * sends them to the web service with the chosen status and the entered text. On success it
 * registers the client call CloseAndRebind(); on failure it shows the exception message and leaves
 * the page open.
 */
using System;
using Telerik.Web.UI;
using VOfficeProject.Old_App_Code;

namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucChuyen_ChoYKien : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                loadDetail();
            }
        }

        private void loadDetail()
        {
            // Convert.ToInt32 turns a missing "Id" (null) into 0 and throws FormatException for
            // non-numeric text.
            int id = Convert.ToInt32(Request.QueryString["Id"]);
            wsCuc.VanBanDen_garlero oVBDenGARLERO = wsCache.GetWebService().getVBDenTuNgaoiDetail(id);
            lblSoVanBanGoc.Text = oVBDenGARLERO.SoGhiSo;
            // When TrichYeu is null, the label keeps whatever text the markup gave it.
            if (oVBDenGARLERO.TrichYeu != null)
            {
                lblTrichYeu.Text = oVBDenGARLERO.TrichYeu;
            }
        }

        protected void hlSubmit_Click(object sender, EventArgs e)
        {     //Upload 3 loại files nếu có
            byte[] bContentEDoc = null, bContentEFile = null, bContentEAttachFile = null;
            string sFileNameEDoc = null;
            string sFileNameEFile = null;
            string sFileNameEAttachFile = null;

            // i is the upload position. The first file fills the EDoc slot, the second EFile and
            // the third EAttachFile. A fourth or later file is ignored, and slots without a file
            // are sent as null.
            int i = 1;
            foreach (UploadedFile file in rauFiles.UploadedFiles)
            {
                if (i == 1)
                {
                    // The buffer is sized to the whole stream length, and a single Read call fills
                    // it.
                    bContentEDoc = new byte[file.InputStream.Length];
                    file.InputStream.Read(bContentEDoc, 0, bContentEDoc.Length);
                    sFileNameEDoc = file.GetNameWithoutExtension() + file.GetExtension();
                }
                else if (i == 2)
                {
                    bContentEFile = new byte[file.InputStream.Length];
                    file.InputStream.Read(bContentEFile, 0, bContentEFile.Length);
                    sFileNameEFile = file.GetNameWithoutExtension() + file.GetExtension();
                }
                else if (i == 3)
                {
                    bContentEAttachFile = new byte[file.InputStream.Length];
                    file.InputStream.Read(bContentEAttachFile, 0, bContentEAttachFile.Length);
                    sFileNameEAttachFile = file.GetNameWithoutExtension() + file.GetExtension();
                }

                ++i;
            }

            // The Id is parsed again because loadDetail ran only on the first request and did not
            // store it.
            int id = Convert.ToInt32(Request.QueryString["Id"]);

            try
            {
                wsCache.GetWebService().VBDenTuNgoai_ChoYKien(id, rcbTrangThaiXuLy.SelectedValue, txtYKienXuLy.Text,
                    bContentEDoc, sFileNameEDoc,
                    bContentEFile, sFileNameEFile,
                    bContentEAttachFile, sFileNameEAttachFile);
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Visible = true;
                // Returning here skips the startup script, so the dialog stays open with the error
                // visible.
                return;
            }


            // The script key "mykey" lets ASP.NET register this script only once per page type.
            ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
        }
    }
}
