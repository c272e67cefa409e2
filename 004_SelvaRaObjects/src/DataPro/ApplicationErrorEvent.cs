/*
 * Holds one logged application error: when and on which computer it happened, its code, exception
 * message, stack trace and source; every field but the ID may be null.
 */
using System;

namespace SelvaRa.Objects.DataPro
{
    public class ApplicationErrorEvent
    {

        public long ErrorEvent_ID { get; set; }

        public Nullable<System.DateTime> EventDate { get; set; }

        public string ComputerName { get; set; }

        public Nullable<int> ErrorCode { get; set; }

        public string ExceptionMessage { get; set; }

        public string StackTrace { get; set; }

        public string SourceInfo { get; set; }


    }

}
