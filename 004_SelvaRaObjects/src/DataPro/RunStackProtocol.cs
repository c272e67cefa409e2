/*
 * Describes a stack of protocol runs on one analyzer: its name, failed stack mode, start and end
 * times, starting and stopping users, stopped and paused flags, parameters and an optional
 * signature, with its member runs in RunProtocols. Unlike the run records it keeps no time zone,
 * so its dates have no offset form here.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class RunStackProtocol
    {
        public RunStackProtocol()
        {
            this.RunProtocols = new HashSet<RunProtocol>();
        }

        public int RunStackProtocol_ID { get; set; }

        public string StackName { get; set; }

        public short FailedStackMode { get; set; }

        public string AnalyzerSerialNumber { get; set; }

        public string Comments { get; set; }

        public Nullable<int> StackSignature { get; set; }

        public System.DateTime DateStarted { get; set; }

        public Nullable<System.DateTime> DateEnded { get; set; }

        public Nullable<int> StartedBy { get; set; }

        public Nullable<int> StoppedBy { get; set; }

        public bool IsStopped { get; set; }

        public bool IsPaused { get; set; }

        public string FSEParameters { get; set; }

        public virtual ICollection<RunProtocol> RunProtocols { get; set; }

        public virtual Signature Signature { get; set; }

        public virtual User User { get; set; }

        public virtual User User1 { get; set; }
    }
}
