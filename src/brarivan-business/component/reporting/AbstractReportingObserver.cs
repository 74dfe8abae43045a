/*
 * Declares the hook points an observer can implement around each operation of the Reporting
 * component, whose Observer property holds an instance of this type. Every operation, including
 * each overload and the report-schedule data methods, gets a Pre and a Post method with the same
 * parameter list as the operation. No hook returns a value. The Post hooks receive only the
 * operation's inputs, so an observer sees none of the operations' return values: no config,
 * stream, count or bool. A concrete observer must override every member, since all are abstract.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.DataAccess;

namespace BrariVan.Business.Reporting
{
    [DebuggerNonUserCode()]
    public abstract class AbstractReportingObserver
    {
        /// <summary>
        /// The string overload receives a key that names the report on the file system or in
        /// framework storage. The object overload below receives the report document itself, and
        /// overrides must be written for both.
        /// </summary>
        public abstract void PreCreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner);
        public abstract void PostCreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner);
        public abstract void PreCreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner);
        public abstract void PostCreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner);
        /// <summary>
        /// Four overload pairs cover the ways a document can be filled: a session token, a ready
        /// DataSet, table queries alone, or table queries with an explicit DBSession.
        /// </summary>
        public abstract void PreInitializeReportDocument(IReportConfig reportConfig, string sessionToken);
        public abstract void PostInitializeReportDocument(IReportConfig reportConfig, string sessionToken);
        public abstract void PreInitializeReportDocument(IReportConfig reportConfig, DataSet reportData);
        public abstract void PostInitializeReportDocument(IReportConfig reportConfig, DataSet reportData);
        public abstract void PreInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);
        public abstract void PostInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);
        public abstract void PreInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);
        public abstract void PostInitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);
        public abstract void PreUpdateReportData(IReportConfig reportConfig, DataSet reportData);
        public abstract void PostUpdateReportData(IReportConfig reportConfig, DataSet reportData);
        public abstract void PreUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);
        public abstract void PostUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);
        public abstract void PreUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);
        public abstract void PostUpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);
        /// <summary>
        /// Because invalidNameCharacters is an out parameter, every override of both hooks must
        /// assign it before returning, even when the observer has nothing to report.
        /// </summary>
        public abstract void PreIsValidReportFileName(string reportFileName, out string invalidNameCharacters);
        public abstract void PostIsValidReportFileName(string reportFileName, out string invalidNameCharacters);

        public abstract void PreAddReport(string key, ReportSource source, byte[] reportContent);
        public abstract void PostAddReport(string key, ReportSource source, byte[] reportContent);

        public abstract void PreDeleteReport(string key, ReportSource source);
        public abstract void PostDeleteReport(string key, ReportSource source);

        public abstract void PreSaveReportToFile(string key, ReportSource source, string path);
        public abstract void PostSaveReportToFile(string key, ReportSource source, string path);

        public abstract void PreCreateReportsRegistry();
        public abstract void PostCreateReportsRegistry();

        /// <summary>
        /// Default values on these parameters come from the type the call is made through. A caller
        /// holding an AbstractReportingObserver therefore gets true even if an override declares
        /// another default.
        /// </summary>
        public abstract void PreGetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true);
        public abstract void PostGetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true);

        public abstract void PreCreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true);
        public abstract void PostCreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true);

        #region Component-Specific
        /// <summary>
        /// These schedule hooks match the four DAO-backed methods declared on Reporting and receive
        /// the same DBSession those methods take.
        /// </summary>
        public abstract void PreGetReportSchedule(DBSession session, object id);
        public abstract void PostGetReportSchedule(DBSession session, object id);
        public abstract void PreDeleteReportSchedule(DBSession session, ReportSchedule o);
        public abstract void PostDeleteReportSchedule(DBSession session, ReportSchedule o);
        public abstract void PrePersistReportSchedule(DBSession session, ReportSchedule o);
        public abstract void PostPersistReportSchedule(DBSession session, ReportSchedule o);
        public abstract void PreGetAllEnabledReportSchedules(DBSession session);
        public abstract void PostGetAllEnabledReportSchedules(DBSession session);
        #endregion
    }
}
