using System.Diagnostics;
using System.Windows;

namespace DSEServerTool
{
    public partial class App : Application
    {
		#region Initialization
		protected override void OnStartup(StartupEventArgs e)
		{
			//Initialize logging
			SelvaRa.Library.Logging.Log.EntryAdded += App.HandleLogEntryAdded;

			SelvaRa.Library.Logging.Log.Info("DSE Server Tool logging initialized");



			base.OnStartup(e);
		}
		#endregion

		#region Event Handlers
		private static void HandleLogEntryAdded(object sender, SelvaRa.Library.Logging.LogEventArgs e)
		{
			log4net.Core.Level level;
			switch (e.LogLevel)
			{
				case "TRACE":
					level = log4net.Core.Level.Trace;
					break;
				case "DEBUG":
				default:
					level = log4net.Core.Level.Debug;
					break;
				case "INFO":
					level = log4net.Core.Level.Info;
					break;
				case "WARN":
					level = log4net.Core.Level.Warn;
                    break;
                case "ERROR":
                	level = log4net.Core.Level.Error;
                    break;
                case "FATAL":
                    level = log4net.Core.Level.Fatal;
                    break;
            }

            var log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
			var logEvent = new log4net.Core.LoggingEvent(typeof(SelvaRa.Library.Logging.Log), log4net.LogManager.GetRepository(), log.Logger.Name, level, e.MessageObject, e.Exception);
			log.Logger.Log(logEvent);
		}
		#endregion

		#region Main
		[System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
			// to show the splash screen
			var s = new SplashScreen("splash.png");
			s.Show(true);
			// to start the application
			var app = new App();
			app.InitializeComponent();
			app.Run();
        }
		#endregion
	}
}
