/*
 * Holds one report's key, type, data set and document object. The document is either given by the
 * caller or loaded at once from the path: RPT files become a Crystal ReportDocument and other
 * types become a ClosedXML workbook. Any load failure becomes ReportingException
 * UnableToCreateReportDocument. Close releases the document and clears it, and the ReportDocument
 * getter then reloads it from the path. A config can therefore be closed after each export and
 * used again.
 */
using System;
using System.Data;
using BrariVan.Core.BOM.Reporting;
using ClosedXML.Excel;
using CrystalDecisions.CrystalReports.Engine;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// A report document loaded from its file, or given as an object.
    /// </summary>
    public class ReportConfig : IReportConfig
    {
        /// <summary>
        /// Creates the report configuration.
        /// </summary>
        public ReportConfig(ReportType reportType, string reportKey, string path, object reportDocument)
        {
            ReportType = reportType;
            ReportKey = reportKey;
            _path = path;
            // Loading eagerly means that a missing or unreadable file fails when the config is
            // built, not when it is first used.
            _reportDocument = reportDocument ?? LoadDocument();
        }

        public string ReportKey { get; }

        public ReportType ReportType { get; }

        public DataSet ReportData { get; set; }

        public object ReportDocument
        {
            get
            {
                // The document is null only after Close, so this reloads a fresh copy from the
                // file; any data applied before Close is not on it.
                if (_reportDocument == null)
                {
                    _reportDocument = LoadDocument();
                }
                return _reportDocument;
            }
        }

        public void Close()
        {
            // A Crystal document is closed first; a workbook, or any document that implements
            // IDisposable, is then disposed.
            ReportDocument document = _reportDocument as ReportDocument;
            if (document != null)
            {
                document.Close();
            }
            IDisposable workbook = _reportDocument as IDisposable;
            if (workbook != null)
            {
                workbook.Dispose();
            }
            // Clearing the reference is what makes the getter reload on the next access.
            _reportDocument = null;
        }

        public void Dispose()
        {
            Close();
        }

        private object LoadDocument()
        {
            try
            {
                if (ReportType == ReportType.RPT)
                {
                    ReportDocument document = new ReportDocument();
                    document.Load(_path);
                    return document;
                }
                return new XLWorkbook(_path);
            }
            catch (Exception ex)
            {
                throw new ReportingException(ex, ReportingErrorCode.UnableToCreateReportDocument);
            }
        }

        private readonly string _path;
        private object _reportDocument;
    }
}
