SET search_path = dbo, public;

-- Adding a role takes max(Id) + 1 over the roles (Roles_Add), so the table needs one row to start.
INSERT INTO roles (id, name, description) VALUES (1, 'QuanTri', 'Quản trị hệ thống');
INSERT INTO rolesgroups (roleid, groupid) VALUES (1, 1);
