namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// The algorithm s used to conductivity measurements
    /// </summary>
    public enum VialCondAlgorithm
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        Unknown,
        /// <summary>
        /// e.g. ISO3696_REC_Annex_1
        /// </summary>      
        NaCl,
        /// <summary>
        /// e.g. BPCH05_Annexe_XVI , ISO3696_REC_Annex_2 , DIN50614_Annex_6
        /// </summary>
        KCl,
        /// <summary>
        /// e.g. IEC60746_3_Annexure_A1
        /// </summary>
        HCl,
        /// <summary>
        /// e.g. USP645
        /// </summary>
        UPW,
        /// <summary>
        /// e.g. ISO7888 , GB_T_6908
        /// </summary>
        Linear
    }
}
