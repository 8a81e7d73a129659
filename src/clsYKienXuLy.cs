/*
 * Holds one record as plain string properties plus a nullable DateTime Time, with no constructor
 * or logic, so every member starts as null.
 */
using System;
/// <summary>
/// Summary description for clsYKienXuLy
/// </summary>
public class clsYKienXuLy
{

    /// <summary>
    /// STT and Id are strings, not numbers, so comparing or sorting them compares text, and "10"
    /// sorts before "9".
    /// </summary>
    private string _STT;
    private string _Id;

    private string _NguoiChuTri;

    /// <summary>
    /// User and UserName are separate fields; setting one leaves the other unchanged.
    /// </summary>
    private string _User;
    private string _UserName;

    /// <summary>
    /// Nullable, so null means no time was set.
    /// </summary>
    private DateTime? _Time;

    private string _Title;

    private string _Body;
    private string _ATT;
    public string STT
    {
        get { return _STT; }
        set { _STT = value; }
    }
    public string Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public string NguoiChuTri
    {
        get { return _NguoiChuTri; }
        set { _NguoiChuTri = value; }
    }
	public string User
    {
        get { return _User; }
        set { _User = value; }
    }
    public string UserName
    {
        get { return _UserName; }
        set { _UserName = value; }
    }

    public DateTime? Time
    {
        get { return _Time; }
        set { _Time = value; }
    }

    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    public string Body
    {
        get { return _Body; }
        set { _Body = value; }
    }
     public string ATT
    {
        get { return _ATT; }
        set { _ATT = value; }
    }
}
