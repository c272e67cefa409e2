/*
 * Exception whose message and read-only AdditionalLicensesRequired property both report how many
 * more analyzer licenses are needed.
 */
using System;

namespace SelvaRa.Objects.Import
{

    public class AnalyzerLicenseException : Exception
    {
        public AnalyzerLicenseException(int additionalLicensesRequired) : base($"{additionalLicensesRequired} additional analyzer licenses are required.")
        {
            AdditionalLicensesRequired = additionalLicensesRequired;
        }
        
        public int AdditionalLicensesRequired { get; }
    }
}
