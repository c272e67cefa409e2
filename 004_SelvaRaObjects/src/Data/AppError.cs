/*
 * Stores one logged application error with its code, a message key plus its arguments, the machine
 * and user, and optional acknowledgement details. It is keyed by AppErrorId and tied to one
 * AppType.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class AppError : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { AppErrorId };
        }

        public override bool IsNew => AppErrorId == 0;

        public int AppErrorId { get; set; }
        public int AppTypeId { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public string ComputerName { get; set; }
        public string UserFullName { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessageKey { get; set; }
        public string ErrorMessageArgs { get; set; }
        /// <summary>
        /// AckDate and AckBy are nullable or reference fields, so an error can be stored before
        /// anyone acknowledges it.
        /// </summary>
        public DateTimeOffset? AckDate { get; set; }
        public string AckBy { get; set; }
        public int? Crc { get; set; }

        public virtual AppType AppType { get; set; }
    }
}
