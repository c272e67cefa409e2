/*
 * Holds the extended attributes of a protocol result, sharing its ProtocolResultId as key:
 * versions, vial size, measurement mode, who started and stopped the run, comments, and pass,
 * apply and result-type flags. Fill copies these from a RunProtocol. ProtocolResult's IsPassed,
 * IsApplied and ResultType properties read and write the Passed, Applied and SystemResultTypeId
 * fields here.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class ProtocolResultExt : ObjectBase, ICrcRecord
    {
        /// <summary>
        /// Copies run data field by field. CreatedBy is set to null, and the user names come from
        /// the run's user objects, so each is null when its object is missing. TocStandard,
        /// RefCond, HvProtocolKey, IsResistivity and CompletionStatusId keep whatever they held
        /// before.
        /// </summary>
        public void Fill(SelvaRa.Objects.DataPro.RunProtocol runProtocol)
        {
            FirmwareVersion = runProtocol.FirmwareVersion;
            SoftwareVersion = runProtocol.SoftwareVersion;
            VialSize = runProtocol.VialSize;
            MeasurementModeId = runProtocol.MeasurementMode;
            CreatedBy = null;
            StartedBy = runProtocol.StartedByUser?.FullName;
            StoppedBy = runProtocol.StoppedByUser?.FullName;
            AnalyzerModel = runProtocol.AnalyzerModel;
            Comments = runProtocol.Comments;
            Applied = runProtocol.Applied;
            Passed = runProtocol.Passed;
            SystemResultTypeId = runProtocol.SystemResultType_ID;
            Synchronized = runProtocol.Synchronized;
            FSERegistration = runProtocol.FSERegistration;
            CondCorrectionTemp = runProtocol.CondCorrectionTemp;
            SystemName = SystemName;
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.ProtocolResultId };
        }

        /// <summary>
        /// Keyed by the parent's id, so this row counts as new until ProtocolResultId is set.
        /// </summary>
        public override bool IsNew => this.ProtocolResultId == 0;

        public int ProtocolResultId { get; set; }
        public string FirmwareVersion { get; set; }
        public short? VialSize { get; set; }
        public short? MeasurementModeId { get; set; }
        public string CreatedBy { get; set; }
        public string StartedBy { get; set; }
        public string StoppedBy { get; set; }
        public string AnalyzerModel { get; set; }
        public string SoftwareVersion { get; set; }
        public string Comments { get; set; }
        public int? SystemResultTypeId { get; set; }
        public string FSERegistration { get; set; }
        public decimal? CondCorrectionTemp { get; set; }
        public string SystemName { get; set; }
        public decimal? TocStandard { get; set; }
        public decimal? RefCond { get; set; }
        public Guid? HvProtocolKey { get; set; }
        public bool? Synchronized { get; set; }
        public bool? IsResistivity { get; set; }
        public bool? Applied { get; set; }
        public bool? Passed { get; set; }
        public short? CompletionStatusId { get; set; }
        public int? Crc { get; set; }

        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
