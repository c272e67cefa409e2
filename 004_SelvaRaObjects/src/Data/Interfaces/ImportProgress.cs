/*
 * Drives two levels of progress reporting during an import. The outer progress counts actions and
 * completed files, and a fresh sub-progress is created for each file download or import and
 * advanced one step at a time. The expected order is the constructor, then for each file either
 * StartFileDownload and FileDownloadComplete or StartFileImport, then StartStep and StepComplete
 * calls, and finally FileImportComplete. A null outer progress is tolerated, and its reports are
 * simply skipped.
 */
using System.Threading;
using SelvaRa.Library.Progress;
using SelvaRa.Objects.Import.Common;

namespace SelvaRa.Objects.Data.Interfaces
{
    public class ImportProgress
    {
        private IAggregateProgress<ProgressData> _progress;

        private IAggregateProgress<ProgressData> _subProgress;
        private CancellationToken _token;

        private int _currentAction;
        private int _totalActions;

        private int _fileCount;

        private int _fileStepsCount;
        private int _filesCompleted;
        private int _fileStepsCompleted;

        private bool _downloadInProgress;

        public ImportProgress(IAggregateProgress<ProgressData> progress, CancellationToken token, int fileCount, int currentAction, int totalActions)
        {
            _progress = progress;
            _token = token;
            _currentAction = currentAction;
            _totalActions = totalActions;
            _fileCount = fileCount;
            _filesCompleted = 0;
            _fileStepsCompleted = 0;

            // The first report pairs the zero completed count with the "0 / fileCount" text built
            // by ProgressInfo.
            _progress?.Report(new ProgressData(_filesCompleted, ProgressInfo, null, _fileCount, true));
        }

        public void StartFileDownload(ImportAnalyzer analyzer, int fileSteps, string message = null)
        {
            // The outer position is offset by the files already done; with currentAction 2 and one
            // file completed, it reports 3 out of totalActions.
            _progress?.Report(new ProgressData(_currentAction + _filesCompleted, null, message ?? analyzer.Name, _totalActions));

            _fileStepsCount = fileSteps;
            _fileStepsCompleted = 0;
            _subProgress = new AggregateProgressTracker(null);
            _progress?.StartSubProgress(_subProgress);
            _subProgress?.Report(new ProgressData(_fileStepsCompleted, null, $"Downloading {analyzer.Name} Files", _fileStepsCount));

            _downloadInProgress = true;
        }

        public void FileDownloadComplete()
        {
            _downloadInProgress = false;
        }

        public void StartFileImport(ImportFile file, int fileSteps, string message = null)
        {
            // Import starts are ignored after StartFileDownload until FileDownloadComplete is
            // called, which leaves the download's sub-progress in place.
            if (_downloadInProgress)
            {
                return;
            }

            _progress?.Report(new ProgressData(_currentAction + _filesCompleted, null, message ?? file.Name, _totalActions));

            _fileStepsCount = fileSteps;
            _fileStepsCompleted = 0;
            _subProgress = new AggregateProgressTracker(null);
            _progress?.StartSubProgress(_subProgress);
            _subProgress?.Report(new ProgressData(_fileStepsCompleted, null, null, _fileStepsCount));
        }

        private string ProgressInfo => $"{_filesCompleted} / {_fileCount}";

        public void FileImportComplete()
        {
            _filesCompleted++;

            // Advances the outer position and the "done / total" text; this is the only place
            // where _filesCompleted grows.
            _progress?.Report(new ProgressData(_currentAction + _filesCompleted, ProgressInfo, ""));
        }

        public void StartStep(string message)
        {
            _subProgress?.Report(new ProgressData(message));
        }

        public void StepComplete()
        {
            // Once every step has been counted, further calls report completion instead of
            // incrementing. With fileSteps 3, the first three calls report 1, 2 and 3, and a
            // fourth reports ProgressComplete.
            if (_fileStepsCompleted >= _fileStepsCount)
            {
                _subProgress?.Report(ProgressData.ProgressComplete);
            }
            else
            {
                _subProgress?.Report(new ProgressData(++_fileStepsCompleted, string.Empty));
            }
        }

        public INotifiedProgress<ProgressData> StartAggregateSubProgress()
        {
            // Returns null before any StartFileDownload or StartFileImport call, because no
            // sub-progress exists yet.
            return _subProgress?.StartSubProgress();
        }
    }
}
