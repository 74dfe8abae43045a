using System;
using System.Data;
using BrariVan.Core.BOM.Reporting;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// A report: its key, its document and the data given to it.
    /// </summary>
    public interface IReportConfig : IDisposable
    {
        /// <summary>
        /// The key of the report; null for a report created from a document object or stream.
        /// </summary>
        string ReportKey { get; }

        /// <summary>
        /// The type of the report document, RPT or EXCEL.
        /// </summary>
        ReportType ReportType { get; }

        /// <summary>
        /// The report document: a ReportDocument for RPT, an XLWorkbook for EXCEL; loaded again after Close.
        /// </summary>
        object ReportDocument { get; }

        /// <summary>
        /// The data given to the report, or null.
        /// </summary>
        DataSet ReportData { get; set; }

        /// <summary>
        /// Closes the report document and releases its resources.
        /// </summary>
        void Close();
    }
}
