/*
 * Generic holder for one NH export: analyzer header metadata plus a list of records of type T
 * created empty. TimeStamp is non-nullable and reads as DateTimeOffset.MinValue if never set.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.NH
{
    public class NHDataContainer<T>
    {
        #region Constructors

        public NHDataContainer()
        {
            Records = new List<T>();
        }

        #endregion

        #region Properties

        public string AnalyzerDescription { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }
        public string Location { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public List<T> Records { get; set; }

        #endregion
    }
}
