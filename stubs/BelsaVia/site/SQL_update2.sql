-- SQL_update2.sql
ALTER TABLE partner ADD COLUMN email text;
