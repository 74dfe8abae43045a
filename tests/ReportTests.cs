/*
 * Tests the reporting component through the same instance a caller gets, using the report keys,
 * storage files and database that TestSetup writes. Most tests build a registry from the saved
 * configuration, then load each report's document with a data set, table queries or a token. They
 * then create the report and read the stream back as text or as a workbook. The remaining tests
 * cover stored report files, parameter counting, the observer, disposal and the error code that
 * each failure carries.
 */
using System;
using System.IO;
using System.Linq;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using ClosedXML.Excel;
using Xunit;
using FilterOperator = BrariVan.Business.Reporting.ReportFilterField.FilterOperator;

namespace BrariVan.Business.Reporting.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test fetches its component from
        /// the factory again.
        /// </summary>
        private readonly Reporting _reporting = TestSetup.GetReporting();

        /// <summary>
        /// Matches rows where Region is North or Amount is above 35. The second field's Or join
        /// links it to the first. Against CreateSalesData this keeps North (10) by region and West
        /// (40) by amount, and drops South (20) and East (30).
        /// </summary>
        private static ReportFilterFieldList NorthOrAbove35()
        {
            return new ReportFilterFieldList
            {
                new ReportFilterField("Region", typeof(string), FilterOperator.EqualTo, "North"),
                new ReportFilterField("Amount", typeof(int), FilterOperator.GreaterThan, "35", FilterOperator.Or)
            };
        }

        [Fact]
        public void CreateReport_FromRegistry_HoldsTheRowsMatchingFiltersJoinedByOr()
        {
            // Each key in the configured Reports section becomes an entry in ReportConfigs, so
            // both sales keys exist here.
            ReportsRegistry registry = _reporting.CreateReportsRegistry();
            _reporting.InitializeReportDocument(registry.ReportConfigs["sales.rpt"], TestSetup.CreateSalesData());
            _reporting.InitializeReportDocument(registry.ReportConfigs["sales.xlsx"], TestSetup.CreateSalesData());

            // Both reports share the same filter, so the text and the workbook must list the same
            // two rows.
            string text = new StreamReader(_reporting.CreateReport(registry, "sales.rpt", NorthOrAbove35())).ReadToEnd();
            using (XLWorkbook workbook = new XLWorkbook(_reporting.CreateReport(registry, "sales.xlsx", NorthOrAbove35())))
            {
                // The used cells in column 1 are the header followed by the two matching regions.
                Assert.Equal(new[] { "Region", "North", "West" }, workbook.Worksheet("Sales").Column(1).CellsUsed().Select(cell => cell.GetString()));
            }
            // The text report writes its title, a tab-separated header and one line per matching
            // row. Carriage returns are stripped so the comparison does not depend on the
            // platform's line endings.
            Assert.Equal("Sales\nRegion\tAmount\nNorth\t10\nWest\t40\n", text.Replace("\r", ""));
        }

        [Fact]
        public void TableQueries_FillTheReport_FromTheConfiguredDatabaseAndFromAGivenSession()
        {
            using (DBSession session = new DBSession("Data Source=" + TestSetup.DatabasePath))
            {
                // This writes to the same file that the configured ConnectionString names. The
                // table is dropped first so earlier runs leave no rows behind, and the two
                // trailing arguments supply @p0 and @p1.
                session.ExecuteCommand("DROP TABLE IF EXISTS Sales; CREATE TABLE Sales (Region TEXT, Amount INTEGER); INSERT INTO Sales VALUES (@p0, @p1)", "North", 10);
                ReportsRegistry registry = _reporting.CreateReportsRegistry();
                ReportTableQuery[] queries = { new ReportTableQuery("Sales", "SELECT Region, Amount FROM Sales") };

                // No session is passed here, so the queries run against the configured database.
                _reporting.InitializeReportDocument(registry.ReportConfigs["sales.rpt"], queries);
                Assert.Contains("North\t10", new StreamReader(_reporting.CreateReport(registry, "sales.rpt", null, false)).ReadToEnd());

                // This row is added after the first report, so it can only appear once the data is
                // reloaded.
                session.ExecuteCommand("INSERT INTO Sales VALUES ('South', 20)");
                // Reloading through the given session picks up the South row inserted just before.
                _reporting.UpdateReportData(registry.ReportConfigs["sales.rpt"], queries, session);
                Assert.Contains("South\t20", new StreamReader(_reporting.CreateReport(registry, "sales.rpt")).ReadToEnd());
            }
        }

        [Fact]
        public void SessionToken_LogsOnAnRptDocument_AndIsRefusedForAWorkbook()
        {
            ReportsRegistry registry = _reporting.CreateReportsRegistry();

            // An RPT document accepts a session token.
            _reporting.InitializeReportDocument(registry.ReportConfigs["sales.rpt"], "token");
            Assert.Same(ReportingErrorCode.UnableToVerifyDatabase, Assert.Throws<ReportingException>(
                () => _reporting.InitializeReportDocument(registry.ReportConfigs["sales.rpt"], "")).ErrorCode);
            // An EXCEL config refuses a token and reports WrongReportObjectType.
            Assert.Same(ReportingErrorCode.WrongReportObjectType, Assert.Throws<ReportingException>(
                () => _reporting.InitializeReportDocument(registry.ReportConfigs["sales.xlsx"], "token")).ErrorCode);
        }

        [Fact]
        public void IsValidReportFileName_RefusesAndNamesASlash()
        {
            string invalidNameCharacters;

            // The out argument names the offending characters, here the single slash. A space is
            // allowed, as the next call shows.
            Assert.False(_reporting.IsValidReportFileName("sales/2026.rpt", out invalidNameCharacters));
            Assert.Equal("/", invalidNameCharacters);
            Assert.True(_reporting.IsValidReportFileName("sales 2026.rpt", out invalidNameCharacters));
        }

        [Fact]
        public void StoredReport_IsAddedSavedToFileAndDeleted()
        {
            // GetTempFileName creates an empty file, which SaveReportToFile is expected to fill.
            string savedPath = Path.GetTempFileName();

            _reporting.AddReport("added.rpt", ReportSource.FrameworkStorage, new byte[] { 1, 2, 3 });
            // The file is saved before deletion, because it can only be read from storage while it
            // still exists.
            _reporting.SaveReportToFile("added.rpt", ReportSource.FrameworkStorage, savedPath);
            _reporting.DeleteReport("added.rpt", ReportSource.FrameworkStorage);

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(savedPath));
            // Deleting a FrameworkStorage report removes its file from the storage directory.
            Assert.False(File.Exists(TestSetup.StoragePath("added.rpt")));
        }

        [Fact]
        public void GetReportParameterCount_CountsTheRptParameterFields_AndReleasesTheDocument()
        {
            // The count of 2 comes from the From and To ParameterField elements that TestSetup
            // writes into sales.rpt.
            IReportConfig reportConfig = _reporting.CreateReportConfig(ReportType.RPT, ReportSource.FileSystem, TestSetup.StoragePath("sales.rpt"), "Sales", "tester");
            object document = reportConfig.ReportDocument;

            Assert.Equal(2, _reporting.GetReportParameterCount(reportConfig));
            // After counting, the config holds a different document object, meaning the loaded one
            // was released.
            Assert.NotSame(document, reportConfig.ReportDocument);
        }

        [Fact]
        public void CreateReportConfig_FromAStream_LoadsTheDocument_AndRefusesAnotherObject()
        {
            using (FileStream stream = File.OpenRead(TestSetup.StoragePath("sales.rpt")))
            {
                Assert.Equal(2, _reporting.GetReportParameterCount(_reporting.CreateReportConfig(ReportType.RPT, ReportSource.FileSystem, stream, null, null)));
            }
            // The cast to object selects the overload that takes a report object, and a string is
            // refused as one.
            AssertCode(ReportingErrorCode.WrongReportObjectType, () => _reporting.CreateReportConfig(ReportType.EXCEL, ReportSource.FileSystem, (object)"sales.xlsx", null, null));
        }

        [Fact]
        public void Observer_SeesPreAndPostOfACall()
        {
            // The cast holds because TestSetup configures RecordingObserver as the ObserverClass.
            // The list is cleared so only this test's calls are compared.
            RecordingObserver observer = (RecordingObserver)_reporting.Observer;
            observer.Calls.Clear();

            _reporting.CreateReportsRegistry();

            Assert.Equal(new[] { "PreCreateReportsRegistry", "PostCreateReportsRegistry" }, observer.Calls);
        }

        [Fact]
        public void ReportConfigCollection_DisposesItsConfigs_AndRefusesASecondDispose()
        {
            ReportsRegistry registry = _reporting.CreateReportsRegistry();
            IReportConfig reportConfig = registry.ReportConfigs["sales.rpt"];
            object document = reportConfig.ReportDocument;

            // Disposing the collection empties it and releases the document of each config it
            // held.
            registry.ReportConfigs.Dispose();

            Assert.Empty(registry.ReportConfigs);
            Assert.NotSame(document, reportConfig.ReportDocument);
            Assert.Same(ReportingErrorCode.AlreadyDisposed, Assert.Throws<ReportingException>(() => registry.ReportConfigs.Dispose()).ErrorCode);
        }

        [Fact]
        public void ReportErrors_CarryTheirCodes()
        {
            ReportsRegistry registry = _reporting.CreateReportsRegistry();
            // Setting ReportData directly gives the filter a Sales table to work on without
            // initializing a document.
            registry.ReportConfigs["sales.rpt"].ReportData = TestSetup.CreateSalesData();
            ReportFilterFieldList badJoin = NorthOrAbove35();
            // Like is a comparison operator, so using it as the join between fields is refused.
            badJoin[1].Join = FilterOperator.Like;

            AssertCode(ReportingErrorCode.ReportNotFoundInConfiguration, () => _reporting.CreateReport(registry, "unknown.rpt"));
            AssertCode(ReportingErrorCode.InvalidJoinOperator, () => _reporting.CreateReport(registry, "sales.rpt", badJoin));
            // A filter on a column that the Sales table lacks cannot be applied.
            AssertCode(ReportingErrorCode.UnableToApplyFilter, () => _reporting.CreateReport(registry, "sales.rpt",
                new ReportFilterFieldList { new ReportFilterField("Missing", typeof(string), FilterOperator.EqualTo, "x") }));
            // An EXCEL config pointed at an .rpt file is refused by type.
            AssertCode(ReportingErrorCode.WrongReportFileType, () => _reporting.CreateReportConfig(ReportType.EXCEL, ReportSource.FrameworkStorage, "sales.rpt", null, null));
            AssertCode(ReportingErrorCode.ReportFileNotFound, () => _reporting.CreateReportConfig(ReportType.RPT, ReportSource.FrameworkStorage, "missing.rpt", null, null));
        }

        [Fact]
        public void CreateReportsRegistry_RefusesMissingReportsAndADuplicateKey()
        {
            // The original section is kept so the finally block can restore it. The tests share
            // one configuration file, so later tests need the Reports entries back.
            ConfigurationSection configuration = Reporting.Configuration;
            try
            {
                ConfigurationSection changed = new ConfigurationSection(configuration);
                changed.Element("Reports").Remove();
                Reporting.SaveConfiguration(changed);
                AssertCode(ReportingErrorCode.ReportsConfigurationMissing, () => _reporting.CreateReportsRegistry());

                changed = new ConfigurationSection(configuration);
                // LINQ to XML copies an element that already has a parent, so this adds a second
                // Report carrying the first entry's Key.
                changed.Element("Reports").Add(changed.Element("Reports").Element("Report"));
                Reporting.SaveConfiguration(changed);
                AssertCode(ReportingErrorCode.ReportKeyAlreadyExists, () => _reporting.CreateReportsRegistry());
            }
            finally
            {
                Reporting.SaveConfiguration(configuration);
            }
        }

        /// <summary>
        /// The codes are compared by reference, so each error code is expected to be a single
        /// shared instance.
        /// </summary>
        private static void AssertCode(ErrorCode code, Action call)
        {
            Assert.Same(code, Assert.Throws<ReportingException>(call).ErrorCode);
        }
    }
}
