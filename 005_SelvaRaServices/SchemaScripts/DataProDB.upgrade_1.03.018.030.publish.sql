/* Upgrades a DataPro 2 database (schema dpldb) to release 1.03.018.030. */
:setvar DatabaseName "DataProDB"
:on error exit
SET NOCOUNT ON;
GO
USE [$(DatabaseName)];
GO
INSERT INTO [dpldb].[SchemaChangeLog] ([MajorReleaseNumber], [MinorReleaseNumber], [PointReleaseNumber], [SchemaReleaseNumber], [ScriptName], [DateApplied])
	VALUES (N'1', N'3', N'18', N'30', N'DataProDB.upgrade_1.03.018.030.publish.sql', GETDATE());
GO
