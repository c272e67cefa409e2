/*
 * A lookup of application types, each owning the audit entries and errors recorded under it. Both
 * collections start empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public partial class AppType : ObjectBase
    {
        public AppType()
        {
            // These sets are created here so that adding audits or errors to a new type needs no
            // null check.
            AppAudits = new HashSet<AppAudit>();
            AppErrors = new HashSet<AppError>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AppTypeId };
        }

        public override bool IsNew => AppTypeId == 0;

        public int AppTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<AppAudit> AppAudits { get; set; }
        public virtual ICollection<AppError> AppErrors { get; set; }
    }
}
