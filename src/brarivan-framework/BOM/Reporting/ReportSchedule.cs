using System;
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Reporting
{
    /// <summary>
    /// When a report runs next.
    /// </summary>
    public class ReportSchedule
    {
        /// <summary>
        /// The schedule's id; 0 until it is persisted.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The key of the scheduled report.
        /// </summary>
        public string ReportKey { get; set; }

        /// <summary>
        /// Whether the schedule runs.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The next time the report runs.
        /// </summary>
        public DateTime NextRunTime { get; set; }
    }

    /// <summary>
    /// A list of report schedules.
    /// </summary>
    public class ReportScheduleCollection : List<ReportSchedule>
    {
    }
}
