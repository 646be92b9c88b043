-- Rows the start needs: one firm and one login (a database role with its own schema, as in Oracle).
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'fenra') THEN
        CREATE ROLE fenra LOGIN PASSWORD 'Fenra#2026';
    END IF;
END $$;
CREATE SCHEMA IF NOT EXISTS fenra AUTHORIZATION fenra;
-- the login's own settings (QweryDataService.SendEmail reads <login>.GBLINFO): row 9 is the firm's sender address
CREATE TABLE IF NOT EXISTS fenra.gblinfo (sr integer NOT NULL, firmno varchar(10) NOT NULL, value varchar(200), PRIMARY KEY (sr, firmno));
ALTER TABLE fenra.gblinfo OWNER TO fenra;
INSERT INTO fenra.gblinfo VALUES (9, '01', 'backoffice@fenra.test') ON CONFLICT DO NOTHING;
GRANT USAGE ON SCHEMA account TO fenra;
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA account TO fenra;
GRANT USAGE, SELECT ON ALL SEQUENCES IN SCHEMA account TO fenra;
GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA account TO fenra;

INSERT INTO account.multicompany (firmnumber, firmname, password, financialyear, oleclass, hologinipfilter, passgracedays, disclaimer)
VALUES ('01', 'Fenra Securities', 'Fenra#2026', '2026-2027', false, '127.0.0.1', 30, 'Trading in securities is subject to market risk.');
INSERT INTO account.usermaster (username, firmnumber, employeeid, employeepass, passchangedate)
VALUES ('fenra', '01', 'EMP001', 'Fenra#2026', current_date);
INSERT INTO account.firmrights (firmnumber, username, menuname, allowview, allowadd, allowedit, allowdelete)
VALUES ('01', 'fenra', 'Masters', true, true, true, true);
INSERT INTO account.versionmaster (versionno, remarks) VALUES ('1.0.0', 'First release');
-- the fixed login ImportService.ImportJVApi uses
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'Appcall') THEN
        CREATE ROLE "Appcall" LOGIN PASSWORD 'Appcall';
    END IF;
END $$;
GRANT USAGE ON SCHEMA account TO "Appcall";
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA account TO "Appcall";
GRANT USAGE, SELECT ON ALL SEQUENCES IN SCHEMA account TO "Appcall";
-- the fixed login the online/offline brokerage and PASM job pages use (password: the DefaultUserPassword setting)
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'iequateonline') THEN
        CREATE ROLE iequateonline LOGIN PASSWORD 'Iequate#2026';
    END IF;
END $$;
GRANT USAGE ON SCHEMA account TO iequateonline;
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA account TO iequateonline;
GRANT USAGE, SELECT ON ALL SEQUENCES IN SCHEMA account TO iequateonline;
GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA account TO iequateonline;
