SET search_path = dbo, public;

-- Internal documents: the rows their pages assume. A new document gets category 4 when
-- it has a deadline and 5 when it has none (the lists show the category's code as an icon).
INSERT INTO dm_theloai (id, matheloai, tentheloai, mota, thutu, trangthai) VALUES
 (4, 'A', 'Có hạn xử lý', '', 1, 1),
 (5, 'C', 'Không có hạn xử lý', '', 2, 1) ON CONFLICT (id) DO NOTHING;
SELECT setval(pg_get_serial_sequence('dm_theloai', 'id'), (SELECT MAX(id) FROM dm_theloai));

-- The document types the pages offer ("Loại văn bản đến") and a register book, unless seeded already.
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, motaloaivanban, kieuloaivbvalue, thutu, trangthai)
SELECT v.* FROM (VALUES (1, 'CV', 'Công văn', '', 'Loại văn bản đến', 1, 1), (2, 'TB', 'Thông báo', '', 'Loại văn bản đến', 2, 1)) v
WHERE NOT EXISTS (SELECT 1 FROM dm_loaivanban WHERE kieuloaivbvalue = 'Loại văn bản đến') ON CONFLICT (id) DO NOTHING;
INSERT INTO dm_loaisovanban (id, maloaisovanban, tenloaisovanban, mota, thutu, trangthai)
SELECT 1, 'NB', 'Sổ văn bản nội bộ', '', 1, 1 WHERE NOT EXISTS (SELECT 1 FROM dm_loaisovanban) ON CONFLICT (id) DO NOTHING;
