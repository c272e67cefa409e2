/*
 * Logs each applied schema script with its release number parts and date; the parts are strings,
 * so ordinal comparison puts "10" before "9".
 */
namespace SelvaRa.Objects.DataPro
{
    public class SchemaChangeLog
    {
        public int SchemaChangeLog_ID { get; set; }

        public string MajorReleaseNumber { get; set; }

        public string MinorReleaseNumber { get; set; }

        public string PointReleaseNumber { get; set; }

        public string SchemaReleaseNumber { get; set; }

        public string ScriptName { get; set; }

        public System.DateTime DateApplied { get; set; }
    }
}
