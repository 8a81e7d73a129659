SET search_path = dbo, public;

-- Rows the exchange pages assume (registering a hub document in the incoming book); each is added
-- only when no such row is there yet, since other areas may seed the same.

-- Types of incoming documents, those the hub names among them.
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai)
SELECT (SELECT COALESCE(MAX(id), 0) FROM dm_loaivanban) + n, m, t, 'Loại văn bản đến', n, 1
FROM (VALUES (1, 'CV', 'Công văn'), (2, 'QĐ', 'Quyết định'), (3, 'TB', 'Thông báo')) AS r(n, m, t)
WHERE NOT EXISTS (SELECT 1 FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đến');

-- Classes of incoming documents: A with a deadline, B without.
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'A', 'Văn bản đến', 4, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'A');
INSERT INTO dm_theloai (matheloai, tentheloai, thutu, trangthai)
SELECT 'B', 'Văn bản xin ý kiến', 5, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_theloai WHERE matheloai = 'B');

-- A number book: the pages add the book of a year and kind as Max(Id) + 1, which needs one row.
INSERT INTO quanly_sovanban (id, module, year, sovanban)
SELECT 1, 'Văn bản đến', CAST(EXTRACT(YEAR FROM LOCALTIMESTAMP) AS integer), 0 WHERE NOT EXISTS (SELECT 1 FROM quanly_sovanban);
