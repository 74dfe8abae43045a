using System.Collections.Generic;

namespace BrariVan.Business.Reporting
{
    public class ReportFieldList : List<ReportField>
    {
        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ReportFieldList()
        {
        }

        /// <summary>
        /// List of the specified collection.
        /// </summary>
        public ReportFieldList(IEnumerable<ReportField> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Builds a list of the specified capacity.
        /// </summary>
        public ReportFieldList(int capacity)
            : base(capacity)
        {
        }

        #endregion
    }
}
