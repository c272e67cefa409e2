namespace SelvaRaSetupUI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Written in the shape of the ResGen /str output beside it; the strings are in HvInstallerResources.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class HvInstallerResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HvInstallerResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvaRaSetupUI.HvInstallerResources", typeof(HvInstallerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Acquiring {
            get {
                return ResourceManager.GetString("Acquiring", resourceCulture);
            }
        }
        
        public static string AcquisitionComplete {
            get {
                return ResourceManager.GetString("AcquisitionComplete", resourceCulture);
            }
        }
        
        public static string AdminCredentialsNotSet {
            get {
                return ResourceManager.GetString("AdminCredentialsNotSet", resourceCulture);
            }
        }
        
        public static string ApplicationInstallSuccess {
            get {
                return ResourceManager.GetString("ApplicationInstallSuccess", resourceCulture);
            }
        }
        
        public static string ApplicationSetup {
            get {
                return ResourceManager.GetString("ApplicationSetup", resourceCulture);
            }
        }
        
        public static string ApplicationUninstallSuccessful {
            get {
                return ResourceManager.GetString("ApplicationUninstallSuccessful", resourceCulture);
            }
        }
        
        public static string ClientOnlyInstallDescription {
            get {
                return ResourceManager.GetString("ClientOnlyInstallDescription", resourceCulture);
            }
        }
        
        public static string ClientOnlyOptionalInstallDescription {
            get {
                return ResourceManager.GetString("ClientOnlyOptionalInstallDescription", resourceCulture);
            }
        }
        
        public static string DatabaseonlyADInstallDescription {
            get {
                return ResourceManager.GetString("DatabaseonlyADInstallDescription", resourceCulture);
            }
        }
        
        public static string DatabaseonlySqlInstallDescription {
            get {
                return ResourceManager.GetString("DatabaseonlySqlInstallDescription", resourceCulture);
            }
        }
        
        public static string DowngradeNotAllowed {
            get {
                return ResourceManager.GetString("DowngradeNotAllowed", resourceCulture);
            }
        }
        
        public static string EnableImportingBackups {
            get {
                return ResourceManager.GetString("EnableImportingBackups", resourceCulture);
            }
        }
        
        public static string ErrorCode {
            get {
                return ResourceManager.GetString("ErrorCode", resourceCulture);
            }
        }
        
        public static string Error_MissingExternalPackages {
            get {
                return ResourceManager.GetString("Error_MissingExternalPackages", resourceCulture);
            }
        }
        
        public static string FeaturesAndOptions {
            get {
                return ResourceManager.GetString("FeaturesAndOptions", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InstallCancelled {
            get {
                return ResourceManager.GetString("InstallCancelled", resourceCulture);
            }
        }
        
        public static string InstallError {
            get {
                return ResourceManager.GetString("InstallError", resourceCulture);
            }
        }
        
        public static string InstallFailed {
            get {
                return ResourceManager.GetString("InstallFailed", resourceCulture);
            }
        }
        
        public static string InstallInProgress {
            get {
                return ResourceManager.GetString("InstallInProgress", resourceCulture);
            }
        }
        
        public static string InstallSuccessful {
            get {
                return ResourceManager.GetString("InstallSuccessful", resourceCulture);
            }
        }
        
        public static string InstallWillContinueAfterReboot {
            get {
                return ResourceManager.GetString("InstallWillContinueAfterReboot", resourceCulture);
            }
        }
        
        public static string InstallationType {
            get {
                return ResourceManager.GetString("InstallationType", resourceCulture);
            }
        }
        
        public static string Installing {
            get {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }
        
        public static string LicenseAgreement {
            get {
                return ResourceManager.GetString("LicenseAgreement", resourceCulture);
            }
        }
        
        public static string LocalServerNotFound {
            get {
                return ResourceManager.GetString("LocalServerNotFound", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string Preparing {
            get {
                return ResourceManager.GetString("Preparing", resourceCulture);
            }
        }
        
        public static string PressFinishToExit {
            get {
                return ResourceManager.GetString("PressFinishToExit", resourceCulture);
            }
        }
        
        public static string Reboot {
            get {
                return ResourceManager.GetString("Reboot", resourceCulture);
            }
        }
        
        public static string RebootNow {
            get {
                return ResourceManager.GetString("RebootNow", resourceCulture);
            }
        }
        
        public static string RebootRequired {
            get {
                return ResourceManager.GetString("RebootRequired", resourceCulture);
            }
        }
        
        public static string RebootRequiredToContinue {
            get {
                return ResourceManager.GetString("RebootRequiredToContinue", resourceCulture);
            }
        }
        
        public static string RebootRequiredToFinish {
            get {
                return ResourceManager.GetString("RebootRequiredToFinish", resourceCulture);
            }
        }
        
        public static string Removing {
            get {
                return ResourceManager.GetString("Removing", resourceCulture);
            }
        }
        
        public static string RemovingPreviousInstall {
            get {
                return ResourceManager.GetString("RemovingPreviousInstall", resourceCulture);
            }
        }
        
        public static string RollingBack {
            get {
                return ResourceManager.GetString("RollingBack", resourceCulture);
            }
        }
        
        public static string ServerNotSet {
            get {
                return ResourceManager.GetString("ServerNotSet", resourceCulture);
            }
        }
        
        public static string StandaloneInstallDescription {
            get {
                return ResourceManager.GetString("StandaloneInstallDescription", resourceCulture);
            }
        }
        
        public static string TestConnection {
            get {
                return ResourceManager.GetString("TestConnection", resourceCulture);
            }
        }
        
        public static string TestFailed {
            get {
                return ResourceManager.GetString("TestFailed", resourceCulture);
            }
        }
        
        public static string TestSuccessful {
            get {
                return ResourceManager.GetString("TestSuccessful", resourceCulture);
            }
        }
        
        public static string Uninstall {
            get {
                return ResourceManager.GetString("Uninstall", resourceCulture);
            }
        }
        
        public static string UninstallCancelled {
            get {
                return ResourceManager.GetString("UninstallCancelled", resourceCulture);
            }
        }
        
        public static string UninstallError {
            get {
                return ResourceManager.GetString("UninstallError", resourceCulture);
            }
        }
        
        public static string UninstallFailed {
            get {
                return ResourceManager.GetString("UninstallFailed", resourceCulture);
            }
        }
        
        public static string UninstallInProgress {
            get {
                return ResourceManager.GetString("UninstallInProgress", resourceCulture);
            }
        }
        
        public static string UninstallSuccess {
            get {
                return ResourceManager.GetString("UninstallSuccess", resourceCulture);
            }
        }
        
        public static string Verifying {
            get {
                return ResourceManager.GetString("Verifying", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string btn_Exit {
            get {
                return ResourceManager.GetString("btn_Exit", resourceCulture);
            }
        }
        
        public static string btn_Finish {
            get {
                return ResourceManager.GetString("btn_Finish", resourceCulture);
            }
        }
        
        public static string btn_Next {
            get {
                return ResourceManager.GetString("btn_Next", resourceCulture);
            }
        }
    }
}
