namespace SelvaRa.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Written in the shape of the ResGen /str output beside it; the strings are in DsResources.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DsResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DsResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvaRa.Localization.DsResources", typeof(DsResources).Assembly);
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
        
        public static string AccessLevel {
            get {
                return ResourceManager.GetString("AccessLevel", resourceCulture);
            }
        }
        
        public static string AccountStatus_Active {
            get {
                return ResourceManager.GetString("AccountStatus_Active", resourceCulture);
            }
        }
        
        public static string AccountStatus_Disabled {
            get {
                return ResourceManager.GetString("AccountStatus_Disabled", resourceCulture);
            }
        }
        
        public static string AccountStatus_Lockout {
            get {
                return ResourceManager.GetString("AccountStatus_Lockout", resourceCulture);
            }
        }
        
        public static string AccountStatus_Retired {
            get {
                return ResourceManager.GetString("AccountStatus_Retired", resourceCulture);
            }
        }
        
        public static string AcidRate {
            get {
                return ResourceManager.GetString("AcidRate", resourceCulture);
            }
        }
        
        public static string AcknowledgedBy {
            get {
                return ResourceManager.GetString("AcknowledgedBy", resourceCulture);
            }
        }
        
        public static string AcknowledgedDate {
            get {
                return ResourceManager.GetString("AcknowledgedDate", resourceCulture);
            }
        }
        
        public static string Activation_Canceled {
            get {
                return ResourceManager.GetString("Activation_Canceled", resourceCulture);
            }
        }
        
        public static string Activation_CustomerMismatch {
            get {
                return ResourceManager.GetString("Activation_CustomerMismatch", resourceCulture);
            }
        }
        
        public static string Activation_ErrorInvalidKey {
            get {
                return ResourceManager.GetString("Activation_ErrorInvalidKey", resourceCulture);
            }
        }
        
        public static string Activation_ErrorNewerFormat {
            get {
                return ResourceManager.GetString("Activation_ErrorNewerFormat", resourceCulture);
            }
        }
        
        public static string Activation_ErrorOlderFormat {
            get {
                return ResourceManager.GetString("Activation_ErrorOlderFormat", resourceCulture);
            }
        }
        
        public static string Activation_ErrorWrongServerType {
            get {
                return ResourceManager.GetString("Activation_ErrorWrongServerType", resourceCulture);
            }
        }
        
        public static string Activation_Failed {
            get {
                return ResourceManager.GetString("Activation_Failed", resourceCulture);
            }
        }
        
        public static string Activation_FewerAnalyzers {
            get {
                return ResourceManager.GetString("Activation_FewerAnalyzers", resourceCulture);
            }
        }
        
        public static string Activation_MissingFeatures {
            get {
                return ResourceManager.GetString("Activation_MissingFeatures", resourceCulture);
            }
        }
        
        public static string Activation_OlderKey {
            get {
                return ResourceManager.GetString("Activation_OlderKey", resourceCulture);
            }
        }
        
        public static string Activation_SaveError {
            get {
                return ResourceManager.GetString("Activation_SaveError", resourceCulture);
            }
        }
        
        public static string Activation_SaveUserError {
            get {
                return ResourceManager.GetString("Activation_SaveUserError", resourceCulture);
            }
        }
        
        public static string Activation_ServerTypeChanged {
            get {
                return ResourceManager.GetString("Activation_ServerTypeChanged", resourceCulture);
            }
        }
        
        public static string Activation_Successful {
            get {
                return ResourceManager.GetString("Activation_Successful", resourceCulture);
            }
        }
        
        public static string Activations {
            get {
                return ResourceManager.GetString("Activations", resourceCulture);
            }
        }
        
        public static string Activations_Analyzers {
            get {
                return ResourceManager.GetString("Activations_Analyzers", resourceCulture);
            }
        }
        
        public static string Activations_CreateDate {
            get {
                return ResourceManager.GetString("Activations_CreateDate", resourceCulture);
            }
        }
        
        public static string Activations_CustomerID {
            get {
                return ResourceManager.GetString("Activations_CustomerID", resourceCulture);
            }
        }
        
        public static string Activations_Features {
            get {
                return ResourceManager.GetString("Activations_Features", resourceCulture);
            }
        }
        
        public static string Activations_MissingPermission {
            get {
                return ResourceManager.GetString("Activations_MissingPermission", resourceCulture);
            }
        }
        
        public static string Activations_ServerType {
            get {
                return ResourceManager.GetString("Activations_ServerType", resourceCulture);
            }
        }
        
        public static string Adjusted {
            get {
                return ResourceManager.GetString("Adjusted", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string Analyzer {
            get {
                return ResourceManager.GetString("Analyzer", resourceCulture);
            }
        }
        
        public static string AnalyzerName {
            get {
                return ResourceManager.GetString("AnalyzerName", resourceCulture);
            }
        }
        
        public static string AnalyzerSerialNumber {
            get {
                return ResourceManager.GetString("AnalyzerSerialNumber", resourceCulture);
            }
        }
        
        public static string AnalyzerType {
            get {
                return ResourceManager.GetString("AnalyzerType", resourceCulture);
            }
        }
        
        public static string Analyzers {
            get {
                return ResourceManager.GetString("Analyzers", resourceCulture);
            }
        }
        
        public static string AppError_AutoImportDeviceMismatch {
            get {
                return ResourceManager.GetString("AppError_AutoImportDeviceMismatch", resourceCulture);
            }
        }
        
        public static string AppError_AutoImportDeviceNotFound {
            get {
                return ResourceManager.GetString("AppError_AutoImportDeviceNotFound", resourceCulture);
            }
        }
        
        public static string AppliedFilters {
            get {
                return ResourceManager.GetString("AppliedFilters", resourceCulture);
            }
        }
        
        public static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }
        
        public static string Archive_CopyAnalyzerHistory {
            get {
                return ResourceManager.GetString("Archive_CopyAnalyzerHistory", resourceCulture);
            }
        }
        
        public static string Archive_CopyAppAuditTrail {
            get {
                return ResourceManager.GetString("Archive_CopyAppAuditTrail", resourceCulture);
            }
        }
        
        public static string Archive_CopyAppErrors {
            get {
                return ResourceManager.GetString("Archive_CopyAppErrors", resourceCulture);
            }
        }
        
        public static string Archive_CopyAuditTrailReports {
            get {
                return ResourceManager.GetString("Archive_CopyAuditTrailReports", resourceCulture);
            }
        }
        
        public static string Archive_CopyDeviceAuditTrail {
            get {
                return ResourceManager.GetString("Archive_CopyDeviceAuditTrail", resourceCulture);
            }
        }
        
        public static string Archive_CopyDeviceErrors {
            get {
                return ResourceManager.GetString("Archive_CopyDeviceErrors", resourceCulture);
            }
        }
        
        public static string Archive_CopyProtocolResults {
            get {
                return ResourceManager.GetString("Archive_CopyProtocolResults", resourceCulture);
            }
        }
        
        public static string Archive_CopySampleResultReports {
            get {
                return ResourceManager.GetString("Archive_CopySampleResultReports", resourceCulture);
            }
        }
        
        public static string Archive_CopySampleResults {
            get {
                return ResourceManager.GetString("Archive_CopySampleResults", resourceCulture);
            }
        }
        
        public static string Archive_CopyVialResults {
            get {
                return ResourceManager.GetString("Archive_CopyVialResults", resourceCulture);
            }
        }
        
        public static string Archive_NoDataToArchive {
            get {
                return ResourceManager.GetString("Archive_NoDataToArchive", resourceCulture);
            }
        }
        
        public static string Archive_RemovingRecords {
            get {
                return ResourceManager.GetString("Archive_RemovingRecords", resourceCulture);
            }
        }
        
        public static string AuditDetails_AuthenticationMode {
            get {
                return ResourceManager.GetString("AuditDetails_AuthenticationMode", resourceCulture);
            }
        }
        
        public static string AuditReport_Audits {
            get {
                return ResourceManager.GetString("AuditReport_Audits", resourceCulture);
            }
        }
        
        public static string AuditReport_DataPro2 {
            get {
                return ResourceManager.GetString("AuditReport_DataPro2", resourceCulture);
            }
        }
        
        public static string AuditReport_Device {
            get {
                return ResourceManager.GetString("AuditReport_Device", resourceCulture);
            }
        }
        
        public static string AuditReport_NewReport {
            get {
                return ResourceManager.GetString("AuditReport_NewReport", resourceCulture);
            }
        }
        
        public static string AuditReport_SelvaRa {
            get {
                return ResourceManager.GetString("AuditReport_SelvaRa", resourceCulture);
            }
        }
        
        public static string Audit_AcknowledgeErrors {
            get {
                return ResourceManager.GetString("Audit_AcknowledgeErrors", resourceCulture);
            }
        }
        
        public static string Audit_Added {
            get {
                return ResourceManager.GetString("Audit_Added", resourceCulture);
            }
        }
        
        public static string Audit_AddedHistory {
            get {
                return ResourceManager.GetString("Audit_AddedHistory", resourceCulture);
            }
        }
        
        public static string Audit_CommentRequired {
            get {
                return ResourceManager.GetString("Audit_CommentRequired", resourceCulture);
            }
        }
        
        public static string Audit_DataPriorTo {
            get {
                return ResourceManager.GetString("Audit_DataPriorTo", resourceCulture);
            }
        }
        
        public static string Audit_ErrorRecordsUpdated {
            get {
                return ResourceManager.GetString("Audit_ErrorRecordsUpdated", resourceCulture);
            }
        }
        
        public static string Audit_Event {
            get {
                return ResourceManager.GetString("Audit_Event", resourceCulture);
            }
        }
        
        public static string Audit_EventCode {
            get {
                return ResourceManager.GetString("Audit_EventCode", resourceCulture);
            }
        }
        
        public static string Audit_FailedArchiveRestore {
            get {
                return ResourceManager.GetString("Audit_FailedArchiveRestore", resourceCulture);
            }
        }
        
        public static string Audit_IdleTimeoutEnabled {
            get {
                return ResourceManager.GetString("Audit_IdleTimeoutEnabled", resourceCulture);
            }
        }
        
        public static string Audit_IdleTimeoutInterval {
            get {
                return ResourceManager.GetString("Audit_IdleTimeoutInterval", resourceCulture);
            }
        }
        
        public static string Audit_Image {
            get {
                return ResourceManager.GetString("Audit_Image", resourceCulture);
            }
        }
        
        public static string Audit_InvalidUserId {
            get {
                return ResourceManager.GetString("Audit_InvalidUserId", resourceCulture);
            }
        }
        
        public static string Audit_NewValue {
            get {
                return ResourceManager.GetString("Audit_NewValue", resourceCulture);
            }
        }
        
        public static string Audit_OldValue {
            get {
                return ResourceManager.GetString("Audit_OldValue", resourceCulture);
            }
        }
        
        public static string Audit_PasswordExpirationDays {
            get {
                return ResourceManager.GetString("Audit_PasswordExpirationDays", resourceCulture);
            }
        }
        
        public static string Audit_PasswordExpirationEnabled {
            get {
                return ResourceManager.GetString("Audit_PasswordExpirationEnabled", resourceCulture);
            }
        }
        
        public static string Audit_PasswordLockoutAttempts {
            get {
                return ResourceManager.GetString("Audit_PasswordLockoutAttempts", resourceCulture);
            }
        }
        
        public static string Audit_PasswordLockoutEnabled {
            get {
                return ResourceManager.GetString("Audit_PasswordLockoutEnabled", resourceCulture);
            }
        }
        
        public static string Audit_PasswordMaxLength {
            get {
                return ResourceManager.GetString("Audit_PasswordMaxLength", resourceCulture);
            }
        }
        
        public static string Audit_PasswordMinLength {
            get {
                return ResourceManager.GetString("Audit_PasswordMinLength", resourceCulture);
            }
        }
        
        public static string Audit_PreserveLastUsername {
            get {
                return ResourceManager.GetString("Audit_PreserveLastUsername", resourceCulture);
            }
        }
        
        public static string Audit_ProtocolRecordsUpdated {
            get {
                return ResourceManager.GetString("Audit_ProtocolRecordsUpdated", resourceCulture);
            }
        }
        
        public static string Audit_Removed {
            get {
                return ResourceManager.GetString("Audit_Removed", resourceCulture);
            }
        }
        
        public static string Audit_RemovedHistory {
            get {
                return ResourceManager.GetString("Audit_RemovedHistory", resourceCulture);
            }
        }
        
        public static string Audit_RequiredApproveSignatures {
            get {
                return ResourceManager.GetString("Audit_RequiredApproveSignatures", resourceCulture);
            }
        }
        
        public static string Audit_RequiredLowerCase {
            get {
                return ResourceManager.GetString("Audit_RequiredLowerCase", resourceCulture);
            }
        }
        
        public static string Audit_RequiredNumeric {
            get {
                return ResourceManager.GetString("Audit_RequiredNumeric", resourceCulture);
            }
        }
        
        public static string Audit_RequiredReviewSignatures {
            get {
                return ResourceManager.GetString("Audit_RequiredReviewSignatures", resourceCulture);
            }
        }
        
        public static string Audit_RequiredSpecial {
            get {
                return ResourceManager.GetString("Audit_RequiredSpecial", resourceCulture);
            }
        }
        
        public static string Audit_RequiredUniquePasswords {
            get {
                return ResourceManager.GetString("Audit_RequiredUniquePasswords", resourceCulture);
            }
        }
        
        public static string Audit_RequiredUpperCase {
            get {
                return ResourceManager.GetString("Audit_RequiredUpperCase", resourceCulture);
            }
        }
        
        public static string Audit_ReviewCompleted {
            get {
                return ResourceManager.GetString("Audit_ReviewCompleted", resourceCulture);
            }
        }
        
        public static string Audit_SettingsPreservedThroughRestore {
            get {
                return ResourceManager.GetString("Audit_SettingsPreservedThroughRestore", resourceCulture);
            }
        }
        
        public static string Audit_SignatureReasons {
            get {
                return ResourceManager.GetString("Audit_SignatureReasons", resourceCulture);
            }
        }
        
        public static string Audit_SignaturesAdded {
            get {
                return ResourceManager.GetString("Audit_SignaturesAdded", resourceCulture);
            }
        }
        
        public static string Audit_StatusReset {
            get {
                return ResourceManager.GetString("Audit_StatusReset", resourceCulture);
            }
        }
        
        public static string Audit_StatusSetToLocked {
            get {
                return ResourceManager.GetString("Audit_StatusSetToLocked", resourceCulture);
            }
        }
        
        public static string Audit_UserIsDisabled {
            get {
                return ResourceManager.GetString("Audit_UserIsDisabled", resourceCulture);
            }
        }
        
        public static string Audit_UserIsLocked {
            get {
                return ResourceManager.GetString("Audit_UserIsLocked", resourceCulture);
            }
        }
        
        public static string Audit_UserIsRetired {
            get {
                return ResourceManager.GetString("Audit_UserIsRetired", resourceCulture);
            }
        }
        
        public static string Audit_UsernameMaxLength {
            get {
                return ResourceManager.GetString("Audit_UsernameMaxLength", resourceCulture);
            }
        }
        
        public static string Audit_UsernameMinLength {
            get {
                return ResourceManager.GetString("Audit_UsernameMinLength", resourceCulture);
            }
        }
        
        public static string Audit_VialRecordsUpdated {
            get {
                return ResourceManager.GetString("Audit_VialRecordsUpdated", resourceCulture);
            }
        }
        
        public static string AuthenticationMode_ActiveDirectory {
            get {
                return ResourceManager.GetString("AuthenticationMode_ActiveDirectory", resourceCulture);
            }
        }
        
        public static string AutoImports {
            get {
                return ResourceManager.GetString("AutoImports", resourceCulture);
            }
        }
        
        public static string AutoImports_AutoImportAnalyzers {
            get {
                return ResourceManager.GetString("AutoImports_AutoImportAnalyzers", resourceCulture);
            }
        }
        
        public static string AutoImports_AutoImportEnabled {
            get {
                return ResourceManager.GetString("AutoImports_AutoImportEnabled", resourceCulture);
            }
        }
        
        public static string AutoImports_ImportEvery {
            get {
                return ResourceManager.GetString("AutoImports_ImportEvery", resourceCulture);
            }
        }
        
        public static string Autoreagents {
            get {
                return ResourceManager.GetString("Autoreagents", resourceCulture);
            }
        }
        
        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }
        
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        public static string ButtonEllipseFormat {
            get {
                return ResourceManager.GetString("ButtonEllipseFormat", resourceCulture);
            }
        }
        
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        public static string Caption_ChangeActivation {
            get {
                return ResourceManager.GetString("Caption_ChangeActivation", resourceCulture);
            }
        }
        
        public static string Caption_Confirm {
            get {
                return ResourceManager.GetString("Caption_Confirm", resourceCulture);
            }
        }
        
        public static string Caption_ConfirmDelete {
            get {
                return ResourceManager.GetString("Caption_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string Caption_CreateAuditReport {
            get {
                return ResourceManager.GetString("Caption_CreateAuditReport", resourceCulture);
            }
        }
        
        public static string Caption_CreateSamplesReport {
            get {
                return ResourceManager.GetString("Caption_CreateSamplesReport", resourceCulture);
            }
        }
        
        public static string Caption_DeleteFailed {
            get {
                return ResourceManager.GetString("Caption_DeleteFailed", resourceCulture);
            }
        }
        
        public static string Caption_RefreshComplete {
            get {
                return ResourceManager.GetString("Caption_RefreshComplete", resourceCulture);
            }
        }
        
        public static string Caption_SelectAccessLevelItems {
            get {
                return ResourceManager.GetString("Caption_SelectAccessLevelItems", resourceCulture);
            }
        }
        
        public static string Caption_SelectActivation {
            get {
                return ResourceManager.GetString("Caption_SelectActivation", resourceCulture);
            }
        }
        
        public static string Caption_UnsavedChanges {
            get {
                return ResourceManager.GetString("Caption_UnsavedChanges", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_All {
            get {
                return ResourceManager.GetString("ChartIntervalType_All", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_Eight_Hours {
            get {
                return ResourceManager.GetString("ChartIntervalType_Eight_Hours", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_Four_Hours {
            get {
                return ResourceManager.GetString("ChartIntervalType_Four_Hours", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_One_Day {
            get {
                return ResourceManager.GetString("ChartIntervalType_One_Day", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_One_Hour {
            get {
                return ResourceManager.GetString("ChartIntervalType_One_Hour", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_One_Month {
            get {
                return ResourceManager.GetString("ChartIntervalType_One_Month", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_One_Week {
            get {
                return ResourceManager.GetString("ChartIntervalType_One_Week", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_One_Year {
            get {
                return ResourceManager.GetString("ChartIntervalType_One_Year", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_Six_Months {
            get {
                return ResourceManager.GetString("ChartIntervalType_Six_Months", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_Three_Months {
            get {
                return ResourceManager.GetString("ChartIntervalType_Three_Months", resourceCulture);
            }
        }
        
        public static string ChartIntervalType_Twelve_Hours {
            get {
                return ResourceManager.GetString("ChartIntervalType_Twelve_Hours", resourceCulture);
            }
        }
        
        public static string Chart_SamplesPrefix {
            get {
                return ResourceManager.GetString("Chart_SamplesPrefix", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static string CompanyLogo {
            get {
                return ResourceManager.GetString("CompanyLogo", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string Computer {
            get {
                return ResourceManager.GetString("Computer", resourceCulture);
            }
        }
        
        public static string ComputerName {
            get {
                return ResourceManager.GetString("ComputerName", resourceCulture);
            }
        }
        
        public static string CondAlgorithm {
            get {
                return ResourceManager.GetString("CondAlgorithm", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_HCl {
            get {
                return ResourceManager.GetString("CondAlgorithm_HCl", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_KCl {
            get {
                return ResourceManager.GetString("CondAlgorithm_KCl", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_Linear {
            get {
                return ResourceManager.GetString("CondAlgorithm_Linear", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_NaCl {
            get {
                return ResourceManager.GetString("CondAlgorithm_NaCl", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_UltraPureWater {
            get {
                return ResourceManager.GetString("CondAlgorithm_UltraPureWater", resourceCulture);
            }
        }
        
        public static string CondAlgorithm_Unknown {
            get {
                return ResourceManager.GetString("CondAlgorithm_Unknown", resourceCulture);
            }
        }
        
        public static string Conductivity {
            get {
                return ResourceManager.GetString("Conductivity", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string CrcRestore_ContactLordetroForPassword {
            get {
                return ResourceManager.GetString("CrcRestore_ContactLordetroForPassword", resourceCulture);
            }
        }
        
        public static string CrcRestore_IntegrityFailure {
            get {
                return ResourceManager.GetString("CrcRestore_IntegrityFailure", resourceCulture);
            }
        }
        
        public static string Csv {
            get {
                return ResourceManager.GetString("Csv", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomReason {
            get {
                return ResourceManager.GetString("CustomReason", resourceCulture);
            }
        }
        
        public static string DSE_SWVersion {
            get {
                return ResourceManager.GetString("DSE_SWVersion", resourceCulture);
            }
        }
        
        public static string DataGuard {
            get {
                return ResourceManager.GetString("DataGuard", resourceCulture);
            }
        }
        
        public static string DataHistory_Timestamp {
            get {
                return ResourceManager.GetString("DataHistory_Timestamp", resourceCulture);
            }
        }
        
        public static string Data_ApproveAuditTrail {
            get {
                return ResourceManager.GetString("Data_ApproveAuditTrail", resourceCulture);
            }
        }
        
        public static string Data_ApproveProtocolResult {
            get {
                return ResourceManager.GetString("Data_ApproveProtocolResult", resourceCulture);
            }
        }
        
        public static string Data_ApproveSampleResults {
            get {
                return ResourceManager.GetString("Data_ApproveSampleResults", resourceCulture);
            }
        }
        
        public static string Data_Calibrations {
            get {
                return ResourceManager.GetString("Data_Calibrations", resourceCulture);
            }
        }
        
        public static string Data_Count {
            get {
                return ResourceManager.GetString("Data_Count", resourceCulture);
            }
        }
        
        public static string Data_ProtocolResults {
            get {
                return ResourceManager.GetString("Data_ProtocolResults", resourceCulture);
            }
        }
        
        public static string Data_RefreshAll {
            get {
                return ResourceManager.GetString("Data_RefreshAll", resourceCulture);
            }
        }
        
        public static string Data_Reports {
            get {
                return ResourceManager.GetString("Data_Reports", resourceCulture);
            }
        }
        
        public static string Data_ReviewAuditTrail {
            get {
                return ResourceManager.GetString("Data_ReviewAuditTrail", resourceCulture);
            }
        }
        
        public static string Data_ReviewProtocolResult {
            get {
                return ResourceManager.GetString("Data_ReviewProtocolResult", resourceCulture);
            }
        }
        
        public static string Data_ReviewSampleResults {
            get {
                return ResourceManager.GetString("Data_ReviewSampleResults", resourceCulture);
            }
        }
        
        public static string Data_Reviewed {
            get {
                return ResourceManager.GetString("Data_Reviewed", resourceCulture);
            }
        }
        
        public static string Data_SampleResults {
            get {
                return ResourceManager.GetString("Data_SampleResults", resourceCulture);
            }
        }
        
        public static string Data_Samples {
            get {
                return ResourceManager.GetString("Data_Samples", resourceCulture);
            }
        }
        
        public static string Data_UserProtocols {
            get {
                return ResourceManager.GetString("Data_UserProtocols", resourceCulture);
            }
        }
        
        public static string Data_Validations {
            get {
                return ResourceManager.GetString("Data_Validations", resourceCulture);
            }
        }
        
        public static string Data_Verifications {
            get {
                return ResourceManager.GetString("Data_Verifications", resourceCulture);
            }
        }
        
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DateFormatType_DayAbrvTextMonthYear {
            get {
                return ResourceManager.GetString("DateFormatType_DayAbrvTextMonthYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_DayFullTextMonthYear {
            get {
                return ResourceManager.GetString("DateFormatType_DayFullTextMonthYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_LongDayMonthYear {
            get {
                return ResourceManager.GetString("DateFormatType_LongDayMonthYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_LongMonthDayYear {
            get {
                return ResourceManager.GetString("DateFormatType_LongMonthDayYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_LongYearMonthDay {
            get {
                return ResourceManager.GetString("DateFormatType_LongYearMonthDay", resourceCulture);
            }
        }
        
        public static string DateFormatType_StdDayMonthYear {
            get {
                return ResourceManager.GetString("DateFormatType_StdDayMonthYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_StdMonthDayYear {
            get {
                return ResourceManager.GetString("DateFormatType_StdMonthDayYear", resourceCulture);
            }
        }
        
        public static string DateFormatType_StdYearMonthDay {
            get {
                return ResourceManager.GetString("DateFormatType_StdYearMonthDay", resourceCulture);
            }
        }
        
        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        public static string DecimalSeparator {
            get {
                return ResourceManager.GetString("DecimalSeparator", resourceCulture);
            }
        }
        
        public static string DecimalSeparatorType_Comma {
            get {
                return ResourceManager.GetString("DecimalSeparatorType_Comma", resourceCulture);
            }
        }
        
        public static string DecimalSeparatorType_Default {
            get {
                return ResourceManager.GetString("DecimalSeparatorType_Default", resourceCulture);
            }
        }
        
        public static string DecimalSeparatorType_Period {
            get {
                return ResourceManager.GetString("DecimalSeparatorType_Period", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AcknowledgeErrors {
            get {
                return ResourceManager.GetString("DsAuditEvent_AcknowledgeErrors", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ActivateDataGuard {
            get {
                return ResourceManager.GetString("DsAuditEvent_ActivateDataGuard", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ActivationCanceled {
            get {
                return ResourceManager.GetString("DsAuditEvent_ActivationCanceled", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ActivationChanged {
            get {
                return ResourceManager.GetString("DsAuditEvent_ActivationChanged", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddAnalyzer {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddAnalyzer", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddLocation {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddLocation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddRegion {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddRegion", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddRole {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddRole", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddSite {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddSite", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AddUser {
            get {
                return ResourceManager.GetString("DsAuditEvent_AddUser", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ApplicationClosed {
            get {
                return ResourceManager.GetString("DsAuditEvent_ApplicationClosed", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ApplicationInstall {
            get {
                return ResourceManager.GetString("DsAuditEvent_ApplicationInstall", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ApplicationStarted {
            get {
                return ResourceManager.GetString("DsAuditEvent_ApplicationStarted", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoCompleteWorkflowAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoCompleteWorkflowAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoCompleteWorkflowProtocol {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoCompleteWorkflowProtocol", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoCompleteWorkflowSampleReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoCompleteWorkflowSampleReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoImportDeviceMismatch {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoImportDeviceMismatch", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoImportDeviceNotFound {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoImportDeviceNotFound", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_AutoLoginSuccess {
            get {
                return ResourceManager.GetString("DsAuditEvent_AutoLoginSuccess", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CantDowngradeActivation {
            get {
                return ResourceManager.GetString("DsAuditEvent_CantDowngradeActivation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ChangeApplicationPassword {
            get {
                return ResourceManager.GetString("DsAuditEvent_ChangeApplicationPassword", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ChangeUserPassword {
            get {
                return ResourceManager.GetString("DsAuditEvent_ChangeUserPassword", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CompleteWorkflowAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_CompleteWorkflowAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CompleteWorkflowProtocol {
            get {
                return ResourceManager.GetString("DsAuditEvent_CompleteWorkflowProtocol", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CompleteWorkflowSampleReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_CompleteWorkflowSampleReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CorrectedAnalyzerType {
            get {
                return ResourceManager.GetString("DsAuditEvent_CorrectedAnalyzerType", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CreateAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_CreateAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_CreateSamplesReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_CreateSamplesReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseArchive {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseArchive", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseArchiveBackup {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseArchiveBackup", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseArchiveCanceled {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseArchiveCanceled", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseAutoArchive {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseAutoArchive", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseAutoBackup {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseAutoBackup", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseBackup {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseBackup", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseBackupCanceled {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseBackupCanceled", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseFullRestore {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseFullRestore", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseRestoreBackup {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseRestoreBackup", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DatabaseRestoreCanceled {
            get {
                return ResourceManager.GetString("DsAuditEvent_DatabaseRestoreCanceled", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteAnalyzer {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteAnalyzer", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteLocation {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteLocation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteRegion {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteRegion", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteRole {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteRole", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteSamplesReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteSamplesReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_DeleteSite {
            get {
                return ResourceManager.GetString("DsAuditEvent_DeleteSite", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditAnalyzer {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditAnalyzer", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditArchiveSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditArchiveSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditAutoImportAnalyzers {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditAutoImportAnalyzers", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditAutoImportSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditAutoImportSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditBackupSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditBackupSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomApplicationDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomApplicationDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomExportDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomExportDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomExportFileNames {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomExportFileNames", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomExportLocations {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomExportLocations", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomExportTypes {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomExportTypes", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomGraphData {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomGraphData", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomImportSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomImportSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomLocaleSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomLocaleSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomPrintOptions {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomPrintOptions", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomReportDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomReportDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditCustomReportHeader {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditCustomReportHeader", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDataGuardSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDataGuardSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultApplicationDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultApplicationDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultExportDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultExportDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultExportFileNames {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultExportFileNames", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultExportLocations {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultExportLocations", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultExportTypes {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultExportTypes", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultGraphData {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultGraphData", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultImportSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultImportSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultLocaleSettings {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultLocaleSettings", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultPrintOptions {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultPrintOptions", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultReportDisplay {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultReportDisplay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditDefaultReportHeader {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditDefaultReportHeader", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditLocation {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditLocation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditRegion {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditRegion", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditRole {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditRole", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditSite {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditSite", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_EditUser {
            get {
                return ResourceManager.GetString("DsAuditEvent_EditUser", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportAnalyzerErrors {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportAnalyzerErrors", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportCalibrationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportCalibrationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportDataPro2AuditTrail {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportDataPro2AuditTrail", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportProtocolResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportProtocolResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportSampleResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportSampleResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportSamplesReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportSamplesReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportSelvaRaErrors {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportSelvaRaErrors", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportUserList {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportUserList", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportValidationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportValidationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ExportVerificationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_ExportVerificationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ImportFileNotExecuted {
            get {
                return ResourceManager.GetString("DsAuditEvent_ImportFileNotExecuted", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_ImportFiles {
            get {
                return ResourceManager.GetString("DsAuditEvent_ImportFiles", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_InvalidActivation {
            get {
                return ResourceManager.GetString("DsAuditEvent_InvalidActivation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoadArchiveFile {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoadArchiveFile", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginFailed {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginFailed", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginLockout {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginLockout", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginPasswordOfTheDay {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginPasswordOfTheDay", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginSuccess {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginSuccess", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginSuperUser {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginSuperUser", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_LoginWithExpiredPassword {
            get {
                return ResourceManager.GetString("DsAuditEvent_LoginWithExpiredPassword", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_MissingPermissions {
            get {
                return ResourceManager.GetString("DsAuditEvent_MissingPermissions", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_NewerActivation {
            get {
                return ResourceManager.GetString("DsAuditEvent_NewerActivation", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PreserveDatabaseConfigThroughRestore {
            get {
                return ResourceManager.GetString("DsAuditEvent_PreserveDatabaseConfigThroughRestore", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintAnalyzerErrors {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintAnalyzerErrors", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintCalibrationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintCalibrationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintProtocolResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintProtocolResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintSampleResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintSampleResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintSamplesReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintSamplesReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintSelvaRaErrors {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintSelvaRaErrors", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintTrendGraph {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintTrendGraph", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintUserList {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintUserList", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintValidationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintValidationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_PrintVerificationResults {
            get {
                return ResourceManager.GetString("DsAuditEvent_PrintVerificationResults", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_SaveTrendGraph {
            get {
                return ResourceManager.GetString("DsAuditEvent_SaveTrendGraph", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_SignAuditReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_SignAuditReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_SignProtocol {
            get {
                return ResourceManager.GetString("DsAuditEvent_SignProtocol", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_SignSamplesReport {
            get {
                return ResourceManager.GetString("DsAuditEvent_SignSamplesReport", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_SkippedUnsynchronized {
            get {
                return ResourceManager.GetString("DsAuditEvent_SkippedUnsynchronized", resourceCulture);
            }
        }
        
        public static string DsAuditEvent_UnsupportedActivation {
            get {
                return ResourceManager.GetString("DsAuditEvent_UnsupportedActivation", resourceCulture);
            }
        }
        
        public static string EditRole_CreateUserRole {
            get {
                return ResourceManager.GetString("EditRole_CreateUserRole", resourceCulture);
            }
        }
        
        public static string EditRole_EditUserRole {
            get {
                return ResourceManager.GetString("EditRole_EditUserRole", resourceCulture);
            }
        }
        
        public static string EncryptedExcel {
            get {
                return ResourceManager.GetString("EncryptedExcel", resourceCulture);
            }
        }
        
        public static string EncryptedPdf {
            get {
                return ResourceManager.GetString("EncryptedPdf", resourceCulture);
            }
        }
        
        public static string Encryption_Full {
            get {
                return ResourceManager.GetString("Encryption_Full", resourceCulture);
            }
        }
        
        public static string Encryption_ReadOnly {
            get {
                return ResourceManager.GetString("Encryption_ReadOnly", resourceCulture);
            }
        }
        
        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        public static string ErrorCode {
            get {
                return ResourceManager.GetString("ErrorCode", resourceCulture);
            }
        }
        
        public static string ErrorDescription {
            get {
                return ResourceManager.GetString("ErrorDescription", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string Error_AlreadySigned {
            get {
                return ResourceManager.GetString("Error_AlreadySigned", resourceCulture);
            }
        }
        
        public static string Error_AnalyzerNotFound {
            get {
                return ResourceManager.GetString("Error_AnalyzerNotFound", resourceCulture);
            }
        }
        
        public static string Error_ApplicationPasswordMismatch {
            get {
                return ResourceManager.GetString("Error_ApplicationPasswordMismatch", resourceCulture);
            }
        }
        
        public static string Error_ArchiveIntegrityFailure {
            get {
                return ResourceManager.GetString("Error_ArchiveIntegrityFailure", resourceCulture);
            }
        }
        
        public static string Error_AuthenticationUnavailable {
            get {
                return ResourceManager.GetString("Error_AuthenticationUnavailable", resourceCulture);
            }
        }
        
        public static string Error_CreatingSamplesChartData {
            get {
                return ResourceManager.GetString("Error_CreatingSamplesChartData", resourceCulture);
            }
        }
        
        public static string Error_DatabaseAccessFailed {
            get {
                return ResourceManager.GetString("Error_DatabaseAccessFailed", resourceCulture);
            }
        }
        
        public static string Error_DeleteItemError {
            get {
                return ResourceManager.GetString("Error_DeleteItemError", resourceCulture);
            }
        }
        
        public static string Error_DeleteRecordFailed {
            get {
                return ResourceManager.GetString("Error_DeleteRecordFailed", resourceCulture);
            }
        }
        
        public static string Error_DuplicateAnalyzersFound {
            get {
                return ResourceManager.GetString("Error_DuplicateAnalyzersFound", resourceCulture);
            }
        }
        
        public static string Error_DuplicateLocationsFound {
            get {
                return ResourceManager.GetString("Error_DuplicateLocationsFound", resourceCulture);
            }
        }
        
        public static string Error_DuplicateRegionsFound {
            get {
                return ResourceManager.GetString("Error_DuplicateRegionsFound", resourceCulture);
            }
        }
        
        public static string Error_DuplicateSitesFound {
            get {
                return ResourceManager.GetString("Error_DuplicateSitesFound", resourceCulture);
            }
        }
        
        public static string Error_FailedToConnectToDatabase {
            get {
                return ResourceManager.GetString("Error_FailedToConnectToDatabase", resourceCulture);
            }
        }
        
        public static string Error_FailedToDeleteAuditReport {
            get {
                return ResourceManager.GetString("Error_FailedToDeleteAuditReport", resourceCulture);
            }
        }
        
        public static string Error_FailedToDeleteSamplesReport {
            get {
                return ResourceManager.GetString("Error_FailedToDeleteSamplesReport", resourceCulture);
            }
        }
        
        public static string Error_FailedToSaveAuditTrailReportSignature {
            get {
                return ResourceManager.GetString("Error_FailedToSaveAuditTrailReportSignature", resourceCulture);
            }
        }
        
        public static string Error_FailedToSaveProtocolSignature {
            get {
                return ResourceManager.GetString("Error_FailedToSaveProtocolSignature", resourceCulture);
            }
        }
        
        public static string Error_FailedToSaveSampleResultReportSignature {
            get {
                return ResourceManager.GetString("Error_FailedToSaveSampleResultReportSignature", resourceCulture);
            }
        }
        
        public static string Error_FailedtoCreateAuditReport {
            get {
                return ResourceManager.GetString("Error_FailedtoCreateAuditReport", resourceCulture);
            }
        }
        
        public static string Error_FailedtoCreateSamplesReport {
            get {
                return ResourceManager.GetString("Error_FailedtoCreateSamplesReport", resourceCulture);
            }
        }
        
        public static string Error_FetchFailed {
            get {
                return ResourceManager.GetString("Error_FetchFailed", resourceCulture);
            }
        }
        
        public static string Error_InvalidIPAddress {
            get {
                return ResourceManager.GetString("Error_InvalidIPAddress", resourceCulture);
            }
        }
        
        public static string Error_InvalidPassword {
            get {
                return ResourceManager.GetString("Error_InvalidPassword", resourceCulture);
            }
        }
        
        public static string Error_LoadingChartData {
            get {
                return ResourceManager.GetString("Error_LoadingChartData", resourceCulture);
            }
        }
        
        public static string Error_MaxAnalyzersReached {
            get {
                return ResourceManager.GetString("Error_MaxAnalyzersReached", resourceCulture);
            }
        }
        
        public static string Error_MaxResultsExceeded {
            get {
                return ResourceManager.GetString("Error_MaxResultsExceeded", resourceCulture);
            }
        }
        
        public static string Error_NumberOfAnalyzersExceeded {
            get {
                return ResourceManager.GetString("Error_NumberOfAnalyzersExceeded", resourceCulture);
            }
        }
        
        public static string Error_PdfExportsDisabled {
            get {
                return ResourceManager.GetString("Error_PdfExportsDisabled", resourceCulture);
            }
        }
        
        public static string Error_SavingUserRole {
            get {
                return ResourceManager.GetString("Error_SavingUserRole", resourceCulture);
            }
        }
        
        public static string Error_SettingsContainErrors {
            get {
                return ResourceManager.GetString("Error_SettingsContainErrors", resourceCulture);
            }
        }
        
        public static string Error_UnableToSaveChanges {
            get {
                return ResourceManager.GetString("Error_UnableToSaveChanges", resourceCulture);
            }
        }
        
        public static string Error_UnexpectedSaveError {
            get {
                return ResourceManager.GetString("Error_UnexpectedSaveError", resourceCulture);
            }
        }
        
        public static string Error_UserNotFound {
            get {
                return ResourceManager.GetString("Error_UserNotFound", resourceCulture);
            }
        }
        
        public static string Errors {
            get {
                return ResourceManager.GetString("Errors", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string EventId {
            get {
                return ResourceManager.GetString("EventId", resourceCulture);
            }
        }
        
        public static string Excel {
            get {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }
        
        public static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Export_AcidRate {
            get {
                return ResourceManager.GetString("Export_AcidRate", resourceCulture);
            }
        }
        
        public static string Export_AppAuditTrail {
            get {
                return ResourceManager.GetString("Export_AppAuditTrail", resourceCulture);
            }
        }
        
        public static string Export_AppErrors {
            get {
                return ResourceManager.GetString("Export_AppErrors", resourceCulture);
            }
        }
        
        public static string Export_AuditTrailReport {
            get {
                return ResourceManager.GetString("Export_AuditTrailReport", resourceCulture);
            }
        }
        
        public static string Export_AuditTrailReportTitle {
            get {
                return ResourceManager.GetString("Export_AuditTrailReportTitle", resourceCulture);
            }
        }
        
        public static string Export_CalibrationResults {
            get {
                return ResourceManager.GetString("Export_CalibrationResults", resourceCulture);
            }
        }
        
        public static string Export_CondReference {
            get {
                return ResourceManager.GetString("Export_CondReference", resourceCulture);
            }
        }
        
        public static string Export_ContactAdminToSetupPaths {
            get {
                return ResourceManager.GetString("Export_ContactAdminToSetupPaths", resourceCulture);
            }
        }
        
        public static string Export_DeviceAuditTrail {
            get {
                return ResourceManager.GetString("Export_DeviceAuditTrail", resourceCulture);
            }
        }
        
        public static string Export_DeviceErrorHistory {
            get {
                return ResourceManager.GetString("Export_DeviceErrorHistory", resourceCulture);
            }
        }
        
        public static string Export_ElectronicSignature {
            get {
                return ResourceManager.GetString("Export_ElectronicSignature", resourceCulture);
            }
        }
        
        public static string Export_ExportAppAuditTrail {
            get {
                return ResourceManager.GetString("Export_ExportAppAuditTrail", resourceCulture);
            }
        }
        
        public static string Export_ExportAppErrors {
            get {
                return ResourceManager.GetString("Export_ExportAppErrors", resourceCulture);
            }
        }
        
        public static string Export_ExportAuditTrailReport {
            get {
                return ResourceManager.GetString("Export_ExportAuditTrailReport", resourceCulture);
            }
        }
        
        public static string Export_ExportComplete {
            get {
                return ResourceManager.GetString("Export_ExportComplete", resourceCulture);
            }
        }
        
        public static string Export_ExportDeviceAuditTrail {
            get {
                return ResourceManager.GetString("Export_ExportDeviceAuditTrail", resourceCulture);
            }
        }
        
        public static string Export_ExportFailed {
            get {
                return ResourceManager.GetString("Export_ExportFailed", resourceCulture);
            }
        }
        
        public static string Export_ExportProtocolResults {
            get {
                return ResourceManager.GetString("Export_ExportProtocolResults", resourceCulture);
            }
        }
        
        public static string Export_ExportSampleHistory {
            get {
                return ResourceManager.GetString("Export_ExportSampleHistory", resourceCulture);
            }
        }
        
        public static string Export_ExportSampleResultReport {
            get {
                return ResourceManager.GetString("Export_ExportSampleResultReport", resourceCulture);
            }
        }
        
        public static string Export_ExportedBy {
            get {
                return ResourceManager.GetString("Export_ExportedBy", resourceCulture);
            }
        }
        
        public static string Export_FlushTime {
            get {
                return ResourceManager.GetString("Export_FlushTime", resourceCulture);
            }
        }
        
        public static string Export_Ic {
            get {
                return ResourceManager.GetString("Export_Ic", resourceCulture);
            }
        }
        
        public static string Export_IcAvg {
            get {
                return ResourceManager.GetString("Export_IcAvg", resourceCulture);
            }
        }
        
        public static string Export_IcRsd {
            get {
                return ResourceManager.GetString("Export_IcRsd", resourceCulture);
            }
        }
        
        public static string Export_IcStdDev {
            get {
                return ResourceManager.GetString("Export_IcStdDev", resourceCulture);
            }
        }
        
        public static string Export_LinearCoefficient {
            get {
                return ResourceManager.GetString("Export_LinearCoefficient", resourceCulture);
            }
        }
        
        public static string Export_NoComment {
            get {
                return ResourceManager.GetString("Export_NoComment", resourceCulture);
            }
        }
        
        public static string Export_OxidRate {
            get {
                return ResourceManager.GetString("Export_OxidRate", resourceCulture);
            }
        }
        
        public static string Export_PDF_Cancelled {
            get {
                return ResourceManager.GetString("Export_PDF_Cancelled", resourceCulture);
            }
        }
        
        public static string Export_ProtocolResults {
            get {
                return ResourceManager.GetString("Export_ProtocolResults", resourceCulture);
            }
        }
        
        public static string Export_Res {
            get {
                return ResourceManager.GetString("Export_Res", resourceCulture);
            }
        }
        
        public static string Export_SampleResultReport {
            get {
                return ResourceManager.GetString("Export_SampleResultReport", resourceCulture);
            }
        }
        
        public static string Export_SampleResults {
            get {
                return ResourceManager.GetString("Export_SampleResults", resourceCulture);
            }
        }
        
        public static string Export_SavingFiles {
            get {
                return ResourceManager.GetString("Export_SavingFiles", resourceCulture);
            }
        }
        
        public static string Export_Tc {
            get {
                return ResourceManager.GetString("Export_Tc", resourceCulture);
            }
        }
        
        public static string Export_TcAvg {
            get {
                return ResourceManager.GetString("Export_TcAvg", resourceCulture);
            }
        }
        
        public static string Export_TcRsd {
            get {
                return ResourceManager.GetString("Export_TcRsd", resourceCulture);
            }
        }
        
        public static string Export_TcStdDev {
            get {
                return ResourceManager.GetString("Export_TcStdDev", resourceCulture);
            }
        }
        
        public static string Export_Temp {
            get {
                return ResourceManager.GetString("Export_Temp", resourceCulture);
            }
        }
        
        public static string Export_TempAvg {
            get {
                return ResourceManager.GetString("Export_TempAvg", resourceCulture);
            }
        }
        
        public static string Export_TempRsd {
            get {
                return ResourceManager.GetString("Export_TempRsd", resourceCulture);
            }
        }
        
        public static string Export_TempStdDev {
            get {
                return ResourceManager.GetString("Export_TempStdDev", resourceCulture);
            }
        }
        
        public static string Export_Toc {
            get {
                return ResourceManager.GetString("Export_Toc", resourceCulture);
            }
        }
        
        public static string Export_TocAvg {
            get {
                return ResourceManager.GetString("Export_TocAvg", resourceCulture);
            }
        }
        
        public static string Export_TocRsd {
            get {
                return ResourceManager.GetString("Export_TocRsd", resourceCulture);
            }
        }
        
        public static string Export_TocStdDev {
            get {
                return ResourceManager.GetString("Export_TocStdDev", resourceCulture);
            }
        }
        
        public static string Export_UserIsFse {
            get {
                return ResourceManager.GetString("Export_UserIsFse", resourceCulture);
            }
        }
        
        public static string Export_ValidationResults {
            get {
                return ResourceManager.GetString("Export_ValidationResults", resourceCulture);
            }
        }
        
        public static string Export_VerificationResults {
            get {
                return ResourceManager.GetString("Export_VerificationResults", resourceCulture);
            }
        }
        
        public static string Export_WorkbookName {
            get {
                return ResourceManager.GetString("Export_WorkbookName", resourceCulture);
            }
        }
        
        public static string Export_rCond {
            get {
                return ResourceManager.GetString("Export_rCond", resourceCulture);
            }
        }
        
        public static string Export_rCondAvg {
            get {
                return ResourceManager.GetString("Export_rCondAvg", resourceCulture);
            }
        }
        
        public static string Export_rCondRsd {
            get {
                return ResourceManager.GetString("Export_rCondRsd", resourceCulture);
            }
        }
        
        public static string Export_rCondStdDev {
            get {
                return ResourceManager.GetString("Export_rCondStdDev", resourceCulture);
            }
        }
        
        public static string Export_tCond {
            get {
                return ResourceManager.GetString("Export_tCond", resourceCulture);
            }
        }
        
        public static string Export_tCondAvg {
            get {
                return ResourceManager.GetString("Export_tCondAvg", resourceCulture);
            }
        }
        
        public static string Export_tCondRsd {
            get {
                return ResourceManager.GetString("Export_tCondRsd", resourceCulture);
            }
        }
        
        public static string Export_tCondStdDev {
            get {
                return ResourceManager.GetString("Export_tCondStdDev", resourceCulture);
            }
        }
        
        public static string Export_tRes {
            get {
                return ResourceManager.GetString("Export_tRes", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileFilter_ActivationKeys {
            get {
                return ResourceManager.GetString("FileFilter_ActivationKeys", resourceCulture);
            }
        }
        
        public static string FileFilter_All {
            get {
                return ResourceManager.GetString("FileFilter_All", resourceCulture);
            }
        }
        
        public static string FileFilter_Archive {
            get {
                return ResourceManager.GetString("FileFilter_Archive", resourceCulture);
            }
        }
        
        public static string FileFilter_Backup {
            get {
                return ResourceManager.GetString("FileFilter_Backup", resourceCulture);
            }
        }
        
        public static string FileFilter_Import {
            get {
                return ResourceManager.GetString("FileFilter_Import", resourceCulture);
            }
        }
        
        public static string Filter_Between {
            get {
                return ResourceManager.GetString("Filter_Between", resourceCulture);
            }
        }
        
        public static string Filter_Contains {
            get {
                return ResourceManager.GetString("Filter_Contains", resourceCulture);
            }
        }
        
        public static string Filter_DoesNotContain {
            get {
                return ResourceManager.GetString("Filter_DoesNotContain", resourceCulture);
            }
        }
        
        public static string Filter_EndsWith {
            get {
                return ResourceManager.GetString("Filter_EndsWith", resourceCulture);
            }
        }
        
        public static string Filter_Geography {
            get {
                return ResourceManager.GetString("Filter_Geography", resourceCulture);
            }
        }
        
        public static string Filter_Is {
            get {
                return ResourceManager.GetString("Filter_Is", resourceCulture);
            }
        }
        
        public static string Filter_IsNot {
            get {
                return ResourceManager.GetString("Filter_IsNot", resourceCulture);
            }
        }
        
        public static string Filter_NotBetween {
            get {
                return ResourceManager.GetString("Filter_NotBetween", resourceCulture);
            }
        }
        
        public static string Filter_StartsWith {
            get {
                return ResourceManager.GetString("Filter_StartsWith", resourceCulture);
            }
        }
        
        public static string Filters {
            get {
                return ResourceManager.GetString("Filters", resourceCulture);
            }
        }
        
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string FlushTime {
            get {
                return ResourceManager.GetString("FlushTime", resourceCulture);
            }
        }
        
        public static string Footer_CopyrightAllRightsReserved {
            get {
                return ResourceManager.GetString("Footer_CopyrightAllRightsReserved", resourceCulture);
            }
        }
        
        public static string Footer_PrintedBy {
            get {
                return ResourceManager.GetString("Footer_PrintedBy", resourceCulture);
            }
        }
        
        public static string Footer_PrintedOn {
            get {
                return ResourceManager.GetString("Footer_PrintedOn", resourceCulture);
            }
        }
        
        public static string FromXtoY {
            get {
                return ResourceManager.GetString("FromXtoY", resourceCulture);
            }
        }
        
        public static string Geographic_None {
            get {
                return ResourceManager.GetString("Geographic_None", resourceCulture);
            }
        }
        
        public static string Global {
            get {
                return ResourceManager.GetString("Global", resourceCulture);
            }
        }
        
        public static string GraphOptions {
            get {
                return ResourceManager.GetString("GraphOptions", resourceCulture);
            }
        }
        
        public static string GraphOptions_AnalyzerComparison {
            get {
                return ResourceManager.GetString("GraphOptions_AnalyzerComparison", resourceCulture);
            }
        }
        
        public static string GraphOptions_TrendData {
            get {
                return ResourceManager.GetString("GraphOptions_TrendData", resourceCulture);
            }
        }
        
        public static string Graph_CondResults {
            get {
                return ResourceManager.GetString("Graph_CondResults", resourceCulture);
            }
        }
        
        public static string Graph_TempAxisLabel {
            get {
                return ResourceManager.GetString("Graph_TempAxisLabel", resourceCulture);
            }
        }
        
        public static string Graph_TocAndCondResults {
            get {
                return ResourceManager.GetString("Graph_TocAndCondResults", resourceCulture);
            }
        }
        
        public static string Graph_TocResults {
            get {
                return ResourceManager.GetString("Graph_TocResults", resourceCulture);
            }
        }
        
        public static string Guard_AuditTrail {
            get {
                return ResourceManager.GetString("Guard_AuditTrail", resourceCulture);
            }
        }
        
        public static string Guard_SecuritySettings {
            get {
                return ResourceManager.GetString("Guard_SecuritySettings", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HighlightTheSignature {
            get {
                return ResourceManager.GetString("HighlightTheSignature", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string History_RepeatMofN {
            get {
                return ResourceManager.GetString("History_RepeatMofN", resourceCulture);
            }
        }
        
        public static string IC {
            get {
                return ResourceManager.GetString("IC", resourceCulture);
            }
        }
        
        public static string ICR {
            get {
                return ResourceManager.GetString("ICR", resourceCulture);
            }
        }
        
        public static string ImportResult_DpInvalidSchema {
            get {
                return ResourceManager.GetString("ImportResult_DpInvalidSchema", resourceCulture);
            }
        }
        
        public static string ImportResult_DpRestoreFailed {
            get {
                return ResourceManager.GetString("ImportResult_DpRestoreFailed", resourceCulture);
            }
        }
        
        public static string ImportResult_DuplicateFile {
            get {
                return ResourceManager.GetString("ImportResult_DuplicateFile", resourceCulture);
            }
        }
        
        public static string ImportResult_EmptyFile {
            get {
                return ResourceManager.GetString("ImportResult_EmptyFile", resourceCulture);
            }
        }
        
        public static string ImportResult_FailedToRetrieveData {
            get {
                return ResourceManager.GetString("ImportResult_FailedToRetrieveData", resourceCulture);
            }
        }
        
        public static string ImportResult_MissingRelatedProtocol {
            get {
                return ResourceManager.GetString("ImportResult_MissingRelatedProtocol", resourceCulture);
            }
        }
        
        public static string ImportResult_NoNewRecords {
            get {
                return ResourceManager.GetString("ImportResult_NoNewRecords", resourceCulture);
            }
        }
        
        public static string ImportResult_PartialImport {
            get {
                return ResourceManager.GetString("ImportResult_PartialImport", resourceCulture);
            }
        }
        
        public static string ImportResult_SupportFile {
            get {
                return ResourceManager.GetString("ImportResult_SupportFile", resourceCulture);
            }
        }
        
        public static string ImportSourceType_CheckPoint_Calibration_History {
            get {
                return ResourceManager.GetString("ImportSourceType_CheckPoint_Calibration_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_CheckPoint_Data_History {
            get {
                return ResourceManager.GetString("ImportSourceType_CheckPoint_Data_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_CheckPoint_Error_History {
            get {
                return ResourceManager.GetString("ImportSourceType_CheckPoint_Error_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_DP2_Archive {
            get {
                return ResourceManager.GetString("ImportSourceType_DP2_Archive", resourceCulture);
            }
        }
        
        public static string ImportSourceType_DP2_DB {
            get {
                return ResourceManager.GetString("ImportSourceType_DP2_DB", resourceCulture);
            }
        }
        
        public static string ImportSourceType_DP_900 {
            get {
                return ResourceManager.GetString("ImportSourceType_DP_900", resourceCulture);
            }
        }
        
        public static string ImportSourceType_FHRL_Calibration_History {
            get {
                return ResourceManager.GetString("ImportSourceType_FHRL_Calibration_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_FHRL_Data_History {
            get {
                return ResourceManager.GetString("ImportSourceType_FHRL_Data_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M500_Single_File {
            get {
                return ResourceManager.GetString("ImportSourceType_M500_Single_File", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M500_Zip {
            get {
                return ResourceManager.GetString("ImportSourceType_M500_Zip", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M900_Audit_Trail {
            get {
                return ResourceManager.GetString("ImportSourceType_M900_Audit_Trail", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M900_Calibration_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M900_Calibration_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M900_Data_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M900_Data_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Archive {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Archive", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Audit_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Audit_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Calibration_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Calibration_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_DB {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_DB", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Data_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Data_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Error_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Error_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Validation_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Validation_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_M9_Verification_History {
            get {
                return ResourceManager.GetString("ImportSourceType_M9_Verification_History", resourceCulture);
            }
        }
        
        public static string ImportSourceType_SelvaRa_Archive {
            get {
                return ResourceManager.GetString("ImportSourceType_SelvaRa_Archive", resourceCulture);
            }
        }
        
        public static string ImportSourceType_SelvaRa_DB {
            get {
                return ResourceManager.GetString("ImportSourceType_SelvaRa_DB", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerAuditTrails {
            get {
                return ResourceManager.GetString("Import_AnalyzerAuditTrails", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerCalibrations {
            get {
                return ResourceManager.GetString("Import_AnalyzerCalibrations", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerDataHistory {
            get {
                return ResourceManager.GetString("Import_AnalyzerDataHistory", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerErrorHistory {
            get {
                return ResourceManager.GetString("Import_AnalyzerErrorHistory", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerMethodData {
            get {
                return ResourceManager.GetString("Import_AnalyzerMethodData", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerSignatures {
            get {
                return ResourceManager.GetString("Import_AnalyzerSignatures", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerValidations {
            get {
                return ResourceManager.GetString("Import_AnalyzerValidations", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerVerifications {
            get {
                return ResourceManager.GetString("Import_AnalyzerVerifications", resourceCulture);
            }
        }
        
        public static string Import_AnalyzerVialSets {
            get {
                return ResourceManager.GetString("Import_AnalyzerVialSets", resourceCulture);
            }
        }
        
        public static string Import_AuditTrail {
            get {
                return ResourceManager.GetString("Import_AuditTrail", resourceCulture);
            }
        }
        
        public static string Import_Auto {
            get {
                return ResourceManager.GetString("Import_Auto", resourceCulture);
            }
        }
        
        public static string Import_Calibrations {
            get {
                return ResourceManager.GetString("Import_Calibrations", resourceCulture);
            }
        }
        
        public static string Import_CanceledByUser {
            get {
                return ResourceManager.GetString("Import_CanceledByUser", resourceCulture);
            }
        }
        
        public static string Import_DataImport {
            get {
                return ResourceManager.GetString("Import_DataImport", resourceCulture);
            }
        }
        
        public static string Import_DataTypes {
            get {
                return ResourceManager.GetString("Import_DataTypes", resourceCulture);
            }
        }
        
        public static string Import_ErrorAnalyzerLicenses {
            get {
                return ResourceManager.GetString("Import_ErrorAnalyzerLicenses", resourceCulture);
            }
        }
        
        public static string Import_ErrorBadRecords {
            get {
                return ResourceManager.GetString("Import_ErrorBadRecords", resourceCulture);
            }
        }
        
        public static string Import_ErrorExtracting {
            get {
                return ResourceManager.GetString("Import_ErrorExtracting", resourceCulture);
            }
        }
        
        public static string Import_ErrorFileVersion {
            get {
                return ResourceManager.GetString("Import_ErrorFileVersion", resourceCulture);
            }
        }
        
        public static string Import_ErrorLoading {
            get {
                return ResourceManager.GetString("Import_ErrorLoading", resourceCulture);
            }
        }
        
        public static string Import_ErrorOnlyBadRecords {
            get {
                return ResourceManager.GetString("Import_ErrorOnlyBadRecords", resourceCulture);
            }
        }
        
        public static string Import_ErrorSaving {
            get {
                return ResourceManager.GetString("Import_ErrorSaving", resourceCulture);
            }
        }
        
        public static string Import_Errors {
            get {
                return ResourceManager.GetString("Import_Errors", resourceCulture);
            }
        }
        
        public static string Import_ImportResults {
            get {
                return ResourceManager.GetString("Import_ImportResults", resourceCulture);
            }
        }
        
        public static string Import_M9Series {
            get {
                return ResourceManager.GetString("Import_M9Series", resourceCulture);
            }
        }
        
        public static string Import_ReadingFile {
            get {
                return ResourceManager.GetString("Import_ReadingFile", resourceCulture);
            }
        }
        
        public static string Import_Results {
            get {
                return ResourceManager.GetString("Import_Results", resourceCulture);
            }
        }
        
        public static string Import_SavingData {
            get {
                return ResourceManager.GetString("Import_SavingData", resourceCulture);
            }
        }
        
        public static string Import_SelectFiles {
            get {
                return ResourceManager.GetString("Import_SelectFiles", resourceCulture);
            }
        }
        
        public static string Import_TimeZone {
            get {
                return ResourceManager.GetString("Import_TimeZone", resourceCulture);
            }
        }
        
        public static string Import_Validations {
            get {
                return ResourceManager.GetString("Import_Validations", resourceCulture);
            }
        }
        
        public static string Import_Verifications {
            get {
                return ResourceManager.GetString("Import_Verifications", resourceCulture);
            }
        }
        
        public static string InstanceId {
            get {
                return ResourceManager.GetString("InstanceId", resourceCulture);
            }
        }
        
        public static string InvalidImageFile {
            get {
                return ResourceManager.GetString("InvalidImageFile", resourceCulture);
            }
        }
        
        public static string IsBlankCorrected {
            get {
                return ResourceManager.GetString("IsBlankCorrected", resourceCulture);
            }
        }
        
        public static string Jpg {
            get {
                return ResourceManager.GetString("Jpg", resourceCulture);
            }
        }
        
        public static string LabelFormat {
            get {
                return ResourceManager.GetString("LabelFormat", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LastAccessDate {
            get {
                return ResourceManager.GetString("LastAccessDate", resourceCulture);
            }
        }
        
        public static string LastFailedLogin {
            get {
                return ResourceManager.GetString("LastFailedLogin", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        public static string Locations {
            get {
                return ResourceManager.GetString("Locations", resourceCulture);
            }
        }
        
        public static string LodCond_Above38 {
            get {
                return ResourceManager.GetString("LodCond_Above38", resourceCulture);
            }
        }
        
        public static string LodCond_Above38Units {
            get {
                return ResourceManager.GetString("LodCond_Above38Units", resourceCulture);
            }
        }
        
        public static string LodCond_Above60 {
            get {
                return ResourceManager.GetString("LodCond_Above60", resourceCulture);
            }
        }
        
        public static string LodCond_Above60Units {
            get {
                return ResourceManager.GetString("LodCond_Above60Units", resourceCulture);
            }
        }
        
        public static string LodToc_Below3Hundredths {
            get {
                return ResourceManager.GetString("LodToc_Below3Hundredths", resourceCulture);
            }
        }
        
        public static string LodToc_Below3HundredthsPpb {
            get {
                return ResourceManager.GetString("LodToc_Below3HundredthsPpb", resourceCulture);
            }
        }
        
        public static string LodToc_Below4 {
            get {
                return ResourceManager.GetString("LodToc_Below4", resourceCulture);
            }
        }
        
        public static string LodToc_Below4Ppb {
            get {
                return ResourceManager.GetString("LodToc_Below4Ppb", resourceCulture);
            }
        }
        
        public static string Lod_TocBelow3Hundredths {
            get {
                return ResourceManager.GetString("Lod_TocBelow3Hundredths", resourceCulture);
            }
        }
        
        public static string Lod_TocBelow4 {
            get {
                return ResourceManager.GetString("Lod_TocBelow4", resourceCulture);
            }
        }
        
        public static string Logic_BetweenValue1AndValue2 {
            get {
                return ResourceManager.GetString("Logic_BetweenValue1AndValue2", resourceCulture);
            }
        }
        
        public static string Logic_ComparedToValue {
            get {
                return ResourceManager.GetString("Logic_ComparedToValue", resourceCulture);
            }
        }
        
        public static string Logic_SpecifiedValue {
            get {
                return ResourceManager.GetString("Logic_SpecifiedValue", resourceCulture);
            }
        }
        
        public static string LotNumber {
            get {
                return ResourceManager.GetString("LotNumber", resourceCulture);
            }
        }
        
        public static string Maint_ArchiveCanceled {
            get {
                return ResourceManager.GetString("Maint_ArchiveCanceled", resourceCulture);
            }
        }
        
        public static string Maint_ArchiveFailedCheckLog {
            get {
                return ResourceManager.GetString("Maint_ArchiveFailedCheckLog", resourceCulture);
            }
        }
        
        public static string Maint_ArchiveSuccess {
            get {
                return ResourceManager.GetString("Maint_ArchiveSuccess", resourceCulture);
            }
        }
        
        public static string Maint_BackupCanceled {
            get {
                return ResourceManager.GetString("Maint_BackupCanceled", resourceCulture);
            }
        }
        
        public static string Maint_BackupFailedCheckLog {
            get {
                return ResourceManager.GetString("Maint_BackupFailedCheckLog", resourceCulture);
            }
        }
        
        public static string Maint_BackupSuccess {
            get {
                return ResourceManager.GetString("Maint_BackupSuccess", resourceCulture);
            }
        }
        
        public static string Maint_Completed {
            get {
                return ResourceManager.GetString("Maint_Completed", resourceCulture);
            }
        }
        
        public static string Maint_ErrorLoadingHistory {
            get {
                return ResourceManager.GetString("Maint_ErrorLoadingHistory", resourceCulture);
            }
        }
        
        public static string Maint_RestoreCanceled {
            get {
                return ResourceManager.GetString("Maint_RestoreCanceled", resourceCulture);
            }
        }
        
        public static string Maint_RestoreDsArchiveFailed {
            get {
                return ResourceManager.GetString("Maint_RestoreDsArchiveFailed", resourceCulture);
            }
        }
        
        public static string Maint_RestoreFailedCheckLog {
            get {
                return ResourceManager.GetString("Maint_RestoreFailedCheckLog", resourceCulture);
            }
        }
        
        public static string Maint_RestoreSuccess {
            get {
                return ResourceManager.GetString("Maint_RestoreSuccess", resourceCulture);
            }
        }
        
        public static string Maint_RestoringDsArchiveDatabase {
            get {
                return ResourceManager.GetString("Maint_RestoringDsArchiveDatabase", resourceCulture);
            }
        }
        
        public static string Maint_RestoringDsDatabase {
            get {
                return ResourceManager.GetString("Maint_RestoringDsDatabase", resourceCulture);
            }
        }
        
        public static string Maint_SelectArchiveFolders {
            get {
                return ResourceManager.GetString("Maint_SelectArchiveFolders", resourceCulture);
            }
        }
        
        public static string Maint_SelectBackupFolder {
            get {
                return ResourceManager.GetString("Maint_SelectBackupFolder", resourceCulture);
            }
        }
        
        public static string Maint_SelectFileToRestore {
            get {
                return ResourceManager.GetString("Maint_SelectFileToRestore", resourceCulture);
            }
        }
        
        public static string Maint_SelvaRaArchive {
            get {
                return ResourceManager.GetString("Maint_SelvaRaArchive", resourceCulture);
            }
        }
        
        public static string Maint_SelvaRaBackup {
            get {
                return ResourceManager.GetString("Maint_SelvaRaBackup", resourceCulture);
            }
        }
        
        public static string Maint_SelvaRaRestore {
            get {
                return ResourceManager.GetString("Maint_SelvaRaRestore", resourceCulture);
            }
        }
        
        public static string Maint_UnsavedChanges {
            get {
                return ResourceManager.GetString("Maint_UnsavedChanges", resourceCulture);
            }
        }
        
        public static string ManageLocations {
            get {
                return ResourceManager.GetString("ManageLocations", resourceCulture);
            }
        }
        
        public static string Message_AckAllDone {
            get {
                return ResourceManager.GetString("Message_AckAllDone", resourceCulture);
            }
        }
        
        public static string Message_AckAllQuestion {
            get {
                return ResourceManager.GetString("Message_AckAllQuestion", resourceCulture);
            }
        }
        
        public static string Message_AckAllReject {
            get {
                return ResourceManager.GetString("Message_AckAllReject", resourceCulture);
            }
        }
        
        public static string Message_AckSelectedDone {
            get {
                return ResourceManager.GetString("Message_AckSelectedDone", resourceCulture);
            }
        }
        
        public static string Message_AckSelectedQuestion {
            get {
                return ResourceManager.GetString("Message_AckSelectedQuestion", resourceCulture);
            }
        }
        
        public static string Message_ActionCannotBeReversed {
            get {
                return ResourceManager.GetString("Message_ActionCannotBeReversed", resourceCulture);
            }
        }
        
        public static string Message_BackupSavedTo {
            get {
                return ResourceManager.GetString("Message_BackupSavedTo", resourceCulture);
            }
        }
        
        public static string Message_ConfirmDelete {
            get {
                return ResourceManager.GetString("Message_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string Message_ConfirmDeleteRole {
            get {
                return ResourceManager.GetString("Message_ConfirmDeleteRole", resourceCulture);
            }
        }
        
        public static string MiddleName {
            get {
                return ResourceManager.GetString("MiddleName", resourceCulture);
            }
        }
        
        public static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }
        
        public static string Msg_ConfimDeleteAuditReport {
            get {
                return ResourceManager.GetString("Msg_ConfimDeleteAuditReport", resourceCulture);
            }
        }
        
        public static string Msg_ConfimDeleteSamplesReport {
            get {
                return ResourceManager.GetString("Msg_ConfimDeleteSamplesReport", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NetworkDomain {
            get {
                return ResourceManager.GetString("NetworkDomain", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NotRejected {
            get {
                return ResourceManager.GetString("NotRejected", resourceCulture);
            }
        }
        
        public static string NumberOfRejects {
            get {
                return ResourceManager.GetString("NumberOfRejects", resourceCulture);
            }
        }
        
        public static string NumberOfRepeats {
            get {
                return ResourceManager.GetString("NumberOfRepeats", resourceCulture);
            }
        }
        
        public static string Operator {
            get {
                return ResourceManager.GetString("Operator", resourceCulture);
            }
        }
        
        public static string OperatorName {
            get {
                return ResourceManager.GetString("OperatorName", resourceCulture);
            }
        }
        
        public static string OxidRate {
            get {
                return ResourceManager.GetString("OxidRate", resourceCulture);
            }
        }
        
        public static string PassFail {
            get {
                return ResourceManager.GetString("PassFail", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Pdf {
            get {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }
        
        public static string PercentDiff {
            get {
                return ResourceManager.GetString("PercentDiff", resourceCulture);
            }
        }
        
        public static string Permission_AckSelvaRaError {
            get {
                return ResourceManager.GetString("Permission_AckSelvaRaError", resourceCulture);
            }
        }
        
        public static string Permission_ActivateFeatures {
            get {
                return ResourceManager.GetString("Permission_ActivateFeatures", resourceCulture);
            }
        }
        
        public static string Permission_AddUser {
            get {
                return ResourceManager.GetString("Permission_AddUser", resourceCulture);
            }
        }
        
        public static string Permission_ArchiveDatabase {
            get {
                return ResourceManager.GetString("Permission_ArchiveDatabase", resourceCulture);
            }
        }
        
        public static string Permission_BackupDatabase {
            get {
                return ResourceManager.GetString("Permission_BackupDatabase", resourceCulture);
            }
        }
        
        public static string Permission_ChangeUserAccessLevel {
            get {
                return ResourceManager.GetString("Permission_ChangeUserAccessLevel", resourceCulture);
            }
        }
        
        public static string Permission_ChangeUserPassword {
            get {
                return ResourceManager.GetString("Permission_ChangeUserPassword", resourceCulture);
            }
        }
        
        public static string Permission_ChangeUserRole {
            get {
                return ResourceManager.GetString("Permission_ChangeUserRole", resourceCulture);
            }
        }
        
        public static string Permission_ChangeUserStatus {
            get {
                return ResourceManager.GetString("Permission_ChangeUserStatus", resourceCulture);
            }
        }
        
        public static string Permission_ConfigureArchiveSettings {
            get {
                return ResourceManager.GetString("Permission_ConfigureArchiveSettings", resourceCulture);
            }
        }
        
        public static string Permission_ConfigureBackupSettings {
            get {
                return ResourceManager.GetString("Permission_ConfigureBackupSettings", resourceCulture);
            }
        }
        
        public static string Permission_SelvaRaUtility {
            get {
                return ResourceManager.GetString("Permission_SelvaRaUtility", resourceCulture);
            }
        }
        
        public static string Permission_CreateSamplesReport {
            get {
                return ResourceManager.GetString("Permission_CreateSamplesReport", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeImportTimeZone {
            get {
                return ResourceManager.GetString("Permission_CustomizeImportTimeZone", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserDefaultReportGraphs {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserDefaultReportGraphs", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserDisplayedAppData {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserDisplayedAppData", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserDisplayedExportData {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserDisplayedExportData", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserDisplayedPrintData {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserDisplayedPrintData", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserExportPath {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserExportPath", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserExportPrefix {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserExportPrefix", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserExportTypes {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserExportTypes", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserLocale {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserLocale", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserPrintOptions {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserPrintOptions", resourceCulture);
            }
        }
        
        public static string Permission_CustomizeUserReportHeader {
            get {
                return ResourceManager.GetString("Permission_CustomizeUserReportHeader", resourceCulture);
            }
        }
        
        public static string Permission_ExportAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("Permission_ExportAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_ExportAnalyzerErrorHistory {
            get {
                return ResourceManager.GetString("Permission_ExportAnalyzerErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_ExportArchiveData {
            get {
                return ResourceManager.GetString("Permission_ExportArchiveData", resourceCulture);
            }
        }
        
        public static string Permission_ExportCalibrationHistory {
            get {
                return ResourceManager.GetString("Permission_ExportCalibrationHistory", resourceCulture);
            }
        }
        
        public static string Permission_ExportSamplesReport {
            get {
                return ResourceManager.GetString("Permission_ExportSamplesReport", resourceCulture);
            }
        }
        
        public static string Permission_ExportSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("Permission_ExportSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_ExportSelvaRaErrorHistory {
            get {
                return ResourceManager.GetString("Permission_ExportSelvaRaErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_ExportUserResultHistory {
            get {
                return ResourceManager.GetString("Permission_ExportUserResultHistory", resourceCulture);
            }
        }
        
        public static string Permission_ExportValidationHistory {
            get {
                return ResourceManager.GetString("Permission_ExportValidationHistory", resourceCulture);
            }
        }
        
        public static string Permission_ExportVerificationHistory {
            get {
                return ResourceManager.GetString("Permission_ExportVerificationHistory", resourceCulture);
            }
        }
        
        public static string Permission_ImportDataFile {
            get {
                return ResourceManager.GetString("Permission_ImportDataFile", resourceCulture);
            }
        }
        
        public static string Permission_LoadArchiveFile {
            get {
                return ResourceManager.GetString("Permission_LoadArchiveFile", resourceCulture);
            }
        }
        
        public static string Permission_ManageAnalyzerLocations {
            get {
                return ResourceManager.GetString("Permission_ManageAnalyzerLocations", resourceCulture);
            }
        }
        
        public static string Permission_ManageDataGuardSettings {
            get {
                return ResourceManager.GetString("Permission_ManageDataGuardSettings", resourceCulture);
            }
        }
        
        public static string Permission_ManageRoles {
            get {
                return ResourceManager.GetString("Permission_ManageRoles", resourceCulture);
            }
        }
        
        public static string Permission_PrintAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("Permission_PrintAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_PrintAnalyzerErrorHistory {
            get {
                return ResourceManager.GetString("Permission_PrintAnalyzerErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_PrintArchiveData {
            get {
                return ResourceManager.GetString("Permission_PrintArchiveData", resourceCulture);
            }
        }
        
        public static string Permission_PrintCalibrationHistory {
            get {
                return ResourceManager.GetString("Permission_PrintCalibrationHistory", resourceCulture);
            }
        }
        
        public static string Permission_PrintSamplesReport {
            get {
                return ResourceManager.GetString("Permission_PrintSamplesReport", resourceCulture);
            }
        }
        
        public static string Permission_PrintSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("Permission_PrintSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_PrintSelvaRaErrorHistory {
            get {
                return ResourceManager.GetString("Permission_PrintSelvaRaErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_PrintTrendGraph {
            get {
                return ResourceManager.GetString("Permission_PrintTrendGraph", resourceCulture);
            }
        }
        
        public static string Permission_PrintUserList {
            get {
                return ResourceManager.GetString("Permission_PrintUserList", resourceCulture);
            }
        }
        
        public static string Permission_PrintUserResultHistory {
            get {
                return ResourceManager.GetString("Permission_PrintUserResultHistory", resourceCulture);
            }
        }
        
        public static string Permission_PrintValidationHistory {
            get {
                return ResourceManager.GetString("Permission_PrintValidationHistory", resourceCulture);
            }
        }
        
        public static string Permission_PrintVerificationHistory {
            get {
                return ResourceManager.GetString("Permission_PrintVerificationHistory", resourceCulture);
            }
        }
        
        public static string Permission_RestoreDatabase {
            get {
                return ResourceManager.GetString("Permission_RestoreDatabase", resourceCulture);
            }
        }
        
        public static string Permission_SaveTrendGraph {
            get {
                return ResourceManager.GetString("Permission_SaveTrendGraph", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultDefaultReportGraphs {
            get {
                return ResourceManager.GetString("Permission_SetDefaultDefaultReportGraphs", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultDisplayedAppData {
            get {
                return ResourceManager.GetString("Permission_SetDefaultDisplayedAppData", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultDisplayedExportData {
            get {
                return ResourceManager.GetString("Permission_SetDefaultDisplayedExportData", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultDisplayedPrintData {
            get {
                return ResourceManager.GetString("Permission_SetDefaultDisplayedPrintData", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultExportPath {
            get {
                return ResourceManager.GetString("Permission_SetDefaultExportPath", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultExportPrefix {
            get {
                return ResourceManager.GetString("Permission_SetDefaultExportPrefix", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultExportTypes {
            get {
                return ResourceManager.GetString("Permission_SetDefaultExportTypes", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultImportTimeZone {
            get {
                return ResourceManager.GetString("Permission_SetDefaultImportTimeZone", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultLocale {
            get {
                return ResourceManager.GetString("Permission_SetDefaultLocale", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultPrintOptions {
            get {
                return ResourceManager.GetString("Permission_SetDefaultPrintOptions", resourceCulture);
            }
        }
        
        public static string Permission_SetDefaultReportHeader {
            get {
                return ResourceManager.GetString("Permission_SetDefaultReportHeader", resourceCulture);
            }
        }
        
        public static string Permission_SignAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("Permission_SignAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_SignCalibration {
            get {
                return ResourceManager.GetString("Permission_SignCalibration", resourceCulture);
            }
        }
        
        public static string Permission_SignSamplesReport {
            get {
                return ResourceManager.GetString("Permission_SignSamplesReport", resourceCulture);
            }
        }
        
        public static string Permission_SignSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("Permission_SignSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_SignUserProtocol {
            get {
                return ResourceManager.GetString("Permission_SignUserProtocol", resourceCulture);
            }
        }
        
        public static string Permission_SignValidation {
            get {
                return ResourceManager.GetString("Permission_SignValidation", resourceCulture);
            }
        }
        
        public static string Permission_SignVerification {
            get {
                return ResourceManager.GetString("Permission_SignVerification", resourceCulture);
            }
        }
        
        public static string Permission_Undefined {
            get {
                return ResourceManager.GetString("Permission_Undefined", resourceCulture);
            }
        }
        
        public static string Permission_ViewAnalyzerAuditTrail {
            get {
                return ResourceManager.GetString("Permission_ViewAnalyzerAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_ViewAnalyzerErrorHistory {
            get {
                return ResourceManager.GetString("Permission_ViewAnalyzerErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_ViewCalibrationHistory {
            get {
                return ResourceManager.GetString("Permission_ViewCalibrationHistory", resourceCulture);
            }
        }
        
        public static string Permission_ViewProtocolSignatures {
            get {
                return ResourceManager.GetString("Permission_ViewProtocolSignatures", resourceCulture);
            }
        }
        
        public static string Permission_ViewSamplesReport {
            get {
                return ResourceManager.GetString("Permission_ViewSamplesReport", resourceCulture);
            }
        }
        
        public static string Permission_ViewSelvaRaAuditTrail {
            get {
                return ResourceManager.GetString("Permission_ViewSelvaRaAuditTrail", resourceCulture);
            }
        }
        
        public static string Permission_ViewSelvaRaErrorHistory {
            get {
                return ResourceManager.GetString("Permission_ViewSelvaRaErrorHistory", resourceCulture);
            }
        }
        
        public static string Permission_ViewTrendGraph {
            get {
                return ResourceManager.GetString("Permission_ViewTrendGraph", resourceCulture);
            }
        }
        
        public static string Permission_ViewUserList {
            get {
                return ResourceManager.GetString("Permission_ViewUserList", resourceCulture);
            }
        }
        
        public static string Permission_ViewUserResultHistory {
            get {
                return ResourceManager.GetString("Permission_ViewUserResultHistory", resourceCulture);
            }
        }
        
        public static string Permission_ViewValidationHistory {
            get {
                return ResourceManager.GetString("Permission_ViewValidationHistory", resourceCulture);
            }
        }
        
        public static string Permission_ViewVerificationHistory {
            get {
                return ResourceManager.GetString("Permission_ViewVerificationHistory", resourceCulture);
            }
        }
        
        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        public static string Png {
            get {
                return ResourceManager.GetString("Png", resourceCulture);
            }
        }
        
        public static string Potd_Key {
            get {
                return ResourceManager.GetString("Potd_Key", resourceCulture);
            }
        }
        
        public static string PrintOrientation_BestFit {
            get {
                return ResourceManager.GetString("PrintOrientation_BestFit", resourceCulture);
            }
        }
        
        public static string PrintOrientation_Landscape {
            get {
                return ResourceManager.GetString("PrintOrientation_Landscape", resourceCulture);
            }
        }
        
        public static string PrintOrientation_Portrait {
            get {
                return ResourceManager.GetString("PrintOrientation_Portrait", resourceCulture);
            }
        }
        
        public static string Print_GenerateReportError {
            get {
                return ResourceManager.GetString("Print_GenerateReportError", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingAnalyzers {
            get {
                return ResourceManager.GetString("Progress_ArchivingAnalyzers", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingAppAudits {
            get {
                return ResourceManager.GetString("Progress_ArchivingAppAudits", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingAppErrors {
            get {
                return ResourceManager.GetString("Progress_ArchivingAppErrors", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingDeviceAudits {
            get {
                return ResourceManager.GetString("Progress_ArchivingDeviceAudits", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingDeviceErrors {
            get {
                return ResourceManager.GetString("Progress_ArchivingDeviceErrors", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingProtocols {
            get {
                return ResourceManager.GetString("Progress_ArchivingProtocols", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingSamplesReports {
            get {
                return ResourceManager.GetString("Progress_ArchivingSamplesReports", resourceCulture);
            }
        }
        
        public static string Progress_ArchivingVials {
            get {
                return ResourceManager.GetString("Progress_ArchivingVials", resourceCulture);
            }
        }
        
        public static string Progress_CleanUpfiles {
            get {
                return ResourceManager.GetString("Progress_CleanUpfiles", resourceCulture);
            }
        }
        
        public static string Progress_CleaningUpFiles {
            get {
                return ResourceManager.GetString("Progress_CleaningUpFiles", resourceCulture);
            }
        }
        
        public static string Progress_CreatingArchiveBackup {
            get {
                return ResourceManager.GetString("Progress_CreatingArchiveBackup", resourceCulture);
            }
        }
        
        public static string Progress_CreatingBackup {
            get {
                return ResourceManager.GetString("Progress_CreatingBackup", resourceCulture);
            }
        }
        
        public static string Progress_CreatingHvdsBackup {
            get {
                return ResourceManager.GetString("Progress_CreatingHvdsBackup", resourceCulture);
            }
        }
        
        public static string Progress_DecryptingFile {
            get {
                return ResourceManager.GetString("Progress_DecryptingFile", resourceCulture);
            }
        }
        
        public static string Progress_Deserializing {
            get {
                return ResourceManager.GetString("Progress_Deserializing", resourceCulture);
            }
        }
        
        public static string Progress_Exporting {
            get {
                return ResourceManager.GetString("Progress_Exporting", resourceCulture);
            }
        }
        
        public static string Progress_ImportComplete {
            get {
                return ResourceManager.GetString("Progress_ImportComplete", resourceCulture);
            }
        }
        
        public static string Progress_ImportingDeviceAudits {
            get {
                return ResourceManager.GetString("Progress_ImportingDeviceAudits", resourceCulture);
            }
        }
        
        public static string Progress_ImportingDeviceErrors {
            get {
                return ResourceManager.GetString("Progress_ImportingDeviceErrors", resourceCulture);
            }
        }
        
        public static string Progress_ImportingDeviceHistory {
            get {
                return ResourceManager.GetString("Progress_ImportingDeviceHistory", resourceCulture);
            }
        }
        
        public static string Progress_ImportingDeviceProtocols {
            get {
                return ResourceManager.GetString("Progress_ImportingDeviceProtocols", resourceCulture);
            }
        }
        
        public static string Progress_ImportingDeviceRecords {
            get {
                return ResourceManager.GetString("Progress_ImportingDeviceRecords", resourceCulture);
            }
        }
        
        public static string Progress_InitializingArchive {
            get {
                return ResourceManager.GetString("Progress_InitializingArchive", resourceCulture);
            }
        }
        
        public static string Progress_LinkingDeviceRecords {
            get {
                return ResourceManager.GetString("Progress_LinkingDeviceRecords", resourceCulture);
            }
        }
        
        public static string Progress_LoadingDeviceData {
            get {
                return ResourceManager.GetString("Progress_LoadingDeviceData", resourceCulture);
            }
        }
        
        public static string Progress_PackagingFiles {
            get {
                return ResourceManager.GetString("Progress_PackagingFiles", resourceCulture);
            }
        }
        
        public static string Progress_RestoringDatabase {
            get {
                return ResourceManager.GetString("Progress_RestoringDatabase", resourceCulture);
            }
        }
        
        public static string Progress_RestoringDeviceDatabase {
            get {
                return ResourceManager.GetString("Progress_RestoringDeviceDatabase", resourceCulture);
            }
        }
        
        public static string Progress_SavingAppAudits {
            get {
                return ResourceManager.GetString("Progress_SavingAppAudits", resourceCulture);
            }
        }
        
        public static string Progress_SavingDeviceAudits {
            get {
                return ResourceManager.GetString("Progress_SavingDeviceAudits", resourceCulture);
            }
        }
        
        public static string Progress_SavingDeviceErrors {
            get {
                return ResourceManager.GetString("Progress_SavingDeviceErrors", resourceCulture);
            }
        }
        
        public static string Progress_SavingProtocols {
            get {
                return ResourceManager.GetString("Progress_SavingProtocols", resourceCulture);
            }
        }
        
        public static string Progress_SavingVialSets {
            get {
                return ResourceManager.GetString("Progress_SavingVialSets", resourceCulture);
            }
        }
        
        public static string Progress_SavingVials {
            get {
                return ResourceManager.GetString("Progress_SavingVials", resourceCulture);
            }
        }
        
        public static string Progress_TransferringFiles {
            get {
                return ResourceManager.GetString("Progress_TransferringFiles", resourceCulture);
            }
        }
        
        public static string Progress_UpdatingDevices {
            get {
                return ResourceManager.GetString("Progress_UpdatingDevices", resourceCulture);
            }
        }
        
        public static string Progress_VerifyingIntegrityForBackup {
            get {
                return ResourceManager.GetString("Progress_VerifyingIntegrityForBackup", resourceCulture);
            }
        }
        
        public static string Progress_WaitingForDataLock {
            get {
                return ResourceManager.GetString("Progress_WaitingForDataLock", resourceCulture);
            }
        }
        
        public static string Protocol {
            get {
                return ResourceManager.GetString("Protocol", resourceCulture);
            }
        }
        
        public static string ProtocolMode {
            get {
                return ResourceManager.GetString("ProtocolMode", resourceCulture);
            }
        }
        
        public static string ProtocolName {
            get {
                return ResourceManager.GetString("ProtocolName", resourceCulture);
            }
        }
        
        public static string ProtocolType {
            get {
                return ResourceManager.GetString("ProtocolType", resourceCulture);
            }
        }
        
        public static string Question_DiscardTheChanges {
            get {
                return ResourceManager.GetString("Question_DiscardTheChanges", resourceCulture);
            }
        }
        
        public static string Question_ExitApplication {
            get {
                return ResourceManager.GetString("Question_ExitApplication", resourceCulture);
            }
        }
        
        public static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        public static string Regions {
            get {
                return ResourceManager.GetString("Regions", resourceCulture);
            }
        }
        
        public static string Reject {
            get {
                return ResourceManager.GetString("Reject", resourceCulture);
            }
        }
        
        public static string Rejected {
            get {
                return ResourceManager.GetString("Rejected", resourceCulture);
            }
        }
        
        public static string RejectedRepetitions {
            get {
                return ResourceManager.GetString("RejectedRepetitions", resourceCulture);
            }
        }
        
        public static string RepNumber {
            get {
                return ResourceManager.GetString("RepNumber", resourceCulture);
            }
        }
        
        public static string ReportName {
            get {
                return ResourceManager.GetString("ReportName", resourceCulture);
            }
        }
        
        public static string ReportTitle_SelvaRaReport {
            get {
                return ResourceManager.GetString("ReportTitle_SelvaRaReport", resourceCulture);
            }
        }
        
        public static string Report_AppAuditReport {
            get {
                return ResourceManager.GetString("Report_AppAuditReport", resourceCulture);
            }
        }
        
        public static string Report_AppAudits {
            get {
                return ResourceManager.GetString("Report_AppAudits", resourceCulture);
            }
        }
        
        public static string Report_AppErrorReport {
            get {
                return ResourceManager.GetString("Report_AppErrorReport", resourceCulture);
            }
        }
        
        public static string Report_AppErrors {
            get {
                return ResourceManager.GetString("Report_AppErrors", resourceCulture);
            }
        }
        
        public static string Report_AutoCompletedWorkflows {
            get {
                return ResourceManager.GetString("Report_AutoCompletedWorkflows", resourceCulture);
            }
        }
        
        public static string Report_DeviceAuditReport {
            get {
                return ResourceManager.GetString("Report_DeviceAuditReport", resourceCulture);
            }
        }
        
        public static string Report_DeviceAudits {
            get {
                return ResourceManager.GetString("Report_DeviceAudits", resourceCulture);
            }
        }
        
        public static string Report_DeviceErrorReport {
            get {
                return ResourceManager.GetString("Report_DeviceErrorReport", resourceCulture);
            }
        }
        
        public static string Report_DeviceErrors {
            get {
                return ResourceManager.GetString("Report_DeviceErrors", resourceCulture);
            }
        }
        
        public static string Report_HandwrittenSignature {
            get {
                return ResourceManager.GetString("Report_HandwrittenSignature", resourceCulture);
            }
        }
        
        public static string Report_SamplesReport {
            get {
                return ResourceManager.GetString("Report_SamplesReport", resourceCulture);
            }
        }
        
        public static string Report_SignedByRequired {
            get {
                return ResourceManager.GetString("Report_SignedByRequired", resourceCulture);
            }
        }
        
        public static string Report_SignedByRequiredAuto {
            get {
                return ResourceManager.GetString("Report_SignedByRequiredAuto", resourceCulture);
            }
        }
        
        public static string Report_UserList {
            get {
                return ResourceManager.GetString("Report_UserList", resourceCulture);
            }
        }
        
        public static string Report_UserReport {
            get {
                return ResourceManager.GetString("Report_UserReport", resourceCulture);
            }
        }
        
        public static string Res {
            get {
                return ResourceManager.GetString("Res", resourceCulture);
            }
        }
        
        public static string Resource_Unknown {
            get {
                return ResourceManager.GetString("Resource_Unknown", resourceCulture);
            }
        }
        
        public static string Results {
            get {
                return ResourceManager.GetString("Results", resourceCulture);
            }
        }
        
        public static string ResultsSummary {
            get {
                return ResourceManager.GetString("ResultsSummary", resourceCulture);
            }
        }
        
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        public static string RoleName {
            get {
                return ResourceManager.GetString("RoleName", resourceCulture);
            }
        }
        
        public static string Rsd {
            get {
                return ResourceManager.GetString("Rsd", resourceCulture);
            }
        }
        
        public static string SN {
            get {
                return ResourceManager.GetString("SN", resourceCulture);
            }
        }
        
        public static string SampleMode {
            get {
                return ResourceManager.GetString("SampleMode", resourceCulture);
            }
        }
        
        public static string SampleName {
            get {
                return ResourceManager.GetString("SampleName", resourceCulture);
            }
        }
        
        public static string SampleReport_CreatedBy {
            get {
                return ResourceManager.GetString("SampleReport_CreatedBy", resourceCulture);
            }
        }
        
        public static string SampleReport_CreatedOn {
            get {
                return ResourceManager.GetString("SampleReport_CreatedOn", resourceCulture);
            }
        }
        
        public static string SampleReport_NewReport {
            get {
                return ResourceManager.GetString("SampleReport_NewReport", resourceCulture);
            }
        }
        
        public static string SampleType {
            get {
                return ResourceManager.GetString("SampleType", resourceCulture);
            }
        }
        
        public static string SampleType_NistResistor {
            get {
                return ResourceManager.GetString("SampleType_NistResistor", resourceCulture);
            }
        }
        
        public static string SelectSelvaRaArchiveFile {
            get {
                return ResourceManager.GetString("SelectSelvaRaArchiveFile", resourceCulture);
            }
        }
        
        public static string SelectSignatureFile {
            get {
                return ResourceManager.GetString("SelectSignatureFile", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string ServerInstallType_ClientServer {
            get {
                return ResourceManager.GetString("ServerInstallType_ClientServer", resourceCulture);
            }
        }
        
        public static string ServerInstallType_Standalone {
            get {
                return ResourceManager.GetString("ServerInstallType_Standalone", resourceCulture);
            }
        }
        
        public static string Settings_AddCustomSignatureReason {
            get {
                return ResourceManager.GetString("Settings_AddCustomSignatureReason", resourceCulture);
            }
        }
        
        public static string Settings_AllowTwoSidedPrinting {
            get {
                return ResourceManager.GetString("Settings_AllowTwoSidedPrinting", resourceCulture);
            }
        }
        
        public static string Settings_AnalyzerAuditsPrefix {
            get {
                return ResourceManager.GetString("Settings_AnalyzerAuditsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_AnalyzerErrorsPrefix {
            get {
                return ResourceManager.GetString("Settings_AnalyzerErrorsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_ArchiveEvery {
            get {
                return ResourceManager.GetString("Settings_ArchiveEvery", resourceCulture);
            }
        }
        
        public static string Settings_ArchivePath {
            get {
                return ResourceManager.GetString("Settings_ArchivePath", resourceCulture);
            }
        }
        
        public static string Settings_AutoArchiveEnabled {
            get {
                return ResourceManager.GetString("Settings_AutoArchiveEnabled", resourceCulture);
            }
        }
        
        public static string Settings_AutoBackupEnabled {
            get {
                return ResourceManager.GetString("Settings_AutoBackupEnabled", resourceCulture);
            }
        }
        
        public static string Settings_BackupEvery {
            get {
                return ResourceManager.GetString("Settings_BackupEvery", resourceCulture);
            }
        }
        
        public static string Settings_BackupPath {
            get {
                return ResourceManager.GetString("Settings_BackupPath", resourceCulture);
            }
        }
        
        public static string Settings_CalibrationsPrefix {
            get {
                return ResourceManager.GetString("Settings_CalibrationsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_ConfigureArchive {
            get {
                return ResourceManager.GetString("Settings_ConfigureArchive", resourceCulture);
            }
        }
        
        public static string Settings_ConfigureRestore {
            get {
                return ResourceManager.GetString("Settings_ConfigureRestore", resourceCulture);
            }
        }
        
        public static string Settings_DataOlderThan {
            get {
                return ResourceManager.GetString("Settings_DataOlderThan", resourceCulture);
            }
        }
        
        public static string Settings_DataProAuditsPrefix {
            get {
                return ResourceManager.GetString("Settings_DataProAuditsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_DefaultExportPaths {
            get {
                return ResourceManager.GetString("Settings_DefaultExportPaths", resourceCulture);
            }
        }
        
        public static string Settings_DefaultExportPrefixes {
            get {
                return ResourceManager.GetString("Settings_DefaultExportPrefixes", resourceCulture);
            }
        }
        
        public static string Settings_EditCustomSignatureReason {
            get {
                return ResourceManager.GetString("Settings_EditCustomSignatureReason", resourceCulture);
            }
        }
        
        public static string Settings_EnabledOutputTypes {
            get {
                return ResourceManager.GetString("Settings_EnabledOutputTypes", resourceCulture);
            }
        }
        
        public static string Settings_ExcelPassword {
            get {
                return ResourceManager.GetString("Settings_ExcelPassword", resourceCulture);
            }
        }
        
        public static string Settings_Header1 {
            get {
                return ResourceManager.GetString("Settings_Header1", resourceCulture);
            }
        }
        
        public static string Settings_Header2 {
            get {
                return ResourceManager.GetString("Settings_Header2", resourceCulture);
            }
        }
        
        public static string Settings_Header3 {
            get {
                return ResourceManager.GetString("Settings_Header3", resourceCulture);
            }
        }
        
        public static string Settings_ImportOptions {
            get {
                return ResourceManager.GetString("Settings_ImportOptions", resourceCulture);
            }
        }
        
        public static string Settings_IncludeSignatureBlock {
            get {
                return ResourceManager.GetString("Settings_IncludeSignatureBlock", resourceCulture);
            }
        }
        
        public static string Settings_PasswordProtectedExcel {
            get {
                return ResourceManager.GetString("Settings_PasswordProtectedExcel", resourceCulture);
            }
        }
        
        public static string Settings_PasswordProtectedPdf {
            get {
                return ResourceManager.GetString("Settings_PasswordProtectedPdf", resourceCulture);
            }
        }
        
        public static string Settings_PdfPassword {
            get {
                return ResourceManager.GetString("Settings_PdfPassword", resourceCulture);
            }
        }
        
        public static string Settings_PrintOptions {
            get {
                return ResourceManager.GetString("Settings_PrintOptions", resourceCulture);
            }
        }
        
        public static string Settings_ProtocolResultsPrefix {
            get {
                return ResourceManager.GetString("Settings_ProtocolResultsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_RestoreFilePath {
            get {
                return ResourceManager.GetString("Settings_RestoreFilePath", resourceCulture);
            }
        }
        
        public static string Settings_SampleResultsPrefix {
            get {
                return ResourceManager.GetString("Settings_SampleResultsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_SampleResultsReportPrefix {
            get {
                return ResourceManager.GetString("Settings_SampleResultsReportPrefix", resourceCulture);
            }
        }
        
        public static string Settings_SelectXFolder {
            get {
                return ResourceManager.GetString("Settings_SelectXFolder", resourceCulture);
            }
        }
        
        public static string Settings_SelvaRaAuditsPrefix {
            get {
                return ResourceManager.GetString("Settings_SelvaRaAuditsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_SelvaRaErrorsPrefix {
            get {
                return ResourceManager.GetString("Settings_SelvaRaErrorsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_ShowSeconds {
            get {
                return ResourceManager.GetString("Settings_ShowSeconds", resourceCulture);
            }
        }
        
        public static string Settings_ShowUtc {
            get {
                return ResourceManager.GetString("Settings_ShowUtc", resourceCulture);
            }
        }
        
        public static string Settings_SignatureWorkflow {
            get {
                return ResourceManager.GetString("Settings_SignatureWorkflow", resourceCulture);
            }
        }
        
        public static string Settings_StartOn {
            get {
                return ResourceManager.GetString("Settings_StartOn", resourceCulture);
            }
        }
        
        public static string Settings_TextFormat {
            get {
                return ResourceManager.GetString("Settings_TextFormat", resourceCulture);
            }
        }
        
        public static string Settings_ValidationsPrefix {
            get {
                return ResourceManager.GetString("Settings_ValidationsPrefix", resourceCulture);
            }
        }
        
        public static string Settings_VerificationsPrefix {
            get {
                return ResourceManager.GetString("Settings_VerificationsPrefix", resourceCulture);
            }
        }
        
        public static string Severity {
            get {
                return ResourceManager.GetString("Severity", resourceCulture);
            }
        }
        
        public static string Signature {
            get {
                return ResourceManager.GetString("Signature", resourceCulture);
            }
        }
        
        public static string SignatureReason_ChangeUserPassword {
            get {
                return ResourceManager.GetString("SignatureReason_ChangeUserPassword", resourceCulture);
            }
        }
        
        public static string SignatureReason_Login {
            get {
                return ResourceManager.GetString("SignatureReason_Login", resourceCulture);
            }
        }
        
        public static string SignatureRequired {
            get {
                return ResourceManager.GetString("SignatureRequired", resourceCulture);
            }
        }
        
        public static string Signature_Approval {
            get {
                return ResourceManager.GetString("Signature_Approval", resourceCulture);
            }
        }
        
        public static string Signature_Approve {
            get {
                return ResourceManager.GetString("Signature_Approve", resourceCulture);
            }
        }
        
        public static string Signature_ApprovedReason {
            get {
                return ResourceManager.GetString("Signature_ApprovedReason", resourceCulture);
            }
        }
        
        public static string Signature_ChangeReason_PasswordExpired {
            get {
                return ResourceManager.GetString("Signature_ChangeReason_PasswordExpired", resourceCulture);
            }
        }
        
        public static string Signature_ChangeReason_Potd {
            get {
                return ResourceManager.GetString("Signature_ChangeReason_Potd", resourceCulture);
            }
        }
        
        public static string Signature_Complete {
            get {
                return ResourceManager.GetString("Signature_Complete", resourceCulture);
            }
        }
        
        public static string Signature_DatabaseError {
            get {
                return ResourceManager.GetString("Signature_DatabaseError", resourceCulture);
            }
        }
        
        public static string Signature_HelpText {
            get {
                return ResourceManager.GetString("Signature_HelpText", resourceCulture);
            }
        }
        
        public static string Signature_Import {
            get {
                return ResourceManager.GetString("Signature_Import", resourceCulture);
            }
        }
        
        public static string Signature_InProgress {
            get {
                return ResourceManager.GetString("Signature_InProgress", resourceCulture);
            }
        }
        
        public static string Signature_InvalidID {
            get {
                return ResourceManager.GetString("Signature_InvalidID", resourceCulture);
            }
        }
        
        public static string Signature_InvalidPermissions {
            get {
                return ResourceManager.GetString("Signature_InvalidPermissions", resourceCulture);
            }
        }
        
        public static string Signature_NotStarted {
            get {
                return ResourceManager.GetString("Signature_NotStarted", resourceCulture);
            }
        }
        
        public static string Signature_OtherReason {
            get {
                return ResourceManager.GetString("Signature_OtherReason", resourceCulture);
            }
        }
        
        public static string Signature_Reason {
            get {
                return ResourceManager.GetString("Signature_Reason", resourceCulture);
            }
        }
        
        public static string Signature_RejectedReason {
            get {
                return ResourceManager.GetString("Signature_RejectedReason", resourceCulture);
            }
        }
        
        public static string Signature_RequiredPermissions {
            get {
                return ResourceManager.GetString("Signature_RequiredPermissions", resourceCulture);
            }
        }
        
        public static string Signature_Review {
            get {
                return ResourceManager.GetString("Signature_Review", resourceCulture);
            }
        }
        
        public static string Signature_ReviewedReason {
            get {
                return ResourceManager.GetString("Signature_ReviewedReason", resourceCulture);
            }
        }
        
        public static string Signature_Unknown {
            get {
                return ResourceManager.GetString("Signature_Unknown", resourceCulture);
            }
        }
        
        public static string Signature_Unlock {
            get {
                return ResourceManager.GetString("Signature_Unlock", resourceCulture);
            }
        }
        
        public static string Signature_Workflow {
            get {
                return ResourceManager.GetString("Signature_Workflow", resourceCulture);
            }
        }
        
        public static string Signature_WorkflowComplete {
            get {
                return ResourceManager.GetString("Signature_WorkflowComplete", resourceCulture);
            }
        }
        
        public static string Signature_WorkflowStatus {
            get {
                return ResourceManager.GetString("Signature_WorkflowStatus", resourceCulture);
            }
        }
        
        public static string Signatures {
            get {
                return ResourceManager.GetString("Signatures", resourceCulture);
            }
        }
        
        public static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }
        
        public static string Sites {
            get {
                return ResourceManager.GetString("Sites", resourceCulture);
            }
        }
        
        public static string SoftwareVersion {
            get {
                return ResourceManager.GetString("SoftwareVersion", resourceCulture);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StdDev {
            get {
                return ResourceManager.GetString("StdDev", resourceCulture);
            }
        }
        
        public static string StepNumber {
            get {
                return ResourceManager.GetString("StepNumber", resourceCulture);
            }
        }
        
        public static string Summary_NotAvailable {
            get {
                return ResourceManager.GetString("Summary_NotAvailable", resourceCulture);
            }
        }
        
        public static string Summary_YIntercept {
            get {
                return ResourceManager.GetString("Summary_YIntercept", resourceCulture);
            }
        }
        
        public static string TC {
            get {
                return ResourceManager.GetString("TC", resourceCulture);
            }
        }
        
        public static string TOC {
            get {
                return ResourceManager.GetString("TOC", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string Temp {
            get {
                return ResourceManager.GetString("Temp", resourceCulture);
            }
        }
        
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        public static string TestedOn {
            get {
                return ResourceManager.GetString("TestedOn", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string TimeFormatType_12Hour {
            get {
                return ResourceManager.GetString("TimeFormatType_12Hour", resourceCulture);
            }
        }
        
        public static string TimeFormatType_24Hour {
            get {
                return ResourceManager.GetString("TimeFormatType_24Hour", resourceCulture);
            }
        }
        
        public static string Timestamp {
            get {
                return ResourceManager.GetString("Timestamp", resourceCulture);
            }
        }
        
        public static string Turbo {
            get {
                return ResourceManager.GetString("Turbo", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UserID {
            get {
                return ResourceManager.GetString("UserID", resourceCulture);
            }
        }
        
        public static string UserRoles {
            get {
                return ResourceManager.GetString("UserRoles", resourceCulture);
            }
        }
        
        public static string User_Protocol {
            get {
                return ResourceManager.GetString("User_Protocol", resourceCulture);
            }
        }
        
        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        public static string Validation {
            get {
                return ResourceManager.GetString("Validation", resourceCulture);
            }
        }
        
        public static string ValidationField_Analyzer {
            get {
                return ResourceManager.GetString("ValidationField_Analyzer", resourceCulture);
            }
        }
        
        public static string ValidationField_DataGuardTimeout {
            get {
                return ResourceManager.GetString("ValidationField_DataGuardTimeout", resourceCulture);
            }
        }
        
        public static string ValidationField_ExpirationDays {
            get {
                return ResourceManager.GetString("ValidationField_ExpirationDays", resourceCulture);
            }
        }
        
        public static string ValidationField_FullName {
            get {
                return ResourceManager.GetString("ValidationField_FullName", resourceCulture);
            }
        }
        
        public static string ValidationField_MaxPasswordFailures {
            get {
                return ResourceManager.GetString("ValidationField_MaxPasswordFailures", resourceCulture);
            }
        }
        
        public static string ValidationField_MaxUserIDLength {
            get {
                return ResourceManager.GetString("ValidationField_MaxUserIDLength", resourceCulture);
            }
        }
        
        public static string ValidationField_MinLowerCaseCharacters {
            get {
                return ResourceManager.GetString("ValidationField_MinLowerCaseCharacters", resourceCulture);
            }
        }
        
        public static string ValidationField_MinNumericCharacters {
            get {
                return ResourceManager.GetString("ValidationField_MinNumericCharacters", resourceCulture);
            }
        }
        
        public static string ValidationField_MinPasswordLength {
            get {
                return ResourceManager.GetString("ValidationField_MinPasswordLength", resourceCulture);
            }
        }
        
        public static string ValidationField_MinSpecialCharacters {
            get {
                return ResourceManager.GetString("ValidationField_MinSpecialCharacters", resourceCulture);
            }
        }
        
        public static string ValidationField_MinUpperCaseCharacters {
            get {
                return ResourceManager.GetString("ValidationField_MinUpperCaseCharacters", resourceCulture);
            }
        }
        
        public static string ValidationField_MinUserIDLength {
            get {
                return ResourceManager.GetString("ValidationField_MinUserIDLength", resourceCulture);
            }
        }
        
        public static string ValidationField_Password {
            get {
                return ResourceManager.GetString("ValidationField_Password", resourceCulture);
            }
        }
        
        public static string ValidationField_PreventPasswordReuse {
            get {
                return ResourceManager.GetString("ValidationField_PreventPasswordReuse", resourceCulture);
            }
        }
        
        public static string ValidationField_RequiredApproveSignatures {
            get {
                return ResourceManager.GetString("ValidationField_RequiredApproveSignatures", resourceCulture);
            }
        }
        
        public static string ValidationField_RequiredReviewSignatures {
            get {
                return ResourceManager.GetString("ValidationField_RequiredReviewSignatures", resourceCulture);
            }
        }
        
        public static string Validation_AnalyzerTypeInvalid {
            get {
                return ResourceManager.GetString("Validation_AnalyzerTypeInvalid", resourceCulture);
            }
        }
        
        public static string Validation_AnalyzerTypeNotSelected {
            get {
                return ResourceManager.GetString("Validation_AnalyzerTypeNotSelected", resourceCulture);
            }
        }
        
        public static string Validation_CannotBeRelativePath {
            get {
                return ResourceManager.GetString("Validation_CannotBeRelativePath", resourceCulture);
            }
        }
        
        public static string Validation_CannotRemovePermission {
            get {
                return ResourceManager.GetString("Validation_CannotRemovePermission", resourceCulture);
            }
        }
        
        public static string Validation_CannotReusePasswords {
            get {
                return ResourceManager.GetString("Validation_CannotReusePasswords", resourceCulture);
            }
        }
        
        public static string Validation_ContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("Validation_ContainsInvalidCharacters", resourceCulture);
            }
        }
        
        public static string Validation_DependentAnyPermission {
            get {
                return ResourceManager.GetString("Validation_DependentAnyPermission", resourceCulture);
            }
        }
        
        public static string Validation_DependentPermissionMissing {
            get {
                return ResourceManager.GetString("Validation_DependentPermissionMissing", resourceCulture);
            }
        }
        
        public static string Validation_FileDoesNotExist {
            get {
                return ResourceManager.GetString("Validation_FileDoesNotExist", resourceCulture);
            }
        }
        
        public static string Validation_InalidStartTime {
            get {
                return ResourceManager.GetString("Validation_InalidStartTime", resourceCulture);
            }
        }
        
        public static string Validation_IncorrectFileType {
            get {
                return ResourceManager.GetString("Validation_IncorrectFileType", resourceCulture);
            }
        }
        
        public static string Validation_InvalidImportFileType {
            get {
                return ResourceManager.GetString("Validation_InvalidImportFileType", resourceCulture);
            }
        }
        
        public static string Validation_InvalidPath {
            get {
                return ResourceManager.GetString("Validation_InvalidPath", resourceCulture);
            }
        }
        
        public static string Validation_LocalDbRequiredForImport {
            get {
                return ResourceManager.GetString("Validation_LocalDbRequiredForImport", resourceCulture);
            }
        }
        
        public static string Validation_MissingChangePasswordPermission {
            get {
                return ResourceManager.GetString("Validation_MissingChangePasswordPermission", resourceCulture);
            }
        }
        
        public static string Validation_MustContainLowerCase {
            get {
                return ResourceManager.GetString("Validation_MustContainLowerCase", resourceCulture);
            }
        }
        
        public static string Validation_MustContainNumbers {
            get {
                return ResourceManager.GetString("Validation_MustContainNumbers", resourceCulture);
            }
        }
        
        public static string Validation_MustContainSpecial {
            get {
                return ResourceManager.GetString("Validation_MustContainSpecial", resourceCulture);
            }
        }
        
        public static string Validation_MustContainUpperCase {
            get {
                return ResourceManager.GetString("Validation_MustContainUpperCase", resourceCulture);
            }
        }
        
        public static string Validation_PasswordCannotBeEmpty {
            get {
                return ResourceManager.GetString("Validation_PasswordCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string Validation_PasswordDoNotMatch {
            get {
                return ResourceManager.GetString("Validation_PasswordDoNotMatch", resourceCulture);
            }
        }
        
        public static string Validation_PasswordDoesNotMeetRequirements {
            get {
                return ResourceManager.GetString("Validation_PasswordDoesNotMeetRequirements", resourceCulture);
            }
        }
        
        public static string Validation_PathAccessError {
            get {
                return ResourceManager.GetString("Validation_PathAccessError", resourceCulture);
            }
        }
        
        public static string Validation_PathDoesNotExist {
            get {
                return ResourceManager.GetString("Validation_PathDoesNotExist", resourceCulture);
            }
        }
        
        public static string Validation_PathTooLong {
            get {
                return ResourceManager.GetString("Validation_PathTooLong", resourceCulture);
            }
        }
        
        public static string Validation_RequiresAtLeast1Permission {
            get {
                return ResourceManager.GetString("Validation_RequiresAtLeast1Permission", resourceCulture);
            }
        }
        
        public static string Validation_SelectAtLeast1Analyzer {
            get {
                return ResourceManager.GetString("Validation_SelectAtLeast1Analyzer", resourceCulture);
            }
        }
        
        public static string Validation_SelectAtLeast1DataType {
            get {
                return ResourceManager.GetString("Validation_SelectAtLeast1DataType", resourceCulture);
            }
        }
        
        public static string Validation_SelectedTooManyAnalyzers {
            get {
                return ResourceManager.GetString("Validation_SelectedTooManyAnalyzers", resourceCulture);
            }
        }
        
        public static string Validation_SerialNumberFamily {
            get {
                return ResourceManager.GetString("Validation_SerialNumberFamily", resourceCulture);
            }
        }
        
        public static string Validation_SupportedCharactersList {
            get {
                return ResourceManager.GetString("Validation_SupportedCharactersList", resourceCulture);
            }
        }
        
        public static string Validation_UserExists {
            get {
                return ResourceManager.GetString("Validation_UserExists", resourceCulture);
            }
        }
        
        public static string Validation_UserNotFound {
            get {
                return ResourceManager.GetString("Validation_UserNotFound", resourceCulture);
            }
        }
        
        public static string Validation_ValueAlreadyExists {
            get {
                return ResourceManager.GetString("Validation_ValueAlreadyExists", resourceCulture);
            }
        }
        
        public static string Validation_ValueIsNotValidForFile {
            get {
                return ResourceManager.GetString("Validation_ValueIsNotValidForFile", resourceCulture);
            }
        }
        
        public static string Validation_ValueMustBeSelected {
            get {
                return ResourceManager.GetString("Validation_ValueMustBeSelected", resourceCulture);
            }
        }
        
        public static string Verification {
            get {
                return ResourceManager.GetString("Verification", resourceCulture);
            }
        }
        
        public static string VialMode_Autosampler {
            get {
                return ResourceManager.GetString("VialMode_Autosampler", resourceCulture);
            }
        }
        
        public static string VialMode_Averaged {
            get {
                return ResourceManager.GetString("VialMode_Averaged", resourceCulture);
            }
        }
        
        public static string VialMode_Grab {
            get {
                return ResourceManager.GetString("VialMode_Grab", resourceCulture);
            }
        }
        
        public static string VialMode_MultiGrab {
            get {
                return ResourceManager.GetString("VialMode_MultiGrab", resourceCulture);
            }
        }
        
        public static string VialMode_Online {
            get {
                return ResourceManager.GetString("VialMode_Online", resourceCulture);
            }
        }
        
        public static string VialMode_Timed {
            get {
                return ResourceManager.GetString("VialMode_Timed", resourceCulture);
            }
        }
        
        public static string VialPosition {
            get {
                return ResourceManager.GetString("VialPosition", resourceCulture);
            }
        }
        
        public static string Visibility_ErrorDebug {
            get {
                return ResourceManager.GetString("Visibility_ErrorDebug", resourceCulture);
            }
        }
        
        public static string Warning_ChangesNotApplied {
            get {
                return ResourceManager.GetString("Warning_ChangesNotApplied", resourceCulture);
            }
        }
        
        public static string WindowsUsername {
            get {
                return ResourceManager.GetString("WindowsUsername", resourceCulture);
            }
        }
        
        public static string btn_Accept {
            get {
                return ResourceManager.GetString("btn_Accept", resourceCulture);
            }
        }
        
        public static string btn_Activate {
            get {
                return ResourceManager.GetString("btn_Activate", resourceCulture);
            }
        }
        
        public static string btn_Apply {
            get {
                return ResourceManager.GetString("btn_Apply", resourceCulture);
            }
        }
        
        public static string btn_Approve {
            get {
                return ResourceManager.GetString("btn_Approve", resourceCulture);
            }
        }
        
        public static string btn_Archive {
            get {
                return ResourceManager.GetString("btn_Archive", resourceCulture);
            }
        }
        
        public static string btn_Backup {
            get {
                return ResourceManager.GetString("btn_Backup", resourceCulture);
            }
        }
        
        public static string btn_Cancel {
            get {
                return ResourceManager.GetString("btn_Cancel", resourceCulture);
            }
        }
        
        public static string btn_Close {
            get {
                return ResourceManager.GetString("btn_Close", resourceCulture);
            }
        }
        
        public static string btn_CreateReport {
            get {
                return ResourceManager.GetString("btn_CreateReport", resourceCulture);
            }
        }
        
        public static string btn_Delete {
            get {
                return ResourceManager.GetString("btn_Delete", resourceCulture);
            }
        }
        
        public static string btn_Discard {
            get {
                return ResourceManager.GetString("btn_Discard", resourceCulture);
            }
        }
        
        public static string btn_Exit {
            get {
                return ResourceManager.GetString("btn_Exit", resourceCulture);
            }
        }
        
        public static string btn_Export {
            get {
                return ResourceManager.GetString("btn_Export", resourceCulture);
            }
        }
        
        public static string btn_Import {
            get {
                return ResourceManager.GetString("btn_Import", resourceCulture);
            }
        }
        
        public static string btn_Login {
            get {
                return ResourceManager.GetString("btn_Login", resourceCulture);
            }
        }
        
        public static string btn_Okay {
            get {
                return ResourceManager.GetString("btn_Okay", resourceCulture);
            }
        }
        
        public static string btn_Restore {
            get {
                return ResourceManager.GetString("btn_Restore", resourceCulture);
            }
        }
        
        public static string btn_Review {
            get {
                return ResourceManager.GetString("btn_Review", resourceCulture);
            }
        }
        
        public static string btn_Save {
            get {
                return ResourceManager.GetString("btn_Save", resourceCulture);
            }
        }
        
        public static string btn_UpdateActivations {
            get {
                return ResourceManager.GetString("btn_UpdateActivations", resourceCulture);
            }
        }
        
        public static string rCond {
            get {
                return ResourceManager.GetString("rCond", resourceCulture);
            }
        }
        
        public static string tCond {
            get {
                return ResourceManager.GetString("tCond", resourceCulture);
            }
        }
        
        public static string tRes {
            get {
                return ResourceManager.GetString("tRes", resourceCulture);
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string ApplicationPassword {
            get {
                return ResourceManager.GetString("ApplicationPassword", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Settings_DisplayedAppData {
            get {
                return ResourceManager.GetString("Settings_DisplayedAppData", resourceCulture);
            }
        }
        
        public static string Settings_DisplayedPrintData {
            get {
                return ResourceManager.GetString("Settings_DisplayedPrintData", resourceCulture);
            }
        }
        
        public static string Settings_DisplayedExportData {
            get {
                return ResourceManager.GetString("Settings_DisplayedExportData", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string CloseArchive {
            get {
                return ResourceManager.GetString("CloseArchive", resourceCulture);
            }
        }
    }
}
