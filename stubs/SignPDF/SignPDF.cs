// Stands in for the remote PDF signing service (web service SignPDF at /SignPDF.asmx, method Sign as
// Old_App_Code/WSSignPDF.cs calls it): it returns the PDF it was sent with the signature image and text
// drawn (PDFsharp) in the given rectangle of the given page, and records the signer in signpdf.chu_ky.
// It makes no cryptographic signature; the PIN and the time-stamp server (tsaUrl) are taken and not used.
using System;
using System.Configuration;
using System.IO;
using System.Web.Services;
using Npgsql;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf.IO;

namespace SignPDF
{
    /// <summary>Gives PDFsharp the one font file of the setting FontFile, whatever face is asked for.</summary>
    public class FontFile : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) { return new FontResolverInfo("FontFile"); }
        public byte[] GetFont(string faceName) { return File.ReadAllBytes(ConfigurationManager.AppSettings["FontFile"]); }
    }

    [WebService(Namespace = "http://ca.gov.vn/")]
    public class SignPDF : WebService
    {
        static SignPDF()
        {
            GlobalFontSettings.FontResolver = new FontFile();
        }

        /// <summary>page counts from 1; (llx, lly) is the rectangle's lower left corner in points from the page's lower left.</summary>
        [WebMethod]
        public byte[] Sign(byte[] inPdf, byte[] imgBuff, string PIN, string signerEmail, int sigType, string sigText, int page, int llx, int lly, int width, int height, string tsaUrl)
        {
            var output = new MemoryStream();
            using (var document = PdfReader.Open(new MemoryStream(inPdf), PdfDocumentOpenMode.Modify))
            {
                var pdfPage = document.Pages[Math.Max(1, Math.Min(page, document.PageCount)) - 1];
                using (var gfx = XGraphics.FromPdfPage(pdfPage, XGraphicsPdfPageOptions.Append))
                {
                    var rect = new XRect(llx, pdfPage.Height.Point - lly - height, width, height);
                    if (imgBuff != null && imgBuff.Length > 0)
                        gfx.DrawImage(XImage.FromStream(new MemoryStream(imgBuff)), rect);
                    if (!string.IsNullOrEmpty(sigText))
                        new XTextFormatter(gfx).DrawString(sigText, new XFont("FontFile", 8), XBrushes.Black, rect, XStringFormats.TopLeft);
                }
                document.Save(output, false);
            }
            Record(signerEmail, sigType, sigText, page, llx, lly, width, height);
            return output.ToArray();
        }

        static void Record(string signer, int sigType, string sigText, int page, int llx, int lly, int width, int height)
        {
            // The connection string "SignPDF"; OFFICE_DATABASE, when set, names the database in its place.
            var builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SignPDF"].ConnectionString);
            string database = Environment.GetEnvironmentVariable("OFFICE_DATABASE");
            if (!string.IsNullOrEmpty(database)) builder.Database = database;
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                var command = new NpgsqlCommand("INSERT INTO signpdf.chu_ky (nguoi_ky, loai, noi_dung, trang, llx, lly, rong, cao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", connection);
                object[] values = { signer, sigType, sigText, page, llx, lly, width, height };
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
    }
}
