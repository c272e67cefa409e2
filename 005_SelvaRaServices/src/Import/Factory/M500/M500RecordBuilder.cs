/*
 * Shared base for the M500 import builders. FillContainer decrypts a file's bytes into record
 * strings, sets aside each record whose trailing checksum is missing or does not match, and logs
 * how many. It passes the rest to the subclass's FillData, which adds its parsed records to the
 * container. Subclasses set EncryptedSize, which DecryptRecords passes on, and Delimiter is shared
 * by the checksum split and their CSV parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;
using System.Text;
using SelvaRa.Library;
using SelvaRa.Localization;

namespace SelvaRa.Services.Import.Factory.M500
{
    public abstract class M500RecordBuilder
    {
        /// <summary>
        /// A null or empty delimiter falls back to a comma, so the checksum split in GetBadRecords
        /// has a separator to search for.
        /// </summary>
        public M500RecordBuilder(M500ImportFileType fileType, int encryptedSize, string delimiter = ",")
        {
            FileType = fileType;
            EncryptedSize = encryptedSize;
            Delimiter = string.IsNullOrEmpty(delimiter) ? "," : delimiter;
        }

        protected string Delimiter { get; set; }
        protected int EncryptedSize { get; set; }
        protected M500ImportFileType FileType { get; }

        public virtual void FillContainer(byte[] encryptedData, M500ImportContainer container, out int badRecordCount)
        {
            var recordsInFile = DecryptRecords(encryptedData);
            var badRecords = GetBadRecords(recordsInFile);
            badRecordCount = badRecords.Count;
            if (badRecordCount > 0)
                Log.Warn($"Import File: {FileType} has {badRecords.Count} bad records and will be skipped");
            // Except also collapses identical rows, so a record repeated in the file reaches
            // FillData only once.
            FillData(container, recordsInFile.Except(badRecords));
        }

        protected abstract void FillData(M500ImportContainer container, IEnumerable<string> rows);

        protected virtual List<string> DecryptRecords(byte[] encryptedData)
        {
            return new BlowFish2().DecryptToString(encryptedData, EncryptedSize);
        }

        protected virtual List<string> GetBadRecords(IEnumerable<string> rows)
        {
            var bad = new List<string>();
            foreach (var recordString in rows)
            {
                try
                {
                    // Each record ends with a delimiter and a decimal CRC of everything before it;
                    // for example, for "a,b,123" the text "a,b" is hashed and must give 123. With
                    // no delimiter the index is -1 and the record is marked bad below; any
                    // exception, such as from a null or empty string, also marks it bad.
                    var lastDelimiterPos = recordString.LastIndexOf(Delimiter);
                    int? calcCrcVal;

                    if (int.TryParse(recordString.Substring(lastDelimiterPos + Delimiter.Length), out var crcVal))
                    {
                        calcCrcVal = crcVal;
                    }
                    else
                    {
                        calcCrcVal = null;
                    }

                    if (lastDelimiterPos >= 0 && calcCrcVal.HasValue)
                    {
                        var strToCalc = recordString.Substring(0, lastDelimiterPos);
                        var recordBytes = Encoding.UTF8.GetBytes(strToCalc);
                        var crc = Crc16.Calculate(0, recordBytes, (uint) recordBytes.Length);
                        if (crc != calcCrcVal)
                            bad.Add(recordString);
                    }
                    else
                    {
                        bad.Add(recordString);
                    }
                }
                catch (Exception)
                {
                    bad.Add(recordString);
                }
            }
            return bad;
        }
    }
}
