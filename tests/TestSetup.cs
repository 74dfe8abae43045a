/*
 * Prepares what every test relies on, once per process and before the first member is used. It
 * writes a configuration with a recording observer, a test storage folder, a database path, and
 * two report keys stored in the framework storage. It also creates the two report files in that
 * folder and deletes any old database file. Members then give the tests the component, storage
 * paths and a fixed four-row Sales data set.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using ClosedXML.Excel;
using Xunit;

// The factory resolves its classes once a process, and the tests share its configuration file
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Business.Reporting.Tests
{
    /// <summary>
    /// Writes the tests' configuration and report files once, and gets the component as a caller does.
    /// </summary>
    public static class TestSetup
    {
        static TestSetup()
        {
            // The section starts from the component's defaults and changes only what the tests
            // need.
            ConfigurationSection configuration = new ConfigurationSection(Reporting.ConfigurationDefault);
            // The assembly-qualified name lets the factory load the observer class from this test
            // assembly.
            configuration.SetElementValue("ObserverClass", typeof(RecordingObserver).AssemblyQualifiedName);
            configuration.SetElementValue("ReportStorage", "TestStorage");
            // This points at the same file the tests open with DBSession, so configured queries
            // and direct sessions see one database.
            configuration.SetElementValue("ConnectionString", "Data Source=" + DatabasePath);
            configuration.Element("Reports").Add(
                new XElement("Report", new XAttribute("Key", "sales.rpt"), new XAttribute("Type", "RPT"), new XAttribute("Source", "FrameworkStorage")),
                new XElement("Report", new XAttribute("Key", "sales.xlsx"), new XAttribute("Type", "EXCEL"), new XAttribute("Source", "FrameworkStorage")));
            Reporting.SaveConfiguration(configuration);

            Directory.CreateDirectory(Reporting.ConfigurationManager.ReportStorage);
            // The RPT file is XML with two ParameterField elements, which the parameter-count
            // tests expect to total 2.
            File.WriteAllText(StoragePath("sales.rpt"), "<Report><ParameterField Name=\"From\" /><ParameterField Name=\"To\" /></Report>");
            using (XLWorkbook workbook = new XLWorkbook())
            {
                workbook.AddWorksheet("Cover");
                workbook.SaveAs(StoragePath("sales.xlsx"));
            }
            // Removing the old database makes each run start with no tables. The tests create the
            // tables they use.
            File.Delete(DatabasePath);
        }

        public static string DatabasePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "tests.db"); }
        }

        public static Reporting GetReporting()
        {
            return ReportingFactory.GetInstance(new SecurityCredentials("tester"), "localhost", 8080);
        }

        public static string StoragePath(string fileName)
        {
            return Path.Combine(Reporting.ConfigurationManager.ReportStorage, fileName);
        }

        /// <summary>
        /// The four rows have amounts 10 to 40 in steps of 10, one per region. The filter tests
        /// rely on these values to select North and West.
        /// </summary>
        public static DataSet CreateSalesData()
        {
            DataTable sales = new DataTable("Sales");
            sales.Columns.Add("Region", typeof(string));
            sales.Columns.Add("Amount", typeof(int));
            sales.Rows.Add("North", 10);
            sales.Rows.Add("South", 20);
            sales.Rows.Add("East", 30);
            sales.Rows.Add("West", 40);
            DataSet reportData = new DataSet();
            reportData.Tables.Add(sales);
            return reportData;
        }
    }
}
