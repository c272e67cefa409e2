/*
 * Chooses the M500RecordBuilder for an import file type and version. It first rejects any version
 * above the highest one the type supports. It then dispatches on the type's data group and, for
 * data history, on the type itself. Simple list files get a generic M500DefaultRecordBuilder,
 * whose fill action parses rows into typed records using the time zone and appends them to a list
 * on the container. Other files get dedicated builders. A None-group type other than system
 * constants or settings, or a data group with no case, yields null, so callers must handle a null
 * result.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.Import.Utilities;
using System;

namespace SelvaRa.Services.Import.Factory.M500
{
    public static class M500RecordBuilderFactory
    {
        public static M500RecordBuilder Create(M500ImportFileType fileType, int fileVersion, TimeZoneInfo timeZone = null)
        {
            M500RecordBuilder builder = null;

            // Only newer versions are refused; equal or older ones pass. For example, if
            // VersionNumber returns 3, version 4 is logged and thrown, while versions 3 and 2
            // continue.
            if (fileVersion > fileType.VersionNumber())
            {
                var message = $"The file version {fileVersion} is newer than the highest supported file version {fileType.VersionNumber()} for {fileType}.";
                Log.Error(message);

                throw new NotSupportedException(message);
            }

            // The data group, not the individual type, decides most branches. Only data history
            // and the None group look at the exact type.
            switch (fileType.DataGroupType())
            {
                case ImportDataType.Data_History:
                {
                    switch (fileType)
                    {
                        case M500ImportFileType.METHOD_LIST:
                        {
                            // The lambda captures timeZone, so records are parsed with the zone
                            // given to Create when the builder later fills a container.
                            builder = BuildDefaultBuilder(
                                (container, rows) => container.MethodRecords.AddRange(ImportUtilities.GetRecords<M500MethodRecord>(rows, timeZone)));

                            break;
                        }

                        case M500ImportFileType.GRAB_DATA_HISTORY:
                        {
                            builder = new M500GrabHistoryBuilder(fileType, fileVersion);

                            break;
                        }

                        default:
                        {
                            // Every data-history type other than the method list and grab data
                            // history goes to this builder, with its type and version.
                            builder = new M500DataHistoryBuilder(fileType, fileVersion);

                            break;
                        }
                    }

                    break;
                }

                case ImportDataType.Audit_Trail:
                {
                    // This builder is given the version and time zone but not the file type.
                    builder = new M500AuditTrailBuilder(fileVersion, timeZone);

                    break;
                }

                case ImportDataType.Signatures:
                {
                    builder = BuildDefaultBuilder(
                        (container, rows) => container.Signatures.AddRange(ImportUtilities.GetRecords<M500SignatureRecord>(rows, timeZone)));

                    break;
                }

                case ImportDataType.Error_History:
                {
                    builder = new M500ErrorHistoryBuilder(fileVersion, timeZone);

                    break;
                }

                case ImportDataType.IButton_History:
                {
                    builder = BuildDefaultBuilder(
                        (container, rows) => container.ButtonRecords.AddRange(ImportUtilities.GetRecords<M500ButtonRecord>(rows, timeZone)));

                    break;
                }

                // The three protocol histories share one builder class, which receives fileType to
                // tell them apart.
                case ImportDataType.Calibration_History:
                case ImportDataType.Verification_History:
                case ImportDataType.Validation_History:
                {
                    builder = new M500ProtocolHistoryBuilder(fileType, fileVersion);

                    break;
                }

                case ImportDataType.None:
                {
                    // The None group holds no history data, so only these two exact types map to a
                    // builder. The rest leave builder null.
                    if (fileType == M500ImportFileType.SYSTEM_CONSTANTS)
                    {
                        builder = new M500SystemConstantsBuilder(fileVersion);
                    }
                    else if (fileType == M500ImportFileType.SYSTEM_SETTINGS)
                    {
                        builder = new M500SystemSettingsBuilder(fileVersion);
                    }

                    break;
                }
            }

            return builder;

            // The local function captures fileType. Without an encryptedSize argument it uses the
            // type's own EncryptedSize, and every call shown here omits the argument.
            M500DefaultRecordBuilder BuildDefaultBuilder(
                Action<M500ImportContainer, System.Collections.Generic.IEnumerable<string>> fillData,
                int? encryptedSize = null)
            {
                return new M500DefaultRecordBuilder(fileType, encryptedSize ?? fileType.EncryptedSize(), fillData);
            }
        }
    }
}
