/*
 * Turns values of the application's data, settings, audit and report enums into display strings.
 * Each enum type has its own GetName extension overload that switches over its members and returns
 * either a localized resource string or a fixed literal for model, product and language names.
 * GetName(Enum) accepts any boxed enum, tests it against each supported type in turn and forwards
 * it to the matching typed overload. An unlisted value either throws ArgumentException through
 * ThrowArgumentException or returns a generic Unknown or Undefined label, depending on the
 * overload. No state is kept; each call reads the resource properties anew.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.CheckPoint;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Report;
using System;

namespace SelvaRa.Objects.Formatting
{
    /// <summary>
    /// Provides string name correlated with enumeration values.
    /// </summary>
    public static class EnumNames
    {
        /// <summary>
        /// Declared to return string although it never returns: every path ends in a throw. The
        /// string return type lets each switch default write return ThrowArgumentException(value),
        /// which the compiler accepts as a value-returning branch. Each typed overload passes its
        /// own enum value, which is boxed to Enum on the way in, so this one helper serves all of
        /// them.
        /// </summary>
        private static string ThrowArgumentException(Enum value)
        {
            // GetType on the boxed value yields the concrete enum type, for example ProtocolType,
            // not System.Enum, so the message names the type whose switch had no matching case.
            var type = value.GetType();
            // Interpolating the enum calls its ToString. For a non-flags enum, a value with no
            // named member prints as its number, so a cast such as (ProtocolType)42 appears as
            // Value: 42.
            var message = $"Unsupported enum value provided. Type: {type} Value: {value}";
            // ArgumentException marks an unhandled value of a supported type. This differs from
            // the NotSupportedException that GetName(Enum) raises for an unsupported type, so a
            // catch block can tell the two cases apart by exception type.
            throw new ArgumentException(message);
        }

        /// <summary>
        /// Gets the name of an enum value to be displayed to the user.
        /// </summary>
        /// <param name="value">The enum value to display a name for.</param>
        public static string GetName(this Enum value)
        {
            // Each pattern both checks the runtime type and unboxes into a typed local. Passing
            // that local selects the enum-specific overload, because an exact-type parameter beats
            // the Enum parameter in overload resolution, so these calls never recurse into this
            // method. A boxed enum has exactly one runtime type, so at most one test matches and
            // the order of these lines does not change the result. A line added here for an enum
            // type that has no typed overload would bind back to this method and recurse without
            // end.
            if(value is AnalyzerType analyzerTypeValue) return GetName(analyzerTypeValue);
            if (value is ProtocolType protocolTypeValue) return GetName(protocolTypeValue);
            if (value is AccountStatus accountStatusTypeValue) return GetName(accountStatusTypeValue);
            if (value is Permission permissionTypeValue) return GetName(permissionTypeValue);
            if (value is SampleType sampleTypeValue) return GetName(sampleTypeValue);
            if (value is ImportSourceType importSourceValue) return GetName(importSourceValue);
            if (value is Language languageValue) return GetName(languageValue);
            if (value is DateFormatType dateFormatValue) return GetName(dateFormatValue);
            if (value is TimeFormatType timeFormatValue) return GetName(timeFormatValue);
            if (value is DecimalSeparatorType decimalSeparatorValue) return GetName(decimalSeparatorValue);
            if(value is VialCondAlgorithm vialCondAlgorithmValue) return GetName(vialCondAlgorithmValue);
            if(value is AuthenticationMode authenticationModeValue) return GetName(authenticationModeValue);
            if(value is DisplayDataType displayDataTypeValue) return GetName(displayDataTypeValue);
            if(value is GraphDataType graphDataTypeValue) return GetName(graphDataTypeValue);
            if(value is ExportFormat exportFormatValue) return GetName(exportFormatValue);
            // DsAuditEvent and DpAuditEvent are separate types with separate overloads. An audit
            // value is therefore labelled from its own enum's resource set even where both enums
            // have a member of the same name, such as AddRole or SignProtocol.
            if(value is DsAuditEvent dsAuditEventValue) return GetName(dsAuditEventValue);
            if(value is DataSourceType dataSourceTypeValue) return GetName(dataSourceTypeValue);
            if(value is AppType appTypeValue) return GetName(appTypeValue);
            if(value is DpAuditEvent dpAuditEventValue) return GetName(dpAuditEventValue);
            if(value is AccessLevelType accessLevelTypeValue) return GetName(accessLevelTypeValue);
            if(value is EncryptionMode encryptionModeValue) return GetName(encryptionModeValue);
            if(value is ChartIntervalType chartIntervalTypeValue) return GetName(chartIntervalTypeValue);
            if(value is PrintOrientation printOrientationValue) return GetName(printOrientationValue);
            // M500CompletionStatus is the one dispatched type whose labels come from M500Resources
            // rather than the Ds or Dp resource classes.
            if (value is M500CompletionStatus m500CompletionStatusValue) return GetName(m500CompletionStatusValue);
            if(value is VialModeType vialModeTypeValue) return GetName(vialModeTypeValue);
            if(value is SignatureActionType signatureActionTypeValue) return GetName(signatureActionTypeValue);
            if(value is AuditReportType auditReportTypeValue) return GetName(auditReportTypeValue);
            if(value is ServerInstallType serverInstallTypeValue) return GetName(serverInstallTypeValue);
            if(value is SoftwareFeature softwareFeatureValue) return GetName(softwareFeatureValue);
            
            // A null Enum fails every pattern above and reaches this line, where value.GetType()
            // throws NullReferenceException before the NotSupportedException is built. A non-null
            // value of an enum type with no test above ends here too. That includes
            // CheckPointError, which has its own overload below but no line in this list, so only
            // callers holding the typed value reach its labels.
            throw new NotSupportedException($"Unknown enum type {value.GetType()} passed to EnumNames.GetName");
        }
        
        /// <summary>
        /// Maps each signature action to a localized label. The keys come from three prefixes:
        /// SignatureReason_ for login and password change, Signature_ for unlock and import, and
        /// Data_ for the review and approve actions. A search by a single prefix therefore misses
        /// some of these labels.
        /// </summary>
        public static string GetName(this SignatureActionType value)
        {
            // The review and approve cases for protocols, sample results and audit trails read
            // Data_ keys, so these labels change whenever those shared Data_ resources change.
            switch (value)
            {
                case SignatureActionType.Login:
                    return DsResources.SignatureReason_Login;
                case SignatureActionType.Unlock:
                    return DsResources.Signature_Unlock;
                case SignatureActionType.ChangePassword:
                    return DsResources.SignatureReason_ChangeUserPassword;
                case SignatureActionType.ReviewProtocol:
                    return DsResources.Data_ReviewProtocolResult;
                case SignatureActionType.ApproveProtocol:
                    return DsResources.Data_ApproveProtocolResult;
                case SignatureActionType.ReviewSampleResults:
                    return DsResources.Data_ReviewSampleResults;
                case SignatureActionType.ApproveSampleResults:
                    return DsResources.Data_ApproveSampleResults;
                case SignatureActionType.ReviewAuditTrail:
                    return DsResources.Data_ReviewAuditTrail;
                case SignatureActionType.ApproveAuditTrail:
                    return DsResources.Data_ApproveAuditTrail;
                case SignatureActionType.Import:
                    return DsResources.Signature_Import;
                default:
                    // An action with no case throws ArgumentException naming SignatureActionType
                    // and the value. This includes a member added to the enum without a matching
                    // line here.
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Returns model designations as fixed literals rather than resources, so they read the
        /// same in every UI language. Unlike most overloads here, an unlisted value does not throw.
        /// It falls back to the localized Unknown text, so a stored analyzer type with no case
        /// still displays.
        /// </summary>
        public static string GetName(this AnalyzerType value)
        {
            switch (value)
            {
                // Variants with a letter suffix, such as M500e and M9e, are separate members with
                // separate labels, so each variant shows its own name and not the base model's.
                case AnalyzerType.M9:
                    return "M9";
                case AnalyzerType.M500:
                    return "M500";
                case AnalyzerType.M500e:
                    return "M500e";
                case AnalyzerType.M5310C:
                    return "M5310C";
                case AnalyzerType.M9e:
                    return "M9e";
                // The displayed text does not follow the member names here: FHRLe shows as 500RLe
                // and FHRL as 500RL. A text search for the label will not find the member, and a
                // search for the member will not find the label.
                case AnalyzerType.FHRLe:
                    return "500RLe";
                case AnalyzerType.FHRL:
                    return "500RL";
                // These members begin with an underscore because C# identifiers cannot start with
                // a digit. The label drops it, so _900 shows as 900 and _5310C shows as 5310C,
                // which is distinct from M5310C above.
                case AnalyzerType._900:
                    return "900";
                case AnalyzerType._5310C:
                    return "5310C";
                case AnalyzerType.CheckPoint:
                    return "CheckPoint";
                // Any value with no case, including a new AnalyzerType member, shows as Unknown
                // rather than failing. A model added to the enum but not to this switch therefore
                // surfaces only as an Unknown label, not as an exception.
                default:
                    return DsResources.Unknown;

            }
        }
        
        /// <summary>
        /// User-defined protocols are labelled with the Custom resource rather than a key named
        /// User. None maps to the shared None text, and any value with no case throws.
        /// </summary>
        public static string GetName(this ProtocolType value)
        {
            switch (value)
            {
                case ProtocolType.None:
                    return DsResources.None;
                case ProtocolType.User:
                    return DsResources.Custom;
                case ProtocolType.Verification:
                    return DsResources.Verification;
                case ProtocolType.Validation:
                    return DsResources.Validation;
                case ProtocolType.Calibration:
                    return DsResources.Calibration;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Each of the four statuses has its own AccountStatus_ resource. Any other value, for
        /// example a number cast to AccountStatus with no member, throws ArgumentException rather
        /// than showing a placeholder.
        /// </summary>
        public static string GetName(this AccountStatus value)
        {
            switch (value)
            {
                case AccountStatus.Active:
                    return DsResources.AccountStatus_Active;
                case AccountStatus.Disabled:
                    return DsResources.AccountStatus_Disabled;
                case AccountStatus.Lockout:
                    return DsResources.AccountStatus_Lockout;
                case AccountStatus.Retired:
                    return DsResources.AccountStatus_Retired;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Has one case per listed permission, each reading a Permission_ resource. The default
        /// returns Permission_Undefined instead of throwing, so a permission value with no case,
        /// such as a number cast to Permission, still produces a label. Boxed Permission values
        /// passed to GetName(Enum) reach this same fallback.
        /// </summary>
        public static string GetName(this Permission value)
        {
            switch (value)
            {
                // None reuses the general None text rather than a Permission_ key. It therefore
                // reads the same as None in the protocol, import source, graph data and export
                // format overloads, and as Undefined in the language, date and time format
                // overloads.
                case Permission.None:
                    return DsResources.None;
                case Permission.ActivateFeatures:
                    return DsResources.Permission_ActivateFeatures;
                case Permission.SetDefaultLocale:
                    return DsResources.Permission_SetDefaultLocale;
                case Permission.CustomizeUserLocale:
                    return DsResources.Permission_CustomizeUserLocale;
                case Permission.ImportDataFile:
                    return DsResources.Permission_ImportDataFile;
                case Permission.LoadArchiveFile:
                    return DsResources.Permission_LoadArchiveFile;
                case Permission.PrintArchiveData:
                    return DsResources.Permission_PrintArchiveData;
                case Permission.ExportArchiveData:
                    return DsResources.Permission_ExportArchiveData;
                case Permission.ViewUserList:
                    return DsResources.Permission_ViewUserList;
                case Permission.PrintUserList:
                    return DsResources.Permission_PrintUserList;
                case Permission.AddUser:
                    return DsResources.Permission_AddUser;
                case Permission.ChangeUserStatus:
                    return DsResources.Permission_ChangeUserStatus;
                case Permission.ChangeUserRole:
                    return DsResources.Permission_ChangeUserRole;
                case Permission.ChangeUserAccessLevel:
                    return DsResources.Permission_ChangeUserAccessLevel;
                case Permission.ChangeUserPassword:
                    return DsResources.Permission_ChangeUserPassword;
                case Permission.ManageRoles:
                    return DsResources.Permission_ManageRoles;
                case Permission.ManageAnalyzerLocations:
                    return DsResources.Permission_ManageAnalyzerLocations;
                case Permission.ManageDataGuardSettings:
                    return DsResources.Permission_ManageDataGuardSettings;
                case Permission.ArchiveDatabase:
                    return DsResources.Permission_ArchiveDatabase;
                case Permission.BackupDatabase:
                    return DsResources.Permission_BackupDatabase;
                case Permission.RestoreDatabase:
                    return DsResources.Permission_RestoreDatabase;
                case Permission.ConfigureArchiveSettings:
                    return DsResources.Permission_ConfigureArchiveSettings;
                case Permission.ConfigureBackupSettings:
                    return DsResources.Permission_ConfigureBackupSettings;
                // The product-named permission reads its label from the resources, unlike
                // AuthenticationMode and AppType, which return the product name as a fixed
                // literal.
                case Permission.SelvaRaUtility:
                    return DsResources.Permission_SelvaRaUtility;
                case Permission.SetDefaultExportTypes:
                    return DsResources.Permission_SetDefaultExportTypes;
                case Permission.CustomizeUserExportTypes:
                    return DsResources.Permission_CustomizeUserExportTypes;
                case Permission.SetDefaultExportPath:
                    return DsResources.Permission_SetDefaultExportPath;
                case Permission.CustomizeUserExportPath:
                    return DsResources.Permission_CustomizeUserExportPath;
                case Permission.SetDefaultExportPrefix:
                    return DsResources.Permission_SetDefaultExportPrefix;
                case Permission.CustomizeUserExportPrefix:
                    return DsResources.Permission_CustomizeUserExportPrefix;
                case Permission.SetDefaultPrintOptions:
                    return DsResources.Permission_SetDefaultPrintOptions;
                case Permission.CustomizeUserPrintOptions:
                    return DsResources.Permission_CustomizeUserPrintOptions;
                case Permission.SetDefaultReportHeader:
                    return DsResources.Permission_SetDefaultReportHeader;
                case Permission.CustomizeUserReportHeader:
                    return DsResources.Permission_CustomizeUserReportHeader;
                case Permission.SetDefaultDefaultReportGraphs:
                    return DsResources.Permission_SetDefaultDefaultReportGraphs;
                case Permission.CustomizeUserDefaultReportGraphs:
                    return DsResources.Permission_CustomizeUserDefaultReportGraphs;
                case Permission.ViewProtocolSignatures:
                    return DsResources.Permission_ViewProtocolSignatures;
                case Permission.ViewUserResultHistory:
                    return DsResources.Permission_ViewUserResultHistory;
                case Permission.ExportUserResultHistory:
                    return DsResources.Permission_ExportUserResultHistory;
                case Permission.PrintUserResultHistory:
                    return DsResources.Permission_PrintUserResultHistory;
                case Permission.SignUserProtocol:
                    return DsResources.Permission_SignUserProtocol;
                case Permission.ViewCalibrationHistory:
                    return DsResources.Permission_ViewCalibrationHistory;
                case Permission.ExportCalibrationHistory:
                    return DsResources.Permission_ExportCalibrationHistory;
                case Permission.PrintCalibrationHistory:
                    return DsResources.Permission_PrintCalibrationHistory;
                case Permission.SignCalibration:
                    return DsResources.Permission_SignCalibration;
                case Permission.ViewValidationHistory:
                    return DsResources.Permission_ViewValidationHistory;
                case Permission.ExportValidationHistory:
                    return DsResources.Permission_ExportValidationHistory;
                case Permission.PrintValidationHistory:
                    return DsResources.Permission_PrintValidationHistory;
                case Permission.SignValidation:
                    return DsResources.Permission_SignValidation;
                case Permission.ViewVerificationHistory:
                    return DsResources.Permission_ViewVerificationHistory;
                case Permission.ExportVerificationHistory:
                    return DsResources.Permission_ExportVerificationHistory;
                case Permission.PrintVerificationHistory:
                    return DsResources.Permission_PrintVerificationHistory;
                case Permission.SignVerification:
                    return DsResources.Permission_SignVerification;
                case Permission.ViewAnalyzerErrorHistory:
                    return DsResources.Permission_ViewAnalyzerErrorHistory;
                case Permission.ExportAnalyzerErrorHistory:
                    return DsResources.Permission_ExportAnalyzerErrorHistory;
                case Permission.PrintAnalyzerErrorHistory:
                    return DsResources.Permission_PrintAnalyzerErrorHistory;
                case Permission.ViewAnalyzerAuditTrail:
                    return DsResources.Permission_ViewAnalyzerAuditTrail;
                case Permission.ExportAnalyzerAuditTrail:
                    return DsResources.Permission_ExportAnalyzerAuditTrail;
                case Permission.PrintAnalyzerAuditTrail:
                    return DsResources.Permission_PrintAnalyzerAuditTrail;
                case Permission.SignAnalyzerAuditTrail:
                    return DsResources.Permission_SignAnalyzerAuditTrail;
                case Permission.ViewSelvaRaAuditTrail:
                    return DsResources.Permission_ViewSelvaRaAuditTrail;
                case Permission.ExportSelvaRaAuditTrail:
                    return DsResources.Permission_ExportSelvaRaAuditTrail;
                case Permission.PrintSelvaRaAuditTrail:
                    return DsResources.Permission_PrintSelvaRaAuditTrail;
                case Permission.SignSelvaRaAuditTrail:
                    return DsResources.Permission_SignSelvaRaAuditTrail;
                case Permission.ViewSelvaRaErrorHistory:
                    return DsResources.Permission_ViewSelvaRaErrorHistory;
                case Permission.ExportSelvaRaErrorHistory:
                    return DsResources.Permission_ExportSelvaRaErrorHistory;
                case Permission.PrintSelvaRaErrorHistory:
                    return DsResources.Permission_PrintSelvaRaErrorHistory;
                case Permission.AckSelvaRaError:
                    return DsResources.Permission_AckSelvaRaError;
                case Permission.ViewTrendGraph:
                    return DsResources.Permission_ViewTrendGraph;
                case Permission.SaveTrendGraph:
                    return DsResources.Permission_SaveTrendGraph;
                case Permission.PrintTrendGraph:
                    return DsResources.Permission_PrintTrendGraph;
                case Permission.SetDefaultDisplayedAppData:
                    return DsResources.Permission_SetDefaultDisplayedAppData;
                case Permission.CustomizeUserDisplayedAppData:
                    return DsResources.Permission_CustomizeUserDisplayedAppData;
                case Permission.SetDefaultDisplayedPrintData:
                    return DsResources.Permission_SetDefaultDisplayedPrintData;
                case Permission.CustomizeUserDisplayedPrintData:
                    return DsResources.Permission_CustomizeUserDisplayedPrintData;
                case Permission.SetDefaultDisplayedExportData:
                    return DsResources.Permission_SetDefaultDisplayedExportData;
                case Permission.CustomizeUserDisplayedExportData:
                    return DsResources.Permission_CustomizeUserDisplayedExportData;
                // The member names speak of a UTC offset while the resource keys say TimeZone. The
                // pairing is made by this case and not by matching names, so keep both lines
                // together when renaming either side.
                case Permission.SetDefaultImportUtcOffset:
                    return DsResources.Permission_SetDefaultImportTimeZone;
                case Permission.CustomizeImportUtcOffset:
                    return DsResources.Permission_CustomizeImportTimeZone;
                // The UserResultReports members read SamplesReport keys. The same split appears in
                // DsAuditEvent, where the SampleReport members use DsAuditEvent_...SamplesReport
                // keys.
                case Permission.ViewUserResultReports:
                    return DsResources.Permission_ViewSamplesReport;
                case Permission.CreateUserResultReports:
                    return DsResources.Permission_CreateSamplesReport;
                case Permission.ExportUserResultReports:
                    return DsResources.Permission_ExportSamplesReport;
                case Permission.PrintUserResultReports:
                    return DsResources.Permission_PrintSamplesReport;
                case Permission.SignUserResultReports:
                    return DsResources.Permission_SignSamplesReport;
                // Returns text rather than throwing, which differs from the throwing overloads and
                // from DsAuditEvent, whose fallback is the shared Undefined text rather than a
                // type-specific key.
                default:
                    return DsResources.Permission_Undefined;
            }
        }

        /// <summary>
        /// Draws on three resource classes: DsResources for Unknown and Nist_Resistor,
        /// DpResourcesExt for JP, and DpResources for every other case. An unlisted value throws,
        /// so each member that can appear in displayed records needs a case here before those
        /// records are shown.
        /// </summary>
        public static string GetName(this SampleType value)
        {
            switch (value)
            {
                // Unknown uses the shared DsResources.Unknown text, so it reads the same as the
                // fallback for an unknown analyzer type or vial mode.
                case SampleType.Unknown:
                    return DsResources.Unknown;
                case SampleType.Sample:
                    return DpResources.SampleType_Sample;
                case SampleType.WFlush:
                    return DpResources.SampleType_WFlush;
                case SampleType.Blank:
                    return DpResources.SampleType_Blank;
                case SampleType.CheckStandard:
                    return DpResources.SampleType_CheckStandard;
                case SampleType.Cleanup:
                    return DpResources.SampleType_Cleanup;
                case SampleType.Linearity:
                    return DpResources.SampleType_Linearity;
                case SampleType.Rs:
                    return DpResources.SampleType_Rs;
                case SampleType.Rss:
                    return DpResources.SampleType_Rss;
                case SampleType.Accuracy:
                    return DpResources.SampleType_Accuracy;
                case SampleType.Specificity:
                    return DpResources.SampleType_Specificity;
                case SampleType.Robustness:
                    return DpResources.SampleType_Robustness;
                case SampleType.Emergency:
                    return DpResources.SampleType_Emergency;
                // JP is the only label read from DpResourcesExt. Every other DpResources label in
                // this switch comes from the main DpResources class.
                case SampleType.JP:
                    return DpResourcesExt.SampleType_JP;
                // Members suffixed _Deprecated still map to labels, so a value of those members
                // renders its text rather than throwing. Their keys drop the suffix; for example,
                // ICCal_Deprecated reads SampleType_ICCal.
                case SampleType.ICCal_Deprecated:
                    return DpResources.SampleType_ICCal;
                case SampleType.TOCCal_Deprecated:
                    return DpResources.SampleType_TOCCal;
                case SampleType.CondCalVer_Deprecated:
                    return DpResources.SampleType_CondCalVer;
                case SampleType.Influent:
                    return DpResources.SampleType_Influent;
                case SampleType.Effluent:
                    return DpResources.SampleType_Effluent;
                case SampleType.Standard:
                    return DpResources.SampleType_Standard;
                case SampleType.TOC_Calibration:
                    return DpResources.SampleType_TOC_Calibration;
                case SampleType.TOC_Verification:
                    return DpResources.SampleType_TOC_Verification;
                case SampleType.IC_Calibration:
                    return DpResources.SampleType_IC_Calibration;
                case SampleType.IC_Verification:
                    return DpResources.SampleType_IC_Verification;
                case SampleType.Cond_Calibration:
                    return DpResources.SampleType_Cond_Calibration;
                case SampleType.Cond_Verification:
                    return DpResources.SampleType_Cond_Verification;
                case SampleType.TOC_Validation:
                    return DpResources.SampleType_TOC_Validation;
                case SampleType.IC_Validation:
                    return DpResources.SampleType_IC_Validation;
                case SampleType.Cond_Validation:
                    return DpResources.SampleType_Cond_Validation;
                // Sample_Criteria reads SampleType_SampleWithCriteria and Syringe_Flush reads
                // SampleType_SyringeFlush. The key cannot be derived mechanically from the member
                // name.
                case SampleType.Sample_Criteria:
                    return DpResources.SampleType_SampleWithCriteria;
                case SampleType.Syringe_Flush:
                    return DpResources.SampleType_SyringeFlush;
                // Nist_Resistor is the only member besides Unknown whose label is read from
                // DsResources rather than DpResources.
                case SampleType.Nist_Resistor:
                    return DsResources.SampleType_NistResistor;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Labels each import origin through an ImportSourceType_ key named after the member. None
        /// and Unknown fall back to the shared None and Unknown texts.
        /// </summary>
        public static string GetName(this ImportSourceType value)
        {
            switch (value)
            {
                case ImportSourceType.None:
                    return DsResources.None;
                case ImportSourceType.DP2_DB:
                    return DsResources.ImportSourceType_DP2_DB;
                case ImportSourceType.DP2_Archive:
                    return DsResources.ImportSourceType_DP2_Archive;
                case ImportSourceType.M500_Zip:
                    return DsResources.ImportSourceType_M500_Zip;
                case ImportSourceType.M500_Single_File:
                    return DsResources.ImportSourceType_M500_Single_File;
                case ImportSourceType.FHRL_Data_History:
                    return DsResources.ImportSourceType_FHRL_Data_History;
                case ImportSourceType.FHRL_Calibration_History:
                    return DsResources.ImportSourceType_FHRL_Calibration_History;
                case ImportSourceType.M9_Data_History:
                    return DsResources.ImportSourceType_M9_Data_History;
                case ImportSourceType.M9_Calibration_History:
                    return DsResources.ImportSourceType_M9_Calibration_History;
                case ImportSourceType.M9_Verification_History:
                    return DsResources.ImportSourceType_M9_Verification_History;
                case ImportSourceType.M9_Validation_History:
                    return DsResources.ImportSourceType_M9_Validation_History;
                case ImportSourceType.M9_Error_History:
                    return DsResources.ImportSourceType_M9_Error_History;
                case ImportSourceType.M9_Audit_History:
                    return DsResources.ImportSourceType_M9_Audit_History;
                case ImportSourceType.M9_Archive:
                    return DsResources.ImportSourceType_M9_Archive;
                case ImportSourceType.M9_DB:
                    return DsResources.ImportSourceType_M9_DB;
                case ImportSourceType.M900_Calibration_History:
                    return DsResources.ImportSourceType_M900_Calibration_History;
                case ImportSourceType.M900_Data_History:
                    return DsResources.ImportSourceType_M900_Data_History;
                case ImportSourceType.M900_Audit_Trail:
                    return DsResources.ImportSourceType_M900_Audit_Trail;
                case ImportSourceType.CheckPoint_Calibration_History:
                    return DsResources.ImportSourceType_CheckPoint_Calibration_History;
                case ImportSourceType.CheckPoint_Data_History:
                    return DsResources.ImportSourceType_CheckPoint_Data_History;
                case ImportSourceType.CheckPoint_Error_History:
                    return DsResources.ImportSourceType_CheckPoint_Error_History;
                case ImportSourceType.SelvaRa_DB:
                    return DsResources.ImportSourceType_SelvaRa_DB;
                case ImportSourceType.SelvaRa_Archive:
                    return DsResources.ImportSourceType_SelvaRa_Archive;
                case ImportSourceType.DP_900:
                    return DsResources.ImportSourceType_DP_900;
                // Unknown is a real member and shows the generic Unknown text. Only numbers with
                // no member reach the throwing default below it.
                case ImportSourceType.Unknown:
                    return DsResources.Unknown;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Shows each language by its own name in its own script, followed by a culture tag, as
        /// fixed literals rather than resources. The entry therefore reads the same whatever the
        /// current UI language; for example, Japanese always shows 日本語 (ja-JP). Undefined shows the
        /// shared None text, and other values throw.
        /// </summary>
        public static string GetName(this Language value)
        {
            switch (value)
            {
                case Language.Undefined:
                    return DsResources.None;
                case Language.English:
                    return "English (en-US)";
                // These literals contain non-ASCII characters, so the source file's encoding must
                // keep them intact. Saving the file in an encoding that cannot hold them would
                // change the shown names.
                case Language.Japanese:
                    return "日本語 (ja-JP)";
                case Language.Chinese_Simplified:
                    return "中文 (zh-Hans)";
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Each format has its own DateFormatType_ key. Undefined maps to the shared None text, and
        /// any value with no case throws ArgumentException.
        /// </summary>
        public static string GetName(this DateFormatType value)
        {
            switch (value)
            {
                case DateFormatType.Undefined:
                    return DsResources.None;
                case DateFormatType.StdDayMonthYear:
                    return DsResources.DateFormatType_StdDayMonthYear;
                case DateFormatType.LongDayMonthYear:
                    return DsResources.DateFormatType_LongDayMonthYear;
                case DateFormatType.StdMonthDayYear:
                    return DsResources.DateFormatType_StdMonthDayYear;
                case DateFormatType.LongMonthDayYear:
                    return DsResources.DateFormatType_LongMonthDayYear;
                case DateFormatType.StdYearMonthDay:
                    return DsResources.DateFormatType_StdYearMonthDay;
                case DateFormatType.LongYearMonthDay:
                    return DsResources.DateFormatType_LongYearMonthDay;
                case DateFormatType.DayAbrvTextMonthYear:
                    return DsResources.DateFormatType_DayAbrvTextMonthYear;
                case DateFormatType.DayFullTextMonthYear:
                    return DsResources.DateFormatType_DayFullTextMonthYear;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// The member names begin with an underscore because they start with digits, while the keys
        /// drop it, as in TimeFormatType_24Hour. Undefined shows None, and other values throw.
        /// </summary>
        public static string GetName(this TimeFormatType value)
        {
            switch (value)
            {
                case TimeFormatType.Undefined:
                    return DsResources.None;
                case TimeFormatType._24Hour:
                    return DsResources.TimeFormatType_24Hour;
                case TimeFormatType._12Hour:
                    return DsResources.TimeFormatType_12Hour;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Period and Comma get a worked sample appended after the localized word. The sample is
        /// built in code rather than in the resource, so 3.50 or 3,50 appears unchanged in every
        /// language. Unlisted values throw.
        /// </summary>
        public static string GetName(this DecimalSeparatorType value)
        {
            switch(value)
            {
                // Default returns only the localized word, with no sample appended.
                case DecimalSeparatorType.Default:
                    return DsResources.DecimalSeparatorType_Default;
                case DecimalSeparatorType.Period:
                    // Interpolation joins the resource text, a space and the parenthesized sample.
                    // For a resource text of Period, the result reads Period (3.50).
                    return $"{DsResources.DecimalSeparatorType_Period} (3.50)";
                case DecimalSeparatorType.Comma:
                    return $"{DsResources.DecimalSeparatorType_Comma} (3,50)";
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Names each algorithm choice through a CondAlgorithm_ key; the member UPW reads the
        /// UltraPureWater key. This overload never throws, because the default returns a label of
        /// its own.
        /// </summary>
        public static string GetName(this VialCondAlgorithm value)
        {
            switch (value)
            {
                case VialCondAlgorithm.NaCl:
                    return DsResources.CondAlgorithm_NaCl;
                case VialCondAlgorithm.KCl:
                    return DsResources.CondAlgorithm_KCl;
                case VialCondAlgorithm.HCl:
                    return DsResources.CondAlgorithm_HCl;
                case VialCondAlgorithm.UPW:
                    return DsResources.CondAlgorithm_UltraPureWater;
                case VialCondAlgorithm.Linear:
                    return DsResources.CondAlgorithm_Linear;
                // Any value beyond the five listed, including a number with no member, shows
                // CondAlgorithm_Unknown. That is a separate key from the shared Unknown text used
                // by AnalyzerType and SampleType.
                default:
                    return DsResources.CondAlgorithm_Unknown;
            }
        }

        /// <summary>
        /// The SelvaRa mode is shown under the fixed product name "SelvaRa Elite", not a
        /// resource string, so it is not translated. Active Directory is localized.
        /// </summary>
        public static string GetName(this AuthenticationMode value)
        {
            // Only the two listed modes have labels. Any other AuthenticationMode value throws
            // ArgumentException through the shared helper.
            switch (value)
            {
                case AuthenticationMode.SelvaRa:
                    return "SelvaRa Elite";
                case AuthenticationMode.ActiveDirectory:
                    return DsResources.AuthenticationMode_ActiveDirectory;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Maps each display data choice to the resource that titles it. Several keys differ from
        /// the member names: AnalyzerSN reads AnalyzerSerialNumber, RejectedReps reads
        /// RejectedRepetitions, SampleResultProtocol reads ProtocolName and SampleResultMode reads
        /// SampleMode. There is no None case, so every value outside the list throws.
        /// </summary>
        public static string GetName(this DisplayDataType value)
        {
            switch(value)
            {
                case DisplayDataType.LotNumber:
                    return DsResources.LotNumber;
                case DisplayDataType.SampleType:
                    return DsResources.SampleType;
                case DisplayDataType.AcidRate:
                    return DsResources.AcidRate;
                case DisplayDataType.OxidRate:
                    return DsResources.OxidRate;
                case DisplayDataType.AnalyzerSN:
                    return DsResources.AnalyzerSerialNumber;
                case DisplayDataType.Turbo:
                    return DsResources.Turbo;
                case DisplayDataType.ICR:
                    return DsResources.ICR;
                case DisplayDataType.FlushTime:
                    return DsResources.FlushTime;
                case DisplayDataType.TOC:
                    return DsResources.TOC;
                case DisplayDataType.TC:
                    return DsResources.TC;
                case DisplayDataType.IC:
                    return DsResources.IC;
                // RCond, TCond and TRes read keys that start in lower case (rCond, tCond, tRes),
                // while Res and Temp match the member names exactly. GraphDataType below reuses
                // rCond, tCond, Temp, TOC, TC and IC, so editing one of those resources changes
                // both lists.
                case DisplayDataType.RCond:
                    return DsResources.rCond;
                case DisplayDataType.Temp:
                    return DsResources.Temp;
                case DisplayDataType.TCond:
                    return DsResources.tCond;
                // The member CondAlgorith maps to the CondAlgorithm key. The switch pairs them by
                // case, so the two names are not tied to each other.
                case DisplayDataType.CondAlgorith:
                    return DsResources.CondAlgorithm;
                case DisplayDataType.RejectedReps:
                    return DsResources.RejectedRepetitions;
                case DisplayDataType.Location:
                    return DsResources.Location;
                case DisplayDataType.Site:
                    return DsResources.Site;
                case DisplayDataType.Region:
                    return DsResources.Region;
                case DisplayDataType.ErrorDebug:
                    return DsResources.Visibility_ErrorDebug;
                case DisplayDataType.AnalyzerType:
                    return DsResources.AnalyzerType;
                case DisplayDataType.SampleResultProtocol:
                    return DsResources.ProtocolName;
                case DisplayDataType.Autoreagents:
                    return DsResources.Autoreagents;
                case DisplayDataType.SampleResultMode:
                    return DsResources.SampleMode;
                case DisplayDataType.AnalyzerName:
                    return DsResources.AnalyzerName;
                case DisplayDataType.Res:
                    return DsResources.Res;
                case DisplayDataType.TRes:
                    return DsResources.tRes;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Offers a smaller list than DisplayDataType, plus None, and reuses the same resource
        /// keys. A shared measurement therefore shows identical text in both lists. Unlisted values
        /// throw.
        /// </summary>
        public static string GetName(this GraphDataType value)
        {
            switch(value)
            {
                case GraphDataType.None:
                    return DsResources.None;
                case GraphDataType.Toc:
                    return DsResources.TOC;
                case GraphDataType.Tc:
                    return DsResources.TC;
                case GraphDataType.Ic:
                    return DsResources.IC;
                case GraphDataType.RCond:
                    return DsResources.rCond;
                case GraphDataType.Temp:
                    return DsResources.Temp;
                case GraphDataType.TCond:
                    return DsResources.tCond;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Encrypted variants have their own labels, and Xlsx shows the Excel resource rather than
        /// an Xlsx one. None shows the shared None text, and unlisted values throw.
        /// </summary>
        public static string GetName(this ExportFormat value)
        {
            switch (value)
            {
                case ExportFormat.None:
                    return DsResources.None;
                case ExportFormat.Text:
                    return DsResources.Text;
                case ExportFormat.Csv:
                    return DsResources.Csv;
                case ExportFormat.Pdf:
                    return DsResources.Pdf;
                // PdfEncrypted and XlsxEncrypted read EncryptedPdf and EncryptedExcel, with the
                // word order reversed from the member names.
                case ExportFormat.PdfEncrypted:
                    return DsResources.EncryptedPdf;
                case ExportFormat.Xlsx:
                    return DsResources.Excel;
                case ExportFormat.XlsxEncrypted:
                    return DsResources.EncryptedExcel;
                case ExportFormat.Jpg:
                    return DsResources.Jpg;
                case ExportFormat.Png:
                    return DsResources.Png;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Labels each DsAuditEvent member. Most cases return a DsAuditEvent_ resource directly,
        /// while four print and export cases format their resource with the fixed product name and
        /// one with DataPro2. The default returns the shared Undefined text rather than throwing,
        /// so an audit record whose event value has no case still lists with a label.
        /// </summary>
        public static string GetName(this DsAuditEvent value)
        {
            switch (value)
            {
                case DsAuditEvent.ApplicationStarted:
                    return DsResources.DsAuditEvent_ApplicationStarted;
                case DsAuditEvent.ApplicationClosed:
                    return DsResources.DsAuditEvent_ApplicationClosed;
                case DsAuditEvent.ActivationChanged:
                    return DsResources.DsAuditEvent_ActivationChanged;
                case DsAuditEvent.InvalidActivation:
                    return DsResources.DsAuditEvent_InvalidActivation;
                // Several keys do not match their members: OlderActivation reads
                // UnsupportedActivation, CanceledActivation reads ActivationCanceled and
                // ActivateFeatureDataGuard reads ActivateDataGuard. Trace a displayed label back
                // by its key, not by the member name.
                case DsAuditEvent.OlderActivation:
                    return DsResources.DsAuditEvent_UnsupportedActivation;
                case DsAuditEvent.NewerActivation:
                    return DsResources.DsAuditEvent_NewerActivation;
                case DsAuditEvent.CanceledActivation:
                    return DsResources.DsAuditEvent_ActivationCanceled;
                case DsAuditEvent.CantDowngradeActivation:
                    return DsResources.DsAuditEvent_CantDowngradeActivation;
                case DsAuditEvent.ActivateFeatureDataGuard:
                    return DsResources.DsAuditEvent_ActivateDataGuard;
                case DsAuditEvent.LoginSuccess:
                    return DsResources.DsAuditEvent_LoginSuccess;
                case DsAuditEvent.LoginFailed:
                    return DsResources.DsAuditEvent_LoginFailed;
                case DsAuditEvent.LoginLockout:
                    return DsResources.DsAuditEvent_LoginLockout;
                case DsAuditEvent.LoginPasswordOfTheDay:
                    return DsResources.DsAuditEvent_LoginPasswordOfTheDay;
                case DsAuditEvent.LoginSuperUser:
                    return DsResources.DsAuditEvent_LoginSuperUser;
                case DsAuditEvent.LoginWithExpiredPassword:
                    return DsResources.DsAuditEvent_LoginWithExpiredPassword;
                case DsAuditEvent.AutoLoginSuccess:
                    return DsResources.DsAuditEvent_AutoLoginSuccess;
                case DsAuditEvent.MissingPermissions:
                    return DsResources.DsAuditEvent_MissingPermissions;
                case DsAuditEvent.SignProtocol:
                    return DsResources.DsAuditEvent_SignProtocol;
                case DsAuditEvent.SignSampleReport:
                    return DsResources.DsAuditEvent_SignSamplesReport;
                case DsAuditEvent.SignAuditReport:
                    return DsResources.DsAuditEvent_SignAuditReport;
                case DsAuditEvent.PrintSampleResults:
                    return DsResources.DsAuditEvent_PrintSampleResults;
                case DsAuditEvent.PrintProtocolResults:
                    return DsResources.DsAuditEvent_PrintProtocolResults;
                case DsAuditEvent.PrintCalibrationResults:
                    return DsResources.DsAuditEvent_PrintCalibrationResults;
                case DsAuditEvent.PrintVerificationResults:
                    return DsResources.DsAuditEvent_PrintVerificationResults;
                case DsAuditEvent.PrintValidationResults:
                    return DsResources.DsAuditEvent_PrintValidationResults;
                case DsAuditEvent.PrintUserList:
                    return DsResources.DsAuditEvent_PrintUserList;
                // The resource text is used as a composite format string whose first placeholder
                // receives the fixed product name. Text with no placeholder comes back unchanged,
                // while a translation that refers to index 1 or higher throws FormatException,
                // because only one argument is passed.
                case DsAuditEvent.PrintSelvaRaErrors:
                    return string.Format(DsResources.DsAuditEvent_PrintSelvaRaErrors, "SelvaRa Elite");
                case DsAuditEvent.PrintAnalyzerErrors:
                    return DsResources.DsAuditEvent_PrintAnalyzerErrors;
                case DsAuditEvent.PrintSelvaRaAuditTrail:
                    return string.Format(DsResources.DsAuditEvent_PrintSelvaRaAuditTrail, "SelvaRa Elite");
                case DsAuditEvent.PrintAnalyzerAuditTrail:
                    return DsResources.DsAuditEvent_PrintAnalyzerAuditTrail;
                case DsAuditEvent.PrintTrendGraph:
                    return DsResources.DsAuditEvent_PrintTrendGraph;
                case DsAuditEvent.PrintSampleReport:
                    return DsResources.DsAuditEvent_PrintSamplesReport;
                case DsAuditEvent.ExportSampleResults:
                    return DsResources.DsAuditEvent_ExportSampleResults;
                case DsAuditEvent.ExportProtocolResults:
                    return DsResources.DsAuditEvent_ExportProtocolResults;
                case DsAuditEvent.ExportCalibrationResults:
                    return DsResources.DsAuditEvent_ExportCalibrationResults;
                case DsAuditEvent.ExportVerificationResults:
                    return DsResources.DsAuditEvent_ExportVerificationResults;
                case DsAuditEvent.ExportValidationResults:
                    return DsResources.DsAuditEvent_ExportValidationResults;
                case DsAuditEvent.ExportUserList:
                    return DsResources.DsAuditEvent_ExportUserList;
                case DsAuditEvent.ExportSelvaRaErrors:
                    return string.Format(DsResources.DsAuditEvent_ExportSelvaRaErrors, "SelvaRa Elite");
                case DsAuditEvent.ExportAnalyzerErrors:
                    return DsResources.DsAuditEvent_ExportAnalyzerErrors;
                case DsAuditEvent.ExportSelvaRaAuditTrail:
                    return string.Format(DsResources.DsAuditEvent_ExportSelvaRaAuditTrail, "SelvaRa Elite");
                // This uses the same templating, but fills in "DataPro2" instead of the SelvaRa
                // product name.
                case DsAuditEvent.ExportDataPro2AuditTrail:
                    return string.Format(DsResources.DsAuditEvent_ExportDataPro2AuditTrail, "DataPro2");
                case DsAuditEvent.ExportAnalyzerAuditTrail:
                    return DsResources.DsAuditEvent_ExportAnalyzerAuditTrail;
                case DsAuditEvent.ExportSampleReport:
                    return DsResources.DsAuditEvent_ExportSamplesReport;
                case DsAuditEvent.ExportAuditReport:
                    return DsResources.DsAuditEvent_ExportAuditReport;
                case DsAuditEvent.SaveTrendGraph:
                    return DsResources.DsAuditEvent_SaveTrendGraph;
                case DsAuditEvent.ImportFiles:
                    return DsResources.DsAuditEvent_ImportFiles;
                case DsAuditEvent.LoadArchiveFile:
                    return DsResources.DsAuditEvent_LoadArchiveFile;
                case DsAuditEvent.ImportFileNotExecuted:
                    return DsResources.DsAuditEvent_ImportFileNotExecuted;
                case DsAuditEvent.AutoImportDeviceNotFound:
                    return DsResources.DsAuditEvent_AutoImportDeviceNotFound;
                case DsAuditEvent.AutoImportDeviceMismatch:
                    return DsResources.DsAuditEvent_AutoImportDeviceMismatch;
                case DsAuditEvent.CorrectedAnalyzerType:
                    return DsResources.DsAuditEvent_CorrectedAnalyzerType;
                case DsAuditEvent.SkippedUnsynchronized:
                    return DsResources.DsAuditEvent_SkippedUnsynchronized;
                case DsAuditEvent.CreateSampleReport:
                    return DsResources.DsAuditEvent_CreateSamplesReport;
                case DsAuditEvent.DeleteSampleReport:
                    return DsResources.DsAuditEvent_DeleteSamplesReport;
                case DsAuditEvent.CreateAuditReport:
                    return DsResources.DsAuditEvent_CreateAuditReport;
                case DsAuditEvent.DeleteAuditReport:
                    return DsResources.DsAuditEvent_DeleteAuditReport;
                // The workflow completion members come in manual and Auto pairs for protocol,
                // sample report and audit report. Each member has its own key, so the two kinds
                // show different labels.
                case DsAuditEvent.CompleteWorkflowProtocol:
                    return DsResources.DsAuditEvent_CompleteWorkflowProtocol;
                case DsAuditEvent.CompleteWorkflowSampleReport:
                    return DsResources.DsAuditEvent_CompleteWorkflowSampleReport;
                case DsAuditEvent.CompleteWorkflowAuditReport:
                    return DsResources.DsAuditEvent_CompleteWorkflowAuditReport;
                case DsAuditEvent.AutoCompleteWorkflowProtocol:
                    return DsResources.DsAuditEvent_AutoCompleteWorkflowProtocol;
                case DsAuditEvent.AutoCompleteWorkflowSampleReport:
                    return DsResources.DsAuditEvent_AutoCompleteWorkflowSampleReport;
                case DsAuditEvent.AutoCompleteWorkflowAuditReport:
                    return DsResources.DsAuditEvent_AutoCompleteWorkflowAuditReport;
                case DsAuditEvent.DatabaseBackup:
                    return DsResources.DsAuditEvent_DatabaseBackup;
                case DsAuditEvent.DatabaseFullRestore:
                    return DsResources.DsAuditEvent_DatabaseFullRestore;
                case DsAuditEvent.DatabaseArchive:
                    return DsResources.DsAuditEvent_DatabaseArchive;
                case DsAuditEvent.DatabaseAutoBackup:
                    return DsResources.DsAuditEvent_DatabaseAutoBackup;
                case DsAuditEvent.DatabaseAutoArchive:
                    return DsResources.DsAuditEvent_DatabaseAutoArchive;
                case DsAuditEvent.DatabaseBackupForArchive:
                    return DsResources.DsAuditEvent_DatabaseArchiveBackup;
                case DsAuditEvent.DatabaseBackupForRestore:
                    return DsResources.DsAuditEvent_DatabaseRestoreBackup;
                // The Aborted members read keys that say Canceled. Just above,
                // DatabaseBackupForArchive and DatabaseBackupForRestore read DatabaseArchiveBackup
                // and DatabaseRestoreBackup, with the words in a different order.
                case DsAuditEvent.DatabaseArchiveAborted:
                    return DsResources.DsAuditEvent_DatabaseArchiveCanceled;
                case DsAuditEvent.DatabaseBackupAborted:
                    return DsResources.DsAuditEvent_DatabaseBackupCanceled;
                case DsAuditEvent.DatabaseRestoreAborted:
                    return DsResources.DsAuditEvent_DatabaseRestoreCanceled;
                case DsAuditEvent.EditDefaultLocaleSettings:
                    return DsResources.DsAuditEvent_EditDefaultLocaleSettings;
                case DsAuditEvent.EditCustomLocaleSettings:
                    return DsResources.DsAuditEvent_EditCustomLocaleSettings;
                case DsAuditEvent.EditDefaultImportSettings:
                    return DsResources.DsAuditEvent_EditDefaultImportSettings;
                case DsAuditEvent.EditCustomImportSettings:
                    return DsResources.DsAuditEvent_EditCustomImportSettings;
                case DsAuditEvent.EditDefaultApplicationDisplay:
                    return DsResources.DsAuditEvent_EditDefaultApplicationDisplay;
                case DsAuditEvent.EditDefaultReportDisplay:
                    return DsResources.DsAuditEvent_EditDefaultReportDisplay;
                case DsAuditEvent.EditDefaultExportDisplay:
                    return DsResources.DsAuditEvent_EditDefaultExportDisplay;
                case DsAuditEvent.EditCustomApplicationDisplay:
                    return DsResources.DsAuditEvent_EditCustomApplicationDisplay;
                case DsAuditEvent.EditCustomReportDisplay:
                    return DsResources.DsAuditEvent_EditCustomReportDisplay;
                case DsAuditEvent.EditCustomExportDisplay:
                    return DsResources.DsAuditEvent_EditCustomExportDisplay;
                case DsAuditEvent.EditArchiveSettings:
                    return DsResources.DsAuditEvent_EditArchiveSettings;
                case DsAuditEvent.EditBackupSettings:
                    return DsResources.DsAuditEvent_EditBackupSettings;
                case DsAuditEvent.PreserveDatabaseConfigThroughRestore:
                    return DsResources.DsAuditEvent_PreserveDatabaseConfigThroughRestore;
                case DsAuditEvent.EditAutoImportSettings:
                    return DsResources.DsAuditEvent_EditAutoImportSettings;
                case DsAuditEvent.EditAutoImportAnalyzers:
                    return DsResources.DsAuditEvent_EditAutoImportAnalyzers;
                case DsAuditEvent.EditDefaultReportHeader:
                    return DsResources.DsAuditEvent_EditDefaultReportHeader;
                case DsAuditEvent.EditDefaultPrintOptions:
                    return DsResources.DsAuditEvent_EditDefaultPrintOptions;
                case DsAuditEvent.EditDefaultGraphData:
                    return DsResources.DsAuditEvent_EditDefaultGraphData;
                case DsAuditEvent.EditCustomReportHeader:
                    return DsResources.DsAuditEvent_EditCustomReportHeader;
                case DsAuditEvent.EditCustomPrintOptions:
                    return DsResources.DsAuditEvent_EditCustomPrintOptions;
                case DsAuditEvent.EditCustomGraphData:
                    return DsResources.DsAuditEvent_EditCustomGraphData;
                case DsAuditEvent.EditDefaultExportFileNames:
                    return DsResources.DsAuditEvent_EditDefaultExportFileNames;
                case DsAuditEvent.EditDefaultExportTypes:
                    return DsResources.DsAuditEvent_EditDefaultExportTypes;
                case DsAuditEvent.EditDefaultExportLocations:
                    return DsResources.DsAuditEvent_EditDefaultExportLocations;
                case DsAuditEvent.EditCustomExportFileNames:
                    return DsResources.DsAuditEvent_EditCustomExportFileNames;
                case DsAuditEvent.EditCustomExportTypes:
                    return DsResources.DsAuditEvent_EditCustomExportTypes;
                case DsAuditEvent.EditCustomExportLocations:
                    return DsResources.DsAuditEvent_EditCustomExportLocations;
                case DsAuditEvent.AddUser:
                    return DsResources.DsAuditEvent_AddUser;
                case DsAuditEvent.EditUser:
                    return DsResources.DsAuditEvent_EditUser;
                case DsAuditEvent.ChangeUserPassword:
                    return DsResources.DsAuditEvent_ChangeUserPassword;
                case DsAuditEvent.AddRole:
                    return DsResources.DsAuditEvent_AddRole;
                case DsAuditEvent.EditRole:
                    return DsResources.DsAuditEvent_EditRole;
                case DsAuditEvent.DeleteRole:
                    return DsResources.DsAuditEvent_DeleteRole;
                case DsAuditEvent.AddAnalyzer:
                    return DsResources.DsAuditEvent_AddAnalyzer;
                case DsAuditEvent.EditAnalyzer:
                    return DsResources.DsAuditEvent_EditAnalyzer;
                case DsAuditEvent.DeleteAnalyzer:
                    return DsResources.DsAuditEvent_DeleteAnalyzer;
                case DsAuditEvent.AddLocation:
                    return DsResources.DsAuditEvent_AddLocation;
                case DsAuditEvent.EditLocation:
                    return DsResources.DsAuditEvent_EditLocation;
                case DsAuditEvent.DeleteLocation:
                    return DsResources.DsAuditEvent_DeleteLocation;
                case DsAuditEvent.AddSite:
                    return DsResources.DsAuditEvent_AddSite;
                case DsAuditEvent.EditSite:
                    return DsResources.DsAuditEvent_EditSite;
                case DsAuditEvent.DeleteSite:
                    return DsResources.DsAuditEvent_DeleteSite;
                case DsAuditEvent.AddRegion:
                    return DsResources.DsAuditEvent_AddRegion;
                case DsAuditEvent.EditRegion:
                    return DsResources.DsAuditEvent_EditRegion;
                case DsAuditEvent.DeleteRegion:
                    return DsResources.DsAuditEvent_DeleteRegion;
                case DsAuditEvent.EditDataGuardSettings:
                    return DsResources.DsAuditEvent_EditDataGuardSettings;
                case DsAuditEvent.ChangeApplicationPassword:
                    return DsResources.DsAuditEvent_ChangeApplicationPassword;
                case DsAuditEvent.ApplicationInstall:
                    return DsResources.DsAuditEvent_ApplicationInstall;
                case DsAuditEvent.AcknowledgeErrors:
                    return DsResources.DsAuditEvent_AcknowledgeErrors;
                // Returns the shared Undefined text rather than an exception. This differs from
                // Permission, which falls back to its own Permission_Undefined key, and from the
                // overloads that throw.
                default:
                    return DsResources.Undefined;
            }
        }

        /// <summary>
        /// The two sources are shown as the localized Database and Archive words. A third value
        /// would throw until a case is added here.
        /// </summary>
        public static string GetName(this DataSourceType value)
        {
            switch (value)
            {
                case DataSourceType.HvdsDb:
                    return DsResources.Database;
                case DataSourceType.HvdsArchiveViewDb:
                    return DsResources.Archive;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Application names are fixed literals. The same strings are passed as format arguments in
        /// the DsAuditEvent overload, and SelvaRa Elite is also returned for
        /// AuthenticationMode.SelvaRa. Changing a product name therefore means changing each of
        /// those places, since nothing shared holds them.
        /// </summary>
        public static string GetName(this AppType value)
        {
            switch (value)
            {
                case AppType.SelvaRa:
                    return "SelvaRa Elite";
                case AppType.DataPro2:
                    return "DataPro2";
                // DataPro900 is shown with a space, as DataPro 900, unlike DataPro2, which is
                // shown without one.
                case AppType.DataPro900:
                    return "DataPro 900";
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// These labels come from DpResources, which is separate from the SelvaRa event set.
        /// Unlisted values return DsResources.Unknown and do not throw, so imported audit records
        /// stay readable.
        /// </summary>
        public static string GetName(this DpAuditEvent value)
        {
            // Most keys are AuditEvent_ followed by the member name. Exceptions include the
            // firmware upgrade members, whose keys put Firmware before the verb, and the Reject
            // members, which read Cancel keys.
            switch (value)
            {
                case DpAuditEvent.AcceptSystemProtocol:
                    return DpResources.AuditEvent_AcceptSystemProtocol;
                case DpAuditEvent.AddRole:
                    return DpResources.AuditEvent_AddRole;
                case DpAuditEvent.StartUpgradeFirmware:
                    return DpResources.AuditEvent_StartFirmwareUpgrade;
                case DpAuditEvent.CancelUpgradeFirmware:
                    return DpResources.AuditEvent_CancelFirmwareUpgrade;
                case DpAuditEvent.CancelSyringeFlush:
                    return DpResources.AuditEvent_CancelSyringeFlush;
                case DpAuditEvent.RejectSystemProtocol:
                    return DpResources.AuditEvent_CancelSystemProtocol;
                case DpAuditEvent.ChangeAccessLevelName:
                    return DpResources.AuditEvent_ChangeAccessLevelName;
                case DpAuditEvent.ChangeArchiveAfter:
                    return DpResources.AuditEvent_ChangeArchiveAfter;
                case DpAuditEvent.ChangeArchiveInterval:
                    return DpResources.AuditEvent_ChangeArchiveInterval;
                case DpAuditEvent.ChangeArchivePath:
                    return DpResources.AuditEvent_ChangeArchivePath;
                case DpAuditEvent.ChangeAssignedUserLevel:
                    return DpResources.AuditEvent_ChangeAssignedUserLevel;
                case DpAuditEvent.ChangeAutoArchiveEnabled:
                    return DpResources.AuditEvent_ChangeAutoArchiveEnabled;
                case DpAuditEvent.ChangeAutoBackupEnabled:
                    return DpResources.AuditEvent_ChangeAutoBackupEnabled;
                case DpAuditEvent.ChangeAutoExportEnabled:
                    return DpResources.AuditEvent_ChangeAutoExportEnabled;
                case DpAuditEvent.ChangeAutoExportPath:
                    return DpResources.AuditEvent_ChangeAutoExportPath;
                case DpAuditEvent.ChangeAutoPrintEnabled:
                    return DpResources.AuditEvent_ChangeAutoPrintEnabled;
                case DpAuditEvent.ChangeBackupInterval:
                    return DpResources.AuditEvent_ChangeBackupInterval;
                case DpAuditEvent.ChangeBackupPath:
                    return DpResources.AuditEvent_ChangeBackupPath;
                case DpAuditEvent.ChangeDateDisplayFormat:
                    return DpResources.AuditEvent_ChangeDateDisplayFormat;
                case DpAuditEvent.ChangeDefaultAcidRate:
                    return DpResources.AuditEvent_ChangeDefaultAcidRate;
                case DpAuditEvent.ChangeDefaultAutoreagent:
                    return DpResources.AuditEvent_ChangeDefaultAutoreagent;
                case DpAuditEvent.ChangeDefaultFlushTime:
                    return DpResources.AuditEvent_ChangeDefaultFlushTime;
                case DpAuditEvent.ChangeDefaultOxidRate:
                    return DpResources.AuditEvent_ChangeDefaultOxidRate;
                case DpAuditEvent.ChangeDefaultRejects:
                    return DpResources.AuditEvent_ChangeDefaultRejects;
                case DpAuditEvent.ChangeDefaultRepeats:
                    return DpResources.AuditEvent_ChangeDefaultRepeats;
                case DpAuditEvent.ChangeDisplayAlerts:
                    return DpResources.AuditEvent_ChangeDisplayAlerts;
                case DpAuditEvent.ChangeDisplayConsumables:
                    return DpResources.AuditEvent_ChangeDisplayConsumables;
                case DpAuditEvent.ChangeLanguage:
                    return DpResources.AuditEvent_ChangeLanguage;
                case DpAuditEvent.ChangePasswordExpDays:
                    return DpResources.AuditEvent_ChangePasswordExpDays;
                case DpAuditEvent.ChangePasswordExpEnabled:
                    return DpResources.AuditEvent_ChangePasswordExpEnabled;
                case DpAuditEvent.ChangePasswordLockoutEnabled:
                    return DpResources.AuditEvent_ChangePasswordLockoutEnabled;
                case DpAuditEvent.ChangePasswordMaxFailures:
                    return DpResources.AuditEvent_ChangePasswordMaxFailures;
                case DpAuditEvent.ChangePasswordMaxLength:
                    return DpResources.AuditEvent_ChangePasswordMaxLength;
                case DpAuditEvent.ChangePasswordMinLength:
                    return DpResources.AuditEvent_ChangePasswordMinLength;
                case DpAuditEvent.ChangePasswordMinLowerCase:
                    return DpResources.AuditEvent_ChangePasswordMinLowerCase;
                case DpAuditEvent.ChangePasswordMinNumeric:
                    return DpResources.AuditEvent_ChangePasswordMinNumeric;
                case DpAuditEvent.ChangePasswordMinSpecial:
                    return DpResources.AuditEvent_ChangePasswordMinSpecial;
                case DpAuditEvent.ChangePasswordUniqueEntries:
                    return DpResources.AuditEvent_ChangePasswordUniqueEntries;
                case DpAuditEvent.ChangePasswordMinUpperCase:
                    return DpResources.AuditEvent_ChangePasswordMinUpperCase;
                case DpAuditEvent.ChangePrintPath:
                    return DpResources.AuditEvent_ChangePrintPath;
                case DpAuditEvent.ChangePrintRejects:
                    return DpResources.AuditEvent_ChangePrintRejects;
                case DpAuditEvent.DisableDuplexPrinting:
                    return DpResources.AuditEvent_DisableDuplexPrinting;
                case DpAuditEvent.ChangeTimeDisplayFormat:
                    return DpResources.AuditEvent_ChangeTimeDisplayFormat;
                case DpAuditEvent.ChangeUserNameMaxLength:
                    return DpResources.AuditEvent_ChangeUserNameMaxLength;
                case DpAuditEvent.ChangeUserNameMinLength:
                    return DpResources.AuditEvent_ChangeUserNameMinLength;
                case DpAuditEvent.ChangeUserPassword:
                    return DpResources.AuditEvent_ChangeUserPassword;
                case DpAuditEvent.ChangeUserStatus:
                    return DpResources.AuditEvent_ChangeUserStatus;
                case DpAuditEvent.CreateAccessLevel:
                    return DpResources.AuditEvent_CreateAccessLevel;
                case DpAuditEvent.CreateMethod:
                    return DpResources.AuditEvent_CreateMethod;
                case DpAuditEvent.CreateProtocol:
                    return DpResources.AuditEvent_CreateProtocol;
                case DpAuditEvent.CreateUser:
                    return DpResources.AuditEvent_CreateUser;
                case DpAuditEvent.DataGuardActivated:
                    return DpResources.AuditEvent_DataGuardActivated;
                case DpAuditEvent.DeleteAccessLevel:
                    return DpResources.AuditEvent_DeleteAccessLevel;
                case DpAuditEvent.DeleteMethod:
                    return DpResources.AuditEvent_DeleteMethod;
                case DpAuditEvent.DeleteProtocol:
                    return DpResources.AuditEvent_DeleteProtocol;
                case DpAuditEvent.ExportAlerts:
                    return DpResources.AuditEvent_ExportAlerts;
                case DpAuditEvent.ExportAuditTrail:
                    return DpResources.AuditEvent_ExportAuditTrail;
                case DpAuditEvent.ExportErrors:
                    return DpResources.AuditEvent_ExportErrors;
                case DpAuditEvent.ExportResults:
                    return DpResources.AuditEvent_ExportResults;
                case DpAuditEvent.ExportCondTable:
                    return DpResources.AuditEvent_ExportCondTable;
                case DpAuditEvent.PrintCondTable:
                    return DpResources.AuditEvent_PrintCondTable;
                case DpAuditEvent.FlushSyringe:
                    return DpResources.AuditEvent_FlushSyringe;
                case DpAuditEvent.ImportFile:
                    return DpResources.AuditEvent_ImportFile;
                case DpAuditEvent.InvalidSignature:
                    return DpResources.AuditEvent_InvalidSignature;
                case DpAuditEvent.InvalidAccessLevel:
                    return DpResources.AuditEvent_InvalidAccessLevel;
                case DpAuditEvent.ExpiredPassword:
                    return DpResources.AuditEvent_ExpiredPassword;
                case DpAuditEvent.ManualArchiveComplete:
                    return DpResources.AuditEvent_ManualArchiveComplete;
                case DpAuditEvent.ManualBackupComplete:
                    return DpResources.AuditEvent_ManualBackupComplete;
                case DpAuditEvent.ModifyMethod:
                    return DpResources.AuditEvent_ModifyMethod;
                case DpAuditEvent.MoveAutosampler:
                    return DpResources.AuditEvent_MoveAutosampler;
                case DpAuditEvent.PauseProtocol:
                    return DpResources.AuditEvent_PauseProtocol;
                case DpAuditEvent.PerformAutoArchive:
                    return DpResources.AuditEvent_PerformAutoArchive;
                case DpAuditEvent.PerformAutoBackup:
                    return DpResources.AuditEvent_PerformAutoBackup;
                case DpAuditEvent.PrintAlerts:
                    return DpResources.AuditEvent_PrintAlerts;
                case DpAuditEvent.PrintAuditTrail:
                    return DpResources.AuditEvent_PrintAuditTrail;
                case DpAuditEvent.PrintErrors:
                    return DpResources.AuditEvent_PrintErrors;
                case DpAuditEvent.PrintMethods:
                    return DpResources.AuditEvent_PrintMethods;
                case DpAuditEvent.PrintProtocol:
                    return DpResources.AuditEvent_PrintProtocol;
                case DpAuditEvent.PrintResults:
                    return DpResources.AuditEvent_PrintResults;
                case DpAuditEvent.PrintUsers:
                    return DpResources.AuditEvent_PrintUsers;
                case DpAuditEvent.RemoveRole:
                    return DpResources.AuditEvent_RemoveRole;
                case DpAuditEvent.RestoreComplete:
                    return DpResources.AuditEvent_RestoreComplete;
                case DpAuditEvent.ResumeProtocol:
                    return DpResources.AuditEvent_ResumeProtocol;
                case DpAuditEvent.RunEmergencyProtocol:
                    return DpResources.AuditEvent_RunEmergencyProtocol;
                case DpAuditEvent.RunProtocol:
                    return DpResources.AuditEvent_RunProtocol;
                case DpAuditEvent.RunSystemProtocol:
                    return DpResources.AuditEvent_RunSystemProtocol;
                case DpAuditEvent.SignProtocol:
                    return DpResources.AuditEvent_SignProtocol;
                case DpAuditEvent.SignResult:
                    return DpResources.AuditEvent_SignResult;
                case DpAuditEvent.StopProtocol:
                    return DpResources.AuditEvent_StopProtocol;
                case DpAuditEvent.UpgradeFirmwareComplete:
                    return DpResources.AuditEvent_UpgradeFirmwareComplete;
                case DpAuditEvent.ChangeColumnVisibility:
                    return DpResources.AuditEvent_ChangeColumnVisibility;
                case DpAuditEvent.ChangePrintGraphSettings:
                    return DpResources.AuditEvent_ChangePrintGraphSettings;
                case DpAuditEvent.ActivateVSP2:
                    return DpResources.AuditEvent_ActivateVSP2;
                case DpAuditEvent.ChangeReportHeader:
                    return DpResources.AuditEvent_ChangeReportHeader;
                case DpAuditEvent.FSERegistration:
                    return DpResources.AuditEvent_FSERegistration;
                case DpAuditEvent.CreateStackProtocol:
                    return DpResources.AuditEvent_CreateStackProtocol;
                case DpAuditEvent.DeleteStackProtocol:
                    return DpResources.AuditEvent_DeleteStackProtocol;
                case DpAuditEvent.ModifyStackProtocol:
                    return DpResources.AuditEvent_ModifyStackProtocol;
                case DpAuditEvent.PrintStackProtocol:
                    return DpResources.AuditEvent_PrintStackProtocol;
                case DpAuditEvent.RunStack:
                    return DpResources.AuditEvent_RunStack;
                case DpAuditEvent.StopStack:
                    return DpResources.AuditEvent_StopStack;
                case DpAuditEvent.PauseStack:
                    return DpResources.AuditEvent_PauseStack;
                case DpAuditEvent.ResumeStack:
                    return DpResources.AuditEvent_ResumeStack;
                case DpAuditEvent.AcceptSystemProtocolAuto:
                    return DpResources.AuditEvent_AcceptSystemProtocolAuto;
                case DpAuditEvent.RejectSystemProtocolAuto:
                    return DpResources.AuditEvent_CancelSystemProtocolAuto;
                case DpAuditEvent.ClearAnalyzerAlert:
                    return DpResources.AuditEvent_ClearAnalyzerAlert;
                case DpAuditEvent.ClearAllAnalyzerAlerts:
                    return DpResources.AuditEvent_ClearAllAnalyzerAlerts;
                // ChangeReuseDataGuardID reads AuditEvent_ReuseDataGuardID, whose key has no
                // Change prefix.
                case DpAuditEvent.ChangeReuseDataGuardID:
                    return DpResources.AuditEvent_ReuseDataGuardID;
                case DpAuditEvent.ChangeIsCommentRequired:
                    return DpResources.AuditEvent_ChangeIsCommentRequired;
                case DpAuditEvent.ImportProtocol:
                    return DpResources.AuditEvent_ImportProtocol;
                case DpAuditEvent.ExportProtocol:
                    return DpResources.AuditEvent_ExportProtocol;
                case DpAuditEvent.UserNotActive:
                    return DpResources.AuditEvent_UserNotActive;
                case DpAuditEvent.ChangeAddBlankSignature:
                    return DpResources.AuditEvent_ChangeAddBlankSignature;
                case DpAuditEvent.ChangeDataGuardTabTimeoutEnabled:
                    return DpResources.AuditEvent_ChangeDataGuardTabTimeoutEnabled;
                case DpAuditEvent.ChangeDataGuardTabTimeout:
                    return DpResources.AuditEvent_ChangeDataGuardTabTimeout;
                case DpAuditEvent.ChangeCondAlgorithm:
                    return DpResources.AuditEvent_ChangeCondAlgorithm;
                case DpAuditEvent.ChangeCondLinearCoefficient:
                    return DpResources.AuditEvent_ChangeCondLinearCoefficient;
                case DpAuditEvent.ChangeAnalyzerSettings:
                    return DpResources.AuditEvent_ChangeAnalyzerSettings;
                case DpAuditEvent.ChangeAutoTagResults:
                    return DpResources.AuditEvent_ChangeAutoTagResults;
                case DpAuditEvent.ApprovedUnsavedProtocol:
                    return DpResources.AuditEvent_ApprovedUnsavedProtocol;
                case DpAuditEvent.CustomSystemProtocolDefined:
                    return DpResources.AuditEvent_CustomSystemProtocolDefined;
                // The M9Install members each read an AuditEvent_M9Install key with the same suffix
                // as the member, one per installed part.
                case DpAuditEvent.M9InstallLamp:
                    return DpResources.AuditEvent_M9InstallLamp;
                case DpAuditEvent.M9InstallPump:
                    return DpResources.AuditEvent_M9InstallPump;
                case DpAuditEvent.M9InstallAcid:
                    return DpResources.AuditEvent_M9InstallAcid;
                case DpAuditEvent.M9InstallOxid:
                    return DpResources.AuditEvent_M9InstallOxid;
                case DpAuditEvent.M9InstallResinBed:
                    return DpResources.AuditEvent_M9InstallResinBed;
                case DpAuditEvent.M9InstallChemicalTrap:
                    return DpResources.AuditEvent_M9InstallChemicalTrap;
                case DpAuditEvent.M9InstallDeGasser:
                    return DpResources.AuditEvent_M9InstallDeGasser;
                case DpAuditEvent.M9InstallDiaphragm:
                    return DpResources.AuditEvent_M9InstallDiaphragm;
                default:
                    return DsResources.Unknown;
            }
        }

        /// <summary>
        /// Reuses the Region, Site and Location keys that DisplayDataType also reads, so those
        /// words show the same in both places. Global and Analyzer have keys of their own, and any
        /// other value throws.
        /// </summary>
        public static string GetName(this AccessLevelType value)
        {
            switch(value)
            {
                case AccessLevelType.Global:
                    return DsResources.Global;
                case AccessLevelType.Region:
                    return DsResources.Region;
                case AccessLevelType.Site:
                    return DsResources.Site;
                case AccessLevelType.Location:
                    return DsResources.Location;
                case AccessLevelType.Analyzer:
                    return DsResources.Analyzer;
                default:
                    return ThrowArgumentException(value);
            }
        }
        
        /// <summary>
        /// Two modes with Encryption_ keys; the key prefix differs from the enum type name. Any
        /// other value throws ArgumentException.
        /// </summary>
        public static string GetName(this EncryptionMode value)
        {
            switch(value)
            {
                case EncryptionMode.ReadOnly:
                    return DsResources.Encryption_ReadOnly;
                case EncryptionMode.Full:
                    return DsResources.Encryption_Full;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Each interval reads a ChartIntervalType_ key whose suffix matches the underscored member
        /// name, from All through One_Year. The interval lengths appear only in names and labels
        /// and are not computed here. Unlisted values throw.
        /// </summary>
        public static string GetName(this ChartIntervalType value)
        {
            switch(value)
            {
                case ChartIntervalType.All:
                    return DsResources.ChartIntervalType_All;
                case ChartIntervalType.One_Hour:
                    return DsResources.ChartIntervalType_One_Hour;
                case ChartIntervalType.Four_Hours:
                    return DsResources.ChartIntervalType_Four_Hours;
                case ChartIntervalType.Eight_Hours:
                    return DsResources.ChartIntervalType_Eight_Hours;
                case ChartIntervalType.Twelve_Hours:
                    return DsResources.ChartIntervalType_Twelve_Hours;
                case ChartIntervalType.One_Day:
                    return DsResources.ChartIntervalType_One_Day;
                case ChartIntervalType.One_Week:
                    return DsResources.ChartIntervalType_One_Week;
                case ChartIntervalType.One_Month:
                    return DsResources.ChartIntervalType_One_Month;
                case ChartIntervalType.Three_Months:
                    return DsResources.ChartIntervalType_Three_Months;
                case ChartIntervalType.Six_Months:
                    return DsResources.ChartIntervalType_Six_Months;
                case ChartIntervalType.One_Year:
                    return DsResources.ChartIntervalType_One_Year;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// BestFit, Portrait and Landscape each read a PrintOrientation_ key. Any other value
        /// throws.
        /// </summary>
        public static string GetName(this PrintOrientation value)
        {
            switch(value)
            {
                case PrintOrientation.BestFit:
                    return DsResources.PrintOrientation_BestFit;
                case PrintOrientation.Portrait:
                    return DsResources.PrintOrientation_Portrait;
                case PrintOrientation.Landscape:
                    return DsResources.PrintOrientation_Landscape;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Maps CheckPointError members to CheckPointResources texts whose keys begin with Error
        /// and a number, for example TocCalibrationWrite to Error006_TocCalWrite. GetName(Enum) has
        /// no CheckPointError branch, so this overload is reached only with a typed value. Unlisted
        /// values throw.
        /// </summary>
        public static string GetName(this CheckPointError value)
        {
            switch(value)
            {
                case CheckPointError.ServiceDataWrite:
                    return CheckPointResources.Error001_ServiceDataWrite;
                case CheckPointError.DataHistoryWrite:
                    return CheckPointResources.Error002_DataHistoryWrite;
                case CheckPointError.ConductivityCalWrite:
                    return CheckPointResources.Error003_CondCalWrite;
                case CheckPointError.ConductivityMatchWrite:
                    return CheckPointResources.Error004_CondMatchWrite;
                case CheckPointError.ResitivityMatchWrite:
                    return CheckPointResources.Error005_ResistMatchWrite;
                case CheckPointError.TocCalibrationWrite:
                    return CheckPointResources.Error006_TocCalWrite;
                case CheckPointError.TocMatchWrite:
                    return CheckPointResources.Error007_TocMatch;
                case CheckPointError.TocAutozeroWrite:
                    return CheckPointResources.Error008_AutozeroWrite;
                case CheckPointError.TocAutoOffetWrite:
                    return CheckPointResources.Error009_AutoOffsetWrite;
                case CheckPointError.FlowRateCalWrite:
                    return CheckPointResources.Error010_FlowRateCalWrite;
                case CheckPointError.DataHistoryQueueOverflow:
                    return CheckPointResources.Error011_DataHistoryQueue;
                case CheckPointError.ServiceDataQueueOverflow:
                    return CheckPointResources.Error011_DataHistoryQueue;
                case CheckPointError.UvLampExpiresSoon:
                    return CheckPointResources.Error013_UVLamp;
                case CheckPointError.PumpTubingExpiresSoon:
                    return CheckPointResources.Error014_PumpTube;
                case CheckPointError.BatteryCalibration:
                    return CheckPointResources.Error015_BatteryCal;
                case CheckPointError.InvalidLampDate:
                    return CheckPointResources.Error016_InvalidLampDate;
                case CheckPointError.InvalidPumpDate:
                    return CheckPointResources.Error017_InvalidPumpDate;
                case CheckPointError.AutozeroFailed:
                    return CheckPointResources.Error018_AutozeroFailed;
                case CheckPointError.TocTooHigh:
                    return CheckPointResources.Error019_TocTooHigh;
                // NoError is a member with a label of its own, so a value meaning no error still
                // displays text rather than throwing.
                case CheckPointError.NoError:
                    return CheckPointResources.Error100_NoError;
                case CheckPointError.BoardCommsError:
                    return CheckPointResources.Error101_BoardComms;
                case CheckPointError.TocNegative:
                    return CheckPointResources.Error102_TocNegative;
                case CheckPointError.SysConstantsWrite:
                    return CheckPointResources.Error103_SysConstantsWrite;
                case CheckPointError.SysConstantsQueueOverflow:
                    return CheckPointResources.Error103_SysConstantsWrite;
                case CheckPointError.BatteryOnAc:
                    return CheckPointResources.Error105_BatteryPowerOnAc;
                case CheckPointError.NoiseOnCell1:
                    return CheckPointResources.Error106_ExcessiveNoiseCell1;
                case CheckPointError.NoiseOnCell2:
                    return CheckPointResources.Error107_ExcessiveNoiseCell2;
                case CheckPointError.BoardCommsError2:
                    return CheckPointResources.Error108_BoardComms;
                case CheckPointError.SysConstantsCorrupt:
                    return CheckPointResources.Error109_SystemConstantsRead;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Reads M500Resources rather than DsResources. It has four completion states, and any
        /// other value throws.
        /// </summary>
        public static string GetName(this M500CompletionStatus value)
        {
            switch (value)
            {
                case M500CompletionStatus.Completed:
                    return M500Resources.Completion_Completed;
                case M500CompletionStatus.Applied:
                    return M500Resources.Completion_Applied;
                case M500CompletionStatus.Rejected:
                    return M500Resources.Completion_Rejected;
                case M500CompletionStatus.Canceled:
                    return M500Resources.Completion_Canceled;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// Never throws: the Unknown case is stacked on the default, so Unknown and any unlisted
        /// value both show the localized Unknown text.
        /// </summary>
        public static string GetName(this VialModeType value)
        {
            switch (value)
            {
                case VialModeType.Online:
                    return DsResources.VialMode_Online;
                case VialModeType.Grab:
                    return DsResources.VialMode_Grab;
                case VialModeType.MultiGrab:
                    return DsResources.VialMode_MultiGrab;
                case VialModeType.Autosampler:
                    return DsResources.VialMode_Autosampler;
                case VialModeType.Timed:
                    return DsResources.VialMode_Timed;
                case VialModeType.Averaged:
                    return DsResources.VialMode_Averaged;
                case VialModeType.Unknown:
                default:
                    return DsResources.Unknown;
            }
        }

        /// <summary>
        /// Each of the three audit report kinds reads an AuditReport_ key. These are resource
        /// labels, unlike the literal product names in AppType, so their text may differ from those
        /// names in translation.
        /// </summary>
        public static string GetName(this AuditReportType value)
        {
            switch (value)
            {
                case AuditReportType.Device:
                    return DsResources.AuditReport_Device;
                case AuditReportType.DataPro2:
                    return DsResources.AuditReport_DataPro2;
                case AuditReportType.SelvaRa:
                    return DsResources.AuditReport_SelvaRa;
                default:
                    return ThrowArgumentException(value);
            }
        }
        
        /// <summary>
        /// Only Standalone and ClientServer have labels; any other value throws ArgumentException.
        /// </summary>
        public static string GetName(this ServerInstallType value)
        {
            switch (value)
            {
                case ServerInstallType.Standalone:
                    return DsResources.ServerInstallType_Standalone;
                case ServerInstallType.ClientServer:
                    return DsResources.ServerInstallType_ClientServer;
                default:
                    return ThrowArgumentException(value);
            }
        }

        /// <summary>
        /// DataGuard is the only feature with a case, so every other SoftwareFeature value, defined
        /// or not, throws ArgumentException. GetName(Enum) already tests SoftwareFeature, so a new
        /// feature needs only a case here to be labelled on both the typed and the boxed paths.
        /// </summary>
        public static string GetName(this SoftwareFeature value)
        {
            switch(value)
            {
                case SoftwareFeature.DataGuard:
                    return DsResources.DataGuard;
                default:
                    return ThrowArgumentException(value);
            }
        }
    }
}
