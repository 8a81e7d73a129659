// The typed data set of the leaders' schedule export (LichCongTac/rpKetXuatLichLamViec.rdlc, data set
// DataSet1): one table of text columns that the export pages fill with one row per schedule entry.
using System.Data;

namespace VOfficeProject
{
    public class DataSetQuanLyLichLamViec : DataSet
    {
        public DataSetQuanLyLichLamViec()
        {
            DataSetName = "DataSetQuanLyLichLamViec";
            DataTable table = Tables.Add("DataTable1");
            foreach (string column in new[] { "STT", "Ngay", "NoiDung", "TenLanhDao", "ThoiGian", "TpThamDu", "ChuanBi", "DiaDiem" })
                table.Columns.Add(column, typeof(string));
        }
    }
}
