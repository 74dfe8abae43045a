using System;
using System.Data;
using System.Globalization;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.DataAccess;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Reads and writes report schedules in the ReportSchedule table (ReportSchedule.sql).
    /// </summary>
    public static class ReportScheduleDAO
    {
        /// <summary>
        /// The schedule with the id, or null.
        /// </summary>
        public static ReportSchedule Retrieve(DBSession session, object id)
        {
            ReportScheduleCollection schedules = Select(session, "WHERE Id = @p0", id);
            if (schedules.Count == 0)
            {
                return null;
            }
            return schedules[0];
        }

        /// <summary>
        /// Inserts a new schedule and gives it its id, or updates a stored one.
        /// </summary>
        public static void Persist(DBSession session, ReportSchedule o)
        {
            DataTable ids = session.ExecuteQuery("INSERT OR REPLACE INTO ReportSchedule (Id, ReportKey, Enabled, NextRunTime) VALUES (NULLIF(@p0, 0), @p1, @p2, @p3) RETURNING Id",
                o.Id, o.ReportKey, o.Enabled, o.NextRunTime);
            o.Id = Convert.ToInt64(ids.Rows[0][0]);
        }

        /// <summary>
        /// Deletes the schedule.
        /// </summary>
        public static void Delete(DBSession session, ReportSchedule o)
        {
            session.ExecuteCommand("DELETE FROM ReportSchedule WHERE Id = @p0", o.Id);
        }

        /// <summary>
        /// The enabled schedules.
        /// </summary>
        public static ReportScheduleCollection GetAllEnabledSchedules(DBSession session)
        {
            return Select(session, "WHERE Enabled = 1");
        }

        private static ReportScheduleCollection Select(DBSession session, string where, params object[] parameters)
        {
            ReportScheduleCollection schedules = new ReportScheduleCollection();
            foreach (DataRow row in session.ExecuteQuery("SELECT Id, ReportKey, Enabled, NextRunTime FROM ReportSchedule " + where, parameters).Rows)
            {
                schedules.Add(new ReportSchedule
                {
                    Id = Convert.ToInt64(row["Id"]),
                    ReportKey = (string)row["ReportKey"],
                    Enabled = Convert.ToBoolean(row["Enabled"]),
                    NextRunTime = Convert.ToDateTime(row["NextRunTime"], CultureInfo.InvariantCulture)
                });
            }
            return schedules;
        }
    }
}
