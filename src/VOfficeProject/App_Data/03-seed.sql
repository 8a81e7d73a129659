SET search_path = dbo, public;

-- The groups that the code names.
INSERT INTO groups (id, name, description) VALUES
 (1, 'Quản trị', 'Quản trị hệ thống'),
 (2, 'Văn thư', 'Văn thư'),
 (3, 'Lãnh đạo', 'Lãnh đạo'),
 (4, 'CVP', 'Chánh văn phòng'),
 (5, 'PCVP', 'Phó chánh văn phòng'),
 (6, 'LDP', 'Lãnh đạo phòng'),
 (7, 'TB', 'Trưởng ban'),
 (8, 'Phó trưởng phòng', 'Phó trưởng phòng'),
 (9, 'Chuyên viên', 'Chuyên viên'),
 (10, 'Đơn vị trực thuộc', 'Đơn vị trực thuộc'),
 (11, 'Tổng hợp', 'Tổng hợp'),
 (12, 'Chỉnh sửa luồng xử lý', 'Chỉnh sửa luồng xử lý'),
 (13, 'Chủ tịch Công Đoàn', 'Chủ tịch Công Đoàn');

INSERT INTO dm_phongban (id, maphongban, tenphongban, parentid, isdang, thutu, trangthai) VALUES
 (1, 'VP', 'Văn phòng', 0, 0, 1, 1);

INSERT INTO dm_chucvu (id, machucvu, tenchucvu, thutu, trangthai) VALUES
 (1, 'CV', 'Chuyên viên', 1, 1);

-- One administrator and one clerk; passwords admin123 and vanthu123.
INSERT INTO users (id, account, name, mobilenumber, deleted, contenttype) VALUES
 (1, 'admin', 'Quản trị hệ thống', '', 0, 'Person'),
 (2, 'vanthu', 'Nguyễn Văn Thư', '', 0, 'Person');

INSERT INTO danhba (id, madanhba, hovaten, hodem, ten, email, sodienthoaicoquan, chucvu, phongban, thutu, trangthai) VALUES
 (1, 'admin', 'Quản trị hệ thống', 'Quản trị', 'hệ thống', 'admin@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 1, 1),
 (2, 'vanthu', 'Nguyễn Văn Thư', 'Nguyễn Văn', 'Thư', 'vanthu@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 2, 1);

INSERT INTO usersgroups (userid, groupid) VALUES (1, 1), (2, 2);

INSERT INTO membership_users (username, email, password_hash, password_salt, is_approved, is_locked_out, failed_attempts, created) VALUES
 ('admin', 'admin@localhost', '6gOMyEq4TAIaPYeRpEkpxu9AKxbTsdSUaCXUdEsSGq8=', 'YWRtaW5zYWx0YWRtaW5zYQ==', 1, 0, 0, LOCALTIMESTAMP),
 ('vanthu', 'vanthu@localhost', 'AsnNIaumGcE6oW74X1VXgNV5IDmPa1j/BJelhthOH44=', 'dmFudGh1c2FsdHZhbnRodQ==', 1, 0, 0, LOCALTIMESTAMP);
