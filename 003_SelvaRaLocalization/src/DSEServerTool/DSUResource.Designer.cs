namespace DSEServerTool.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Written in the shape of the ResGen /str output beside it; the strings are in DSUResource.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DSUResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DSUResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DSEServerTool.Resources.DSUResource", typeof(DSUResource).Assembly);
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
        
        public static string Caption_DatabaseConnection {
            get {
                return ResourceManager.GetString("Caption_DatabaseConnection", resourceCulture);
            }
        }
        
        public static string ST_ArchiveFolder {
            get {
                return ResourceManager.GetString("ST_ArchiveFolder", resourceCulture);
            }
        }
        
        public static string ST_BackupFailed {
            get {
                return ResourceManager.GetString("ST_BackupFailed", resourceCulture);
            }
        }
        
        public static string ST_BackupFolder {
            get {
                return ResourceManager.GetString("ST_BackupFolder", resourceCulture);
            }
        }
        
        public static string ST_BackupSuccess {
            get {
                return ResourceManager.GetString("ST_BackupSuccess", resourceCulture);
            }
        }
        
        public static string ST_ErrorNotBackup {
            get {
                return ResourceManager.GetString("ST_ErrorNotBackup", resourceCulture);
            }
        }
        
        public static string ST_GetIPAddress {
            get {
                return ResourceManager.GetString("ST_GetIPAddress", resourceCulture);
            }
        }
        
        public static string ST_RestoreCaption {
            get {
                return ResourceManager.GetString("ST_RestoreCaption", resourceCulture);
            }
        }
        
        public static string ST_ServerConnected {
            get {
                return ResourceManager.GetString("ST_ServerConnected", resourceCulture);
            }
        }
    }
}
