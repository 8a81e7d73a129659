// The typed data set of the summary export of incoming documents (report rptTongHopVBden.rdlc, data
// set DataSet1): one table with the report's text columns.
namespace VOfficeProject
{
    public class DataSetVanBanDen : System.Data.DataSet
    {
        public DataSetVanBanDen()
        {
            var table = Tables.Add("DataTable1");
            foreach (string column in new[] { "STT", "SoVB", "NgayBanHanh", "NguoiKy", "TrichYeu", "PhuTrach", "DonViChuTri", "ThoiHan", "KetQua" })
                table.Columns.Add(column);
        }
    }
}
