namespace SelvaRa.Localization {
    using System;
    
    
    public partial class DpResources {

        /// <summary>
        ///   Looks up a localized string similar to Stopping Stack Protocol test prematurely.
        /// </summary>
        public static string SignatureReason_StopProtocol {
            get {
                return ResourceManager.GetString("SignatureReason_StopProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Physically Present Analytical Suitability.
        /// </summary>
        public static string SignatureReason_Suitability {
            get {
                return ResourceManager.GetString("SignatureReason_Suitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Result Validation.
        /// </summary>
        public static string SignatureReason_Validation {
            get {
                return ResourceManager.GetString("SignatureReason_Validation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Physically Present Independent Review.
        /// </summary>
        public static string SignatureReason_Verification {
            get {
                return ResourceManager.GetString("SignatureReason_Verification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password of the Day:.
        /// </summary>
        public static string SignatureVM_captionPasswordOfTheDay {
            get {
                return ResourceManager.GetString("SignatureVM_captionPasswordOfTheDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset Password.
        /// </summary>
        public static string SignatureVM_hdrResetPassword {
            get {
                return ResourceManager.GetString("SignatureVM_hdrResetPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to access database.
        ///Unable To Verify Credentials!.
        /// </summary>
        public static string SignatureVM_msgAccessDatabase {
            get {
                return ResourceManager.GetString("SignatureVM_msgAccessDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to Sign, since review requires first review to be signed..
        /// </summary>
        public static string SignatureVM_msgCannotSign {
            get {
                return ResourceManager.GetString("SignatureVM_msgCannotSign", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Login Failed&lt;br&gt;Your password has expired&lt;br&gt;Please change your password.
        /// </summary>
        public static string SignatureVM_msgExpiredPassword {
            get {
                return ResourceManager.GetString("SignatureVM_msgExpiredPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to day{0}.
        /// </summary>
        public static string SignatureVM_msgExpireInDays {
            get {
                return ResourceManager.GetString("SignatureVM_msgExpireInDays", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Permissions!.
        /// </summary>
        public static string SignatureVM_msgInvalidPermissions {
            get {
                return ResourceManager.GetString("SignatureVM_msgInvalidPermissions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid ID or password!.
        /// </summary>
        public static string SignatureVM_msgInvalidSignature {
            get {
                return ResourceManager.GetString("SignatureVM_msgInvalidSignature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This user has reached this number of signatures allowed today: {0}.
        /// </summary>
        public static string SignatureVM_msgMaxSignsUserReached {
            get {
                return ResourceManager.GetString("SignatureVM_msgMaxSignsUserReached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing comment!.
        /// </summary>
        public static string SignatureVM_msgMissingComment {
            get {
                return ResourceManager.GetString("SignatureVM_msgMissingComment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing comment on Selected Reason!.
        /// </summary>
        public static string SignatureVM_msgMissingCommentReason {
            get {
                return ResourceManager.GetString("SignatureVM_msgMissingCommentReason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing comment on Selected Reason!.
        /// </summary>
        public static string SignatureVM_msgMissingCommentRequired {
            get {
                return ResourceManager.GetString("SignatureVM_msgMissingCommentRequired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing ID!.
        /// </summary>
        public static string SignatureVM_msgMissingID {
            get {
                return ResourceManager.GetString("SignatureVM_msgMissingID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing Password!.
        /// </summary>
        public static string SignatureVM_msgMissingPassword {
            get {
                return ResourceManager.GetString("SignatureVM_msgMissingPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Your Password Has Expired!.
        /// </summary>
        public static string SignatureVM_msgPasswordExpired {
            get {
                return ResourceManager.GetString("SignatureVM_msgPasswordExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please Change Password.  &lt;br&gt; Password of the Day will be valid now until end of today..
        /// </summary>
        public static string SignatureVM_msgPotDChangePassword {
            get {
                return ResourceManager.GetString("SignatureVM_msgPotDChangePassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Reset Password, Please contact Scientist/Supervisor!  &lt;br&gt;
        ///Login ID must be in the same lab as Scientist/Supervisor..
        /// </summary>
        public static string SignatureVM_msgResetPassword {
            get {
                return ResourceManager.GetString("SignatureVM_msgResetPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string SignatureVM_msgUnknown {
            get {
                return ResourceManager.GetString("SignatureVM_msgUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Editor:.
        /// </summary>
        public static string StackedProtocolDialog_lblEditor {
            get {
                return ResourceManager.GetString("StackedProtocolDialog_lblEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Protocols.
        /// </summary>
        public static string StackedProtocolDialog_lblProtocols {
            get {
                return ResourceManager.GetString("StackedProtocolDialog_lblProtocols", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User:.
        /// </summary>
        public static string StackedProtocolDialog_lblUser {
            get {
                return ResourceManager.GetString("StackedProtocolDialog_lblUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing Protocol.
        /// </summary>
        public static string StackedProtocolVM_captionMissingProtocol {
            get {
                return ResourceManager.GetString("StackedProtocolVM_captionMissingProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to total sequence for all protocols of &lt;i&gt;user&lt;/i&gt; and &lt;i&gt;system&lt;/i&gt; must be equal to {0}.
        /// </summary>
        public static string StackedProtocolVM_msgExceedsTotal {
            get {
                return ResourceManager.GetString("StackedProtocolVM_msgExceedsTotal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User and System. In the format of User-System. For example: 1-3.
        /// </summary>
        public static string StackedProtocolVM_msgFailedSysProtocol {
            get {
                return ResourceManager.GetString("StackedProtocolVM_msgFailedSysProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least one &lt;i&gt;system&lt;/i&gt; protocol must exist.
        /// </summary>
        public static string StackedProtocolVM_msgMissingSystemProtocol {
            get {
                return ResourceManager.GetString("StackedProtocolVM_msgMissingSystemProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least &lt;i&gt;one&lt;/i&gt; user protocol must exist.
        /// </summary>
        public static string StackedProtocolVM_msgMissingUserProtocol {
            get {
                return ResourceManager.GetString("StackedProtocolVM_msgMissingUserProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Your Option:.
        /// </summary>
        public static string StackOptionsDialog_lblSelectOption {
            get {
                return ResourceManager.GetString("StackOptionsDialog_lblSelectOption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Acceptance Criteria
        ///Out of Range&lt;BR&gt;
        ///Protocol Ends.
        /// </summary>
        public static string StackOptionsDialog_lblTitle {
            get {
                return ResourceManager.GetString("StackOptionsDialog_lblTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accept and Continue.
        /// </summary>
        public static string StackOptionsDialog_radAcceptContinue {
            get {
                return ResourceManager.GetString("StackOptionsDialog_radAcceptContinue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject and Abort.
        /// </summary>
        public static string StackOptionsDialog_radRejectAbort {
            get {
                return ResourceManager.GetString("StackOptionsDialog_radRejectAbort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject and Continue.
        /// </summary>
        public static string StackOptionsDialog_radRejectContinue {
            get {
                return ResourceManager.GetString("StackOptionsDialog_radRejectContinue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Input.
        /// </summary>
        public static string StackOptionsDialog_radUserInput {
            get {
                return ResourceManager.GetString("StackOptionsDialog_radUserInput", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accept the Failure and Continue the System Protocol.
        /// </summary>
        public static string StackOptionsDialog_txtAcceptContinueDetails {
            get {
                return ResourceManager.GetString("StackOptionsDialog_txtAcceptContinueDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject the Failure and Abort the System Protocol.
        /// </summary>
        public static string StackOptionsDialog_txtRejectAbortDetails {
            get {
                return ResourceManager.GetString("StackOptionsDialog_txtRejectAbortDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reject the Failure and Continue the System Protocol.
        /// </summary>
        public static string StackOptionsDialog_txtRejectContinueDetails {
            get {
                return ResourceManager.GetString("StackOptionsDialog_txtRejectContinueDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Present the Failure to operator and accept user input.
        /// </summary>
        public static string StackOptionsDialog_txtUserInputDetails {
            get {
                return ResourceManager.GetString("StackOptionsDialog_txtUserInputDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot run a Stack Protocol in SDBS Suitability Mode.
        ///Change Suitability to Off in Route Settings.
        /// </summary>
        public static string StackProtocol_CantRunStackProtocol {
            get {
                return ResourceManager.GetString("StackProtocol_CantRunStackProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection Lost.
        /// </summary>
        public static string StackProtocol_captionConnectionLost {
            get {
                return ResourceManager.GetString("StackProtocol_captionConnectionLost", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stack Protocol&lt;br&gt;[DELETED].
        /// </summary>
        public static string StackProtocol_Deleted {
            get {
                return ResourceManager.GetString("StackProtocol_Deleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No Name.
        /// </summary>
        public static string StackProtocol_hdrNoName {
            get {
                return ResourceManager.GetString("StackProtocol_hdrNoName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This instrument does not have a valid protocol..
        /// </summary>
        public static string StackProtocol_InstNotHaveProtocol {
            get {
                return ResourceManager.GetString("StackProtocol_InstNotHaveProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Protocol: .
        /// </summary>
        public static string StackProtocol_lblUserProtocol {
            get {
                return ResourceManager.GetString("StackProtocol_lblUserProtocol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot connect to the instrument!
        ///Please check all connections and that Analyzer is connected, and any diagnostic results that execute while loading the analyzer are completed..
        /// </summary>
        public static string StackProtocol_msgAnalyzerDisconnected {
            get {
                return ResourceManager.GetString("StackProtocol_msgAnalyzerDisconnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning! &lt;br&gt;this protocol is still being edited... &lt;br&gt;If you cause an exception in the code then the datafile will be corrupt and shutdown!.
        /// </summary>
        public static string StackProtocol_msgEditWindowClosing {
            get {
                return ResourceManager.GetString("StackProtocol_msgEditWindowClosing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a name for this protocol.
        ///.
        /// </summary>
        public static string StackProtocol_msgNoName {
            get {
                return ResourceManager.GetString("StackProtocol_msgNoName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overwriting the existing Stack Protocol could result in losing Protocol Status and Lot Number. 
        ///Are you sure want to continue?.
        /// </summary>
        public static string StackProtocol_overwriteSaveConfirmation {
            get {
                return ResourceManager.GetString("StackProtocol_overwriteSaveConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm Overwrite.
        /// </summary>
        public static string StackProtocol_overwriteSaveConfirmationWindowTitle {
            get {
                return ResourceManager.GetString("StackProtocol_overwriteSaveConfirmationWindowTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please Add more Vials.
        /// </summary>
        public static string StackProtocol_TooManyVialsCaption {
            get {
                return ResourceManager.GetString("StackProtocol_TooManyVialsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;font size=&apos;+1&apos; color=&apos;Red&apos;&gt;&lt;u&gt;WARNING&lt;/u&gt;&lt;/font&gt;&lt;br&gt; &lt;br&gt;
        ///Not enough vials in the autosampler to run the number of user protocols selected&lt;br&gt; 
        ///Add more vials to the autosampler and try again..
        /// </summary>
        public static string StackProtocol_TooManyVialsError {
            get {
                return ResourceManager.GetString("StackProtocol_TooManyVialsError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string StackProtocol_UnknownProtocolName {
            get {
                return ResourceManager.GetString("StackProtocol_UnknownProtocolName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Updated By:  .
        /// </summary>
        public static string StackProtocolReport_lblLastUpdatedBy {
            get {
                return ResourceManager.GetString("StackProtocolReport_lblLastUpdatedBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Updated Date:  .
        /// </summary>
        public static string StackProtocolReport_lblLastUpdatedDate {
            get {
                return ResourceManager.GetString("StackProtocolReport_lblLastUpdatedDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to StackName:  .
        /// </summary>
        public static string StackProtocolReport_lblStackname {
            get {
                return ResourceManager.GetString("StackProtocolReport_lblStackname", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stack Protocol:  .
        /// </summary>
        public static string StackProtocolReport_lblStackProtocols {
            get {
                return ResourceManager.GetString("StackProtocolReport_lblStackProtocols", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adjusted.
        /// </summary>
        public static string SystemCal_colAdjusted {
            get {
                return ResourceManager.GetString("SystemCal_colAdjusted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expected.
        /// </summary>
        public static string SystemCal_colExpected {
            get {
                return ResourceManager.GetString("SystemCal_colExpected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pass/Fail.
        /// </summary>
        public static string SystemCal_colPassFail {
            get {
                return ResourceManager.GetString("SystemCal_colPassFail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to % Difference.
        /// </summary>
        public static string SystemCal_colPercentDiff {
            get {
                return ResourceManager.GetString("SystemCal_colPercentDiff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Std Dev.
        /// </summary>
        public static string SystemCal_colStdDev {
            get {
                return ResourceManager.GetString("SystemCal_colStdDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lot Number Setup:.
        /// </summary>
        public static string SystemLotDialog_lblLotNumberSetup {
            get {
                return ResourceManager.GetString("SystemLotDialog_lblLotNumberSetup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Protocols.
        /// </summary>
        public static string SystemLotDialog_lblSystemProtocols {
            get {
                return ResourceManager.GetString("SystemLotDialog_lblSystemProtocols", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please do not enter any Lot Number in the tab &apos;Other Protocols&apos;, leave it empty to use custom values defined in the tab &apos;Lot Number Setup&apos;.
        /// </summary>
        public static string SystemLotDialog_msgLeaveBlankToUseCustomValues {
            get {
                return ResourceManager.GetString("SystemLotDialog_msgLeaveBlankToUseCustomValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10ppm Single Point Calibration.
        /// </summary>
        public static string systemProtocol_10ppmSinglePointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_10ppmSinglePointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_10ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_10ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  1ppm Single Point Calibration.
        /// </summary>
        public static string systemProtocol_1ppmSinglePointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_1ppmSinglePointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_1ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_1ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  25ppm Single Point Calibration.
        /// </summary>
        public static string systemProtocol_25ppmSinglePointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_25ppmSinglePointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_25ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_25ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_2ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_2ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500ppb Accuracy/Precision.
        /// </summary>
        public static string systemProtocol_500ppbAccuracy_Precision {
            get {
                return ResourceManager.GetString("systemProtocol_500ppbAccuracy_Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500ppbSinglePointVerification.
        /// </summary>
        public static string systemProtocol_500ppbSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_500ppbSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500ppb Turbo Accuracy/Precision.
        /// </summary>
        public static string systemProtocol_500ppbTurboAccuracy_Precision {
            get {
                return ResourceManager.GetString("systemProtocol_500ppbTurboAccuracy_Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50ppm Single Point Calibration.
        /// </summary>
        public static string systemProtocol_50ppmSinglePointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_50ppmSinglePointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_50ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_50ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5ppm Single Point Calibration.
        /// </summary>
        public static string systemProtocol_5ppmSinglePointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_5ppmSinglePointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_5ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_5ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Accuracy/Precision.
        /// </summary>
        public static string systemProtocol_8ppmAccuracy_Precision {
            get {
                return ResourceManager.GetString("systemProtocol_8ppmAccuracy_Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Turbo Accuracy/Precision.
        /// </summary>
        public static string systemProtocol_8ppmTurboAccuracy_Precision {
            get {
                return ResourceManager.GetString("systemProtocol_8ppmTurboAccuracy_Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to AutoReagentVerification.
        /// </summary>
        public static string systemProtocol_AutoreagentVerification {
            get {
                return ResourceManager.GetString("systemProtocol_AutoreagentVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom Multipoint Calibration.
        /// </summary>
        public static string systemProtocol_CustomMultipointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_CustomMultipointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ICR Validation.
        /// </summary>
        public static string systemProtocol_ICRValidation {
            get {
                return ResourceManager.GetString("systemProtocol_ICRValidation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linearity.
        /// </summary>
        public static string systemProtocol_Linearity {
            get {
                return ResourceManager.GetString("systemProtocol_Linearity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multipoint Calibration.
        /// </summary>
        public static string systemProtocol_MultipointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_MultipointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MultiPoint Verification.
        /// </summary>
        public static string systemProtocol_MultipointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_MultipointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Robustness.
        /// </summary>
        public static string systemProtocol_Robustness {
            get {
                return ResourceManager.GetString("systemProtocol_Robustness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Conductivity Calibration is: When measured according to the USP &lt;645&gt; analytical procedure, your sample&apos;s conductivity must not exceed the limit of 1.3µS/cm at 25°C.
        /// </summary>
        public static string systemProtocol_SampleConductivityCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_SampleConductivityCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Conductivity Verification.
        /// </summary>
        public static string systemProtocol_SampleConductivityVerification {
            get {
                return ResourceManager.GetString("systemProtocol_SampleConductivityVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SDBS_Suitability.
        /// </summary>
        public static string systemProtocol_SDBSSuitability {
            get {
                return ResourceManager.GetString("systemProtocol_SDBSSuitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specificity.
        /// </summary>
        public static string systemProtocol_Specificity {
            get {
                return ResourceManager.GetString("systemProtocol_Specificity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sterile Water.
        /// </summary>
        public static string systemProtocol_SterileWater {
            get {
                return ResourceManager.GetString("systemProtocol_SterileWater", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Suitability.
        /// </summary>
        public static string systemProtocol_SystemSuitability {
            get {
                return ResourceManager.GetString("systemProtocol_SystemSuitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TC - IC Cell Conductivity Autozero.
        /// </summary>
        public static string systemProtocol_TC_ICCellConductivityAutozero {
            get {
                return ResourceManager.GetString("systemProtocol_TC_ICCellConductivityAutozero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Autozero.
        /// </summary>
        public static string systemProtocol_TOCAutozero {
            get {
                return ResourceManager.GetString("systemProtocol_TOCAutozero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo Linearity.
        /// </summary>
        public static string systemProtocol_TurboLinearity {
            get {
                return ResourceManager.GetString("systemProtocol_TurboLinearity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo Multipoint Calibration.
        /// </summary>
        public static string systemProtocol_TurboMultipointCalibration {
            get {
                return ResourceManager.GetString("systemProtocol_TurboMultipointCalibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo Robustness.
        /// </summary>
        public static string systemProtocol_TurboRobustness {
            get {
                return ResourceManager.GetString("systemProtocol_TurboRobustness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo SDBS_Suitability.
        /// </summary>
        public static string systemProtocol_TurboSDBSSuitability {
            get {
                return ResourceManager.GetString("systemProtocol_TurboSDBSSuitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo 4ppmSinglePointVerification.
        /// </summary>
        public static string systemProtocol_TurboSinglePointVerification {
            get {
                return ResourceManager.GetString("systemProtocol_TurboSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo Specificity.
        /// </summary>
        public static string systemProtocol_TurboSpecificity {
            get {
                return ResourceManager.GetString("systemProtocol_TurboSpecificity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo Sterile Water Suitability (CP/USP/EP).
        /// </summary>
        public static string systemProtocol_TurboSterileWaterSuitability {
            get {
                return ResourceManager.GetString("systemProtocol_TurboSterileWaterSuitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turbo System Suitability.
        /// </summary>
        public static string systemProtocol_TurboSystemSuitability {
            get {
                return ResourceManager.GetString("systemProtocol_TurboSystemSuitability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calibration.
        /// </summary>
        public static string systemProtocolType_Calibration {
            get {
                return ResourceManager.GetString("systemProtocolType_Calibration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MunicipalTest.
        /// </summary>
        public static string systemProtocolType_MunicipalTest {
            get {
                return ResourceManager.GetString("systemProtocolType_MunicipalTest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validation.
        /// </summary>
        public static string systemProtocolType_Validation {
            get {
                return ResourceManager.GetString("systemProtocolType_Validation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verification.
        /// </summary>
        public static string systemProtocolType_Verification {
            get {
                return ResourceManager.GetString("systemProtocolType_Verification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_10ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_10ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_1ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_1ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25ppb ICR Validation.
        /// </summary>
        public static string SystemResult_25ppmICRValidation {
            get {
                return ResourceManager.GetString("SystemResult_25ppmICRValidation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_25ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_25ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_2ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_2ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 4ppm Turbo SinglePoint Verification.
        /// </summary>
        public static string SystemResult_4ppmTurboSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_4ppmTurboSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Accuracy.
        /// </summary>
        public static string SystemResult_500ppbAccuracy {
            get {
                return ResourceManager.GetString("SystemResult_500ppbAccuracy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Precision.
        /// </summary>
        public static string SystemResult_500ppbPrecision {
            get {
                return ResourceManager.GetString("SystemResult_500ppbPrecision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Robustness.
        /// </summary>
        public static string SystemResult_500ppbRobustness {
            get {
                return ResourceManager.GetString("SystemResult_500ppbRobustness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_500ppbSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_500ppbSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500ppb Specificity.
        /// </summary>
        public static string SystemResult_500ppbSpecificity {
            get {
                return ResourceManager.GetString("SystemResult_500ppbSpecificity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Turbo Accuracy.
        /// </summary>
        public static string SystemResult_500ppbTurboAccuracy {
            get {
                return ResourceManager.GetString("SystemResult_500ppbTurboAccuracy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Turbo Precision.
        /// </summary>
        public static string SystemResult_500ppbTurboPrecision {
            get {
                return ResourceManager.GetString("SystemResult_500ppbTurboPrecision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ppb Turbo Robustness.
        /// </summary>
        public static string SystemResult_500ppbTurboRobustness {
            get {
                return ResourceManager.GetString("SystemResult_500ppbTurboRobustness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500ppb Turbo Specificity.
        /// </summary>
        public static string SystemResult_500ppbTurboSpecificity {
            get {
                return ResourceManager.GetString("SystemResult_500ppbTurboSpecificity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_50ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_50ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5 ppb SinglePoint Verification.
        /// </summary>
        public static string SystemResult_5ppmSinglePointVerification {
            get {
                return ResourceManager.GetString("SystemResult_5ppmSinglePointVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Accuracy.
        /// </summary>
        public static string SystemResult_8ppmAccuracy {
            get {
                return ResourceManager.GetString("SystemResult_8ppmAccuracy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Precision.
        /// </summary>
        public static string SystemResult_8ppmPrecision {
            get {
                return ResourceManager.GetString("SystemResult_8ppmPrecision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Turbo Accuracy.
        /// </summary>
        public static string SystemResult_8ppmTurboAccuracy {
            get {
                return ResourceManager.GetString("SystemResult_8ppmTurboAccuracy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8ppm Turbo Precision.
        /// </summary>
        public static string SystemResult_8ppmTurboPrecision {
            get {
                return ResourceManager.GetString("SystemResult_8ppmTurboPrecision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Acceptable.
        /// </summary>
        public static string SystemResult_Acceptable {
            get {
                return ResourceManager.GetString("SystemResult_Acceptable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Acceptable TOC Range.
        /// </summary>
        public static string SystemResult_AcceptableTOCRange {
            get {
                return ResourceManager.GetString("SystemResult_AcceptableTOCRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Acceptance Criteria.
        /// </summary>
        public static string SystemResult_AcceptanceCriteria {
            get {
                return ResourceManager.GetString("SystemResult_AcceptanceCriteria", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accuracy.
        /// </summary>
        public static string SystemResult_Accuracy {
            get {
                return ResourceManager.GetString("SystemResult_Accuracy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accuracy within 15%.
        /// </summary>
        public static string SystemResult_AccuracyWithin15Percent {
            get {
                return ResourceManager.GetString("SystemResult_AccuracyWithin15Percent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accuracy within 5%.
        /// </summary>
        public static string SystemResult_AccuracyWithin5Percent {
            get {
                return ResourceManager.GetString("SystemResult_AccuracyWithin5Percent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accuracy within 7%.
        /// </summary>
        public static string SystemResult_AccuracyWithin7Percent {
            get {
                return ResourceManager.GetString("SystemResult_AccuracyWithin7Percent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All Values Within 5%.
        /// </summary>
        public static string SystemResult_AllValuesWithin5 {
            get {
                return ResourceManager.GetString("SystemResult_AllValuesWithin5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to AutoReagent Verification.
        /// </summary>
        public static string SystemResult_AutoreagentVerification {
            get {
                return ResourceManager.GetString("SystemResult_AutoreagentVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt; 250 &amp; &gt; 450.
        /// </summary>
        public static string SystemResult_BlankAverageLeq250CorrectedAverageGeq450 {
            get {
                return ResourceManager.GetString("SystemResult_BlankAverageLeq250CorrectedAverageGeq450", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 ppb TOC Oxidizer Flow Rate.
        /// </summary>
        public static string SystemResult_calc10ppmTOCOxidizerFlowRate {
            get {
                return ResourceManager.GetString("SystemResult_calc10ppmTOCOxidizerFlowRate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 ppm &quot;Level Passed&quot; and % Difference of.
        /// </summary>
        public static string SystemResult_calc10ppmTocPercentDiff {
            get {
                return ResourceManager.GetString("SystemResult_calc10ppmTocPercentDiff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25 ppb TOC Oxidizer Flow Rate.
        /// </summary>
        public static string SystemResult_calc25ppmTOCOxidizerFlowRate {
            get {
                return ResourceManager.GetString("SystemResult_calc25ppmTOCOxidizerFlowRate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25 ppm &quot;Level Passed&quot; and % Difference of.
        /// </summary>
        public static string SystemResult_calc25ppmTocPercentDiff {
            get {
                return ResourceManager.GetString("SystemResult_calc25ppmTocPercentDiff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50 ppb IC Percent Difference.
        /// </summary>
        public static string SystemResult_calc50ppmICPercentDifference {
            get {
                return ResourceManager.GetString("SystemResult_calc50ppmICPercentDifference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Average Adjusted Conductivity is.
        /// </summary>
        public static string SystemResult_calcAverageAdjustedConductivity {
            get {
                return ResourceManager.GetString("SystemResult_calcAverageAdjustedConductivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Average Measured Conductivity is.
        /// </summary>
        public static string SystemResult_calcAverageMeasuredConductivity {
            get {
                return ResourceManager.GetString("SystemResult_calcAverageMeasuredConductivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Blank Corrected Average.
        /// </summary>
        public static string SystemResult_calcBlankCorrectedAverage {
            get {
                return ResourceManager.GetString("SystemResult_calcBlankCorrectedAverage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell Slope is.
        /// </summary>
        public static string SystemResult_calcCellSlope {
            get {
                return ResourceManager.GetString("SystemResult_calcCellSlope", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Conductivity Percent Difference.
        /// </summary>
        public static string SystemResult_calcConductivityPercentDifference {
            get {
                return ResourceManager.GetString("SystemResult_calcConductivityPercentDifference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CP Acceptance.
        /// </summary>
        public static string SystemResult_calcCPAcceptance {
            get {
                return ResourceManager.GetString("SystemResult_calcCPAcceptance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom TOC Level Within Limits.
        /// </summary>
        public static string SystemResult_calcCustomTOCLevelWithinLimits {
            get {
                return ResourceManager.GetString("SystemResult_calcCustomTOCLevelWithinLimits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom TOC Percent Difference.
        /// </summary>
        public static string SystemResult_calcCustomTOCPercentDifferenceWithStep {
            get {
                return ResourceManager.GetString("SystemResult_calcCustomTOCPercentDifferenceWithStep", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EP Acceptance.
        /// </summary>
        public static string SystemResult_calcEPAcceptance {
            get {
                return ResourceManager.GetString("SystemResult_calcEPAcceptance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IC RSD.
        /// </summary>
        public static string SystemResult_calcIC_RSD {
            get {
                return ResourceManager.GetString("SystemResult_calcIC_RSD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IC Percent Difference.
        /// </summary>
        public static string SystemResult_calcICPercentDifference {
            get {
                return ResourceManager.GetString("SystemResult_calcICPercentDifference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IP Acceptance.
        /// </summary>
        public static string SystemResult_calcIPAcceptance {
            get {
                return ResourceManager.GetString("SystemResult_calcIPAcceptance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Limit of Detection is.
        /// </summary>
        public static string SystemResult_calcLimitofDetection {
            get {
                return ResourceManager.GetString("SystemResult_calcLimitofDetection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Limit of Quantitation is.
        /// </summary>
        public static string SystemResult_calcLimitofQuantitation {
            get {
                return ResourceManager.GetString("SystemResult_calcLimitofQuantitation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measured Response.
        /// </summary>
        public static string SystemResult_calcMeasuredResponse {
            get {
                return ResourceManager.GetString("SystemResult_calcMeasuredResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Meter Error.
        /// </summary>
        public static string SystemResult_calcMeterError {
            get {
                return ResourceManager.GetString("SystemResult_calcMeterError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Sample Cell Constant.
        /// </summary>
        public static string SystemResult_calcNewSampleCellConstant {
            get {
                return ResourceManager.GetString("SystemResult_calcNewSampleCellConstant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Old Sample Cell Constant.
        /// </summary>
        public static string SystemResult_calcOldSampleCellConstant {
            get {
                return ResourceManager.GetString("SystemResult_calcOldSampleCellConstant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to % Difference.
        /// </summary>
        public static string SystemResult_calcPercentDifference {
            get {
                return ResourceManager.GetString("SystemResult_calcPercentDifference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pharmacopoeias.
        /// </summary>
        public static string SystemResult_calcPharmacopoeias {
            get {
                return ResourceManager.GetString("SystemResult_calcPharmacopoeias", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relative Recovery&quot; for 500 ppb is.
        /// </summary>
        public static string SystemResult_calcRelativeRecovery {
            get {
                return ResourceManager.GetString("SystemResult_calcRelativeRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Response Efficiency Response.
        /// </summary>
        public static string SystemResult_calcResponseEfficiency {
            get {
                return ResourceManager.GetString("SystemResult_calcResponseEfficiency", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Response Limit.
        /// </summary>
        public static string SystemResult_calcResponseLimit {
            get {
                return ResourceManager.GetString("SystemResult_calcResponseLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Level Linearity Passed and R2 is.
        /// </summary>
        public static string SystemResult_calcRsquared {
            get {
                return ResourceManager.GetString("SystemResult_calcRsquared", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calibration.
        /// </summary>
        public static string SystemResult_calcRsquaredColon {
            get {
                return ResourceManager.GetString("SystemResult_calcRsquaredColon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ,|.
        /// </summary>
        public static string SystemResult_calcRsquaredPassValueCheck {
            get {
                return ResourceManager.GetString("SystemResult_calcRsquaredPassValueCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to |.
        /// </summary>
        public static string SystemResult_calcRsquaredTurboMPCalPassValueCheck {
            get {
                return ResourceManager.GetString("SystemResult_calcRsquaredTurboMPCalPassValueCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square of Correlation Coefficient (R2).
        /// </summary>
        public static string SystemResult_calcSquareofCorrelationCoefficient {
            get {
                return ResourceManager.GetString("SystemResult_calcSquareofCorrelationCoefficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temperature Conductivity RSD.
        /// </summary>
        public static string SystemResult_calcTemperatureConductivityRSD {
            get {
                return ResourceManager.GetString("SystemResult_calcTemperatureConductivityRSD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Theoretical Response.
        /// </summary>
        public static string SystemResult_calcTheoreticalResponse {
            get {
                return ResourceManager.GetString("SystemResult_calcTheoreticalResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC RSD.
        /// </summary>
        public static string SystemResult_calcTOC_RSD {
            get {
                return ResourceManager.GetString("SystemResult_calcTOC_RSD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Blank Average.
        /// </summary>
        public static string SystemResult_calcTOCBlankAverage {
            get {
                return ResourceManager.GetString("SystemResult_calcTOCBlankAverage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC in Blank Vial at 100ppb.
        /// </summary>
        public static string SystemResult_calcTOCLevelInBlankVial100ppb {
            get {
                return ResourceManager.GetString("SystemResult_calcTOCLevelInBlankVial100ppb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC in Blank Vial at 500ppb.
        /// </summary>
        public static string SystemResult_calcTOCLevelInBlankVial500ppb {
            get {
                return ResourceManager.GetString("SystemResult_calcTOCLevelInBlankVial500ppb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TOC Percent Difference.
        /// </summary>
        public static string SystemResult_calcTOCPercentDifference {
            get {
                return ResourceManager.GetString("SystemResult_calcTOCPercentDifference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USP Acceptance.
        /// </summary>
        public static string SystemResult_calcUSPAcceptance {
            get {
                return ResourceManager.GetString("SystemResult_calcUSPAcceptance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Y-Intercept.
        /// </summary>
        public static string SystemResult_calcYIntercept {
            get {
                return ResourceManager.GetString("SystemResult_calcYIntercept", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cond Linearity.
        /// </summary>
        public static string SystemResult_Cond_Linearity {
            get {
                return ResourceManager.GetString("SystemResult_Cond_Linearity", resourceCulture);
            }
        }
    }
}
