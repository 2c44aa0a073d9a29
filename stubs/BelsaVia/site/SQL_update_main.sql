-- SQL_update_main.sql
CREATE TABLE IF NOT EXISTS karbantartas (verzio text);
