// Reads the log4net section of App.config for the loggers App.HandleLogEntryAdded writes to.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
