-- A small WorkBook backend database for the SQL Server stand-in (server.py --init sample.sql).
-- Basic settings 146, 205 and 654 point at folders that the README's start command creates.
CREATE DATABASE wbdemo
GO
USE wbdemo
GO
CREATE TABLE wbVersion (BuildNo int NOT NULL, BuildPatch int NOT NULL, UpdateDate datetime NULL)
GO
INSERT INTO wbVersion (BuildNo, BuildPatch, UpdateDate) VALUES (7040, 3, '2026-01-15 10:00:00')
GO
CREATE TABLE SysVariabler (VariableNavn nvarchar(50) NOT NULL, Vaerdi nvarchar(MAX) NULL)
GO
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'146', N'/tmp/wbdemo/frontend')
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'205', N'/tmp/wbdemo/webaccess')
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'654', N'/tmp/wbdemo/silverlight')
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'15', N'')
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'BackendConnString', N'')
INSERT INTO SysVariabler (VariableNavn, Vaerdi) VALUES (N'closesystem', N'0')
GO
-- The sample is a test database, never a production one.
CREATE FUNCTION dbo.IsProductionDatabase() RETURNS bit AS
BEGIN
	RETURN (0)
END
GO
-- closesystem is a bit; every other basic setting is text.
CREATE FUNCTION dbo.GetSysVal(@VariableNavn nvarchar(50)) RETURNS sql_variant AS
BEGIN
	RETURN (SELECT CASE WHEN VariableNavn = 'closesystem' THEN CAST(CAST(Vaerdi AS bit) AS sql_variant) ELSE CAST(Vaerdi AS sql_variant) END FROM SysVariabler WHERE VariableNavn = @VariableNavn)
END
GO
