/*
 * Names the ImportFile whose analyzer type was set, for listeners of ImportFileChanged.
 */
using SelvaRa.Objects.Import.Common;
using System;

namespace SelvaRa.ViewModels.Events
{
    public class ImportFileEventArgs : EventArgs
    {
        public ImportFileEventArgs(ImportFile file)
        {
            File = file;
        }

        public ImportFile File { get; }
    }
}
