using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Scheduling;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import;

namespace SelvaRa.Services.Sql
{
    /// <summary>
    /// Runs the saved auto import, backup and archive schedules while the app is open. Every
    /// CheckMinutes the saved schedules are read: a missed run starts at once, and a run whose
    /// time falls within the next CheckMinutes is timed to start then.
    /// </summary>
    public class ScheduleAgent : IDisposable
    {
        public const int CheckMinutes = 5;
        private const int LockRetrySeconds = 5;

        private readonly ScheduleInfo[] _schedules =
        {
            new ScheduleInfo(DataProcessingType.Import), new ScheduleInfo(DataProcessingType.Backup), new ScheduleInfo(DataProcessingType.Archive)
        };
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Timer _timer;

        public ScheduleAgent()
        {
            _timer = new Timer(p => Check());
        }

        public void Start() => _timer.Change(TimeSpan.Zero, TimeSpan.FromMinutes(CheckMinutes));

        public void Dispose()
        {
            _cancel.Cancel();
            _timer.Dispose();
        }

        /// <summary>
        /// The jobs due from the saved schedules, with the time left until each starts. A chosen
        /// job counts as scheduled until it has run, so it is not chosen again meanwhile.
        /// </summary>
        public IDictionary<DataProcessingType, TimeSpan> DueJobs(DatabaseConfig config, DateTimeOffset now)
        {
            var due = new Dictionary<DataProcessingType, TimeSpan>();
            foreach (var info in _schedules)
            {
                if (info.Type == DataProcessingType.Import) info.FillFromImportSettings(config);
                else if (info.Type == DataProcessingType.Backup) info.FillFromBackupSettings(config);
                else info.FillFromArchiveSettings(config);

                if (info.RequiresOnDemand(now))
                    due[info.Type] = TimeSpan.Zero;
                else if (info.IsReadyToSchedule(CheckMinutes, now))
                    due[info.Type] = AgentSchedulingUtils.CalculateDueTime(info.NextScheduledDate(now), now) ?? TimeSpan.Zero;
                else
                    continue;

                info.IsScheduled = true;
            }
            return due;
        }

        private void Check()
        {
            var config = ConfigDataService.FetchDatabaseConfig();
            if (config == null) return;

            foreach (var job in DueJobs(config, DateTimeOffset.Now))
            {
                var info = _schedules.Single(p => p.Type == job.Key);
                Task.Delay(job.Value, _cancel.Token).ContinueWith(t => Run(info, config), TaskContinuationOptions.OnlyOnRanToCompletion);
            }
        }

        /// <summary>
        /// The attempt is recorded first; the job waits for the data lock and runs only while it
        /// holds it, which the auto paths of the services leave to their caller.
        /// </summary>
        private void Run(ScheduleInfo info, DatabaseConfig config)
        {
            try
            {
                Log.Info("Scheduled job due: " + info);
                DataProcessingService.MarkLastAutoStart(info.Type);
                while (!DataProcessingService.SetDataProcessLock(info.Type))
                {
                    Log.Info("Scheduled job waiting, another data process is running: " + info.Type);
                    if (_cancel.Token.WaitHandle.WaitOne(TimeSpan.FromSeconds(LockRetrySeconds))) return;
                }

                try
                {
                    if (info.Type == DataProcessingType.Import)
                    {
                        AutoImportService.AutoImportAnalyzers(null, _cancel.Token);
                    }
                    else if (info.Type == DataProcessingType.Backup)
                    {
                        DseDatabaseService.BackupHvdsDB(DatabaseBackupReason.Auto, config.BackupPath, null, true, null, _cancel.Token);
                    }
                    else
                    {
                        var archiveDate = DateTime.Today.AddDays(-(config.ArchiveAfter ?? ConfigDataService.GetDefaultDatabaseConfig().ArchiveAfter.Value));
                        if (ArchiveDataService.HasDataToArchive(archiveDate))
                            new ArchiveDataService(null, _cancel.Token).ArchiveData(archiveDate, config.ArchivePath, config.ArchiveBackupPath, null, isAuto: true);
                    }
                }
                finally
                {
                    DataProcessingService.SetDataProcessLock(info.Type, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in scheduled " + info.Type, ex);
            }
            finally
            {
                info.IsScheduled = false;
            }
        }
    }
}
