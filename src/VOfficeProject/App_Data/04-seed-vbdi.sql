SET search_path = dbo, public;

-- Outgoing documents: the rows their pages assume. The leaders' department that the
-- pages name as "8#Lãnh đạo Cảng vụ;" (signers are picked from it), with the seeded leader in it.
-- The Party committee, the drafting unit of the Party's documents.
INSERT INTO dm_phongban (id, maphongban, tenphongban, parentid, isdang, thutu, trangthai) VALUES
 (8, 'LĐCV', 'Lãnh đạo Cảng vụ', NULL, 0, 0, 1),
 (9, 'ĐU', 'Đảng ủy Cảng vụ', NULL, 1, 9, 1) ON CONFLICT (id) DO NOTHING;
UPDATE danhba SET phongban = '8#Lãnh đạo Cảng vụ;' WHERE madanhba = 'lanhdao';
-- No head: empty, not NULL, as the department dialog never leaves it NULL (the departments list's search reads it).
UPDATE dm_phongban SET tennguoilienhe = '' WHERE id IN (8, 9) AND tennguoilienhe IS NULL;

-- Signing levels: the code names "Lãnh đạo phòng" and lets level 3 skip the submission for signature.
INSERT INTO dm_capky (id, macapky, tencapky, thutu, trangthai) VALUES
 (1, 'LĐCV', 'Lãnh đạo Cảng vụ', 2, 1),
 (3, 'LĐP', 'Lãnh đạo phòng', 1, 1) ON CONFLICT (id) DO NOTHING;

-- Outgoing document types (14 is the type the pages fall back to); "Đảng" marks the Party's types.
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, motaloaivanban, kieuloaivbvalue, thutu, trangthai) VALUES
 (14, 'CV', 'Công văn', '', 'Loại văn bản đi', 1, 1),
 (15, 'QĐ', 'Quyết định', '', 'Loại văn bản đi', 2, 1),
 (16, 'TB', 'Thông báo', '', 'Loại văn bản đi', 3, 1),
 (17, 'ĐU', 'Đảng ủy', 'Đảng', 'Loại văn bản đi', 4, 1) ON CONFLICT (id) DO NOTHING;

-- Business types of the exchange (EdXML): new, recall, update, replacement.
INSERT INTO tbldmloainghiepvu (ma, tenloainghiepvu, idactive) VALUES
 ('0', 'Văn bản mới', 1), ('1', 'Thu hồi văn bản', 1), ('2', 'Cập nhật văn bản điện tử', 1), ('3', 'Thay thế văn bản', 1)
 ON CONFLICT (ma) DO NOTHING;

-- The unit's suffix of document numbers ("5/QĐ-CVHP").
INSERT INTO manualsetting (id, ma, ten, giatri, mota, thutu, trangthai)
SELECT COALESCE(MAX(id), 0) + 1, 'company_name_shortcut', 'Ký hiệu đơn vị', 'CVHP', 'Ký hiệu văn bản đi', 3, 1 FROM manualsetting
WHERE NOT EXISTS (SELECT 1 FROM manualsetting WHERE ma = 'company_name_shortcut');
