namespace SelvaRa.Localization {
    public partial class DpResources {

        public static string ConfigVM_lblArchivePath {
            get {
                return ResourceManager.GetString("ConfigVM_lblArchivePath", resourceCulture);
            }
        }

        public static string ConfigVM_lblArchiveTask {
            get {
                return ResourceManager.GetString("ConfigVM_lblArchiveTask", resourceCulture);
            }
        }

        public static string ConfigVM_lblBackupDestination {
            get {
                return ResourceManager.GetString("ConfigVM_lblBackupDestination", resourceCulture);
            }
        }

        public static string ConfigVM_lblBackupPath {
            get {
                return ResourceManager.GetString("ConfigVM_lblBackupPath", resourceCulture);
            }
        }

        public static string ConfigVM_lblBackupTask {
            get {
                return ResourceManager.GetString("ConfigVM_lblBackupTask", resourceCulture);
            }
        }

        public static string ConfigVM_lblDay {
            get {
                return ResourceManager.GetString("ConfigVM_lblDay", resourceCulture);
            }
        }

        public static string ConfigVM_lblDays {
            get {
                return ResourceManager.GetString("ConfigVM_lblDays", resourceCulture);
            }
        }

        public static string ConfigVM_lblExportDestination {
            get {
                return ResourceManager.GetString("ConfigVM_lblExportDestination", resourceCulture);
            }
        }

        public static string ConfigVM_lblInvalidCode {
            get {
                return ResourceManager.GetString("ConfigVM_lblInvalidCode", resourceCulture);
            }
        }

        public static string ConfigVM_lblPathDoesNotExist {
            get {
                return ResourceManager.GetString("ConfigVM_lblPathDoesNotExist", resourceCulture);
            }
        }

        public static string ConfigVM_lblRestart {
            get {
                return ResourceManager.GetString("ConfigVM_lblRestart", resourceCulture);
            }
        }

        public static string ConfigVM_MaintenanceDisabled {
            get {
                return ResourceManager.GetString("ConfigVM_MaintenanceDisabled", resourceCulture);
            }
        }

        public static string ConfigVM_msgActivationInvalid {
            get {
                return ResourceManager.GetString("ConfigVM_msgActivationInvalid", resourceCulture);
            }
        }

        public static string ConfigVM_msgArchiveSchedule {
            get {
                return ResourceManager.GetString("ConfigVM_msgArchiveSchedule", resourceCulture);
            }
        }

        public static string ConfigVM_msgBackupSchedule {
            get {
                return ResourceManager.GetString("ConfigVM_msgBackupSchedule", resourceCulture);
            }
        }

        public static string ConfigVM_msgLanguageUpdate {
            get {
                return ResourceManager.GetString("ConfigVM_msgLanguageUpdate", resourceCulture);
            }
        }

        public static string Consentration_lblFifthVial {
            get {
                return ResourceManager.GetString("Consentration_lblFifthVial", resourceCulture);
            }
        }

        public static string Consentration_lblFirstVial {
            get {
                return ResourceManager.GetString("Consentration_lblFirstVial", resourceCulture);
            }
        }

        public static string Consentration_lblForthVial {
            get {
                return ResourceManager.GetString("Consentration_lblForthVial", resourceCulture);
            }
        }

        public static string Consentration_lblSecondVial {
            get {
                return ResourceManager.GetString("Consentration_lblSecondVial", resourceCulture);
            }
        }

        public static string Consentration_lblSeventhVial {
            get {
                return ResourceManager.GetString("Consentration_lblSeventhVial", resourceCulture);
            }
        }

        public static string Consentration_lblSixthVial {
            get {
                return ResourceManager.GetString("Consentration_lblSixthVial", resourceCulture);
            }
        }

        public static string Consentration_lblThirdVial {
            get {
                return ResourceManager.GetString("Consentration_lblThirdVial", resourceCulture);
            }
        }

        public static string Consentration_lblUnexpectedVial {
            get {
                return ResourceManager.GetString("Consentration_lblUnexpectedVial", resourceCulture);
            }
        }

        public static string Consumable_Acid {
            get {
                return ResourceManager.GetString("Consumable_Acid", resourceCulture);
            }
        }

        public static string Consumable_ChemicalTrap {
            get {
                return ResourceManager.GetString("Consumable_ChemicalTrap", resourceCulture);
            }
        }

        public static string Consumable_DeGasser {
            get {
                return ResourceManager.GetString("Consumable_DeGasser", resourceCulture);
            }
        }

        public static string Consumable_Oxidizer {
            get {
                return ResourceManager.GetString("Consumable_Oxidizer", resourceCulture);
            }
        }

        public static string Consumable_PumpDiaphragm {
            get {
                return ResourceManager.GetString("Consumable_PumpDiaphragm", resourceCulture);
            }
        }

        public static string Consumable_Pumps {
            get {
                return ResourceManager.GetString("Consumable_Pumps", resourceCulture);
            }
        }

        public static string Consumable_ResinBed {
            get {
                return ResourceManager.GetString("Consumable_ResinBed", resourceCulture);
            }
        }

        public static string Consumable_UltraVioletLamp {
            get {
                return ResourceManager.GetString("Consumable_UltraVioletLamp", resourceCulture);
            }
        }

        public static string ConsumablesPanel_lblConsumables {
            get {
                return ResourceManager.GetString("ConsumablesPanel_lblConsumables", resourceCulture);
            }
        }

        public static string CusomtMpCalDialog_lblCustomMpCal {
            get {
                return ResourceManager.GetString("CusomtMpCalDialog_lblCustomMpCal", resourceCulture);
            }
        }

        public static string Data_btnAdd {
            get {
                return ResourceManager.GetString("Data_btnAdd", resourceCulture);
            }
        }

        public static string Data_btnAddComment {
            get {
                return ResourceManager.GetString("Data_btnAddComment", resourceCulture);
            }
        }

        public static string Data_btnGroup {
            get {
                return ResourceManager.GetString("Data_btnGroup", resourceCulture);
            }
        }

        public static string Data_btnInsert {
            get {
                return ResourceManager.GetString("Data_btnInsert", resourceCulture);
            }
        }

        public static string Data_btnMoveDown {
            get {
                return ResourceManager.GetString("Data_btnMoveDown", resourceCulture);
            }
        }

        public static string Data_btnMoveUp {
            get {
                return ResourceManager.GetString("Data_btnMoveUp", resourceCulture);
            }
        }

        public static string Data_btnRemove {
            get {
                return ResourceManager.GetString("Data_btnRemove", resourceCulture);
            }
        }

        public static string Data_btnSearch {
            get {
                return ResourceManager.GetString("Data_btnSearch", resourceCulture);
            }
        }

        public static string Data_btnShowSystemResults {
            get {
                return ResourceManager.GetString("Data_btnShowSystemResults", resourceCulture);
            }
        }

        public static string Data_btnSignResults {
            get {
                return ResourceManager.GetString("Data_btnSignResults", resourceCulture);
            }
        }

        public static string Data_btnUngroup {
            get {
                return ResourceManager.GetString("Data_btnUngroup", resourceCulture);
            }
        }

        public static string Data_btnViewSignResults {
            get {
                return ResourceManager.GetString("Data_btnViewSignResults", resourceCulture);
            }
        }

        public static string Data_colAnalyzerModel {
            get {
                return ResourceManager.GetString("Data_colAnalyzerModel", resourceCulture);
            }
        }

        public static string Data_colAnalyzerType {
            get {
                return ResourceManager.GetString("Data_colAnalyzerType", resourceCulture);
            }
        }

        public static string Data_colCategory {
            get {
                return ResourceManager.GetString("Data_colCategory", resourceCulture);
            }
        }

        public static string Data_colComments {
            get {
                return ResourceManager.GetString("Data_colComments", resourceCulture);
            }
        }

        public static string Data_colCondReferenceTemp {
            get {
                return ResourceManager.GetString("Data_colCondReferenceTemp", resourceCulture);
            }
        }

        public static string Data_colInstrument {
            get {
                return ResourceManager.GetString("Data_colInstrument", resourceCulture);
            }
        }

        public static string Data_colOperator {
            get {
                return ResourceManager.GetString("Data_colOperator", resourceCulture);
            }
        }

        public static string Data_colProperty {
            get {
                return ResourceManager.GetString("Data_colProperty", resourceCulture);
            }
        }

        public static string Data_colProtocol {
            get {
                return ResourceManager.GetString("Data_colProtocol", resourceCulture);
            }
        }

        public static string Data_colStack {
            get {
                return ResourceManager.GetString("Data_colStack", resourceCulture);
            }
        }

        public static string Data_colTest {
            get {
                return ResourceManager.GetString("Data_colTest", resourceCulture);
            }
        }

        public static string Data_colTestDate {
            get {
                return ResourceManager.GetString("Data_colTestDate", resourceCulture);
            }
        }

        public static string Data_colType {
            get {
                return ResourceManager.GetString("Data_colType", resourceCulture);
            }
        }

        public static string Data_colUser {
            get {
                return ResourceManager.GetString("Data_colUser", resourceCulture);
            }
        }

        public static string Data_colValue {
            get {
                return ResourceManager.GetString("Data_colValue", resourceCulture);
            }
        }

        public static string Data_colVialSize {
            get {
                return ResourceManager.GetString("Data_colVialSize", resourceCulture);
            }
        }

        public static string Data_lblAdvanced {
            get {
                return ResourceManager.GetString("Data_lblAdvanced", resourceCulture);
            }
        }

        public static string Data_lblDataSource {
            get {
                return ResourceManager.GetString("Data_lblDataSource", resourceCulture);
            }
        }

        public static string Data_lblQuick {
            get {
                return ResourceManager.GetString("Data_lblQuick", resourceCulture);
            }
        }

        public static string Data_lblSearchType {
            get {
                return ResourceManager.GetString("Data_lblSearchType", resourceCulture);
            }
        }

        public static string Data_lblStackNameColon {
            get {
                return ResourceManager.GetString("Data_lblStackNameColon", resourceCulture);
            }
        }

        public static string Data_NoResults {
            get {
                return ResourceManager.GetString("Data_NoResults", resourceCulture);
            }
        }

        public static string Data_NotTested {
            get {
                return ResourceManager.GetString("Data_NotTested", resourceCulture);
            }
        }

        public static string Data_tabResultsList {
            get {
                return ResourceManager.GetString("Data_tabResultsList", resourceCulture);
            }
        }

        public static string Data_tabResultsSearch {
            get {
                return ResourceManager.GetString("Data_tabResultsSearch", resourceCulture);
            }
        }

        public static string Data_tabResultsStack {
            get {
                return ResourceManager.GetString("Data_tabResultsStack", resourceCulture);
            }
        }

        public static string Data_tabSearchCriteria {
            get {
                return ResourceManager.GetString("Data_tabSearchCriteria", resourceCulture);
            }
        }

        public static string Data_tabSearchResults {
            get {
                return ResourceManager.GetString("Data_tabSearchResults", resourceCulture);
            }
        }

        public static string Data_tooltipCollapseProtocols {
            get {
                return ResourceManager.GetString("Data_tooltipCollapseProtocols", resourceCulture);
            }
        }

        public static string Data_tooltipCollapseResults {
            get {
                return ResourceManager.GetString("Data_tooltipCollapseResults", resourceCulture);
            }
        }

        public static string Data_tooltipCollapseStacks {
            get {
                return ResourceManager.GetString("Data_tooltipCollapseStacks", resourceCulture);
            }
        }

        public static string Data_tooltipExpandProtocols {
            get {
                return ResourceManager.GetString("Data_tooltipExpandProtocols", resourceCulture);
            }
        }

        public static string Data_tooltipExpandResults {
            get {
                return ResourceManager.GetString("Data_tooltipExpandResults", resourceCulture);
            }
        }

        public static string Data_tooltipExpandStacks {
            get {
                return ResourceManager.GetString("Data_tooltipExpandStacks", resourceCulture);
            }
        }

        public static string DataGuardActivationVM_lblNotActivated {
            get {
                return ResourceManager.GetString("DataGuardActivationVM_lblNotActivated", resourceCulture);
            }
        }

        public static string DataGuardActivationVM_msgInvalidCode {
            get {
                return ResourceManager.GetString("DataGuardActivationVM_msgInvalidCode", resourceCulture);
            }
        }

        public static string DataGuardActivationVM_msgNotValid {
            get {
                return ResourceManager.GetString("DataGuardActivationVM_msgNotValid", resourceCulture);
            }
        }

        public static string DataGuardFault_lblDataGuardActivation {
            get {
                return ResourceManager.GetString("DataGuardFault_lblDataGuardActivation", resourceCulture);
            }
        }

        public static string DataGuardFault_msgAnalyzerNeedsDataGuard {
            get {
                return ResourceManager.GetString("DataGuardFault_msgAnalyzerNeedsDataGuard", resourceCulture);
            }
        }

        public static string DataGuardFault_msgDataProNeedsDataGuard {
            get {
                return ResourceManager.GetString("DataGuardFault_msgDataProNeedsDataGuard", resourceCulture);
            }
        }

        public static string DataGuardVM_lblActivated {
            get {
                return ResourceManager.GetString("DataGuardVM_lblActivated", resourceCulture);
            }
        }

        public static string DataGuardVM_lblDataGuard {
            get {
                return ResourceManager.GetString("DataGuardVM_lblDataGuard", resourceCulture);
            }
        }

        public static string DataGuardVM_lblImportFailed {
            get {
                return ResourceManager.GetString("DataGuardVM_lblImportFailed", resourceCulture);
            }
        }

        public static string DataGuardVM_lblNotActivated {
            get {
                return ResourceManager.GetString("DataGuardVM_lblNotActivated", resourceCulture);
            }
        }

        public static string DataGuardVM_lblSecurity {
            get {
                return ResourceManager.GetString("DataGuardVM_lblSecurity", resourceCulture);
            }
        }

        public static string DataGuardVM_lblUserError {
            get {
                return ResourceManager.GetString("DataGuardVM_lblUserError", resourceCulture);
            }
        }

        public static string DataGuardVM_msgAuditExport {
            get {
                return ResourceManager.GetString("DataGuardVM_msgAuditExport", resourceCulture);
            }
        }

        public static string DataGuardVM_msgDeleteAccessLevel {
            get {
                return ResourceManager.GetString("DataGuardVM_msgDeleteAccessLevel", resourceCulture);
            }
        }

        public static string DataGuardVM_msgExportRecords {
            get {
                return ResourceManager.GetString("DataGuardVM_msgExportRecords", resourceCulture);
            }
        }

        public static string DataGuardVM_msgFailedNewUser {
            get {
                return ResourceManager.GetString("DataGuardVM_msgFailedNewUser", resourceCulture);
            }
        }

        public static string DataGuardVM_msgFailedUpdateUser {
            get {
                return ResourceManager.GetString("DataGuardVM_msgFailedUpdateUser", resourceCulture);
            }
        }

        public static string DataGuardVM_msgImportFilename {
            get {
                return ResourceManager.GetString("DataGuardVM_msgImportFilename", resourceCulture);
            }
        }

        public static string DataGuardVM_msgInvalidName {
            get {
                return ResourceManager.GetString("DataGuardVM_msgInvalidName", resourceCulture);
            }
        }

        public static string DataGuardVM_msgInvalidPassword {
            get {
                return ResourceManager.GetString("DataGuardVM_msgInvalidPassword", resourceCulture);
            }
        }

        public static string DataGuardVM_msgInvalidPath {
            get {
                return ResourceManager.GetString("DataGuardVM_msgInvalidPath", resourceCulture);
            }
        }

        public static string DataGuardVM_msgInvalidUser {
            get {
                return ResourceManager.GetString("DataGuardVM_msgInvalidUser", resourceCulture);
            }
        }

        public static string DataGuardVM_msgLostUser {
            get {
                return ResourceManager.GetString("DataGuardVM_msgLostUser", resourceCulture);
            }
        }

        public static string DataGuardVM_msgNameExists {
            get {
                return ResourceManager.GetString("DataGuardVM_msgNameExists", resourceCulture);
            }
        }

        public static string DataGuardVM_msgSelectArchive {
            get {
                return ResourceManager.GetString("DataGuardVM_msgSelectArchive", resourceCulture);
            }
        }

        public static string DataGuardVM_msgUserIDExists {
            get {
                return ResourceManager.GetString("DataGuardVM_msgUserIDExists", resourceCulture);
            }
        }

        public static string DataGuardVM_TabTimer {
            get {
                return ResourceManager.GetString("DataGuardVM_TabTimer", resourceCulture);
            }
        }

        public static string DataMgmtVM_filterExportFiles {
            get {
                return ResourceManager.GetString("DataMgmtVM_filterExportFiles", resourceCulture);
            }
        }

        public static string DataMgmtVM_lblNoData {
            get {
                return ResourceManager.GetString("DataMgmtVM_lblNoData", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgExportPath {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgExportPath", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgExportResultsFailed {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgExportResultsFailed", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgExportResultsSuccess {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgExportResultsSuccess", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgMaxSignsProtocolReached {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgMaxSignsProtocolReached", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgNoSystemResults {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgNoSystemResults", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgSelectExportFile {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgSelectExportFile", resourceCulture);
            }
        }

        public static string DataMgmtVM_msgSingleRun {
            get {
                return ResourceManager.GetString("DataMgmtVM_msgSingleRun", resourceCulture);
            }
        }

        public static string DBMonitor_contactSupport {
            get {
                return ResourceManager.GetString("DBMonitor_contactSupport", resourceCulture);
            }
        }

        public static string DBMonitor_databaseErrorCaption {
            get {
                return ResourceManager.GetString("DBMonitor_databaseErrorCaption", resourceCulture);
            }
        }

        public static string DBMonitor_dbError {
            get {
                return ResourceManager.GetString("DBMonitor_dbError", resourceCulture);
            }
        }

        public static string DBMonitor_validationError {
            get {
                return ResourceManager.GetString("DBMonitor_validationError", resourceCulture);
            }
        }

        public static string Dialog_captionError {
            get {
                return ResourceManager.GetString("Dialog_captionError", resourceCulture);
            }
        }

        public static string Dialog_captionImportError {
            get {
                return ResourceManager.GetString("Dialog_captionImportError", resourceCulture);
            }
        }

        public static string EditFavorites_lblFavoriteManager {
            get {
                return ResourceManager.GetString("EditFavorites_lblFavoriteManager", resourceCulture);
            }
        }

        public static string EditFavoritesDialog_lblAvailable {
            get {
                return ResourceManager.GetString("EditFavoritesDialog_lblAvailable", resourceCulture);
            }
        }

        public static string EditFavoritesDialog_lblFavorites {
            get {
                return ResourceManager.GetString("EditFavoritesDialog_lblFavorites", resourceCulture);
            }
        }

        public static string EditFavoritesDialog_title {
            get {
                return ResourceManager.GetString("EditFavoritesDialog_title", resourceCulture);
            }
        }

        public static string EditUserDialog_lblAccessLevel {
            get {
                return ResourceManager.GetString("EditUserDialog_lblAccessLevel", resourceCulture);
            }
        }

        public static string EditUserDialog_lblFirstName {
            get {
                return ResourceManager.GetString("EditUserDialog_lblFirstName", resourceCulture);
            }
        }

        public static string EditUserDialog_lblLastName {
            get {
                return ResourceManager.GetString("EditUserDialog_lblLastName", resourceCulture);
            }
        }

        public static string EditUserDialog_lblMiddleInitial {
            get {
                return ResourceManager.GetString("EditUserDialog_lblMiddleInitial", resourceCulture);
            }
        }

        public static string EditUserDialog_lblPassword {
            get {
                return ResourceManager.GetString("EditUserDialog_lblPassword", resourceCulture);
            }
        }

        public static string EditUserDialog_lblPasswordExpired {
            get {
                return ResourceManager.GetString("EditUserDialog_lblPasswordExpired", resourceCulture);
            }
        }

        public static string EditUserDialog_lblPasswordMismatch {
            get {
                return ResourceManager.GetString("EditUserDialog_lblPasswordMismatch", resourceCulture);
            }
        }

        public static string EditUserDialog_lblStatus {
            get {
                return ResourceManager.GetString("EditUserDialog_lblStatus", resourceCulture);
            }
        }

        public static string EditUserDialog_lblUserID {
            get {
                return ResourceManager.GetString("EditUserDialog_lblUserID", resourceCulture);
            }
        }

        public static string ErorrMessage_dbErrorAccessDenies {
            get {
                return ResourceManager.GetString("ErorrMessage_dbErrorAccessDenies", resourceCulture);
            }
        }

        public static string Error_captionInsufficientSpace {
            get {
                return ResourceManager.GetString("Error_captionInsufficientSpace", resourceCulture);
            }
        }

        public static string Error_captionLowSpace {
            get {
                return ResourceManager.GetString("Error_captionLowSpace", resourceCulture);
            }
        }

        public static string Error_captionUnsupportedOptions {
            get {
                return ResourceManager.GetString("Error_captionUnsupportedOptions", resourceCulture);
            }
        }

        public static string Error_msgAlgorithmsNotAvailable {
            get {
                return ResourceManager.GetString("Error_msgAlgorithmsNotAvailable", resourceCulture);
            }
        }

        public static string Error_msgAnalyzerCommandError {
            get {
                return ResourceManager.GetString("Error_msgAnalyzerCommandError", resourceCulture);
            }
        }

        public static string Error_msgCannotRun {
            get {
                return ResourceManager.GetString("Error_msgCannotRun", resourceCulture);
            }
        }

        public static string Error_msgErrorDuringFlush {
            get {
                return ResourceManager.GetString("Error_msgErrorDuringFlush", resourceCulture);
            }
        }

        public static string Error_msgFailedToAck {
            get {
                return ResourceManager.GetString("Error_msgFailedToAck", resourceCulture);
            }
        }

        public static string Error_msgFailedToCancelFlush {
            get {
                return ResourceManager.GetString("Error_msgFailedToCancelFlush", resourceCulture);
            }
        }

        public static string Error_msgFailedToPause {
            get {
                return ResourceManager.GetString("Error_msgFailedToPause", resourceCulture);
            }
        }

        public static string Error_msgFailedToResume {
            get {
                return ResourceManager.GetString("Error_msgFailedToResume", resourceCulture);
            }
        }

        public static string Error_msgFailedToStart {
            get {
                return ResourceManager.GetString("Error_msgFailedToStart", resourceCulture);
            }
        }

        public static string Error_msgFailedToStartFlush {
            get {
                return ResourceManager.GetString("Error_msgFailedToStartFlush", resourceCulture);
            }
        }

        public static string Error_msgFailedToStop {
            get {
                return ResourceManager.GetString("Error_msgFailedToStop", resourceCulture);
            }
        }

        public static string Error_msgImportLotNumbersFailed {
            get {
                return ResourceManager.GetString("Error_msgImportLotNumbersFailed", resourceCulture);
            }
        }

        public static string Error_msgImportLotNumbersFormatError {
            get {
                return ResourceManager.GetString("Error_msgImportLotNumbersFormatError", resourceCulture);
            }
        }

        public static string Error_msgImportVersionError {
            get {
                return ResourceManager.GetString("Error_msgImportVersionError", resourceCulture);
            }
        }

        public static string Error_msgInsufficientSpace {
            get {
                return ResourceManager.GetString("Error_msgInsufficientSpace", resourceCulture);
            }
        }

        public static string Error_msgInvalidMethodOptions {
            get {
                return ResourceManager.GetString("Error_msgInvalidMethodOptions", resourceCulture);
            }
        }

        public static string Error_msgLowSpace {
            get {
                return ResourceManager.GetString("Error_msgLowSpace", resourceCulture);
            }
        }

        public static string Error_msgSampleTypesNotAvailable {
            get {
                return ResourceManager.GetString("Error_msgSampleTypesNotAvailable", resourceCulture);
            }
        }

        public static string Error_msgUpdateFailed {
            get {
                return ResourceManager.GetString("Error_msgUpdateFailed", resourceCulture);
            }
        }

        public static string Error_msgUpdateFileError {
            get {
                return ResourceManager.GetString("Error_msgUpdateFileError", resourceCulture);
            }
        }

        public static string Error_msgUpdateNotAllowed {
            get {
                return ResourceManager.GetString("Error_msgUpdateNotAllowed", resourceCulture);
            }
        }

        public static string Error_msgUpdateTransferError {
            get {
                return ResourceManager.GetString("Error_msgUpdateTransferError", resourceCulture);
            }
        }

        public static string ErrorExport_colComputer {
            get {
                return ResourceManager.GetString("ErrorExport_colComputer", resourceCulture);
            }
        }

        public static string ErrorExport_colErrorCode {
            get {
                return ResourceManager.GetString("ErrorExport_colErrorCode", resourceCulture);
            }
        }

        public static string ErrorExport_colEventDate {
            get {
                return ResourceManager.GetString("ErrorExport_colEventDate", resourceCulture);
            }
        }

        public static string ErrorExport_colMessage {
            get {
                return ResourceManager.GetString("ErrorExport_colMessage", resourceCulture);
            }
        }

        public static string ErrorExport_colSeverity {
            get {
                return ResourceManager.GetString("ErrorExport_colSeverity", resourceCulture);
            }
        }

        public static string ErrorExport_colSource {
            get {
                return ResourceManager.GetString("ErrorExport_colSource", resourceCulture);
            }
        }

        public static string ErrorReport_lblSource {
            get {
                return ResourceManager.GetString("ErrorReport_lblSource", resourceCulture);
            }
        }

        public static string ErrorServices_AutoArchiveFailed {
            get {
                return ResourceManager.GetString("ErrorServices_AutoArchiveFailed", resourceCulture);
            }
        }

        public static string ErrorServices_AutoBackupFailed {
            get {
                return ResourceManager.GetString("ErrorServices_AutoBackupFailed", resourceCulture);
            }
        }

        public static string ErrorServices_CannotDeleteTaskMsg {
            get {
                return ResourceManager.GetString("ErrorServices_CannotDeleteTaskMsg", resourceCulture);
            }
        }

        public static string ErrorServices_CreateUserFailed {
            get {
                return ResourceManager.GetString("ErrorServices_CreateUserFailed", resourceCulture);
            }
        }

        public static string ErrorServices_DatabaseConnectionLost {
            get {
                return ResourceManager.GetString("ErrorServices_DatabaseConnectionLost", resourceCulture);
            }
        }

        public static string ErrorServices_DataguardActivationFailed {
            get {
                return ResourceManager.GetString("ErrorServices_DataguardActivationFailed", resourceCulture);
            }
        }

        public static string ErrorServices_DeleteLevelFailed {
            get {
                return ResourceManager.GetString("ErrorServices_DeleteLevelFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ExportCondTableFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ExportCondTableFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ExportResultsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ExportResultsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ExportSearchFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ExportSearchFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchAlertRecordsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchAlertRecordsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchAuditRecordsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchAuditRecordsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchErrorRecordsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchErrorRecordsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchFavoritesFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchFavoritesFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchLevelRecordsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchLevelRecordsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchMethodFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchMethodFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchMethodListFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchMethodListFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchProtocolFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchResultsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchResultsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchResultsListFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchResultsListFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchSearchFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchSearchFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchStackProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchStackProtocolFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchStackProtocolListFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchStackProtocolListFailed", resourceCulture);
            }
        }

        public static string ErrorServices_FetchUserRecordsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_FetchUserRecordsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ImportArchiveFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ImportArchiveFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ImportAuditFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ImportAuditFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ImportResultsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ImportResultsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_LoadMethodFailed {
            get {
                return ResourceManager.GetString("ErrorServices_LoadMethodFailed", resourceCulture);
            }
        }

        public static string ErrorServices_LoadProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_LoadProtocolFailed", resourceCulture);
            }
        }

        public static string ErrorServices_LoadStackProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_LoadStackProtocolFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ManualArchiveFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ManualArchiveFailed", resourceCulture);
            }
        }

        public static string ErrorServices_ManualBackupFailed {
            get {
                return ResourceManager.GetString("ErrorServices_ManualBackupFailed", resourceCulture);
            }
        }

        public static string ErrorServices_RestoreFailed {
            get {
                return ResourceManager.GetString("ErrorServices_RestoreFailed", resourceCulture);
            }
        }
    }
}
