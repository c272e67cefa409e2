namespace SelvaRa.Localization {
    public partial class DpResources {

        public static string Maintenance_btnArchive {
            get {
                return ResourceManager.GetString("Maintenance_btnArchive", resourceCulture);
            }
        }
        
        public static string Maintenance_btnBackup {
            get {
                return ResourceManager.GetString("Maintenance_btnBackup", resourceCulture);
            }
        }

        public static string Maintenance_btnBothSyringes {
            get {
                return ResourceManager.GetString("Maintenance_btnBothSyringes", resourceCulture);
            }
        }

        public static string Maintenance_btnCancelSyringeFlush {
            get {
                return ResourceManager.GetString("Maintenance_btnCancelSyringeFlush", resourceCulture);
            }
        }

        public static string Maintenance_btnHomeAutosampler {
            get {
                return ResourceManager.GetString("Maintenance_btnHomeAutosampler", resourceCulture);
            }
        }

        public static string Maintenance_btnLowerNeedle {
            get {
                return ResourceManager.GetString("Maintenance_btnLowerNeedle", resourceCulture);
            }
        }

        public static string Maintenance_btnMove {
            get {
                return ResourceManager.GetString("Maintenance_btnMove", resourceCulture);
            }
        }

        public static string Maintenance_btnOxidSyringe {
            get {
                return ResourceManager.GetString("Maintenance_btnOxidSyringe", resourceCulture);
            }
        }

        public static string Maintenance_btnRaiseNeedle {
            get {
                return ResourceManager.GetString("Maintenance_btnRaiseNeedle", resourceCulture);
            }
        }

        public static string Maintenance_btnRestore {
            get {
                return ResourceManager.GetString("Maintenance_btnRestore", resourceCulture);
            }
        }

        public static string Maintenance_btnRunSyringeFlush {
            get {
                return ResourceManager.GetString("Maintenance_btnRunSyringeFlush", resourceCulture);
            }
        }

        public static string Maintenance_btnUpgrade {
            get {
                return ResourceManager.GetString("Maintenance_btnUpgrade", resourceCulture);
            }
        }

        public static string Maintenance_colAnalyzer {
            get {
                return ResourceManager.GetString("Maintenance_colAnalyzer", resourceCulture);
            }
        }

        public static string Maintenance_colClearedByAnalyzer {
            get {
                return ResourceManager.GetString("Maintenance_colClearedByAnalyzer", resourceCulture);
            }
        }
        
        public static string Maintenance_colClearedByDataPro {
            get {
                return ResourceManager.GetString("Maintenance_colClearedByDataPro", resourceCulture);
            }
        }

        public static string Maintenance_colClearedOn {
            get {
                return ResourceManager.GetString("Maintenance_colClearedOn", resourceCulture);
            }
        }

        public static string Maintenance_colDate {
            get {
                return ResourceManager.GetString("Maintenance_colDate", resourceCulture);
            }
        }

        public static string Maintenance_colDescription {
            get {
                return ResourceManager.GetString("Maintenance_colDescription", resourceCulture);
            }
        }

        public static string Maintenance_colErrorCode {
            get {
                return ResourceManager.GetString("Maintenance_colErrorCode", resourceCulture);
            }
        }

        public static string Maintenance_colMessage {
            get {
                return ResourceManager.GetString("Maintenance_colMessage", resourceCulture);
            }
        }

        public static string Maintenance_colModule {
            get {
                return ResourceManager.GetString("Maintenance_colModule", resourceCulture);
            }
        }

        public static string Maintenance_colSeverity {
            get {
                return ResourceManager.GetString("Maintenance_colSeverity", resourceCulture);
            }
        }

        public static string Maintenance_colSource {
            get {
                return ResourceManager.GetString("Maintenance_colSource", resourceCulture);
            }
        }

        public static string Maintenance_lblAdministrativeControls {
            get {
                return ResourceManager.GetString("Maintenance_lblAdministrativeControls", resourceCulture);
            }
        }

        public static string Maintenance_lblAnalyzerAlerts {
            get {
                return ResourceManager.GetString("Maintenance_lblAnalyzerAlerts", resourceCulture);
            }
        }

        public static string Maintenance_lblArchiving {
            get {
                return ResourceManager.GetString("Maintenance_lblArchiving", resourceCulture);
            }
        }

        public static string Maintenance_lblAutosampler {
            get {
                return ResourceManager.GetString("Maintenance_lblAutosampler", resourceCulture);
            }
        }

        public static string Maintenance_lblCommands {
            get {
                return ResourceManager.GetString("Maintenance_lblCommands", resourceCulture);
            }
        }

        public static string Maintenance_lblDatabase {
            get {
                return ResourceManager.GetString("Maintenance_lblDatabase", resourceCulture);
            }
        }

        public static string Maintenance_lblDataProErrors {
            get {
                return ResourceManager.GetString("Maintenance_lblDataProErrors", resourceCulture);
            }
        }

        public static string Maintenance_lblDate {
            get {
                return ResourceManager.GetString("Maintenance_lblDate", resourceCulture);
            }
        }

        public static string Maintenance_lblDays {
            get {
                return ResourceManager.GetString("Maintenance_lblDays", resourceCulture);
            }
        }

        public static string Maintenance_lblDescription {
            get {
                return ResourceManager.GetString("Maintenance_lblDescription", resourceCulture);
            }
        }

        public static string Maintenance_lblDetails {
            get {
                return ResourceManager.GetString("Maintenance_lblDetails", resourceCulture);
            }
        }

        public static string Maintenance_lblError {
            get {
                return ResourceManager.GetString("Maintenance_lblError", resourceCulture);
            }
        }

        public static string Maintenance_lblExpires {
            get {
                return ResourceManager.GetString("Maintenance_lblExpires", resourceCulture);
            }
        }

        public static string Maintenance_lblFirmware {
            get {
                return ResourceManager.GetString("Maintenance_lblFirmware", resourceCulture);
            }
        }

        public static string Maintenance_lblFlushTimeRemaining {
            get {
                return ResourceManager.GetString("Maintenance_lblFlushTimeRemaining", resourceCulture);
            }
        }

        public static string Maintenance_lblInstalled {
            get {
                return ResourceManager.GetString("Maintenance_lblInstalled", resourceCulture);
            }
        }
        
        public static string Maintenance_lblLastArchived {
            get {
                return ResourceManager.GetString("Maintenance_lblLastArchived", resourceCulture);
            }
        }

        public static string Maintenance_lblLastBackup {
            get {
                return ResourceManager.GetString("Maintenance_lblLastBackup", resourceCulture);
            }
        }

        public static string Maintenance_lblLotNumber {
            get {
                return ResourceManager.GetString("Maintenance_lblLotNumber", resourceCulture);
            }
        }

        public static string Maintenance_lblMessage {
            get {
                return ResourceManager.GetString("Maintenance_lblMessage", resourceCulture);
            }
        }

        public static string Maintenance_lblModule {
            get {
                return ResourceManager.GetString("Maintenance_lblModule", resourceCulture);
            }
        }

        public static string Maintenance_lblMoveToRack {
            get {
                return ResourceManager.GetString("Maintenance_lblMoveToRack", resourceCulture);
            }
        }
        
        public static string Maintenance_lblNumFlushes {
            get {
                return ResourceManager.GetString("Maintenance_lblNumFlushes", resourceCulture);
            }
        }

        public static string Maintenance_lblPartNumber {
            get {
                return ResourceManager.GetString("Maintenance_lblPartNumber", resourceCulture);
            }
        }

        public static string Maintenance_lblRemaining {
            get {
                return ResourceManager.GetString("Maintenance_lblRemaining", resourceCulture);
            }
        }

        public static string Maintenance_lblSeverity {
            get {
                return ResourceManager.GetString("Maintenance_lblSeverity", resourceCulture);
            }
        }

        public static string Maintenance_lblSyringeFlush {
            get {
                return ResourceManager.GetString("Maintenance_lblSyringeFlush", resourceCulture);
            }
        }

        public static string Maintenance_lblVersions {
            get {
                return ResourceManager.GetString("Maintenance_lblVersions", resourceCulture);
            }
        }

        public static string Maintenance_lblVial {
            get {
                return ResourceManager.GetString("Maintenance_lblVial", resourceCulture);
            }
        }

        public static string Maintenance_MaintenanceDisabled {
            get {
                return ResourceManager.GetString("Maintenance_MaintenanceDisabled", resourceCulture);
            }
        }

        public static string Maintenance_msgArchivedData {
            get {
                return ResourceManager.GetString("Maintenance_msgArchivedData", resourceCulture);
            }
        }

        public static string Maintenance_msgArchiveFailed {
            get {
                return ResourceManager.GetString("Maintenance_msgArchiveFailed", resourceCulture);
            }
        }

        public static string Maintenance_msgArchiveSuccess {
            get {
                return ResourceManager.GetString("Maintenance_msgArchiveSuccess", resourceCulture);
            }
        }

        public static string Maintenance_msgInvalidBackupFile { 
            get {
                return ResourceManager.GetString("Maintenance_msgInvalidBackupFile", resourceCulture);
            }
        }

        public static string Maintenance_msgNotConnected {
            get {
                return ResourceManager.GetString("Maintenance_msgNotConnected", resourceCulture);
            }
        }

        public static string Maintenance_msgSaveArchiveFailed {
            get {
                return ResourceManager.GetString("Maintenance_msgSaveArchiveFailed", resourceCulture);
            }
        }

        public static string Maintenance_tabAlerts {
            get {
                return ResourceManager.GetString("Maintenance_tabAlerts", resourceCulture);
            }
        }

        public static string Maintenance_tabConsumables {
            get {
                return ResourceManager.GetString("Maintenance_tabConsumables", resourceCulture);
            }
        }

        public static string Maintenance_tabControls {
            get {
                return ResourceManager.GetString("Maintenance_tabControls", resourceCulture);
            }
        }

        public static string Maintenance_tabInstrument {
            get {
                return ResourceManager.GetString("Maintenance_tabInstrument", resourceCulture);
            }
        }

        public static string MaintenanceVM_ClearAllAlerts {
            get {
                return ResourceManager.GetString("MaintenanceVM_ClearAllAlerts", resourceCulture);
            }
        }

        public static string MaintenanceVM_ConfirmClearAllAlerts {
            get {
                return ResourceManager.GetString("MaintenanceVM_ConfirmClearAllAlerts", resourceCulture);
            }
        }

        public static string MaintenanceVM_filterFirmwareUpgrade {
            get {
                return ResourceManager.GetString("MaintenanceVM_filterFirmwareUpgrade", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblArchiveFile {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblArchiveFile", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblArchiveOlderThan {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblArchiveOlderThan", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblArchiveRecords {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblArchiveRecords", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblBackupFiles {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblBackupFiles", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblBackupRecords {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblBackupRecords", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblExportRecords {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblExportRecords", resourceCulture);
            }
        }

        public static string MaintenanceVM_lblQuestion {
            get {
                return ResourceManager.GetString("MaintenanceVM_lblQuestion", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgAddedRuns {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgAddedRuns", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgArchivePath {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgArchivePath", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgArchiveSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgArchiveSuccess", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgBackupPath {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgBackupPath", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgBackupSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgBackupSuccess", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgDatabaseError {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgDatabaseError", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgDatabaseRestore {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgDatabaseRestore", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgErrorExportPath {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgErrorExportPath", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgExportAlertsSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgExportAlertsSuccess", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgExportErrorsSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgExportErrorsSuccess", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgInsufficientSpace {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgInsufficientSpace", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgNoBackupDate {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgNoBackupDate", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgNoSpaceArchive {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgNoSpaceArchive", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRemovedRuns {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRemovedRuns", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestart {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestart", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestartArchive {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestartArchive", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestoreArchiveBackupFailed {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestoreArchiveBackupFailed", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestoreCorrupt {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestoreCorrupt", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestoredBy {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestoredBy", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestoreSingleUser {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestoreSingleUser", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgRestoreSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgRestoreSuccess", resourceCulture);
            }
        }

        public static string MaintenanceVM_msgUpgradeSuccess {
            get {
                return ResourceManager.GetString("MaintenanceVM_msgUpgradeSuccess", resourceCulture);
            }
        }

        public static string MainVM_lblAnalyzer {
            get {
                return ResourceManager.GetString("MainVM_lblAnalyzer", resourceCulture);
            }
        }

        public static string MainVM_lblConnected {
            get {
                return ResourceManager.GetString("MainVM_lblConnected", resourceCulture);
            }
        }

        public static string MainVM_lblConnecting {
            get {
                return ResourceManager.GetString("MainVM_lblConnecting", resourceCulture);
            }
        }

        public static string MainVM_lblConnectingAnalyzers {
            get {
                return ResourceManager.GetString("MainVM_lblConnectingAnalyzers", resourceCulture);
            }
        }

        public static string MainVM_lblCreatingViews {
            get {
                return ResourceManager.GetString("MainVM_lblCreatingViews", resourceCulture);
            }
        }

        public static string MainVM_lblLoadingLanguageFiles {
            get {
                return ResourceManager.GetString("MainVM_lblLoadingLanguageFiles", resourceCulture);
            }
        }

        public static string MainVM_lblLoadingUI {
            get {
                return ResourceManager.GetString("MainVM_lblLoadingUI", resourceCulture);
            }
        }

        public static string MainVM_msgDatabaseConnectionLost {
            get {
                return ResourceManager.GetString("MainVM_msgDatabaseConnectionLost", resourceCulture);
            }
        }

        public static string MainVM_msgDbIsInSingleUserMode {
            get {
                return ResourceManager.GetString("MainVM_msgDbIsInSingleUserMode", resourceCulture);
            }
        }

        public static string MainVM_msgFailedToFindDatabase {
            get {
                return ResourceManager.GetString("MainVM_msgFailedToFindDatabase", resourceCulture);
            }
        }

        public static string MainVM_msgUbableToSetDbToMultiUserAsAdmin {
            get {
                return ResourceManager.GetString("MainVM_msgUbableToSetDbToMultiUserAsAdmin", resourceCulture);
            }
        }

        public static string MainVM_msgUbableToSetDbToMultiUserAsNonAdmin {
            get {
                return ResourceManager.GetString("MainVM_msgUbableToSetDbToMultiUserAsNonAdmin", resourceCulture);
            }
        }

        public static string MainVM_msgUnableToRestartSqlService {
            get {
                return ResourceManager.GetString("MainVM_msgUnableToRestartSqlService", resourceCulture);
            }
        }

        public static string MainWindow_lblInitializing {
            get {
                return ResourceManager.GetString("MainWindow_lblInitializing", resourceCulture);
            }
        }

        public static string MainWindow_title {
            get {
                return ResourceManager.GetString("MainWindow_title", resourceCulture);
            }
        }

        public static string MenuTop_toolTipConfiguration {
            get {
                return ResourceManager.GetString("MenuTop_toolTipConfiguration", resourceCulture);
            }
        }

        public static string MenuTop_toolTipDataManagement {
            get {
                return ResourceManager.GetString("MenuTop_toolTipDataManagement", resourceCulture);
            }
        }

        public static string MenuTop_toolTipFavorites {
            get {
                return ResourceManager.GetString("MenuTop_toolTipFavorites", resourceCulture);
            }
        }

        public static string MenuTop_toolTipHelp {
            get {
                return ResourceManager.GetString("MenuTop_toolTipHelp", resourceCulture);
            }
        }

        public static string MenuTop_toolTipHome {
            get {
                return ResourceManager.GetString("MenuTop_toolTipHome", resourceCulture);
            }
        }

        public static string MenuTop_toolTipMaintenance {
            get {
                return ResourceManager.GetString("MenuTop_toolTipMaintenance", resourceCulture);
            }
        }

        public static string MenuTop_toolTipSecurity {
            get {
                return ResourceManager.GetString("MenuTop_toolTipSecurity", resourceCulture);
            }
        }

        public static string Message_unableRestartSqlServer {
            get {
                return ResourceManager.GetString("Message_unableRestartSqlServer", resourceCulture);
            }
        }

        public static string Message_unableToSetMultiUserMode {
            get {
                return ResourceManager.GetString("Message_unableToSetMultiUserMode", resourceCulture);
            }
        }

        public static string messageBox_saveSettingsError {
            get {
                return ResourceManager.GetString("messageBox_saveSettingsError", resourceCulture);
            }
        }

        public static string messagebox_settingsLoadError {
            get {
                return ResourceManager.GetString("messagebox_settingsLoadError", resourceCulture);
            }
        }

        public static string MethodPanel_lblAcid {
            get {
                return ResourceManager.GetString("MethodPanel_lblAcid", resourceCulture);
            }
        }

        public static string MethodPanel_lblAutoreagent {
            get {
                return ResourceManager.GetString("MethodPanel_lblAutoreagent", resourceCulture);
            }
        }

        public static string MethodPanel_lblCoefficient {
            get {
                return ResourceManager.GetString("MethodPanel_lblCoefficient", resourceCulture);
            }
        }

        public static string MethodPanel_lblCondAlgorithm {
            get {
                return ResourceManager.GetString("MethodPanel_lblCondAlgorithm", resourceCulture);
            }
        }

        public static string MethodPanel_lblConductivity {
            get {
                return ResourceManager.GetString("MethodPanel_lblConductivity", resourceCulture);
            }
        }

        public static string MethodPanel_lblDefaultMethodProperties {
            get {
                return ResourceManager.GetString("MethodPanel_lblDefaultMethodProperties", resourceCulture);
            }
        }

        public static string MethodPanel_lblDilutionRatio {
            get {
                return ResourceManager.GetString("MethodPanel_lblDilutionRatio", resourceCulture);
            }
        }

        public static string MethodPanel_lblFlushTime {
            get {
                return ResourceManager.GetString("MethodPanel_lblFlushTime", resourceCulture);
            }
        }

        public static string MethodPanel_lblICR {
            get {
                return ResourceManager.GetString("MethodPanel_lblICR", resourceCulture);
            }
        }

        public static string MethodPanel_lblMethod {
            get {
                return ResourceManager.GetString("MethodPanel_lblMethod", resourceCulture);
            }
        }

        public static string MethodPanel_lblOxidizer {
            get {
                return ResourceManager.GetString("MethodPanel_lblOxidizer", resourceCulture);
            }
        }

        public static string MethodPanel_lblRejects {
            get {
                return ResourceManager.GetString("MethodPanel_lblRejects", resourceCulture);
            }
        }

        public static string MethodPanel_lblRepetitions {
            get {
                return ResourceManager.GetString("MethodPanel_lblRepetitions", resourceCulture);
            }
        }

        public static string MethodPanel_lblSampleName {
            get {
                return ResourceManager.GetString("MethodPanel_lblSampleName", resourceCulture);
            }
        }

        public static string MethodPanel_lblTOC {
            get {
                return ResourceManager.GetString("MethodPanel_lblTOC", resourceCulture);
            }
        }

        public static string MethodPanel_lblTurbo {
            get {
                return ResourceManager.GetString("MethodPanel_lblTurbo", resourceCulture);
            }
        }

        public static string MethodPanel_lblType {
            get {
                return ResourceManager.GetString("MethodPanel_lblType", resourceCulture);
            }
        }

        public static string MethodPanel_toolTipApply {
            get {
                return ResourceManager.GetString("MethodPanel_toolTipApply", resourceCulture);
            }
        }

        public static string MethodPanel_toolTipNew {
            get {
                return ResourceManager.GetString("MethodPanel_toolTipNew", resourceCulture);
            }
        }

        public static string MethodPanel_toolTipOpen {
            get {
                return ResourceManager.GetString("MethodPanel_toolTipOpen", resourceCulture);
            }
        }

        public static string MethodPanel_toolTipSave {
            get {
                return ResourceManager.GetString("MethodPanel_toolTipSave", resourceCulture);
            }
        }

        public static string MethodPanel_toolTipSaveAs {
            get {
                return ResourceManager.GetString("MethodPanel_toolTipSaveAs", resourceCulture);
            }
        }

        public static string ModuleName_Application_Controller {
            get {
                return ResourceManager.GetString("ModuleName_Application_Controller", resourceCulture);
            }
        }

        public static string ModuleName_Dual_Conductivity {
            get {
                return ResourceManager.GetString("ModuleName_Dual_Conductivity", resourceCulture);
            }
        }

        public static string ModuleName_Fluidics {
            get {
                return ResourceManager.GetString("ModuleName_Fluidics", resourceCulture);
            }
        }

        public static string ModuleName_Instrument_Controller {
            get {
                return ResourceManager.GetString("ModuleName_Instrument_Controller", resourceCulture);
            }
        }

        public static string ModuleName_IO {
            get {
                return ResourceManager.GetString("ModuleName_IO", resourceCulture);
            }
        }

        public static string ModuleName_Sample_Conductivity {
            get {
                return ResourceManager.GetString("ModuleName_Sample_Conductivity", resourceCulture);
            }
        }

        public static string OptionsDialog_lblConductivity {
            get {
                return ResourceManager.GetString("OptionsDialog_lblConductivity", resourceCulture);
            }
        }

        public static string OptionsDialog_lblConductivity25 {
            get {
                return ResourceManager.GetString("OptionsDialog_lblConductivity25", resourceCulture);
            }
        }

        public static string OptionsDialog_lblIC {
            get {
                return ResourceManager.GetString("OptionsDialog_lblIC", resourceCulture);
            }
        }

        public static string OptionsDialog_lblPrintGraph {
            get {
                return ResourceManager.GetString("OptionsDialog_lblPrintGraph", resourceCulture);
            }
        }

        public static string OptionsDialog_lblTC {
            get {
                return ResourceManager.GetString("OptionsDialog_lblTC", resourceCulture);
            }
        }

        public static string OptionsDialog_lblTemperature {
            get {
                return ResourceManager.GetString("OptionsDialog_lblTemperature", resourceCulture);
            }
        }

        public static string OptionsDialog_lblTOC {
            get {
                return ResourceManager.GetString("OptionsDialog_lblTOC", resourceCulture);
            }
        }

        public static string OptionsDialog_title {
            get {
                return ResourceManager.GetString("OptionsDialog_title", resourceCulture);
            }
        }

        public static string OverwriteFilePrompt_Caption {
            get {
                return ResourceManager.GetString("OverwriteFilePrompt_Caption", resourceCulture);
            }
        }

        public static string OverwriteFilePrompt_Message {
            get {
                return ResourceManager.GetString("OverwriteFilePrompt_Message", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtLeast {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtLeast", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtLeastLower {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtLeastLower", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtLeastNumeric {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtLeastNumeric", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtLeastSpecial {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtLeastSpecial", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtLeastUpper {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtLeastUpper", resourceCulture);
            }
        }

        public static string PasswordRules_msgAtMost {
            get {
                return ResourceManager.GetString("PasswordRules_msgAtMost", resourceCulture);
            }
        }

        public static string PasswordRules_msgCannotUseLastNPasswords {
            get {
                return ResourceManager.GetString("PasswordRules_msgCannotUseLastNPasswords", resourceCulture);
            }
        }

        public static string PasswordRules_msgCannotUseSamePassword {
            get {
                return ResourceManager.GetString("PasswordRules_msgCannotUseSamePassword", resourceCulture);
            }
        }

        public static string PasswordRules_msgInvalidChars {
            get {
                return ResourceManager.GetString("PasswordRules_msgInvalidChars", resourceCulture);
            }
        }

        public static string PasswordSettingsService_ConfigurationError {
            get {
                return ResourceManager.GetString("PasswordSettingsService_ConfigurationError", resourceCulture);
            }
        }

        public static string PasswordSettingsService_MaxLengthError {
            get {
                return ResourceManager.GetString("PasswordSettingsService_MaxLengthError", resourceCulture);
            }
        }

        public static string PrinterSelectionDialog_btnSelect {
            get {
                return ResourceManager.GetString("PrinterSelectionDialog_btnSelect", resourceCulture);
            }
        }

        public static string PrinterSelectionDialog_lblPrinters {
            get {
                return ResourceManager.GetString("PrinterSelectionDialog_lblPrinters", resourceCulture);
            }
        }

        public static string PrinterSelectionDialog_title {
            get {
                return ResourceManager.GetString("PrinterSelectionDialog_title", resourceCulture);
            }
        }

        public static string PrintPreview_btnNext {
            get {
                return ResourceManager.GetString("PrintPreview_btnNext", resourceCulture);
            }
        }

        public static string PrintPreview_btnPrev {
            get {
                return ResourceManager.GetString("PrintPreview_btnPrev", resourceCulture);
            }
        }

        public static string PrintPreview_lblTitle {
            get {
                return ResourceManager.GetString("PrintPreview_lblTitle", resourceCulture);
            }
        }

        public static string PrintPreview_mnuActualSize {
            get {
                return ResourceManager.GetString("PrintPreview_mnuActualSize", resourceCulture);
            }
        }

        public static string PrintPreview_mnuFullPage {
            get {
                return ResourceManager.GetString("PrintPreview_mnuFullPage", resourceCulture);
            }
        }

        public static string PrintPreview_mnuLandscape {
            get {
                return ResourceManager.GetString("PrintPreview_mnuLandscape", resourceCulture);
            }
        }

        public static string PrintPreview_mnuOrientation {
            get {
                return ResourceManager.GetString("PrintPreview_mnuOrientation", resourceCulture);
            }
        }

        public static string PrintPreview_mnuPageWidth {
            get {
                return ResourceManager.GetString("PrintPreview_mnuPageWidth", resourceCulture);
            }
        }

        public static string PrintPreview_mnuPortrait {
            get {
                return ResourceManager.GetString("PrintPreview_mnuPortrait", resourceCulture);
            }
        }

        public static string PrintPreview_mnuPrint {
            get {
                return ResourceManager.GetString("PrintPreview_mnuPrint", resourceCulture);
            }
        }

        public static string PrintPreview_mnuSaveToPDF {
            get {
                return ResourceManager.GetString("PrintPreview_mnuSaveToPDF", resourceCulture);
            }
        }

        public static string PrintPreview_mnuSendToPrinter {
            get {
                return ResourceManager.GetString("PrintPreview_mnuSendToPrinter", resourceCulture);
            }
        }

        public static string PrintPreview_mnuTwoPages {
            get {
                return ResourceManager.GetString("PrintPreview_mnuTwoPages", resourceCulture);
            }
        }

        public static string PrintPreview_mnuView {
            get {
                return ResourceManager.GetString("PrintPreview_mnuView", resourceCulture);
            }
        }

        public static string PrintPreview_msgPDFFailed {
            get {
                return ResourceManager.GetString("PrintPreview_msgPDFFailed", resourceCulture);
            }
        }

        public static string ProgressDialog_lblSelectedFile {
            get {
                return ResourceManager.GetString("ProgressDialog_lblSelectedFile", resourceCulture);
            }
        }

        public static string ProgressDialog_lblStatus {
            get {
                return ResourceManager.GetString("ProgressDialog_lblStatus", resourceCulture);
            }
        }

        public static string ProgressDialog_title {
            get {
                return ResourceManager.GetString("ProgressDialog_title", resourceCulture);
            }
        }

        public static string Protocol_captionAnalyzerError {
            get {
                return ResourceManager.GetString("Protocol_captionAnalyzerError", resourceCulture);
            }
        }

        public static string Protocol_msgFailedToRetrieveProtocol {
            get {
                return ResourceManager.GetString("Protocol_msgFailedToRetrieveProtocol", resourceCulture);
            }
        }

        public static string ProtocolListVM_lblAnalyzerSN {
            get {
                return ResourceManager.GetString("ProtocolListVM_lblAnalyzerSN", resourceCulture);
            }
        }

        public static string ProtocolListVM_lblProtocolName {
            get {
                return ResourceManager.GetString("ProtocolListVM_lblProtocolName", resourceCulture);
            }
        }
    }
}
