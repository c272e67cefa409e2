/* Upgrades a DataPro 2 database (schema dpldb) to release 1.09.004.032. */
:setvar DatabaseName "DataProDB"
:on error exit
SET NOCOUNT ON;
GO
USE [$(DatabaseName)];
GO
INSERT INTO [dpldb].[SchemaChangeLog] ([MajorReleaseNumber], [MinorReleaseNumber], [PointReleaseNumber], [SchemaReleaseNumber], [ScriptName], [DateApplied])
	VALUES (N'1', N'9', N'4', N'32', N'DataProDB.upgrade_1.09.004.032.publish.sql', GETDATE());
GO
