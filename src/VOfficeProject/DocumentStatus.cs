// The states that the tracking list of finished incoming documents names: TrangThai 3 is "Kết thúc"
// (finished), TrangThaiHienThi 1 keeps a document on display.
namespace VOfficeProject
{
    public enum DocumentReceivedStatus { DONE = 3 }

    public enum DocumentDisplayStatus { STILL = 1 }
}
