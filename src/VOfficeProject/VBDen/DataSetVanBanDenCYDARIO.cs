// The typed data set of the printable summary of incoming documents (report
// rptTongHopVBdenCYDARIO.rdlc, data set DataSet1): one table with the report's text columns.
namespace VOfficeProject.VBDen
{
    public class DataSetVanBanDenCYDARIO : System.Data.DataSet
    {
        public DataSetVanBanDenCYDARIO()
        {
            var table = Tables.Add("DataTable1");
            foreach (string column in new[] { "NgayDen", "SoVBDen", "KyHieuVB", "NoiGui", "NgayVB", "TrichYeu", "DonViChuTri", "GhiChu" })
                table.Columns.Add(column);
        }
    }
}
