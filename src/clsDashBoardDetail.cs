/*
 * Holds four display strings: ImgIcon, Ngay, Title and TUrl. Only ImgIcon is set to an empty
 * string when constructed, so the other three start as null. Ngay is text, so any date formatting
 * happens before it is assigned.
 */
using System.Data.Linq;
using System.Web;
using Telerik.Web.UI;


/// <summary>
/// Summary description for clsDashBoardDetail
/// </summary>
public class clsDashBoardDetail
{
    private string _ImgIcon;
    private string _Ngay;
    private string _Title;
    private string _TUrl;

    public clsDashBoardDetail()
    {

        ImgIcon = "";
    }

    public string ImgIcon { get => _ImgIcon; set => _ImgIcon = value; }
    public string Ngay { get => _Ngay; set => _Ngay = value; }
    public string Title { get => _Title; set => _Title = value; }
    public string TUrl { get => _TUrl; set => _TUrl = value; }

}
