namespace SelvaRa.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class DpResources {
        
        public static string ErrorServices_SaveArchiveSettingsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveArchiveSettingsFailed", resourceCulture);
            }
        }

        public static string ErrorServices_SaveBackupSettingsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveBackupSettingsFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_SaveLevelFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveLevelFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_SaveMethodFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveMethodFailed", resourceCulture);
            }
        }

        public static string ErrorServices_SavePasswordSettingsFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SavePasswordSettingsFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_SaveProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveProtocolFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_SaveStackProtocolFailed {
            get {
                return ResourceManager.GetString("ErrorServices_SaveStackProtocolFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_Undefined {
            get {
                return ResourceManager.GetString("ErrorServices_Undefined", resourceCulture);
            }
        }
        
        public static string ErrorServices_UpdateAlertFailed {
            get {
                return ResourceManager.GetString("ErrorServices_UpdateAlertFailed", resourceCulture);
            }
        }

        public static string ErrorServices_UpdateFavoritesFailed {
            get {
                return ResourceManager.GetString("ErrorServices_UpdateFavoritesFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_UpdateLevelFailed {
            get {
                return ResourceManager.GetString("ErrorServices_UpdateLevelFailed", resourceCulture);
            }
        }
        
        public static string ErrorServices_UpdateUserFailed {
            get {
                return ResourceManager.GetString("ErrorServices_UpdateUserFailed", resourceCulture);
            }
        }
        
        public static string ErrorSeverityType_Critical {
            get {
                return ResourceManager.GetString("ErrorSeverityType_Critical", resourceCulture);
            }
        }
        
        public static string ErrorSeverityType_Error {
            get {
                return ResourceManager.GetString("ErrorSeverityType_Error", resourceCulture);
            }
        }
        
        public static string ErrorSeverityType_Warning {
            get {
                return ResourceManager.GetString("ErrorSeverityType_Warning", resourceCulture);
            }
        }
        
        public static string ExportHeader_lblAnalyzerName {
            get {
                return ResourceManager.GetString("ExportHeader_lblAnalyzerName", resourceCulture);
            }
        }
        
        public static string ExportHeader_lblLocation {
            get {
                return ResourceManager.GetString("ExportHeader_lblLocation", resourceCulture);
            }
        }
        
        public static string Favorites_btnDeleteMethod {
            get {
                return ResourceManager.GetString("Favorites_btnDeleteMethod", resourceCulture);
            }
        }
        
        public static string Favorites_btnDeleteProtocol {
            get {
                return ResourceManager.GetString("Favorites_btnDeleteProtocol", resourceCulture);
            }
        }
        
        public static string Favorites_btnOrganize {
            get {
                return ResourceManager.GetString("Favorites_btnOrganize", resourceCulture);
            }
        }
        
        public static string Favorites_btnSignProtocol {
            get {
                return ResourceManager.GetString("Favorites_btnSignProtocol", resourceCulture);
            }
        }
        
        public static string Favorites_lblMethods {
            get {
                return ResourceManager.GetString("Favorites_lblMethods", resourceCulture);
            }
        }
        
        public static string Favorites_lblProtocols {
            get {
                return ResourceManager.GetString("Favorites_lblProtocols", resourceCulture);
            }
        }
        
        public static string Favorites_lblStackProtocols {
            get {
                return ResourceManager.GetString("Favorites_lblStackProtocols", resourceCulture);
            }
        }
        
        public static string Favorites_lblStackProtocolsTitle {
            get {
                return ResourceManager.GetString("Favorites_lblStackProtocolsTitle", resourceCulture);
            }
        }
        
        public static string Favorites_lblSystemProtocols {
            get {
                return ResourceManager.GetString("Favorites_lblSystemProtocols", resourceCulture);
            }
        }
        
        public static string FavoritesVM_captionExportError {
            get {
                return ResourceManager.GetString("FavoritesVM_captionExportError", resourceCulture);
            }
        }
        
        public static string FavoritesVM_captionImportError {
            get {
                return ResourceManager.GetString("FavoritesVM_captionImportError", resourceCulture);
            }
        }
        
        public static string FavoritesVM_colMethodName {
            get {
                return ResourceManager.GetString("FavoritesVM_colMethodName", resourceCulture);
            }
        }
        
        public static string FavoritesVM_colProtocolName {
            get {
                return ResourceManager.GetString("FavoritesVM_colProtocolName", resourceCulture);
            }
        }
        
        public static string FavoritesVM_colStackName {
            get {
                return ResourceManager.GetString("FavoritesVM_colStackName", resourceCulture);
            }
        }
        
        public static string FavoritesVM_lblNoConnection {
            get {
                return ResourceManager.GetString("FavoritesVM_lblNoConnection", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgDeleteMethod {
            get {
                return ResourceManager.GetString("FavoritesVM_msgDeleteMethod", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgDeleteProtocol {
            get {
                return ResourceManager.GetString("FavoritesVM_msgDeleteProtocol", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgExportError {
            get {
                return ResourceManager.GetString("FavoritesVM_msgExportError", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgFailedToRetrieve {
            get {
                return ResourceManager.GetString("FavoritesVM_msgFailedToRetrieve", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgImportError {
            get {
                return ResourceManager.GetString("FavoritesVM_msgImportError", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgInvalidImportData {
            get {
                return ResourceManager.GetString("FavoritesVM_msgInvalidImportData", resourceCulture);
            }
        }
        
        public static string FavoritesVM_msgProtocolUsedInStack {
            get {
                return ResourceManager.GetString("FavoritesVM_msgProtocolUsedInStack", resourceCulture);
            }
        }

        public static string FileDialog_FilterAllFiles {
            get {
                return ResourceManager.GetString("FileDialog_FilterAllFiles", resourceCulture);
            }
        }
        
        public static string FileDialog_FilterArchiveFiles {
            get {
                return ResourceManager.GetString("FileDialog_FilterArchiveFiles", resourceCulture);
            }
        }
        
        public static string FileDialog_FilterCSVFiles {
            get {
                return ResourceManager.GetString("FileDialog_FilterCSVFiles", resourceCulture);
            }
        }
        
        public static string FileDialog_FilterProtocolFiles {
            get {
                return ResourceManager.GetString("FileDialog_FilterProtocolFiles", resourceCulture);
            }
        }
        
        public static string FileError_msgAccess {
            get {
                return ResourceManager.GetString("FileError_msgAccess", resourceCulture);
            }
        }
        
        public static string FileError_msgInvalidDirectory {
            get {
                return ResourceManager.GetString("FileError_msgInvalidDirectory", resourceCulture);
            }
        }
        
        public static string FileError_msgInvalidPath {
            get {
                return ResourceManager.GetString("FileError_msgInvalidPath", resourceCulture);
            }
        }
        
        public static string FileError_msgPathTooLong {
            get {
                return ResourceManager.GetString("FileError_msgPathTooLong", resourceCulture);
            }
        }
        
        public static string FileError_msgUnknown {
            get {
                return ResourceManager.GetString("FileError_msgUnknown", resourceCulture);
            }
        }
        
        public static string FilterControl_btnChange {
            get {
                return ResourceManager.GetString("FilterControl_btnChange", resourceCulture);
            }
        }
        
        public static string FilterControl_lblAll {
            get {
                return ResourceManager.GetString("FilterControl_lblAll", resourceCulture);
            }
        }
        
        public static string FilterControl_lblFiltered {
            get {
                return ResourceManager.GetString("FilterControl_lblFiltered", resourceCulture);
            }
        }
        
        public static string FilterControl_lblShow {
            get {
                return ResourceManager.GetString("FilterControl_lblShow", resourceCulture);
            }
        }
        
        public static string FilterDialog_colCategory {
            get {
                return ResourceManager.GetString("FilterDialog_colCategory", resourceCulture);
            }
        }
        
        public static string FilterDialog_colProperty {
            get {
                return ResourceManager.GetString("FilterDialog_colProperty", resourceCulture);
            }
        }
        
        public static string FilterDialog_colRemove {
            get {
                return ResourceManager.GetString("FilterDialog_colRemove", resourceCulture);
            }
        }
        
        public static string FilterDialog_colTest {
            get {
                return ResourceManager.GetString("FilterDialog_colTest", resourceCulture);
            }
        }
        
        public static string FilterDialog_colValue {
            get {
                return ResourceManager.GetString("FilterDialog_colValue", resourceCulture);
            }
        }
        
        public static string FilterDialog_lblIsEnabled {
            get {
                return ResourceManager.GetString("FilterDialog_lblIsEnabled", resourceCulture);
            }
        }
        
        public static string FilterDialog_title {
            get {
                return ResourceManager.GetString("FilterDialog_title", resourceCulture);
            }
        }
        
        public static string FilterOption_lblContains {
            get {
                return ResourceManager.GetString("FilterOption_lblContains", resourceCulture);
            }
        }
        
        public static string FilterOption_lblDefault {
            get {
                return ResourceManager.GetString("FilterOption_lblDefault", resourceCulture);
            }
        }
        
        public static string FilterOption_lblDoesntContain {
            get {
                return ResourceManager.GetString("FilterOption_lblDoesntContain", resourceCulture);
            }
        }
        
        public static string FilterOption_lblNotWithin {
            get {
                return ResourceManager.GetString("FilterOption_lblNotWithin", resourceCulture);
            }
        }
        
        public static string FilterOption_lblWithin {
            get {
                return ResourceManager.GetString("FilterOption_lblWithin", resourceCulture);
            }
        }
        
        public static string FirmwareDialog_btnUpgrade {
            get {
                return ResourceManager.GetString("FirmwareDialog_btnUpgrade", resourceCulture);
            }
        }
        
        public static string FirmwareDialog_lblSelectedFile {
            get {
                return ResourceManager.GetString("FirmwareDialog_lblSelectedFile", resourceCulture);
            }
        }
        
        public static string FirmwareDialog_lblStatus {
            get {
                return ResourceManager.GetString("FirmwareDialog_lblStatus", resourceCulture);
            }
        }
        
        public static string FirmwareDialog_title {
            get {
                return ResourceManager.GetString("FirmwareDialog_title", resourceCulture);
            }
        }
        
        public static string FlushDialog_lblFlushStatus {
            get {
                return ResourceManager.GetString("FlushDialog_lblFlushStatus", resourceCulture);
            }
        }
        
        public static string FlushDialog_lblInsertVial {
            get {
                return ResourceManager.GetString("FlushDialog_lblInsertVial", resourceCulture);
            }
        }
        
        public static string FlushDialog_lblPressStart {
            get {
                return ResourceManager.GetString("FlushDialog_lblPressStart", resourceCulture);
            }
        }
        
        public static string FSEDialog_btnSkip {
            get {
                return ResourceManager.GetString("FSEDialog_btnSkip", resourceCulture);
            }
        }
        
        public static string FSEDialog_lblLicenseKey {
            get {
                return ResourceManager.GetString("FSEDialog_lblLicenseKey", resourceCulture);
            }
        }
        
        public static string FSEDialog_lblMainHeader {
            get {
                return ResourceManager.GetString("FSEDialog_lblMainHeader", resourceCulture);
            }
        }
        
        public static string FSEDialog_lblPerformedBy {
            get {
                return ResourceManager.GetString("FSEDialog_lblPerformedBy", resourceCulture);
            }
        }
        
        public static string FSEDialog_lblRegistrationNumber {
            get {
                return ResourceManager.GetString("FSEDialog_lblRegistrationNumber", resourceCulture);
            }
        }
        
        public static string FSEDialog_lblTitle {
            get {
                return ResourceManager.GetString("FSEDialog_lblTitle", resourceCulture);
            }
        }
        
        public static string FSEDialog_msgExpiredLicense {
            get {
                return ResourceManager.GetString("FSEDialog_msgExpiredLicense", resourceCulture);
            }
        }
        
        public static string FSEDialog_msgInvalidLicense {
            get {
                return ResourceManager.GetString("FSEDialog_msgInvalidLicense", resourceCulture);
            }
        }
        
        public static string General_Accepted {
            get {
                return ResourceManager.GetString("General_Accepted", resourceCulture);
            }
        }
        
        public static string General_Applied {
            get {
                return ResourceManager.GetString("General_Applied", resourceCulture);
            }
        }
        
        public static string General_calibrationApplied {
            get {
                return ResourceManager.GetString("General_calibrationApplied", resourceCulture);
            }
        }
        
        public static string General_calibrationRejected {
            get {
                return ResourceManager.GetString("General_calibrationRejected", resourceCulture);
            }
        }
        
        public static string General_Failed {
            get {
                return ResourceManager.GetString("General_Failed", resourceCulture);
            }
        }
        
        public static string General_Passed {
            get {
                return ResourceManager.GetString("General_Passed", resourceCulture);
            }
        }
        
        public static string General_protocolApplied {
            get {
                return ResourceManager.GetString("General_protocolApplied", resourceCulture);
            }
        }
        
        public static string General_protocolRejected {
            get {
                return ResourceManager.GetString("General_protocolRejected", resourceCulture);
            }
        }
        
        public static string General_Rejected {
            get {
                return ResourceManager.GetString("General_Rejected", resourceCulture);
            }
        }
        
        public static string GraphControl_lblStepResults {
            get {
                return ResourceManager.GetString("GraphControl_lblStepResults", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblConductivity {
            get {
                return ResourceManager.GetString("GraphDialog_lblConductivity", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblConductivity25 {
            get {
                return ResourceManager.GetString("GraphDialog_lblConductivity25", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblIC {
            get {
                return ResourceManager.GetString("GraphDialog_lblIC", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblTC {
            get {
                return ResourceManager.GetString("GraphDialog_lblTC", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblTemperature {
            get {
                return ResourceManager.GetString("GraphDialog_lblTemperature", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblTOC {
            get {
                return ResourceManager.GetString("GraphDialog_lblTOC", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblXAxis {
            get {
                return ResourceManager.GetString("GraphDialog_lblXAxis", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblYAxisCond {
            get {
                return ResourceManager.GetString("GraphDialog_lblYAxisCond", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblYAxisTemp {
            get {
                return ResourceManager.GetString("GraphDialog_lblYAxisTemp", resourceCulture);
            }
        }
        
        public static string GraphDialog_lblYAxisTOC {
            get {
                return ResourceManager.GetString("GraphDialog_lblYAxisTOC", resourceCulture);
            }
        }
        
        public static string GraphDialog_tabConductivity {
            get {
                return ResourceManager.GetString("GraphDialog_tabConductivity", resourceCulture);
            }
        }
        
        public static string GraphDialog_tabTOC {
            get {
                return ResourceManager.GetString("GraphDialog_tabTOC", resourceCulture);
            }
        }
        
        public static string GraphDialog_title {
            get {
                return ResourceManager.GetString("GraphDialog_title", resourceCulture);
            }
        }
        
        public static string Help_btnGetLatest {
            get {
                return ResourceManager.GetString("Help_btnGetLatest", resourceCulture);
            }
        }
        
        public static string Help_btnOpen {
            get {
                return ResourceManager.GetString("Help_btnOpen", resourceCulture);
            }
        }
        
        public static string Help_btnShow {
            get {
                return ResourceManager.GetString("Help_btnShow", resourceCulture);
            }
        }
        
        public static string Help_colAcidFlowRate {
            get {
                return ResourceManager.GetString("Help_colAcidFlowRate", resourceCulture);
            }
        }
        
        public static string Help_colICConcentration {
            get {
                return ResourceManager.GetString("Help_colICConcentration", resourceCulture);
            }
        }
        
        public static string Help_colOxidFlowRate {
            get {
                return ResourceManager.GetString("Help_colOxidFlowRate", resourceCulture);
            }
        }
        
        public static string Help_colTOCConcentration {
            get {
                return ResourceManager.GetString("Help_colTOCConcentration", resourceCulture);
            }
        }
        
        public static string Help_colWithICRemovalModule {
            get {
                return ResourceManager.GetString("Help_colWithICRemovalModule", resourceCulture);
            }
        }
        
        public static string Help_CP_PW {
            get {
                return ResourceManager.GetString("Help_CP_PW", resourceCulture);
            }
        }
        
        public static string Help_CP_WFI {
            get {
                return ResourceManager.GetString("Help_CP_WFI", resourceCulture);
            }
        }
        
        public static string Help_EP_PW {
            get {
                return ResourceManager.GetString("Help_EP_PW", resourceCulture);
            }
        }
        
        public static string Help_EP_WFI {
            get {
                return ResourceManager.GetString("Help_EP_WFI", resourceCulture);
            }
        }
        
        public static string Help_IP_PW {
            get {
                return ResourceManager.GetString("Help_IP_PW", resourceCulture);
            }
        }
        
        public static string Help_IP_WFI {
            get {
                return ResourceManager.GetString("Help_IP_WFI", resourceCulture);
            }
        }
        
        public static string Help_lblConductivity {
            get {
                return ResourceManager.GetString("Help_lblConductivity", resourceCulture);
            }
        }
        
        public static string Help_lblCopyright {
            get {
                return ResourceManager.GetString("Help_lblCopyright", resourceCulture);
            }
        }
        
        public static string Help_lblDetails {
            get {
                return ResourceManager.GetString("Help_lblDetails", resourceCulture);
            }
        }
        
        public static string Help_lblEmail {
            get {
                return ResourceManager.GetString("Help_lblEmail", resourceCulture);
            }
        }
        
        public static string Help_lblInstrumentUsersManual {
            get {
                return ResourceManager.GetString("Help_lblInstrumentUsersManual", resourceCulture);
            }
        }
        
        public static string Help_lblKey {
            get {
                return ResourceManager.GetString("Help_lblKey", resourceCulture);
            }
        }
        
        public static string Help_lblLicensedTo {
            get {
                return ResourceManager.GetString("Help_lblLicensedTo", resourceCulture);
            }
        }
        
        public static string Help_lblLicenseTerms {
            get {
                return ResourceManager.GetString("Help_lblLicenseTerms", resourceCulture);
            }
        }
        
        public static string Help_lblManualLinks {
            get {
                return ResourceManager.GetString("Help_lblManualLinks", resourceCulture);
            }
        }
        
        public static string Help_lblPhone {
            get {
                return ResourceManager.GetString("Help_lblPhone", resourceCulture);
            }
        }
        
        public static string Help_lblRecommendedRates {
            get {
                return ResourceManager.GetString("Help_lblRecommendedRates", resourceCulture);
            }
        }
        
        public static string Help_lblSoftwareUsersManual {
            get {
                return ResourceManager.GetString("Help_lblSoftwareUsersManual", resourceCulture);
            }
        }
        
        public static string Help_lblSupport {
            get {
                return ResourceManager.GetString("Help_lblSupport", resourceCulture);
            }
        }
        
        public static string Help_lblTemperature {
            get {
                return ResourceManager.GetString("Help_lblTemperature", resourceCulture);
            }
        }
        
        public static string Help_lblVersion {
            get {
                return ResourceManager.GetString("Help_lblVersion", resourceCulture);
            }
        }
        
        public static string Help_tabAbout {
            get {
                return ResourceManager.GetString("Help_tabAbout", resourceCulture);
            }
        }
        
        public static string Help_tabAcid {
            get {
                return ResourceManager.GetString("Help_tabAcid", resourceCulture);
            }
        }
        
        public static string Help_tabConductivityTables {
            get {
                return ResourceManager.GetString("Help_tabConductivityTables", resourceCulture);
            }
        }
        
        public static string Help_tabOxidizer {
            get {
                return ResourceManager.GetString("Help_tabOxidizer", resourceCulture);
            }
        }
        
        public static string Help_tabProductManuals {
            get {
                return ResourceManager.GetString("Help_tabProductManuals", resourceCulture);
            }
        }
        
        public static string Help_titleRecommendedFlowRates {
            get {
                return ResourceManager.GetString("Help_titleRecommendedFlowRates", resourceCulture);
            }
        }
        
        public static string Help_USP {
            get {
                return ResourceManager.GetString("Help_USP", resourceCulture);
            }
        }
        
        public static string HelpVM_lblLicensedTo {
            get {
                return ResourceManager.GetString("HelpVM_lblLicensedTo", resourceCulture);
            }
        }
        
        public static string HelpVM_lblSupportEMail {
            get {
                return ResourceManager.GetString("HelpVM_lblSupportEMail", resourceCulture);
            }
        }
        
        public static string HelpVM_lblSupportPhone {
            get {
                return ResourceManager.GetString("HelpVM_lblSupportPhone", resourceCulture);
            }
        }
        
        public static string HelpVM_msgCondTableExport {
            get {
                return ResourceManager.GetString("HelpVM_msgCondTableExport", resourceCulture);
            }
        }
        
        public static string HelpVM_msgCondTableExportFailed {
            get {
                return ResourceManager.GetString("HelpVM_msgCondTableExportFailed", resourceCulture);
            }
        }
        
        public static string HelpVM_msgCondTableExportSuccess {
            get {
                return ResourceManager.GetString("HelpVM_msgCondTableExportSuccess", resourceCulture);
            }
        }
        
        public static string Home_colAcidRate {
            get {
                return ResourceManager.GetString("Home_colAcidRate", resourceCulture);
            }
        }
        
        public static string Home_colCondAlgorithm {
            get {
                return ResourceManager.GetString("Home_colCondAlgorithm", resourceCulture);
            }
        }
        
        public static string Home_colCondLinearCoefficient {
            get {
                return ResourceManager.GetString("Home_colCondLinearCoefficient", resourceCulture);
            }
        }
        
        public static string Home_colConductivity {
            get {
                return ResourceManager.GetString("Home_colConductivity", resourceCulture);
            }
        }
        
        public static string Home_colICR {
            get {
                return ResourceManager.GetString("Home_colICR", resourceCulture);
            }
        }
        
        public static string Home_colLotNumber {
            get {
                return ResourceManager.GetString("Home_colLotNumber", resourceCulture);
            }
        }
        
        public static string Home_colName {
            get {
                return ResourceManager.GetString("Home_colName", resourceCulture);
            }
        }
        
        public static string Home_colOxidizerRate {
            get {
                return ResourceManager.GetString("Home_colOxidizerRate", resourceCulture);
            }
        }
        
        public static string Home_colPercentDiff {
            get {
                return ResourceManager.GetString("Home_colPercentDiff", resourceCulture);
            }
        }
        
        public static string Home_colPosition {
            get {
                return ResourceManager.GetString("Home_colPosition", resourceCulture);
            }
        }
        
        public static string Home_colRack {
            get {
                return ResourceManager.GetString("Home_colRack", resourceCulture);
            }
        }
        
        public static string Home_colRejects {
            get {
                return ResourceManager.GetString("Home_colRejects", resourceCulture);
            }
        }
        
        public static string Home_colRepetitions {
            get {
                return ResourceManager.GetString("Home_colRepetitions", resourceCulture);
            }
        }
        
        public static string Home_colStepNumber {
            get {
                return ResourceManager.GetString("Home_colStepNumber", resourceCulture);
            }
        }
        
        public static string Home_colTargetTOC {
            get {
                return ResourceManager.GetString("Home_colTargetTOC", resourceCulture);
            }
        }
        
        public static string Home_colTOC {
            get {
                return ResourceManager.GetString("Home_colTOC", resourceCulture);
            }
        }
        
        public static string Home_colTurbo {
            get {
                return ResourceManager.GetString("Home_colTurbo", resourceCulture);
            }
        }
        
        public static string Home_colType {
            get {
                return ResourceManager.GetString("Home_colType", resourceCulture);
            }
        }
        
        public static string Home_colValueNotAvailable {
            get {
                return ResourceManager.GetString("Home_colValueNotAvailable", resourceCulture);
            }
        }

        public static string Home_lblAnalysisRunning {
            get {
                return ResourceManager.GetString("Home_lblAnalysisRunning", resourceCulture);
            }
        }
        
        public static string Home_lblAnalyzerDisconnected {
            get {
                return ResourceManager.GetString("Home_lblAnalyzerDisconnected", resourceCulture);
            }
        }
        
        public static string Home_lblAnalyzerSystemError {
            get {
                return ResourceManager.GetString("Home_lblAnalyzerSystemError", resourceCulture);
            }
        }
        
        public static string Home_lblCreatedOn {
            get {
                return ResourceManager.GetString("Home_lblCreatedOn", resourceCulture);
            }
        }
        
        public static string Home_lblDatabaseSync {
            get {
                return ResourceManager.GetString("Home_lblDatabaseSync", resourceCulture);
            }
        }
        
        public static string Home_lblEmergencyProtocol {
            get {
                return ResourceManager.GetString("Home_lblEmergencyProtocol", resourceCulture);
            }
        }
        
        public static string Home_lblFlush {
            get {
                return ResourceManager.GetString("Home_lblFlush", resourceCulture);
            }
        }
        
        public static string Home_lblLastUpdated {
            get {
                return ResourceManager.GetString("Home_lblLastUpdated", resourceCulture);
            }
        }
        
        public static string Home_lblNumberProtocolsInStack {
            get {
                return ResourceManager.GetString("Home_lblNumberProtocolsInStack", resourceCulture);
            }
        }
        
        public static string Home_lblPaused {
            get {
                return ResourceManager.GetString("Home_lblPaused", resourceCulture);
            }
        }
        
        public static string Home_lblPausing {
            get {
                return ResourceManager.GetString("Home_lblPausing", resourceCulture);
            }
        }
        
        public static string Home_lblPausingSystem {
            get {
                return ResourceManager.GetString("Home_lblPausingSystem", resourceCulture);
            }
        }
        
        public static string Home_lblProtocol {
            get {
                return ResourceManager.GetString("Home_lblProtocol", resourceCulture);
            }
        }
        
        public static string Home_lblProtocolProgress {
            get {
                return ResourceManager.GetString("Home_lblProtocolProgress", resourceCulture);
            }
        }
        
        public static string Home_lblStack {
            get {
                return ResourceManager.GetString("Home_lblStack", resourceCulture);
            }
        }
        
        public static string Home_lblStackFailed {
            get {
                return ResourceManager.GetString("Home_lblStackFailed", resourceCulture);
            }
        }
        
        public static string Home_lblStepProgress {
            get {
                return ResourceManager.GetString("Home_lblStepProgress", resourceCulture);
            }
        }
        
        public static string Home_lblStopForError {
            get {
                return ResourceManager.GetString("Home_lblStopForError", resourceCulture);
            }
        }
        
        public static string Home_systemProtocolPending {
            get {
                return ResourceManager.GetString("Home_systemProtocolPending", resourceCulture);
            }
        }
        
        public static string Home_tabResults {
            get {
                return ResourceManager.GetString("Home_tabResults", resourceCulture);
            }
        }
        
        public static string Home_tabResultsSummary {
            get {
                return ResourceManager.GetString("Home_tabResultsSummary", resourceCulture);
            }
        }
        
        public static string Home_tabSetup {
            get {
                return ResourceManager.GetString("Home_tabSetup", resourceCulture);
            }
        }
        
        public static string Home_toolTipComments {
            get {
                return ResourceManager.GetString("Home_toolTipComments", resourceCulture);
            }
        }
        
        public static string Home_toolTipEnterEmergency {
            get {
                return ResourceManager.GetString("Home_toolTipEnterEmergency", resourceCulture);
            }
        }
        
        public static string Home_tooltipImportSampleData {
            get {
                return ResourceManager.GetString("Home_tooltipImportSampleData", resourceCulture);
            }
        }
        
        public static string Home_toolTipInsertProtocol {
            get {
                return ResourceManager.GetString("Home_toolTipInsertProtocol", resourceCulture);
            }
        }
        
        public static string Home_toolTipLeaveEmergency {
            get {
                return ResourceManager.GetString("Home_toolTipLeaveEmergency", resourceCulture);
            }
        }
        
        public static string Home_toolTipLotNumber {
            get {
                return ResourceManager.GetString("Home_toolTipLotNumber", resourceCulture);
            }
        }
        
        public static string Home_toolTipNew {
            get {
                return ResourceManager.GetString("Home_toolTipNew", resourceCulture);
            }
        }
        
        public static string Home_toolTipOpen {
            get {
                return ResourceManager.GetString("Home_toolTipOpen", resourceCulture);
            }
        }
        
        public static string Home_toolTipPause {
            get {
                return ResourceManager.GetString("Home_toolTipPause", resourceCulture);
            }
        }
        
        public static string Home_toolTipRedo {
            get {
                return ResourceManager.GetString("Home_toolTipRedo", resourceCulture);
            }
        }
        
        public static string Home_toolTipRemoveSteps {
            get {
                return ResourceManager.GetString("Home_toolTipRemoveSteps", resourceCulture);
            }
        }
        
        public static string Home_toolTipReorderVials {
            get {
                return ResourceManager.GetString("Home_toolTipReorderVials", resourceCulture);
            }
        }
        
        public static string Home_toolTipRinseStation {
            get {
                return ResourceManager.GetString("Home_toolTipRinseStation", resourceCulture);
            }
        }
        
        public static string Home_toolTipRun {
            get {
                return ResourceManager.GetString("Home_toolTipRun", resourceCulture);
            }
        }
        
        public static string Home_toolTipSave {
            get {
                return ResourceManager.GetString("Home_toolTipSave", resourceCulture);
            }
        }
        
        public static string Home_toolTipSaveAs {
            get {
                return ResourceManager.GetString("Home_toolTipSaveAs", resourceCulture);
            }
        }
        
        public static string Home_toolTipStop {
            get {
                return ResourceManager.GetString("Home_toolTipStop", resourceCulture);
            }
        }
        
        public static string Home_toolTipUndo {
            get {
                return ResourceManager.GetString("Home_toolTipUndo", resourceCulture);
            }
        }
        
        public static string lblDataSource {
            get {
                return ResourceManager.GetString("lblDataSource", resourceCulture);
            }
        }
        
        public static string LicenseDialog_lblHeader {
            get {
                return ResourceManager.GetString("LicenseDialog_lblHeader", resourceCulture);
            }
        }
        
        public static string LoadMethodVM_colFavorite {
            get {
                return ResourceManager.GetString("LoadMethodVM_colFavorite", resourceCulture);
            }
        }
        
        public static string LoadMethodVM_colSampleSource {
            get {
                return ResourceManager.GetString("LoadMethodVM_colSampleSource", resourceCulture);
            }
        }
        
        public static string LoadProtocolVM_colSteps {
            get {
                return ResourceManager.GetString("LoadProtocolVM_colSteps", resourceCulture);
            }
        }
        
        public static string LoadWindow_lblLoad {
            get {
                return ResourceManager.GetString("LoadWindow_lblLoad", resourceCulture);
            }
        }
        
        public static string LodMethod_extrapolation {
            get {
                return ResourceManager.GetString("LodMethod_extrapolation", resourceCulture);
            }
        }
        
        public static string LodMethod_header {
            get {
                return ResourceManager.GetString("LodMethod_header", resourceCulture);
            }
        }
        
        public static string LodMethod_label {
            get {
                return ResourceManager.GetString("LodMethod_label", resourceCulture);
            }
        }
        
        public static string LodMethod_repetitive {
            get {
                return ResourceManager.GetString("LodMethod_repetitive", resourceCulture);
            }
        }
        
        public static string Maintenance_btnAcidSyringe {
            get {
                return ResourceManager.GetString("Maintenance_btnAcidSyringe", resourceCulture);
            }
        }
    }
}
