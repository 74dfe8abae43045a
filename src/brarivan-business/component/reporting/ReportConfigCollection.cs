using System;
using System.Collections.ObjectModel;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Keyed collection for report config objects.
    /// </summary>
    public class ReportConfigCollection : KeyedCollection<string, IReportConfig>, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportConfigCollection()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the report key as comparison object.
        /// </summary>
        /// <param name="reportConfig">The report configuration object.</param>
        protected override string GetKeyForItem(IReportConfig reportConfig)
        {
            if (reportConfig == null)
            {
                throw new ArgumentNullException("IReportConfig");
            }

            return reportConfig.ReportKey;
        }

        /// <summary>
        /// Releases resources before the collection is reclaimed by garbage collection.
        /// </summary>
        ~ReportConfigCollection()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the ReportConfigCollection instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all resources in the ReportConfigCollection.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                throw new ReportingException(ReportingErrorCode.AlreadyDisposed, ToString());
            }

            if (disposing)
            {
                ReleaseManagedResources();
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Releases all managed resources.
        /// </summary>
        private void ReleaseManagedResources()
        {
            try
            {
                foreach (IReportConfig reportConfig in this)
                {
                    reportConfig.Dispose();
                }

                Clear();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Could not successfully release resources.");
            }
        }

        #endregion

        #region Members

        private bool _isDisposed;

        #endregion
    }
}
