namespace BrariVan.Core.BOM.Reporting
{
    /// <summary>
    /// The kind of a report document: a Crystal Reports .rpt file or an Excel .xlsx workbook.
    /// </summary>
    public enum ReportType
    {
        RPT,
        EXCEL
    }

    /// <summary>
    /// Where a report document is kept: a file system path, or a file name in framework storage.
    /// </summary>
    public enum ReportSource
    {
        FileSystem,
        FrameworkStorage
    }

    /// <summary>
    /// Associates a report table name with the SQL query that fills it.
    /// </summary>
    public class ReportTableQuery
    {
        /// <summary>
        /// Creates the table query.
        /// </summary>
        public ReportTableQuery(string tableName, string query)
        {
            TableName = tableName;
            Query = query;
        }

        /// <summary>
        /// The report table name.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// The SQL query.
        /// </summary>
        public string Query { get; set; }
    }
}
