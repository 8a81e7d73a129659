SET search_path = dbo, public;

-- The group of the representative office's clerks, whom the documents from that office come from.
INSERT INTO groups (id, name, description)
SELECT coalesce(max(id), 0) + 1, 'Văn thư đại diện', 'Văn thư đại diện' FROM groups
HAVING NOT EXISTS (SELECT 1 FROM groups WHERE name = 'Văn thư đại diện');
