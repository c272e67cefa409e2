/*
 * Maps an ImportServiceType to a new import service, one class per source format, so callers can
 * run any supported import through the IImportService interface. Each call builds a fresh object,
 * and nothing is cached or shared between calls.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Services.Import.Factory
{
    public static class ImportServiceFactory
    {
        public static IImportService Create(ImportServiceType serviceType)
        {
            switch (serviceType)
            {
                case ImportServiceType.DP2:
                    return new DataProImportService();
                case ImportServiceType.FHRL:
                    return new FHRLImportService();
                case ImportServiceType.M9:
                    return new M9ImportService();
                case ImportServiceType.M500:
                    return new M500ImportService();
                case ImportServiceType.NH:
                    return new NHImportService();
                case ImportServiceType.CP:
                    return new CPImportService();
                case ImportServiceType.SelvaRa:
                    return new DSImportService();
                case ImportServiceType.DP900:
                    return new DataPro900ImportService();

                default:
                    // Any value without a case yields null, including an integer cast to the enum
                    // that matches no member, so callers must check the result before use.
                    return null;
            }
        }
    }
}
