/*
 * Holds limit-of-detection thresholds and classifies a TOC reading against the threshold for its
 * analyzer type. M9 and both M500 types share 0.03, while M5310C uses 4.0. A reading strictly
 * below its threshold returns the matching below-limit marker, and anything else returns None.
 */
namespace SelvaRa.Objects.Data.Constants {
    public static class Lod
    {
        public static readonly decimal TOC_LOD_M9 = 0.03M;
        public static readonly decimal TOC_LOD_M5310C = 4.0M;
        public static readonly decimal TOC_LOD_M500 = 0.03M;
        public static readonly decimal RCOND_LOD_500RL = 60M;
        public static readonly decimal TCOND_LOD_500RL = 38M;

        /// <summary>
        /// A null reading or any other analyzer type returns None. For example, M9 with 0.02 gives
        /// TOC_Less_Than_Point_03, while exactly 0.03 is not below the limit and gives None; M5310C
        /// with 3.9 gives TOC_Less_Than_4.
        /// </summary>
        public static LodDataType CheckTocLod(AnalyzerType analyzerType, decimal? tocPpb)
        {
            if (tocPpb != null)
            {
                switch (analyzerType)
                {
                    case AnalyzerType.M9:
                        if (tocPpb < TOC_LOD_M9)
                        {
                            return LodDataType.TOC_Less_Than_Point_03;
                        }
                        break;
                    case AnalyzerType.M5310C:
                        if (tocPpb < TOC_LOD_M5310C)
                        {
                            return LodDataType.TOC_Less_Than_4;
                        }
                        break;
                    case AnalyzerType.M500:
                    case AnalyzerType.M500e:
                        if (tocPpb < TOC_LOD_M500)
                        {
                            return LodDataType.TOC_Less_Than_Point_03;
                        }
                        break;
                }
            }

            return LodDataType.None;
        }
    }
}
