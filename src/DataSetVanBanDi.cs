// The typed data set of the summary report of outgoing documents (VBDi/rptTongHopVBdi.rdlc, data set
// DataSet1): one table of text columns that VBDi_KetXuatTongHop fills row by row.
using System.Data;

public class DataSetVanBanDi : DataSet
{
    public DataSetVanBanDi()
    {
        DataSetName = "DataSetVanBanDi";
        DataTable table = Tables.Add("DataTable1");
        foreach (string column in new[] { "STT", "SoVB", "NgayBanHanh", "NguoiKy", "TrichYeu", "PhongDuThao", "NoiNhan" })
            table.Columns.Add(column, typeof(string));
    }
}
