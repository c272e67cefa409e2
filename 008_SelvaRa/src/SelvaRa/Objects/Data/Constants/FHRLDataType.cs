/*
 * Kinds of FHRL data records, with None as 0 and the rest numbered one to nine.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum FHRLDataType
    {
        None = 0,
        Single_Point_Cal = 1,
        Multi_Point_Cal = 2,
        TOC_Linearity = 3,
        Acc_Prec_Ver = 4,
        Sample_Cell = 5,
        System_Suitability = 6,
        Specificity = 7,
        Robustness = 8,
        SDBS_Suitability = 9
    }
}
