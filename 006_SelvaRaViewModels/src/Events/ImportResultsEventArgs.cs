/*
 * Carries the import result containers to display. The sequence is stored as given, without
 * copying, so a handler reads whatever it yields when enumerated.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Import.Common;
using System.Collections.Generic;

namespace SelvaRa.ViewModels.Events
{
    public class ImportResultsEventArgs : DialogEventArgs
    {
        public ImportResultsEventArgs(IEnumerable<IImportResultContainer> files) : base(true)
        {
            ResultItems = files;
        }

        public IEnumerable<IImportResultContainer> ResultItems { get; }
    }
}
