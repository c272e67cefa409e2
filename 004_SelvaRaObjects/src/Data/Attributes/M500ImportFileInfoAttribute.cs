/*
 * Tags an enum field with metadata about an M500 import file: its data group, an encrypted size, a
 * file-name prefix, and an optional protocol name and version. All values are fixed at
 * construction and exposed as read-only properties.
 */
using System;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Used to decorate enums
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class M500ImportFileInfoAttribute : Attribute
    {
        /// <summary>
        /// ProtocolName defaults to an empty string and Version to 0 when a field's attribute
        /// leaves them out.
        /// </summary>
        public M500ImportFileInfoAttribute(ImportDataType dataGroupType, int encryptedSize, string prefixFileName, string protocolName = "", int version = 0)
        {
            DataGroupType = dataGroupType;
            EncryptedSize = encryptedSize;
            PrefixFileName = prefixFileName;
            ProtocolName = protocolName;
            Version = version;
        }

        public int EncryptedSize { get; }

        /// <summary>
        /// Gets the prefix for the file name
        /// </summary>
        public string PrefixFileName { get; }

        public ImportDataType DataGroupType { get; }
        public string ProtocolName { get; }

        public int Version { get; }
    }
}
