// Stands in for the document exchange hub: the types its web service wsDonViNgoai sends and receives,
// with the fields the site's client (src/VOfficeProject/wsCuc) reads or sends.
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Hub
{
    public class AuthHeader : SoapHeader
    {
        public string Username;
        public string Password;
    }

    public class tblAgency
    {
        public string MaDinhDanhDonVi, Title, Email, Fax, Phone;
    }

    /// <summary>An EdXML document as the hub keeps it (hub.lt_vanban.du_lieu), seen by its sender or a receiver.</summary>
    public class LienThongVB
    {
        public string DocId, FromOrganId, ToList, Code, CodeNumber, CodeNotation;
        public DateTime PromulgationDate;
        public string PromulgationPlate, DocumentType, DocumentTypeName, Subject, ContentNoiDung;
        public DateTime? DueDate;
        public string SignerInfoPosition, SignerInfoFullName;
        public int? OtherPriority;
        public string ResponseFor, ReplacementInfoList, DocumentId;
        public int? SteeringType, BussinessDocType;
        public string BussinessDocReason, StaffInfoDepartment, StaffInfoStaff, StaftInfoMobile, StaffInfoEmail;
        public int? Paper;
        public string DanhSachNguoiXem, MaTrangThai;
        public DateTime CreateDate;
        public string GhiChu;

        public T As<T>() where T : LienThongVB, new()
        {
            var copy = new T();
            foreach (var f in typeof(LienThongVB).GetFields()) f.SetValue(copy, f.GetValue(this));
            return copy;
        }
    }

    public class tblLienThongVBDen : LienThongVB { }
    public class tblLienThongVBDi : LienThongVB { }

    public class clsLienThongDen
    {
        public string DocId, DocumentId, Code;
        public DateTime PromulgationDate;
        public string DocumentTypeName, Subject, SignerInfoFullName, DanhSachNguoiXem;
        public DateTime CreateDate;
        public string TenTrangThai;
    }

    public class clsLienThongDi
    {
        public string DocId, DocumentId, Code;
        public DateTime PromulgationDate;
        public string DocumentTypeName, Subject, SignerInfoFullName, DanhSachNguoiXem;
        public DateTime CreateDate;
        public int IsDone;
        public string ToList;
    }

    public class clsLienThongLogs
    {
        public string DocId, FromOrganId, ResponseForDocumentId, ResponseForCode;
        public DateTime? ResponseForPromulgationDate;
        public string Description;
        public DateTime ReceiveDate;
        public string StaffInfoDepartment, StaffInfoStaff, StaftInfoMobile, StaffInfoEmail, StatusCode;
    }

    /// <summary>An attachment (hub.tep); the subclasses give it the name each list of the client expects.</summary>
    public class Tep
    {
        public long Id;
        public string DocId, Name, Path;
    }

    public class tblLienThongVBDenfile : Tep { }
    public class tblLienThongVBDifile : Tep { }
    public class VanBanDennqtfile : Tep { }
    public class VanBanDinqtfile : Tep { }

    /// <summary>A document sent to or passed on by the Department (hub.vanban, loai 'den').</summary>
    public class VanBanDen_garlero
    {
        public long Id;
        public string TrichYeu;
        [XmlElement(IsNullable = true)] public DateTime? NgayVanBan, NgayDen, NgayChuyen;
        [XmlElement(IsNullable = true)] public long? SoVanBanDen;
        [XmlElement(IsNullable = true)] public DateTime? HanXuLy;
        public string SoGhiSo, NguoiChuTri, NguoiPhuTrach, NoiGui, DanhSachNguoiXem, LuongXuLy, YKienXuLy, vbdLog, NguoiKy;
        [XmlElement(IsNullable = true)] public int? TheLoaiId, LoaiVanBanId, DoMatId, DoKhanId;
        public string TrichYeuKhongDau, NoiGuiKhongDau, LoaiVanBanKhongDau, ChucDanhHienThi, PheDuyet;
        [XmlElement(IsNullable = true)] public int? Nam, Thang;
        public string DonViNhanBanchinh;
    }

    /// <summary>A document the Department issues to a unit (hub.vanban, loai 'di').</summary>
    public class VanBanDi_garlero
    {
        public long Id;
        [XmlElement(IsNullable = true)] public long? SoBan, SoTrang;
        public string TrichYeu, DonViNhanHoSo;
        [XmlElement(IsNullable = true)] public DateTime? NgayVanBan;
        public string SoVanBanDi;
        [XmlElement(IsNullable = true)] public DateTime? HanXuLy;
        public string SoGhiSo;
        [XmlElement(IsNullable = true)] public byte? TrangThai;
        public string NguoiChuTri, VanBanDanhDau;
        [XmlElement(IsNullable = true)] public int? LoaiVanBanId;
        public string DanhSachNguoiXem, LuongXuLy, YKienXuLy, vbdLog, KyNhan, DonViSoanThao;
    }

    public class clsVBDen
    {
        public string NguoiChuTri, NguoiKy;
        public DateTime? HanXuLy, NgayBanHanh;
        public int Id;
        public string TrangThai;
        public bool IsRead, IsFarvorite;
        public string FarvoriteImg;
        public long? SoVBDen;
        public string SoVanBanGoc, NoiBanHanh;
        public DateTime? NgayNhan;
        public string TrichYeu, TrichYeuKhongDau;
        public int? TheLoaiID;
        public string PheDuyet;
        public int? LoaiVanBanID;
        public string NguoiPhuTrach, TrangThaiXL, YKienXuLy;
    }

    public class clsVBDi
    {
        public int Id;
        public string TrangThai, NguoiChuTri, NguoiKy;
        public DateTime? NgayVanBan;
        public bool IsRead, IsFarvorite;
        public string FarvoriteImg, SoVBDi, SoVanBanGoc, NoiBanHanh, TrichYeu;
    }

    public class DMCoQuanGuiVB { public string MaDonVi, TenCoQuanDonVi; }
    public class DMLoaiVB { public int Id; public string TenLoaiVanBan; }
    public class DMDoKhan { public int Id; public string TenDoKhan; }
    public class DMDoMat { public int Id; public string TenDoMat; }
}
