namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Represents a column field in the report data set to be filtered.
    /// </summary>
    public class ReportField
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="columnName">Report data set column name.</param>
        public ReportField(string columnName)
        {
            _columnName = columnName;
        }

        /// <summary>
        /// Report data set column name.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        private string _columnName;
    }
}
