/*
 * Describes an import file kind on a field: its data group, encrypted size and file name prefix,
 * plus an optional protocol name and version.
 */
using SelvaRa.Objects.Data.Constants;
using System;

namespace SelvaRa.Objects.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class M500ImportFileInfoAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// When omitted, protocolName defaults to an empty string and version defaults to 0.
        /// </summary>
        public M500ImportFileInfoAttribute(ImportDataType dataGroupType, int encryptedSize, string prefixFileName, string protocolName = "", int version = 0)
        {
            DataGroupType = dataGroupType;
            EncryptedSize = encryptedSize;
            PrefixFileName = prefixFileName;
            ProtocolName = protocolName;
            Version = version;
        }

        #endregion Constructor

        #region Properties

        public int EncryptedSize { get; }
        public string PrefixFileName { get; }
        public ImportDataType DataGroupType { get; }
        public string ProtocolName { get; }
        public int Version { get; }
        #endregion Properties
    }
}
