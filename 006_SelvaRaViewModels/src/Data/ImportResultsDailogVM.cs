/*
 * Turns per-file import outcomes into read-only rows for a results dialog. Either constructor
 * wraps each result container or analyzer in an ImportFileResultVM, so both sources give the same
 * rows. Each row works out NotExecuted and Error once, in its constructor, from the result's
 * ImportAction flags and error text. Added, Updated and Duplicates instead read the stored result
 * each time they are asked.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Import.Common;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data
{
    public class ImportResultsDailogVM : DialogViewModel
    {
        public ImportResultsDailogVM(IEnumerable<IImportResultContainer> results)
            : base(DsResources.Import_ImportResults)
        {
            Files = results.Select(p => new ImportFileResultVM(p)).ToList();

            AddStandardButtons(true, false, false);
        }

        public ImportResultsDailogVM(IEnumerable<ImportAnalyzer> analzyers)
            : base(DsResources.Import_ImportResults)
        {
            // Each analyzer is passed to the same container-based row constructor, so analyzers
            // and result containers are classified by identical rules.
            Files = analzyers.Select(p => new ImportFileResultVM(p)).ToList();

            AddStandardButtons(true, false, false);
        }

        public IEnumerable<ImportFileResultVM> Files { get; }

        public class ImportFileResultVM
        {
            private readonly ImportResult _result;

            public ImportFileResultVM(IImportResultContainer container)
            {
                _result = container.ImportResult;
                FileName = container.Name;

                // With no result, action falls back to NotExecuted and error stays null, so such a
                // file drops through every check below and only NotExecuted ends up true.
                var action = _result?.Action ?? ImportAction.NotExecuted;
                // This is an exact equality test, not a flag test: a file counts as an unsupported
                // type only when Empty is the whole action value.
                var isNotSupportType = action == ImportAction.Empty;
                var cancelled = action.HasFlag(ImportAction.Canceled);
                // Duplicates alone counts as a duplicate file, but Duplicates together with Added
                // or Updated does not, because some records still went in.
                var isDuplicate = action.HasFlag(ImportAction.Duplicates) && !action.HasAnyFlag(ImportAction.Added | ImportAction.Updated);
                var isUnlinked = action.HasFlag(ImportAction.MissingRelatedProtocols);
                var error = _result?.Error;
                var hasError = !string.IsNullOrEmpty(error);

                // A missing result is treated as ImportAction.NotExecuted, so files with no result are
                // reported as not executed.
                NotExecuted = action == ImportAction.NotExecuted;
                // Checks run in a fixed order and the first match wins: error or cancel, then
                // empty file, support item, missing related protocols, duplicate. A cancelled file
                // with no error text gets the canceled-by-user message.
                if (hasError || cancelled)
                {
                    if (!hasError)
                        error = DsResources.Import_CanceledByUser;
                    Error = error;
                    NotExecuted = true;
                    // A partial add or update keeps NotExecuted true and puts the partial-import
                    // text in front of the message. Added or Updated without the partial flag sets
                    // NotExecuted back to false but keeps the error text.
                    if (action.HasFlag(ImportAction.PartialAddOrUpdate))
                        Error = $"{DsResources.ImportResult_PartialImport} - {Error}";
                    else if ((action.HasFlag(ImportAction.Added)) || (action.HasFlag(ImportAction.Updated)))
                    {
                        NotExecuted = false;
                    }
                    return;
                }
                if (isNotSupportType)
                {
                    Error = DsResources.ImportResult_EmptyFile;
                    NotExecuted = true;
                    return;
                }
                if (container.IsSupportItem)
                {
                    Error = DsResources.ImportResult_SupportFile;
                    NotExecuted = true;
                    return;
                }
                if (isUnlinked)
                {
                    Error = DsResources.ImportResult_MissingRelatedProtocol;
                    NotExecuted = true;
                    return;
                }
                if (isDuplicate)
                {
                    Error = DsResources.ImportResult_DuplicateFile;
                    NotExecuted = true;
                    return;
                }
            }

            public string FileName { get; }

            /// <summary>
            /// Added, Updated and Duplicates are false when there is no result, because the
            /// null-conditional comparison with true fails.
            /// </summary>
            public bool Added => _result?.Action.HasFlag(ImportAction.Added) == true;

            public bool Updated => _result?.Action.HasFlag(ImportAction.Updated) == true;

            public bool Duplicates => _result?.Action.HasFlag(ImportAction.Duplicates) == true;

            public bool NotExecuted { get; private set; }

            public string Error { get; private set; }
        }
    }
}
