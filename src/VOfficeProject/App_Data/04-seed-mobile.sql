SET search_path = dbo, public;

-- Rows the mobile pages assume that 03-seed.sql leaves out; each is added only when no such row is
-- there yet, since other areas may seed the same.

-- The leaders: the approval and signing pages offer the DanhBas of department "8#Lãnh đạo Cảng vụ;".
INSERT INTO dm_phongban (id, maphongban, tenphongban, parentid, isdang, thutu, trangthai)
SELECT 8, 'LD', 'Lãnh đạo Cảng vụ', 0, 0, 0, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_phongban WHERE id = 8);
UPDATE danhba SET phongban = phongban || '8#Lãnh đạo Cảng vụ;'
WHERE madanhba = 'lanhdao' AND strpos(phongban, '8#Lãnh đạo Cảng vụ;') = 0;

-- Document types of the incoming and of the outgoing books.
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai)
SELECT (SELECT COALESCE(MAX(id), 0) + 1 FROM dm_loaivanban), 'CV', 'Công văn', 'Loại văn bản đến', 1, 1
WHERE NOT EXISTS (SELECT 1 FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đến');
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai)
SELECT (SELECT COALESCE(MAX(id), 0) + 1 FROM dm_loaivanban), 'CV', 'Công văn', 'Loại văn bản đi', 1, 1
WHERE NOT EXISTS (SELECT 1 FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đi');

-- Classes of incoming documents: A with a deadline, B without (LienThongVaoSo).
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'A', 'Văn bản có thời hạn xử lý', 1, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'A');
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'B', 'Văn bản không có thời hạn xử lý', 2, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'B');

-- A number book: the pages add the book of a year and type as Max(Id) + 1, which needs one row.
INSERT INTO quanly_sovanban (id, module, year, sovanban)
SELECT 1, 'Văn bản đến', CAST(EXTRACT(YEAR FROM LOCALTIMESTAMP) AS integer), 0 WHERE NOT EXISTS (SELECT 1 FROM quanly_sovanban);

-- Kinds of release to the exchange (EdXML BussinessDocType) that the numbering pages offer.
INSERT INTO tbldmloainghiepvu (ma, tenloainghiepvu, idactive) VALUES
 ('0', 'Văn bản mới', 1), ('1', 'Thu hồi văn bản', 1), ('2', 'Cập nhật văn bản điện tử', 1), ('3', 'Thay thế văn bản', 1)
ON CONFLICT DO NOTHING;

-- The unit's short name that the numbering pages put after the number (1/CV).
INSERT INTO manualsetting (id, ma, ten, giatri, mota, thutu, trangthai)
SELECT (SELECT COALESCE(MAX(id), 0) + 1 FROM manualsetting), 'company_name_shortcut', 'Ký hiệu cơ quan', 'CV', 'Ký hiệu sau số văn bản đi', 3, 1
WHERE NOT EXISTS (SELECT 1 FROM manualsetting WHERE ma = 'company_name_shortcut');
