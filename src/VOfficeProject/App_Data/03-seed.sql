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
 (1, 'VP', 'Văn phòng', NULL, 0, 1, 1);
UPDATE dm_phongban SET tennguoilienhe = 'truongphong', ghichu = 'lanhdao' WHERE id = 1;

INSERT INTO dm_chucvu (id, machucvu, tenchucvu, thutu, trangthai) VALUES
 (1, 'CV', 'Chuyên viên', 3, 1),
 (2, 'GD', 'Giám đốc', 1, 1),
 (3, 'TP', 'Trưởng phòng', 2, 1);

-- One administrator, one clerk, and a leader, a department head and a specialist for the
-- processing flows; each password is the account followed by 123.
INSERT INTO users (id, account, name, mobilenumber, deleted, contenttype) VALUES
 (1, 'admin', 'Quản trị hệ thống', '', 0, 'Person'),
 (2, 'vanthu', 'Nguyễn Văn Thư', '', 0, 'Person'),
 (3, 'lanhdao', 'Trần Lãnh Đạo', '', 0, 'Person'),
 (4, 'truongphong', 'Lê Trưởng Phòng', '', 0, 'Person'),
 (5, 'chuyenvien', 'Phạm Chuyên Viên', '', 0, 'Person');

INSERT INTO danhba (id, madanhba, hovaten, hodem, ten, email, sodienthoaicoquan, chucvu, phongban, thutu, trangthai) VALUES
 (1, 'admin', 'Quản trị hệ thống', 'Quản trị', 'hệ thống', 'admin@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 1, 1),
 (2, 'vanthu', 'Nguyễn Văn Thư', 'Nguyễn Văn', 'Thư', 'vanthu@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 2, 1),
 (3, 'lanhdao', 'Trần Lãnh Đạo', 'Trần Lãnh', 'Đạo', 'lanhdao@localhost', '', '2#Giám đốc;', '1#Văn phòng;', 3, 1),
 (4, 'truongphong', 'Lê Trưởng Phòng', 'Lê Trưởng', 'Phòng', 'truongphong@localhost', '', '3#Trưởng phòng;', '1#Văn phòng;', 4, 1),
 (5, 'chuyenvien', 'Phạm Chuyên Viên', 'Phạm Chuyên', 'Viên', 'chuyenvien@localhost', '', '1#Chuyên viên;', '1#Văn phòng;', 5, 1);

INSERT INTO usersgroups (userid, groupid) VALUES (1, 1), (2, 2), (3, 3), (4, 6), (5, 9);

INSERT INTO membership_users (username, email, password_hash, password_salt, is_approved, is_locked_out, failed_attempts, created) VALUES
 ('admin', 'admin@localhost', '6gOMyEq4TAIaPYeRpEkpxu9AKxbTsdSUaCXUdEsSGq8=', 'YWRtaW5zYWx0YWRtaW5zYQ==', 1, 0, 0, LOCALTIMESTAMP),
 ('vanthu', 'vanthu@localhost', 'AsnNIaumGcE6oW74X1VXgNV5IDmPa1j/BJelhthOH44=', 'dmFudGh1c2FsdHZhbnRodQ==', 1, 0, 0, LOCALTIMESTAMP),
 ('lanhdao', 'lanhdao@localhost', 'Wwtw4Sy5Xn3aFjeNuwQpw0L1aDa2lThsp2+ECE3BEPg=', 'bGFuaGRhb2xhbmhkYW9sYQ==', 1, 0, 0, LOCALTIMESTAMP),
 ('truongphong', 'truongphong@localhost', '+vsAfKePefxDaSfXp19F3SXdRII4Hs0ptJ37XDwnWkg=', 'dHJ1b25ncGhvbmd0cnVvbg==', 1, 0, 0, LOCALTIMESTAMP),
 ('chuyenvien', 'chuyenvien@localhost', 'G+dHK+DoElbNeRg5XMtnz1e42ItyUOqju5l4Fd1H7LE=', 'Y2h1eWVudmllbmNodXllbg==', 1, 0, 0, LOCALTIMESTAMP);

-- Runtime settings the code reads: the exchange account (its password encrypted by the crypto
-- stand-in: cangvu123, the hub stand-in's account of this unit) and the general-office accounts.
INSERT INTO manualsetting (id, ma, ten, giatri, mota, thutu, trangthai) VALUES
 (1, 'cvAccount', 'cangvu', 'z4Spwd+DMaE9asbCJvcLbjkq7NXd1fXO3vPZ2T2Fyy8=', 'Tài khoản liên thông', 1, 1),
 (2, 'nhomtaikhoantonghop_order', 'Tổng hợp', 'Nguyễn Văn Thư;vanthu', 'Tài khoản tổng hợp', 2, 1);

-- Levels of urgency (MaLT: the exchange's priority) and secrecy.
INSERT INTO dm_dokhan (id, ma, tendokhan, malt, thutu, trangthai) VALUES
 (1, 'T', 'Thường', 0, 1, 1), (2, 'K', 'Khẩn', 1, 2, 1), (3, 'TK', 'Thượng khẩn', 2, 3, 1), (4, 'HT', 'Hỏa tốc', 3, 4, 1);
INSERT INTO dm_domat (id, ma, tendomat, thutu, trangthai) VALUES
 (1, 'T', 'Thường', 1, 1), (2, 'M', 'Mật', 2, 1), (3, 'TM', 'Tối mật', 3, 1), (4, 'TTM', 'Tuyệt mật', 4, 1);

-- Statuses of the exchange with other agencies.
INSERT INTO tbldmtrangthai (id, matrangthai, tentrangthai) VALUES
 (1, '01', 'Đã đến'), (2, '02', 'Từ chối tiếp nhận'), (3, '03', 'Đã tiếp nhận'), (4, '04', 'Phân công'),
 (5, '05', 'Đang xử lý'), (6, '06', 'Đã hoàn thành'), (7, '13', 'Yêu cầu lấy lại'), (8, '15', 'Đồng ý lấy lại'), (9, '16', 'Từ chối lấy lại');
