/*
 * Defines the fixed set of error codes the Reporting component raises, each paired with a default
 * message through DefaultErrorMessageAttribute. The codes are static readonly instances built
 * once, when the type is first used. The private constructor means no other code can create more,
 * so callers refer to these fields. Messages containing {0} expect one argument when the error is
 * raised; ReportConfigCollection.Dispose, for instance, raises AlreadyDisposed with its own
 * ToString() text.
 */
using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Reporting
{
    /// <summary>
    /// Marks the type as serializable, so codes can be serialized along with objects that hold
    /// them. The sealed modifier keeps subclasses from adding codes outside this list.
    /// </summary>
    [Serializable()]
    public sealed class ReportingErrorCode : ErrorCode
    {
        /// <summary>
        /// Code strings run from Business.Reporting.001 upward in declaration order, so a new code
        /// takes the next unused number to keep every string unique.
        /// </summary>
        [DefaultErrorMessageAttribute("The specified report file {0} is not a supported file type.")]
        public static readonly ReportingErrorCode WrongReportFileType = new ReportingErrorCode("Business.Reporting.001");

        [DefaultErrorMessageAttribute("The specified report file {0} cannot be found.")]
        public static readonly ReportingErrorCode ReportFileNotFound = new ReportingErrorCode("Business.Reporting.002");

        [DefaultErrorMessageAttribute("The application was unable to create a report document.")]
        public static readonly ReportingErrorCode UnableToCreateReportDocument = new ReportingErrorCode("Business.Reporting.003");

        [DefaultErrorMessageAttribute("The application was unable to apply the filter {0} to the report document.")]
        public static readonly ReportingErrorCode UnableToApplyFilter = new ReportingErrorCode("Business.Reporting.004");

        [DefaultErrorMessageAttribute("The application was unable to apply the sort order on {0} to the report document.")]
        public static readonly ReportingErrorCode UnableToApplySortOrder = new ReportingErrorCode("Business.Reporting.005");

        [DefaultErrorMessageAttribute("The application was unable to apply the grouping on {0} to the report document.")]
        public static readonly ReportingErrorCode UnableToApplyGrouping = new ReportingErrorCode("Business.Reporting.006");

        [DefaultErrorMessageAttribute("The report document does not contain the proper grouping formula.")]
        public static readonly ReportingErrorCode UnableToFindGroupingFormula = new ReportingErrorCode("Business.Reporting.007");

        [DefaultErrorMessageAttribute("The application was unable to apply the parameter {0} to the report document.")]
        public static readonly ReportingErrorCode UnableToApplyParameter = new ReportingErrorCode("Business.Reporting.008");

        /// <summary>
        /// ReportInstanceAlreadyExists concerns a report file that is already loaded, while
        /// ReportKeyAlreadyExists below concerns a duplicate key in the configuration XML.
        /// </summary>
        [DefaultErrorMessageAttribute("The report file has already been loaded.")]
        public static readonly ReportingErrorCode ReportInstanceAlreadyExists = new ReportingErrorCode("Business.Reporting.009");

        [DefaultErrorMessageAttribute("The application was unable to apply the DataSet to the report document.")]
        public static readonly ReportingErrorCode UnableToApplyDataSet = new ReportingErrorCode("Business.Reporting.010");

        [DefaultErrorMessageAttribute("The report document could not confirm database connectivity.")]
        public static readonly ReportingErrorCode UnableToVerifyDatabase = new ReportingErrorCode("Business.Reporting.011");

        [DefaultErrorMessageAttribute("The database login info could not be set in the report document.")]
        public static readonly ReportingErrorCode UnableToSetDatabaseLogin = new ReportingErrorCode("Business.Reporting.012");

        [DefaultErrorMessageAttribute("The report document type is not supported.")]
        public static readonly ReportingErrorCode WrongReportObjectType = new ReportingErrorCode("Business.Reporting.013");

        [DefaultErrorMessageAttribute("The report {0} could not be located on the server.")]
        public static readonly ReportingErrorCode ReportNotFoundInConfiguration = new ReportingErrorCode("Business.Reporting.014");

        /// <summary>
        /// ReportConfigCollection.Dispose raises this on a second call, because its _isDisposed
        /// flag is set after the first.
        /// </summary>
        [DefaultErrorMessageAttribute("The {0} instance has already been disposed.")]
        public static readonly ReportingErrorCode AlreadyDisposed = new ReportingErrorCode("Business.Reporting.015");

        [DefaultErrorMessageAttribute("The expected reports configuration data could not be located.")]
        public static readonly ReportingErrorCode ReportsConfigurationMissing = new ReportingErrorCode("Business.Reporting.016");

        [DefaultErrorMessageAttribute("The report key already exists in the configuration XML.")]
        public static readonly ReportingErrorCode ReportKeyAlreadyExists = new ReportingErrorCode("Business.Reporting.017");

        [DefaultErrorMessageAttribute("The report could not be refreshed.")]
        public static readonly ReportingErrorCode RefreshReport = new ReportingErrorCode("Business.Reporting.018");

        [DefaultErrorMessageAttribute("The report filter could not be removed.")]
        public static readonly ReportingErrorCode UnableToRemoveFilter = new ReportingErrorCode("Business.Reporting.019");

        [DefaultErrorMessageAttribute("The BrariVan8 DSN could not be created.")]
        public static readonly ReportingErrorCode UnableToCreateDSN = new ReportingErrorCode("Business.Reporting.020");

        /// <summary>
        /// The escaped quotes place the invalid characters inside quotation marks in the message,
        /// so whitespace among them stays visible.
        /// </summary>
        [DefaultErrorMessageAttribute("The Report file name had the following invalid characters: \"{0}\".")]
        public static readonly ReportingErrorCode InvalidReportFileName = new ReportingErrorCode("Business.Reporting.021");

        /// <summary>
        /// ReportFilterField.Join is typed as the full FilterOperator enum and defaults to And, so
        /// values such as EqualTo can be assigned to it as a join.
        /// </summary>
        [DefaultErrorMessageAttribute("The formula is using an invalid join operator.")]
        public static readonly ReportingErrorCode InvalidJoinOperator = new ReportingErrorCode("Business.Reporting.022");

        /// <summary>
        /// Each field passes its code string to the ErrorCode base. Being private, this constructor
        /// is reachable only from the field initializers above.
        /// </summary>
        private ReportingErrorCode(string code)
            : base(code)
        {
        }
    }
}
