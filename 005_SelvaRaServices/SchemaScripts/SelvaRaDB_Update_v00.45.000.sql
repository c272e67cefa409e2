/* Upgrades a SelvaRa database of schema 0.40 or later to schema 0.45.0.0. */
:setvar DatabaseName "hvdsdb"
:on error exit
SET NOCOUNT ON;
GO
USE [$(DatabaseName)];
GO
UPDATE [dbo].[DBInfo] SET [SchemaVersion] = N'0.45.0.0';
GO
