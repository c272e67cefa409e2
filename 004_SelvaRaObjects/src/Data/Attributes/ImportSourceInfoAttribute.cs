/*
 * Marks a field with the import service type that handles it and the analyzer types it applies to;
 * the constructor copies the params array into a fresh list that callers can change afterwards.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data.Attributes
{
    using AnalyzerType = Constants.AnalyzerType;

    [AttributeUsage(AttributeTargets.Field)]
    public class ImportSourceInfoAttribute : Attribute
    {
        public List<AnalyzerType> ValidAnalyzers { get; set; }
        public ImportServiceType ImportServiceType { get; set; }

        #region Constructor

        public ImportSourceInfoAttribute(ImportServiceType importServiceType, params AnalyzerType[] analyzerTypes)
        {
            this.ImportServiceType = importServiceType;
            this.ValidAnalyzers = new List<AnalyzerType>();
            // With no analyzer arguments the params array is empty, so ValidAnalyzers ends up an
            // empty list, not null.
            ValidAnalyzers.AddRange(analyzerTypes);
        }

        #endregion
    }
}
