SET search_path = dbo, public;

-- Document library: the validity states that the menus and the add page name, the
-- kinds of relation between documents, and one field and one reference-document type so that a
-- document can be entered (a new issuer is filed under the first province, which 04-seed-admin adds).
INSERT INTO dm_thongtinhieuluc (id, tenhieuluc, thutu, trangthai) VALUES
 (1, 'Còn hiệu lực', 1, 1), (2, 'Còn hiệu lực 1 phần', 2, 1), (3, 'Hết hiệu lực', 3, 1) ON CONFLICT (id) DO NOTHING;
INSERT INTO dm_thongtinlienquan (id, tenlienquan, thutu) VALUES
 (1, 'Thay thế', 1), (2, 'Sửa đổi, bổ sung', 2), (3, 'Hướng dẫn thi hành', 3) ON CONFLICT (id) DO NOTHING;
SELECT setval(pg_get_serial_sequence('dm_thongtinhieuluc', 'id'), 3);
SELECT setval(pg_get_serial_sequence('dm_thongtinlienquan', 'id'), 3);
INSERT INTO dm_linhvuc (id, malinhvuc, tenlinhvuc, motalinhvuc, thutu, trangthai) VALUES
 (1, 'HC', 'Hành chính', '', 1, 1) ON CONFLICT (id) DO NOTHING;
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, motaloaivanban, kieuloaivbvalue, thutu, trangthai) VALUES
 (30, 'QC', 'Quy chế', '', 'Loại tài liệu tham khảo', 1, 1) ON CONFLICT (id) DO NOTHING;
