using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BrariVan.Core.BOM.Reporting;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using BrariVan.Utility.CodeGeneration;
using BrariVan.Utility.Common.Logging;
using DefaultConfigurationManager = BrariVan.Core.Configuration.RampComponentConfiguration;

namespace BrariVan.Business.Reporting
{
    [ComponentName("Reporting")]
    [ComponentType("Component")]
    [DAOMethod("Reporting", "ReportScheduleDAO.Retrieve(DBSession,Object)", "GetReportSchedule")]
    [DAOMethod("Reporting", "ReportScheduleDAO.Delete", "DeleteReportSchedule")]
    [DAOMethod("Reporting", "ReportScheduleDAO.Persist", "PersistReportSchedule")]
    [DAOMethod("Reporting", "ReportScheduleDAO.GetAllEnabledSchedules", "GetAllEnabledReportSchedules")]

    public abstract class Reporting : IComponent
    {
        #region Factory Related

        /// <summary>
        /// The Reporting component's Logging category.
        /// </summary>
        public static LoggingCategory ServiceLoggingCategory
        {
            [DebuggerNonUserCode]
            get
            {
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory("Reporting");
                }
                return _serviceLoggingCategory;
            }
        }

        /// <summary>
        /// Reporting's ConfigurationManager.
        /// </summary>
        public static ReportingConfigurationManager ConfigurationManager
        {
            [DebuggerNonUserCode]
            get
            {
                if (_configurationManager == null)
                {
                    _configurationManager = new ReportingConfigurationManager();
                }

                return _configurationManager;
            }
        }

        #endregion

        #region Designtime Config

        /// <summary>
        /// Reporting's Config data.
        /// </summary>
        public static BrariVan.Core.Configuration.ConfigurationSection Configuration
        {
            [DebuggerNonUserCode]
            get
            {
                return DefaultConfigurationManager.GetComponentConfiguration("BrariVan.Business.Reporting");
            }
        }

        /// <summary>
        /// Reporting's Remote/Web Service Config data.
        /// </summary>
        public static BrariVan.Core.Configuration.ConfigurationSection RemoteConfiguration
        {
            [DebuggerNonUserCode]
            get
            {
                return DefaultConfigurationManager.GetComponentRemoteConfiguration("BrariVan.Business.Reporting");
            }
        }

        /// <summary>
        /// Reporting's Default Config data.
        /// </summary>
        public static BrariVan.Core.Configuration.ConfigurationSection ConfigurationDefault
        {
            [DebuggerNonUserCode]
            get
            {
                if (_componentConfigurationDefault == null)
                {
                    _componentConfigurationDefault = DefaultConfigurationManager.GetComponentConfigurationDefault("BrariVan.Business.Reporting");
                }

                return _componentConfigurationDefault;
            }
        }

        /// <summary>
        /// Persist Reporting's Config data.
        /// </summary>
        /// <param name="componentConfiguration"></param>
        public static void SaveConfiguration(BrariVan.Core.Configuration.ConfigurationSection componentConfiguration)
        {
            DefaultConfigurationManager.SaveComponentConfiguration("BrariVan.Business.Reporting", componentConfiguration);
        }

        /// <summary>
        /// Persist Reporting's Remote/Web Service Config data.
        /// </summary>
        /// <param name="componentConfiguration"></param>
        public static void SaveRemoteConfiguration(BrariVan.Core.Configuration.ConfigurationSection componentConfiguration)
        {
            DefaultConfigurationManager.SaveComponentRemoteConfiguration("BrariVan.Business.Reporting", componentConfiguration);
        }

        #endregion

        #region Component Lifecycle

        /// <summary>
        /// The component has been disposed.  This method provides the subclass an
        /// opportunity to cleanup any resources it has created.
        /// </summary>
        public abstract void OnDispose();

        /// <summary>
        /// The component has been instantiated.  This method provides the subclass an
        /// opportunity to any necessary initialization.
        /// </summary>
        /// <param name="initData">Additional initialization data.</param> 
        public abstract void OnInit(object initData);

        /// <summary>
        /// The component has been reinitialized.  This method provides the subclass an
        /// opportunity to any necessary initialization.
        /// </summary>
        /// <param name="initData">Additional initialization data.</param> 
        public abstract void OnReinit(object initData);

        /// <summary>
        /// The component has been loaded into memory.
        /// </summary>
        public abstract void OnRegister();

        /// <summary>
        /// The component is being removed from memory.
        /// </summary>
        public abstract void OnRelease();

        /// <summary>
        /// Returns the component instance information.
        /// </summary>
        public abstract InstanceInformation GetInstanceInformation();

        #endregion

        #region IDisposable
        public abstract void Dispose();
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates report configuration from external report file.
        /// </summary>
        /// <param name="type">Indicates the type of report document, RPT or EXCEL.</param>
        /// <param name="source">Indicates if the report document exists on the file system or in Ramp-hosted framework storage.  See ReportSource.</param>
        /// <param name="key">The key of the report document.  This key can refer to a location on the file system or a key that locates the report document in Ramp-hosted framework storage, depending on the ReportSource selected.</param>
        /// <param name="title">The title assigned to the report, or a null value if the report has no title.</param>
        /// <param name="owner">The owner of this report.</param>
        [ComponentMethodType("visible")]
        public abstract IReportConfig CreateReportConfig(ReportType type, ReportSource source, string key, string title, string owner);

        /// <summary>
        /// Creates report configuration from external report file.
        /// </summary>
        /// <param name="type">Indicates the type of report document, RPT or EXCEL.</param>
        /// <param name="source">Indicates if the report document exists on the file system or in Ramp-hosted framework storage.  See ReportSource.</param>
        /// <param name="reportDocument">The report object or stream that encapsulates the report design.</param>
        /// <param name="title">The title assigned to the report, or a null value if the report has no title.</param>
        /// <param name="owner">The owner of this report.</param>
        [ComponentMethodType("visible")]
        public abstract IReportConfig CreateReportConfig(ReportType type, ReportSource source, object reportDocument, string title, string owner);

        /// <summary>
        /// Initializes report document data with a security token automatically supplied by the calling application.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="sessionToken">The security token to use in queries to the database.</param>
        [ComponentMethodType("visible")]
        public abstract void InitializeReportDocument(IReportConfig reportConfig, string sessionToken);

        /// <summary>
        /// Initializes report document data with a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="reportData">The dataset to populate the report document with data.</param>
        [ComponentMethodType("visible")]
        public abstract void InitializeReportDocument(IReportConfig reportConfig, DataSet reportData);

        /// <summary>
        /// Initializes report using the table queries to create a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="tableQueries">The IEnumerable list of report table queries to associate a table name with an SQL query.</param>
        [ComponentMethodType("visible")]
        public abstract void InitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);

        /// <summary>
        /// Initializes report using the table queries to create a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="tableQueries">The IEnumerable list of report table queries to associate a table name with an SQL query.</param>
        /// <param name="session">Database session for the query.</param>
        [ComponentMethodType("visible")]
        public abstract void InitializeReportDocument(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);

        /// <summary>
        /// Updates report document data with a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="reportData">The dataset to populate the report document with data.</param>
        [ComponentMethodType("visible")]
        public abstract void UpdateReportData(IReportConfig reportConfig, DataSet reportData);

        /// <summary>
        /// Updates report using the table queries to create a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="tableQueries">The dataset to populate the report document with data.</param>
        [ComponentMethodType("visible")]
        public abstract void UpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries);

        /// <summary>
        /// Updates report using the table queries to create a dataset.
        /// </summary>
        /// <param name="reportConfig">Reference to the report configuration object.</param>
        /// <param name="tableQueries">The IEnumerable list of report table queries to associate a table name with an SQL query.</param>
        /// <param name="session">Database session for the query.</param>
        [ComponentMethodType("visible")]
        public abstract void UpdateReportData(IReportConfig reportConfig, IEnumerable<ReportTableQuery> tableQueries, DBSession session);

        /// <summary>
        /// Checks if the report file name is valid;  occurs in the Report Registry module only.  Reports
        /// that are added through ad-hoc methods do not need to check for file name validity.
        /// </summary>
        /// <param name="reportFileName">The file name to validate.</param>
        /// <param name="invalidNameCharacters">Characters in the name that made this file name invalid.</param>
        [ComponentMethodType("visible")]
        public abstract bool IsValidReportFileName(string reportFileName, out string invalidNameCharacters);

        [ComponentMethodType("visible")]
        public abstract void AddReport(string key, ReportSource source, byte[] reportContent);

        [ComponentMethodType("visible")]
        public abstract void DeleteReport(string key, ReportSource source);

        [ComponentMethodType("visible")]
        public abstract void SaveReportToFile(string key, ReportSource source, string path);

        [ComponentMethodType("visible")]
        public abstract ReportsRegistry CreateReportsRegistry();

        [ComponentMethodType("visible")]
        public abstract int GetReportParameterCount(IReportConfig reportConfig, bool releaseResources = true);

        [ComponentMethodType("visible")]
        public abstract Stream CreateReport(ReportsRegistry reportsRegistry, string reportKey, ReportFilterFieldList filters = null, bool releaseResources = true);

        #endregion

        #region Public Properties

        public abstract AbstractReportingObserver Observer { get; set; }

        public abstract string Host { get; set; }

        public abstract int Port { get; set; }

        #endregion

        #region Custom Methods

        public abstract ReportSchedule GetReportSchedule(DBSession session, object id);

        public abstract void DeleteReportSchedule(DBSession session, ReportSchedule o);

        public abstract void PersistReportSchedule(DBSession session, ReportSchedule o);

        public abstract ReportScheduleCollection GetAllEnabledReportSchedules(DBSession session);

        #endregion

        [DebuggerNonUserCode]
        protected Reporting()
        {
        }

        private static LoggingCategory _serviceLoggingCategory;
        private static ReportingConfigurationManager _configurationManager;
        private static BrariVan.Core.Configuration.ConfigurationSection _componentConfigurationDefault;
    }
}
