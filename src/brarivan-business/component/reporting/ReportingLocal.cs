/*
 * The Reporting component's working methods, with the observer as an optional hook around each
 * call. Report configs come either from the configured Reports element or from the caller, and
 * every path is checked for a matching extension and an existing file. Report data comes from a
 * DataSet or from SQL queries run on a DBSession. The data is kept on the config, so CreateReport
 * can filter a copy of it and apply it again before exporting. RPT documents export as Text and
 * workbooks as .xlsx bytes. Schedule calls pass straight through to ReportScheduleDAO, and the
 * credentials from OnInit supply the database user name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using ClosedXML.Excel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FilterOperator = BrariVan.Business.Reporting.ReportFilterField.FilterOperator;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// The Reporting component as ReportingFactory creates it. Every public call runs the
    /// observer's Pre method, its work, then the observer's Post method.
    /// </summary>
    public class ReportingLocal : Reporting
    {
        #region Component Lifecycle

        public override void OnDispose()
        {
        }

        public override void OnInit(object initData)
        {
            // If initData is not SecurityCredentials this stores null, and a later logon with a
            // session token fails with UnableToSetDatabaseLogin.
            _credentials = initData as SecurityCredentials;
        }

        public override void OnReinit(object initData)
        {
            OnInit(initData);
        }

        public override void OnRegister()
        {
        }

        public override void OnRelease()
        {
        }

        public override InstanceInformation GetInstanceInformation()
        {
            // The name comes from the attribute on the Reporting base type, not on this class.
            ComponentNameAttribute component = (ComponentNameAttribute)Attribute.GetCustomAttribute(typeof(Reporting), typeof(ComponentNameAttribute));
            return new InstanceInformation(component.Name, ComponentInstanceType.Local, Host, Port);
        }

        public override void Dispose()
        {
            OnDispose();
        }

        #endregion

        #region Public Methods

        public override IReportConfig CreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner)
        {
            Observe(o => o.PreCreateReportConfig(type, source, key, title, owner));
            // Title and owner only reach the observer; NewReportConfig checks the extension and
            // that the file exists.
            IReportConfig reportConfig = NewReportConfig(type, source, key);
            Observe(o => o.PostCreateReportConfig(type, source, key, title, owner));
            return reportConfig;
        }

        public override IReportConfig CreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner)
        {
            Observe(o => o.PreCreateReportConfig(type, source, reportDocument, title, owner));
            IReportConfig reportConfig;
            Stream stream = reportDocument as Stream;
            if (stream != null)
            {
                // The engine loads a report from a file only
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + GetExtension(type));
                using (FileStream file = File.Create(path))
                {
                    stream.CopyTo(file);
                }
                reportConfig = new ReportConfig(type, null, path, null);
            }
            else if (type == ReportType.RPT ? reportDocument is ReportDocument : reportDocument is XLWorkbook)
            {
                reportConfig = new ReportConfig(type, null, null, reportDocument);
            }
            else
            {
                throw new ReportingException(ReportingErrorCode.WrongReportObjectType);
            }
            Observe(o => o.PostCreateReportConfig(type, source, reportDocument, title, owner));
            return reportConfig;
        }

        public override void InitializeReportDocument(IReportConfig reportConfig, string sessionToken)
        {
            Observe(o => o.PreInitializeReportDocument(reportConfig, sessionToken));
            // Only Crystal documents can log on, so workbook configs throw WrongReportObjectType.
            ReportDocument document = reportConfig.ReportDocument as ReportDocument;
            if (document == null)
            {
                throw new ReportingException(ReportingErrorCode.WrongReportObjectType);
            }
            try
            {
                // The session token is passed as the logon password, and the user name comes from
                // the credentials stored by OnInit.
                document.SetDatabaseLogon(_credentials.UserName, sessionToken);
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToSetDatabaseLogin);
            }
            try
            {
                document.VerifyDatabase();
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToVerifyDatabase);
            }
            Observe(o => o.PostInitializeReportDocument(reportConfig, sessionToken));
        }

        public override void InitializeReportDocument(IReportConfig reportConfig, DataSet reportData)
        {
            Observe(o => o.PreInitializeReportDocument(reportConfig, reportData));
            // The data set is applied to the document and also kept on the config, so CreateReport
            // can filter and apply it again later.
            SetReportData(reportConfig, reportData);
            Observe(o => o.PostInitializeReportDocument(reportConfig, reportData));
        }

        public override void InitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries)
        {
            Observe(o => o.PreInitializeReportDocument(reportConfig, tableQueries));
            // A null session makes SetReportData open its own session from the configured
            // connection string and dispose it afterwards.
            SetReportData(reportConfig, tableQueries, null);
            Observe(o => o.PostInitializeReportDocument(reportConfig, tableQueries));
        }

        public override void InitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session)
        {
            Observe(o => o.PreInitializeReportDocument(reportConfig, tableQueries, session));
            SetReportData(reportConfig, tableQueries, session);
            Observe(o => o.PostInitializeReportDocument(reportConfig, tableQueries, session));
        }

        public override void UpdateReportData(IReportConfig reportConfig, DataSet reportData)
        {
            Observe(o => o.PreUpdateReportData(reportConfig, reportData));
            SetReportData(reportConfig, reportData);
            Observe(o => o.PostUpdateReportData(reportConfig, reportData));
        }

        public override void UpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries)
        {
            Observe(o => o.PreUpdateReportData(reportConfig, tableQueries));
            SetReportData(reportConfig, tableQueries, null);
            Observe(o => o.PostUpdateReportData(reportConfig, tableQueries));
        }

        public override void UpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session)
        {
            Observe(o => o.PreUpdateReportData(reportConfig, tableQueries, session));
            SetReportData(reportConfig, tableQueries, session);
            Observe(o => o.PostUpdateReportData(reportConfig, tableQueries, session));
        }

        public override bool IsValidReportFileName(string reportFileName, out string invalidNameCharacters)
        {
            string observed;
            if (Observer != null)
            {
                // The observer's out value is discarded; only the intersection below is returned.
                Observer.PreIsValidReportFileName(reportFileName, out observed);
            }
            // Intersect yields each invalid character once, in the order of its first occurrence;
            // on Windows "q1/q2?.rpt" gives "/?" and returns false.
            invalidNameCharacters = new string(reportFileName.Intersect(Path.GetInvalidFileNameChars()).ToArray());
            if (Observer != null)
            {
                Observer.PostIsValidReportFileName(reportFileName, out observed);
            }
            return invalidNameCharacters.Length == 0;
        }

        public override void AddReport(string key, ReportSource source, byte[] reportContent)
        {
            Observe(o => o.PreAddReport(key, source, reportContent));
            string path = GetReportPath(key, source);
            // The folder is created if it is missing, and WriteAllBytes overwrites a file that is
            // already there.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, reportContent);
            Observe(o => o.PostAddReport(key, source, reportContent));
        }

        public override void DeleteReport(string key, ReportSource source)
        {
            Observe(o => o.PreDeleteReport(key, source));
            // GetStoredReportPath throws ReportFileNotFound before the delete if there is no file.
            File.Delete(GetStoredReportPath(key, source));
            Observe(o => o.PostDeleteReport(key, source));
        }

        public override void SaveReportToFile(string key, ReportSource source, string path)
        {
            Observe(o => o.PreSaveReportToFile(key, source, path));
            File.Copy(GetStoredReportPath(key, source), path, true);
            Observe(o => o.PostSaveReportToFile(key, source, path));
        }

        public override ReportsRegistry CreateReportsRegistry()
        {
            Observe(o => o.PreCreateReportsRegistry());
            // A configuration without a Reports element throws ReportsConfigurationMissing; an
            // empty element gives an empty registry.
            XElement reports = ConfigurationManager.Reports;
            if (reports == null)
            {
                throw new ReportingException(ReportingErrorCode.ReportsConfigurationMissing);
            }
            ReportsRegistry reportsRegistry = new ReportsRegistry();
            foreach (XElement report in reports.Elements("Report"))
            {
                string key = (string)report.Attribute("Key");
                // Keys must be unique: a second Report element with the same Key throws
                // ReportKeyAlreadyExists.
                if (reportsRegistry.ReportConfigs.Contains(key))
                {
                    throw new ReportingException(ReportingErrorCode.ReportKeyAlreadyExists);
                }
                // Type and Source must be exact enum names such as RPT or FrameworkStorage; any
                // other value throws an ArgumentException from Enum.Parse, not wrapped. Every
                // document is loaded here, so each listed file must exist.
                reportsRegistry.ReportConfigs.Add(NewReportConfig(Enum.Parse<ReportType>((string)report.Attribute("Type")),
                    Enum.Parse<ReportSource>((string)report.Attribute("Source")), key));
            }
            Observe(o => o.PostCreateReportsRegistry());
            return reportsRegistry;
        }

        public override int GetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true)
        {
            Observe(o => o.PreGetReportParameterCount(reportConfig, releaseResources));
            int count = 0;
            // A workbook has no parameters and counts 0.
            ReportDocument document = reportConfig.ReportDocument as ReportDocument;
            if (document != null)
            {
                count = document.ParameterFields.Count;
            }
            if (releaseResources)
            {
                // Closing drops the loaded document; the next access to ReportDocument reloads it
                // from the file.
                reportConfig.Close();
            }
            Observe(o => o.PostGetReportParameterCount(reportConfig, releaseResources));
            return count;
        }

        public override Stream CreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true)
        {
            Observe(o => o.PreCreateReport(reportsRegistry, reportKey, filters, releaseResources));
            if (!reportsRegistry.ReportConfigs.Contains(reportKey))
            {
                throw new ReportingException(ReportingErrorCode.ReportNotFoundInConfiguration, reportKey);
            }
            IReportConfig reportConfig = reportsRegistry.ReportConfigs[reportKey];
            // Filtering works on a copy, so the stored data stays whole and each call starts again
            // from the full rows.
            DataSet reportData = reportConfig.ReportData;
            if (filters != null && filters.Count > 0)
            {
                reportData = Filter(reportData, filters);
            }
            if (reportData != null)
            {
                // Data is applied again on every call because a closed document reloads without
                // data. Without a filter this also replaces rows left by an earlier filtered call.
                // A null ReportData with filters fails in Filter as UnableToApplyFilter.
                ApplyData(reportConfig.ReportDocument, reportData);
            }
            // The export has to run before Close releases the document.
            Stream report = Export(reportConfig.ReportDocument);
            if (releaseResources)
            {
                reportConfig.Close();
            }
            Observe(o => o.PostCreateReport(reportsRegistry, reportKey, filters, releaseResources));
            return report;
        }

        #endregion

        #region Public Properties

        public override AbstractReportingObserver Observer { get; set; }

        public override string Host { get; set; }

        public override int Port { get; set; }

        #endregion

        #region Custom Methods

        public override ReportSchedule GetReportSchedule(DBSession session, object id)
        {
            Observe(o => o.PreGetReportSchedule(session, id));
            ReportSchedule schedule = ReportScheduleDAO.Retrieve(session, id);
            Observe(o => o.PostGetReportSchedule(session, id));
            return schedule;
        }

        public override void DeleteReportSchedule(DBSession session, ReportSchedule o)
        {
            // The parameter is named o, so these lambdas name the observer explicitly.
            Observe(observer => observer.PreDeleteReportSchedule(session, o));
            ReportScheduleDAO.Delete(session, o);
            Observe(observer => observer.PostDeleteReportSchedule(session, o));
        }

        public override void PersistReportSchedule(DBSession session, ReportSchedule o)
        {
            Observe(observer => observer.PrePersistReportSchedule(session, o));
            ReportScheduleDAO.Persist(session, o);
            Observe(observer => observer.PostPersistReportSchedule(session, o));
        }

        public override ReportScheduleCollection GetAllEnabledReportSchedules(DBSession session)
        {
            Observe(o => o.PreGetAllEnabledReportSchedules(session));
            ReportScheduleCollection schedules = ReportScheduleDAO.GetAllEnabledSchedules(session);
            Observe(o => o.PostGetAllEnabledReportSchedules(session));
            return schedules;
        }

        #endregion

        #region Private Methods

        private void Observe(Action<AbstractReportingObserver> call)
        {
            // With no observer set, the Pre and Post hooks are skipped and the work still runs.
            if (Observer != null)
            {
                call(Observer);
            }
        }

        private static string GetExtension(ReportType type)
        {
            return type == ReportType.RPT ? ".rpt" : ".xlsx";
        }

        private static string GetReportPath(string key, ReportSource source)
        {
            if (source == ReportSource.FrameworkStorage)
            {
                // With storage at /app/Reports and key a.rpt this gives /app/Reports/a.rpt. A
                // FileSystem key is used as the path itself.
                return Path.Combine(ConfigurationManager.ReportStorage, key);
            }
            return key;
        }

        private static string GetStoredReportPath(string key, ReportSource source)
        {
            string path = GetReportPath(key, source);
            if (!File.Exists(path))
            {
                throw new ReportingException(ReportingErrorCode.ReportFileNotFound, key);
            }
            return path;
        }

        private static IReportConfig NewReportConfig(ReportType type, ReportSource source, string key)
        {
            // The extension is compared ignoring case, so "Sales.RPT" passes for RPT while
            // "sales.xls" for EXCEL throws WrongReportFileType before the file check.
            if (!string.Equals(Path.GetExtension(key), GetExtension(type), StringComparison.OrdinalIgnoreCase))
            {
                throw new ReportingException(ReportingErrorCode.WrongReportFileType, key);
            }
            return new ReportConfig(type, key, GetStoredReportPath(key, source), null);
        }

        private static void SetReportData(IReportConfig reportConfig, DataSet reportData)
        {
            ApplyData(reportConfig.ReportDocument, reportData);
            reportConfig.ReportData = reportData;
        }

        private static void SetReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session)
        {
            // Each query becomes one table, named by its TableName and kept in query order.
            DataSet reportData = new DataSet();
            DBSession querySession = session;
            try
            {
                if (querySession == null)
                {
                    // The session is opened inside the try, so connection failures are also
                    // wrapped as UnableToApplyDataSet.
                    querySession = new DBSession(ConfigurationManager.ConnectionString);
                }
                foreach (ReportTableQuery tableQuery in tableQueries)
                {
                    DataTable table = querySession.ExecuteQuery(tableQuery.Query);
                    table.TableName = tableQuery.TableName;
                    reportData.Tables.Add(table);
                }
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToApplyDataSet);
            }
            finally
            {
                // Only a session opened here is disposed; a caller's session stays open.
                if (session == null && querySession != null)
                {
                    querySession.Dispose();
                }
            }
            // This call is outside the try because ApplyData wraps its own errors.
            SetReportData(reportConfig, reportData);
        }

        private static void ApplyData(object reportDocument, DataSet reportData)
        {
            try
            {
                ReportDocument document = reportDocument as ReportDocument;
                if (document != null)
                {
                    document.SetDataSource(reportData);
                    return;
                }
                // A workbook holds one worksheet a table
                XLWorkbook workbook = (XLWorkbook)reportDocument;
                foreach (DataTable table in reportData.Tables)
                {
                    if (workbook.Worksheets.Contains(table.TableName))
                    {
                        workbook.Worksheets.Delete(table.TableName);
                    }
                    workbook.Worksheets.Add(table);
                }
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToApplyDataSet);
            }
        }

        private static Stream Export(object reportDocument)
        {
            ReportDocument document = reportDocument as ReportDocument;
            if (document != null)
            {
                return document.ExportToStream(ExportFormatType.Text);
            }
            MemoryStream stream = new MemoryStream();
            ((XLWorkbook)reportDocument).SaveAs(stream);
            // The stream is rewound so the caller reads the workbook from its first byte.
            stream.Position = 0;
            return stream;
        }

        private static DataSet Filter(DataSet reportData, ReportFilterFieldList filters)
        {
            // Filters A, B with Join Or, and C with Join And build "((A) Or B) And C". Every Join,
            // the first one included, must be And or Or, though the first filter's Join is never
            // used.
            string rowFilter = string.Empty;
            try
            {
                foreach (ReportFilterField filter in filters)
                {
                    if (filter.Join != FilterOperator.And && filter.Join != FilterOperator.Or)
                    {
                        throw new ReportingException(ReportingErrorCode.InvalidJoinOperator);
                    }
                    if (rowFilter.Length > 0)
                    {
                        rowFilter = "(" + rowFilter + ") " + filter.Join + " ";
                    }
                    rowFilter += GetCondition(filter);
                }
                DataSet filteredData = new DataSet();
                foreach (DataTable table in reportData.Tables)
                {
                    // The same filter is applied to every table, so a table without the filtered
                    // column fails. That error becomes UnableToApplyFilter carrying the filter
                    // text.
                    filteredData.Tables.Add(new DataView(table, rowFilter, null, DataViewRowState.CurrentRows).ToTable());
                }
                return filteredData;
            }
            catch (BaseException)
            {
                // BaseException is rethrown as it is; any other exception becomes
                // UnableToApplyFilter with the row filter built so far.
                throw;
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToApplyFilter, rowFilter);
            }
        }

        private static string GetCondition(ReportFilterField filter)
        {
            // Brackets let a name such as "Unit Price" be used as [Unit Price].
            string column = "[" + filter.ColumnName + "]";
            // Converting to text lets the blank and LIKE tests work on non-text columns.
            string text = "Convert(" + column + ", 'System.String')";
            string comparison;
            if (Comparisons.TryGetValue(filter.Operator, out comparison))
            {
                // Amount as int, GreaterThan and "15" give "[Amount] > 15".
                return column + comparison + FormatValue(filter);
            }
            switch (filter.Operator)
            {
                case FilterOperator.Blanks:
                    // IsNull turns DBNull into '', so null and empty values both count as blank.
                    return "IsNull(" + text + ", '') = ''";
                case FilterOperator.NonBlanks:
                    return "IsNull(" + text + ", '') <> ''";
                case FilterOperator.Like:
                    // The value is only quoted, so any * or % wildcards come from the caller.
                    return text + " LIKE " + Quote(filter.Value);
                case FilterOperator.NotLike:
                    return "NOT " + text + " LIKE " + Quote(filter.Value);
            }
            // Any operator outside the six comparisons and these four throws UnableToApplyFilter.
            throw new ReportingException(ReportingErrorCode.UnableToApplyFilter, filter.ColumnName + " " + filter.Operator);
        }

        private static string FormatValue(ReportFilterField filter)
        {
            // The conversion uses the invariant culture, so "3.5" as double formats back as 3.5; a
            // value that cannot convert throws, and Filter wraps that error.
            object value = Convert.ChangeType(filter.Value, filter.ColumnType, CultureInfo.InvariantCulture);
            if (value is string)
            {
                return Quote((string)value);
            }
            if (value is DateTime)
            {
                // A date literal goes between # marks, in month/day/year order.
                return "#" + ((DateTime)value).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Quote(string value)
        {
            // Doubling quotes keeps the literal closed: it's becomes 'it''s'.
            return "'" + value.Replace("'", "''") + "'";
        }

        #endregion

        #region Members

        /// <summary>
        /// The six operators that compare the column with a typed value; each operator is padded
        /// with spaces so it can sit between the column and the value.
        /// </summary>
        private static readonly Dictionary<FilterOperator, string> Comparisons = new Dictionary<FilterOperator, string>
        {
            { FilterOperator.EqualTo, " = " },
            { FilterOperator.NotEqualTo, " <> " },
            { FilterOperator.GreaterThan, " > " },
            { FilterOperator.GreaterThanEqualTo, " >= " },
            { FilterOperator.LessThan, " < " },
            { FilterOperator.LessThanEqualTo, " <= " }
        };

        private SecurityCredentials _credentials;

        #endregion
    }
}
