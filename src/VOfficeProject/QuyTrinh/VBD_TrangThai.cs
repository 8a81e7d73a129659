namespace VOfficeProject.QuyTrinh
{
    /// <summary>
    /// Statuses of an incoming document (VanBanDen.TrangThai) that the processing pages name: 2 is in
    /// process, 8 is returned to its sender.
    /// </summary>
    public enum VBD_TrangThai
    {
        DangXuLy = 2,
        TraLai = 8
    }
}
