using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
namespace SelvaRaSetupUI.Common
{
    /// <summary>
    /// Extends the <see cref="Engine"/> in order to use well knowned variable names
    /// that are artifacts of hooking the <see cref="ManagedBootstrapperApplication"/>.
    /// </summary>
    public class BootstrapperData
    {
        #region Private Data Members

        //Install and Layout folder variables
        private const string BURN_INSTALL_FOLDER = "INSTALLPATH";
        /// <summary>
        /// The engine's built-in variable holding the folder the bundle is laid out into; read and
        /// written through LayoutDirectory.
        /// </summary>
        private const string BURN_LAYOUT_DIRECTORY = "WixBundleLayoutDirectory";
        /// <summary>
        /// Cached after the first read of Version so the file version resource is parsed only once
        /// per instance.
        /// </summary>
        private System.Version version;

        #endregion

        /// <summary>
        /// Initializes a new <see cref="BootstrapperData"/>.
        /// </summary>
        /// <param name="engine">The <see cref="Engine"/> to wrap.</param>
        public BootstrapperData(Engine engine)
        {
            // Every property below reads through this engine, so a null engine makes them throw;
            // only WixBundleName checks for null first.
            this.Engine = engine;
        }

        /// <summary>
        /// Gets the <see cref="Engine"/> used to initialize the object.
        /// </summary>
        private Engine Engine { get; }

        /// <summary>
        /// Gets and Sets the WiX Burn Result object returned by executing the engine.
        /// </summary>
        public int Result
        {
            // Holds whatever status code the caller stores after the engine run; this class never
            // sets it itself.
            get;
            set;
        }

        /// <summary>
        /// Gets the current assembly version from the file version information.
        /// </summary>
        public System.Version Version
        {
            get
            {
                // Lazy initialisation with no locking, so two threads reading at once may each
                // parse the file version; both get equal values.
                if (null == this.version)
                {
                    // Uses the file version resource, not the assembly version, so the two may
                    // differ if the build stamps them separately.
                    FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    // System.Version throws on a null or malformed string, so an assembly built
                    // without a file version fails here on first read.
                    this.version = new System.Version(fileInfo.FileVersion);
                }

                return this.version;
            }
        }

        /// <summary>
        /// Gets the current working directory where the application is running and extracted.
        /// </summary>
        public string WorkingDirectory
        {
            // Based on where this assembly was loaded from, which for a bootstrapper application
            // is the folder the engine extracted it into.
            get { return Path.GetDirectoryName(this.GetType().Assembly.Location); }
        }

        /// <summary>
        /// Gets the current install directory location as specified in the WiX/XML BootstrapperApplicationData manifest.
        /// </summary>
        public string InstallDirectory
        {
            get
            {
                // Checking Contains first makes a missing variable return null instead of letting
                // the indexer throw.
                if (this.Engine.StringVariables.Contains(BURN_INSTALL_FOLDER))
                {
                    return this.Engine.StringVariables[BURN_INSTALL_FOLDER];
                }

                return null;
            }

            // Writing here creates or overwrites the engine variable, so later reads of
            // InstallDirectory and of anything formatted with [INSTALLPATH] see the new path.
            set { this.Engine.StringVariables[BURN_INSTALL_FOLDER] = value; }
        }

        /// <summary>
        /// Gets the current layout directory location as specified in the WiX/XML BootstrapperApplicationData manifest.
        /// </summary>
        public string LayoutDirectory
        {
            get
            {
                // A layout directory exists only when the bundle is run to lay out its payloads,
                // so null here is the normal case for an install.
                if (this.Engine.StringVariables.Contains(BURN_LAYOUT_DIRECTORY))
                {
                    return this.Engine.StringVariables[BURN_LAYOUT_DIRECTORY];
                }

                return null;
            }

            // Setting this before the layout runs redirects where the engine copies the payloads.
            set { this.Engine.StringVariables[BURN_LAYOUT_DIRECTORY] = value; }
        }
        
        /// <summary>
        /// Gets the value for the built-in burn engine AdminToolsFolder property.
        /// </summary>
        public string AdminToolsFolder
        {
            get
            {
                // This and the getters below share one pattern: a missing variable gives null and
                // a present one gives the raw string, never formatted.
                if (this.Engine.StringVariables.Contains("AdminToolsFolder"))
                {
                    return this.Engine.StringVariables["AdminToolsFolder"];
                }


                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine AppDataFolder property.
        /// </summary>
        public string AppDataFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("AppDataFolder"))
                {
                    return this.Engine.StringVariables["AppDataFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine CommonAppDataFolder property.
        /// </summary>
        public string CommonAppDataFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CommonAppDataFolder"))
                {
                    return this.Engine.StringVariables["CommonAppDataFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine CommonFilesFolder property.
        /// </summary>
        public string CommonFilesFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CommonFilesFolder"))
                {
                    return this.Engine.StringVariables["CommonFilesFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine CommonFiles64Folder property.
        /// </summary>
        public string CommonFiles64Folder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CommonFiles64Folder"))
                {
                    return this.Engine.StringVariables["CommonFiles64Folder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine CommonFiles6432Folder property.
        /// </summary>
        public string CommonFiles6432Folder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CommonFiles6432Folder"))
                {
                    return this.Engine.StringVariables["CommonFiles6432Folder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine CompatibilityMode property.
        /// </summary>
        public string CompatibilityMode
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CompatibilityMode"))
                {
                    return this.Engine.StringVariables["CompatibilityMode"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ComputerName property.
        /// </summary>
        public string ComputerName
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ComputerName"))
                {
                    return this.Engine.StringVariables["ComputerName"];
                }

                return null;
            }
        }
        /// <summary>
        /// Gets the value for the built-in burn engine Date property.
        /// </summary>
        public string Date
        {
            get
            {
                if (this.Engine.StringVariables.Contains("Date"))
                {
                    return this.Engine.StringVariables["Date"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine DesktopFolder property.
        /// </summary>
        public string DesktopFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("DesktopFolder"))
                {
                    return this.Engine.StringVariables["DesktopFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine FavoritesFolder property.
        /// </summary>
        public string FavoritesFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("FavoritesFolder"))
                {
                    return this.Engine.StringVariables["FavoritesFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine FontsFolder property.
        /// </summary>
        public string FontsFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("FontsFolder"))
                {
                    return this.Engine.StringVariables["FontsFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine InstallerName property.
        /// </summary>
        public string InstallerName
        {
            get
            {
                if (this.Engine.StringVariables.Contains("InstallerName"))
                {
                    return this.Engine.StringVariables["InstallerName"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine InstallerVersion property.
        /// </summary>
        public string InstallerVersion
        {
            get
            {
                if (this.Engine.StringVariables.Contains("InstallerVersion"))
                {
                    return this.Engine.StringVariables["InstallerVersion"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine LocalAppDataFolder property.
        /// </summary>
        public string LocalAppDataFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("LocalAppDataFolder"))
                {
                    return this.Engine.StringVariables["LocalAppDataFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine LogonUser property.
        /// </summary>
        public string LogonUser
        {
            get
            {
                if (this.Engine.StringVariables.Contains("LogonUser"))
                {
                    return this.Engine.StringVariables["LogonUser"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine MyPicturesFolder property.
        /// </summary>
        public string MyPicturesFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("MyPicturesFolder"))
                {
                    return this.Engine.StringVariables["MyPicturesFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTProductType property.
        /// </summary>
        public string NTProductType
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTProductType"))
                {
                    return this.Engine.StringVariables["NTProductType"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteBackOffice property.
        /// </summary>
        public string NTSuiteBackOffice
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteBackOffice"))
                {
                    return this.Engine.StringVariables["NTSuiteBackOffice"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteDataCenter property.
        /// </summary>
        public string NTSuiteDataCenter
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteDataCenter"))
                {
                    return this.Engine.StringVariables["NTSuiteDataCenter"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteEnterprise property.
        /// </summary>
        public string NTSuiteEnterprise
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteEnterprise"))
                {
                    return this.Engine.StringVariables["NTSuiteEnterprise"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuitePersonal property.
        /// </summary>
        public string NTSuitePersonal
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuitePersonal"))
                {
                    return this.Engine.StringVariables["NTSuitePersonal"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteSmallBusiness property.
        /// </summary>
        public string NTSuiteSmallBusiness
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteSmallBusiness"))
                {
                    return this.Engine.StringVariables["NTSuiteSmallBusiness"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteSmallBusinessRestricted property.
        /// </summary>
        public string NTSuiteSmallBusinessRestricted
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteSmallBusinessRestricted"))
                {
                    return this.Engine.StringVariables["NTSuiteSmallBusinessRestricted"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine NTSuiteWebServer property.
        /// </summary>
        public string NTSuiteWebServer
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NTSuiteWebServer"))
                {
                    return this.Engine.StringVariables["NTSuiteWebServer"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine PersonalFolder property.
        /// </summary>
        public string PersonalFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("PersonalFolder"))
                {
                    return this.Engine.StringVariables["PersonalFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ProcessorArchitecture property.
        /// </summary>
        public string ProcessorArchitecture
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ProcessorArchitecture"))
                {
                    return this.Engine.StringVariables["ProcessorArchitecture"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine Privileged property.
        /// </summary>
        public string Privileged
        {
            get
            {
                if (this.Engine.StringVariables.Contains("Privileged"))
                {
                    return this.Engine.StringVariables["Privileged"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ProgramFilesFolder property.
        /// </summary>
        public string ProgramFilesFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ProgramFilesFolder"))
                {
                    return this.Engine.StringVariables["ProgramFilesFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ProgramFiles64Folder property.
        /// </summary>
        public string ProgramFiles64Folder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ProgramFiles64Folder"))
                {
                    return this.Engine.StringVariables["ProgramFiles64Folder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ProgramFiles6432Folder property.
        /// </summary>
        public string ProgramFiles6432Folder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ProgramFiles6432Folder"))
                {
                    return this.Engine.StringVariables["ProgramFiles6432Folder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ProgramMenuFolder property.
        /// </summary>
        public string ProgramMenuFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ProgramMenuFolder"))
                {
                    return this.Engine.StringVariables["ProgramMenuFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine RebootPending property.
        /// </summary>
        public string RebootPending
        {
            get
            {
                if (this.Engine.StringVariables.Contains("RebootPending"))
                {
                    return this.Engine.StringVariables["RebootPending"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine SendToFolder property.
        /// </summary>
        public string SendToFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SendToFolder"))
                {
                    return this.Engine.StringVariables["SendToFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine ServicePackLevel property.
        /// </summary>
        public string ServicePackLevel
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ServicePackLevel"))
                {
                    return this.Engine.StringVariables["ServicePackLevel"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine StartMenuFolder property.
        /// </summary>
        public string StartMenuFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("StartMenuFolder"))
                {
                    return this.Engine.StringVariables["StartMenuFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine StartupFolder property.
        /// </summary>
        public string StartupFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("StartupFolder"))
                {
                    return this.Engine.StringVariables["StartupFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine SystemFolder property.
        /// </summary>
        public string SystemFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SystemFolder"))
                {
                    return this.Engine.StringVariables["SystemFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine SystemLanguageID property.
        /// </summary>
        public string SystemLanguageID
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SystemLanguageID"))
                {
                    return this.Engine.StringVariables["SystemLanguageID"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine TempFolder property.
        /// </summary>
        public string TempFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("TempFolder"))
                {
                    return this.Engine.StringVariables["TempFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine TemplateFolder property.
        /// </summary>
        public string TemplateFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("TemplateFolder"))
                {
                    return this.Engine.StringVariables["TemplateFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine TerminalServer property.
        /// </summary>
        public string TerminalServer
        {
            get
            {
                if (this.Engine.StringVariables.Contains("TerminalServer"))
                {
                    return this.Engine.StringVariables["TerminalServer"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine UserLanguageID property.
        /// </summary>
        public string UserLanguageID
        {
            get
            {
                if (this.Engine.StringVariables.Contains("UserLanguageID"))
                {
                    return this.Engine.StringVariables["UserLanguageID"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine VersionMsi property.
        /// </summary>
        public string VersionMsi
        {
            get
            {
                if (this.Engine.StringVariables.Contains("VersionMsi"))
                {
                    return this.Engine.StringVariables["VersionMsi"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine VersionNT property.
        /// </summary>
        public string VersionNT
        {
            get
            {
                if (this.Engine.StringVariables.Contains("VersionNT"))
                {
                    return this.Engine.StringVariables["VersionNT"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine VersionNT64 property.
        /// </summary>
        public string VersionNT64
        {
            get
            {
                if (this.Engine.StringVariables.Contains("VersionNT64"))
                {
                    return this.Engine.StringVariables["VersionNT64"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WindowsFolder property.
        /// </summary>
        public string WindowsFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WindowsFolder"))
                {
                    return this.Engine.StringVariables["WindowsFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WindowsVolume property.
        /// </summary>
        public string WindowsVolume
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WindowsVolume"))
                {
                    return this.Engine.StringVariables["WindowsVolume"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleAction property.
        /// </summary>
        public string WixBundleAction
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleAction"))
                {
                    return this.Engine.StringVariables["WixBundleAction"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleElevated property.
        /// </summary>
        public string WixBundleElevated
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleElevated"))
                {
                    return this.Engine.StringVariables["WixBundleElevated"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleExecutePackageCacheFolder property.
        /// </summary>
        public string WixBundleExecutePackageCacheFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleExecutePackageCacheFolder"))
                {
                    return this.Engine.StringVariables["WixBundleExecutePackageCacheFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleForcedRestartPackage property.
        /// </summary>
        public string WixBundleForcedRestartPackage
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleForcedRestartPackage"))
                {
                    return this.Engine.StringVariables["WixBundleForcedRestartPackage"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleInstalled property.
        /// </summary>
        public string WixBundleInstalled
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleInstalled"))
                {
                    return this.Engine.StringVariables["WixBundleInstalled"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleLastUsedSource property.
        /// </summary>
        public string WixBundleLastUsedSource
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleLastUsedSource"))
                {
                    return this.Engine.StringVariables["WixBundleLastUsedSource"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleLog property.
        /// </summary>
        public string WixBundleLog
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleLog"))
                {
                    return this.Engine.StringVariables["WixBundleLog"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleName property.
        /// </summary>
        public string WixBundleName
        {
            get
            {
                // The only getter that tolerates a null engine, so the bundle name can be asked
                // for before an engine is attached.
                if (Engine != null && this.Engine.StringVariables.Contains("WixBundleName"))
                {
                    return this.Engine.StringVariables["WixBundleName"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleManufacturer property.
        /// </summary>
        public string WixBundleManufacturer
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleManufacturer"))
                {
                    return this.Engine.StringVariables["WixBundleManufacturer"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleOriginalSource property.
        /// </summary>
        public string WixBundleOriginalSource
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleOriginalSource"))
                {
                    return this.Engine.StringVariables["WixBundleOriginalSource"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleOriginalSourceFolder property.
        /// </summary>
        public string WixBundleOriginalSourceFolder
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleOriginalSourceFolder"))
                {
                    return this.Engine.StringVariables["WixBundleOriginalSourceFolder"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleProviderKey property.
        /// </summary>
        public string WixBundleProviderKey
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleProviderKey"))
                {
                    return this.Engine.StringVariables["WixBundleProviderKey"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleTag property.
        /// </summary>
        public string WixBundleTag
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleTag"))
                {
                    return this.Engine.StringVariables["WixBundleTag"];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the value for the built-in burn engine WixBundleVersion property.
        /// </summary>
        public string WixBundleVersion
        {
            get
            {
                if (this.Engine.StringVariables.Contains("WixBundleVersion"))
                {
                    return this.Engine.StringVariables["WixBundleVersion"];
                }

                return null;
            }
        }

        #region Helper Methods
        /// <summary>
        /// Deals with returning a string [formatted] variable value.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <returns>String value if the name exists in the string Lookup.  Null if not found.</returns>
        public string GetStringVariable(string name)
        {
            // Returns null for a name the engine does not know, so callers cannot tell a missing
            // variable from one set to null.
            if( this.Engine.StringVariables.Contains(name) )
            {
                var value = this.Engine.StringVariables[name];
                // A value holding a bracket is treated as a formatted string and expanded by the
                // engine, so "[INSTALLPATH]\\logs" comes back with the install path filled in;
                // values without one are returned as stored.
                if( value?.Contains("[") == true )
                {
                    return this.Engine.FormatString(value);
                }

                return value;
            }

            return null;
        }

        /// <summary>
        /// Deals with returning an integer [long] variable value.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <returns>int64 value if the name exists in the number Lookup.  0 if not found.</returns>
        public long GetNumberVariable(string name)
        {
            // Returns 0 for a missing name, which cannot be told apart from a variable that is
            // really 0.
            if (this.Engine.NumericVariables.Contains(name))
            {
                return this.Engine.NumericVariables[name];
            }

            return 0;
        }

        /// <summary>
        /// Deals with returning an secure string variable value.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <returns>Secure String value if the name exists in the secure string Lookup.  null if not found.</returns>
        public SecureString GetSecureVariable(string name)
        {
            // Gives back the engine's SecureString as is; null means the variable does not exist.
            if (this.Engine.SecureStringVariables.Contains(name))
            {
                return this.Engine.SecureStringVariables[name];
            }

            return null;
        }

        /// <summary>
        /// Deals with setting a string variable value to the Engine.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="value">String value.</param>
        public void SetStringVariable(string name, string value)
        {
            // Creates the variable when the name is new and overwrites it otherwise; no formatting
            // is applied to the value.
            this.Engine.StringVariables[name] = value;
        }

        /// <summary>
        /// Deals with setting an integer [long] variable value to the Engine.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="value">Int64 value.</param>
        public void SetNumberVariable(string name, long value)
        {
            this.Engine.NumericVariables[name] = value;
        }

        /// <summary>
        /// Deals with setting an secure string variable value to the Engine.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="value">Secure String value.</param>
        public void SetSecureVariable(string name, SecureString value)
        {
            this.Engine.SecureStringVariables[name] = value;
        }
        #endregion
    }
}
