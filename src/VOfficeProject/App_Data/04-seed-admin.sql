SET search_path = dbo, public;

-- Adding a role takes max(Id) + 1 over the roles (Roles_Add), so the table needs one row to start.
INSERT INTO roles (id, name, description) VALUES (1, 'QuanTri', 'Quản trị hệ thống');
INSERT INTO rolesgroups (roleid, groupid) VALUES (1, 1);

-- A sending or receiving agency belongs to a province (the agency dialogs save the chosen one; the
-- incoming-document pages file a new agency under the first province).
INSERT INTO dm_tinhthanh (id, ma_tinhthanh, tentinhthanh, thutu, trangthai) VALUES (1, 'HN', 'Hà Nội', 1, 1);
