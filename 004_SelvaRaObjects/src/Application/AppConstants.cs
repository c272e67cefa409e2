using System;
using System.IO;
using System.Reflection;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Application
{
    public class AppConstants
    {
        public const string SchemaScriptsDir = "SchemaScripts";
        public const string AgentServiceName = "HvdsAgentService";

        public const string ApplicationName = "SelvaRa Elite";
        public const string ShortApplicationName = "SelvaRa";

        public const string DataPro900Name = "DataPro 900";
        public const string DataPro5310CName = "DataPro 5310C";
        public const string DataPro2Name = "DataPro2";
        public const string CheckPointName = "CheckPoint";
        public const string _500RlName = "500RL";
        public const string HvName = "M500";
        public const string M9Name = "M9";
        public const string _900Name = "900";

        public const string ManufacturerShortName = "Galvirex";
        public const string ManufacturerName = "Galvirex Analytical Instruments";

        public const string DefaultServerAddress = "localhost";
        public const string DefaultServerInstance = "HVDSSERVER";

        /// <summary>
        /// The languages the app offers: the ones EnumNames.GetName can name.
        /// </summary>
        public static readonly Language[] SupportedLanguages = { Language.English, Language.Japanese, Language.Chinese_Simplified };

        /// <summary>
        /// Reads the entry assembly, the program that was launched, so the version reported is the
        /// host application's rather than this library's.
        /// </summary>
        public static Version AppVersion => Assembly.GetEntryAssembly().GetName().Version;

        public static string ApplicationTempDir
        {
            get
            {
                // %PROGRAMDATA%\Sievers\Temp\SelvaRa
                var appTempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ManufacturerShortName, "Temp", ShortApplicationName);

                // Creation runs only when the folder is missing, and any failure is swallowed. The
                // path is still returned, so callers can receive a folder that does not exist.
                if (!Directory.Exists(appTempDir))
                {
                    try
                    {
                        Directory.CreateDirectory(appTempDir);
                    }
                    catch
                    {
                    }
                }

                return appTempDir;
            }
        }

        /// <summary>
        /// The year comes from the local clock on each read, so the text rolls over at New Year
        /// without a restart.
        /// </summary>
        public static string Copyright => $"{DsResources.Copyright} © {DateTimeOffset.Now.Year}, {ManufacturerName} {DsResources.Footer_CopyrightAllRightsReserved}";
    }
}
