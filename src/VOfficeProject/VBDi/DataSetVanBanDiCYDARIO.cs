// The typed data set of the summary report of outgoing documents (VBDi/rptTongHopVBdiCYDARIO.rdlc,
// data set DataSet1): one table of text columns that KetXuatTongHopCYDARIO fills row by row.
using System.Data;

namespace VOfficeProject.VBDi
{
    public class DataSetVanBanDiCYDARIO : DataSet
    {
        public DataSetVanBanDiCYDARIO()
        {
            DataSetName = "DataSetVanBanDiCYDARIO";
            DataTable table = Tables.Add("DataTable1");
            foreach (string column in new[] { "SoKyHieuVB", "NgayThangVB", "TenLoaiVaTrichYeu", "NguoiKy", "DonViHoacNguoiNhanBanLuu", "SoBan", "GhiChu", "NoiNhanVB" })
                table.Columns.Add(column, typeof(string));
        }
    }
}
