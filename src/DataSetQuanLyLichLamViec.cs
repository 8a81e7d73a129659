// The typed data set of the work-schedule report (LichCongTac/rpKetXuatLichLamViec.rdlc, data set
// DataSet1): one table of text columns that the schedule exports fill row by row.
using System.Data;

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
