using System;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Sql;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// The agent's choice of the jobs due from the saved schedules, with no server.
    /// </summary>
    public class ScheduleAgentTests
    {
        private static DateTimeOffset Day(int day, int hour, int minute = 0) => new DateTimeOffset(2024, 1, day, hour, minute, 0, TimeSpan.Zero);

        [Fact]
        public void AMissedRunIsDueAtOnceARunWithinTheCheckAtItsTimeAndEachIsChosenOnce()
        {
            var config = new DatabaseConfig
            {
                // Daily import at 08:00, run yesterday: due in three minutes.
                AutoImportEnabled = true, ImportInterval = 1, ImportStartDate = Day(1, 8), LastAutoImportAttempt = Day(9, 8),
                // Weekly backup not run since the 1st: the run of the 8th was missed.
                AutoBackupEnabled = true, BackupInterval = 7, BackupStartDate = Day(1, 8), LastAutoBackupAttempt = Day(1, 8),
                // Weekly archive run on the 8th: next on the 15th.
                AutoArchiveEnabled = true, ArchiveInterval = 7, ArchiveStartDate = Day(1, 8), LastAutoArchiveAttempt = Day(8, 8)
            };

            using (var agent = new ScheduleAgent())
            {
                var due = agent.DueJobs(config, Day(10, 7, 57));
                Assert.Equal(2, due.Count);
                Assert.Equal(TimeSpan.FromMinutes(3), due[DataProcessingType.Import]);
                Assert.Equal(TimeSpan.Zero, due[DataProcessingType.Backup]);

                Assert.Empty(agent.DueJobs(config, Day(10, 7, 58)));
            }
        }
    }
}
