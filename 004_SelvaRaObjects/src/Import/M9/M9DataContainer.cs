/*
 * Generic holder for one M9 export: header metadata (description, firmware, serial number and
 * location) plus the parsed records of type T in a list created empty.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Import.M9
{
    public class M9DataContainer<T>
    {
        #region Constructors

        public M9DataContainer()
        {
            Records = new List<T>();
        }

        #endregion

        #region Properties

        public string AnalyzerDescription { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset TimeStamp { get; set; }
        public List<T> Records { get; set; }

        #endregion
    }
}
