namespace SelvaRa.Localization {

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class DpResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DpResources() {
        }
        
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvaRa.Localization.DataPro.DpResources", typeof(DpResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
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
        
        public static string AccessLevelDialog_colRole {
            get {
                return ResourceManager.GetString("AccessLevelDialog_colRole", resourceCulture);
            }
        }
        
        public static string AccessLevelDialog_lblAvailable {
            get {
                return ResourceManager.GetString("AccessLevelDialog_lblAvailable", resourceCulture);
            }
        }

        public static string AccessLevelDialog_lblLevelName {
            get {
                return ResourceManager.GetString("AccessLevelDialog_lblLevelName", resourceCulture);
            }
        }
        
        public static string AccessLevelDialog_lblRoles {
            get {
                return ResourceManager.GetString("AccessLevelDialog_lblRoles", resourceCulture);
            }
        }
        
        public static string AccessLevelDialog_lblSelected {
            get {
                return ResourceManager.GetString("AccessLevelDialog_lblSelected", resourceCulture);
            }
        }

        public static string AccessLevelDialog_title {
            get {
                return ResourceManager.GetString("AccessLevelDialog_title", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_lblName {
            get {
                return ResourceManager.GetString("AccessLevelVM_lblName", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_lblRoleCount {
            get {
                return ResourceManager.GetString("AccessLevelVM_lblRoleCount", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_lblUserCount {
            get {
                return ResourceManager.GetString("AccessLevelVM_lblUserCount", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgAppliedRole {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgAppliedRole", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgFieldLength {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgFieldLength", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgFieldRequired {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgFieldRequired", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgInvalidConfig {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgInvalidConfig", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgInvalidName {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgInvalidName", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgMissingRecord {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgMissingRecord", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgNameExists {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgNameExists", resourceCulture);
            }
        }
        
        public static string AccessLevelVM_msgOneRole {
            get {
                return ResourceManager.GetString("AccessLevelVM_msgOneRole", resourceCulture);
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
        
        public static string ActivationDialog_btnActivate {
            get {
                return ResourceManager.GetString("ActivationDialog_btnActivate", resourceCulture);
            }
        }
        
        public static string ActivationDialog_lblActivationCode {
            get {
                return ResourceManager.GetString("ActivationDialog_lblActivationCode", resourceCulture);
            }
        }
        
        public static string ActivationDialog_lblDataGuard {
            get {
                return ResourceManager.GetString("ActivationDialog_lblDataGuard", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lbl1HrMin {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lbl1HrMin", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lbl1Min {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lbl1Min", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lblHrMin {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lblHrMin", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lblHrMinSec {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lblHrMinSec", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lblMin {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lblMin", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lblMinSec {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lblMinSec", resourceCulture);
            }
        }
        
        public static string ActiveRunInfo_lblSec {
            get {
                return ResourceManager.GetString("ActiveRunInfo_lblSec", resourceCulture);
            }
        }
        
        public static string Alert_ApplicationExitConfirmation_Protocol {
            get {
                return ResourceManager.GetString("Alert_ApplicationExitConfirmation_Protocol", resourceCulture);
            }
        }
        
        public static string Alert_ApplicationExitConfirmation_StackProtocol {
            get {
                return ResourceManager.GetString("Alert_ApplicationExitConfirmation_StackProtocol", resourceCulture);
            }
        }
        
        public static string Alert_AreYouSure {
            get {
                return ResourceManager.GetString("Alert_AreYouSure", resourceCulture);
            }
        }
        
        public static string AlertExport_colClearedBy {
            get {
                return ResourceManager.GetString("AlertExport_colClearedBy", resourceCulture);
            }
        }
        
        public static string AlertExport_colClearedByAnalyzer {
            get {
                return ResourceManager.GetString("AlertExport_colClearedByAnalyzer", resourceCulture);
            }
        }
        
        public static string AlertExport_colClearedDate {
            get {
                return ResourceManager.GetString("AlertExport_colClearedDate", resourceCulture);
            }
        }
        
        public static string AlertExport_colDescription {
            get {
                return ResourceManager.GetString("AlertExport_colDescription", resourceCulture);
            }
        }
        
        public static string AlertExport_colErrorCode {
            get {
                return ResourceManager.GetString("AlertExport_colErrorCode", resourceCulture);
            }
        }
        
        public static string AlertExport_colEventDate {
            get {
                return ResourceManager.GetString("AlertExport_colEventDate", resourceCulture);
            }
        }
        
        public static string AlertExport_colFileName {
            get {
                return ResourceManager.GetString("AlertExport_colFileName", resourceCulture);
            }
        }
        
        public static string AlertExport_colLineNumber {
            get {
                return ResourceManager.GetString("AlertExport_colLineNumber", resourceCulture);
            }
        }
        
        public static string AlertExport_colMessage {
            get {
                return ResourceManager.GetString("AlertExport_colMessage", resourceCulture);
            }
        }
        
        public static string AlertExport_colModule {
            get {
                return ResourceManager.GetString("AlertExport_colModule", resourceCulture);
            }
        }
        
        public static string AlertExport_colSeverity {
            get {
                return ResourceManager.GetString("AlertExport_colSeverity", resourceCulture);
            }
        }
        
        public static string AlertExport_colTaskName {
            get {
                return ResourceManager.GetString("AlertExport_colTaskName", resourceCulture);
            }
        }
        
        public static string AlertsListVM_lblAnalyzerID {
            get {
                return ResourceManager.GetString("AlertsListVM_lblAnalyzerID", resourceCulture);
            }
        }
        
        public static string AlertsListVM_lblClearedDate {
            get {
                return ResourceManager.GetString("AlertsListVM_lblClearedDate", resourceCulture);
            }
        }
        
        public static string AlertsListVM_lblClearedFirstName {
            get {
                return ResourceManager.GetString("AlertsListVM_lblClearedFirstName", resourceCulture);
            }
        }
        
        public static string AlertsListVM_lblClearedLastName {
            get {
                return ResourceManager.GetString("AlertsListVM_lblClearedLastName", resourceCulture);
            }
        }
        
        public static string AlertsListVM_lblClearedMI {
            get {
                return ResourceManager.GetString("AlertsListVM_lblClearedMI", resourceCulture);
            }
        }
        
        public static string AlertsPanel_lblAlerts {
            get {
                return ResourceManager.GetString("AlertsPanel_lblAlerts", resourceCulture);
            }
        }
        
        public static string AlertsPanel_lblErrorNumber {
            get {
                return ResourceManager.GetString("AlertsPanel_lblErrorNumber", resourceCulture);
            }
        }
        
        public static string AlertsPanel_lblNoErrors {
            get {
                return ResourceManager.GetString("AlertsPanel_lblNoErrors", resourceCulture);
            }
        }
        
        public static string AlertsPanel_lblWarningNumber {
            get {
                return ResourceManager.GetString("AlertsPanel_lblWarningNumber", resourceCulture);
            }
        }
        
        public static string AlertsReport_lblClearedBy {
            get {
                return ResourceManager.GetString("AlertsReport_lblClearedBy", resourceCulture);
            }
        }
        
        public static string AlertsReport_lblClearedByAnalyzer {
            get {
                return ResourceManager.GetString("AlertsReport_lblClearedByAnalyzer", resourceCulture);
            }
        }
        
        public static string AlertsReport_lblClearedDate {
            get {
                return ResourceManager.GetString("AlertsReport_lblClearedDate", resourceCulture);
            }
        }
        
        public static string AlertsReport_lblErrorCode {
            get {
                return ResourceManager.GetString("AlertsReport_lblErrorCode", resourceCulture);
            }
        }
        
        public static string AlertsReport_lblFiltered {
            get {
                return ResourceManager.GetString("AlertsReport_lblFiltered", resourceCulture);
            }
        }
        
        public static string AlertSync_cannotSyncCaption {
            get {
                return ResourceManager.GetString("AlertSync_cannotSyncCaption", resourceCulture);
            }
        }
        
        public static string AlertSync_cannotSyncMessage {
            get {
                return ResourceManager.GetString("AlertSync_cannotSyncMessage", resourceCulture);
            }
        }
        
        public static string AlertSync_successfulSyncCaption {
            get {
                return ResourceManager.GetString("AlertSync_successfulSyncCaption", resourceCulture);
            }
        }
        
        public static string AlertSync_successfulSyncMessage {
            get {
                return ResourceManager.GetString("AlertSync_successfulSyncMessage", resourceCulture);
            }
        }
        
        public static string AnalyzerServices_lblUnknown {
            get {
                return ResourceManager.GetString("AnalyzerServices_lblUnknown", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_lblNoAnalyzer {
            get {
                return ResourceManager.GetString("AnalyzerVM_lblNoAnalyzer", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_lblNoConnection {
            get {
                return ResourceManager.GetString("AnalyzerVM_lblNoConnection", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_lblUpgrade {
            get {
                return ResourceManager.GetString("AnalyzerVM_lblUpgrade", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_lblUpgradeProgress {
            get {
                return ResourceManager.GetString("AnalyzerVM_lblUpgradeProgress", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_msgFlushNeeded {
            get {
                return ResourceManager.GetString("AnalyzerVM_msgFlushNeeded", resourceCulture);
            }
        }
        
        public static string AnalyzerVM_msgUpgradeTransferDone {
            get {
                return ResourceManager.GetString("AnalyzerVM_msgUpgradeTransferDone", resourceCulture);
            }
        }
        
        public static string AnotherInstanceOfDataPro {
            get {
                return ResourceManager.GetString("AnotherInstanceOfDataPro", resourceCulture);
            }
        }
        
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        public static string AuditEvent_AcceptSystemProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_AcceptSystemProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_AcceptSystemProtocolAuto {
            get {
                return ResourceManager.GetString("AuditEvent_AcceptSystemProtocolAuto", resourceCulture);
            }
        }
        
        public static string AuditEvent_ActivateVSP2 {
            get {
                return ResourceManager.GetString("AuditEvent_ActivateVSP2", resourceCulture);
            }
        }
        
        public static string AuditEvent_AddFavoriteMethod {
            get {
                return ResourceManager.GetString("AuditEvent_AddFavoriteMethod", resourceCulture);
            }
        }
        
        public static string AuditEvent_AddFavoriteProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_AddFavoriteProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_AddRole {
            get {
                return ResourceManager.GetString("AuditEvent_AddRole", resourceCulture);
            }
        }
        
        public static string AuditEvent_ApprovedUnsavedProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ApprovedUnsavedProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_CancelFirmwareUpgrade {
            get {
                return ResourceManager.GetString("AuditEvent_CancelFirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string AuditEvent_CancelSyringeFlush {
            get {
                return ResourceManager.GetString("AuditEvent_CancelSyringeFlush", resourceCulture);
            }
        }
        
        public static string AuditEvent_CancelSystemProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_CancelSystemProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_CancelSystemProtocolAuto {
            get {
                return ResourceManager.GetString("AuditEvent_CancelSystemProtocolAuto", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAccessLevelName {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAccessLevelName", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAddBlankSignature {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAddBlankSignature", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAllowProtocolResultComments {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAllowProtocolResultComments", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAnalyzerSettings {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAnalyzerSettings", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeArchiveAfter {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeArchiveAfter", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeArchiveInterval {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeArchiveInterval", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeArchivePath {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeArchivePath", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAssignedUserLevel {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAssignedUserLevel", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoArchiveEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoArchiveEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoBackupEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoBackupEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoExportEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoExportEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoExportPath {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoExportPath", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoPrintEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoPrintEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeAutoTagResults {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeAutoTagResults", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeBackupInterval {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeBackupInterval", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeBackupPath {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeBackupPath", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeColumnVisibility {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeColumnVisibility", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeCondAlgorithm {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeCondAlgorithm", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeCondLinearCoefficient {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeCondLinearCoefficient", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDataGuardTabTimeout {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDataGuardTabTimeout", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDataGuardTabTimeoutEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDataGuardTabTimeoutEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDateDisplayFormat {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDateDisplayFormat", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultAcidRate {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultAcidRate", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultAutoreagent {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultAutoreagent", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultFlushTime {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultFlushTime", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultOxidRate {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultOxidRate", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultRejects {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultRejects", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDefaultRepeats {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDefaultRepeats", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDilutionRatio {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDilutionRatio", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDisplayAlerts {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDisplayAlerts", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeDisplayConsumables {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeDisplayConsumables", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangedShowUsernameAuditTrail {
            get {
                return ResourceManager.GetString("AuditEvent_ChangedShowUsernameAuditTrail", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangedShowUsernameDataManagement {
            get {
                return ResourceManager.GetString("AuditEvent_ChangedShowUsernameDataManagement", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangedShowUsernameESign {
            get {
                return ResourceManager.GetString("AuditEvent_ChangedShowUsernameESign", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangedShowUsernameFavorites {
            get {
                return ResourceManager.GetString("AuditEvent_ChangedShowUsernameFavorites", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangedUseSignerElectronicSignature {
            get {
                return ResourceManager.GetString("AuditEvent_ChangedUseSignerElectronicSignature", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeIsCommentRequired {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeIsCommentRequired", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeLanguage {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeLanguage", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeMaxNumberProtocolResultComments {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeMaxNumberProtocolResultComments", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeMaxSignaturesPerProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeMaxSignaturesPerProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeMaxSignaturesPerUser {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeMaxSignaturesPerUser", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordExpDays {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordExpDays", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordExpEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordExpEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordLockoutEnabled {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordLockoutEnabled", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMaxFailures {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMaxFailures", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMaxLength {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMaxLength", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMinLength {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMinLength", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMinLowerCase {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMinLowerCase", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMinNumeric {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMinNumeric", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMinSpecial {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMinSpecial", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordMinUpperCase {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordMinUpperCase", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePasswordUniqueEntries {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePasswordUniqueEntries", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePrintGraphSettings {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePrintGraphSettings", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePrintPath {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePrintPath", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangePrintRejects {
            get {
                return ResourceManager.GetString("AuditEvent_ChangePrintRejects", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeReportHeader {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeReportHeader", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeTimeDisplayFormat {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeTimeDisplayFormat", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUseMaxSignaturesPerProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUseMaxSignaturesPerProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUseMaxSignaturesPerUser {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUseMaxSignaturesPerUser", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUserNameMaxLength {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUserNameMaxLength", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUserNameMinLength {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUserNameMinLength", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUserPassword {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUserPassword", resourceCulture);
            }
        }
        
        public static string AuditEvent_ChangeUserStatus {
            get {
                return ResourceManager.GetString("AuditEvent_ChangeUserStatus", resourceCulture);
            }
        }
        
        public static string AuditEvent_ClearAllAnalyzerAlerts {
            get {
                return ResourceManager.GetString("AuditEvent_ClearAllAnalyzerAlerts", resourceCulture);
            }
        }
        
        public static string AuditEvent_ClearAnalyzerAlert {
            get {
                return ResourceManager.GetString("AuditEvent_ClearAnalyzerAlert", resourceCulture);
            }
        }
        
        public static string AuditEvent_CreateAccessLevel {
            get {
                return ResourceManager.GetString("AuditEvent_CreateAccessLevel", resourceCulture);
            }
        }
        
        public static string AuditEvent_CreateMethod {
            get {
                return ResourceManager.GetString("AuditEvent_CreateMethod", resourceCulture);
            }
        }
        
        public static string AuditEvent_CreateProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_CreateProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_CreateStackProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_CreateStackProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_CreateUser {
            get {
                return ResourceManager.GetString("AuditEvent_CreateUser", resourceCulture);
            }
        }
        
        public static string AuditEvent_CustomSystemProtocolDefined {
            get {
                return ResourceManager.GetString("AuditEvent_CustomSystemProtocolDefined", resourceCulture);
            }
        }
        
        public static string AuditEvent_DataGuardActivated {
            get {
                return ResourceManager.GetString("AuditEvent_DataGuardActivated", resourceCulture);
            }
        }
        
        public static string AuditEvent_DeleteAccessLevel {
            get {
                return ResourceManager.GetString("AuditEvent_DeleteAccessLevel", resourceCulture);
            }
        }
        
        public static string AuditEvent_DeleteMethod {
            get {
                return ResourceManager.GetString("AuditEvent_DeleteMethod", resourceCulture);
            }
        }
        
        public static string AuditEvent_DeleteProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_DeleteProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_DeleteStackProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_DeleteStackProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_DisableDuplexPrinting {
            get {
                return ResourceManager.GetString("AuditEvent_DisableDuplexPrinting", resourceCulture);
            }
        }
        
        public static string AuditEvent_EnableRemoteConnection {
            get {
                return ResourceManager.GetString("AuditEvent_EnableRemoteConnection", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExpiredPassword {
            get {
                return ResourceManager.GetString("AuditEvent_ExpiredPassword", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportAlerts {
            get {
                return ResourceManager.GetString("AuditEvent_ExportAlerts", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportAuditTrail {
            get {
                return ResourceManager.GetString("AuditEvent_ExportAuditTrail", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportCondTable {
            get {
                return ResourceManager.GetString("AuditEvent_ExportCondTable", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportErrors {
            get {
                return ResourceManager.GetString("AuditEvent_ExportErrors", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ExportProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_ExportResults {
            get {
                return ResourceManager.GetString("AuditEvent_ExportResults", resourceCulture);
            }
        }
        
        public static string AuditEvent_FlushSyringe {
            get {
                return ResourceManager.GetString("AuditEvent_FlushSyringe", resourceCulture);
            }
        }
        
        public static string AuditEvent_FSERegistration {
            get {
                return ResourceManager.GetString("AuditEvent_FSERegistration", resourceCulture);
            }
        }
        
        public static string AuditEvent_ImportFile {
            get {
                return ResourceManager.GetString("AuditEvent_ImportFile", resourceCulture);
            }
        }
        
        public static string AuditEvent_ImportProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ImportProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_InvalidAccessLevel {
            get {
                return ResourceManager.GetString("AuditEvent_InvalidAccessLevel", resourceCulture);
            }
        }
        
        public static string AuditEvent_InvalidSignature {
            get {
                return ResourceManager.GetString("AuditEvent_InvalidSignature", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallAcid {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallAcid", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallChemicalTrap {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallChemicalTrap", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallDeGasser {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallDeGasser", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallDiaphragm {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallDiaphragm", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallLamp {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallLamp", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallOxid {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallOxid", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallPump {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallPump", resourceCulture);
            }
        }
        
        public static string AuditEvent_M9InstallResinBed {
            get {
                return ResourceManager.GetString("AuditEvent_M9InstallResinBed", resourceCulture);
            }
        }
        
        public static string AuditEvent_ManualArchiveComplete {
            get {
                return ResourceManager.GetString("AuditEvent_ManualArchiveComplete", resourceCulture);
            }
        }
        
        public static string AuditEvent_ManualBackupComplete {
            get {
                return ResourceManager.GetString("AuditEvent_ManualBackupComplete", resourceCulture);
            }
        }
        
        public static string AuditEvent_ModifyMethod {
            get {
                return ResourceManager.GetString("AuditEvent_ModifyMethod", resourceCulture);
            }
        }
        
        public static string AuditEvent_ModifyStackProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ModifyStackProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_MoveAutosampler {
            get {
                return ResourceManager.GetString("AuditEvent_MoveAutosampler", resourceCulture);
            }
        }
        
        public static string AuditEvent_PauseProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_PauseProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_PauseStack {
            get {
                return ResourceManager.GetString("AuditEvent_PauseStack", resourceCulture);
            }
        }
        
        public static string AuditEvent_PerformAutoArchive {
            get {
                return ResourceManager.GetString("AuditEvent_PerformAutoArchive", resourceCulture);
            }
        }
        
        public static string AuditEvent_PerformAutoBackup {
            get {
                return ResourceManager.GetString("AuditEvent_PerformAutoBackup", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintAlerts {
            get {
                return ResourceManager.GetString("AuditEvent_PrintAlerts", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintAuditTrail {
            get {
                return ResourceManager.GetString("AuditEvent_PrintAuditTrail", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintCondTable {
            get {
                return ResourceManager.GetString("AuditEvent_PrintCondTable", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintErrors {
            get {
                return ResourceManager.GetString("AuditEvent_PrintErrors", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintMethods {
            get {
                return ResourceManager.GetString("AuditEvent_PrintMethods", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_PrintProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintResults {
            get {
                return ResourceManager.GetString("AuditEvent_PrintResults", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintStackProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_PrintStackProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_PrintUsers {
            get {
                return ResourceManager.GetString("AuditEvent_PrintUsers", resourceCulture);
            }
        }
        
        public static string AuditEvent_RemoveRole {
            get {
                return ResourceManager.GetString("AuditEvent_RemoveRole", resourceCulture);
            }
        }
        
        public static string AuditEvent_RestoreComplete {
            get {
                return ResourceManager.GetString("AuditEvent_RestoreComplete", resourceCulture);
            }
        }
        
        public static string AuditEvent_ResumeProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_ResumeProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_ResumeStack {
            get {
                return ResourceManager.GetString("AuditEvent_ResumeStack", resourceCulture);
            }
        }
        
        public static string AuditEvent_ReuseDataGuardID {
            get {
                return ResourceManager.GetString("AuditEvent_ReuseDataGuardID", resourceCulture);
            }
        }
        
        public static string AuditEvent_RunEmergencyProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_RunEmergencyProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_RunProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_RunProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_RunStack {
            get {
                return ResourceManager.GetString("AuditEvent_RunStack", resourceCulture);
            }
        }
        
        public static string AuditEvent_RunSystemProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_RunSystemProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_SignProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_SignProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_SignResult {
            get {
                return ResourceManager.GetString("AuditEvent_SignResult", resourceCulture);
            }
        }
        
        public static string AuditEvent_StartFirmwareUpgrade {
            get {
                return ResourceManager.GetString("AuditEvent_StartFirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string AuditEvent_StopProtocol {
            get {
                return ResourceManager.GetString("AuditEvent_StopProtocol", resourceCulture);
            }
        }
        
        public static string AuditEvent_StopStack {
            get {
                return ResourceManager.GetString("AuditEvent_StopStack", resourceCulture);
            }
        }
        
        public static string AuditEvent_UpgradeFirmwareComplete {
            get {
                return ResourceManager.GetString("AuditEvent_UpgradeFirmwareComplete", resourceCulture);
            }
        }
        
        public static string AuditEvent_UserNotActive {
            get {
                return ResourceManager.GetString("AuditEvent_UserNotActive", resourceCulture);
            }
        }
    }
}
