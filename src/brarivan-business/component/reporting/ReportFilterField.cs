using System;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Represents a column in the report data set to be filtered and may have one or more filter values associated with it.
    /// </summary>
    public class ReportFilterField : ReportField
    {
        #region Enumerations

        public enum FilterOperator
        {
            Undefined,
            And,
            Or,
            EqualTo,
            NotEqualTo,
            GreaterThan,
            GreaterThanEqualTo,
            LessThan,
            LessThanEqualTo,
            Blanks,
            NonBlanks,
            Like,
            NotLike
        }

        #endregion

        /// <summary>
        /// Initializes a new default instance.
        /// </summary>
        /// <param name="columnName">Report data set column name.</param>
        /// <param name="columnType">Report data set column type.</param>
        /// <param name="filterOperator">Filter relational operator.</param>
        /// <param name="value">Filter value.</param>
        public ReportFilterField(string columnName, Type columnType, FilterOperator filterOperator, string value)
            : base(columnName)
        {
            _columnType = columnType;
            _operator = filterOperator;
            _value = value;
            _join = FilterOperator.And;
        }

        /// <summary>
        /// Initializes a new wth boolean join operator instance.
        /// </summary>
        /// <param name="columnName">Report data set column name.</param>
        /// <param name="columnType">Report data set column type.</param>
        /// <param name="filterOperator">Filter relational operator.</param>
        /// <param name="value">Filter value.</param>
        /// <param name="join">Boolean join operator.</param>
        public ReportFilterField(string columnName, Type columnType, FilterOperator filterOperator, string value, FilterOperator join)
            : base(columnName)
        {
            _columnType = columnType;
            _join = join;
            _operator = filterOperator;
            _value = value;
        }

        /// <summary>
        /// Filter relational operator.
        /// </summary>
        public FilterOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// Filter value.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Filter Type.
        /// </summary>
        public Type ColumnType
        {
            get { return _columnType; }
            set { _columnType = value; }
        }

        /// <summary>
        /// Join Operator for multiple filter values.
        /// </summary>
        public FilterOperator Join
        {
            get { return _join; }
            set { _join = value; }
        }

        private FilterOperator _operator;
        private string _value;
        private Type _columnType;
        private FilterOperator _join;
    }
}
