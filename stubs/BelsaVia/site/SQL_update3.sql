-- SQL_update3.sql
CREATE INDEX partner_email ON partner (email);
