/*
 * Main writes one filtered sales report and schedules it for the next day. It checks for four
 * arguments and gets the component from ReportingFactory. It opens one DBSession on the configured
 * connection string and reuses it for setup, report data and schedules. Setup runs
 * ReportSchedule.sql and rebuilds a four-row Sales table. It then builds the registry, fills the
 * chosen config, exports it to the output file, persists a schedule and lists the enabled ones.
 * Exit codes are 2 for wrong usage, 1 for a ReportingException and 0 on success; any other
 * exception is not caught here.
 */
using System;
using System.IO;
using BrariVan.Business.Reporting;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;

namespace BrariVan.Examples
{
    /// <summary>
    /// Runs the Reporting component as a calling program does: writes a report filtered as the
    /// command line says, schedules it, and prints the enabled schedules.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: column operator value output-file; an .xlsx output file takes the EXCEL report, any other the RPT report.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: ReportingExample <column> <operator> <value> <output file>");
                return 2;
            }
            try
            {
                Reporting reporting = ReportingFactory.GetInstance(new SecurityCredentials("example"));
                using (DBSession session = new DBSession(Reporting.ConfigurationManager.ConnectionString))
                {
                    session.ExecuteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ReportSchedule.sql")));
                    session.ExecuteCommand("DROP TABLE IF EXISTS Sales; CREATE TABLE Sales (Region TEXT, Amount INTEGER);"
                        + " INSERT INTO Sales VALUES ('North', 10), ('South', 20), ('East', 30), ('West', 40)");

                    // The extension test is case-sensitive, so "out.xlsx" picks sales.xlsx while
                    // "out.XLSX" or "out.txt" picks sales.rpt.
                    string reportKey = Path.GetExtension(args[3]) == ".xlsx" ? "sales.xlsx" : "sales.rpt";
                    ReportsRegistry registry = reporting.CreateReportsRegistry();
                    // Passing the session makes the query run where the Sales table was just
                    // created, and that session is not disposed by the component.
                    reporting.InitializeReportDocument(registry.ReportConfigs[reportKey], new[] { new ReportTableQuery("Sales", "SELECT Region, Amount FROM Sales") }, session);
                    // The column type is string, so the value is quoted: "Region EqualTo North"
                    // becomes the row filter [Region] = 'North'. The operator name is parsed
                    // ignoring case, and an unknown name throws ArgumentException, which this
                    // catch does not handle.
                    ReportFilterFieldList filters = new ReportFilterFieldList
                    {
                        new ReportFilterField(args[0], typeof(string), Enum.Parse<ReportFilterField.FilterOperator>(args[1], true), args[2])
                    };
                    // releaseResources defaults to true, so the config's document is closed once
                    // the stream is exported.
                    using (Stream report = reporting.CreateReport(registry, reportKey, filters))
                    using (FileStream file = File.Create(args[3]))
                    {
                        report.CopyTo(file);
                    }
                    registry.ReportConfigs.Dispose();
                    Console.WriteLine("Wrote " + reportKey + " where " + string.Join(" ", args, 0, 3) + " to " + args[3]);

                    // Persist writes the stored Id back into this schedule, so it shows up in the
                    // list below with its assigned id.
                    reporting.PersistReportSchedule(session, new ReportSchedule { ReportKey = reportKey, Enabled = true, NextRunTime = DateTime.Today.AddDays(1) });
                    Console.WriteLine("Enabled schedules:");
                    foreach (ReportSchedule schedule in reporting.GetAllEnabledReportSchedules(session))
                    {
                        Console.WriteLine("  " + schedule.Id + " " + schedule.ReportKey + " next at " + schedule.NextRunTime.ToString("yyyy-MM-dd HH:mm"));
                    }
                }
                return 0;
            }
            catch (ReportingException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
