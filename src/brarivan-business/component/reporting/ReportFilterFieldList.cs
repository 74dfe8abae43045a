using System.Collections.Generic;

namespace BrariVan.Business.Reporting
{
    public class ReportFilterFieldList : List<ReportFilterField>
    {
        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ReportFilterFieldList()
        {
        }

        /// <summary>
        /// List of the specified collection.
        /// </summary>
        public ReportFilterFieldList(IEnumerable<ReportFilterField> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Builds a list of the specified capacity.
        /// </summary>
        public ReportFilterFieldList(int capacity)
            : base(capacity)
        {
        }

        #endregion
    }
}
