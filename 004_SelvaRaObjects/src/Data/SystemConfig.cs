/*
 * Configuration record keyed by an int id that holds activation key and date, an int
 * authentication mode, an application password and a nullable Crc.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class SystemConfig : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[]
            {
                SystemConfigId
            };
        }

        /// <summary>
        /// The record counts as new while its key is still 0.
        /// </summary>
        public override bool IsNew => SystemConfigId == 0;
        public int SystemConfigId { get; set; }
        public string ActivationKey { get; set; }
        public DateTimeOffset? ActivationDate { get; set; }
        public int AuthenticationMode { get; set; }
        public string ApplicationPassword { get; set; }
        public int? Crc { get; set; }
    }
}
