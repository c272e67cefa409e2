/*
 * Gathers what a DP900 import holds: header values (analyst, software origin, serial number and
 * firmware) plus the protocol records. The constructor creates the records list empty, so callers
 * can add to it without a null check.
 */
using System.Collections.Generic;
namespace SelvaRa.Objects.Import.DP900
{
    public class DP900ImportContainer
    {
        #region Constructors

        public DP900ImportContainer()
        {
            ProtocolRecords = new List<DP900ProtocolRecord>();
        }

        #endregion
        #region Properties

        public string AnalystName { get; set; }
        public string SoftwareOrigin { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public List<DP900ProtocolRecord> ProtocolRecords { get; set; }

        #endregion
    }
}
