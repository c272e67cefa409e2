/*
 * Tags a field with its import service type and the analyzer types valid for it. Both properties
 * have public setters, so they can be changed after construction.
 */
using SelvaRa.Objects.Data.Constants;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Enumeration attribute implementation to allow for valid analyzer type checking.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ImportSourceInfoAttribute : Attribute
    {
        #region Properties

        public List<AnalyzerType> ValidAnalyzers { get; set; }
        public ImportServiceType ImportServiceType { get; set; }

        #endregion Properties

        #region Constructor

        public ImportSourceInfoAttribute(ImportServiceType importServiceType, params AnalyzerType[] analyzerTypes)
        {
            ImportServiceType = importServiceType;
            // A new list is filled from the params array. Passing no analyzer types leaves an
            // empty list rather than null.
            ValidAnalyzers = new List<AnalyzerType>();
            ValidAnalyzers.AddRange(analyzerTypes);
        }

        #endregion Constructor
    }
}
