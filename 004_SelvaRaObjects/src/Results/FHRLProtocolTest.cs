/*
 * Protocol test for FHRL summaries that only carries the given test name.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results
{
    public class FHRLProtocolTest : ProtocolTest
    {
        public FHRLProtocolTest(string testName)
        {
            TestName = testName;
        }
    }
}
