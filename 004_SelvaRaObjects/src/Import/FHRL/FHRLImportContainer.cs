/*
 * Groups the data history and calibration history of one FHRL import.
 */
namespace SelvaRa.Objects.Import.FHRL
{
    using Data.Interfaces;
    
    public class FHRLImportContainer
    {
        public FHRLDataHistory DataHistory { get; set; }
        public FHRLCalHistory CalHistory { get; set; }

        public FHRLImportContainer()
        {
            DataHistory = new FHRLDataHistory();
            CalHistory = new FHRLCalHistory();
        }

        /// <summary>
        /// Empties both histories so that the same container can be reused for another import.
        /// </summary>
        public void Clear()
        {
            DataHistory.Clear();
            CalHistory.Clear();
        }
    }
}
