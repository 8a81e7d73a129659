namespace VOfficeProject.Mobile.VBDen
{
    // Status of an incoming document that VBDen_Detail compares with (GetTrangThai there names the codes).
    public enum TrangThai
    {
        DaKetThuc = 3
    }
}
