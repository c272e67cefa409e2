/* Upgrades a DataPro 2 database (schema dpldb) to release 2.00.003.033. */
:setvar DatabaseName "DataProDB"
:on error exit
SET NOCOUNT ON;
GO
USE [$(DatabaseName)];
GO
INSERT INTO [dpldb].[SchemaChangeLog] ([MajorReleaseNumber], [MinorReleaseNumber], [PointReleaseNumber], [SchemaReleaseNumber], [ScriptName], [DateApplied])
	VALUES (N'2', N'0', N'3', N'33', N'DataProDB.upgrade_2.00.003.033.publish.sql', GETDATE());
GO
