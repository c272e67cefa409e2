/*
 * Turns decrypted grab-history CSV rows into protocol records, one per row, each holding that
 * row's single vial. The inherited FillContainer decrypts the bytes, drops rows whose trailing
 * checksum is missing or does not match, then calls FillData. FillData parses the rows with the
 * grab map and looks up each method name in container.MethodRecords, so those records must already
 * be in the container for the names to resolve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;
using SelvaRa.Localization;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Import.Factory.M500
{
    internal class M500GrabHistoryBuilder : M500RecordBuilder
    {
        private int _version;
        private ClassMap<M500DataHistoryRecord> _map;

        /// <summary>
        /// The base gets an encrypted size of 0, which is replaced at once by the size the file
        /// type reports; the grab map is built once and reused on every call.
        /// </summary>
        public M500GrabHistoryBuilder(M500ImportFileType fileType, int fileVersion) : base(fileType, 0)
        {
            _version = fileVersion;
            EncryptedSize = fileType.EncryptedSize();
            _map = new M500GrabMap();
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            var protocolRecordList = new List<M500ProtocolRecord>();
            GetDataHistoryRecords(rows, _map).ForEach(r =>
            {
                // The first method record with the same key supplies the name; with no match, or
                // an empty MethodRecords, the localized user-protocol name is used instead.
                var methodRecord = container.MethodRecords.FirstOrDefault(p => p.MethodKey == r.MethodKey);

                var pr = new M500ProtocolRecord
                {
                    FileType = M500ImportFileType.METHOD_LIST,
                    Guid = r.ResultKey,
                    Name = methodRecord?.MethodName ?? DsResources.User_Protocol,
                    ProtocolTypeId = ProtocolType.User,
                    TimeStamp = r.Vial.StartedDate,
                    Vials = new List<M500VialRecord>(),
                    ProtocolModeId = 3
                };
                pr.Vials.Add(r.Vial);
                protocolRecordList.Add(pr);
            });
            container.ProtocolRecords.AddRange(protocolRecordList);
        }
            
        private  List<M500DataHistoryRecord> GetDataHistoryRecords(IEnumerable<string> rows, ClassMap<M500DataHistoryRecord> map)
        {
            using (var data = new StringReader(StringFormat.ConvertToString(rows)))
            using (var csv = new CsvReader(data, ImportUtilities.CreateCsvConfig(Delimiter)))
            {
                csv.Context.RegisterClassMap(map);
                // ToList reads every record before the readers are disposed, since CsvHelper
                // yields records lazily and a bare enumerable would read from a closed reader.
                return csv.GetRecords<M500DataHistoryRecord>().ToList();
            }
        }
    }
}
