SET search_path = dbo, public;

-- Rows the mobile pages assume that the other seed files leave out; each is added only when no such
-- row is there yet, since other areas may seed the same.

-- Document types of the incoming book.
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai)
SELECT (SELECT COALESCE(MAX(id), 0) + 1 FROM dm_loaivanban), 'CV', 'Công văn', 'Loại văn bản đến', 1, 1
WHERE NOT EXISTS (SELECT 1 FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đến');

-- Classes of incoming documents: A with a deadline, B without (LienThongVaoSo).
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'A', 'Văn bản có thời hạn xử lý', 1, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'A');
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'B', 'Văn bản không có thời hạn xử lý', 2, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'B');

-- A number book: the pages add the book of a year and type as Max(Id) + 1, which needs one row.
INSERT INTO quanly_sovanban (id, module, year, sovanban)
SELECT 1, 'Văn bản đến', CAST(EXTRACT(YEAR FROM LOCALTIMESTAMP) AS integer), 0 WHERE NOT EXISTS (SELECT 1 FROM quanly_sovanban);
