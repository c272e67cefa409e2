/*
 * Lookup row giving a text description for a severity ID.
 */
namespace SelvaRa.Objects.DataPro
{
    public class ErrorSeverityType
    {
        public int ErrorSeverityType_ID { get; set; }

        public string Description { get; set; }
    }
}
