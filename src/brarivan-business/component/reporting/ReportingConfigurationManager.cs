using System;
using System.IO;
using System.Xml.Linq;
using BrariVan.Core.Configuration;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Reads the Reporting component's settings from its configuration.
    /// </summary>
    public class ReportingConfigurationManager
    {
        /// <summary>
        /// The implementation and observer classes that the factory creates.
        /// </summary>
        public DeploymentSpec DeploymentSpec
        {
            get { return new DeploymentSpec(Reporting.Configuration); }
        }

        /// <summary>
        /// The framework storage folder, relative to the application's base folder.
        /// </summary>
        public string ReportStorage
        {
            get { return Path.Combine(AppContext.BaseDirectory, (string)Reporting.Configuration.Element("ReportStorage")); }
        }

        /// <summary>
        /// The SQLite connection string of the report database.
        /// </summary>
        public string ConnectionString
        {
            get { return (string)Reporting.Configuration.Element("ConnectionString"); }
        }

        /// <summary>
        /// The Reports element: one Report element a report, or null when the configuration has none.
        /// </summary>
        public XElement Reports
        {
            get { return Reporting.Configuration.Element("Reports"); }
        }
    }
}
