using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Data.Constants.M9;
using SelvaRa.Objects.Import.Extensions;
using Resources = SelvaRa.Localization.DsResources;
using SelvaRa.Library.Localization;

namespace SelvaRa.Objects.Formatting
{
    public static class StringFormat
    {
        public const string UndefinedValue = "---";

        /// <summary>
        /// Employ the fallback string if the value argument is null.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string FallbackIfNull(this object value, string fallback = UndefinedValue)
        {
            if (value == null)
            {
                return fallback;
            }

            if (value is string strobj)
            {
                return FallbackIfNull(strobj, fallback);
            }

            return value.ToString();
        }

        /// <summary>
        /// Employ the fallback string if the value argument is null.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string FallbackIfNull(this string value, string fallback = UndefinedValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return fallback;
            }

            return value;
        }

        /// <summary>
        /// Format the label with the proper punctuation and spacing.
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public static string FormatLabel(this string label)
        {
            return string.Format(Resources.LabelFormat, label);
        }

        /// <summary>
        /// Format the analyzer type and serial number as [type] [serialNumber]
        /// </summary>
        /// <param name="analyzer"></param>
        /// <returns></returns>
        public static string Analyzer(Analyzer analyzer)
        {
            return $"{Analyzer(analyzer.AnalyzerTypeEnum, analyzer.SerialNumber)}";
        }

        /// <summary>
        /// Format the analyzer type and serial number as [type] [serialNumber]
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public static string Analyzer(AnalyzerType type, string serialNumber)
        {
            return $"{type.GetName()} [{serialNumber}]";
        }

        /// <summary>
        /// Format the analyzer type and serial number as [type] [serialNumber]
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serialNumber"></param>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public static string Analyzer(AnalyzerType type, string serialNumber, string ipAddress)
        {
            return $"{Analyzer(type, serialNumber)} IP:{ipAddress}";
        }

        /// <summary>
        /// Returns value converted to a localized yes or no.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string YesNo(bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return fallback;
            }

            return input.HasValue && input.Value ? DpResources.ResultExport_yes : DpResources.ResultExport_no;
        }

        /// <summary>
        /// Returns value converted to a localized on or off.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string OnOff(this bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return fallback;
            }

            return input.HasValue && input.Value ? DpResources.ResultExport_on : DpResources.ResultExport_off;
        }

        /// <summary>
        /// Returns value converted to a localized passed or failed.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string PassFail(this bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return UndefinedValue;
            }

            return input.HasValue && input.Value ? DpResources.General_Passed : DpResources.General_Failed;
        }

        /// <summary>
        /// Returns value converted to a localized applied or rejected.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string AppliedRejected(this bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return UndefinedValue;
            }

            return input.HasValue && input.Value ? DpResources.General_Applied : DpResources.General_Rejected;
        }

        /// <summary>
        /// Returns value converted to a localized pass or fail for the completed calibration.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string CalibrationPassFail(this bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return fallback;
            }

            return input.HasValue && input.Value ? DpResources.RunProtocolInfo_lblCalPassed : DpResources.RunProtocolInfo_lblCalFailed;
        }

        /// <summary>
        /// Returns value converted to a localized applied or rejected for the completed calibration.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string CalibrationAppliedRejected(this bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return fallback;
            }

            return input.HasValue && input.Value ? DpResources.General_calibrationApplied : DpResources.General_calibrationRejected;
        }

        /// <summary>
        /// Returns value converted to a localized accepted or rejected.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string AcceptedRejected(bool? input, string fallback = UndefinedValue)
        {
            if (!input.HasValue)
            {
                return fallback;
            }

            return input.HasValue && input.Value ? DpResources.General_Accepted : DpResources.General_Rejected;
        }

        /// <summary>
        /// Returns value converted to a appropriate message for an app error.
        /// </summary>
        /// <param name="error"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string AppErrorMessage(AppError error, string fallback = UndefinedValue)
        {
            if (!string.IsNullOrWhiteSpace(error.ErrorMessageKey))
            {
                var format = ToLocalized(error.ErrorMessageKey, ResourceKeySource.DSE);
                var args = error.ErrorMessageArgs?.Split(',')?.Select(p => ToLocalized(p, ResourceKeySource.DSE));
                try
                {
                    return args != null && args.Any() ? string.Format(format, args.Cast<object>().ToArray()) : format;
                }
                catch (Exception e)
                {
                    Log.Error($"Error creating format message: {format} [{error.ErrorMessageArgs}]", e);
                }
            }

            return fallback;
        }

        /// <summary>
        /// Returns * if the analyzer is marked as favorite to be included in bulk uploads.
        /// </summary>
        /// <param name="favoritesRank"></param>
        /// <returns></returns>
        public static string FavoritesMarker(int? favoritesRank)
        {
            return (favoritesRank ?? int.MaxValue) >= int.MaxValue ? "-" : "*";
        }

        /// <summary>
        /// Format version numbers as 00.00.000.
        /// </summary>
        /// <param name="version">Version of form major.minor.build.revision.</param>
        /// <returns></returns>
        public static string Version(this Version version)
        {
            return $"{version.Major:00}.{version.Minor:00}.{version.Build:000}";
        }

        /// <summary>
        /// Gets a substring checked for existence and length.  Value will default to empty if exceptions are encountered
        /// </summary>
        /// <param name="source"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string CheckedSubstring(string source, int startIndex, int length)
        {
            if (source != null)
            {
                if (startIndex == 0)
                {
                    if (source.Length <= length)
                    {
                        return source;
                    }
                    else
                    {
                        return source.Substring(startIndex, length);
                    }
                }

                length = Math.Min(length, source.Length - startIndex);
                if (length > 0)
                {
                    return source.Substring(startIndex, length);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a string length from the end of a string
        /// </summary>
        /// <param name="source"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string SubstringFromEnd(string source, int length)
        {
            return source.Length > length ? source.Remove(0, source.Length - length) : source;
        }

        /// <summary>
        /// Gets the appropriate ResourceManager for looking up the resources with a specified key.
        /// </summary>
        /// <param name="keySource">Resource set to look up.</param>
        /// <param name="ext">Use the extension resources where available.</param>
        /// <returns></returns>
        public static System.Resources.ResourceManager GetKeySource(ResourceKeySource keySource, bool ext = false)
        {
            switch (keySource)
            {
                case ResourceKeySource.DP2:
                    return ext? DpResourcesExt.ResourceManager : DpResources.ResourceManager;
                case ResourceKeySource.M9:
                    return M9ImportResource.ResourceManager;
                case ResourceKeySource.Lib:
                    return LibraryResources.ResourceManager;
                case ResourceKeySource.M500:
                    return M500Resources.ResourceManager;
                case ResourceKeySource.DP900:
                    return DP900Resources.ResourceManager;
                case ResourceKeySource.DSE:
                default:
                    return Resources.ResourceManager;
            }
        }

        /// <summary>
        /// Converts a resource key to a localized value ready for UI consumption.
        /// </summary>
        public static string ToLocalized(this string resourceKey, ResourceKeySource keySource = ResourceKeySource.DSE)
        {
            return GetStringWithExtFallback(keySource, resourceKey ?? string.Empty);
        }

        /// <summary>
        /// Determines the appropriate resource string source for a given analyzer type
        /// </summary>
        /// <param name="analyzerType"></param>
        /// <returns></returns>
        private static ResourceKeySource GetResultSummarySource(AnalyzerType analyzerType)
        {
            switch (analyzerType)
            {
                case AnalyzerType._900:
                case AnalyzerType._5310C:
                    return ResourceKeySource.DP900;
                case AnalyzerType.M500:
                case AnalyzerType.M500e:
                    return ResourceKeySource.M500;
                case AnalyzerType.M9:
                case AnalyzerType.M5310C:
                case AnalyzerType.M9e:
                    return ResourceKeySource.DP2;
                default:
                    return ResourceKeySource.DSE;
            }
        }

        /// <summary>
        /// Converts a resource key to a localized protocol description.
        /// Example: All usages of [resourcekey], [arg1], [arg2],... will be replaced with their localized values.
        /// Note: All args must be localized descriptions before passing to this method.
        /// </summary>
        public static string ResultSummaryDescription(AnalyzerType analyzerType, string resourceKey)
        {
            if (string.IsNullOrWhiteSpace(resourceKey))
            {
                return null;
            }
            ResourceKeySource keySource = GetResultSummarySource(analyzerType);
            // A key with commas carries its format arguments after the first comma, as in
            // "key,arg1,arg2". A key without a comma is looked up whole.
            string[] commaSeparatedResource = resourceKey.Split(',');
            if (commaSeparatedResource.Length > 1)
            {
                string localizedKey = commaSeparatedResource[0];
                string lookupKey = GetStringWithExtFallback(keySource, localizedKey);
                var args = commaSeparatedResource.Skip(1).Select(p => p.Trim()).ToList();
                if (keySource == ResourceKeySource.DP2)
                {
                    if (resourceKey.StartsWith("SystemResult_calcCustom"))
                    {
                        // The calcCustom formats are padded to at least two arguments with the
                        // undefined marker, so a short list shows "---" instead of making
                        // string.Format throw.
                        while (args.Count < 2)
                        {
                            args.Add(UndefinedValue);
                        }
                        string tmp = string.Format(lookupKey, args.ToArray());
                        // The TOC-level-within-limits line is indented with a tab so it sits under
                        // the line above it in the summary.
                        if (resourceKey.StartsWith("SystemResult_calcCustomTOCLevelWithinLimits"))
                        {
                            tmp = "\t" + tmp;
                        }
                        return tmp;
                    }
                    else if (resourceKey.Contains("PDiffWithinXand3"))
                    {
                        // When the first argument does not parse, 2.0 is used. For example "x,abc"
                        // formats as if "x,2" had been given.
                        if (!double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double arg0))
                        {
                            arg0 = 2.0;
                        }

                        return string.Format(lookupKey, arg0);
                    }
                    else if (resourceKey.Contains("XPercentDifferenceWithinYAndRSDLeqZ"))
                    {
                        var result = GetStringWithExtFallback(keySource, args[0]);
                        var pDiff = args.Count > 1 ? args[1] : UndefinedValue;
                        var rsd = args.Count > 2 ? args[2] : UndefinedValue;
                        return string.Format(lookupKey, result, pDiff, rsd);
                    }
                    else if (resourceKey.Contains("XPercentDifferenceWithinYPercent"))
                    {
                        var result = GetStringWithExtFallback(keySource, args[0]);
                        var pDiff = args.Count > 1 ? args[1] : UndefinedValue;
                        var rsd = args.Count > 2 ? args[2] : UndefinedValue;
                        return string.Format(lookupKey, result, pDiff, rsd);
                    }
                }

            }
            // The whole key, commas included, is looked up here. A lookup miss therefore returns
            // the raw key text unchanged.
            return GetStringWithExtFallback(keySource, resourceKey);
        }

        /// <summary>
        /// Gets a resource lookup string with fallback to _EXT resources.
        /// </summary>
        /// <param name="keySource"></param>
        /// <param name="resourceKey"></param>
        /// <returns></returns>
        private static string GetStringWithExtFallback(ResourceKeySource keySource, string resourceKey)
        {
            // A ResourceManager returns null for a missing key, and some entries equal their key.
            // In both cases the extension resources are tried next, and the key itself is the
            // final fallback.
            string localized = GetKeySource(keySource).GetString(resourceKey);
            if (localized == resourceKey || localized == null)
            {
                localized = GetKeySource(keySource, true).GetString(resourceKey) ?? resourceKey;
            }
            return localized;
        }

        /// <summary>
        /// Formats a result summary value for display.
        /// Values with known units, pass/fail values and known numeric results are formatted;
        /// all other values are looked up as resource keys.
        /// </summary>
        public static string ResultSummaryValue(AnalyzerType analyzerType, string testName, string description, string value, string fallback = UndefinedValue)
        {
            string GetPercentValue(string result)
            {
                var val = NumberFormat.GetDecimal(result);
                if(val != null)
                {
                    return NumberFormat.Percent(val.Value);
                }
                return DpResources.SystemResult_UnknownError;
            }

            // A value with "<" maps to a below-detection text: one containing "03" gets the
            // hundredths message, otherwise one containing "4" gets the other message. Anything
            // else becomes the unknown-error text.
            string GetTocValue(string result)
            {
                const int conversionfactor = 1000;
                if (result.Contains("<"))
                {
                    if (result.Contains("03"))
                    {
                        return DsResources.Lod_TocBelow3Hundredths;
                    }
                    else if (result.Contains("4"))
                    {
                        return DsResources.Lod_TocBelow4;
                    }
                }
                else
                {
                    var val = NumberFormat.GetDecimal(result);
                    // A ppm reading is scaled by 1000 before TocLod is called. For example "0.5
                    // ppm" becomes 500, the same magnitude as a ppb reading.
                    if (val != null && result.TrimEnd().EndsWith("ppm"))
                    {
                        val = val * conversionfactor;
                    }
                    if (val != null)
                    {
                        return NumberFormat.TocLod(val.Value, analyzerType);
                    }
                }
                return DpResources.SystemResult_UnknownError;
            }

            string GetCondValue(string result)
            {
                var val = NumberFormat.GetDecimal(result);
                if (val != null)
                {
                    return NumberFormat.Conductivity(val.Value, true, 4);
                }
                return DpResources.SystemResult_UnknownError;
            }

            string GetFlowValue(string result)
            {
                var val = NumberFormat.GetDecimal(result);
                if (val != null)
                {
                    return NumberFormat.FlowRate(val.Value);
                }
                return DpResources.SystemResult_UnknownError;
            }

            string GetDouble(string result, int decimals)
            {
                var val = NumberFormat.GetDecimal(result);
                if (val != null)
                {
                    return NumberFormat.GetDecimalString(val.Value, decimals);
                }
                return DpResources.SystemResult_UnknownError;
            }

            // "N/A" is treated like an empty value and gets the fallback.
            if (string.IsNullOrWhiteSpace(value) || value == "N/A")
            {
                return fallback;
            }
            //Percent
            else if (RegexFormat.MatchResultWithUnits(value, "%").Success)
            {
                return GetPercentValue(value);
            }
            //Flow
            else if (RegexFormat.MatchResultWithUnits(value, "[μu]L").Success)
            {
                return GetFlowValue(value);
            }
            //Conductivity
            else if (RegexFormat.MatchResultWithUnits(value, @"[μu]S\/cm").Success)
            {
                return GetCondValue(value);
            }
            //TOC
            else if (RegexFormat.MatchResultWithUnits(value, "pp[bm]C?").Success)
            {
                return GetTocValue(value);
            }
            //Pass/fail
            else if (Regex.IsMatch(value.Trim(), "^(?:pass|fail|passed|failed)", RegexOptions.IgnoreCase))
            {
                // Whatever ToBoolOrNull makes of the word decides the text; a null from it shows
                // "---" regardless of the fallback argument.
                return PassFail(value.ToBoolOrNull(null), UndefinedValue);
            }
            //Numerics
            ResourceKeySource keySource = GetResultSummarySource(analyzerType);
            // Fixed-decimal formatting is applied only to DP2 results whose test and description
            // match one of the cases below. Every other value falls through to the resource
            // lookup.
            if (!string.IsNullOrWhiteSpace(testName) && keySource == ResourceKeySource.DP2)
            {
                switch (testName)
                {
                    case "SystemResult_MultipointCalibration":
                    case "SystemResult_TurboMultipointCalibration":
                    case "SystemResult_CustomMultipointCalibration":
                        if (description == "SystemResult_calcRsquared")
                        {
                            return GetDouble(value, 3);
                        }
                        break;
                    case "SystemResult_SampleConductivityCalibration":
                        if (description == "SystemResult_calcOldSampleCellConstant")
                        {
                            return GetDouble(value, 5);
                        }
                        else if (description == "SystemResult_calcNewSampleCellConstant")
                        {
                            return GetDouble(value, 5);
                        }
                        break;
                    //Cell Slope uses 4.
                    case "SystemResult_ConductivityMeter":
                        if (description == "SystemResult_calcCellSlope")
                        {
                            return GetDouble(value, 4);
                        }
                        break;
                    case "SystemResult_Linearity":
                        if (description == "SystemResult_calcSquareofCorrelationCoefficient")
                        {
                            return GetDouble(value, 3);
                        }
                        else if (description == "SystemResult_calcYIntercept")
                        {
                            return GetDouble(value, 2);
                        }
                        else if (description == "SystemResult_calcLimitofDetection")
                        {
                            return GetDouble(value, 3);
                        }
                        else if (description == "SystemResult_calcLimitofQuantitation")
                        {
                            return GetDouble(value, 3);
                        }
                        break;
                    default:
                        break;
                }
            }
            //Fall back to the localized value lookup.
            return GetStringWithExtFallback(keySource, value) ?? value;
        }

        /// <summary>
        /// Replace the system protocol name w/ a localized one from the list of known protocols for localization.
        /// If no match is found, the original value is returned.
        /// </summary>
        /// <param name="analyzerType"></param>
        /// <param name="original"></param>
        /// <returns></returns>
        public static string LocalizedProtocolName(AnalyzerType analyzerType, string original)
        {
            if (analyzerType.Family() == AnalyzerFamily.MSeries)
            {
                try
                {
                    // The pattern strips every character except word characters, spaces, dots and
                    // hyphens from the dictionary keys. This lets "TC  IC Cell Conductivity
                    // Autozero" style names match after "/" is removed.
                    string resource = GetResourceNameForSystemProtocol(original, @"[^\w\x20\.-]");
                    if (!string.IsNullOrEmpty(resource))
                    {
                        return DpResources.ResourceManager.GetString(resource);
                    }
                }
                catch (Exception)
                {
                }
            }
            return original;
        }

        /// <summary>
        /// Convert the integer action ID to a localized representation for an audit or event log.<br/>
        /// Integers are an identical mapping to either <see cref="M9AuditAction"/>,
        /// or <see cref="M500AuditActionType"/>.
        /// </summary>
        public static string GetAuditName(AnalyzerType analyzerType, int actionId)
        {
            // The integer is cast straight to the enum. An undefined ID turns into its numeric
            // string, which usually finds no resource and gives Unknown.
            switch (analyzerType)
            {
                case AnalyzerType.M9:
                case AnalyzerType.M5310C:
                case AnalyzerType.M9e:
                    M9AuditAction action = (M9AuditAction)actionId;
                    string orig = action.ToString();
                    string localized = ToLocalized(orig, ResourceKeySource.M9);
                    if (localized != orig)
                    {
                        return localized;
                    }
                    break;
                case AnalyzerType.M500:
                case AnalyzerType.M500e:
                    M500AuditActionType auditAction = (M500AuditActionType)actionId;
                    string key = $"Audit_{auditAction}";
                    string localizedkey = ToLocalized(key, ResourceKeySource.M500);
                    if (localizedkey != key)
                    {
                        return localizedkey;
                    }
                    break;
                default:
                    // Analyzer types without an audit enum get "---"; a known family whose action
                    // has no resource gets the Unknown text.
                    return UndefinedValue;
            }

            return Resources.Unknown;
        }

        /// <summary>
        /// Replace any characters in a string that are not valid for Windows filenames
        /// </summary>
        /// <param name="original">Original string to check for invalid filename characters</param>
        /// <returns>If invalid characters exist, replaces them with _; else, returns the same original string</returns>
        public static string ConvertToValidFileName(string original)
        {
            string returnValue = original;
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                returnValue = returnValue.Replace(invalidChar, '_');
            }
            return returnValue;
        }

        /// <summary>
        /// Convert collection of strings to one string joined by Windows newline character
        /// </summary>
        /// <param name="records">Collection of string lines</param>
        /// <returns>Non-null joined string</returns>
        public static string ConvertToString(IEnumerable<string> records)
        {
            return string.Join(Environment.NewLine, records);
        }

        /// <summary>
        /// Expand a pathway to resolve any environment variables.
        /// </summary>
        /// <param name="path">Path containing variables. Does not need to exist.</param>
        /// <returns>Extracted values with variables replaced.</returns>
        public static string ExpandPath(this string path)
        {
            return Environment.ExpandEnvironmentVariables(path ?? string.Empty);
        }

        /// <summary>
        /// Compress a pathway to replace any environment variables.
        /// </summary>
        /// <param name="path">Path containing variables. Does not need to exist.</param>
        /// <returns>Extracted values with variables replaced.</returns>
        public static string CompressPath(string path)
        {
            // The map is built fresh on every call, so the count check below is always true.
            // Entries are tried in insertion order, so more specific folders such as TEMP must
            // stay ahead of their parents such as USERPROFILE.
            var pathVariables = new Dictionary<string, Uri>();

            void AddPath(string variable)
            {
                string _path = Environment.ExpandEnvironmentVariables(variable);
                // Without a trailing separator, IsBaseOf would treat the last folder as a file
                // name and match its siblings.
                if (!_path.EndsWith("\\") && !_path.EndsWith("/"))
                {
                    _path = _path + "/";
                }
                // Dictionary.Add throws on a duplicate key, so each variable must be listed once.
                pathVariables.Add(variable, new Uri(_path));
            }
            if(pathVariables.Count == 0)
            {
                AddPath("%TEMP%");
                AddPath("%LOCALAPPDATA%");
                AddPath("%APPDATA%");
                AddPath("%USERPROFILE%");
                AddPath("%PUBLIC%");
                AddPath("%COMMONPROGRAMFILES(x86)%");
                AddPath("%PROGRAMFILES(X86)%");
                AddPath("%COMMONPROGRAMFILES%");
                AddPath("%PROGRAMFILES%");
                AddPath("%ALLUSERSPROFILE%");
                AddPath("%PROGRAMDATA%");
                AddPath("%WINDIR%");
                AddPath("%SYSTEMDRIVE%");
            }

            // A bare drive like "C:" gets a slash so that it parses as a rooted URI.
            if(path.EndsWith(":"))
            {
                path += "/";
            }
            var testpath = new Uri(path);

            foreach (var kv in pathVariables)
            {
                var uri = kv.Value;
                if (uri.Segments.Length <= testpath.Segments.Length && uri.IsBaseOf(testpath))
                {
                    return kv.Key + "/" + Uri.UnescapeDataString(string.Join("", testpath.Segments.Skip(uri.Segments.Length)));
                }
            }

            return path;
        }

        /// <summary>
        /// Format text meant for buttons that will navigate to another dialog for additional action.
        /// </summary>
        /// <param name="text">Button text</param>
        /// <returns>Button text with ellipse.</returns>
        public static string ToButtonEllipse(string text)
        {
            return string.Format(Resources.ButtonEllipseFormat, text);
        }

        /// <summary>
        /// Dictionary of CSR system protocol names and their localized version resource names.
        /// </summary>
        private static Dictionary<string, string> SystemProtocolDictionary = new Dictionary<string, string>()
        {
            { "System Suitability"                      , "systemProtocol_SystemSuitability"},
            { "Turbo System Suitability"                , "systemProtocol_TurboSystemSuitability"},
            { "Sterile Water Suitability"               , "systemProtocol_SterileWater"},
            { "500 ppb Single Point Verification"       , "systemProtocol_500ppbSinglePointVerification"},
            { "1 ppm Single Point Verification"         , "systemProtocol_1ppmSinglePointVerification"},
            { "2 ppm Single Point Verification"         , "systemProtocol_2ppmSinglePointVerification"},
            { "5 ppm Single Point Verification"         , "systemProtocol_5ppmSinglePointVerification"},
            { "10 ppm Single Point Verification"        , "systemProtocol_10ppmSinglePointVerification"},
            { "25 ppm Single Point Verification"        , "systemProtocol_25ppmSinglePointVerification"},
            { "50 ppm Single Point Verification"        , "systemProtocol_50ppmSinglePointVerification"},
            { "Turbo Single Point Verification"         , "systemProtocol_TurboSinglePointVerification"},
            { "500 ppb Accuracy / Precision"            , "systemProtocol_500ppbAccuracy_Precision"},
            { "500 ppb Turbo Accuracy / Precision"      , "systemProtocol_500ppbTurboAccuracy_Precision"},
            { "8 ppm Accuracy / Precision"              , "systemProtocol_8ppmAccuracy_Precision"},
            { "Autoreagent Verification"                , "systemProtocol_AutoreagentVerification"},
            { "Sample Conductivity Verification"        , "systemProtocol_SampleConductivityVerification"},
            { "Multipoint Verification"                 , "systemProtocol_MultipointVerification"},
            { "Robustness"                              , "systemProtocol_Robustness"},
            { "Turbo Robustness"                        , "systemProtocol_TurboRobustness"},
            { "Specificity"                             , "systemProtocol_Specificity"},
            { "Turbo Specificity"                       , "systemProtocol_TurboSpecificity"},
            { "Linearity"                               , "systemProtocol_Linearity"},
            { "LinearityRM"                             , "systemProtocol_Linearity"},
            { "Turbo Linearity"                         , "systemProtocol_TurboLinearity"},
            { "Turbo LinearityRM"                       , "systemProtocol_TurboLinearity"},
            { "ICR Validation"                          , "systemProtocol_ICRValidation"},
            { "SDBS Suitability"                        , "systemProtocol_SDBSSuitability"},
            { "Turbo SDBS Suitability"                  , "systemProtocol_TurboSDBSSuitability"},
            { "1 ppm Single Point Calibration"          , "systemProtocol_1ppmSinglePointCalibration"},
            { "5 ppm Single Point Calibration"          , "systemProtocol_5ppmSinglePointCalibration"},
            { "10 ppm Single Point Calibration"         , "systemProtocol_10ppmSinglePointCalibration"},
            { "25 ppm Single Point Calibration"         , "systemProtocol_25ppmSinglePointCalibration"},
            { "50 ppm Single Point Calibration"         , "systemProtocol_50ppmSinglePointCalibration"},
            { "Sample Conductivity Calibration"         , "systemProtocol_SampleConductivityCalibration"},
            { "Multipoint Calibration"                  , "systemProtocol_MultipointCalibration"},
            { "Turbo Multipoint Calibration"            , "systemProtocol_TurboMultipointCalibration"},
            { "TOC Autozero"                            , "systemProtocol_TOCAutozero"},
            { "TC / IC Cell Conductivity Autozero"      , "systemProtocol_TC_ICCellConductivityAutozero"},
            { "Custom Multipoint Calibration"           , "systemProtocol_CustomMultipointCalibration"},
            { "Turbo Sterile Water Suitability"         , "systemProtocol_TurboSterileWaterSuitability"},
            { "8 ppm Turbo Accuracy / Precision"        , "systemProtocol_8ppmTurboAccuracy_Precision"}
        };

        /// <summary>
        /// If present in dictionary, finds a key which matches the system protocol name lead by the regexRemove.<br/>
        /// Example: "OnePpm SinglePoint Verification" with * can match "*OnePpm SinglePoint Verification"
        /// If not present in dictionary, returns empty string.
        /// </summary>
        /// <param name="englishSystemProtocolName"></param>
        /// <param name="regexRemovePattern"></param>
        /// <returns></returns>
        public static string GetResourceNameForSystemProtocol(string englishSystemProtocolName, string regexRemovePattern = null)
        {
            // An exact key match wins. Otherwise each key is cleaned with the pattern and compared
            // with an ordinal, case-sensitive comparison, and the first match in dictionary order
            // is returned.
            if (SystemProtocolDictionary.ContainsKey(englishSystemProtocolName))
            {
                return SystemProtocolDictionary[englishSystemProtocolName];
            }
            else if (!string.IsNullOrEmpty(regexRemovePattern))
            {
                foreach (var kV in SystemProtocolDictionary)
                {
                    var keyFromDictionary = kV.Key;
                    if (!string.IsNullOrEmpty(keyFromDictionary))
                    {
                        var tmp = Regex.Replace(keyFromDictionary, regexRemovePattern, string.Empty).Trim();
                        if(tmp.Equals(englishSystemProtocolName))
                        {
                            return SystemProtocolDictionary[keyFromDictionary];
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// returns a string describing the status of the workflow based on current settings
        /// </summary>
        /// <param name="workflowComplete"></param>
        /// <param name="hasSignatures"></param>
        /// <returns></returns>
        public static string GetReportWorkflowStatus(bool workflowComplete, bool hasSignatures = false)
        {
            // Returns null when no approvals or reviews are required, or when DataGuard is off.
            // Callers must handle a missing status line.
            string sigStatus = null;
            string signatureLabel = FormatLabel(Resources.Signature_WorkflowStatus);
            if (ActiveSettings.Instance.RequiredApprovals != 0 || ActiveSettings.Instance.RequiredReviews != 0)
            {
                if (ActiveSettings.Instance.IsDataGuardEnabled)
                {
                    if (workflowComplete)
                    {
                        sigStatus = $"{signatureLabel} {Resources.Signature_Complete}";
                    }
                    else if (hasSignatures)
                    {
                        sigStatus = $"{signatureLabel} {Resources.Signature_InProgress}";
                    }
                    else
                    {
                        sigStatus = $"{signatureLabel} {Resources.Signature_NotStarted}";
                    }
                }
            }
            return sigStatus;
        }

        /// <summary>
        /// Format license activations useful for UI and logging
        /// </summary>
        /// <param name="activations">Activations</param>
        /// <returns>Multiline string useful for displaying in a UI or logging</returns>
        public static string ToString(Activations activations)
        {
            if (activations == null)
            {
                return UndefinedValue;
            }
            // Lines are separated by "\n" rather than Environment.NewLine. Features are listed by
            // their integer values, not their names.
            return
                $"{Resources.Activations_CustomerID}: {activations.Customer}\n" +
                $"{Resources.Activations_CreateDate}: {activations.CreationDate}\n" +
                $"{Resources.Activations_ServerType}: {activations.ServerType.GetName()}\n" +
                $"{Resources.Activations_Analyzers}: {activations.Analyzers}\n" +
                $"{Resources.Activations_Features}: [{string.Join(",", activations.Features.Select(p => ((int)p).ToString()).ToArray())}]";
        }

        /// <summary>
        /// Localize the <see cref="VialModeType"/> with a fallback in case of null.
        /// </summary>
        /// <param name="vialModeId"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string SampleMode(this int? vialModeId, string fallback = UndefinedValue)
        {
            // The caller's fallback is not passed on, so null always yields "---".
            return SampleMode(vialModeId == null ? null : (VialModeType?)vialModeId, UndefinedValue);
        }

        /// <summary>
        /// Localize the <see cref="VialModeType"/> with a fallback in case of null.
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string SampleMode(this VialModeType? mode, string fallback = UndefinedValue)
        {
            if (mode != null && mode != VialModeType.Unknown)
            {
                return ((Enum)mode).GetName();
            }
            return fallback;
        }

    }
}
