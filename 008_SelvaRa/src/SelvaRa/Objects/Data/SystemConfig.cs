/*
 * Holds system-wide settings as plain scalar columns plus a Crc, keyed by SystemConfigId. It has
 * no navigation properties and no constructor, so nothing is set beyond the type defaults.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class SystemConfig : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { SystemConfigId };
        }

        public override bool IsNew
        {
            get { return SystemConfigId == 0; }
        }
        public int SystemConfigId { get; set; }
        public string ActivationKey { get; set; }
        public Nullable<System.DateTimeOffset> ActivationDate { get; set; }
        public int AuthenticationMode { get; set; }
        public string ApplicationPassword { get; set; }
        public Nullable<int> Crc { get; set; }
    }
}
