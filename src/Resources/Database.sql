CREATE TABLE profile (id INTEGER PRIMARY KEY, lives INTEGER, gold INTEGER, ads_count INTEGER, round INTEGER, character_id TEXT, gun_id TEXT, helmet_id TEXT);
CREATE TABLE character (id INTEGER PRIMARY KEY, exp INTEGER, own INTEGER);
CREATE TABLE equipment (id INTEGER, type INTEGER, own INTEGER, PRIMARY KEY (id, type));
INSERT INTO profile (id, lives, gold, ads_count, round, character_id, gun_id, helmet_id) VALUES (1, 3, 500, 0, 0, '100', '1', '1');
INSERT INTO character (id, exp, own) VALUES (100, 0, 1);
INSERT INTO equipment (id, type, own) VALUES (1, 1, 1);
INSERT INTO equipment (id, type, own) VALUES (1, 2, 1);
