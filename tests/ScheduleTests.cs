/*
 * Tests the storage of report schedules in the ReportSchedule table, which is rebuilt from the
 * schema script before use. Two schedules are saved, one enabled and one paused, and the enabled
 * one is then saved again with a later run time. The assertions check that the second save updated
 * the existing row, that only the enabled schedule is listed, and that a deleted schedule reads
 * back as null.
 */
using System;
using System.IO;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.DataAccess;
using Xunit;

namespace BrariVan.Business.Reporting.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void Schedules_ArePersistedReadUpdatedListedAndDeleted()
        {
            Reporting reporting = TestSetup.GetReporting();
            using (DBSession session = new DBSession("Data Source=" + TestSetup.DatabasePath))
            {
                // The table is dropped and recreated from ReportSchedule.sql in the output folder,
                // so earlier runs leave no rows.
                session.ExecuteCommand("DROP TABLE IF EXISTS ReportSchedule");
                session.ExecuteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ReportSchedule.sql")));
                ReportSchedule daily = new ReportSchedule { ReportKey = "sales.rpt", Enabled = true, NextRunTime = new DateTime(2026, 12, 12, 6, 0, 0) };
                ReportSchedule paused = new ReportSchedule { ReportKey = "sales.xlsx", Enabled = false, NextRunTime = new DateTime(2026, 12, 13) };

                reporting.PersistReportSchedule(session, daily);
                reporting.PersistReportSchedule(session, paused);
                // Saving the same object again must update its row, not insert a second one.
                // Otherwise the enabled list would hold two entries.
                daily.NextRunTime = new DateTime(2026, 12, 14, 7, 30, 0);
                reporting.PersistReportSchedule(session, daily);
                ReportSchedule stored = reporting.GetReportSchedule(session, daily.Id);
                ReportScheduleCollection enabled = reporting.GetAllEnabledReportSchedules(session);
                reporting.DeleteReportSchedule(session, paused);

                // Distinct ids show that each new schedule receives its own key when first saved.
                Assert.NotEqual(daily.Id, paused.Id);
                Assert.Equal("sales.rpt", stored.ReportKey);
                Assert.True(stored.Enabled);
                Assert.Equal(new DateTime(2026, 12, 14, 7, 30, 0), stored.NextRunTime);
                // Only the enabled schedule is listed, and only once.
                Assert.Equal(daily.Id, Assert.Single(enabled).Id);
                Assert.Null(reporting.GetReportSchedule(session, paused.Id));
            }
        }
    }
}
