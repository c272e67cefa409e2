/*
 * Models one FHRL protocol run: its identity and time, the raw data rows, the part-number sets
 * with their per-vial part numbers, the vial records and the summary results. FindVialPartNumber
 * links a vial id to its part-number entry by searching the sets. The import key comes from
 * TimeStamp, which must be set before the key is read.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Import.FHRL
{
    public class FHRLProtocolRecord : Data.Interfaces.IImportRecord
    {
        public string ResultHeader { get; set; }
        public ProtocolType ProtocolTypeId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public string UserId { get; set; }
        public string Version { get; set; }
        public List<string> DataRows { get; set; }
        /// <summary>
        /// Each detail is one part-number set, and its VialPartNumbers list says which vials used
        /// which lot.
        /// </summary>
        public List<FHRLPartNumberDetail> PartNumberDetails { get; set; }
        public List<FHRLVialRecord> VialRecords { get; set; }
        public List<FHRLResult> SummaryData { get; set; }
        /// <summary>
        /// Unix seconds of TimeStamp's wall-clock part, read as local time. A null TimeStamp
        /// throws.
        /// </summary>
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();
        public FHRLDataType DataType { get; set; }
        /// <summary>
        /// Nullable, so that "not reported" stays distinct from a failed run.
        /// </summary>
        public bool? Passed { get; set; }
        /// <summary>
        /// The lists start empty, so parsers can add to them and FindVialPartNumber can search
        /// before any data arrives.
        /// </summary>
        public FHRLProtocolRecord()
        {
            DataRows = new List<string>();
            PartNumberDetails = new List<FHRLPartNumberDetail>();
            VialRecords = new List<FHRLVialRecord>();
            SummaryData = new List<FHRLResult>();
        }

        /// <summary>
        /// Sets are searched in list order and the first matching vial wins, so a vial listed in
        /// two sets resolves to the earlier one. It returns null when no set lists the vial.
        /// </summary>
        public FHRLVialPartNumber FindVialPartNumber(int vialId)
        {
            foreach (var pDetail in PartNumberDetails)
            {
                var partNumberDetail = pDetail.VialPartNumbers.FirstOrDefault(x => x.VialId == vialId);
                
                if (partNumberDetail != null)
                    return partNumberDetail;
            }

            return null;
        }
    }

    public class FHRLPartNumberDetail
    {
        public int SetNumber { get; set; }
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
        public List<FHRLVialPartNumber> VialPartNumbers { get; set; }
        public FHRLPartNumberDetail()
        {
            VialPartNumbers = new List<FHRLVialPartNumber>();
        }
    }


    public class FHRLVialPartNumber
    {
        public int VialId { get; set; }
        public string PartNumber { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
    }
}
