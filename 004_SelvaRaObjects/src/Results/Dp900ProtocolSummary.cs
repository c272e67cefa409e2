/*
 * Fills a protocol summary by running the base system fill and then replacing the test list and
 * the pass/fail display fields.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results
{
    public class Dp900ProtocolSummary : ProtocolSummary
    {
        public Dp900ProtocolSummary( ProtocolResult protocol, bool isForReport ) : base( protocol, isForReport )
        {
        }

        protected override void FillSystemProtocol( ProtocolResult protocol )
        {
            // The base fill runs first, so the assignments after it win over anything it set for
            // the same properties.
            base.FillSystemProtocol( protocol );
            this.ShowTestName = true;
            
            var passed = protocol.ProtocolResultExt?.Passed;
            this.Tests = protocol.ProtocolResultSummaries.Select( p => new Dp900ProtocolTest( this.AnalyzerType, p ) ).ToList().AsReadOnly();
            // The pass/fail result shows only when the extension record exists and holds a Passed
            // value, because the ?. operator turns a missing record into null as well.
            this.ShowPassFailResult = passed != null;
            this.PassFail = StringFormat.PassFail(passed);
            this.ShowAppliedResult = false;
        }
    }
}
