/*
 * Holds report printing choices, compared by value: two-sided printing, signature block,
 * orientation, and filling of the signature and comment lines.
 */
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Application
{
    public class PrintOptions
    {
        public PrintOptions()
        {
            // The false assignments match the default C# gives bool properties; only Orientation
            // gets a chosen value, BestFit.
            IsTwoSidedPrintingDisabled = false;
            IncludeSignatureBlockInReport = false;
            Orientation = PrintOrientation.BestFit;
            FillSignatureLine = false;
            FillBlankCommentLine = false;
        }

        public bool IsTwoSidedPrintingDisabled { get; set; }
        public bool IncludeSignatureBlockInReport { get; set; }
        public PrintOrientation Orientation { get; set; }
        public bool FillSignatureLine { get; set; }
        public bool FillBlankCommentLine { get; set; }

        public override bool Equals(object obj) =>
            obj is PrintOptions other && IsTwoSidedPrintingDisabled == other.IsTwoSidedPrintingDisabled
            && IncludeSignatureBlockInReport == other.IncludeSignatureBlockInReport
            && Orientation == other.Orientation && FillSignatureLine == other.FillSignatureLine
            && FillBlankCommentLine == other.FillBlankCommentLine;

        /// <summary>
        /// Combines the five values in Equals order with unchecked multiply-add steps, so any
        /// options that Equals treats as equal hash alike. A property added to one method must be
        /// added to the other.
        /// </summary>
        public override int GetHashCode() => ((((unchecked(1981877705 * -1521134295)
            + IsTwoSidedPrintingDisabled.GetHashCode()) * -1521134295 + IncludeSignatureBlockInReport.GetHashCode())
            * -1521134295 + Orientation.GetHashCode()) * -1521134295 + FillSignatureLine.GetHashCode())
            * -1521134295 + FillBlankCommentLine.GetHashCode();
    }
}
