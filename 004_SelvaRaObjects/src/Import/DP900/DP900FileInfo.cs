/*
 * Holds the protocol type, protocol name and sample-type list for a DP900 file; the constructor
 * sets all three, and each stays mutable through its setter.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Import.DP900
{
    public class DP900FileInfo
    {
        #region Constructors

        public DP900FileInfo(ProtocolType protocolType, string protocolName, List<SampleType> sampleTypes)
        {
            ProtocolType = protocolType;
            ProtocolName = protocolName;
            SampleTypes = sampleTypes;
        }

        #endregion

        #region Properties

        public ProtocolType ProtocolType { get; set; }
        public string ProtocolName { get; set; }
        public List<SampleType> SampleTypes { get; set; }

        #endregion
    }
}
