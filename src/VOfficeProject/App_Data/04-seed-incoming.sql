SET search_path = dbo, public;

-- Rows the incoming-document pages assume. Other areas may seed the same rows, so each insert
-- leaves a row that is there already.

-- Categories of incoming documents: 4 has a deadline, 5 asks for an opinion only.
INSERT INTO dm_theloai (id, matheloai, tentheloai, thutu, trangthai) VALUES
 (4, 'A', 'Văn bản đến', 4, 1), (5, 'B', 'Văn bản xin ý kiến', 5, 1) ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('dm_theloai', 'id'), (SELECT max(id) FROM dm_theloai));

-- Types of incoming documents, the pages pick those of kind "Loại văn bản đến".
INSERT INTO dm_loaivanban (id, maloaivanban, tenloaivanban, kieuloaivbvalue, thutu, trangthai) VALUES
 (1, 'CV', 'Công văn', 'Loại văn bản đến', 1, 1), (2, 'QĐ', 'Quyết định', 'Loại văn bản đến', 2, 1),
 (3, 'TB', 'Thông báo', 'Loại văn bản đến', 3, 1) ON CONFLICT DO NOTHING;

-- The registers of incoming documents this year; the pages number each one from its counter and
-- add the next year's row themselves.
INSERT INTO quanly_sovanban (id, module, year, sovanban)
SELECT coalesce((SELECT max(id) FROM quanly_sovanban), 0) + n, m, EXTRACT(YEAR FROM LOCALTIMESTAMP)::integer, 0
FROM unnest(ARRAY['Văn bản đến', 'Văn bản Đảng', 'Vào sổ văn bản từ nguồn đại diện']) WITH ORDINALITY AS r(m, n)
WHERE NOT EXISTS (SELECT 1 FROM quanly_sovanban q WHERE q.module = r.m AND q.year = EXTRACT(YEAR FROM LOCALTIMESTAMP));

-- The group of the representative office's clerks, whom the documents from that office come from.
INSERT INTO groups (id, name, description)
SELECT coalesce(max(id), 0) + 1, 'Văn thư đại diện', 'Văn thư đại diện' FROM groups
HAVING NOT EXISTS (SELECT 1 FROM groups WHERE name = 'Văn thư đại diện');

-- A clerk of the representative office (password daidien123): "Văn thư đại diện" gives him the pages
-- /VBDen/VBTuDaiDien*.aspx and their menu row, "Chuyên viên" the landing page's first menu row.
INSERT INTO users (id, account, name, mobilenumber, deleted, contenttype) VALUES
 (6, 'daidien', 'Võ Đại Diện', '', 0, 'Person') ON CONFLICT DO NOTHING;
INSERT INTO danhba (id, madanhba, hovaten, hodem, ten, email, sodienthoaicoquan, chucvu, phongban, thutu, trangthai) VALUES
 (6, 'daidien', 'Võ Đại Diện', 'Võ Đại', 'Diện', 'daidien@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 6, 1) ON CONFLICT DO NOTHING;
INSERT INTO usersgroups (userid, groupid)
SELECT 6, id FROM groups WHERE name IN ('Văn thư đại diện', 'Chuyên viên') ON CONFLICT DO NOTHING;
INSERT INTO membership_users (username, email, password_hash, password_salt, is_approved, is_locked_out, failed_attempts, created) VALUES
 ('daidien', 'daidien@localhost', 'r+QdyNV91IPNiazqjYtMcQ4T8NdhLnXBgzj+k1iE36c=', 'ZGFpZGllbnNhbHRkYWlkaQ==', 1, 0, 0, LOCALTIMESTAMP) ON CONFLICT DO NOTHING;
