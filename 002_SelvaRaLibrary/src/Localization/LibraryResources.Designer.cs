namespace SelvaRa.Library.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LibraryResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LibraryResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SelvaRa.Library.Localization.LibraryResources", typeof(LibraryResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be empty..
        /// </summary>
        public static string DataValidation_CannotBeEmpty {
            get {
                return ResourceManager.GetString("DataValidation_CannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be greater than {1}..
        /// </summary>
        public static string DataValidation_CannotBeGreaterThan {
            get {
                return ResourceManager.GetString("DataValidation_CannotBeGreaterThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be less than {1}..
        /// </summary>
        public static string DataValidation_CannotBeLessThan {
            get {
                return ResourceManager.GetString("DataValidation_CannotBeLessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} contains invalid characters..
        /// </summary>
        public static string DataValidation_ContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("DataValidation_ContainsInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} must be between {1} and {2}..
        /// </summary>
        public static string DataValidation_MustBeBetween {
            get {
                return ResourceManager.GetString("DataValidation_MustBeBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be longer than {1} characters..
        /// </summary>
        public static string DataValidation_LengthCannotBeGreaterThan {
            get {
                return ResourceManager.GetString("DataValidation_LengthCannotBeGreaterThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} must be at least {1} characters long..
        /// </summary>
        public static string DataValidation_LengthCannotBeLessThan {
            get {
                return ResourceManager.GetString("DataValidation_LengthCannotBeLessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} must be between {1} and {2} characters long..
        /// </summary>
        public static string DataValidation_LengthMustBeBetween {
            get {
                return ResourceManager.GetString("DataValidation_LengthMustBeBetween", resourceCulture);
            }
        }
    }
}
