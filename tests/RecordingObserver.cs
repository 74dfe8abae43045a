/*
 * Records, in call order, the name of each observer hook that the Reporting component calls, so
 * tests can assert which Pre and Post hooks ran. Each override here does nothing but add its
 * member name to Calls through Record; none changes its arguments or throws. Because the name
 * comes from CallerMemberName, the overloads of one hook add identical entries.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.DataAccess;

namespace BrariVan.Business.Reporting.Tests
{
    // The observer that the tests' configuration names: records the calls it sees
    public class RecordingObserver : AbstractReportingObserver
    {
        /// <summary>
        /// Grows by one entry for each hook call and is never cleared here, so a test sees every
        /// call made since this observer was created.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// The compiler fills call with the calling member's name, so each override calls Record()
        /// with no argument; passing a value would record that value instead.
        /// </summary>
        private void Record([CallerMemberName] string call = null)
        {
            Calls.Add(call);
        }

        public override void PreCreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner) { Record(); }
        public override void PostCreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner) { Record(); }
        /// <summary>
        /// The key and document overloads of PreCreateReportConfig both record the same entry, so a
        /// test cannot tell from Calls alone which one ran.
        /// </summary>
        public override void PreCreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner) { Record(); }
        public override void PostCreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner) { Record(); }
        /// <summary>
        /// The four PreInitializeReportDocument overloads, taking a session token, a DataSet, table
        /// queries, or queries with a DBSession, all add the same entry; the Post overloads do the
        /// same.
        /// </summary>
        public override void PreInitializeReportDocument(IReportConfig reportConfig, string sessionToken) { Record(); }
        public override void PostInitializeReportDocument(IReportConfig reportConfig, string sessionToken) { Record(); }
        public override void PreInitializeReportDocument(IReportConfig reportConfig, DataSet reportData) { Record(); }
        public override void PostInitializeReportDocument(IReportConfig reportConfig, DataSet reportData) { Record(); }
        public override void PreInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries) { Record(); }
        public override void PostInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries) { Record(); }
        public override void PreInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session) { Record(); }
        public override void PostInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session) { Record(); }
        /// <summary>
        /// The three UpdateReportData overloads likewise share one Pre entry and one Post entry.
        /// </summary>
        public override void PreUpdateReportData(IReportConfig reportConfig, DataSet reportData) { Record(); }
        public override void PostUpdateReportData(IReportConfig reportConfig, DataSet reportData) { Record(); }
        public override void PreUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries) { Record(); }
        public override void PostUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries) { Record(); }
        public override void PreUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session) { Record(); }
        public override void PostUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session) { Record(); }
        /// <summary>
        /// C# requires an out parameter to be assigned before the method returns, so
        /// invalidNameCharacters is set to null; this observer reports no invalid characters for
        /// any file name.
        /// </summary>
        public override void PreIsValidReportFileName(string reportFileName, out string invalidNameCharacters) { invalidNameCharacters = null; Record(); }
        public override void PostIsValidReportFileName(string reportFileName, out string invalidNameCharacters) { invalidNameCharacters = null; Record(); }
        /// <summary>
        /// The report content bytes are ignored; only the hook name is kept.
        /// </summary>
        public override void PreAddReport(string key, ReportSource source, byte[] reportContent) { Record(); }
        public override void PostAddReport(string key, ReportSource source, byte[] reportContent) { Record(); }
        public override void PreDeleteReport(string key, ReportSource source) { Record(); }
        public override void PostDeleteReport(string key, ReportSource source) { Record(); }
        public override void PreSaveReportToFile(string key, ReportSource source, string path) { Record(); }
        public override void PostSaveReportToFile(string key, ReportSource source, string path) { Record(); }
        public override void PreCreateReportsRegistry() { Record(); }
        public override void PostCreateReportsRegistry() { Record(); }
        /// <summary>
        /// Default parameter values on an override apply only when the call is made through a
        /// RecordingObserver reference; calls through the base type use the base's defaults.
        /// </summary>
        public override void PreGetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true) { Record(); }
        public override void PostGetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true) { Record(); }
        public override void PreCreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true) { Record(); }
        public override void PostCreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true) { Record(); }
        /// <summary>
        /// The schedule hooks take a DBSession and a schedule or id but record only their names, so
        /// no database work happens in them.
        /// </summary>
        public override void PreGetReportSchedule(DBSession session, object id) { Record(); }
        public override void PostGetReportSchedule(DBSession session, object id) { Record(); }
        public override void PreDeleteReportSchedule(DBSession session, ReportSchedule o) { Record(); }
        public override void PostDeleteReportSchedule(DBSession session, ReportSchedule o) { Record(); }
        public override void PrePersistReportSchedule(DBSession session, ReportSchedule o) { Record(); }
        public override void PostPersistReportSchedule(DBSession session, ReportSchedule o) { Record(); }
        public override void PreGetAllEnabledReportSchedules(DBSession session) { Record(); }
        public override void PostGetAllEnabledReportSchedules(DBSession session) { Record(); }
    }
}
