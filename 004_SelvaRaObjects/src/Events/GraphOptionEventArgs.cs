using System.Collections.Generic;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for graph options within the modes, data types and analyzers allowed; the choices are
    /// written into Options.
    /// </summary>
    public class GraphOptionEventArgs : DialogEventArgs
    {
        public GraphOptionEventArgs(GraphUserSettings options, GraphMode allowedModes, GraphDataType allowedDataTypes, IEnumerable<Analyzer> allowedAnalyzers) : base(true)
        {
            Options = options;
            AllowedModes = allowedModes;
            AllowedDataTypes = allowedDataTypes;
            AllowedAnalyzers = allowedAnalyzers;
        }

        public GraphUserSettings Options { get; }
        public GraphMode AllowedModes { get; }
        public GraphDataType AllowedDataTypes { get; }
        public IEnumerable<Analyzer> AllowedAnalyzers { get; }
    }
}
