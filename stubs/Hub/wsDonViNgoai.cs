// Stands in for the document exchange hub that the Department runs (web service wsDonViNgoai at
// /WS/wsDonViNgoai.asmx): it checks the caller's AuthHeader against its accounts (hub.donvi), keeps what
// units send in schema hub of the database and hands it to the units it is addressed to, with their
// replies, favourites and status log. Only the methods the site calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using EdXML102;
using EdXML102.Attachment;
using EdXML102.Header;

namespace Hub
{
    [WebService(Namespace = "http://fensatro.com.vn/")]
    public class wsDonViNgoai : WebService
    {
        public AuthHeader AuthHeaderValue;

        /// <summary>The calling unit: its code (ma_dinh_danh), account, and whether it is the Department.</summary>
        class Unit { public string OrganId, Account; public bool IsCuc; }

        Unit Find()
        {
            var h = AuthHeaderValue;
            if (h == null) return null;
            var r = Store.Query("SELECT ma_dinh_danh, la_cuc FROM hub.donvi WHERE tai_khoan = @p0 AND mat_khau = @p1", h.Username, h.Password).FirstOrDefault();
            return r == null ? null : new Unit { OrganId = (string)r[0], Account = h.Username, IsCuc = Convert.ToInt32(r[1]) == 1 };
        }

        Unit Me()
        {
            var me = Find();
            if (me == null) throw new SoapException("Tài khoản hoặc mật khẩu không đúng", SoapException.ClientFaultCode);
            return me;
        }

        static string Like(string text) { return "%" + (text ?? "") + "%"; }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public bool Login()
        {
            return Find() != null;
        }

        #region EdXML documents between units

        /// <summary>Keeps an EdXML message (stubs/EdXML's format) for the units of its ToList, with its attachments.</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public bool LT_SendEdoc(bool isSend, string fileName, byte[] content)
        {
            var me = Me();
            EdXml102 m = EdXml102.Load(new MemoryStream(content));
            var json = new JavaScriptSerializer();
            var doc = new LienThongVB
            {
                DocId = Guid.NewGuid().ToString("N"), FromOrganId = me.OrganId, CreateDate = DateTime.Now,
                ToList = m.ToList == null ? null : json.Serialize(m.ToList), SteeringType = m.SteeringType,
                DocumentId = m.DocumentId == null ? null : m.DocumentId.Value,
                Subject = m.Subject == null ? null : m.Subject.Value, ContentNoiDung = m.Content == null ? null : m.Content.Value,
                DueDate = m.DueDate == null ? (DateTime?)null : m.DueDate.Value,
                ResponseFor = m.ResponseFor == null ? null : json.Serialize(m.ResponseFor),
                ReplacementInfoList = m.ReplacementInfoList == null ? null : json.Serialize(m.ReplacementInfoList)
            };
            if (m.Code != null)
            {
                doc.CodeNumber = m.Code.Number;
                doc.CodeNotation = m.Code.Notation;
                doc.Code = string.IsNullOrEmpty(m.Code.Notation) ? m.Code.Number : m.Code.Number + "/" + m.Code.Notation;
            }
            if (m.Promulgation != null)
            {
                doc.PromulgationDate = m.Promulgation.Date;
                doc.PromulgationPlate = m.Promulgation.Place;
            }
            if (m.Document != null)
            {
                doc.DocumentType = m.Document.Type;
                doc.DocumentTypeName = m.Document.Name;
            }
            if (m.SignerInfo != null)
            {
                doc.SignerInfoFullName = m.SignerInfo.FullName;
                doc.SignerInfoPosition = m.SignerInfo.Position;
            }
            if (m.OtherInfo != null) doc.OtherPriority = m.OtherInfo.Priority;
            if (m.Bussiness != null)
            {
                doc.BussinessDocType = m.Bussiness.BussinessDocType;
                doc.BussinessDocReason = m.Bussiness.BussinessDocReason;
                doc.Paper = m.Bussiness.Paper ? 1 : 0;
                if (m.Bussiness.StaffInfo != null)
                {
                    doc.StaffInfoDepartment = m.Bussiness.StaffInfo.Department;
                    doc.StaffInfoStaff = m.Bussiness.StaffInfo.Staff;
                    doc.StaftInfoMobile = m.Bussiness.StaffInfo.Mobile;
                    doc.StaffInfoEmail = m.Bussiness.StaffInfo.Email;
                }
            }
            Store.Execute("INSERT INTO hub.lt_vanban (doc_id, from_organ_id, document_id, code, subject, create_date, du_lieu) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                doc.DocId, doc.FromOrganId, doc.DocumentId, doc.Code, doc.Subject, doc.CreateDate, Store.ToXml(doc));
            foreach (string to in (m.ToList ?? new To[0]).Select(t => t.OrganId).Distinct())
                Store.Execute("INSERT INTO hub.lt_noinhan (doc_id, organ_id, ma_trang_thai, ten_trang_thai) VALUES (@p0, @p1, '01', 'Đã đến')", doc.DocId, to);
            foreach (var file in m.FileAttachList ?? new FileAttach[0])
                Store.SaveFile("lt", doc.DocId, file.OriginalName ?? file.FileName, file.Data);
            return true;
        }

        /// <summary>The document with its receiver's state, when me sent it (receiver null) or receives it.</summary>
        LienThongVB Document(string docId, Unit me, bool asReceiver)
        {
            var r = (asReceiver
                ? Store.Query("SELECT v.du_lieu, n.ma_trang_thai, n.ghi_chu, n.danh_sach_nguoi_xem FROM hub.lt_vanban v JOIN hub.lt_noinhan n ON n.doc_id = v.doc_id WHERE v.doc_id = @p0 AND n.organ_id = @p1", docId, me.OrganId)
                : Store.Query("SELECT du_lieu, NULL, NULL, danh_sach_nguoi_xem FROM hub.lt_vanban WHERE doc_id = @p0 AND from_organ_id = @p1", docId, me.OrganId)).FirstOrDefault();
            if (r == null) return null;
            var doc = Store.FromXml<LienThongVB>((string)r[0]);
            if (!asReceiver) Delivery(doc);
            doc.MaTrangThai = (string)r[1];
            doc.GhiChu = (string)r[2];
            doc.DanhSachNguoiXem = Store.With((string)r[3], me.Account);
            if (asReceiver)
                Store.Execute("UPDATE hub.lt_noinhan SET danh_sach_nguoi_xem = @p2 WHERE doc_id = @p0 AND organ_id = @p1", docId, me.OrganId, doc.DanhSachNguoiXem);
            else
                Store.Execute("UPDATE hub.lt_vanban SET danh_sach_nguoi_xem = @p1 WHERE doc_id = @p0", docId, doc.DanhSachNguoiXem);
            return doc;
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsLienThongDen[] LT_getVBDenLst(string keySearch)
        {
            var me = Me();
            var list = new List<clsLienThongDen>();
            foreach (var r in Store.Query("SELECT v.du_lieu, n.ten_trang_thai, n.danh_sach_nguoi_xem FROM hub.lt_vanban v JOIN hub.lt_noinhan n ON n.doc_id = v.doc_id " +
                "WHERE n.organ_id = @p0 AND concat_ws(' ', v.code, v.subject, v.document_id) ILIKE @p1 ORDER BY v.create_date DESC", me.OrganId, Like(keySearch)))
            {
                var d = Store.FromXml<LienThongVB>((string)r[0]);
                list.Add(new clsLienThongDen
                {
                    DocId = d.DocId, DocumentId = d.DocumentId, Code = d.Code, PromulgationDate = d.PromulgationDate, DocumentTypeName = d.DocumentTypeName,
                    Subject = d.Subject, SignerInfoFullName = d.SignerInfoFullName, CreateDate = d.CreateDate, TenTrangThai = (string)r[1], DanhSachNguoiXem = (string)r[2]
                });
            }
            return list.ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDen LT_getVBDenDetail(string docId)
        {
            var doc = Document(docId, Me(), true);
            return doc == null ? null : doc.As<tblLienThongVBDen>();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDenfile[] LT_getVBDenFilesByDocId(string docId)
        {
            var me = Me();
            if (!Store.Query("SELECT 1 FROM hub.lt_noinhan WHERE doc_id = @p0 AND organ_id = @p1", docId, me.OrganId).Any()) return new tblLienThongVBDenfile[0];
            return Store.Files<tblLienThongVBDenfile>("lt", docId);
        }

        static tblAgency[] Agencies(string where, params object[] args)
        {
            return Store.Query("SELECT ma_dinh_danh, ten, email, fax, phone FROM hub.donvi WHERE " + where + " ORDER BY ma_dinh_danh", args)
                .Select(r => new tblAgency { MaDinhDanhDonVi = (string)r[0], Title = (string)r[1], Email = (string)r[2], Fax = (string)r[3], Phone = (string)r[4] }).ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblAgency[] LT_getNoiNhanByMaDinhDanh(string maDinhDanh)
        {
            Me();
            return Agencies("ma_dinh_danh = @p0", maDinhDanh);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblAgency[] LT_getNoiNhanByText_Take10(string text)
        {
            Me();
            return Agencies("ten ILIKE @p0 OR ma_dinh_danh ILIKE @p0", Like(text)).Take(10).ToArray();
        }

        /// <summary>Logs a status for the unit at the other end of the document.</summary>
        static void Log(string docId, string from, string to, string statusCode, string description, string department, string staff, string mobile, string email)
        {
            Store.Execute("INSERT INTO hub.lt_log (doc_id, from_organ_id, to_organ_id, status_code, description, department, staff, mobile, email, receive_date) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", docId, from, to, statusCode, description, department, staff, mobile, email, DateTime.Now);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public bool LT_CapNhatTrangThaiVBDen(string docId, string description, string department, string staff, string mobile, string email, string statusCode, string statusName, string updatedBy)
        {
            var me = Me();
            var sender = Store.Query("SELECT from_organ_id FROM hub.lt_vanban WHERE doc_id = @p0", docId).FirstOrDefault();
            if (sender == null || Store.Execute("UPDATE hub.lt_noinhan SET ma_trang_thai = @p2, ten_trang_thai = @p3, ghi_chu = @p4 WHERE doc_id = @p0 AND organ_id = @p1",
                docId, me.OrganId, statusCode, statusName, description) == 0) return false;
            Log(docId, me.OrganId, (string)sender[0], statusCode, description, department, staff, mobile, email);
            return true;
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsLienThongDi[] LT_getVBDiLst(string keySearch)
        {
            var list = new List<clsLienThongDi>();
            foreach (var d in Sent(Me(), keySearch))
                list.Add(new clsLienThongDi
                {
                    DocId = d.DocId, DocumentId = d.DocumentId, Code = d.Code, PromulgationDate = d.PromulgationDate, DocumentTypeName = d.DocumentTypeName, Subject = d.Subject,
                    SignerInfoFullName = d.SignerInfoFullName, DanhSachNguoiXem = d.DanhSachNguoiXem, CreateDate = d.CreateDate, IsDone = Delivery(d), ToList = d.ToList
                });
            return list.ToArray();
        }

        /// <summary>Writes each receiver's state into its OrganizationInCharge in the ToList of a document me sent; returns the
        /// delivery state: 4 (not done) when a receiver refused it, is asked to give it back or gave it back, else 0 (done).</summary>
        static int Delivery(LienThongVB d)
        {
            var states = Store.Query("SELECT organ_id, ma_trang_thai, ten_trang_thai FROM hub.lt_noinhan WHERE doc_id = @p0", d.DocId);
            if (d.ToList != null)
            {
                var json = new JavaScriptSerializer();
                var toList = json.Deserialize<To[]>(d.ToList);
                foreach (var to in toList) to.OrganizationInCharge = states.Where(r => (string)r[0] == to.OrganId).Select(r => (string)r[2]).FirstOrDefault();
                d.ToList = json.Serialize(toList);
            }
            return states.Any(r => new[] { "02", "13", "15" }.Contains((string)r[1])) ? 4 : 0;
        }

        /// <summary>The documents me sent, newest first, whose code, subject or document id holds the text.</summary>
        static IEnumerable<LienThongVB> Sent(Unit me, string text)
        {
            foreach (var r in Store.Query("SELECT du_lieu, danh_sach_nguoi_xem FROM hub.lt_vanban WHERE from_organ_id = @p0 AND concat_ws(' ', code, subject, document_id) ILIKE @p1 " +
                "ORDER BY create_date DESC", me.OrganId, Like(text)))
            {
                var d = Store.FromXml<LienThongVB>((string)r[0]);
                d.DanhSachNguoiXem = (string)r[1];
                yield return d;
            }
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDi LT_getVBDiDetail(string docId)
        {
            var doc = Document(docId, Me(), false);
            return doc == null ? null : doc.As<tblLienThongVBDi>();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDifile[] LT_getVBDiFilesByDocId(string docId)
        {
            var me = Me();
            if (!Store.Query("SELECT 1 FROM hub.lt_vanban WHERE doc_id = @p0 AND from_organ_id = @p1", docId, me.OrganId).Any()) return new tblLienThongVBDifile[0];
            return Store.Files<tblLienThongVBDifile>("lt", docId);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDi[] LT_getVBDiLst_Take10(string text)
        {
            return Sent(Me(), text).Take(10).Select(d => d.As<tblLienThongVBDi>()).ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public tblLienThongVBDi LT_getVBDiDetailByDocumentId(string documentId)
        {
            var doc = Sent(Me(), null).FirstOrDefault(d => d.DocumentId == documentId);
            return doc == null ? null : doc.As<tblLienThongVBDi>();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public bool LT_YeuCauLayLaiVBDi(string docId, string description, string department, string staff, string mobile, string email, string toOrganId, string maDinhDanh, string updatedBy)
        {
            var me = Me();
            if (Store.Execute("UPDATE hub.lt_noinhan n SET ma_trang_thai = '13', ten_trang_thai = 'Yêu cầu lấy lại', ghi_chu = @p2 FROM hub.lt_vanban v " +
                "WHERE n.doc_id = v.doc_id AND v.doc_id = @p0 AND v.from_organ_id = @p1 AND n.organ_id = @p3", docId, me.OrganId, description, toOrganId) == 0) return false;
            Log(docId, me.OrganId, toOrganId, "13", description, department, staff, mobile, email);
            return true;
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsLienThongLogs[] LT_getReceiveStatus(string statusCode)
        {
            var list = new List<clsLienThongLogs>();
            foreach (var r in Store.Query("SELECT l.doc_id, l.from_organ_id, l.description, l.receive_date, l.department, l.staff, l.mobile, l.email, l.status_code, v.du_lieu " +
                "FROM hub.lt_log l JOIN hub.lt_vanban v ON v.doc_id = l.doc_id WHERE l.to_organ_id = @p0 AND (@p1::text IS NULL OR l.status_code = @p1) ORDER BY l.receive_date DESC", Me().OrganId, statusCode))
            {
                var d = Store.FromXml<LienThongVB>((string)r[9]);
                list.Add(new clsLienThongLogs
                {
                    DocId = (string)r[0], FromOrganId = (string)r[1], ResponseForDocumentId = d.DocumentId, ResponseForCode = d.Code, ResponseForPromulgationDate = d.PromulgationDate,
                    Description = (string)r[2], ReceiveDate = (DateTime)r[3], StaffInfoDepartment = (string)r[4], StaffInfoStaff = (string)r[5], StaftInfoMobile = (string)r[6],
                    StaffInfoEmail = (string)r[7], StatusCode = (string)r[8]
                });
            }
            return list.ToArray();
        }

        #endregion

        #region The Department's exchange with its units (hub.vanban)

        /// <summary>A document of hub.vanban that me sent (or receives), with its state for me.</summary>
        class Row { public int Id; public string From, To, TrangThaiXL, YKien, Seen, Favourites, Xml; }

        static List<Row> Rows(string loai, string where, params object[] args)
        {
            var all = new object[] { loai }.Concat(args).ToArray();
            return Store.Query("SELECT id, nguoi_gui, nguoi_nhan, trang_thai_xl, y_kien, danh_sach_nguoi_xem, van_ban_danh_dau, du_lieu FROM hub.vanban WHERE loai = @p0 AND " + where + " ORDER BY id DESC", all)
                .Select(r => new Row { Id = (int)r[0], From = (string)r[1], To = (string)r[2], TrangThaiXL = (string)r[3], YKien = (string)r[4], Seen = (string)r[5], Favourites = (string)r[6], Xml = (string)r[7] }).ToList();
        }

        /// <summary>The document, when me sent or receives it, marked as seen by me.</summary>
        Row Open(string loai, int id)
        {
            var me = Me();
            var row = Rows(loai, "id = @p1 AND (nguoi_gui = @p2 OR nguoi_nhan = @p2)", id, me.OrganId).FirstOrDefault();
            if (row != null)
            {
                row.Seen = Store.With(row.Seen, me.Account);
                Store.Execute("UPDATE hub.vanban SET danh_sach_nguoi_xem = @p1 WHERE id = @p0", id, row.Seen);
            }
            return row;
        }

        void Reply(string loai, int id, string trangThai, string yKien, byte[] file1, string fileName1, byte[] file2, string fileName2, byte[] file3, string fileName3)
        {
            if (Store.Execute("UPDATE hub.vanban SET trang_thai_xl = @p2, y_kien = @p3 WHERE loai = @p0 AND id = @p1 AND nguoi_nhan = @p4", loai, id, trangThai, yKien, Me().OrganId) == 0)
                throw new SoapException("Không có văn bản " + id, SoapException.ClientFaultCode);
            Store.SaveFile(loai, id.ToString(), fileName1, file1);
            Store.SaveFile(loai, id.ToString(), fileName2, file2);
            Store.SaveFile(loai, id.ToString(), fileName3, file3);
        }

        void Favourite(string loai, int id)
        {
            var me = Me();
            foreach (var row in Rows(loai, "id = @p1 AND (nguoi_gui = @p2 OR nguoi_nhan = @p2)", id, me.OrganId))
                Store.Execute("UPDATE hub.vanban SET van_ban_danh_dau = @p1 WHERE id = @p0", id, Store.Toggle(row.Favourites, me.Account));
        }

        clsVBDen[] ListDen(string where, string key)
        {
            var me = Me();
            var list = new List<clsVBDen>();
            foreach (var row in Rows("den", where, me.OrganId))
            {
                var vb = Store.FromXml<VanBanDen_garlero>(row.Xml);
                if (!Store.Matches(key, vb.SoGhiSo, vb.TrichYeu, vb.NoiGui)) continue;
                bool favourite = Store.Has(row.Favourites, me.Account);
                list.Add(new clsVBDen
                {
                    Id = row.Id, SoVanBanGoc = vb.SoGhiSo, NoiBanHanh = vb.NoiGui, NgayBanHanh = vb.NgayVanBan, NgayNhan = vb.NgayDen, TrichYeu = vb.TrichYeu,
                    TrichYeuKhongDau = vb.TrichYeuKhongDau, HanXuLy = vb.HanXuLy, NguoiKy = vb.NguoiKy, NguoiChuTri = vb.NguoiChuTri, NguoiPhuTrach = vb.NguoiPhuTrach,
                    LoaiVanBanID = vb.LoaiVanBanId, TheLoaiID = vb.TheLoaiId, SoVBDen = vb.SoVanBanDen, PheDuyet = vb.PheDuyet, TrangThai = row.TrangThaiXL,
                    TrangThaiXL = row.TrangThaiXL, YKienXuLy = row.YKien, IsRead = Store.Has(row.Seen, me.Account), IsFarvorite = favourite,
                    FarvoriteImg = favourite ? "/images/star-lit4.png" : "/images/star4.png"
                });
            }
            return list.ToArray();
        }

        /// <summary>Documents sent to me (passed on by the Department).</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsVBDen[] getVBDenTuNgaoi(string key)
        {
            return ListDen("nguoi_nhan = @p1", key);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public VanBanDen_garlero getVBDenTuNgaoiDetail(int id)
        {
            var row = Open("den", id);
            if (row == null) return null;
            var vb = Store.FromXml<VanBanDen_garlero>(row.Xml);
            vb.Id = row.Id;
            vb.DanhSachNguoiXem = row.Seen;
            return vb;
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public VanBanDennqtfile[] getVBDenTuNgaoiFileList(int id)
        {
            return Open("den", id) == null ? new VanBanDennqtfile[0] : Store.Files<VanBanDennqtfile>("den", id.ToString());
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public VanBanDennqtfile[] getVBDinhKem(uint id)
        {
            return getVBDenTuNgaoiFileList((int)id);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void deleteVBDinhKem(int fileId, uint id)
        {
            if (Rows("den", "id = @p1 AND nguoi_gui = @p2", (int)id, Me().OrganId).Any()) Store.DeleteFiles("den", id.ToString(), fileId);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void VBDenTuNgoai_ChoYKien(int id, string trangThai, string yKien, byte[] file1, string fileName1, byte[] file2, string fileName2, byte[] file3, string fileName3)
        {
            Reply("den", id, trangThai, yKien, file1, fileName1, file2, fileName2, file3, fileName3);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void VBDenTuNgoai_CheckFavorite(int id)
        {
            Favourite("den", id);
        }

        /// <summary>Documents the Department issued to me.</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsVBDi[] getVBDenTuCuc(string key)
        {
            var me = Me();
            var list = new List<clsVBDi>();
            foreach (var row in Rows("di", "nguoi_nhan = @p1", me.OrganId))
            {
                var vb = Store.FromXml<VanBanDi_garlero>(row.Xml);
                if (!Store.Matches(key, vb.SoGhiSo, vb.TrichYeu, vb.DonViSoanThao)) continue;
                bool favourite = Store.Has(row.Favourites, me.Account);
                list.Add(new clsVBDi
                {
                    Id = row.Id, TrangThai = row.TrangThaiXL, NguoiChuTri = vb.NguoiChuTri, NguoiKy = vb.KyNhan, NgayVanBan = vb.NgayVanBan, SoVBDi = vb.SoVanBanDi,
                    SoVanBanGoc = vb.SoGhiSo, NoiBanHanh = vb.DonViSoanThao, TrichYeu = vb.TrichYeu, IsRead = Store.Has(row.Seen, me.Account), IsFarvorite = favourite,
                    FarvoriteImg = favourite ? "/images/star-lit4.png" : "/images/star4.png"
                });
            }
            return list.ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public VanBanDi_garlero getVBDenTuCucDetail(int id)
        {
            var row = Open("di", id);
            if (row == null) return null;
            var vb = Store.FromXml<VanBanDi_garlero>(row.Xml);
            vb.Id = row.Id;
            vb.DanhSachNguoiXem = row.Seen;
            vb.VanBanDanhDau = row.Favourites;
            return vb;
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public VanBanDinqtfile[] getVBDenTuCucFileList(int id)
        {
            return Open("di", id) == null ? new VanBanDinqtfile[0] : Store.Files<VanBanDinqtfile>("di", id.ToString());
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void VBDenTuCuc_ChoYKien(int id, string trangThai, string yKien, byte[] file1, string fileName1, byte[] file2, string fileName2, byte[] file3, string fileName3)
        {
            Reply("di", id, trangThai, yKien, file1, fileName1, file2, fileName2, file3, fileName3);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void VBDenTuCuc_CheckFavorite(int id)
        {
            Favourite("di", id);
        }

        /// <summary>Documents me sent to the Department.</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsVBDen[] getVBDonViGui(string key)
        {
            return ListDen("nguoi_gui = @p1", key);
        }

        /// <summary>Documents me sent that the Department gave back (its reply's status "Trả lại").</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public clsVBDen[] getVBDonViGui_TraLai(string key)
        {
            return ListDen("nguoi_gui = @p1 AND trang_thai_xl = 'Trả lại'", key);
        }

        /// <summary>A unit's document goes to the Department; the Department's goes to the unit named in DonViNhanBanchinh.</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void saveDV_guiVB(VanBanDen_garlero vb, byte[] file1, string fileName1, byte[] file2, string fileName2, byte[] file3, string fileName3)
        {
            var me = Me();
            string to = me.IsCuc ? vb.DonViNhanBanchinh : (string)Store.Query("SELECT ma_dinh_danh FROM hub.donvi WHERE la_cuc = 1").First()[0];
            int id = (int)Store.Query("INSERT INTO hub.vanban (loai, nguoi_gui, nguoi_nhan, du_lieu) VALUES ('den', @p0, @p1, '') RETURNING id", me.OrganId, to).First()[0];
            vb.Id = id;
            Store.Execute("UPDATE hub.vanban SET du_lieu = @p1 WHERE id = @p0", id, Store.ToXml(vb));
            Store.SaveFile("den", id.ToString(), fileName1, file1);
            Store.SaveFile("den", id.ToString(), fileName2, file2);
            Store.SaveFile("den", id.ToString(), fileName3, file3);
        }

        /// <summary>Sends a document again, changed, with more files; its given-back state is cleared.</summary>
        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void UpdateDV_guiVB(VanBanDen_garlero vb, byte[] file1, string fileName1, byte[] file2, string fileName2, byte[] file3, string fileName3)
        {
            int id = (int)vb.Id;
            if (Store.Execute("UPDATE hub.vanban SET du_lieu = @p2, trang_thai_xl = NULL WHERE loai = 'den' AND id = @p0 AND nguoi_gui = @p1", id, Me().OrganId, Store.ToXml(vb)) == 0)
                throw new SoapException("Không có văn bản " + id, SoapException.ClientFaultCode);
            Store.SaveFile("den", id.ToString(), fileName1, file1);
            Store.SaveFile("den", id.ToString(), fileName2, file2);
            Store.SaveFile("den", id.ToString(), fileName3, file3);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public void DeleteDV_guiVB(int id)
        {
            if (Store.Execute("DELETE FROM hub.vanban WHERE loai = 'den' AND id = @p0 AND nguoi_gui = @p1", id, Me().OrganId) > 0) Store.DeleteFiles("den", id.ToString());
        }

        #endregion

        #region Categories

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public DMCoQuanGuiVB[] getDMCoQuanGuiVB()
        {
            Me();
            return Agencies("TRUE").Select(a => new DMCoQuanGuiVB { MaDonVi = a.MaDinhDanhDonVi, TenCoQuanDonVi = a.Title }).ToArray();
        }

        static List<object[]> Category(string loai)
        {
            return Store.Query("SELECT id, ten FROM hub.danhmuc WHERE loai = @p0 ORDER BY id", loai);
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public DMLoaiVB[] getDMLoaiVB()
        {
            Me();
            return Category("loaivb").Select(r => new DMLoaiVB { Id = (int)r[0], TenLoaiVanBan = (string)r[1] }).ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public DMDoKhan[] getDMDoKhan()
        {
            Me();
            return Category("dokhan").Select(r => new DMDoKhan { Id = (int)r[0], TenDoKhan = (string)r[1] }).ToArray();
        }

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public DMDoMat[] getDMDoMat()
        {
            Me();
            return Category("domat").Select(r => new DMDoMat { Id = (int)r[0], TenDoMat = (string)r[1] }).ToArray();
        }

        #endregion
    }
}
