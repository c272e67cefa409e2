/*
 * Reads metadata that is attached as attributes to import-related enum values. It covers file-type
 * details such as encrypted size, file prefix, version, data group and protocol name, parse-field
 * flags, and the valid analyzers and service type for each import source. It also looks up
 * localized audit-action text. Some accessors fall back to a default when the attribute is
 * missing, while the others read the attribute directly.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Attributes;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M9;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SelvaRa.Objects.Import.Extensions
{
    public static class ImportAttributeExtensions
    {
        /// <summary>
        /// Returns 0 when the file type has no file-info attribute.
        /// </summary>
        public static int EncryptedSize(this M500ImportFileType enumValue)
        {
            var fileInfo = enumValue.GetAttributeOfType<M500ImportFileInfoAttribute>();
            if (fileInfo == null)
                return 0;

            return fileInfo.EncryptedSize;
        }

        /// <summary>
        /// Unlike EncryptedSize, this and the next three accessors have no absence check, so the
        /// enum value must carry the file-info attribute.
        /// </summary>
        public static string PrefixFileName(this M500ImportFileType enumValue)
        {
            return enumValue.GetAttributeOfType<M500ImportFileInfoAttribute>().PrefixFileName;
        }

        public static int VersionNumber(this M500ImportFileType enumValue)
        {
            return enumValue.GetAttributeOfType<M500ImportFileInfoAttribute>().Version;
        }

        public static ImportDataType DataGroupType(this M500ImportFileType enumValue)
        {
            return enumValue.GetAttributeOfType<M500ImportFileInfoAttribute>().DataGroupType;
        }

        public static string ProtocolName(this M500ImportFileType enumValue)
        {
            return enumValue.GetAttributeOfType<M500ImportFileInfoAttribute>().ProtocolName;
        }

        /// <summary>
        /// A field type without parse-field metadata counts as single-field.
        /// </summary>
        public static bool IsMultiField(this M500FieldType enumValue)
        {
            var fileInfo = enumValue.GetAttributeOfType<M500ParseFieldInfoAttribute>();

            if (fileInfo == null)
                return false;

            return fileInfo.IsMultiField;
        }

        /// <summary>
        /// Treated as false when the field type has no parse-field attribute.
        /// </summary>
        public static bool HasAuxData(this M500FieldType enumValue)
        {
            var fileInfo = enumValue.GetAttributeOfType<M500ParseFieldInfoAttribute>();

            if (fileInfo == null)
                return false;

            return fileInfo.HasAuxData;
        }

        /// <summary>
        /// Returns a new empty list when the attribute is missing. Otherwise it returns the
        /// attribute's own list, so changes made by the caller affect that list.
        /// </summary>
        public static List<AnalyzerType> AnalyzerTypes(this ImportSourceType enumValue)
        {
            var sourceInfo = enumValue.GetAttributeOfType<ImportSourceInfoAttribute>();
            if (sourceInfo == null)
                return new List<AnalyzerType>();

            return sourceInfo.ValidAnalyzers;
        }

        /// <summary>
        /// Missing source metadata maps to ImportServiceType.None.
        /// </summary>
        public static ImportServiceType ImportServiceType(this ImportSourceType enumValue)
        {
            var sourceInfo = enumValue.GetAttributeOfType<ImportSourceInfoAttribute>();
            if (sourceInfo == null)
                return SelvaRa.Objects.Data.Constants.ImportServiceType.None;

            return sourceInfo.ImportServiceType;
        }

        /// <summary>
        /// The enum member's name is the resource key, looked up in the given culture through the
        /// resource manager's usual fallback.
        /// </summary>
        public static string Description(this M9AuditAction enumValue, CultureInfo cultureInfo)
        {
            return M9ImportResource.ResourceManager.GetString(enumValue.ToString(), cultureInfo);
        }
    }
}
