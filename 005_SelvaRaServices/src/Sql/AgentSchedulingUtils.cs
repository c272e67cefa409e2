/*
 * Decides when a scheduled agent job is next due, from a start date and a day interval held in
 * ScheduleInfo. NextScheduledDate steps forward from the start date in interval-sized days until
 * it reaches now, and the other checks build on that result. IsReadyToSchedule asks whether the
 * next date falls within a minute window, and RequiresOnDemand asks whether a whole run was
 * missed. Every method takes an optional now that defaults to the local clock, so callers can fix
 * the time.
 */
using System;
using SelvaRa.Objects.Scheduling;

namespace SelvaRa.Services.Sql
{
    public static class AgentSchedulingUtils
    {
        /// <summary>
        /// Returns the wait until the next scheduled date, or null when there is no date or it is
        /// not after now.
        /// </summary>
        public static TimeSpan? CalculateDueTime(DateTimeOffset? nextScheduledDate, DateTimeOffset? now = null)
        {
            now = now != null ? now : DateTimeOffset.Now;
            if (nextScheduledDate != null && nextScheduledDate > now)
            {
                var dueTime = nextScheduledDate.Value.Subtract(now.Value);
                // The days, hours, minutes and seconds parts are kept, so only sub-second parts
                // are dropped: 1 day 2 h 30 min stays 1.02:30:00.
                return new TimeSpan(dueTime.Days, dueTime.Hours, dueTime.Minutes, dueTime.Seconds);
            }

            return null;
        }

        /// <summary>
        /// A date already past gives negative minutes and so counts as within. For example, a date
        /// 45 minutes ahead with numMinutes 60 returns true, and one 90 minutes ahead returns
        /// false.
        /// </summary>
        public static bool IsWithinInterval(int numMinutes, DateTimeOffset? nextScheduledDate , DateTimeOffset? now = null)
        {
            now = now != null ? now : DateTimeOffset.Now;
            if (nextScheduledDate != null)
            {
                return nextScheduledDate.Value.Subtract(now.Value).TotalMinutes <= numMinutes;
            }

            return false;
        }

        public static bool LastScheduleNotRun(this ScheduleInfo info, DateTimeOffset? now = null)
        {
            // Falls back to the start date when the job has never run.
            var lastRunDate = info.LastRunDate != null ? info.LastRunDate : info.StartDate;
            var nextScheduledDate = info.NextScheduledDate(now);
            var intervalDays = (int?) info.Interval;
            if (lastRunDate != null && nextScheduledDate != null && intervalDays != null)
            {
                // The whole days between the last run and the next date, truncated, must exceed
                // the interval. For example, a last run 20 days before the next date with interval
                // 7 gives 20 > 7, so true.
                return (int) nextScheduledDate.Value.Subtract(lastRunDate.Value).TotalDays > intervalDays;
            }

            return false;
        }

        public static bool IsReadyToSchedule(this ScheduleInfo info, int numMinutes,
            DateTimeOffset? now = null)
        {
            return info.HasScheduleData &&
                   IsWithinInterval(numMinutes, info.NextScheduledDate(now), now) &&
                   !info.IsScheduled;
        }

        public static bool RequiresOnDemand(this ScheduleInfo info, DateTimeOffset? now = null)
        {
            return info.HasScheduleData &&
                   LastScheduleNotRun(info, now) && !info.IsScheduled;

        }

        public static bool HasSameScheduleSettings(this ScheduleInfo info, ScheduleInfo compareInfo)
        {
            // Only Enabled, StartDate and Interval are compared; run history is ignored.
            return info.Enabled == compareInfo.Enabled &&
                   info.StartDate == compareInfo.StartDate &&
                   info.Interval == compareInfo.Interval;
        }

        public static DateTimeOffset? NextScheduledDate(this ScheduleInfo info, DateTimeOffset? now = null)
        {
            if (info.HasScheduleData)
            {
                now = now != null ? now : DateTimeOffset.Now;
                var checkIndex = 0;
                DateTimeOffset? nextScheduledDate = info.StartDate;

                // Example: with a start 10 days ago and interval 7, this tries the start, then
                // start+7 (3 days ago), then start+14, which is 4 days ahead and is returned. A
                // start date not before now is returned as is.
                while (nextScheduledDate != null && nextScheduledDate < now)
                {
                    nextScheduledDate = info.StartDate.Value.AddDays(checkIndex++ * info.Interval.Value);
                }

                return nextScheduledDate;
            }

            return null;
        }
    }
}
