using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.ViewModels.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.ViewModels.Data
{
    /// <summary>
    /// Keeps analyzer types consistent across import files that share a serial number and analyzer
    /// type family, also using analyzers already saved in the database.
    /// </summary>
    public class ImportFileAnalyzerSynchronizer
    {
        /// <summary>
        /// Raised for every file whose type is evaluated, even when the type does not change.
        /// </summary>
        public EventHandler<ImportFileEventArgs> ImportFileChanged;
        private List<ImportFile> _files;
        private List<Analyzer> _savedAnalyzers;
        private bool _synchronizing;

        public ImportFileAnalyzerSynchronizer(IEnumerable<Analyzer> dbAnalyzers)
        {
            _synchronizing = false;
            _files = new List<ImportFile>();
            _savedAnalyzers = dbAnalyzers.ToList();
        }

        /// <summary>
        /// Adding or removing a file re-evaluates every remaining file in the same serial number
        /// and family, since the best-known type for that group may change.
        /// </summary>
        public void AddFile(ImportFile file)
        {
            _files.Add(file);
            CoerceAllAnalyzerTypes(file);
        }

        public void RemoveFile(ImportFile file)
        {
            _files.Remove(file);
            CoerceAllAnalyzerTypes(file);
        }

        /// <summary>
        /// Synchronizes the analyzer type within files that have the same SN and analyzer type family
        ///
        /// Note: this is only meant to coerce a value that's unknown
        ///     ie, a Rapidlab550 would change to be rapidlab865 if there is a rapidlab864 with that SN present
        /// </summary>
        public void SyncSingleFileAnalyzerType(ImportFile modifiedFile)
        {
            if (!_synchronizing) // prevent recursion loop with SyncRelatedFilesAnalyzerType
            {
                _synchronizing = true;

                if (!modifiedFile.HasKnownAnalyzerType)
                    CoerceAnalyzerType(modifiedFile);

                _synchronizing = false;
            }
        }

        /// <summary>
        /// Synchronizes the analyzer type within files that have the same SN and analyzer type family
        /// </summary>
        public void SyncRelatedFilesAnalyzerType(ImportFile modifiedFile)
        {
            if (!_synchronizing) // prevent recursion loop with SyncSingleFileAnalyzerType
            {
                _synchronizing = true;

                foreach (var file in FindFamilyFilesWithSn(modifiedFile))
                    SetFileAnalyzerType(file, modifiedFile.AnalyzerType);

                _synchronizing = false;
            }
        }

        /// <summary>
        /// A type can be changed only when no saved analyzer matches and no file in the group
        /// carries an embedded analyzer type.
        /// </summary>
        public bool CanChangeAnalyzerType(ImportFile file)
        {
            bool result = false;
            var dbAnalyzer = FindDbAnalyzer(file);
            if (dbAnalyzer == null)
            {
                result = !_files.Any(f => f.AnalyzerSerialNumber == file.AnalyzerSerialNumber && ImportFile.SourceHasEmbeddedAnalyzerType(f.SourceType) && f.AnalyzerType.Family() == file.AnalyzerType.Family());
            }

            return result;
        }

        private Analyzer FindDbAnalyzer(ImportFile file)
        {
            return _savedAnalyzers.Where(analyzer => analyzer.SerialNumber == file.AnalyzerSerialNumber && analyzer.AnalyzerTypeEnum.Family() == file.AnalyzerType.Family()).FirstOrDefault();
        }

        /// <summary>
        /// Returns files that have a matching, non-empty SN and the same analyzer type family
        /// WARNING: the search is ordered, so coerced value is the least recently updated
        /// </summary>
        private IEnumerable<ImportFile> FindFamilyFilesWithSn(ImportFile file)
        {
            // Files with an empty serial number never match, so they are never grouped together.
            return _files.Where(f => f.AnalyzerSerialNumber == file.AnalyzerSerialNumber && f.AnalyzerType.Family() == file.AnalyzerType.Family() && f.AnalyzerSerialNumber != "");
        }

        /// <summary>
        /// Finds a similar file with a known analyzer serial number that's in the samer track as the one provided
        ///     and coerces the analyzer's actual type to what the the other file or analyzer in the database has.
        ///
        /// Note: this is only meant to coerce a value that's unknown
        ///     ie, a Rapidlab550 would change to be rapidlab865 if there is a rapidlab864 with that SN present
        /// </summary>
        /// <param name="file">The file to attempt to coerse AnalyzerTypeEnum</param>
        private void CoerceAnalyzerType(ImportFile file)
        {
            var similarFiles = FindFamilyFilesWithSn(file);

            // The first file in list order with a known type wins, which is the least recently
            // added file.
            var similarKnownAnalyzerType = similarFiles.Where(otherFile => otherFile.HasKnownAnalyzerType).FirstOrDefault()?.AnalyzerType;
            var dbAnalyzer = FindDbAnalyzer(file);
            AnalyzerType? dbAnalyzerType = null;
            if (dbAnalyzer != null)
            {
                // only use db analyzer's type if we know it's verified, otherwise, use the type in file
                dbAnalyzerType = dbAnalyzer.Verified || similarKnownAnalyzerType == null ? dbAnalyzer.AnalyzerTypeEnum : similarKnownAnalyzerType;
            }
            else
                dbAnalyzerType = similarKnownAnalyzerType;

            // if similar file with a known type cannot be found, coerse to a similar type of another similar file
            dbAnalyzerType ??= similarFiles.Where(otherFile => otherFile != file).FirstOrDefault()?.AnalyzerType;

            // if no similar files are found, coerce to the provided type
            SetFileAnalyzerType(file, dbAnalyzerType ?? file.AnalyzerType);
        }

        /// <summary>
        /// Each file coerced here raises ImportFileChanged, which subscribers may answer with
        /// SyncSingleFileAnalyzerType calls.
        /// </summary>
        private void CoerceAllAnalyzerTypes(ImportFile file)
        {
            foreach (var f in FindFamilyFilesWithSn(file))
            {
                CoerceAnalyzerType(f);
            }
        }

        /// <summary>
        /// Sets the analyzer type property and signals property changed
        /// </summary>
        /// <param name="file">The file that will have its type changed</param>
        /// <param name="type">The type of analyzer to set the file to</param>
        private void SetFileAnalyzerType(ImportFile file, AnalyzerType type)
        {
            if (file.AnalyzerType != type)
            {
                file.AnalyzerType = type;
            }
            ImportFileChanged?.Invoke(this, new ImportFileEventArgs(file));
        }
    }
}
