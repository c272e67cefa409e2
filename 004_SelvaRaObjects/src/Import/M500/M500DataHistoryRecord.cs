/*
 * Holds one imported sample-history entry, keyed by its vial's start time; the constructor creates
 * the vial record, so Vial is not null after construction.
 */
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Import.M500
{
    public class M500DataHistoryRecord : IImportRecord
    {
        /// <summary>
        /// Yields 0 when Vial or its StartedDate is null.
        /// </summary>
        public long ImportKey => Vial?.StartedDate?.ToUnixTimeSeconds() ?? 0;

        public string ResultKey { get; set; }

        public string MethodKey { get; set; }

        public M500VialRecord Vial { get; set; }

        public M500DataHistoryRecord()
        {
            Vial = new M500VialRecord();
        }

    }
}
