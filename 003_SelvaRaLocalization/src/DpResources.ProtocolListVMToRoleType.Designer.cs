namespace SelvaRa.Localization {
    public partial class DpResources {

        public static string ProtocolListVM_lblProtocolType {
            get {
                return ResourceManager.GetString("ProtocolListVM_lblProtocolType", resourceCulture);
            }
        }
        
        public static string ProtocolListVM_lblStackName {
            get {
                return ResourceManager.GetString("ProtocolListVM_lblStackName", resourceCulture);
            }
        }
        
        public static string ProtocolName_StackedProtocol {
            get {
                return ResourceManager.GetString("ProtocolName_StackedProtocol", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_captionMissingOptions {
            get {
                return ResourceManager.GetString("ProtocolPageVM_captionMissingOptions", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_captionUnsupportedSetting {
            get {
                return ResourceManager.GetString("ProtocolPageVM_captionUnsupportedSetting", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_msgCondReferenceNotSupported {
            get {
                return ResourceManager.GetString("ProtocolPageVM_msgCondReferenceNotSupported", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_msgMissingOptions {
            get {
                return ResourceManager.GetString("ProtocolPageVM_msgMissingOptions", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_msgRunAnyways {
            get {
                return ResourceManager.GetString("ProtocolPageVM_msgRunAnyways", resourceCulture);
            }
        }
        
        public static string ProtocolPageVM_ProtocolFailedToStart {
            get {
                return ResourceManager.GetString("ProtocolPageVM_ProtocolFailedToStart", resourceCulture);
            }
        }
        
        public static string ProtocolReport_lblProtocol {
            get {
                return ResourceManager.GetString("ProtocolReport_lblProtocol", resourceCulture);
            }
        }
        
        public static string ProtocolReport_lblProtocolCreatedOn {
            get {
                return ResourceManager.GetString("ProtocolReport_lblProtocolCreatedOn", resourceCulture);
            }
        }
        
        public static string ProtocolReport_lblProtocolType {
            get {
                return ResourceManager.GetString("ProtocolReport_lblProtocolType", resourceCulture);
            }
        }
        
        public static string ProtocolReport_lblVialSize {
            get {
                return ResourceManager.GetString("ProtocolReport_lblVialSize", resourceCulture);
            }
        }
        
        public static string ProtocolSetupVM_captionSaveError {
            get {
                return ResourceManager.GetString("ProtocolSetupVM_captionSaveError", resourceCulture);
            }
        }
        
        public static string ProtocolSetupVM_msgInvalidSettings {
            get {
                return ResourceManager.GetString("ProtocolSetupVM_msgInvalidSettings", resourceCulture);
            }
        }
        
        public static string ProtocolSetupVM_msgInvalidStack {
            get {
                return ResourceManager.GetString("ProtocolSetupVM_msgInvalidStack", resourceCulture);
            }
        }
        
        public static string ProtocolType_Autosampler {
            get {
                return ResourceManager.GetString("ProtocolType_Autosampler", resourceCulture);
            }
        }
        
        public static string ProtocolType_Calibration {
            get {
                return ResourceManager.GetString("ProtocolType_Calibration", resourceCulture);
            }
        }
        
        public static string ProtocolType_Grab {
            get {
                return ResourceManager.GetString("ProtocolType_Grab", resourceCulture);
            }
        }
        
        public static string ProtocolType_MultiGrab {
            get {
                return ResourceManager.GetString("ProtocolType_MultiGrab", resourceCulture);
            }
        }
        
        public static string ProtocolType_Online {
            get {
                return ResourceManager.GetString("ProtocolType_Online", resourceCulture);
            }
        }
        
        public static string ProtocolType_Validation {
            get {
                return ResourceManager.GetString("ProtocolType_Validation", resourceCulture);
            }
        }
        
        public static string ProtocolType_Verification {
            get {
                return ResourceManager.GetString("ProtocolType_Verification", resourceCulture);
            }
        }
        
        public static string ProtocolVM_captionSelectImportFile {
            get {
                return ResourceManager.GetString("ProtocolVM_captionSelectImportFile", resourceCulture);
            }
        }
        
        public static string ProtocolVM_cmbVS17 {
            get {
                return ResourceManager.GetString("ProtocolVM_cmbVS17", resourceCulture);
            }
        }
        
        public static string ProtocolVM_cmbVS35 {
            get {
                return ResourceManager.GetString("ProtocolVM_cmbVS35", resourceCulture);
            }
        }
        
        public static string ProtocolVM_cmbVS40 {
            get {
                return ResourceManager.GetString("ProtocolVM_cmbVS40", resourceCulture);
            }
        }
        
        public static string ProtocolVM_cmbVS60 {
            get {
                return ResourceManager.GetString("ProtocolVM_cmbVS60", resourceCulture);
            }
        }
        
        public static string ProtocolVM_cmbVSDUCT {
            get {
                return ResourceManager.GetString("ProtocolVM_cmbVSDUCT", resourceCulture);
            }
        }
        
        public static string ProtocolVM_lblRinse {
            get {
                return ResourceManager.GetString("ProtocolVM_lblRinse", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgInsufficientSpace {
            get {
                return ResourceManager.GetString("ProtocolVM_msgInsufficientSpace", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgMethodExists {
            get {
                return ResourceManager.GetString("ProtocolVM_msgMethodExists", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgProtocolExists {
            get {
                return ResourceManager.GetString("ProtocolVM_msgProtocolExists", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgSave {
            get {
                return ResourceManager.GetString("ProtocolVM_msgSave", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgSaveMethod {
            get {
                return ResourceManager.GetString("ProtocolVM_msgSaveMethod", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgSaveProtocol {
            get {
                return ResourceManager.GetString("ProtocolVM_msgSaveProtocol", resourceCulture);
            }
        }
        
        public static string ProtocolVM_msgVialInfoLossWarning {
            get {
                return ResourceManager.GetString("ProtocolVM_msgVialInfoLossWarning", resourceCulture);
            }
        }
        
        public static string RatesVM_lblDeionizedWater {
            get {
                return ResourceManager.GetString("RatesVM_lblDeionizedWater", resourceCulture);
            }
        }
        
        public static string RatesVM_lblNotApplicable {
            get {
                return ResourceManager.GetString("RatesVM_lblNotApplicable", resourceCulture);
            }
        }
        
        public static string RatesVM_lblOff {
            get {
                return ResourceManager.GetString("RatesVM_lblOff", resourceCulture);
            }
        }
        
        public static string Reort_titleStackList {
            get {
                return ResourceManager.GetString("Reort_titleStackList", resourceCulture);
            }
        }
        
        public static string Report_Incomplete {
            get {
                return ResourceManager.GetString("Report_Incomplete", resourceCulture);
            }
        }
        
        public static string Report_lblContinued {
            get {
                return ResourceManager.GetString("Report_lblContinued", resourceCulture);
            }
        }
        
        public static string Report_lblPageInfo {
            get {
                return ResourceManager.GetString("Report_lblPageInfo", resourceCulture);
            }
        }
        
        public static string Report_lblPrintedOn {
            get {
                return ResourceManager.GetString("Report_lblPrintedOn", resourceCulture);
            }
        }
        
        public static string Report_lblSystemResultsSummary {
            get {
                return ResourceManager.GetString("Report_lblSystemResultsSummary", resourceCulture);
            }
        }
        
        public static string Report_msgProtocolProgress {
            get {
                return ResourceManager.GetString("Report_msgProtocolProgress", resourceCulture);
            }
        }
        
        public static string Report_msgStepProgress {
            get {
                return ResourceManager.GetString("Report_msgStepProgress", resourceCulture);
            }
        }
        
        public static string Report_NotAvailable {
            get {
                return ResourceManager.GetString("Report_NotAvailable", resourceCulture);
            }
        }
        
        public static string Report_NotTested {
            get {
                return ResourceManager.GetString("Report_NotTested", resourceCulture);
            }
        }
        
        public static string Report_titleActiveAnalyzerAlerts {
            get {
                return ResourceManager.GetString("Report_titleActiveAnalyzerAlerts", resourceCulture);
            }
        }
        
        public static string Report_titleActiveAnalyzerAlertsFiltered {
            get {
                return ResourceManager.GetString("Report_titleActiveAnalyzerAlertsFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleAnalyzerAlerts {
            get {
                return ResourceManager.GetString("Report_titleAnalyzerAlerts", resourceCulture);
            }
        }
        
        public static string Report_titleAnalyzerAlertsFiltered {
            get {
                return ResourceManager.GetString("Report_titleAnalyzerAlertsFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleAuditTrail {
            get {
                return ResourceManager.GetString("Report_titleAuditTrail", resourceCulture);
            }
        }
        
        public static string Report_titleAuditTrailFiltered {
            get {
                return ResourceManager.GetString("Report_titleAuditTrailFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleDP2Errors {
            get {
                return ResourceManager.GetString("Report_titleDP2Errors", resourceCulture);
            }
        }
        
        public static string Report_titleDP2ErrorsFiltered {
            get {
                return ResourceManager.GetString("Report_titleDP2ErrorsFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleErrorHistory {
            get {
                return ResourceManager.GetString("Report_titleErrorHistory", resourceCulture);
            }
        }
        
        public static string Report_titleErrorHistoryFiltered {
            get {
                return ResourceManager.GetString("Report_titleErrorHistoryFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleMethodList {
            get {
                return ResourceManager.GetString("Report_titleMethodList", resourceCulture);
            }
        }
        
        public static string Report_titleProtocol {
            get {
                return ResourceManager.GetString("Report_titleProtocol", resourceCulture);
            }
        }
        
        public static string Report_titleProtocolList {
            get {
                return ResourceManager.GetString("Report_titleProtocolList", resourceCulture);
            }
        }
        
        public static string Report_titleProtocolResults {
            get {
                return ResourceManager.GetString("Report_titleProtocolResults", resourceCulture);
            }
        }
        
        public static string Report_titleProtocolResultsFiltered {
            get {
                return ResourceManager.GetString("Report_titleProtocolResultsFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleSearchResults {
            get {
                return ResourceManager.GetString("Report_titleSearchResults", resourceCulture);
            }
        }
        
        public static string Report_titleStackResults {
            get {
                return ResourceManager.GetString("Report_titleStackResults", resourceCulture);
            }
        }
        
        public static string Report_titleStackResultsFiltered {
            get {
                return ResourceManager.GetString("Report_titleStackResultsFiltered", resourceCulture);
            }
        }
        
        public static string Report_titleSystemProtocol {
            get {
                return ResourceManager.GetString("Report_titleSystemProtocol", resourceCulture);
            }
        }
        
        public static string Report_titleUsers {
            get {
                return ResourceManager.GetString("Report_titleUsers", resourceCulture);
            }
        }
        
        public static string Report_titleUsersFiltered {
            get {
                return ResourceManager.GetString("Report_titleUsersFiltered", resourceCulture);
            }
        }
        
        public static string ReportPaginator_lblReport {
            get {
                return ResourceManager.GetString("ReportPaginator_lblReport", resourceCulture);
            }
        }
        
        public static string ReportPaginator_lblStatus {
            get {
                return ResourceManager.GetString("ReportPaginator_lblStatus", resourceCulture);
            }
        }
        
        public static string ReportSignature_lblComment {
            get {
                return ResourceManager.GetString("ReportSignature_lblComment", resourceCulture);
            }
        }
        
        public static string ReportSignature_lblDate {
            get {
                return ResourceManager.GetString("ReportSignature_lblDate", resourceCulture);
            }
        }
        
        public static string ReportSignature_lblName {
            get {
                return ResourceManager.GetString("ReportSignature_lblName", resourceCulture);
            }
        }
        
        public static string ReportSignature_lblReason {
            get {
                return ResourceManager.GetString("ReportSignature_lblReason", resourceCulture);
            }
        }
        
        public static string ReportSignature_lblSignature {
            get {
                return ResourceManager.GetString("ReportSignature_lblSignature", resourceCulture);
            }
        }
        
        public static string RestoreSetupDialog_title {
            get {
                return ResourceManager.GetString("RestoreSetupDialog_title", resourceCulture);
            }
        }
        
        public static string RestoreSetupDialog_titleSelectBackup {
            get {
                return ResourceManager.GetString("RestoreSetupDialog_titleSelectBackup", resourceCulture);
            }
        }
        
        public static string RestoreSetupDialog_titleSelectRestore {
            get {
                return ResourceManager.GetString("RestoreSetupDialog_titleSelectRestore", resourceCulture);
            }
        }
        
        public static string Result_colAcidRate {
            get {
                return ResourceManager.GetString("Result_colAcidRate", resourceCulture);
            }
        }
        
        public static string Result_colAutoreagents {
            get {
                return ResourceManager.GetString("Result_colAutoreagents", resourceCulture);
            }
        }
        
        public static string Result_colCondAlgorithm {
            get {
                return ResourceManager.GetString("Result_colCondAlgorithm", resourceCulture);
            }
        }
        
        public static string Result_colEndDate {
            get {
                return ResourceManager.GetString("Result_colEndDate", resourceCulture);
            }
        }
        
        public static string Result_colIC {
            get {
                return ResourceManager.GetString("Result_colIC", resourceCulture);
            }
        }
        
        public static string Result_colICR {
            get {
                return ResourceManager.GetString("Result_colICR", resourceCulture);
            }
        }
        
        public static string Result_colLinearCoefficient {
            get {
                return ResourceManager.GetString("Result_colLinearCoefficient", resourceCulture);
            }
        }
        
        public static string Result_colLotNumber {
            get {
                return ResourceManager.GetString("Result_colLotNumber", resourceCulture);
            }
        }
        
        public static string Result_colOxidRate {
            get {
                return ResourceManager.GetString("Result_colOxidRate", resourceCulture);
            }
        }
        
        public static string Result_colRejected {
            get {
                return ResourceManager.GetString("Result_colRejected", resourceCulture);
            }
        }
        
        public static string Result_colRepetitionNumber {
            get {
                return ResourceManager.GetString("Result_colRepetitionNumber", resourceCulture);
            }
        }
        
        public static string Result_colSampleName {
            get {
                return ResourceManager.GetString("Result_colSampleName", resourceCulture);
            }
        }
        
        public static string Result_colSampleType {
            get {
                return ResourceManager.GetString("Result_colSampleType", resourceCulture);
            }
        }
        
        public static string Result_colSCond {
            get {
                return ResourceManager.GetString("Result_colSCond", resourceCulture);
            }
        }
        
        public static string Result_colSCond25 {
            get {
                return ResourceManager.GetString("Result_colSCond25", resourceCulture);
            }
        }
        
        public static string Result_colStartDate {
            get {
                return ResourceManager.GetString("Result_colStartDate", resourceCulture);
            }
        }
        
        public static string Result_colStepNumber {
            get {
                return ResourceManager.GetString("Result_colStepNumber", resourceCulture);
            }
        }
        
        public static string Result_colTC {
            get {
                return ResourceManager.GetString("Result_colTC", resourceCulture);
            }
        }
        
        public static string Result_colTemp {
            get {
                return ResourceManager.GetString("Result_colTemp", resourceCulture);
            }
        }
        
        public static string Result_colTimeStamp {
            get {
                return ResourceManager.GetString("Result_colTimeStamp", resourceCulture);
            }
        }
        
        public static string Result_colTOC {
            get {
                return ResourceManager.GetString("Result_colTOC", resourceCulture);
            }
        }
        
        public static string Result_colTurbo {
            get {
                return ResourceManager.GetString("Result_colTurbo", resourceCulture);
            }
        }
        
        public static string Result_lblCalibrationResult {
            get {
                return ResourceManager.GetString("Result_lblCalibrationResult", resourceCulture);
            }
        }
        
        public static string ResultExport_colAcidRate {
            get {
                return ResourceManager.GetString("ResultExport_colAcidRate", resourceCulture);
            }
        }
        
        public static string ResultExport_colComments {
            get {
                return ResourceManager.GetString("ResultExport_colComments", resourceCulture);
            }
        }
        
        public static string ResultExport_colCondAlgorithm {
            get {
                return ResourceManager.GetString("ResultExport_colCondAlgorithm", resourceCulture);
            }
        }
        
        public static string ResultExport_colCondLinearCoefficient {
            get {
                return ResourceManager.GetString("ResultExport_colCondLinearCoefficient", resourceCulture);
            }
        }
        
        public static string ResultExport_colCondReference {
            get {
                return ResourceManager.GetString("ResultExport_colCondReference", resourceCulture);
            }
        }
        
        public static string ResultExport_colDate {
            get {
                return ResourceManager.GetString("ResultExport_colDate", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjIC {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjIC", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjIcAvg {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjIcAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjIcRsd {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjIcRsd", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjIcStdDev {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjIcStdDev", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTC {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTC", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTcAvg {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTcAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTcRsd {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTcRsd", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTcStdDev {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTcStdDev", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTOC {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTOC", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTocAvg {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTocAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTocRsd {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTocRsd", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilAdjTocStdDev {
            get {
                return ResourceManager.GetString("ResultExport_colDilAdjTocStdDev", resourceCulture);
            }
        }
        
        public static string ResultExport_colDilutionRatio {
            get {
                return ResourceManager.GetString("ResultExport_colDilutionRatio", resourceCulture);
            }
        }
        
        public static string ResultExport_colEndTime {
            get {
                return ResourceManager.GetString("ResultExport_colEndTime", resourceCulture);
            }
        }
        
        public static string ResultExport_colFlushTime {
            get {
                return ResourceManager.GetString("ResultExport_colFlushTime", resourceCulture);
            }
        }
        
        public static string ResultExport_colFSE {
            get {
                return ResourceManager.GetString("ResultExport_colFSE", resourceCulture);
            }
        }
        
        public static string ResultExport_colIC {
            get {
                return ResourceManager.GetString("ResultExport_colIC", resourceCulture);
            }
        }
        
        public static string ResultExport_colICAvg {
            get {
                return ResourceManager.GetString("ResultExport_colICAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colICRSD {
            get {
                return ResourceManager.GetString("ResultExport_colICRSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colICSD {
            get {
                return ResourceManager.GetString("ResultExport_colICSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colLot {
            get {
                return ResourceManager.GetString("ResultExport_colLot", resourceCulture);
            }
        }
        
        public static string ResultExport_colOperator {
            get {
                return ResourceManager.GetString("ResultExport_colOperator", resourceCulture);
            }
        }
        
        public static string ResultExport_colOxidRate {
            get {
                return ResourceManager.GetString("ResultExport_colOxidRate", resourceCulture);
            }
        }
        
        public static string ResultExport_colProtocolDate {
            get {
                return ResourceManager.GetString("ResultExport_colProtocolDate", resourceCulture);
            }
        }
        
        public static string ResultExport_colProtocolDateEnd {
            get {
                return ResourceManager.GetString("ResultExport_colProtocolDateEnd", resourceCulture);
            }
        }
        
        public static string ResultExport_colProtocolName {
            get {
                return ResourceManager.GetString("ResultExport_colProtocolName", resourceCulture);
            }
        }
        
        public static string ResultExport_colProtocoType {
            get {
                return ResourceManager.GetString("ResultExport_colProtocoType", resourceCulture);
            }
        }
        
        public static string ResultExport_colReason {
            get {
                return ResourceManager.GetString("ResultExport_colReason", resourceCulture);
            }
        }
        
        public static string ResultExport_colReject {
            get {
                return ResourceManager.GetString("ResultExport_colReject", resourceCulture);
            }
        }
        
        public static string ResultExport_colRep {
            get {
                return ResourceManager.GetString("ResultExport_colRep", resourceCulture);
            }
        }
        
        public static string ResultExport_colRepetitions {
            get {
                return ResourceManager.GetString("ResultExport_colRepetitions", resourceCulture);
            }
        }
        
        public static string ResultExport_colSampleName {
            get {
                return ResourceManager.GetString("ResultExport_colSampleName", resourceCulture);
            }
        }
        
        public static string ResultExport_colSampleType {
            get {
                return ResourceManager.GetString("ResultExport_colSampleType", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCond {
            get {
                return ResourceManager.GetString("ResultExport_colSCond", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCond25 {
            get {
                return ResourceManager.GetString("ResultExport_colSCond25", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCond25Avg {
            get {
                return ResourceManager.GetString("ResultExport_colSCond25Avg", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCond25RSD {
            get {
                return ResourceManager.GetString("ResultExport_colSCond25RSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCond25SD {
            get {
                return ResourceManager.GetString("ResultExport_colSCond25SD", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCondAvg {
            get {
                return ResourceManager.GetString("ResultExport_colSCondAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCondRSD {
            get {
                return ResourceManager.GetString("ResultExport_colSCondRSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colSCondSD {
            get {
                return ResourceManager.GetString("ResultExport_colSCondSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colSignedBy {
            get {
                return ResourceManager.GetString("ResultExport_colSignedBy", resourceCulture);
            }
        }
        
        public static string ResultExport_colStartTime {
            get {
                return ResourceManager.GetString("ResultExport_colStartTime", resourceCulture);
            }
        }
        
        public static string ResultExport_colStep {
            get {
                return ResourceManager.GetString("ResultExport_colStep", resourceCulture);
            }
        }
        
        public static string ResultExport_colSteps {
            get {
                return ResourceManager.GetString("ResultExport_colSteps", resourceCulture);
            }
        }
        
        public static string ResultExport_colTC {
            get {
                return ResourceManager.GetString("ResultExport_colTC", resourceCulture);
            }
        }
        
        public static string ResultExport_colTCAvg {
            get {
                return ResourceManager.GetString("ResultExport_colTCAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colTCRSD {
            get {
                return ResourceManager.GetString("ResultExport_colTCRSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colTCSD {
            get {
                return ResourceManager.GetString("ResultExport_colTCSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colTemp {
            get {
                return ResourceManager.GetString("ResultExport_colTemp", resourceCulture);
            }
        }
        
        public static string ResultExport_colTempAvg {
            get {
                return ResourceManager.GetString("ResultExport_colTempAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colTempRSD {
            get {
                return ResourceManager.GetString("ResultExport_colTempRSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colTempSD {
            get {
                return ResourceManager.GetString("ResultExport_colTempSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colTimeStamp {
            get {
                return ResourceManager.GetString("ResultExport_colTimeStamp", resourceCulture);
            }
        }
        
        public static string ResultExport_colTOC {
            get {
                return ResourceManager.GetString("ResultExport_colTOC", resourceCulture);
            }
        }
        
        public static string ResultExport_colTOCAvg {
            get {
                return ResourceManager.GetString("ResultExport_colTOCAvg", resourceCulture);
            }
        }
        
        public static string ResultExport_colTOCRSD {
            get {
                return ResourceManager.GetString("ResultExport_colTOCRSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colTOCSD {
            get {
                return ResourceManager.GetString("ResultExport_colTOCSD", resourceCulture);
            }
        }
        
        public static string ResultExport_colVialSize {
            get {
                return ResourceManager.GetString("ResultExport_colVialSize", resourceCulture);
            }
        }
        
        public static string ResultExport_false {
            get {
                return ResourceManager.GetString("ResultExport_false", resourceCulture);
            }
        }
        
        public static string ResultExport_isBlankCorrected {
            get {
                return ResourceManager.GetString("ResultExport_isBlankCorrected", resourceCulture);
            }
        }
        
        public static string ResultExport_no {
            get {
                return ResourceManager.GetString("ResultExport_no", resourceCulture);
            }
        }
        
        public static string ResultExport_notAvailable {
            get {
                return ResourceManager.GetString("ResultExport_notAvailable", resourceCulture);
            }
        }
        
        public static string ResultExport_off {
            get {
                return ResourceManager.GetString("ResultExport_off", resourceCulture);
            }
        }
        
        public static string ResultExport_on {
            get {
                return ResourceManager.GetString("ResultExport_on", resourceCulture);
            }
        }
        
        public static string ResultExport_sec {
            get {
                return ResourceManager.GetString("ResultExport_sec", resourceCulture);
            }
        }
        
        public static string ResultExport_true {
            get {
                return ResourceManager.GetString("ResultExport_true", resourceCulture);
            }
        }
        
        public static string ResultExport_yes {
            get {
                return ResourceManager.GetString("ResultExport_yes", resourceCulture);
            }
        }
        
        public static string ResultItem_lblAverage {
            get {
                return ResourceManager.GetString("ResultItem_lblAverage", resourceCulture);
            }
        }
        
        public static string ResultItem_lblRSD {
            get {
                return ResourceManager.GetString("ResultItem_lblRSD", resourceCulture);
            }
        }
        
        public static string ResultItem_lblStdDev {
            get {
                return ResourceManager.GetString("ResultItem_lblStdDev", resourceCulture);
            }
        }
        
        public static string ResultItem_repHeader {
            get {
                return ResourceManager.GetString("ResultItem_repHeader", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblAutoReagents {
            get {
                return ResourceManager.GetString("ResultsListVM_lblAutoReagents", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblAverage {
            get {
                return ResourceManager.GetString("ResultsListVM_lblAverage", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblCondEnabled {
            get {
                return ResourceManager.GetString("ResultsListVM_lblCondEnabled", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblConfig {
            get {
                return ResourceManager.GetString("ResultsListVM_lblConfig", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblICREnabled {
            get {
                return ResourceManager.GetString("ResultsListVM_lblICREnabled", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblOther {
            get {
                return ResourceManager.GetString("ResultsListVM_lblOther", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblReps {
            get {
                return ResourceManager.GetString("ResultsListVM_lblReps", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblRSD {
            get {
                return ResourceManager.GetString("ResultsListVM_lblRSD", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblRunDate {
            get {
                return ResourceManager.GetString("ResultsListVM_lblRunDate", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblSCond {
            get {
                return ResourceManager.GetString("ResultsListVM_lblSCond", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblSCond25 {
            get {
                return ResourceManager.GetString("ResultsListVM_lblSCond25", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblStdDev {
            get {
                return ResourceManager.GetString("ResultsListVM_lblStdDev", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblTOCEnabled {
            get {
                return ResourceManager.GetString("ResultsListVM_lblTOCEnabled", resourceCulture);
            }
        }
        
        public static string ResultsListVM_lblTurboEnabled {
            get {
                return ResourceManager.GetString("ResultsListVM_lblTurboEnabled", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblAnalyzerSerialNumber {
            get {
                return ResourceManager.GetString("ResultsReport_lblAnalyzerSerialNumber", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblComments {
            get {
                return ResourceManager.GetString("ResultsReport_lblComments", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblFirmwareVersion {
            get {
                return ResourceManager.GetString("ResultsReport_lblFirmwareVersion", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblOperator {
            get {
                return ResourceManager.GetString("ResultsReport_lblOperator", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblProtocol {
            get {
                return ResourceManager.GetString("ResultsReport_lblProtocol", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblProtocolCreatedOn {
            get {
                return ResourceManager.GetString("ResultsReport_lblProtocolCreatedOn", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblReferenceTemp {
            get {
                return ResourceManager.GetString("ResultsReport_lblReferenceTemp", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblSoftwareVersion {
            get {
                return ResourceManager.GetString("ResultsReport_lblSoftwareVersion", resourceCulture);
            }
        }
        
        public static string ResultsReport_lblTestedOn {
            get {
                return ResourceManager.GetString("ResultsReport_lblTestedOn", resourceCulture);
            }
        }
        
        public static string ResultsSearchVM_lblInfo {
            get {
                return ResourceManager.GetString("ResultsSearchVM_lblInfo", resourceCulture);
            }
        }
        
        public static string RoleType_AckError {
            get {
                return ResourceManager.GetString("RoleType_AckError", resourceCulture);
            }
        }
        
        public static string RoleType_AddProtocolRunComment {
            get {
                return ResourceManager.GetString("RoleType_AddProtocolRunComment", resourceCulture);
            }
        }
    }
}
