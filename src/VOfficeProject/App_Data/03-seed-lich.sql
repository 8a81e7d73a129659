SET search_path = dbo, public;

-- The leaders' board: the calendar and meeting-room pages list as leaders the directory entries
-- whose departments include "8#Lãnh đạo Cảng vụ;".
INSERT INTO dm_phongban (id, maphongban, tenphongban, parentid, isdang, tennguoilienhe, thutu, trangthai) VALUES
 (8, 'LD', 'Lãnh đạo Cảng vụ', 0, 0, '', 0, 1);
